/*
 * A timed sigil that heals and adds water follow-ups around its card. On its owner's upkeep it
 * asks ElementalReactions to strip itself. When another card deals damage, it heals a damaged
 * neighbour by 1. If the attacker is its left or right neighbour, it applies water and then deals
 * extra damage, or grants energy if the target has already died. When its own card takes damage,
 * it heals that card by 1.
 */
using DiskCardGame;
using InscryptionAPI.Card;
using System;
using System.Collections;
using UnityEngine;

namespace GenshinMod
{
	public class RainCurtainSigil : AbilityBehaviour
	{
		/// <summary>
		/// Static ability id shared with TakeDamagePatch and RainSwordUltimateAbility, which test
		/// for or grant it.
		/// </summary>
		public static Ability ability;

		public override Ability Ability => ability;



		public override bool RespondsToUpkeep(bool playerUpkeep)
		{
			// True on the owner's own upkeep: a player card (OpponentCard false) reacts when
			// playerUpkeep is true, and an opponent card when it is false.
			return base.Card.OpponentCard != playerUpkeep;
		}



		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
			ElementalReactions reactions = new ElementalReactions();
			// Removes this sigil once per owner upkeep; the strings identify the sigil to the
			// helper.
			yield return reactions.removesigil(base.Card, RainCurtainSigil.ability, "xingqiu_ysbf_ylj", "雨帘剑");
			yield break;
		}


		public override bool RespondsToOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target)
		{
			return true;
		}

		public override IEnumerator OnOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target)
		{
			ElementalReactions reactions = new ElementalReactions();
			CardSlot basecardslot = base.Card.Slot;
			// The heal applies only when the damaged card survived and sits in a slot adjacent to
			// this card.
			if (amount > 0 && target.NotDead() && Singleton<BoardManager>.Instance.GetAdjacentSlots(base.Card.Slot).Contains(target.Slot))
			{
				if (target.Status.damageTaken > 0)
				{
					// Skipped on an undamaged card.
					target.HealDamage(1);
				}
				yield return base.PreSuccessfulTriggerSequence();
				base.Card.Anim.StrongNegationEffect();
				yield return base.LearnAbility(0.4f);
			}
			// Runs whether or not the heal above happened.
			yield return base.PreSuccessfulTriggerSequence();
			CardSlot toLeft = Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, true);
			CardSlot toRight = Singleton<BoardManager>.Instance.GetAdjacent(base.Card.Slot, false);
			// Left neighbour attacker: water first, then Attack*3/10+1 with integer division; for
			// example, Attack 5 gives 15/10 + 1 = 2.
			if (toLeft != null && toLeft.Card != null && toLeft.Card == attacker && !target.Dead && !target.InOpponentQueue)
			{
				yield return reactions.getgetwater(basecardslot.Card, target);
				yield return new WaitForSeconds(0.1f);
				if (!target.Dead)
				{
					yield return target.TakeDamage(basecardslot.Card.Attack * 3 / 10 + 1, basecardslot.Card);
				}
				else
				{
					// If the target died after the water reaction, the owner instead gains 1 max
					// energy and 1 energy.
					yield return Singleton<ResourcesManager>.Instance.AddMaxEnergy(1);
					yield return Singleton<ResourcesManager>.Instance.AddEnergy(1);
					yield return new WaitForSeconds(0.1f);
				}
				yield break;
			}
			// Right neighbour attacker: the same steps, but ShockCard with factor 0.3 replaces the
			// flat damage. The yield break above ensures only one branch runs per hit.
			if (toRight != null && toRight.Card != null && toRight.Card == attacker && !target.Dead && !target.InOpponentQueue)
			{
				yield return reactions.getgetwater(basecardslot.Card, target);
				yield return new WaitForSeconds(0.1f);
				if (!target.Dead)
				{
					yield return reactions.ShockCard(target, basecardslot.Card, basecardslot.Card.Attack, 0.3);
				}
				else
				{
					yield return Singleton<ResourcesManager>.Instance.AddMaxEnergy(1);
					yield return Singleton<ResourcesManager>.Instance.AddEnergy(1);
					yield return new WaitForSeconds(0.1f);
				}
				yield break;
			}
			// Reached only when neither neighbour made the hit.
			yield return base.LearnAbility(0.1f);
			yield break;
		}



		public override bool RespondsToTakeDamage(PlayableCard source)
		{
			return true;
		}

		public override IEnumerator OnTakeDamage(PlayableCard source)
		{
			yield return base.PreSuccessfulTriggerSequence();
			base.Card.Anim.StrongNegationEffect();
			yield return new WaitForSeconds(0.55f);
			// Heals one point after the hit; TakeDamagePatch has already reduced this damage by 1
			// for the same sigil.
			if (base.Card.Status.damageTaken > 0)
			{
				base.Card.HealDamage(1);
			}
			yield return base.LearnAbility(0.4f);
			yield break;
		}
	}
}
