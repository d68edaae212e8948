/*
 * Checks what loading the plug-in leaves behind: its log line, its abilities and cards in
 * registration order, its Harmony patches, its card pack and starter deck, and how animated
 * portraits and the seed's decal appear on a placed card. All of it comes from the single load in
 * Host, so the tests only read global registries or place a card in the battle that Host starts.
 */
using System.Linq;
using DiskCardGame;
using HarmonyLib;
using Infiniscryption.PackManagement;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using SpritesheetAPI;
using Xunit;

namespace GenshinMod.Tests
{
    public class LoadTests : Host
    {
        [Fact]
        public void Awake_logs_and_registers_the_sigils_cards_and_patches()
        {
            Assert.Contains("Loaded GenshinMod!", LoadLog);
            // AllAbilities keeps registration order, so this list also fixes the order in which
            // the plug-in creates its sigils. Moving one registration fails the test.
            Assert.Equal(new[] { "火元素附着", "水元素附着", "冰元素附着", "雷元素附着", "超导", "草元素附着", "燃烧", "草种子", "护盾", "火元素附魔", "草元素附魔",
                "冰元素附魔", "岩元素附魔", "雷元素附魔", "水元素附魔", "风元素附魔", "神变·恶曜开眼", "雷罚恶曜之眼", "奥义·梦想真说", "雨帘剑", "古华剑·裁雨留虹", "古华剑·画雨笼山" },
                AbilityManager.AllAbilities.Select(a => a.Info.rulebookName));
            // Texture names are file names without extension, so every icon file must start with
            // ability_.
            Assert.All(AbilityManager.AllAbilities, a => Assert.StartsWith("ability_", a.Texture.name));
            FullAbility skill = AbilityManager.AllAbilities.Find(a => a.Info.ability == ThunderStrikeAbility.ability);
            // The 49 is the width of the loaded icon PNG. activated being true marks this as a
            // sigil the player triggers, which is what lets Host.Activate find its behaviour.
            Assert.Equal((typeof(ThunderStrikeAbility), "ability_sb_eyky1", 49, true), (skill.AbilityBehavior, skill.Texture.name, skill.Texture.width, skill.Info.activated));

            // Names are the prefix and the card name joined by an underscore. They are listed in
            // the order the cards were added.
            Assert.Equal(new[] { "GenshinMod_Grass_seeds", "GenshinMod_leishen", "GenshinMod_leishenE", "GenshinMod_leishenQ", "GenshinMod_xingqiu", "GenshinMod_xingqiuQ" },
                ScriptableObjectLoader<CardInfo>.AllData.Select(c => c.name).Where(n => n.StartsWith("GenshinMod")));
            CardInfo leishen = CardLoader.GetCardByName("GenshinMod_leishen");
            Assert.Equal(("雷电将军", 1, 2, 1), (leishen.displayedName, leishen.Attack, leishen.Health, leishen.cost));
            Assert.Equal(new[] { ThunderStrikeAbility.ability, ThunderUltimateAbility.ability }, leishen.Abilities);
            // Each texture name is the file name of the PNG that was loaded, so this checks which
            // art each slot got.
            Assert.Equal(("portrait_leishen", "pixel_leishen", "portrait_logo"), (leishen.portraitTex.name, leishen.pixelPortrait.name, leishen.decals.Single().name));
            Assert.Equal(new[] { CardMetaCategory.GBCPack }, leishen.metaCategories);
            CardInfo xingqiu = CardLoader.GetCardByName("GenshinMod_xingqiu");
            Assert.Equal(new[] { RainSwordSkillAbility.ability, RainSwordUltimateAbility.ability }, xingqiu.Abilities);
            Assert.Equal(new[] { CardMetaCategory.ChoiceNode, CardMetaCategory.TraderOffer }, xingqiu.metaCategories);
            CardInfo leishenQ = CardLoader.GetCardByName("GenshinMod_leishenQ");
            Assert.True(leishenQ.hideAttackAndHealth);

            // Patches are matched by their Harmony owner id. Each line therefore proves that the
            // mod's own Harmony instance patched that method.
            Assert.Contains("mivaro.Genshin", Harmony.GetPatchInfo(AccessTools.Method(typeof(PlayableCard), "TakeDamage")).Prefixes.Select(p => p.owner));
            Assert.Contains("mivaro.Genshin", Harmony.GetPatchInfo(AccessTools.Method(typeof(AudioController), "Awake")).Postfixes.Select(p => p.owner));
            Assert.Contains("mivaro.Genshin", Harmony.GetPatchInfo(AccessTools.Method(typeof(AbilityIconInteractable), "LoadIcon")).Postfixes.Select(p => p.owner));
        }

