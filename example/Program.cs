// The host's part: loads GenshinMod as BepInEx does, wakes the game's AudioController and plays a short scene.
using System;
using System.IO;
using System.Linq;
using BepInEx.Bootstrap;
using DiskCardGame;

// Loading must come first, because it records the DLL's folder in Paths.PluginPath and its
// PluginInfo under the plug-in's GUID, which BaseUnityPlugin's constructor looks up.
Chainloader.LoadPlugins(Path.Combine(AppContext.BaseDirectory, "GenshinMod.dll"));
// Reading Instance creates the AudioController on first use, and that is what runs its Awake.
Console.WriteLine($"AudioController woke with {AudioController.Instance.SFX.Count} sound effects");
// The name prefix keeps the listing to the plug-in's cards, so the game's RingWorm is left out.
foreach (CardInfo info in ScriptableObjectLoader<CardInfo>.AllData.Where(c => c.name.StartsWith("GenshinMod_")))
{
    string sigils = string.Join(", ", info.Abilities.Select(a => AbilitiesUtil.GetInfo(a).rulebookName));
    Console.WriteLine($"card {info.name} {info.displayedName} {info.Attack}/{info.Health} cost {info.cost} [{sigils}]");
}

TurnManager turns = Singleton<TurnManager>.Instance;
BoardManager board = Singleton<BoardManager>.Instance;
// StartGame empties every slot and sets bones and energy to 0, so it has to run before any card is
// placed.
turns.StartGame();
// Slots with the same index face each other through opposingSlot, so each GenshinMod card in slots
// 1 and 2 stands across from a RingWorm.
turns.StartCoroutine(board.CreateCardInSlot(CardLoader.GetCardByName("GenshinMod_leishen"), board.PlayerSlotsCopy[1]));
turns.StartCoroutine(board.CreateCardInSlot(CardLoader.GetCardByName("GenshinMod_xingqiu"), board.PlayerSlotsCopy[2]));
turns.StartCoroutine(board.CreateCardInSlot(CardLoader.GetCardByName("RingWorm"), board.OpponentSlotsCopy[1]));
turns.StartCoroutine(board.CreateCardInSlot(CardLoader.GetCardByName("RingWorm"), board.OpponentSlotsCopy[2]));
PrintBoard("The board");

Console.WriteLine("== 神变·恶曜开眼 ==");
// StartGame left the player with 0 bones, and OnActivatedAbility stops without doing anything
// while PlayerBones is below the skill's BonesCost, so this bone is added first.
turns.StartCoroutine(Singleton<ResourcesManager>.Instance.AddBones(1));
ActivatedAbilityBehaviour skill = board.PlayerSlotsCopy[1].Card.GetComponents<ActivatedAbilityBehaviour>()
    .Find(b => AbilitiesUtil.GetInfo(b.Ability).rulebookName == "神变·恶曜开眼");
turns.StartCoroutine(skill.OnActivatedAbility());
PrintBoard("After the skill");

Console.WriteLine("== Combat ==");
// With true, the player's slots attack in index order; only cards with Attack above 0 strike, and
// only a card in the opposing slot is hit.
turns.StartCoroutine(Singleton<CombatPhaseManager>.Instance.DoCombatPhase(true));
PrintBoard("After combat");

Console.WriteLine("== Upkeep ==");
turns.StartCoroutine(turns.DoUpkeepPhase(true));
PrintBoard("After the upkeep");

void PrintBoard(string title)
{
    ResourcesManager resources = Singleton<ResourcesManager>.Instance;
    Console.WriteLine($"-- {title} (bones {resources.PlayerBones}, energy {resources.PlayerEnergy}/{resources.PlayerMaxEnergy})");
    // CardsOnBoard lists the player's row and then the opponent's, each in index order, and skips
    // empty slots.
    foreach (PlayableCard card in board.CardsOnBoard)
    {
        // The sigils shown come from the attached behaviours, so an ability with no behaviour type
        // behind it does not appear here.
        string sigils = string.Join(", ", card.GetComponents<AbilityBehaviour>().Select(b => AbilitiesUtil.GetInfo(b.Ability).rulebookName));
        Console.WriteLine($"   {(card.OpponentCard ? "opponent" : "player")} slot {card.Slot.Index}: {card.Info.displayedName} {card.Attack}/{card.Health} [{sigils}]");
    }
}
