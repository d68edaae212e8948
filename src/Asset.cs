/*
 * Loads PNG images from this mod's assembly through InscryptionAPI's TextureHelper, building the
 * resource name from a prefix for each kind of art and appending ".png" only when it is missing.
 * For example, LoadIcon("Shield_3") looks up "ability_shield_3.png". The icon, portrait, pixel and
 * emission loaders lowercase the whole name, while LoadTexture and LoadSprite use the name exactly
 * as given. LoadEmission appends "_emission.png" after the "portrait_" prefix.
 */
using System.Reflection;
using UnityEngine;
using InscryptionAPI.Helpers; // 导入 InscryptionApi 库,以用于其他卡牌图片的导入

namespace GenshinMod
{
    // 添加对图片和文件的引用
    internal class Asset
    {
        /// <summary>
        /// Null until CurrentAssembly is first read, then cached for every later load.
        /// </summary>
        private static Assembly _assembly;

        // 这一段应当是用来加载模组的图片文件的
        public static Assembly CurrentAssembly => _assembly ?? (_assembly = Assembly.GetExecutingAssembly());


        // 加载卡牌图片的特性模板
        public static Texture2D LoadIcon(string name) => TextureHelper.GetImageAsTexture(("ability_" + name + (name.EndsWith(".png") ? "" : ".png")).ToLowerInvariant(), CurrentAssembly);

        // 加载卡牌立绘的代码
        public static Texture2D LoadPortrait(string name) => TextureHelper.GetImageAsTexture(("portrait_" + name + (name.EndsWith(".png") ? "" : ".png")).ToLowerInvariant(), CurrentAssembly);

        // 加载卡牌像素立绘的代码
        public static Texture2D LoadPixel(string name) => TextureHelper.GetImageAsTexture(("pixel_" + name + (name.EndsWith(".png") ? "" : ".png")).ToLowerInvariant(), CurrentAssembly);

        // 加载生物图片发光部分图片
        public static Texture2D LoadEmission(string name) => TextureHelper.GetImageAsTexture(("portrait_" + name + (name.EndsWith("_emission.png") ? "" : "_emission.png")).ToLowerInvariant(), CurrentAssembly);

        //加载贴图的特性模板
        public static Texture2D LoadTexture(string name) => TextureHelper.GetImageAsTexture(name + (name.EndsWith(".png") ? "" : ".png"), CurrentAssembly);

        // 加载精灵类的代码
        public static Sprite LoadSprite(string name) => TextureHelper.ConvertTexture(TextureHelper.GetImageAsTexture(name + (name.EndsWith(".png") ? "" : ".png"), CurrentAssembly));
    }
}
