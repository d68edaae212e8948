/*
 * Exercises the element reactions on a live board. Each test places dummy cards and gives the
 * target an aura sigil through Host.Give. It then applies an element either directly or through a
 * combat phase with an enchant sigil. Results are read from printed reaction text, health, sigils
 * and deaths. Every dummy has 9 health and the attacker 2 attack, so each expected number below is
 * a drop from 9.
 */
using System.Collections;
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Card;
using Xunit;

namespace GenshinMod.Tests
{
    public class ReactionTests : Host
    {
        /// <summary>
        /// Any string other than the four named elements maps to grass.
        /// </summary>
        private static IEnumerator Apply(string element, PlayableCard attacker, PlayableCard target) => element switch
        {
            "fire" => Reactions.getgetfire(attacker, target),
            "water" => Reactions.getgetwater(attacker, target),
            "ice" => Reactions.getgetice(attacker, target),
            "thunder" => Reactions.getgetthunder(attacker, target),
            _ => Reactions.getgetgrass(attacker, target),
        };

        private static PlayableCard WithAura(PlayableCard card, string element)
        {
            // The same mapping applies to auras, so an unknown name gives a grass aura.
            Ability aura = element switch { "fire" => Fire_cling.ability, "water" => Water_cling.ability, "ice" => Ice_cling.ability, "thunder" => thunder_cling.ability, _ => grass_cling.ability };
            // The element string is passed to Give as the sigil's name.
            Give(card, aura, element);
            return card;
        }

        [Theory]
        [InlineData("thunder", "fire", "超载")]
        [InlineData("fire", "thunder", "超载")]
        [InlineData("fire", "water", "蒸发")]
        [InlineData("water", "fire", "蒸发")]
        [InlineData("fire", "ice", "融化")]
        [InlineData("ice", "fire", "融化")]
        [InlineData("fire", "grass", "燃烧")]
        [InlineData("grass", "fire", "燃烧")]
        [InlineData("ice", "thunder", "超导")]
        [InlineData("thunder", "ice", "超导")]
        [InlineData("water", "thunder", "感电")]
        [InlineData("thunder", "water", "感电")]
        [InlineData("grass", "thunder", "超激化")]
        [InlineData("thunder", "grass", "超激化")]
        public void An_element_on_an_aura_shows_its_reaction(string element, string aura, string reaction)
        {
            PlayableCard attacker = Place(Dummy(2, 9), 1);
            PlayableCard target = WithAura(Place(Dummy(0, 9), 1, false), aura);
            // The reaction can only be seen in the printed text: its name followed by a full-width
            // exclamation mark.
            Assert.Contains(reaction + "！", Run(Apply(element, attacker, target)));
        }

        [Fact]
        public void Overload_strikes_the_target_its_neighbours_and_the_attacker()
        {
            PlayableCard attacker = Place(Dummy(2, 9), 1);
            PlayableCard[] opponents = { Place(Dummy(0, 9), 0, false), WithAura(Place(Dummy(0, 9), 1, false), "fire"), Place(Dummy(0, 9), 2, false), Place(Dummy(0, 9), 3, false) };
            Run(Reactions.getgetthunder(attacker, opponents[1]));
            // The target in slot 1 and its neighbours in slots 0 and 2 drop from 9 to 7. Slot 3,
            // not beside the target, stays at 9.
            Assert.Equal(new[] { 7, 7, 7, 9 }, opponents.Select(o => o.Health));
            // The attacker is hit too, losing 1 (9 to 8).
            Assert.Equal(8, attacker.Health);
            // The reaction uses up the fire aura.
            Assert.False(opponents[1].HasAbility(Fire_cling.ability));
        }

        [Theory]
        [InlineData(true, "water", "thunder")]
        [InlineData(false, "water", "thunder")]
        [InlineData(false, "thunder", "water")]
        public void Electro_charged_strikes_every_opponent(bool player, string element, string aura)
        {
            // player swaps the sides, so the water-on-thunder case runs once from each side.
            PlayableCard attacker = Place(Dummy(2, 9), 1, player);
            PlayableCard ally = Place(Dummy(0, 9), 2, player);
            PlayableCard[] opponents = { WithAura(Place(Dummy(0, 9), 1, !player), aura), Place(Dummy(0, 9), 3, !player) };
            Run(Apply(element, attacker, opponents[0]));
            // Both opponents drop from 9 to 8, including the one in slot 3 that is not beside the
            // target.
            Assert.All(opponents, o => Assert.Equal(8, o.Health));
            // The attacker's ally and the attacker itself are left at 9.
            Assert.Equal((9, 9), (ally.Health, attacker.Health));
        }

