/*
 * An activated ability costing one bone that marks its card and strikes the card across. It picks
 * one of three "leishen_e" sounds and shows the skill art. It grants ThunderEyeSigil, and grants
 * Adddthunder again if the card already had it. Against a living opposing card, it applies
 * thunder, calls ShockCard with factor 0.5 and gives 2 max energy and 2 energy. Otherwise it
 * restores and unlocks the default view.
 */
using System;
using System.Collections;
using DiskCardGame;
using UnityEngine;

namespace GenshinMod
{
	public class ThunderStrikeAbility : ActivatedAbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability
		{
			get
			{
				return ThunderStrikeAbility.ability;
			}
		}


		public override int BonesCost
		{
			get
			{
				return 1;
			}
		}



		public override IEnumerator Activate()
		{
			System.Random random = new System.Random();
			this.SoundIndex = random.Next(3);
			if (this.SoundIndex == 0)
			{
				this.leishen_e_SOUND = leishen_e1_SOUND;
			}
			if (this.SoundIndex == 1)
			{
				this.leishen_e_SOUND = leishen_e2_SOUND;
			}
			if (this.SoundIndex == 2)
			{
				this.leishen_e_SOUND = leishen_e3_SOUND;
			}
			Singleton<ViewManager>.Instance.SwitchToView(View.BoardCentered, false, false);
			yield return new WaitForSeconds(0.15f);
			ElementalReactions reactions = new ElementalReactions();
			PlayableCard card = base.Card.Slot.opposingSlot.Card;
			CardSlot basecardslot = base.Card.Slot;
			// Read before the art and sigil steps run, so it reflects the card's state at
			// activation.
			bool hadThunderEnchant = basecardslot.Card.HasAbility(Adddthunder.ability);

			yield return reactions.getart(basecardslot, "GenshinMod_leishen", "GenshinMod_leishenE", this.leishen_e_SOUND, 0.7f);

			yield return reactions.getsigil(basecardslot.Card, ThunderEyeSigil.ability, "Sbeyky2", "雷罚恶曜之眼", 2);
			if (hadThunderEnchant)
			{
				yield return reactions.getsigil(basecardslot.Card, Adddthunder.ability, "Adddthunder", "雷元素附魔", 2);
			}

			// Only the miss branch resets the view; the hit branch leaves the board-centred view
			// as is.
			if (card != null && card.Health > 0)
			{
				yield return reactions.getgetthunder(basecardslot.Card, card);
				yield return reactions.ShockCard(card, basecardslot.Card, basecardslot.Card.Attack, 0.5);
				yield return Singleton<ResourcesManager>.Instance.AddMaxEnergy(2);
				yield return Singleton<ResourcesManager>.Instance.AddEnergy(2);
			}
			else
			{
				basecardslot.Card.Anim.LightNegationEffect();
				Singleton<ViewManager>.Instance.SwitchToView(View.Default, false, false);
				Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
			}
			yield break;
		}



		public const string leishen_e1_SOUND = "leishen_e1";

		public const string leishen_e2_SOUND = "leishen_e2";

		public const string leishen_e3_SOUND = "leishen_e3";

		public string leishen_e_SOUND;

		public int SoundIndex;
	}
}
