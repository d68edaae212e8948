/*
 * Resolves elemental reactions between cards as Unity coroutines. Each element method (fire, ice,
 * water, thunder, wind, grass, rock) looks for an element marker ability on the target and
 * consumes it with nosigil. It then deals scaled damage through ShockCard, spreads damage, spawns
 * a card, adds a shield or adds a status. If no reacting marker is found, the method attaches its
 * own marker through getsigil. A marker is a temporary mod plus a turn counter in an extended
 * property named after it, which removesigil counts down. All methods are IEnumerators and only
 * take effect when a coroutine runner drives them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using UnityEngine;
using static GenshinMod.Plugin;
using InscryptionAPI.Card;
using Object = UnityEngine.Object;
using Pixelplacement;

using Ability = DiskCardGame.Ability;
using Random = System.Random;

namespace GenshinMod
{   
    /// <summary>
    /// Holds no state apart from the bomb prefab. getgetwind builds fresh instances of this class
    /// to run its spread reactions.
    /// </summary>
    public class ElementalReactions
    {
        /// <summary>
        /// Bomb model that is cloned for each target of the explosion sequences. It is fetched
        /// through ResourceBank.Get each time an instance is constructed.
        /// </summary>
        private readonly GameObject bombPrefab = ResourceBank.Get<GameObject>("Prefabs/Cards/SpecificCardModels/DetonatorHoloBomb");
        /// <summary>
        /// Hits target once with a damage value scaled from the source's attack and credits the hit
        /// to attacker. The overclocked look is switched on before the hit and off only after
        /// TakeDamage has finished. The 0.2 s pause afterwards spaces consecutive hits in the
        /// multi-target loops.
        /// </summary>
        public IEnumerator ShockCard(PlayableCard target, PlayableCard attacker, int damage, double multiplier)
        {
            // The +1 means a source with 0 attack still deals 1. Examples: attack 3 at 0.75 gives
            // floor(3.25) = 3; attack 3 at 0.25 gives floor(1.75) = 1; attack 2 at 1 gives
            // floor(3) = 3.
            int finalDamage = (int)Math.Floor(damage * multiplier + 1);
			target.Anim.SetOverclocked(true);
            target.Anim.PlayHitAnimation();
            yield return target.TakeDamage(finalDamage, attacker);
            target.Anim.SetOverclocked(false);
            yield return new WaitForSeconds(0.2f);
        }
        /// <summary>
        /// Applies fire from playableCard (the source, whose Attack scales all damage) to card. A
        /// thunder marker on the target triggers the explosion. Otherwise a living target reacts
        /// with water (0.75 hit), grass (0.75 hit plus burn) or ice (1.0 hit), tested in that
        /// order. A target with none of these gets the fire marker for 2 turns. The first test
        /// reads card before it is null-checked, so card must be non-null.
        /// </summary>
        public IEnumerator getgetfire(PlayableCard playableCard, PlayableCard card)
        {
            // Centres the camera on the board before any effect so the reaction can be seen. Every
            // element method opens with this same step.
            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			yield return new WaitForSeconds(0.1f);
            // The explosion needs the source on the board with an opposing slot, because its
            // targets are found from playableCard's opposing slot rather than from card.
            if (card.HasAbility(thunder_cling.ability) && playableCard.OnBoard && playableCard.Slot.opposingSlot != null && Singleton<BoardManager>.Instance != null)
            {
	            yield return nosigil(card, thunder_cling.ability, "雷元素附着");
                yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]超载！[c:]", -2.5f, 0.5f, Emotion.Neutral, TextDisplayer.LetterAnimation.Jitter, DialogueEvent.Speaker.Single, null, false);
                // Targets are the source's opposing slot and its neighbours. Empty slots are
                // dropped and the rest are sorted by index, so bombs land left to right. For
                // example, a source in slot 1 facing cards in slots 0 and 1, with slot 2 empty,
                // gives [0, 1].
                List<CardSlot> slotsToAttack = new List<CardSlot>{ playableCard.Slot.opposingSlot };
                slotsToAttack.AddRange(Singleton<BoardManager>.Instance.GetAdjacentSlots(playableCard.Slot.opposingSlot));
                slotsToAttack.RemoveAll(x => x == null || x.Card == null);
                slotsToAttack.Sort((x, x2) => x.Index - x2.Index);
                foreach (CardSlot slot in slotsToAttack)
                {
					if (slot.Card != null)
                    {
                        // A bomb is spawned just above the source and tweened to the target over
                        // 0.5 s. It is destroyed after a wait of the same length, and then the
                        // 0.75 hit lands.
                        GameObject bomb = Object.Instantiate(bombPrefab);
                        bomb.transform.position = playableCard.transform.position + Vector3.up * 0.1f;
                        Tween.Position(bomb.transform, slot.Card.transform.position + Vector3.up * 0.1f, 0.5f, 0f, Tween.EaseLinear);
                        yield return new WaitForSeconds(0.5f);
                        slot.Card.Anim.PlayHitAnimation();
                        Object.Destroy(bomb);
                        yield return ShockCard(slot.Card, playableCard,playableCard.Attack, 0.75);
                    }
                }
                // After all targets are hit, the source takes a 0.25 hit credited to itself. For
                // example, attack 4 gives floor(2) = 2 self-damage.
                yield return ShockCard(playableCard, playableCard, playableCard.Attack,0.25);
				// Re-renders the target so the removed thunder marker no longer shows.
				card.RenderCard();
			}
            else if (card != null)
            {
                // Dead targets get neither a reaction nor a new marker.
                if (!card.Dead)
                {
	                if (card.HasAbility(Water_cling.ability))
	                {
		                // Every reaction first consumes the existing marker with nosigil, so one
		                // marker can feed only one reaction.
		                yield return nosigil(card, Water_cling.ability, "水元素附着");
	                    // At 0 health the bonus hit and the banner are skipped, but the marker
	                    // stays consumed and the card is still re-rendered.
	                    if (card.Health!=0)
	                    {
	                        // Fire onto water uses 0.75, while water onto fire in getgetwater uses
	                        // 1.0. With attack 2 that is floor(2.5) = 2 here and floor(3) = 3
	                        // there.
	                        yield return ShockCard(card, playableCard,playableCard.Attack, 0.75); 
                            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]蒸发！[c:]", effectYOffset: -2.5f);
	                    }
	                    card.RenderCard();
	                }
	                else if (card.HasAbility(grass_cling.ability))
	                {
		                yield return nosigil(card, grass_cling.ability, "草元素附着");
		                if (card.Health!=0)
		                {
			                yield return ShockCard(card, playableCard, playableCard.Attack, 0.75); 
			                yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]燃烧！[c:]", effectYOffset: -2.5f);
                        }

                        card.RenderCard();
                        if (card.Health!=0)
                        {
	                        // If any temporary mod already carries Burn, the Burn counter gets 2
	                        // more turns (1 becomes 3). The whole coroutine then ends at once,
	                        // skipping the banner and the final re-render. Otherwise the counter
	                        // is set to 1 and one mod holding both Burn and the fire marker is
	                        // added, so the card ends up burning and fire-marked.
	                        int? burnTurns = CardExtensions.GetExtendedPropertyAsInt(card.Info, "Burn");
	                        playableCard.Anim.LightNegationEffect();
	                        CardModificationInfo burnMod = new CardModificationInfo();
	                        foreach (var mod in card.temporaryMods)
		                        if (mod.abilities.Contains(Burn.ability))
		                        {
			                        CardExtensions.SetExtendedProperty(card.Info, "Burn", burnTurns + 2);
			                        Debug.Log("[" + card.Info.displayedName + "] 被附加燃烧了！");
			                        yield break;
		                        }

	                        Debug.Log("[" + card.Info.displayedName + "] 被附加燃烧了！");
	                        CardExtensions.SetExtendedProperty(card.Info, "Burn", 1);
	                        burnMod.abilities.Add(Burn.ability);
	                        burnMod.abilities.Add(Fire_cling.ability);
	                        card.AddTemporaryMod(burnMod);	                        
                            card.RenderCard();
	                        yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]燃烧！[c:]", effectYOffset: -2.5f);
                        }

                        card.RenderCard();
	                }
	                else if (card.HasAbility(Ice_cling.ability))
	                {
		                // Melt from fire onto ice uses the full 1.0 multiplier, higher than the
		                // 0.75 used by the water and grass reactions above.
		                yield return nosigil(card, Ice_cling.ability, "冰元素附着");
		                if (card.Health != 0)
		                {
			                yield return ShockCard(card, playableCard,playableCard.Attack, 1);
			                yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]融化！[c:]", effectYOffset: -2.5f);
		                }
		                card.RenderCard();
	                }
	                else
	                {
		                // With no reacting marker, the source flashes and the target gets the fire
		                // marker with a 2-turn counter. If the target already has fire, getsigil
		                // leaves the counter unchanged.
		                playableCard.Anim.LightNegationEffect();
		                yield return getsigil(card, Fire_cling.ability, "Fire_cling", "火元素附着", 2);
	                }
                }
            }
        }

        /// <summary>
        /// Applies ice to card. A target that is both frozen (FrozenAway) and ice-marked is
        /// shattered for a flat 1 damage instead. Otherwise a living target reacts with thunder
        /// (superconduct marker for 2 turns), fire (0.5 hit) or water (freeze), in that order. A
        /// target with none of these receives the ice marker.
        /// </summary>
        public IEnumerator getgetice(PlayableCard playableCard, PlayableCard card)
        {
            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			yield return new WaitForSeconds(0.1f);
            if (card != null)
            {
	            // The shatter test comes before the dead check, so it also applies to a dead card.
	            if (card.HasAbility(Ability.FrozenAway) && card.HasAbility(Ice_cling.ability))
	            {
		            PlayableCard opposingSlotCard = card;
		            if (opposingSlotCard)
		            {
			            if (opposingSlotCard.HasAbility(Ability.FrozenAway) && opposingSlotCard.HasAbility(Ice_cling.ability))
			            {
				            // The mod built by CreateModBreakFreeze is applied through
				            // RemoveAbilityFromThisCard, and the transform animation follows. The
				            // 1 damage is flat and does not depend on the source's attack.
				            CardModificationInfo breakFreeze = CreateModBreakFreeze(opposingSlotCard);
				            opposingSlotCard.RemoveAbilityFromThisCard(breakFreeze);
				            opposingSlotCard.Anim.PlayTransformAnimation();
				            yield return new WaitForSeconds(0.25f);
				            yield return opposingSlotCard.TakeDamage(1, playableCard);
				            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]碎冰！[c:]", effectYOffset: -2.5f);
			            }
		            } 
	            }
	            else
	            {
		            if (!card.Dead)
		            {
			            if (card.HasAbility(thunder_cling.ability))
			            {
				            yield return nosigil(card, thunder_cling.ability, "雷元素附着");
				            if (card.Health!=0)
				            {
					            playableCard.Anim.LightNegationEffect();
					            // Superconduct works like an element marker. getsigil stores a
					            // 2-turn counter under the name Superconducting and does nothing
					            // if the mark is already present.
					            yield return getsigil(card, Superconducting.ability, "Superconducting", "超导", 2);
					            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]超导！[c:]", effectYOffset: -2.5f);
				            }

				            card.RenderCard();
			            }
			            else if (card.HasAbility(Fire_cling.ability))
			            {
				            yield return nosigil(card, Fire_cling.ability, "火元素附着");
				            if (card.Health!=0)
				            {
					            // Fire consumed by ice gives the weakest melt, 0.5. For example,
					            // attack 4 gives floor(3) = 3.
					            yield return ShockCard(card, playableCard,playableCard.Attack, 0.5); 
                                yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]融化！[c:]", effectYOffset: -2.5f);
				            }

				            card.RenderCard();
			            }
			            else if (card.HasAbility(Water_cling.ability))
			            {
				            yield return nosigil(card, Water_cling.ability, "水元素附着");
				            if (card.Health!=0)
				            {
					            PlayableCard opposingSlotCard = card;
					            if (opposingSlotCard)
					            {
						            // Terrain cards are never frozen: the banner names the card
						            // and it takes a flat 4 damage instead. Other cards are frozen
						            // only if they lack FrozenAway, so an already frozen card is
						            // not frozen again.
						            if (opposingSlotCard.HasTrait(Trait.Terrain))
						            {
							            yield return new WaitForSeconds(0.25f);
							            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("这种程度的寒冷还不足以将" + opposingSlotCard.Info.DisplayedNameLocalized + "冻结!",effectYOffset:-2.5f);
							            yield return opposingSlotCard.TakeDamage(4, playableCard);
						            }
						            else
						            {
							            if (opposingSlotCard.LacksAbility(Ability.FrozenAway))
							            {
								            // After freezing, the card carries no ice marker. The
								            // shatter test (FrozenAway plus ice marker) therefore
								            // matches only after ice is applied once more, which
								            // adds the marker through the fallback branch.
								            CardModificationInfo frozenAway = CreateModForFreeze(opposingSlotCard);
								            opposingSlotCard.RemoveAbilityFromThisCard(frozenAway);
								            opposingSlotCard.Anim.PlayTransformAnimation();
								            yield return new WaitForSeconds(0.25f);
								            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]冻结！[c:]", effectYOffset: -2.5f);
							            }
						            }
					            }
				            }
			            }
			            else
			            {
				            playableCard.Anim.LightNegationEffect();
				            yield return getsigil(card, Ice_cling.ability, "Ice_cling", "冰元素附着", 2);
			            }
		            }
	            }
            }
        }

        /// <summary>
        /// Applies water to card. Frozen, ice-marked targets shatter for 1, as in getgetice. A
        /// thunder marker triggers a pulse across the board. Otherwise a living target reacts with
        /// fire (1.0 hit), grass (0.75 hit plus a seed card) or ice (freeze), in that order. A
        /// target with none of these receives the water marker.
        /// </summary>
        public IEnumerator getgetwater(PlayableCard playableCard, PlayableCard card)
        {
			Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			yield return new WaitForSeconds(0.1f);
			if (card != null)
            {
	            if (card.HasAbility(Ability.FrozenAway) && card.HasAbility(Ice_cling.ability))
	            {
		            PlayableCard opposingSlotCard = card;
		            if (opposingSlotCard)
		            {
			            if (opposingSlotCard.HasAbility(Ability.FrozenAway) && opposingSlotCard.HasAbility(Ice_cling.ability))
			            {
				            CardModificationInfo breakFreeze = CreateModBreakFreeze(opposingSlotCard);
				            opposingSlotCard.RemoveAbilityFromThisCard(breakFreeze);
				            opposingSlotCard.Anim.PlayTransformAnimation();
				            yield return new WaitForSeconds(0.25f);
				            yield return opposingSlotCard.TakeDamage(1, playableCard);
				            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]碎冰！[c:]", effectYOffset: -2.5f);
			            }
		            } 
	            }
	            else
	            {
		            // Thunder is tested before the dead check. A dead target still triggers the
		            // pulse; only the marker removal is skipped.
		            if (card.HasAbility(thunder_cling.ability))
		            {
			            if (!card.Dead)
			            {
				            yield return nosigil(card, thunder_cling.ability, "雷元素附着");
			            }

			            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]感电！[c:]对所有生物造成伤害！",effectYOffset: -2.5f);
			            List<PlayableCard> cards = new List<PlayableCard>();
			            // Collects each live card whose OpponentCard flag differs from the
			            // source's and hits it for 0.25, working from the end of the list to the
			            // front. For example, attack 2 gives floor(1.5) = 1 per card. FindAll
			            // builds a new list, so cards that arrive during the pulse are not hit.
			            cards.AddRange(Singleton<BoardManager>.Instance.CardsOnBoard.FindAll(x => x != null && x.OpponentCard != playableCard.OpponentCard && !x.Dead));
			            if (cards.Count > 0)
			            {
				            for (int i = cards.Count - 1; i >= 0; i--)
				            {
					            if (cards[i].OpponentCard != playableCard.OpponentCard)
					            {
						            yield return ShockCard(cards[i], playableCard,playableCard.Attack,0.25);
					            }
				            }
			            }

			            card.RenderCard();
		            }
		            else
		            {
			            if (!card.Dead)
			            {
				            if (card.HasAbility(Fire_cling.ability))
				            {
					            yield return nosigil(card, Fire_cling.ability, "火元素附着");
					            if (card.Health!=0)
					            {
						            yield return ShockCard(card, playableCard,playableCard.Attack, 1);
						            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]蒸发！[c:]", effectYOffset: -2.5f);
					            }
					            card.RenderCard();
				            }
				            else if (card.HasAbility(grass_cling.ability))
				            {
					            yield return nosigil(card, grass_cling.ability, "草元素附着");
					            if (card.Health!=0)
					            {
						            yield return ShockCard(card, playableCard,playableCard.Attack, 0.75);
					            }
					            card.RenderCard();
					            // A card named GenshinMod_Grass_seeds is created in a random empty
					            // slot of the opponent's row. That is always the opponent's row,
					            // whichever side the source is on. If no opponent slot is empty,
					            // nothing is spawned.
					            List<CardSlot> slots = Singleton<BoardManager>.Instance.OpponentSlotsCopy;
					            List<CardSlot> openspots = new List<CardSlot>();
					            foreach (CardSlot slot in slots)
					            {
						            if (slot.Card == null)
						            {
							            openspots.Add(slot);
						            }
					            }
					            if (openspots.Count != 0)
					            {
						            // A new System.Random picks the slot. Next(count) returns an
						            // index from 0 to count − 1.
						            Random random = new Random();
						            yield return new WaitForSeconds(0.3f);
						            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
						            yield return new WaitForSeconds(0.3f);
						            yield return Singleton<BoardManager>.Instance.CreateCardInSlot(ScriptableObjectLoader<CardInfo>.AllData.Find(info => info.name == "GenshinMod_Grass_seeds"), openspots[random.Next(openspots.Count)]);
						            yield return new WaitForSeconds(0.3f);
						            Singleton<ViewManager>.Instance.SwitchToView(View.Board);
					            }
				            }
				            else if (card.HasAbility(Ice_cling.ability))
				            {
					            yield return nosigil(card, Ice_cling.ability, "冰元素附着");
					            if (card.Health != 0)
					            {
						            PlayableCard opposingSlotCard = card;
						            if (opposingSlotCard)
						            {
							            if (opposingSlotCard.HasTrait(Trait.Terrain))
							            {
								            yield return new WaitForSeconds(0.25f);
								            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("这种程度的寒冷还不足以将" + opposingSlotCard.Info.DisplayedNameLocalized + "冻结!",effectYOffset:-2.5f);
								            yield return opposingSlotCard.TakeDamage(4, playableCard);
							            }
							            else
							            {
								            if (opposingSlotCard.LacksAbility(Ability.FrozenAway))
								            {
									            CardModificationInfo frozenAway = CreateModForFreeze(opposingSlotCard);
									            opposingSlotCard.RemoveAbilityFromThisCard(frozenAway);
									            opposingSlotCard.Anim.PlayTransformAnimation();
									            yield return new WaitForSeconds(0.25f);
									            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]冻结！[c:]", effectYOffset: -2.5f);
								            }
							            }
						            }
						            // After the freeze step the coroutine ends here, so the
						            // re-render below runs only when the target reached 0 health.
						            yield break;
					            }
					            card.RenderCard();
				            }
				            else
				            {
					            playableCard.Anim.LightNegationEffect();
					            yield return getsigil(card, Water_cling.ability, "Water_cling", "水元素附着", 2);
				            }
			            }
		            }
	            }
            }
        }

        /// <summary>
        /// Thunder counterpart of getgetfire. A fire marker triggers the same explosion, and a
        /// water marker triggers the board-wide pulse even on a dead target. Otherwise a living
        /// target reacts with grass (0.75 hit) or ice (superconduct marker), or receives the
        /// thunder marker. The first test reads card before any null check.
        /// </summary>
        public IEnumerator getgetthunder(PlayableCard playableCard, PlayableCard card)
        {
            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			yield return new WaitForSeconds(0.1f);
            // Same guard and same targets as the fire explosion: the source's opposing slot and
            // its neighbours, left to right, followed by 0.25 self-damage.
            if (card.HasAbility(Fire_cling.ability) && playableCard.OnBoard && playableCard.Slot.opposingSlot != null && Singleton<BoardManager>.Instance != null)
            {
	            yield return nosigil(card, Fire_cling.ability, "火元素附着");
                yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]超载！[c:]", effectYOffset: -2.5f);
                List<CardSlot> slotsToAttack = new List<CardSlot>{ playableCard.Slot.opposingSlot };
                slotsToAttack.AddRange(Singleton<BoardManager>.Instance.GetAdjacentSlots(playableCard.Slot.opposingSlot));
                slotsToAttack.RemoveAll(x => x == null || x.Card == null);
                slotsToAttack.Sort((x, x2) => x.Index - x2.Index);
                foreach (CardSlot slot in slotsToAttack)
                {
					if (slot.Card != null)
                    {
                        GameObject bomb = Object.Instantiate(bombPrefab);
                        bomb.transform.position = playableCard.transform.position + Vector3.up * 0.1f;
                        Tween.Position(bomb.transform, slot.Card.transform.position + Vector3.up * 0.1f, 0.5f, 0f, Tween.EaseLinear);
                        yield return new WaitForSeconds(0.5f);
                        slot.Card.Anim.PlayHitAnimation();
                        Object.Destroy(bomb);
                        yield return ShockCard(slot.Card, playableCard,playableCard.Attack, 0.75);
                    }
                }
                yield return ShockCard(playableCard, playableCard,playableCard.Attack, 0.25);
				card.RenderCard();
			}
            else if (card != null)
            {
	            if (card.HasAbility(Water_cling.ability))
	            {
		            if (!card.Dead)
		            {
			            yield return nosigil(card, Water_cling.ability, "水元素附着");
		            }

		            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]感电！[c:]对所有生物造成伤害！",effectYOffset: -2.5f);
		            List<PlayableCard> cards = new List<PlayableCard>();
		            // Same pulse as in getgetwater: every live card whose OpponentCard flag
		            // differs from the source's takes a 0.25 hit, from the end of the list to the
		            // front.
		            cards.AddRange(Singleton<BoardManager>.Instance.CardsOnBoard.FindAll(x => x != null && x.OpponentCard != playableCard.OpponentCard && !x.Dead));
		            if (cards.Count > 0)
		            {
			            for (int i = cards.Count - 1; i >= 0; i--)
			            {
				            if (cards[i].OpponentCard != playableCard.OpponentCard)
				            {
					            yield return ShockCard(cards[i], playableCard,playableCard.Attack,0.25);
				            }
			            }
		            }

		            card.RenderCard();
	            }
	            else
	            {
		            if (!card.Dead)
		            {
			            if (card.HasAbility(grass_cling.ability))
			            {
				            yield return nosigil(card, grass_cling.ability, "草元素附着");
				            if (card.Health!=0)
				            {
					            yield return ShockCard(card, playableCard, playableCard.Attack, 0.75); 
					            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]超激化！[c:]", effectYOffset: -2.5f);
				            }

				            card.RenderCard();
			            }
			            else if (card.HasAbility(Ice_cling.ability))
			            {
				            yield return nosigil(card, Ice_cling.ability, "冰元素附着");
				            if (card.Health!=0)
				            {
					            playableCard.Anim.LightNegationEffect();
					            // Superconduct gets the same name and the same 2-turn counter as
					            // on the ice side, so ice-then-thunder and thunder-then-ice end in
					            // the same state.
					            yield return getsigil(card, Superconducting.ability, "Superconducting", "超导", 2);
					            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]超导！[c:]", effectYOffset: -2.5f);
				            }
				            card.RenderCard();
			            }
			            else
			            {
				            playableCard.Anim.LightNegationEffect();
				            yield return getsigil(card, thunder_cling.ability, "thunder_cling", "雷元素附着", 2);
			            }
		            } 
	            }
            }
        }
        
        /// <summary>
        /// Consumes the first marker found on card, in the order water, thunder, fire, ice. The
        /// matching element is then re-applied through its method to each card in the slots beside
        /// the source's opposing slot. Only those neighbours are affected, not the opposing slot
        /// itself. A target with no marker, or a source off the board, gets nothing, and wind never
        /// attaches a marker of its own.
        /// </summary>
        public IEnumerator getgetwind(PlayableCard playableCard, PlayableCard card)
        {
            // A separate instance runs the spread reactions, and its constructor fetches the bomb
            // prefab again.
            ElementalReactions reactions = new ElementalReactions();
            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			yield return new WaitForSeconds(0.1f);
            if (card.HasAbility(Water_cling.ability) && playableCard.OnBoard && playableCard.Slot.opposingSlot != null && Singleton<BoardManager>.Instance != null)
            {
	            yield return nosigil(card, Water_cling.ability, "水元素附着");
                List<CardSlot> slots = new List<CardSlot>();
                // CardSlot is a Unity object, so this checks that the opposing slot exists before
                // its neighbours are requested.
                if (playableCard.slot.opposingSlot)
                {
                    slots.AddRange(Singleton<BoardManager>.Instance.GetAdjacentSlots(playableCard.slot.opposingSlot));
                }
                foreach (CardSlot slot in slots)
                {
                    // Checked on every pass because a spread reaction can hit the source itself,
                    // as the explosion's self-hit does, or remove it from the board. A slot can
                    // also empty during the earlier waits.
                    if (playableCard && playableCard.OnBoard && slot && slot.Card!=null)
                    {
                        playableCard.Anim.StrongNegationEffect();
                        yield return new WaitForSeconds(0.1f);
                        // Each nested reaction finishes before the next slot is processed,
                        // followed by a 0.4 s gap. The source's attack still sets its damage.
                        yield return reactions.getgetwater(playableCard, slot.Card);
                        yield return new WaitForSeconds(0.4f);
                    }
                }
            }
            else if (card.HasAbility(thunder_cling.ability) && playableCard.OnBoard && playableCard.Slot.opposingSlot != null && Singleton<BoardManager>.Instance != null)
            {
	            yield return nosigil(card, thunder_cling.ability, "雷元素附着");
                List<CardSlot> slots = new List<CardSlot>();
                if (playableCard.slot.opposingSlot)
                {
                    slots.AddRange(Singleton<BoardManager>.Instance.GetAdjacentSlots(playableCard.slot.opposingSlot));
                }
                foreach (CardSlot slot in slots)
                {
                    if (playableCard && playableCard.OnBoard && slot && slot.Card!=null)
                    {
                        playableCard.Anim.StrongNegationEffect();
                        yield return new WaitForSeconds(0.1f);
                        yield return reactions.getgetthunder(playableCard, slot.Card);
                        yield return new WaitForSeconds(0.4f);
                    }
                }
            }
            else if (card.HasAbility(Fire_cling.ability) && playableCard.OnBoard && playableCard.Slot.opposingSlot != null && Singleton<BoardManager>.Instance != null)
            {
	            yield return nosigil(card, Fire_cling.ability, "火元素附着");
                List<CardSlot> slots = new List<CardSlot>();
                if (playableCard.slot.opposingSlot)
                {
                    slots.AddRange(Singleton<BoardManager>.Instance.GetAdjacentSlots(playableCard.slot.opposingSlot));
                }
                foreach (CardSlot slot in slots)
                {
                    if (playableCard && playableCard.OnBoard && slot && slot.Card!=null)
                    {
                        playableCard.Anim.StrongNegationEffect();
                        yield return new WaitForSeconds(0.1f);
                        yield return reactions.getgetfire(playableCard, slot.Card);
                        yield return new WaitForSeconds(0.4f);
                    }
                }
            }
            else if (card.HasAbility(Ice_cling.ability) && playableCard.OnBoard && playableCard.Slot.opposingSlot != null && Singleton<BoardManager>.Instance != null)
            {
	            yield return nosigil(card, Ice_cling.ability, "冰元素附着");
                List<CardSlot> slots = new List<CardSlot>();
                if (playableCard.slot.opposingSlot)
                {
                    slots.AddRange(Singleton<BoardManager>.Instance.GetAdjacentSlots(playableCard.slot.opposingSlot));
                }
                foreach (CardSlot slot in slots)
                {
                    if (playableCard && playableCard.OnBoard && slot && slot.Card!=null)
                    {
                        playableCard.Anim.StrongNegationEffect();
                        yield return new WaitForSeconds(0.1f);
                        yield return reactions.getgetice(playableCard, slot.Card);
                        yield return new WaitForSeconds(0.4f);
                    }
                }
            }
        }
        
        /// <summary>
        /// Applies grass to card. A living target reacts with thunder (0.75 hit), fire (burn) or
        /// water (a seed spawn, or an explosion when no opponent slot is free), in that order. A
        /// target with none of these receives the grass marker.
        /// </summary>
        public IEnumerator getgetgrass(PlayableCard playableCard, PlayableCard card)
        {
            ElementalReactions reactions = new ElementalReactions();
            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			yield return new WaitForSeconds(0.1f);
            if (card != null)
            {
	            if (!card.Dead)
	            {
		            if (card.HasAbility(thunder_cling.ability))
		            {
			            yield return nosigil(card, thunder_cling.ability, "雷元素附着");
			            if (card.Health!=0)
			            {
				            yield return ShockCard(card, playableCard, playableCard.Attack, 0.75); 
				            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]超激化！[c:]", effectYOffset: -2.5f);
			            }
			            card.RenderCard();
		            }
		            else if (card.HasAbility(Fire_cling.ability))
		            {
			            // Here the fire marker is not consumed. Grass only adds burn, so the
			            // target stays fire-marked.
			            if (card.Health != 0)
			            {
				            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
				            yield return new WaitForSeconds(0.1f);
				            // A new burn sets the Burn counter to 2, where fire on grass sets 1.
				            // An existing Burn mod gets 2 more turns instead, and the coroutine
				            // ends there with no banner and no re-render.
				            int? burnTurns = CardExtensions.GetExtendedPropertyAsInt(card.Info, "Burn");
				            playableCard.Anim.LightNegationEffect();
				            CardModificationInfo burnMod = new CardModificationInfo();
				            foreach (var mod in card.temporaryMods)
					            if (mod.abilities.Contains(Burn.ability))
					            {
						            CardExtensions.SetExtendedProperty(card.Info, "Burn", burnTurns + 2);
						            Debug.Log("[" + card.Info.displayedName + "] 被附加燃烧了！");
						            yield break;
					            }

				            Debug.Log("[" + card.Info.displayedName + "] 被附加燃烧了！");
				            CardExtensions.SetExtendedProperty(card.Info, "Burn", 2);
				            burnMod.abilities.Add(Burn.ability);
				            card.AddTemporaryMod(burnMod);
				            card.RenderCard();
				            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]燃烧！[c:]", effectYOffset: -2.5f);
			            }

			            card.RenderCard();
		            }
		            else if (card.HasAbility(Water_cling.ability))
		            {
			            yield return nosigil(card, Water_cling.ability, "水元素附着");
			            List<CardSlot> slots = Singleton<BoardManager>.Instance.OpponentSlotsCopy;
			            List<CardSlot> openspots = new List<CardSlot>();
			            foreach (CardSlot slot in slots)
			            {
				            if (slot.Card == null)
				            {
					            openspots.Add(slot);
				            }
			            }
			            // If an opponent slot is empty, one seed card is created in a random one.
			            // Otherwise the reaction falls back to the explosion: bombs onto the
			            // source's opposing slot and its neighbours at 0.75 each, then 0.25 to the
			            // source.
			            if (openspots.Count != 0)
			            {
				            Random random = new Random();
				            yield return new WaitForSeconds(0.3f);
				            yield return Singleton<BoardManager>.Instance.CreateCardInSlot(ScriptableObjectLoader<CardInfo>.AllData.Find(info => info.name == "GenshinMod_Grass_seeds"), openspots[random.Next(openspots.Count)]);
			            }
			            else
			            {
				            List<CardSlot> slotsToAttack = new List<CardSlot>{ playableCard.Slot.opposingSlot };
				            slotsToAttack.AddRange(Singleton<BoardManager>.Instance.GetAdjacentSlots(playableCard.Slot.opposingSlot));
				            slotsToAttack.RemoveAll(x => x == null || x.Card == null);
				            slotsToAttack.Sort((x, x2) => x.Index - x2.Index);
				            foreach (CardSlot slot in slotsToAttack)
				            {
					            if (slot.Card != null)
					            {
						            GameObject bomb = Object.Instantiate(bombPrefab);
						            bomb.transform.position = playableCard.transform.position + Vector3.up * 0.1f;
						            Tween.Position(bomb.transform, slot.Card.transform.position + Vector3.up * 0.1f, 0.5f, 0f, Tween.EaseLinear);
						            yield return new WaitForSeconds(0.5f);
						            slot.Card.Anim.PlayHitAnimation();
						            Object.Destroy(bomb);
						            yield return ShockCard(slot.Card, playableCard, playableCard.Attack, 0.75);
					            }
				            }
				            yield return ShockCard(playableCard, playableCard,playableCard.Attack, 0.25);
				            card.RenderCard();
			            }
		            }
		            else
		            {
			            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			            yield return new WaitForSeconds(0.1f);
			            playableCard.Anim.LightNegationEffect();
			            yield return getsigil(card, grass_cling.ability, "grass_cling", "草元素附着", 2);
		            }
	            }
            }
        }

        /// <summary>
        /// If card carries water, fire, thunder or ice (grass does not count), the first of these
        /// in that order is consumed. One randomly chosen card on the player's row with no shields
        /// then gains a death shield. The shield always goes to the player's row, whichever side
        /// the source is on.
        /// </summary>
        public IEnumerator getgetrock(PlayableCard playableCard, PlayableCard card)
        {
            Singleton<ViewManager>.Instance.SwitchToView(View.BoardCenter);
			yield return new WaitForSeconds(0.1f);
			if (card.HasAbility(Water_cling.ability)|| card.HasAbility(Fire_cling.ability)|| card.HasAbility(thunder_cling.ability)||card.HasAbility(Ice_cling.ability))
            {
	            // Only one marker is consumed even when several are present.
	            if (card.HasAbility(Water_cling.ability)) yield return nosigil(card, Water_cling.ability, "水元素附着");
	            else if (card.HasAbility(Fire_cling.ability)) yield return nosigil(card, Fire_cling.ability, "火元素附着");
	            else if (card.HasAbility(thunder_cling.ability)) yield return nosigil(card, thunder_cling.ability, "雷元素附着");
	            else yield return nosigil(card, Ice_cling.ability, "冰元素附着");
                List<CardSlot> slots = Singleton<BoardManager>.Instance.PlayerSlotsCopy;
                List<CardSlot> unshielded = new List<CardSlot>();
                foreach (CardSlot slot in slots)
                {
	                // Empty slots count as 0 shields but fail the Card test, so only occupied,
	                // unshielded slots become candidates.
	                int shield = slot.Card != null ? slot.Card.GetTotalShields() : 0;
                    if (slot.Card != null && shield == 0)
                    {
                        unshielded.Add(slot);
                    }
                }
	            if (unshielded.Count != 0)
	            {
		            Random random = new Random();
		            PlayableCard ally = unshielded[random.Next(unshielded.Count)].Card;
		            yield return new WaitForSeconds(0.3f);
		            ally.Anim.LightNegationEffect();
		            CardModificationInfo shieldMod = new CardModificationInfo();
		            // A candidate has 0 total shields but may still carry a DeathShield temporary
		            // mod whose shield is used up. In that case its DamageShieldBehaviour count
		            // rises by 1 and the coroutine ends without a banner. Otherwise ResetShield
		            // runs before the new mod is added.
		            foreach (var mod in ally.temporaryMods)
			            if (mod.abilities.Contains(Ability.DeathShield))
			            {
				            ally.GetComponent<DamageShieldBehaviour>().numShields += 1;
				            yield break;
			            }
		            ally.ResetShield(Ability.DeathShield);
		            shieldMod.abilities.Add(Ability.DeathShield);
		            ally.AddTemporaryMod(shieldMod);
		            ally.RenderCard();
		            yield return Singleton<TextDisplayer>.Instance.ShowUntilInput("[c:bR]结晶！[c:]", effectYOffset: -2.5f);
	            }
            }
        }
        
        /// <summary>
        /// Plays an art interlude in a slot. The card there is replaced by the card named artName
        /// and a sound plays at its position. After time seconds it is replaced by a new card built
        /// from name. The original card's damage and copyable mods carry over to the returning
        /// card. The slot must hold a card when the coroutine starts.
        /// </summary>
        public IEnumerator getart(CardSlot basecardslot,string name,string artName,string sound,float time)
        {
            // Read before anything is swapped out, so the value belongs to the original card.
            int damageTaken = basecardslot.Card.Status.damageTaken;
            CardInfo cardInfo = CardLoader.GetCardByName(name);
            CardInfo artInfo = CardLoader.GetCardByName(artName);
			yield return new WaitForSeconds(0.25f);
			foreach (CardModificationInfo item in basecardslot.Card.Info.Mods.FindAll(x => !x.nonCopyable))
			{
				// Mods flagged nonCopyable are left behind; the rest are added to cardInfo through
				// Clone.
				CardModificationInfo cardModificationInfo = (CardModificationInfo)item.Clone();
				cardInfo.Mods.Add(cardModificationInfo);
			}
			yield return new WaitForSeconds(0.1f);
			basecardslot.Card.ExitBoard(0f, new Vector3(0f, 0f, 0f));
			// The art card is created without the copied mods. Only the returning card receives
			// them.
			yield return Singleton<BoardManager>.Instance.CreateCardInSlot(artInfo, basecardslot, 0.1f, false);
			yield return new WaitForSeconds(0.5f);
			AudioController.Instance.PlaySound3D(sound, MixerGroup.AmbienceOneshots, basecardslot.Card.transform.position, 1f, 0f, null, null, null, null, false);
			yield return new WaitForSeconds(time);
			basecardslot.Card.ExitBoard(0f, new Vector3(0f, 0f, 0f));
			yield return Singleton<BoardManager>.Instance.CreateCardInSlot(cardInfo, basecardslot, 0.1f, false);

			// Set on the card now in the slot, after CreateCardInSlot has finished. For example, a
			// card with 5 health that had taken 3 damage comes back showing 2.
			basecardslot.Card.Status.damageTaken = damageTaken;
			yield return new WaitForSeconds(0.5f);
		}

        /// <summary>
        /// Attaches ability as a temporary mod and stores turn under the extended property name,
        /// which removesigil later counts down. If any temporary mod already has the ability, only
        /// a log line is written and the counter is left as it is. Re-applying an element therefore
        /// does not refresh its duration.
        /// </summary>
        public IEnumerator getsigil(PlayableCard playableCard,DiskCardGame.Ability ability,string name,string displayname,int turn)
        {
	        CardModificationInfo sigilMod = new CardModificationInfo
	        {
		        fromDuplicateMerge = true 
	        };
	        foreach (var mod in playableCard.temporaryMods)
		        if (mod.abilities.Contains(ability))
		        {
			        Debug.Log("[" + playableCard.Info.displayedName + "]的" + displayname + "还剩两回合！");
			        yield break;
		        }

	        Debug.Log("[" + playableCard.Info.displayedName + "] 附加了" + displayname);
	        CardExtensions.SetExtendedProperty(playableCard.Info, name, turn);
	        sigilMod.abilities.Add(ability);
	        playableCard.AddTemporaryMod(sigilMod);
	        playableCard.RenderCard();
        }

        /// <summary>
        /// Counts a marker down by one per call and removes it once the counter reads 0. Starting
        /// from turn 2, the calls go 2 to 1, then 1 to 0, and the third call removes the mod and
        /// the ability. If the property is missing, Turns is null, null == 0 is false in C#, and
        /// null is written back.
        /// </summary>
        public IEnumerator removesigil(PlayableCard playableCard,DiskCardGame.Ability ability,string name,string displayname)
        { 
            int? Turns = CardExtensions.GetExtendedPropertyAsInt(playableCard.Info, name);
			Debug.Log(displayname + string.Format("还剩[{0}] 回合!",Turns));
			if (Turns == 0)
			{
				CardModificationInfo removeMe = null;
				// The loop keeps the last matching mod, so only one mod is removed per call.
				// List.Remove on ModAbilities likewise drops a single occurrence.
				foreach (CardModificationInfo mod in playableCard.temporaryMods)
					if (mod.abilities.Contains(ability))
					{
						removeMe = mod;
					}

				if (removeMe != null) playableCard.RemoveTemporaryMod(removeMe);
				playableCard.Info.ModAbilities.Remove(ability);
				Debug.Log("[" + playableCard.Info.displayedName + "]的"+displayname+"消失了！");
				playableCard.RenderCard();
				yield break;
			}
			CardExtensions.SetExtendedProperty(playableCard.Info, name, Turns - 1);
		}
        
        /// <summary>
        /// Consumes a marker at once, whatever its counter says. It removes the last temporary mod
        /// carrying ability, drops one entry of it from the info's mod abilities, logs and
        /// re-renders. The extended-property counter is left untouched; a later getsigil for the
        /// same marker overwrites it.
        /// </summary>
        public IEnumerator nosigil(PlayableCard playableCard,DiskCardGame.Ability ability,string displayname)
        {
	        CardModificationInfo removeMe = null;
	        foreach (CardModificationInfo mod in playableCard.temporaryMods)
		        if (mod.abilities.Contains(ability))
		        {
			        removeMe = mod;
		        }

	        if (removeMe != null) playableCard.RemoveTemporaryMod(removeMe);
	        playableCard.Info.ModAbilities.Remove(ability);
	        Debug.Log("[" + playableCard.Info.displayedName + "]的"+displayname+"消失了！");
	        playableCard.RenderCard();
	        yield break;
        }
    }
}