        [Fact]
        public void Ice_on_hydro_freezes_and_a_frozen_card_shatters()
        {
            PlayableCard frozen = WithAura(Place(Dummy(2, 9), 0, false), "water");
            Assert.Contains("冻结！", Run(Reactions.getgetice(Place(Dummy(2, 9), 0), frozen)));
            // The frozen target is left with 0 attack and 1 health and gets IceCube, while the ice
            // aura stays on it.
            Assert.Equal((0, 1, true, true), (frozen.Attack, frozen.Health, frozen.HasAbility(Ability.IceCube), frozen.HasAbility(Ice_cling.ability)));

            // A card with FrozenAway and an ice aura is the frozen card here; the water hit
            // shatters it and it dies.
            PlayableCard iced = WithAura(Place(Dummy(2, 9, Ability.FrozenAway), 1, false), "ice");
            Assert.Contains("碎冰！", Run(Reactions.getgetwater(Place(Dummy(2, 9), 1), iced)));
            Assert.True(iced.Dead);
        }

        [Fact]
        public void Bloom_plants_a_grass_seed_or_explodes_when_no_slot_is_empty()
        {
            PlayableCard[] opponents = { WithAura(Place(Dummy(0, 9), 0, false), "grass"), WithAura(Place(Dummy(0, 9), 1, false), "water"), Place(Dummy(0, 9), 2, false) };
            Run(Reactions.getgetwater(Place(Dummy(2, 9), 0), opponents[0]));
            // Slots 0 to 2 are filled, so the seed lands in slot 3, the one empty opponent slot.
            Assert.Equal("GenshinMod_Grass_seeds", Board.OpponentSlotsCopy[3].Card.Info.name);
            // The bloom also costs the target the attacker's 2 attack.
            Assert.Equal(9 - 2, opponents[0].Health);

            PlayableCard attacker = Place(Dummy(2, 9), 1);
            Run(Reactions.getgetgrass(attacker, opponents[1]));
            // With all four slots now filled, grass on the water aura explodes instead. Slot 0
            // goes from 7 to 5, and slots 1 and 2 go from 9 to 7.
            Assert.Equal(new[] { 7 - 2, 9 - 2, 9 - 2 }, opponents.Select(o => o.Health));
            // The attacker in player slot 1 loses 1, from 9 to 8.
            Assert.Equal(8, attacker.Health);
        }

        [Fact]
        public void Swirl_spreads_the_aura_to_the_cards_beside()
        {
            Place(Dummy(1, 9, Adddwind.ability), 1);
            PlayableCard[] opponents = { Place(Dummy(0, 9), 0, false), WithAura(Place(Dummy(0, 9), 1, false), "water"), Place(Dummy(0, 9), 2, false) };
            // The wind attacker in player slot 1 faces opponent slot 1, so the combat phase hits
            // the card with the water aura.
            Run(Singleton<CombatPhaseManager>.Instance.DoCombatPhase(true));
            // Swirl moves the water to both neighbours, and the middle card loses it.
            Assert.Equal(new[] { true, false, true }, opponents.Select(o => o.HasAbility(Water_cling.ability)));

            // StartGame sets up a fresh battle, so the second case here does not see the first
            // case's cards.
            Turns.StartGame();
            Place(Dummy(1, 9, Adddwind.ability), 1);
            WithAura(Place(Dummy(0, 9), 1, false), "water");
            PlayableCard frozen = WithAura(Place(Dummy(2, 9, Ability.FrozenAway), 2, false), "ice");
            Run(Singleton<CombatPhaseManager>.Instance.DoCombatPhase(true));
            // The swirled water reaches a neighbour with FrozenAway and an ice aura. That card
            // shatters, as in the freeze test.
            Assert.True(frozen.Dead);
        }

        [Fact]
        public void Crystallize_gives_an_ally_a_shield()
        {
            PlayableCard[] allies = { Place(Dummy(1, 9, Adddrock.ability), 0), Place(Dummy(0, 9), 1) };
            PlayableCard target = WithAura(Place(Dummy(0, 9), 0, false), "fire");
            Assert.Contains("结晶！", Run(Singleton<CombatPhaseManager>.Instance.DoCombatPhase(true)));
            // Crystallize uses up the fire aura on the target.
            Assert.False(target.HasAbility(Fire_cling.ability));
            // Single requires that exactly one of the two allies got the DeathShield, without
            // fixing which one.
            PlayableCard shielded = allies.Single(a => a.HasAbility(Ability.DeathShield));
            Assert.Equal(1, shielded.GetTotalShields());
            Run(shielded.TakeDamage(5, null));
            // A 5-damage hit leaves the shielded card at its full 9 health, because the shield
            // takes the whole blow.
            Assert.Equal(9, shielded.Health);
        }
    }
}
