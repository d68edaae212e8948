/*
 * Puts an element on a card that this sigil's card has damaged, through ElementalReactions.
 * EnchantSigil does the shared work. It answers the deal-damage trigger only while the target is
 * still alive, plays the trigger sequence, then hands a new ElementalReactions, the target and its
 * own card to the subclass. Each of the seven subclasses does no more than give its ability value
 * and choose one element method. Because EnchantSigil derives from TimedSigil, every enchant also
 * counts down on its owner's upkeep.
 */
using System.Collections;
using DiskCardGame;
using InscryptionAPI.Card;

namespace GenshinMod
{
	// 元素附魔：这张卡牌攻击时为敌方卡牌附加元素，限时的附魔在回合数用完后消失
	public abstract class EnchantSigil : TimedSigil
	{
		/// <summary>
		/// Each subclass returns the routine of one ElementalReactions method; OnDealDamage waits
		/// on it to the end.
		/// </summary>
		protected abstract IEnumerator GetElement(ElementalReactions reactions, PlayableCard target);

		public override bool RespondsToDealDamage(int amount, PlayableCard target)
		{
			// NotDead is false for a null or dead target, so such a target gets no element.
			return target.NotDead();
		}

		public override IEnumerator OnDealDamage(int amount, PlayableCard target)
		{
			yield return base.PreSuccessfulTriggerSequence();
			// A new ElementalReactions is made for each hit, so nothing is held over from one hit
			// to the next.
			yield return this.GetElement(new ElementalReactions(), target);
			yield break;
		}
	}

	public class Adddfire : EnchantSigil
	{
		/// <summary>
		/// Assigned when the plug-in registers the sigil; the Ability override reads it, so each
		/// subclass reports its own value.
		/// </summary>
		public static Ability ability;

		public override Ability Ability => ability;

		protected override IEnumerator GetElement(ElementalReactions reactions, PlayableCard target) => reactions.getgetfire(base.Card, target);
	}

	public class Adddgrass : EnchantSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override IEnumerator GetElement(ElementalReactions reactions, PlayableCard target) => reactions.getgetgrass(base.Card, target);
	}

	public class Adddice : EnchantSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override IEnumerator GetElement(ElementalReactions reactions, PlayableCard target) => reactions.getgetice(base.Card, target);
	}

	public class Adddrock : EnchantSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override IEnumerator GetElement(ElementalReactions reactions, PlayableCard target) => reactions.getgetrock(base.Card, target);
	}

	public class Adddthunder : EnchantSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override IEnumerator GetElement(ElementalReactions reactions, PlayableCard target) => reactions.getgetthunder(base.Card, target);
	}

	public class Adddwater : EnchantSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override IEnumerator GetElement(ElementalReactions reactions, PlayableCard target) => reactions.getgetwater(base.Card, target);
	}

	public class Adddwind : EnchantSigil
	{
		public static Ability ability;

		public override Ability Ability => ability;

		protected override IEnumerator GetElement(ElementalReactions reactions, PlayableCard target) => reactions.getgetwind(base.Card, target);
	}
}
