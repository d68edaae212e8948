/*
 * An activated ability costing 6 energy that grants its card the thunder enchant and strikes the
 * opposing board. It picks one of three "leishen_q" sounds and shows the art with a 2.4 delay
 * argument. It adds Adddthunder, and adds ThunderEyeSigil again if the card already had it. For
 * each opponent card gathered, it applies thunder and then calls ShockCard with factor 1.0 on
 * survivors. At the end it restores and unlocks the default view.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DiskCardGame;
using UnityEngine;

namespace GenshinMod
{
	public class ThunderUltimateAbility : ActivatedAbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability
		{
			get
			{
				return ThunderUltimateAbility.ability;
			}
		}


		public override int EnergyCost
		{
			get
			{
				return 6;
			}
		}



		public override IEnumerator Activate()
		{
			System.Random random = new System.Random();
			this.SoundIndex = random.Next(3);
			if (this.SoundIndex == 0)
			{
				this.leishen_q_SOUND = leishen_q1_SOUND;
			}
			if (this.SoundIndex == 1)
			{
				this.leishen_q_SOUND = leishen_q2_SOUND;
			}
			if (this.SoundIndex == 2)
			{
				this.leishen_q_SOUND = leishen_q3_SOUND;
			}
			Singleton<ViewManager>.Instance.SwitchToView(View.BoardCentered, false, false);
			yield return new WaitForSeconds(0.15f);
			ElementalReactions reactions = new ElementalReactions();
			PlayableCard playableCard = base.Card;
			CardSlot basecardslot = base.Card.Slot;
			// Read before getsigil runs, so only a sigil held at activation is granted again.
			bool hadThunderEye = basecardslot.Card.HasAbility(ThunderEyeSigil.ability);

			yield return reactions.getart(basecardslot, "GenshinMod_leishen", "GenshinMod_leishenQ", this.leishen_q_SOUND, 2.4f);

			yield return reactions.getsigil(basecardslot.Card, Adddthunder.ability, "Adddthunder", "雷元素附魔", 2);
			if (hadThunderEye)
			{
				yield return reactions.getsigil(basecardslot.Card, ThunderEyeSigil.ability, "Sbeyky2", "雷罚恶曜之眼", 2);
			}

			List<PlayableCard> cards = new List<PlayableCard>();
			// Dead cards are excluded when the list is built; the loop below keeps only those with
			// OpponentCard set.
			cards.AddRange(Singleton<BoardManager>.Instance.CardsOnBoard.FindAll((PlayableCard x) => x != playableCard.OpponentCard && !x.Dead));

			if (cards.Count > 0)
			{
				// Walks the list from the end; each opponent card gets thunder, and the shock is
				// skipped if thunder killed it.
				for (int i = cards.Count - 1; i >= 0; i--)
				{
					if (cards[i].OpponentCard)
					{
						yield return reactions.getgetthunder(basecardslot.Card, cards[i]);
						if (!cards[i].Dead)
						{
							yield return reactions.ShockCard(cards[i], basecardslot.Card, basecardslot.Card.Attack, 1.0);
						}
					}
				}
			}
			// Runs even when no card was struck, so the view is always reset.
			basecardslot.Card.Anim.LightNegationEffect();
			Singleton<ViewManager>.Instance.SwitchToView(View.Default, false, false);
			Singleton<ViewManager>.Instance.Controller.LockState = ViewLockState.Unlocked;
			yield return new WaitForSeconds(0.15f);
			yield break;
		}



		public const string leishen_q1_SOUND = "leishen_q1";

		public const string leishen_q2_SOUND = "leishen_q2";

		public const string leishen_q3_SOUND = "leishen_q3";

		public string leishen_q_SOUND;

		public int SoundIndex;
	}
}
