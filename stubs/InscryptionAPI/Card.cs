// Small working replacement for InscryptionAPI's card, ability and appearance managers and its card extensions.
using System;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Guid;
using InscryptionAPI.Helpers;
using UnityEngine;

namespace InscryptionAPI.Card
{
    public static class CardManager
    {
        private static readonly Dictionary<CardInfo, string> modPrefixes = new Dictionary<CardInfo, string>();

        /// <summary>
        /// InscryptionAPI's CardManager.New also adds the card it builds. This stub only builds it,
        /// so the card reaches the game's card list only through Add.
        /// </summary>
        public static CardInfo New(string modPrefix, string name, string displayName, int attack, int health, string description)
        {
            CardInfo info = ScriptableObject.CreateInstance<CardInfo>();
            info.name = modPrefix + "_" + name;
            info.displayedName = displayName;
            info.baseAttack = attack;
            info.baseHealth = health;
            info.description = description;
            return info;
        }

        // registers the card with the game's card list
        public static void Add(string modPrefix, CardInfo newCard)
        {
            ScriptableObjectLoader<CardInfo>.AllData.Add(newCard);
            modPrefixes[newCard] = modPrefix;
        }

        public static List<CardInfo> CardsOfMod(string modPrefix) => modPrefixes.Where(p => p.Value == modPrefix).Select(p => p.Key).ToList();
    }

    public class FullAbility
    {
        public AbilityInfo Info;
        public Type AbilityBehavior;
        public Texture Texture;
    }

    public static class AbilityManager
    {
        public static List<FullAbility> AllAbilities { get; } = new List<FullAbility>();

        // a new ability value, its behaviour type and icon, registered with the game's abilities
        public static AbilityInfo New(string guid, string rulebookName, string rulebookDescription, Type behavior, Texture tex)
        {
            AbilityInfo info = ScriptableObject.CreateInstance<AbilityInfo>();
            info.ability = GuidManager.GetEnumValue<Ability>(guid, rulebookName);
            info.name = guid + "_" + rulebookName;
            info.rulebookName = rulebookName;
            info.rulebookDescription = rulebookDescription;
            AllAbilities.Add(new FullAbility { Info = info, AbilityBehavior = behavior, Texture = tex });
            ScriptableObjectLoader<AbilityInfo>.AllData.Add(info);
            return info;
        }
    }

    public class FullCardAppearanceBehaviour
    {
        public CardAppearanceBehaviour.Appearance Id;
        public Type AppearanceBehaviour;
    }

    public static class CardAppearanceBehaviourManager
    {
        public static List<FullCardAppearanceBehaviour> AllAppearances { get; } = new List<FullCardAppearanceBehaviour>();

        public static FullCardAppearanceBehaviour Add(string guid, string name, Type behavior)
        {
            FullCardAppearanceBehaviour appearance = new FullCardAppearanceBehaviour { Id = GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>(guid, name), AppearanceBehaviour = behavior };
            AllAppearances.Add(appearance);
            return appearance;
        }
    }

    public static class AbilityExtensions
    {
        public static AbilityInfo SetDefaultPart1Ability(this AbilityInfo info)
        {
            info.metaCategories.AddRange(new[] { AbilityMetaCategory.Part1Rulebook, AbilityMetaCategory.Part1Modular });
            return info;
        }
    }

    public static class CardExtensions
    {
        public static CardInfo SetCost(this CardInfo info, int bloodCost)
        {
            info.cost = bloodCost;
            return info;
        }

        public static CardInfo AddAbilities(this CardInfo info, params Ability[] abilities)
        {
            info.abilities.AddRange(abilities);
            return info;
        }

        public static CardInfo AddAppearances(this CardInfo info, params CardAppearanceBehaviour.Appearance[] appearances)
        {
            info.appearanceBehaviour.AddRange(appearances);
            return info;
        }

        public static CardInfo SetPortrait(this CardInfo info, Texture2D portrait)
        {
            info.portraitTex = TextureHelper.ConvertTexture(portrait);
            return info;
        }

        public static CardInfo SetPixelPortrait(this CardInfo info, Texture2D portrait)
        {
            info.pixelPortrait = TextureHelper.ConvertTexture(portrait);
            return info;
        }

        public static CardInfo AddDecal(this CardInfo info, params Texture2D[] decals)
        {
            info.decals.AddRange(decals);
            return info;
        }

        public static CardInfo AddMetaCategories(this CardInfo info, params CardMetaCategory[] categories)
        {
            info.metaCategories.AddRange(categories);
            return info;
        }

        public static CardInfo SetExtendedProperty(this CardInfo info, string propertyName, object value)
        {
            info.extendedProperties[propertyName] = value?.ToString();
            return info;
        }

        public static int? GetExtendedPropertyAsInt(this CardInfo info, string propertyName)
        {
            return info.extendedProperties.TryGetValue(propertyName, out string value) && int.TryParse(value, out int number) ? number : null;
        }

        public static PlayableCard OpposingCard(this PlayableCard card) => card.Slot.opposingSlot.Card;

        public static bool NotDead(this PlayableCard card) => card && !card.Dead;

        public static int GetTotalShields(this PlayableCard card) => card.GetComponents<DamageShieldBehaviour>().Sum(s => s.numShields);

        public static void ResetShield(this PlayableCard card, Ability ability)
        {
            foreach (DamageShieldBehaviour shield in card.GetComponents<DamageShieldBehaviour>().Where(s => s.Ability == ability)) shield.numShields = 1;
        }
    }
}
