// Plain stand-in for Inscryption's card behaviours (DiskCardGame): sigil triggers, activated abilities, shields, appearances and ability icons.
using System.Collections;
using System.Runtime.CompilerServices;
using InscryptionAPI.Card;
using UnityEngine;

namespace DiskCardGame
{
    public abstract class AbilityBehaviour : MonoBehaviour
    {
        public abstract Ability Ability { get; }
        public PlayableCard Card => GetComponent<PlayableCard>();

        public virtual bool RespondsToUpkeep(bool playerUpkeep) => false;
        public virtual IEnumerator OnUpkeep(bool playerUpkeep) { yield break; }
        public virtual bool RespondsToTakeDamage(PlayableCard source) => false;
        public virtual IEnumerator OnTakeDamage(PlayableCard source) { yield break; }
        public virtual bool RespondsToDealDamage(int amount, PlayableCard target) => false;
        public virtual IEnumerator OnDealDamage(int amount, PlayableCard target) { yield break; }
        public virtual bool RespondsToOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target) => false;
        public virtual IEnumerator OnOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target) { yield break; }

        /// <summary>
        /// Both finish at once and show nothing here, unlike the game, where they play out visibly
        /// on the board.
        /// </summary>
        protected IEnumerator PreSuccessfulTriggerSequence() { yield break; }
        protected IEnumerator LearnAbility(float startDelay = 0f) { yield break; }
    }

    public abstract class ActivatedAbilityBehaviour : AbilityBehaviour
    {
        public virtual int BonesCost => 0;
        public virtual int EnergyCost => 0;

        public abstract IEnumerator Activate();

        // the player activates it: it runs only when its cost can be paid, and the cost is spent
        public IEnumerator OnActivatedAbility()
        {
            ResourcesManager resources = Singleton<ResourcesManager>.Instance;
            if (resources.PlayerBones < BonesCost || resources.PlayerEnergy < EnergyCost) yield break;
            yield return resources.SpendBones(BonesCost);
            yield return resources.SpendEnergy(EnergyCost);
            yield return Activate();
        }
    }

    public class DamageShieldBehaviour : AbilityBehaviour
    {
        public int numShields = 1;
        public override Ability Ability => Ability.DeathShield;
    }

    public abstract class CardAppearanceBehaviour : MonoBehaviour
    {
        public enum Appearance { }

        public PlayableCard Card => GetComponent<PlayableCard>();

        public abstract void ApplyAppearance();
    }

    public static class AbilityIconInteractable
    {
        // the icon of an ability shown on a card
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Texture LoadIcon(CardInfo info, AbilityInfo ability)
        {
            return AbilityManager.AllAbilities.Find(a => a.Info == ability)?.Texture;
        }
    }
}
