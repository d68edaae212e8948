// Small working replacement for Infiniscryption's pack management: one card pack for each mod prefix.
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using UnityEngine;

namespace Infiniscryption.PackManagement
{
    public class PackInfo
    {
        public enum PackMetacategory { LeshyPack }

        public string ModPrefix;
        public string Title;
        public string Description;
        public Texture2D PackArt;
        public bool SplitPackByCardTemple = true;
        public List<PackMetacategory> ValidFor = new List<PackMetacategory>();

        public List<CardInfo> Cards => CardManager.CardsOfMod(ModPrefix);

        public void SetTexture(Texture2D texture) => PackArt = texture;
    }

    public static class PackManager
    {
        private static readonly Dictionary<string, PackInfo> packs = new Dictionary<string, PackInfo>();

        public static PackInfo GetPackInfo(string modPrefix)
        {
            if (!packs.TryGetValue(modPrefix, out PackInfo pack)) packs[modPrefix] = pack = new PackInfo { ModPrefix = modPrefix };
            return pack;
        }
    }
}
