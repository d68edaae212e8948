/*
 * An activated ability costing 4 energy that grants its card the Rain Curtain sigil. It picks one
 * of three "xingqiu_q" sounds at random and centres the view. It shows the skill art through
 * ElementalReactions.getart with that sound and a 0.7 delay argument. It then adds
 * RainCurtainSigil through getsigil. Finally it returns to the default view and unlocks it.
 */
using System;
using System.Collections;
using DiskCardGame;
using UnityEngine;

namespace GenshinMod
{
	public class RainSwordUltimateAbility : ActivatedAbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability
		{
			get
			{
				return RainSwordUltimateAbility.ability;
			}
		}


		public override int EnergyCost
		{
			get
			{
				return 4;
			}
		}



		public override IEnumerator Activate()
		{
			yield return base.PreSuccessfulTriggerSequence();
			base.Card.Anim.StrongNegationEffect();
			yield return base.LearnAbility(0.4f);
			System.Random random = new System.Random();
			this.SoundIndex = random.Next(3);
			if (this.SoundIndex == 0)
			{
				this.xingqiu_ysbf_SOUND = xingqiu_ysbf1_SOUND;
			}
			if (this.SoundIndex == 1)
			{
				this.xingqiu_ysbf_SOUND = xingqiu_ysbf2_SOUND;
			}
			if (this.SoundIndex == 2)
			{
				this.xingqiu_ysbf_SOUND = xingqiu_ysbf3_SOUND;
			}
			Singleton<ViewManager>.Instance.SwitchToView(View.BoardCentered, false, false);
			yield return new WaitForSeconds(0.15f);
			ElementalReactions reactions = new ElementalReactions();
			CardSlot basecardslot = base.Card.Slot;

			// The art step is awaited, so the sigil is granted only after it finishes.
			yield return reactions.getart(basecardslot, "GenshinMod_xingqiu", "GenshinMod_xingqiuQ", this.xingqiu_ysbf_SOUND, 0.7f);

			// The card's slot is read again here because basecardslot.Card is used rather than
			// base.Card.
			yield return reactions.getsigil(basecardslot.Card, RainCurtainSigil.ability, "xingqiu_ysbf_ylj", "雨帘剑", 2);
			basecardslot.Card.Anim.LightNegationEffect();
			Singleton<ViewManager>.Instance.SwitchToView(View.Default, false, false);
			// The lock is cleared explicitly after the view change so the player regains camera
			// control.
			Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
			yield break;
		}



		public const string xingqiu_ysbf1_SOUND = "xingqiu_q1";

		public const string xingqiu_ysbf2_SOUND = "xingqiu_q2";

		public const string xingqiu_ysbf3_SOUND = "xingqiu_q3";

		public string xingqiu_ysbf_SOUND;

		public int SoundIndex;
	}
}
