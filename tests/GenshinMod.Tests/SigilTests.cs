/*
 * Exercises the mod's element sigils on a live board through the shared Host helpers. Cards are
 * placed on either side and sigils added with their counters, then combat, upkeeps or direct
 * damage are run. Each test checks the resulting abilities, extended-property counters, health or
 * damage taken. The tests cover enchantments, timed sigils, auras, burning, superconducting,
 * shields, grass seeds and freezing.
 */
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Card;
using Xunit;

namespace GenshinMod.Tests
{
    public class SigilTests : Host
    {
        [Fact]
        public void Enchanted_attacks_give_the_target_their_element()
        {
            // Each pair links an attack enchantment to the aura it should leave on the struck
            // card.
            var enchantments = new[] { (Adddfire.ability, Fire_cling.ability), (Adddgrass.ability, grass_cling.ability), (Adddice.ability, Ice_cling.ability),
                (Adddthunder.ability, thunder_cling.ability), (Adddwater.ability, Water_cling.ability) };
            for (int i = 0; i < enchantments.Length; i++)
            {
                // The game is restarted on every pass, so each pair meets an empty board and does
                // not see the previous pair's cards or auras.
                Turns.StartGame();
                Place(Dummy(1, 5, enchantments[i].Item1), 0);
                // A 0-attack target opposite the 1-attack enchanted card is hit exactly once per
                // combat.
                PlayableCard target = Place(Dummy(0, 5), 0, false);
                Run(Singleton<CombatPhaseManager>.Instance.DoCombatPhase(true));
                Assert.True(target.HasAbility(enchantments[i].Item2));
            }
        }

        [Fact]
        public void A_timed_enchantment_ends_after_its_turns()
        {
            PlayableCard card = Place(Dummy(1, 5), 0);
            // The last argument, 2, is the turn count, so the sigil survives two player upkeeps
            // and is gone after the third.
            Run(Reactions.getsigil(card, Adddfire.ability, "Adddfire", "火元素附魔", 2));
            Upkeep(true, 2);
            Assert.True(card.HasAbility(Adddfire.ability));
            Upkeep(true);
            Assert.False(card.HasAbility(Adddfire.ability));
        }

        [Fact]
        public void Auras_count_down_at_their_side_upkeep_and_are_removed()
        {
            PlayableCard card = Place(Dummy(0, 5), 0, false);
            (Ability, string)[] auras = { (Fire_cling.ability, "Fire_cling"), (Water_cling.ability, "Water_cling"), (Ice_cling.ability, "Ice_cling"),
                (thunder_cling.ability, "thunder_cling"), (grass_cling.ability, "grass_cling") };
            foreach ((Ability aura, string name) in auras) Give(card, aura, name);
            // A player-side upkeep should not count down auras on an opponent card; only the two
            // opponent upkeeps after it take each counter to 0.
            Upkeep(true);
            Upkeep(false, 2);
            // At 0 each aura is still present; it is removed on the next upkeep of its own side.
            Assert.All(auras, a => Assert.Equal((true, 0), (card.HasAbility(a.Item1), card.Info.GetExtendedPropertyAsInt(a.Item2))));
            Upkeep(false);
            Assert.All(auras, a => Assert.False(card.HasAbility(a.Item1)));
        }

        [Fact]
        public void Burning_costs_a_health_each_upkeep_and_burning_again_adds_turns()
        {
            PlayableCard attacker = Place(Dummy(0, 5), 0);
            PlayableCard card = Place(Dummy(0, 10), 0, false);
            Give(card, grass_cling.ability, "grass_cling");
            // Fire on a grass-marked card starts Burn with a counter of 1; the second hit with
            // grass raises it to 3.
            Run(Reactions.getgetfire(attacker, card));
            Assert.Equal((true, 1), (card.HasAbility(Burn.ability), card.Info.GetExtendedPropertyAsInt("Burn")));
            Run(Reactions.getgetgrass(attacker, card));
            Assert.Equal(3, card.Info.GetExtendedPropertyAsInt("Burn"));
            Upkeep(true);
            // The burning card sits on the opponent side, yet the player upkeep already costs it
            // one health.
            Assert.Equal(10 - 1, card.Health);
            Upkeep(false, 4);
            // One player upkeep and four opponent upkeeps cost one health each, 10 - 1 - 4 = 5,
            // and Burn is gone afterward.
            Assert.Equal((false, 10 - 1 - 4), (card.HasAbility(Burn.ability), card.Health));
        }

