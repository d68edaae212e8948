// Plain stand-in for Inscryption's cards on the board (DiskCardGame): slots, playable cards, their damage, triggers and rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using InscryptionAPI.Card;
using UnityEngine;

namespace DiskCardGame
{
    public class CardSlot : MonoBehaviour
    {
        public int Index;
        public bool IsPlayerSlot;
        public CardSlot opposingSlot;
        public PlayableCard Card;
    }

    public class PlayableCardStatus
    {
        public int damageTaken;
    }

    // the card's animations: effects that show nothing here
    public class CardAnimationController
    {
        public void SetOverclocked(bool overclocked) { }
        public void PlayHitAnimation() { }
        public void PlayTransformAnimation() { }
        public void LightNegationEffect() { }
        public void StrongNegationEffect() { }
    }

    public class CardRenderInfo
    {
        public bool forceEmissivePortrait;
        public List<Texture> abilityIcons = new List<Texture>();
    }

    public class PlayableCard : MonoBehaviour
    {
        public CardSlot slot;
        public bool OpponentCard;
        public bool InOpponentQueue;
        public bool Dead;
        public List<CardModificationInfo> temporaryMods = new List<CardModificationInfo>();
        public PlayableCardStatus Status = new PlayableCardStatus();
        public CardAnimationController Anim = new CardAnimationController();
        public CardRenderInfo RenderInfo = new CardRenderInfo();
        public CardInfo Info { get; private set; }

        public CardSlot Slot => slot;
        public bool OnBoard => slot != null && slot.Card == this;
        /// <summary>
        /// Attack and Health here leave out the passive buffs that other cards' sigils give in the
        /// game.
        /// </summary>
        public int Attack => System.Math.Max(0, Info.Attack + temporaryMods.Sum(m => m.attackAdjustment));
        public int Health => Info.Health + temporaryMods.Sum(m => m.healthAdjustment) - Status.damageTaken;

        private List<Ability> Abilities
        {
            get
            {
                List<Ability> negated = temporaryMods.SelectMany(m => m.negateAbilities).ToList();
                return Info.Abilities.Concat(temporaryMods.SelectMany(m => m.abilities)).Where(a => !negated.Contains(a)).ToList();
            }
        }

        public bool HasAbility(Ability ability) => Abilities.Contains(ability);
        public bool LacksAbility(Ability ability) => !HasAbility(ability);
        public bool HasTrait(Trait trait) => Info.traits.Contains(trait);

        public void SetInfo(CardInfo info)
        {
            Info = info;
            UpdateAbilityBehaviours();
            foreach (CardAppearanceBehaviour.Appearance appearance in info.appearanceBehaviour)
            {
                System.Type type = CardAppearanceBehaviourManager.AllAppearances.Find(a => a.Id == appearance)?.AppearanceBehaviour;
                if (type == null) continue;
                CardAppearanceBehaviour behaviour = (CardAppearanceBehaviour)(gameObject.GetComponent(type) ?? gameObject.AddComponent(type));
                behaviour.ApplyAppearance();
            }
            RenderCard();
        }

        public void AddTemporaryMod(CardModificationInfo mod)
        {
            temporaryMods.Add(mod);
            UpdateAbilityBehaviours();
        }

        public void RemoveTemporaryMod(CardModificationInfo mod)
        {
            temporaryMods.Remove(mod);
            UpdateAbilityBehaviours();
        }

        // one behaviour per ability the card has: the type InscryptionAPI registered for it, or the game's own
        private void UpdateAbilityBehaviours()
        {
            List<Ability> abilities = Abilities;
            foreach (AbilityBehaviour behaviour in GetComponents<AbilityBehaviour>().Where(b => !abilities.Contains(b.Ability)))
                Destroy(behaviour);
            foreach (Ability ability in abilities.Distinct().Where(a => !GetComponents<AbilityBehaviour>().Exists(b => b.Ability == a)))
            {
                System.Type type = ability == DiskCardGame.Ability.DeathShield ? typeof(DamageShieldBehaviour)
                    : AbilityManager.AllAbilities.Find(a => a.Info.ability == ability)?.AbilityBehavior;
                if (type != null) gameObject.AddComponent(type);
            }
        }

        // the card's rendering shows an icon for each of its abilities
        public void RenderCard()
        {
            RenderInfo.abilityIcons = Abilities.Distinct().Select(a => AbilityIconInteractable.LoadIcon(Info, AbilitiesUtil.GetInfo(a))).ToList();
        }

        public void HealDamage(int amount)
        {
            Status.damageTaken = System.Math.Max(0, Status.damageTaken - amount);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator TakeDamage(int damage, PlayableCard attacker)
        {
            DamageShieldBehaviour shield = GetComponent<DamageShieldBehaviour>();
            if (shield != null && shield.numShields > 0)
            {
                shield.numShields--;
                yield break;
            }
            Status.damageTaken += damage;
            foreach (AbilityBehaviour behaviour in GetComponents<AbilityBehaviour>())
            {
                if (behaviour && behaviour.RespondsToTakeDamage(attacker)) yield return behaviour.OnTakeDamage(attacker);
            }
            if (Health <= 0) yield return Die(false, attacker);
            if (attacker == null) yield break;
            foreach (AbilityBehaviour behaviour in attacker.GetComponents<AbilityBehaviour>())
            {
                if (behaviour && behaviour.RespondsToDealDamage(damage, this)) yield return behaviour.OnDealDamage(damage, this);
            }
            foreach (PlayableCard other in Singleton<BoardManager>.Instance.CardsOnBoard.Where(c => c != attacker))
            {
                foreach (AbilityBehaviour behaviour in other.GetComponents<AbilityBehaviour>())
                {
                    if (behaviour && other.OnBoard && behaviour.RespondsToOtherCardDealtDamage(attacker, damage, this))
                        yield return behaviour.OnOtherCardDealtDamage(attacker, damage, this);
                }
            }
        }

        /// <summary>
        /// Here it only flags the card and frees its slot: there is no death animation, no death
        /// trigger on this card or on others, and the GameObject stays. The game runs all of these
        /// and destroys the card.
        /// </summary>
        public IEnumerator Die(bool wasSacrifice, PlayableCard killer = null)
        {
            Dead = true;
            if (OnBoard) slot.Card = null;
            yield break;
        }

        public void ExitBoard(float tweenLength, Vector3 destinationOffset)
        {
            if (OnBoard) slot.Card = null;
            Destroy(gameObject);
        }
    }
}
