/*
 * Sigils that mark a card with an element aura or a reaction, most of them timed. TimedSigil hooks
 * its owner's upkeep and leaves the countdown and removal to ElementalReactions.removesigil. The
 * aura sigils and Superconducting add nothing to that. Burn deals 1 damage before counting down.
 * Shield has no behaviour in this file. The grass seed instead acts once: on its owner's upkeep it
 * hits the cards beside it with its attack and then dies.
 */
using System.Collections;
using DiskCardGame;
using InscryptionAPI.Helpers.Extensions;

namespace GenshinMod
{
	// 会随回合消失的印记：在己方回合开始时倒数，用完后由 removesigil 移除
	// 回合数记在与类名相同的属性下，显示名是规则书名，与 getsigil 给出的一致
	public abstract class TimedSigil : AbilityBehaviour
	{
		public override bool RespondsToUpkeep(bool playerUpkeep)
		{
			// This is true only on the owner's upkeep. A player card (OpponentCard false) answers
			// when playerUpkeep is true, and an opponent card answers when it is false.
			return base.Card.OpponentCard != playerUpkeep;
		}

		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
			ElementalReactions reactions = new ElementalReactions();
			yield return reactions.removesigil(base.Card, this.Ability, this.GetType().Name, AbilitiesUtil.GetInfo(this.Ability).rulebookName);
			yield break;
		}
	}

	public class Fire_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;
	}

	public class Water_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;
	}

	public class Ice_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;
	}

	public class thunder_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;
	}

	public class grass_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;
	}

	// 超导：多受到的2点伤害在 TakeDamagePatch 中
	public class Superconducting : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;
	}

	// 燃烧：每回合扣1点血（可叠加）
	public class Burn : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
			// The damage comes first, and base.OnUpkeep is still called, so Burn keeps
			// TimedSigil's countdown and expires like the other timed sigils.
			yield return base.PreSuccessfulTriggerSequence();
			yield return base.Card.TakeDamage(1, null);
			yield return base.OnUpkeep(playerUpkeep);
			yield break;
		}
	}

	// 护盾：抵挡伤害在 TakeDamagePatch 中，层数图标在 MultiStrikePatch 中
	public class Shield : AbilityBehaviour
	{
		public static Ability ability;

		public override Ability Ability => ability;
	}

	// 草种子：在己方回合开始时爆炸，伤害两侧的卡牌，然后死亡
	public class Grassseeds : AbilityBehaviour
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
			yield return base.PreSuccessfulTriggerSequence();
			// GetAdjacentCards skips empty slots, so a seed with no neighbours strikes nothing and
			// only dies.
			foreach (PlayableCard card in base.Card.Slot.GetAdjacentCards())
			{
				// Each neighbour is struck through ShockCard with the seed's current attack, so
				// any change to the seed's attack changes the blast.
				yield return reactions.ShockCard(card, base.Card, base.Card.Attack, 1.0);
			}
			// Death comes only after every neighbour has been struck, so the seed's attack is
			// still readable during the loop.
			yield return base.Card.Die(false);
			yield break;
		}
	}
}
