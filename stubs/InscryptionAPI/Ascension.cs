// Small working replacement for InscryptionAPI's StarterDeckManager: the starter decks that mods add.
using System.Collections.Generic;
using DiskCardGame;

namespace InscryptionAPI.Ascension
{
    public static class StarterDeckManager
    {
        public static List<StarterDeckInfo> NewDecks { get; } = new List<StarterDeckInfo>();

        public static void Add(string guid, StarterDeckInfo info)
        {
            info.name = guid + "_" + info.title;
            NewDecks.Add(info);
        }
    }
}