        [Fact]
        public void Superconducting_adds_two_damage_until_it_ends()
        {
            PlayableCard card = Place(Dummy(0, 10), 0);
            Give(card, Superconducting.ability, "Superconducting");
            Run(card.TakeDamage(1, null));
            // A 1-damage hit is recorded as 3 damage taken, the 1 plus the 2 added by
            // Superconducting.
            Assert.Equal(3, card.Status.damageTaken);
            Upkeep(true, 3);
            Run(card.TakeDamage(1, null));
            // After three player upkeeps the sigil has ended, so the next 1-damage hit adds only
            // 1, giving 3 + 1 = 4.
            Assert.Equal(4, card.Status.damageTaken);
        }

        [Fact]
        public void Shield_blocks_damage_and_its_icon_shows_its_layers()
        {
            PlayableCard card = Place(Dummy(0, 5, Enumerable.Repeat(Shield.ability, 3).ToArray()), 0);
            Run(card.TakeDamage(4, null));
            // Three shield layers absorb a 4-damage hit completely, so health stays at 5.
            Assert.Equal(5, card.Health);
            Assert.Equal("ability_shield_3", card.RenderInfo.abilityIcons.Single().name);
            // Twelve layers still show one icon, named with 9.
            Assert.Equal("ability_shield_9", Place(Dummy(0, 5, Enumerable.Repeat(Shield.ability, 12).ToArray()), 1).RenderInfo.abilityIcons.Single().name);
        }

        [Fact]
        public void Grass_seed_bursts_at_its_side_upkeep()
        {
            // The seed sits in opponent slot 1, between slots 0 and 2; slot 3 is not next to it.
            PlayableCard[] cards = { Place(Dummy(0, 5), 0, false), Place("GenshinMod_Grass_seeds", 1, false), Place(Dummy(0, 5), 2, false), Place(Dummy(0, 5), 3, false) };
            Upkeep(true);
            // All four cards remain after the player upkeep, so the seed only bursts at its own
            // side's upkeep.
            Assert.Equal(4, Board.CardsOnBoard.Count);
            Upkeep(false);
            // Only the neighbours in slots 0 and 2 lose one health; the card in slot 3 keeps 5.
            Assert.Equal((4, 4, 5), (cards[0].Health, cards[2].Health, cards[3].Health));
            Assert.True(cards[1].Dead);
            Assert.Null(Board.OpponentSlotsCopy[1].Card);
        }

        [Fact]
        public void Freezing_makes_a_one_health_ice_cube_that_breaks_again()
        {
            PlayableCard card = Place(Dummy(2, 5, Ability.Submerge), 0, false);
            CardInfo creature = card.Info;
            // Freezing is applied by passing the mod from CreateModForFreeze to
            // RemoveAbilityFromThisCard.
            card.RemoveAbilityFromThisCard(Plugin.CreateModForFreeze(card));
            // The frozen card has 0 attack and 1 health, has IceCube and Ice_cling, and has lost
            // Submerge.
            Assert.Equal((0, 1, true, true, false), (card.Attack, card.Health, card.HasAbility(Ability.IceCube), card.HasAbility(Ice_cling.ability), card.HasAbility(Ability.Submerge)));
            // The ice cube keeps a reference to the creature's original CardInfo as the creature
            // inside it.
            Assert.Same(creature, card.Info.iceCubeParams.creatureWithin);
            card.RemoveAbilityFromThisCard(Plugin.CreateModBreakFreeze(card));
            // Breaking the freeze removes IceCube, but the card keeps 0 attack and 1 health.
            Assert.Equal((0, 1, false), (card.Attack, card.Health, card.HasAbility(Ability.IceCube)));
        }
    }
}
