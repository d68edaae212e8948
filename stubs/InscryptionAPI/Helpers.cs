// Small working replacement for InscryptionAPI's helpers: PNG art read from a plug-in's embedded resources or its folder, and board extensions.
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using DiskCardGame;
using UnityEngine;

namespace InscryptionAPI.Helpers
{
    public static class TextureHelper
    {
        public enum SpriteType { StarterDeckIcon }

        // from the assembly's embedded resources (name ends with the file name) or, with no assembly, from the plug-in folder
        public static Texture2D GetImageAsTexture(string pathCardArt, Assembly target = null)
        {
            Texture2D texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(pathCardArt) };
            texture.LoadImage(target == null ? File.ReadAllBytes(Path.Combine(Paths.PluginPath, pathCardArt)) : ReadResource(target, pathCardArt));
            return texture;
        }

        private static byte[] ReadResource(Assembly target, string file)
        {
            string resource = target.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(file))
                ?? throw new FileNotFoundException($"No embedded resource {file} in {target.GetName().Name}");
            using MemoryStream bytes = new MemoryStream();
            target.GetManifestResourceStream(resource).CopyTo(bytes);
            return bytes.ToArray();
        }

        public static Sprite ConvertTexture(Texture2D texture) => Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height));

        public static Sprite GetImageAsSprite(string pathCardArt, SpriteType spriteType) => ConvertTexture(GetImageAsTexture(pathCardArt));
    }
}

namespace InscryptionAPI.Helpers.Extensions
{
    public static class CardSlotExtensions
    {
        public static System.Collections.Generic.List<PlayableCard> GetAdjacentCards(this CardSlot slot)
        {
            return Singleton<BoardManager>.Instance.GetAdjacentSlots(slot).Where(s => s.Card != null).Select(s => s.Card).ToList();
        }
    }
}
