/*
 * Registers a card-game mod when the plugin starts. Awake applies the Harmony patches, then
 * creates the status sigils and activated abilities, then the cards that carry them, the booster
 * pack, the spritesheet animations and a starter deck. Each ability builder stores its newly
 * assigned Ability id in a static field on its behaviour class, where the card builders and
 * behaviours read it. The call order in Awake therefore matters: abilities before the cards that
 * use them, and cards before spritesheet and deck lookups by name. Two static helpers build freeze
 * and unfreeze stat modifications for other code to apply, and two custom appearances are
 * registered when the class is initialised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using BepInEx.Logging;
using DiskCardGame;
using HarmonyLib;
using UnityEngine;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Helpers;
using InscryptionAPI.Helpers.Extensions;
using Infiniscryption.PackManagement;
using SpritesheetAPI;

namespace GenshinMod
{
	/// <summary>
	/// The hard dependency makes BepInEx refuse to load this plugin unless the API plugin with that
	/// guid is present, since every registration below calls into it.
	/// </summary>
	[BepInPlugin(PluginGuid, PluginName, PluginVersion)]
	[BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
	public class Plugin : BaseUnityPlugin
	{
		/// <summary>
		/// Builds a free 0/1 card whose only sigil is Grassseeds.ability, so AddGrassseeds must run
		/// first. It sets no portrait; the logo comes from LogoAppearance, and the colored-portrait
		/// appearance is looked up from another plugin by its guid and name.
		/// </summary>
		private void AddGrass_seeds()
		{
			CardInfo card = CardManager.New(PluginPrefix, "Grass_seeds", "草种子", 0, 1, "小心爆炸")
				.SetCost(0)
				.AddAbilities(Grassseeds.ability)
				.AddAppearances(LogoAppearance, GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait"));
			CardManager.Add(PluginPrefix, card);
		}
		private void AddAymxzs()
        {
			// Setting activated gives the sigil an activation button and opponentUsable false
			// marks it as not usable by the opponent. The id is stored in
			// ThunderUltimateAbility.ability so Addleishen can attach it.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Aymxzs", "雷电将军汇聚万千真言，竭尽诸愿百眼之愿力，斩出粉碎一切诅咒的梦想一刀，造成雷元素范围伤害;并在接下来的一段时间内，为自身附加雷元素附魔", typeof(ThunderUltimateAbility), Asset.LoadIcon("Ay_mxzs")).SetDefaultPart1Ability();
			info.rulebookName = "奥义·梦想真说";
			info.powerLevel = 5;
			info.canStack = false;
			info.activated = true;
			info.opponentUsable = false;
			info.passive = false;
			ThunderUltimateAbility.ability = info.ability;
		}
		private void Addleishen()
        {
			// Reads ThunderStrikeAbility.ability and ThunderUltimateAbility.ability when it runs,
			// so AddSbeyky1 and AddAymxzs must come earlier in Awake or the card would get
			// whatever those fields held before.
			CardInfo card = CardManager.New(PluginPrefix, "leishen", "雷电将军", 1, 2, "那里很早就有了风雨和雷电，有了天光与大海……有了“雷电将军”。")
				.SetPortrait(Asset.LoadPortrait("leishen"))
				.SetPixelPortrait(Asset.LoadPixel("leishen"))
				.SetCost(1)
				.AddAbilities(ThunderStrikeAbility.ability, ThunderUltimateAbility.ability)
				.AddDecal(Asset.LoadPortrait("logo"))
				.AddMetaCategories(CardMetaCategory.GBCPack)
				.AddAppearances(GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait"));
			CardManager.Add(PluginPrefix, card);
		}
		private void AddleishenE()
		{
			// Portrait-only card with an empty display name, cost 0, no abilities and no meta
			// categories. The configurable-background appearance reads the customBackground
			// extended property to find tm.png, and Awake attaches the E spritesheet to this card
			// by name.
			CardInfo card = CardManager.New(PluginPrefix, "leishenE", "", 2, 4, "那里很早就有了风雨和雷电，有了天光与大海……有了“雷电将军”。")
				.SetPortrait(Asset.LoadPortrait("leishen"))
				.SetCost(0)
				.AddAppearances(GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait"), GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.configemissions", "ConfigurableBackground"))
				.SetExtendedProperty("customBackground", "tm.png");
			CardManager.Add(PluginPrefix, card);
			// Set on the same CardInfo object that was just passed to CardManager.Add, so the
			// registered card is the one that hides its stats.
			card.hideAttackAndHealth = true;
		}
		private void AddleishenQ()
		{
			// Identical to leishenE except for its name, which is what the Q spritesheet
			// registration in Awake targets.
			CardInfo card = CardManager.New(PluginPrefix, "leishenQ", "", 2, 4, "那里很早就有了风雨和雷电，有了天光与大海……有了“雷电将军”。")
				.SetPortrait(Asset.LoadPortrait("leishen"))
				.SetCost(0)
				.AddAppearances(GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait"), GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.configemissions", "ConfigurableBackground"))
				.SetExtendedProperty("customBackground", "tm.png");
			CardManager.Add(PluginPrefix, card);
			card.hideAttackAndHealth = true;
		}
		private void AddSbeyky1()
		{
			// Activated ability whose id goes into ThunderStrikeAbility.ability, which Addleishen
			// reads.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Sbeyky1", "【消耗1骨头激活】雷电将军展开净土的一角，对周围的敌人造成雷元素伤害，为队伍中附近的所有角色授以雷罚恶曜之眼。", typeof(ThunderStrikeAbility), Asset.LoadIcon("Sb_eyky1")).SetDefaultPart1Ability();
			info.rulebookName = "神变·恶曜开眼";
			info.powerLevel = 5;
			info.canStack = false;
			info.activated = true;
			info.opponentUsable = false;
			info.passive = false;
			ThunderStrikeAbility.ability = info.ability;
		}
		private void AddSbeyky2()
		{
			// A non-activated sigil that the opponent may also use. No card in this class lists
			// it; its id is only stored in ThunderEyeSigil.ability for code that grants it.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Sbeyky2", "获授雷罚恶曜之眼的角色的攻击对敌人造成伤害时，雷罚恶曜之眼会进行协同攻击，在敌人的位置造成雷元素伤害。", typeof(ThunderEyeSigil), Asset.LoadIcon("sb_eyky2")).SetDefaultPart1Ability();
			info.rulebookName = "雷罚恶曜之眼";
			info.powerLevel = 5;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			ThunderEyeSigil.ability = info.ability;
		}
		private void Addxingqiu()
		{
			// Like leishen, it depends on both rain-sword ability ids being set first. It is
			// placed in the ChoiceNode and TraderOffer categories, while leishen is placed only in
			// GBCPack.
			CardInfo card = CardManager.New(PluginPrefix, "xingqiu", "行秋", 1, 2, "偷得浮生半日闲")
				.SetPortrait(Asset.LoadPortrait("xingqiu"))
				.SetPixelPortrait(Asset.LoadPixel("xingqiu"))
				.SetCost(1)
				.AddAbilities(RainSwordSkillAbility.ability, RainSwordUltimateAbility.ability)
				.AddDecal(Asset.LoadPortrait("logo"))
				.AddMetaCategories(CardMetaCategory.ChoiceNode, CardMetaCategory.TraderOffer)
				.AddAppearances(GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait"));
			CardManager.Add(PluginPrefix, card);
		}
		private void AddxingqiuQ()
		{
			// Animation-only companion card built the same way as leishenQ; the xingqiuQ
			// spritesheet in Awake is bound to it by name.
			CardInfo card = CardManager.New(PluginPrefix, "xingqiuQ", "", 2, 4, "行秋喵")
				.SetPortrait(Asset.LoadPortrait("xingqiu"))
				.SetCost(0)
				.AddAppearances(GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.coloredportraits", "ColoredPortrait"), GuidManager.GetEnumValue<CardAppearanceBehaviour.Appearance>("spapi.inscryption.configemissions", "ConfigurableBackground"))
				.SetExtendedProperty("customBackground", "tm.png");
			CardManager.Add(PluginPrefix, card);
			card.hideAttackAndHealth = true;
		}
		private void Addxingqiu_ysbf()
		{
			// Activated ability stored in RainSwordUltimateAbility.ability for Addxingqiu.
			AbilityInfo info = AbilityManager.New(PluginGuid, "xingqiu_ysbf", "【消耗4能量激活】为自身附加【雨帘剑】", typeof(RainSwordUltimateAbility), Asset.LoadIcon("xingqiu_ysbf")).SetDefaultPart1Ability();
			info.rulebookName = "古华剑·裁雨留虹";
			info.powerLevel = 3;
			info.canStack = false;
			info.activated = true;
			info.opponentUsable = false;
			info.passive = false;
			RainSwordUltimateAbility.ability = info.ability;
		}
		private void Addxingqiu_yszj()
		{
			// Activated ability stored in RainSwordSkillAbility.ability for Addxingqiu.
			AbilityInfo info = AbilityManager.New(PluginGuid, "xingqiu_yszj", "【消耗1骨头激活】对对面的卡牌造成基于自身攻击力的水元素伤害", typeof(RainSwordSkillAbility), Asset.LoadIcon("xingqiu_yszj")).SetDefaultPart1Ability();
			info.rulebookName = "古华剑·画雨笼山";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = true;
			info.opponentUsable = false;
			info.passive = false;
			RainSwordSkillAbility.ability = info.ability;
		}
		private void Addxingqiu_ysbf_ylj()
		{
			// Passive sigil no card here starts with; its id goes to RainCurtainSigil.ability so
			// the behaviour that grants it can refer to it.
			AbilityInfo info = AbilityManager.New(PluginGuid, "xingqiu_ysbf_ylj", "行秋会为他与他两侧的卡牌提供1点伤害减免，并使他们在受到伤害时回复1点生命值。当其他角色发动攻击时，雨帘剑会协同友军对其目标卡牌进行攻击，造成基于自身攻击力的伤害", typeof(RainCurtainSigil), Asset.LoadIcon("xingqiu_ysbf_ylj")).SetDefaultPart1Ability();
			info.rulebookName = "雨帘剑";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			RainCurtainSigil.ability = info.ability;
		}
		private void CreatePack()
		{
			// Fetches the pack entry the pack manager keeps for this card prefix and edits it in
			// place; no explicit registration call follows.
			PackInfo pack = PackManager.GetPackInfo(PluginPrefix);

			// 设置属性
			pack.Title = "原神模组";  
			pack.Description = "众所周知，你可以在各种各样的地方启动原神，哪怕这里也不例外。有bug请在QQ群或B站私信向我反馈";  
			pack.SetTexture(Asset.LoadTexture("pack"));
			// Only Leshy's booster packs are listed as valid for this pack.
			pack.ValidFor.Add(PackInfo.PackMetacategory.LeshyPack);
			// Keeps all of this mod's cards in one pack instead of one pack per card temple.
			pack.SplitPackByCardTemple = false;						// 不再分割
		}	

		private void Awake()
        {
            // Strips the dll file name from the plugin path, so a location ending in
            // plugins/GenshinMod.dll leaves the folder path ending in plugins/. Replace removes
            // every occurrence, so a folder containing that same text would also be altered.
            Directory = Info.Location.Replace("GenshinMod.dll", "");
			Logger.LogInfo($"Loaded GenshinMod!");
			// One Harmony instance keyed by the plugin guid applies the patch attributes found on
			// each of the four listed types.
			Harmony harmony = new Harmony(PluginGuid);
			harmony.PatchAll(typeof(Plugin));
			harmony.PatchAll(typeof(TakeDamagePatch));
			harmony.PatchAll(typeof(AudioHelper));
			harmony.PatchAll(typeof(MultiStrikePatch));
			// Status sigils come first because later code refers to their ids, for example
			// CreateModForFreeze adds Ice_cling.ability.
			Addfire();
			Addwater();
			Addice();
			Addthunder();
			AddSuperconducting();
			Addgrass();
			AddBurn();
			AddGrassseeds();
			AddShield();
			AddAdddfire();
			AddAdddgrass();
			AddAdddice();
			AddAdddrock();
			AddAdddthunder();
			AddAdddwater();
			AddAdddwind();
			// Character abilities must be registered before AddGrass_seeds and the character cards
			// below read their static ids.
			AddSbeyky1();
			AddSbeyky2();
			AddAymxzs();
			Addxingqiu_ysbf_ylj();
			Addxingqiu_ysbf();
			Addxingqiu_yszj();
			AddGrass_seeds();
			Addleishen();
			AddleishenE();
			AddleishenQ();
			Addxingqiu();
			AddxingqiuQ();
			// Runs after all cards exist so the pack can be filled with them.
			CreatePack();
			// The names are the prefix and card name joined by an underscore, so each entry must
			// match a card registered above. Portraits use RegisterPortrait with last argument 0,
			// the E and Q cards use Register with 1.
			RegisterPortrait.Add("GenshinMod_leishen", "leishen_Spritesheet.png", 24, 89, false, 0f);
			Register.Add("GenshinMod_leishenE", "leishen_SpritesheetE.png", 33, 40, false, 1f);
			Register.Add("GenshinMod_leishenQ", "leishen_SpritesheetQ.png", 12, 40, false, 1f);
			RegisterPortrait.Add("GenshinMod_xingqiu", "xingqiu_Spritesheet.png", 33, 204, false, 0f);
			Register.Add("GenshinMod_xingqiuQ", "xingqiu_SpritesheetQ.png", 24, 53, false, 1f);
			// The deck is built last because CardLoader.GetCardByName can only find cards already
			// added; it mixes the two mod characters with the base-game RingWorm.
			StarterDeckInfo info = ScriptableObject.CreateInstance<StarterDeckInfo>();
			info.title = "雷电将军";
			info.iconSprite = TextureHelper.GetImageAsSprite("deck_thunder.png", TextureHelper.SpriteType.StarterDeckIcon);
			info.cards = new List<CardInfo> { CardLoader.GetCardByName("GenshinMod_leishen"),CardLoader.GetCardByName("RingWorm"),CardLoader.GetCardByName("GenshinMod_xingqiu") };
			StarterDeckManager.Add(PluginGuid, info);
		}

        /// <summary>
        /// Returns a modification without applying it; the caller must add it to the card. It
        /// cancels the current attack and sets health to 1, so a 3/5 card gets (-3, -4) and becomes
        /// 0/1.
        /// </summary>
        public static CardModificationInfo CreateModForFreeze(PlayableCard playableCard)
		{
			CardModificationInfo cardModificationInfo = new CardModificationInfo(-playableCard.Attack, 1 - playableCard.Health);
			// Removes sigils that would let the frozen card dodge or hit more than once.
			cardModificationInfo.negateAbilities = new List<Ability> { Ability.Submerge, Ability.TriStrike, Ability.DoubleStrike };
			// Only a card not already in ice gets the ice sigils, so freezing twice does not stack
			// them.
			if (playableCard.LacksAbility(Ability.IceCube))
			{
				cardModificationInfo.abilities = new List<Ability> { Ability.IceCube, Ice_cling.ability };
				// Puts the card's own info inside the ice cube, so breaking the ice brings back
				// the same creature.
				playableCard.Info.iceCubeParams = new IceCubeParams
				{
					creatureWithin = playableCard.Info
				};
				playableCard.RenderCard();
			}
			return cardModificationInfo;
		}
		
		/// <summary>
		/// Uses the same 0/1 stat change as freezing but negates IceCube instead of the other
		/// sigils; like the freeze helper, it only returns the modification.
		/// </summary>
		public static CardModificationInfo CreateModBreakFreeze(PlayableCard playableCard)
        {
			CardModificationInfo cardModificationInfo = new CardModificationInfo(-playableCard.Attack, 1 - playableCard.Health);
			cardModificationInfo.negateAbilities = new List<Ability> { Ability.IceCube};
			playableCard.RenderCard();
			return cardModificationInfo;
		}

		private void AddBurn()
		{
			// The only sigil here with canStack true, so copies can pile up on one card; its
			// negative power level marks it as harmful to the holder.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Burn", "该单位正在被灼烧，每回合扣1点血（可叠加）", typeof(Burn), Asset.LoadIcon("burn")).SetDefaultPart1Ability();
			info.rulebookName = "燃烧";
			info.powerLevel = -2;
			info.canStack = true;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Burn.ability = info.ability;
		}
		private void AddAdddfire()
		{
			// The six Addd sigils are registered identically, differing only in name, icon,
			// description and the behaviour type whose static field receives the id.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Adddfire", "这张卡牌攻击时会为敌方卡牌附加火元素附着", typeof(Adddfire), Asset.LoadIcon("Addd_fire")).SetDefaultPart1Ability();
			info.rulebookName = "火元素附魔";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Adddfire.ability = info.ability;
		}
		private void AddAdddgrass()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "Adddgrass", "这张卡牌攻击时会为敌方卡牌附加草元素附着", typeof(Adddgrass), Asset.LoadIcon("Addd_grass")).SetDefaultPart1Ability();
			info.rulebookName = "草元素附魔";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Adddgrass.ability = info.ability;
		}
		private void AddAdddice()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "Adddice", "这张卡牌攻击时会为敌方卡牌附加冰元素附着", typeof(Adddice), Asset.LoadIcon("Addd_ice")).SetDefaultPart1Ability();
			info.rulebookName = "冰元素附魔";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Adddice.ability = info.ability;
		}
		private void AddAdddrock()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "Adddrock", "这张卡牌攻击时会为敌方卡牌附造成岩元素伤害", typeof(Adddrock), Asset.LoadIcon("Addd_rock")).SetDefaultPart1Ability();
			info.rulebookName = "岩元素附魔";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Adddrock.ability = info.ability;
		}
		private void AddAdddthunder()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "Adddthunder", "这张卡牌攻击时会为敌方卡牌附加雷元素附着", typeof(Adddthunder), Asset.LoadIcon("Addd_thunder")).SetDefaultPart1Ability();
			info.rulebookName = "雷元素附魔";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Adddthunder.ability = info.ability;
		}
		private void AddAdddwater()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "Adddwater", "这张卡牌攻击时会为敌方卡牌附加水元素附着", typeof(Adddwater), Asset.LoadIcon("Addd_water")).SetDefaultPart1Ability();
			info.rulebookName = "水元素附魔";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Adddwater.ability = info.ability;
		}
		private void AddAdddwind()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "Adddwind", "这张卡牌攻击时会对敌方卡牌造成风元素伤害", typeof(Adddwind), Asset.LoadIcon("Addd_wind")).SetDefaultPart1Ability();
			info.rulebookName = "风元素附魔";
			info.powerLevel = 2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Adddwind.ability = info.ability;
		}
		private void Addfire()
		{
			// The element cling sigils all use power level 0 and are usable on opponent cards,
			// since attacks place them on enemies.
			AbilityInfo info = AbilityManager.New(PluginGuid, "fire", "该单位具有火元素附着，尝试让其它元素与之反应以触发强力效果，2回合后附着消失", typeof(Fire_cling), Asset.LoadIcon("fire")).SetDefaultPart1Ability();
			info.rulebookName = "火元素附着";
			info.powerLevel = 0;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Fire_cling.ability = info.ability;
		}
		private void Addgrass()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "grass", "该单位具有草元素附着，尝试让其它元素与之反应以触发强力效果，2回合后附着消失", typeof(grass_cling), Asset.LoadIcon("grass")).SetDefaultPart1Ability();
			info.rulebookName = "草元素附着";
			info.powerLevel = 0;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			grass_cling.ability = info.ability;
		}
		private void Addice()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "ice", "该单位具有冰元素附着，尝试让其它元素与之反应以触发强力效果，2回合后附着消失", typeof(Ice_cling), Asset.LoadIcon("ice")).SetDefaultPart1Ability();
			info.rulebookName = "冰元素附着";
			info.powerLevel = 0;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Ice_cling.ability = info.ability;
		}
		private void AddShield()
		{
			// Registered like the cling sigils, with its id stored in Shield.ability.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Shield", "抵挡所有伤害的护盾！至多叠加9层", typeof(Shield), Asset.LoadIcon("Shield_1")).SetDefaultPart1Ability();
			info.rulebookName = "护盾";
			info.powerLevel = 0;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Shield.ability = info.ability;
		}
		private void AddGrassseeds()
		{
			// Unlike the element sigils, this one is marked not usable by the opponent and has the
			// highest power level in the class.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Grassseeds", "这是个草种子", typeof(Grassseeds), Asset.LoadIcon("grassseeds")).SetDefaultPart1Ability();
			info.rulebookName = "草种子";
			info.powerLevel = 7;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = false;
			info.passive = false;
			Grassseeds.ability = info.ability;
		}
		private void AddSuperconducting()
		{
			// Negative power level, like Burn, because the sigil hurts the card that carries it.
			AbilityInfo info = AbilityManager.New(PluginGuid, "Superconducting", "拥有该印记的卡牌会受到额外2点伤害", typeof(Superconducting), Asset.LoadIcon("superconducting")).SetDefaultPart1Ability();
			info.rulebookName = "超导";
			info.powerLevel = -2;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Superconducting.ability = info.ability;
		}
		private void Addthunder()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "thunder", "该单位具有雷元素附着，尝试让其它元素与之反应以触发强力效果，2回合后附着消失", typeof(thunder_cling), Asset.LoadIcon("thunder")).SetDefaultPart1Ability();
			info.rulebookName = "雷元素附着";
			info.powerLevel = 0;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			thunder_cling.ability = info.ability;
		}
		private void Addwater()
		{
			AbilityInfo info = AbilityManager.New(PluginGuid, "water", "该单位具有水元素附着，尝试让其它元素与之反应以触发强力效果，2回合后附着消失", typeof(Water_cling), Asset.LoadIcon("water")).SetDefaultPart1Ability();
			info.rulebookName = "水元素附着";
			info.powerLevel = 0;
			info.canStack = false;
			info.activated = false;
			info.opponentUsable = true;
			info.passive = false;
			Water_cling.ability = info.ability;
		}

		public static Tribe wu_tribe;
		public static int randomSeed;
		public static float StartingFixedDeltaTime;
		public static List<Sprite> art_sprites;
		/// <summary>
		/// Holds the plugin folder computed in Awake; it stays null until Awake runs.
		/// </summary>
		public static string Directory;
		private const string PluginGuid = "mivaro.Genshin";
		private const string PluginName = "GenshinMod";
		private const string PluginVersion = "0.2.1";
		private const string PluginPrefix = "GenshinMod";
		/// <summary>
		/// Registered during static initialisation, so the SpritesheetBehaviour appearance id
		/// exists before Awake runs.
		/// </summary>
		public static readonly CardAppearanceBehaviour.Appearance AP = CardAppearanceBehaviourManager.Add(PluginGuid, "Spritesheet Animator", typeof(SpritesheetBehaviour)).Id;
		/// <summary>
		/// Replaces a card's temporary decals with the logo image each time the appearance is
		/// applied.
		/// </summary>
		public class LogoAppearanceBehaviour : CardAppearanceBehaviour
		{
			public override void ApplyAppearance()
			{
				Texture2D logo = TextureHelper.GetImageAsTexture("logo.png");

				// Clearing first keeps repeated applications from adding the logo more than once.
				Card.Info.TempDecals.Clear();
				Card.Info.TempDecals.Add(logo);
				Card.RenderInfo.forceEmissivePortrait = true;
			}
		}
		/// <summary>
		/// Initialised with the class, so AddGrass_seeds can attach it by id.
		/// </summary>
		public static readonly CardAppearanceBehaviour.Appearance LogoAppearance =
		CardAppearanceBehaviourManager.Add(PluginGuid, "LogoAppearance", typeof(LogoAppearanceBehaviour)).Id;
	}
}
