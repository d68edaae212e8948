using System.Collections;
using DiskCardGame;
using InscryptionAPI.Helpers.Extensions;

namespace GenshinMod
{
	// 会随回合消失的印记：在己方回合开始时倒数，用完后由 removesigil 移除
	public abstract class TimedSigil : AbilityBehaviour
	{
		protected abstract string Name { get; }

		protected abstract string DisplayName { get; }

		public override bool RespondsToUpkeep(bool playerUpkeep)
		{
			return base.Card.OpponentCard != playerUpkeep;
		}

		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
			ElementalReactions s_get = new ElementalReactions();
			yield return s_get.removesigil(base.Card, this.Ability, this.Name, this.DisplayName);
			yield break;
		}
	}

	public class Fire_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override string Name => "Fire_cling";

		protected override string DisplayName => "火元素附着";
	}

	public class Water_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override string Name => "Water_cling";

		protected override string DisplayName => "水元素附着";
	}

	public class Ice_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override string Name => "Ice_cling";

		protected override string DisplayName => "冰元素附着";
	}

	public class thunder_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override string Name => "thunder_cling";

		protected override string DisplayName => "雷元素附着";
	}

	public class grass_cling : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override string Name => "grass_cling";

		protected override string DisplayName => "草元素附着";
	}

	// 超导：多受到的2点伤害在 TakeDamagePatch 中
	public class Superconducting : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override string Name => "Superconducting";

		protected override string DisplayName => "超导";
	}

	// 燃烧：每回合扣1点血（可叠加）
	public class Burn : TimedSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override string Name => "Burn";

		protected override string DisplayName => "燃烧";

		public override IEnumerator OnUpkeep(bool playerUpkeep)
		{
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
			foreach (PlayableCard card in base.Card.Slot.GetAdjacentCards())
			{
				yield return reactions.ShockCard(card, base.Card, base.Card.Attack, 1.0);
			}
			yield return base.Card.Die(false);
			yield break;
		}
	}
}