        [Fact]
        public void Awake_creates_the_card_pack()
        {
            // GetPackInfo makes an empty pack when none exists, so if the plug-in never set the
            // pack up these checks fail on their values, not on a null.
            PackInfo pack = PackManager.GetPackInfo("GenshinMod");
            Assert.Equal("原神模组", pack.Title);
            Assert.StartsWith("众所周知", pack.Description);
            Assert.Equal("pack", pack.PackArt.name);
            Assert.Equal(new[] { PackInfo.PackMetacategory.LeshyPack }, pack.ValidFor);
            Assert.False(pack.SplitPackByCardTemple);
            // Cards is worked out from CardManager's prefix records each time it is read. Six
            // means the six GenshinMod cards listed in the first test.
            Assert.Equal(6, pack.Cards.Count);
        }

        [Fact]
        public void Awake_adds_the_starter_deck()
        {
            StarterDeckInfo deck = StarterDeckManager.NewDecks.Single(d => d.title == "雷电将军");
            // The icon is checked by its file name and by its PNG width of 35.
            Assert.Equal(("deck_thunder", 35), (deck.iconSprite.texture.name, deck.iconSprite.texture.width));
            Assert.Equal(new[] { "GenshinMod_leishen", "RingWorm", "GenshinMod_xingqiu" }, deck.cards.Select(c => c.name));
        }

        [Fact]
        public void Animated_portraits_give_the_card_their_frames_on_the_board()
        {
            // Each tuple gives a card name, frame rate, frame count and pause time. hasPause is
            // expected to be false for all of them.
            var sheets = new[] { ("GenshinMod_leishen", 24, 89, 0f), ("GenshinMod_leishenE", 33, 40, 1f), ("GenshinMod_leishenQ", 12, 40, 1f), ("GenshinMod_xingqiu", 33, 204, 0f), ("GenshinMod_xingqiuQ", 24, 53, 1f) };
            for (int i = 0; i < sheets.Length; i++)
            {
                (string name, int rate, int count, float pause) = sheets[i];
                // i % 4 with i < 4 puts the first four cards in player slots 0 to 3 and the fifth
                // in opponent slot 0, so no two cards share a slot.
                SpritesheetBehaviour animation = Place(name, i % 4, i < 4).GetComponent<SpritesheetBehaviour>();
                Assert.Equal((rate, count, false, pause), (animation.Sheet.frameRate, animation.Sheet.frameCount, animation.Sheet.hasPause, animation.Sheet.pauseTime));
                Assert.Equal(count, animation.Frames.Count);
                // Every frame is cut at the fixed portrait size, whatever the size of the sheet.
                Assert.All(animation.Frames, f => Assert.Equal((114f, 94f), (f.rect.width, f.rect.height)));
                // Frames are cut row by row down from the sheet's top. A y of 0 on the last frame
                // means the sheet is exactly as tall as the rows its frames fill.
                Assert.Equal(0f, animation.Frames.Last().rect.y);
            }
        }

        [Fact]
        public void Grass_seeds_show_the_logo_decal()
        {
            PlayableCard seed = Place("GenshinMod_Grass_seeds", 0, false);
            // The logo is read from the placed card's temporary decals, not from the registered
            // info's decals.
            Assert.Equal("logo", seed.Info.TempDecals.Single().name);
            Assert.True(seed.RenderInfo.forceEmissivePortrait);
        }
    }
}
