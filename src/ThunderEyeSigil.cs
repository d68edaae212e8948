/*
 * A timed sigil that lets allied hits trigger a thunder follow-up. On its owner's upkeep
 * ElementalReactions removes it. When another card on the same side damages a living target that
 * is not in the opponent's queue, this card applies thunder to the target. It then makes its own
 * slot attack the target's slot if the target is still alive. The owner gains 1 max energy and 1
 * energy either way, and the view is then reset and unlocked.
 */
using DiskCardGame;
using InscryptionAPI.Helpers.Extensions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GenshinMod
{
	public class ThunderEyeSigil : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability => ability;



		public override bool RespondsToUpkeep(bool playerUpkeep)
		{
			return base.Card.OpponentCard != playerUpkeep;
		}

		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
			ElementalReactions reactions = new ElementalReactions();
			yield return reactions.removesigil(base.Card, ThunderEyeSigil.ability, "Sbeyky2", "雷罚恶曜之眼");
			yield break;
		}



		public override bool RespondsToOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target)
		{
			// Only attackers with the same OpponentCard flag as this card, meaning allies, trigger
			// the follow-up.
			return attacker != null && attacker.OpponentCard == base.Card.OpponentCard;
		}

		public override IEnumerator OnOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target)
		{
			yield return base.PreSuccessfulTriggerSequence();
			// GetSlotsCopy(!OpponentCard) returns this card's own side; only occupied slots are
			// kept.
			List<CardSlot> cardsToHelp = Singleton<BoardManager>.Instance.GetSlotsCopy(!base.Card.OpponentCard).FindAll((CardSlot slot) => slot.Card != null);
			// Removing this card's own slot means its own hits, including the follow-up attack
			// below, never match the attacker test.
			cardsToHelp.RemoveAll((CardSlot x) => x.Card == base.Card);
			// The slot is captured before the yields so the follow-up attacks from where this card
			// stood when triggered.
			CardSlot slotSaved = base.Card.slot;
			foreach (CardSlot slot in cardsToHelp)
			{
				// Only the slot holding the attacker matches, so the follow-up runs at most once
				// per hit.
				if (slot != null && slot.Card != null && slot.Card == attacker && !target.Dead && !target.InOpponentQueue)
				{
					ElementalReactions reactions = new ElementalReactions();
					yield return reactions.getgetthunder(base.Card, target);
					yield return new WaitForSeconds(0.1f);
					yield return base.PreSuccessfulTriggerSequence();
					base.Card.Anim.StrongNegationEffect();
					yield return base.LearnAbility(0.4f);
					if (!target.Dead)
					{
						yield return Singleton<CombatPhaseManager>.Instance.SlotAttackSlot(slotSaved, target.slot, 0f);
					}
					// Energy is granted even when thunder alone killed the target.
					yield return Singleton<ResourcesManager>.Instance.AddMaxEnergy(1);
					yield return Singleton<ResourcesManager>.Instance.AddEnergy(1);
					yield return new WaitForSeconds(0.1f);
				}
			}
			Singleton<ViewManager>.Instance.SwitchToView(View.Default, false, false);
			Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
			yield return base.LearnAbility(0.1f);
			yield break;
		}

	}
}
