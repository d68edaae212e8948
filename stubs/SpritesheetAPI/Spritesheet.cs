// Small working replacement for SpritesheetAPI: a card's portrait animated from a spritesheet in the plug-in folder.
using System.Collections.Generic;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;
using UnityEngine;

namespace SpritesheetAPI
{
    public class SpritesheetInfo
    {
        public Texture2D sheet;
        public int frameRate;
        public int frameCount;
        public bool hasPause;
        public float pauseTime;
    }

    public static class Register
    {
        internal static readonly Dictionary<string, SpritesheetInfo> Sheets = new Dictionary<string, SpritesheetInfo>();
        private static readonly CardAppearanceBehaviour.Appearance Spritesheet = CardAppearanceBehaviourManager.Add("SpritesheetAPI", "Spritesheet", typeof(SpritesheetBehaviour)).Id;

        // the card gets the Spritesheet appearance, and its sheet is read and kept
        public static void Add(string cardName, string sheetFile, int frameRate, int frameCount, bool hasPause, float pauseTime)
        {
            ScriptableObjectLoader<CardInfo>.AllData.Find(c => c.name == cardName).AddAppearances(Spritesheet);
            Sheets[cardName] = new SpritesheetInfo { sheet = TextureHelper.GetImageAsTexture(sheetFile), frameRate = frameRate, frameCount = frameCount, hasPause = hasPause, pauseTime = pauseTime };
        }
    }

    public static class RegisterPortrait
    {
        public static void Add(string cardName, string sheetFile, int frameRate, int frameCount, bool hasPause, float pauseTime) =>
            Register.Add(cardName, sheetFile, frameRate, frameCount, hasPause, pauseTime);
    }

    public class SpritesheetBehaviour : CardAppearanceBehaviour
    {
        public const int PORTRAIT_WIDTH = 114;
        public const int PORTRAIT_HEIGHT = 94;

        public SpritesheetInfo Sheet;
        public List<Sprite> Frames = new List<Sprite>();

        // the portrait's frames: frame count cells of the portrait size, row by row from the sheet's top left
        public override void ApplyAppearance()
        {
            Sheet = Register.Sheets[Card.Info.name];
            int columns = Sheet.sheet.width / PORTRAIT_WIDTH;
            Frames.Clear();
            for (int i = 0; i < Sheet.frameCount; i++)
            {
                Rect cell = new Rect(i % columns * PORTRAIT_WIDTH, Sheet.sheet.height - (i / columns + 1) * PORTRAIT_HEIGHT, PORTRAIT_WIDTH, PORTRAIT_HEIGHT);
                Frames.Add(Sprite.Create(Sheet.sheet, cell));
            }
        }
    }
}
