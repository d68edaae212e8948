// The host's part for the tests: GenshinMod loaded once as BepInEx loads it, a new battle for each test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BepInEx.Bootstrap;
using DiskCardGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GenshinMod.Tests
{
    /// <summary>
    /// Base class for the test classes. Because LoadLog lives on Host, the plug-in load is shared
    /// by every subclass and happens once. xUnit runs the constructor for each test, so each test
    /// starts on a freshly started game.
    /// </summary>
    public abstract class Host
    {
        /// <summary>
        /// Whatever the plug-in prints while loading is kept here for the load tests to search.
        /// </summary>
        protected static readonly string LoadLog = Capture(() => Chainloader.LoadPlugins(Path.Combine(AppContext.BaseDirectory, "GenshinMod.dll")));

        protected static BoardManager Board => Singleton<BoardManager>.Instance;
        protected static ResourcesManager Resources => Singleton<ResourcesManager>.Instance;
        protected static TurnManager Turns => Singleton<TurnManager>.Instance;
        protected static ElementalReactions Reactions => new ElementalReactions();

        protected Host()
        {
            // Reading LoadLog forces the load to run before the first StartGame. An empty log
            // fails every test at once.
            Assert.NotEmpty(LoadLog);
            Turns.StartGame();
        }

        protected static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter shown = new StringWriter();
            Console.SetOut(shown);
            try { action(); }
            finally { Console.SetOut(console); }
            return shown.ToString();
        }

        // runs a game routine to its end and gives what it printed
        protected static string Run(IEnumerator routine) => Capture(() => Turns.StartCoroutine(routine));

        protected static void Upkeep(bool playerUpkeep, int times = 1)
        {
            // Each pass is one full upkeep phase for one side. times therefore counts that side's
            // turns, as the timed sigils see them.
            for (int i = 0; i < times; i++) Run(Turns.DoUpkeepPhase(playerUpkeep));
        }

        protected static CardInfo Dummy(int attack, int health, params Ability[] abilities) =>
            new CardInfo { name = "Dummy", displayedName = "靶子", baseAttack = attack, baseHealth = health, abilities = new List<Ability>(abilities) };

        protected static PlayableCard Place(CardInfo info, int index, bool player = true)
        {
            // index picks from the slot list of the chosen side. The card returned is whatever
            // ends up in that slot after creation.
            CardSlot slot = (player ? Board.PlayerSlotsCopy : Board.OpponentSlotsCopy)[index];
            Run(Board.CreateCardInSlot(info, slot));
            return slot.Card;
        }

        protected static PlayableCard Place(string name, int index, bool player = true) => Place(CardLoader.GetCardByName(name), index, player);

        protected static string Activate(PlayableCard card, Ability ability) =>
            Run(card.GetComponents<ActivatedAbilityBehaviour>().Find(b => b.Ability == ability).OnActivatedAbility());

        /// <summary>
        /// name is passed as both the property name and the display name, with a count of 2.
        /// </summary>
        protected static void Give(PlayableCard card, Ability ability, string name) => Run(Reactions.getsigil(card, ability, name, name, 2));
    }
}
