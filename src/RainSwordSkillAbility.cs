/*
 * An activated ability costing one bone that strikes the card directly across. It picks one of
 * three "xingqiu_e" sounds at random and centres the view. It applies water to the opposing card
 * through ElementalReactions. If that card is still alive, it plays the sound at this card's
 * position and calls ShockCard with the user's attack and factor 0.5.
 */
using System;
using System.Collections;
using DiskCardGame;
using UnityEngine;

namespace GenshinMod
{
	public class RainSwordSkillAbility : ActivatedAbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability
		{
			get
			{
				return RainSwordSkillAbility.ability;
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
			yield return base.PreSuccessfulTriggerSequence();
			base.Card.Anim.StrongNegationEffect();
			yield return base.LearnAbility(0.4f);
			System.Random random = new System.Random();
			// Next(3) yields 0, 1 or 2, so exactly one branch below assigns the sound name.
			this.SoundIndex = random.Next(3);
			if (this.SoundIndex == 0)
			{
				this.xingqiu_yszj_SOUND = xingqiu_yszj1_SOUND;
			}
			if (this.SoundIndex == 1)
			{
				this.xingqiu_yszj_SOUND = xingqiu_yszj2_SOUND;
			}
			if (this.SoundIndex == 2)
			{
				this.xingqiu_yszj_SOUND = xingqiu_yszj3_SOUND;
			}
			Singleton<ViewManager>.Instance.SwitchToView(View.BoardCentered, false, false);
			yield return new WaitForSeconds(0.15f);
			ElementalReactions reactions = new ElementalReactions();
			PlayableCard card = base.Card.Slot.opposingSlot.Card;
			PlayableCard playableCard = base.Card;
			CardSlot basecardslot = base.Card.Slot;

			yield return reactions.getgetwater(playableCard, card);


			// A null or dead opposing card ends the activation after the water step, with no sound
			// or shock.
			if (card != null && card.Health > 0)
			{
				yield return new WaitForSeconds(0.5f);
				AudioController.Instance.PlaySound3D(this.xingqiu_yszj_SOUND, MixerGroup.TableObjectsSFX, basecardslot.Card.transform.position, 1f, 0f, null, null, null, null, false);
				yield return new WaitForSeconds(0.5f);
				yield return reactions.ShockCard(card, playableCard, playableCard.Attack, 0.5);
			}
			yield break;
		}



		public const string xingqiu_yszj1_SOUND = "xingqiu_e1";

		public const string xingqiu_yszj2_SOUND = "xingqiu_e2";

		public const string xingqiu_yszj3_SOUND = "xingqiu_e3";

		/// <summary>
		/// Chosen anew on each activation; the names must match clips that AudioHelper registered
		/// in SFX.
		/// </summary>
		public string xingqiu_yszj_SOUND;

		public int SoundIndex;
	}
}
