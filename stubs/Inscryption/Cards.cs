// Plain stand-in for Inscryption's card data (DiskCardGame): cards, abilities, modifications and the game's own card list.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DiskCardGame
{
    /// <summary>
    /// Only six abilities exist here, while the game's Ability enum has many more.
    /// </summary>
    public enum Ability { Submerge, TriStrike, DoubleStrike, IceCube, FrozenAway, DeathShield }

    public enum AbilityMetaCategory { Part1Rulebook, Part1Modular }

    public enum CardMetaCategory { ChoiceNode, TraderOffer, GBCPack }

    public enum Trait { Terrain }

    public enum Tribe { }

    public class CardModificationInfo
    {
        public int attackAdjustment;
        public int healthAdjustment;
        public List<Ability> abilities = new List<Ability>();
        public List<Ability> negateAbilities = new List<Ability>();
        public bool fromDuplicateMerge;
        public bool nonCopyable;

        public CardModificationInfo() { }

        public CardModificationInfo(int attackAdjustment, int healthAdjustment)
        {
            this.attackAdjustment = attackAdjustment;
            this.healthAdjustment = healthAdjustment;
        }

        public object Clone()
        {
            CardModificationInfo clone = (CardModificationInfo)MemberwiseClone();
            clone.abilities = new List<Ability>(abilities);
            clone.negateAbilities = new List<Ability>(negateAbilities);
            return clone;
        }
    }

    public class IceCubeParams
    {
        public CardInfo creatureWithin;
    }

    public class CardInfo : ScriptableObject
    {
        public string displayedName;
        public string description;
        public int baseAttack;
        public int baseHealth;
        public int cost;
        public bool hideAttackAndHealth;
        public Sprite portraitTex;
        public Sprite pixelPortrait;
        public IceCubeParams iceCubeParams;
        public List<Ability> abilities = new List<Ability>();
        public List<Trait> traits = new List<Trait>();
        public List<CardMetaCategory> metaCategories = new List<CardMetaCategory>();
        public List<CardAppearanceBehaviour.Appearance> appearanceBehaviour = new List<CardAppearanceBehaviour.Appearance>();
        public List<Texture> decals = new List<Texture>();
        public List<Texture> TempDecals = new List<Texture>();
        public List<CardModificationInfo> Mods = new List<CardModificationInfo>();
        // kept for InscryptionAPI's extended properties
        internal Dictionary<string, string> extendedProperties = new Dictionary<string, string>();

        /// <summary>
        /// Returns displayedName unchanged here, whereas the game translates it into the current
        /// language.
        /// </summary>
        public string DisplayedNameLocalized => displayedName;
        public int Attack => baseAttack + Mods.Sum(m => m.attackAdjustment);
        public int Health => baseHealth + Mods.Sum(m => m.healthAdjustment);
        public List<Ability> ModAbilities => Mods.SelectMany(m => m.abilities).ToList();

        public List<Ability> Abilities
        {
            get
            {
                List<Ability> negated = Mods.SelectMany(m => m.negateAbilities).ToList();
                return abilities.Concat(ModAbilities).Where(a => !negated.Contains(a)).ToList();
            }
        }

        public object Clone()
        {
            CardInfo clone = (CardInfo)MemberwiseClone();
            clone.abilities = new List<Ability>(abilities);
            clone.traits = new List<Trait>(traits);
            clone.metaCategories = new List<CardMetaCategory>(metaCategories);
            clone.appearanceBehaviour = new List<CardAppearanceBehaviour.Appearance>(appearanceBehaviour);
            clone.decals = new List<Texture>(decals);
            clone.TempDecals = new List<Texture>(TempDecals);
            clone.Mods = new List<CardModificationInfo>(Mods);
            clone.extendedProperties = new Dictionary<string, string>(extendedProperties);
            return clone;
        }
    }

    public class AbilityInfo : ScriptableObject
    {
        public Ability ability;
        public string rulebookName;
        public string rulebookDescription;
        public int powerLevel;
        public bool canStack;
        public bool activated;
        public bool opponentUsable;
        public bool passive;
        public List<AbilityMetaCategory> metaCategories = new List<AbilityMetaCategory>();
    }

    public class StarterDeckInfo : ScriptableObject
    {
        public string title;
        public Sprite iconSprite;
        public List<CardInfo> cards;
    }

    // the game's data: its own cards and abilities, and what mods add to them
    public static class ScriptableObjectLoader<T> where T : ScriptableObject
    {
        /// <summary>
        /// Built once, on first use, from a fixed list: the RingWorm card and one AbilityInfo for
        /// each Ability value, whose rulebookName is just the enum name. The game loads these
        /// assets from its resources instead.
        /// </summary>
        public static List<T> AllData { get; } = GameData().OfType<T>().ToList();

        private static IEnumerable<ScriptableObject> GameData()
        {
            yield return new CardInfo { name = "RingWorm", displayedName = "Ring Worm", baseAttack = 0, baseHealth = 1, cost = 1 };
            foreach (Ability ability in Enum.GetValues<Ability>())
                yield return new AbilityInfo { name = ability.ToString(), ability = ability, rulebookName = ability.ToString() };
        }
    }

    public static class CardLoader
    {
        public static CardInfo GetCardByName(string name) => (CardInfo)ScriptableObjectLoader<CardInfo>.AllData.Find(c => c.name == name).Clone();
    }

    public static class AbilitiesUtil
    {
        public static AbilityInfo GetInfo(Ability ability) => ScriptableObjectLoader<AbilityInfo>.AllData.Find(a => a.ability == ability);
    }
}
