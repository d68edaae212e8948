/*
 * Exercises the two characters' skills and their sound handling. The first two tests drive the
 * AudioController: one checks the clips registered when Awake runs, the other checks that loops
 * paused by AudioHelper resume from the saved position and volume. The other tests place the
 * leishen or xingqiu card, add bones or energy, and activate a skill. They then check the text
 * shown, the card that replaces the original in its slot, sigil counters, damage and aura on
 * opposing cards, and resource totals. The sigil tests also run combat and upkeeps to see timed
 * sigils join attacks and then end.
 */
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Card;
using UnityEngine;
using Xunit;

namespace GenshinMod.Tests
{
    public class SkillTests : Host
    {
        [Fact]
        public void Sounds_are_added_to_the_audio_controller_once()
        {
            string[] clips = { "leishen_e1", "leishen_e2", "leishen_e3", "leishen_q1", "leishen_q2", "leishen_q3", "xingqiu_e1", "xingqiu_e2", "xingqiu_e3", "xingqiu_q1", "xingqiu_q2", "xingqiu_q3" };
            AudioController audio = AudioController.Instance;
            // Awake is private, so it is invoked by reflection.
            AccessTools.Method(typeof(AudioController), "Awake").Invoke(audio, null);
            // The exact ordered comparison fails if any clip is registered twice or missing.
            Assert.Equal(clips, audio.SFX.Select(c => c.name));
            Assert.All(audio.SFX, c => Assert.Equal(0.5f, c.length));
        }

        [Fact]
        public void Paused_loops_resume_where_they_were()
        {
            AudioController audio = AudioController.Instance;
            // The private loopSources list is read so that the real sources can be checked after
            // pausing and resuming.
            List<AudioSource> loops = Traverse.Create(audio).Field("loopSources").GetValue<List<AudioSource>>();
            audio.SetLoopAndPlay("leishen_q1", 0);
            // The position is set as a fraction of the clip length, 0.4.
            audio.SetLoopTimeNormalized(0.4f, 0);
            audio.SetLoopVolumeImmediate(0.8f, 0);
            audio.SetLoopAndPlay("xingqiu_q1", 1);
            // Loop 1 is started and then stopped, so its saved state records it as not playing.
            audio.StopLoop(1);

            List<AudioHelper.AudioState> states = AudioHelper.PauseAllLoops();
            // The saved position is the normalized 0.4, not a time in seconds.
            Assert.Equal(("leishen_q1", 0.4f, 0.8f, true), (states[0].clipName, states[0].position, states[0].volume, states[0].isPlaying));
            Assert.False(states[1].isPlaying);
            Assert.DoesNotContain(loops, l => l.isPlaying);

            // Loop 1 is restarted before resuming to check that its saved stopped state is applied
            // again.
            audio.SetLoopAndPlay("xingqiu_q1", 1);
            AudioHelper.ResumeAllLoops(states);
            // Resuming turns the normalized 0.4 back into seconds; with the 0.5-second clips from
            // the test above, 0.4 × 0.5 = 0.2.
            Assert.Equal(("leishen_q1", 0.2f, 0.8f, true), (loops[0].clip.name, loops[0].time, loops[0].volume, loops[0].isPlaying));
            Assert.False(loops[1].isPlaying);
        }

        [Fact]
        public void Thunder_strike_gives_the_eye_and_strikes_the_opposing_card()
        {
            PlayableCard leishen = Place("GenshinMod_leishen", 1);
            // The +1 attack mod, the 1 damage taken and the Adddthunder sigil are set up to check
            // what the replacement card keeps.
            leishen.Info.Mods.Add(new CardModificationInfo(1, 0));
            leishen.Status.damageTaken = 1;
            Give(leishen, Adddthunder.ability, "Adddthunder");
            PlayableCard target = Place(Dummy(0, 5), 1, false);
            // The strike costs one bone; the test gives exactly one, so the bone count should end
            // at 0.
            Run(Resources.AddBones(1));

            // Activate returns the text shown on activation, a note and one of three numbered
            // voice clips.
            string shown = Activate(leishen, ThunderStrikeAbility.ability);
            PlayableCard now = Board.PlayerSlotsCopy[1].Card;
            // The skill puts a new card into the slot, so the old reference is no longer the board
            // card.
            Assert.NotSame(leishen, now);
            Assert.Matches("♪ leishen_e[123]", shown);
            // The new card keeps the name, 2 attack with the mod, and the 1 damage taken.
            Assert.Equal(("GenshinMod_leishen", 2, 1), (now.Info.name, now.Attack, now.Status.damageTaken));
            Assert.True(now.HasAbility(ThunderEyeSigil.ability) && now.HasAbility(Adddthunder.ability));
            // The ThunderEye sigil's counter is stored under the key Sbeyky2 and starts at 2.
            Assert.Equal(2, now.Info.GetExtendedPropertyAsInt("Sbeyky2"));
            Assert.True(target.HasAbility(thunder_cling.ability));
            Assert.Equal(5 - 2, target.Health);
            // The bone is spent, and hitting a card raises both energy and max energy to 2.
            Assert.Equal((0, 2, 2), (Resources.PlayerBones, Resources.PlayerEnergy, Resources.PlayerMaxEnergy));
        }

        [Fact]
        public void Thunder_strike_with_no_opposing_card_hits_nothing()
        {
            // The only opponent is in slot 2, not opposite leishen in slot 1.
            PlayableCard other = Place(Dummy(0, 5), 2, false);
            Run(Resources.AddBones(1));
            Activate(Place("GenshinMod_leishen", 1), ThunderStrikeAbility.ability);
            Assert.True(Board.PlayerSlotsCopy[1].Card.HasAbility(ThunderEyeSigil.ability));
            Assert.Equal(5, other.Health);
            // With nothing struck, max energy stays 0, though the eye is still given.
            Assert.Equal(0, Resources.PlayerMaxEnergy);
        }

        [Fact]
        public void Skills_without_their_bone_or_energy_do_not_activate()
        {
            PlayableCard leishen = Place("GenshinMod_leishen", 0);
            PlayableCard target = Place(Dummy(0, 5), 0, false);
            Run(Resources.AddMaxEnergy(5));
            Run(Resources.AddEnergy(5));
            // With no bone, the strike does nothing. With 5 energy, short of the 6 the ultimate
            // test supplies, the ultimate does nothing. Both return empty text.
            Assert.Equal("", Activate(leishen, ThunderStrikeAbility.ability) + Activate(leishen, ThunderUltimateAbility.ability));
            Assert.Same(leishen, Board.PlayerSlotsCopy[0].Card);
            // Neither skill ran, so the target is unhurt and no energy is spent.
            Assert.Equal((5, 5), (target.Health, Resources.PlayerEnergy));
        }

        [Fact]
        public void Thunder_ultimate_enchants_leishen_and_strikes_every_opponent()
        {
            PlayableCard leishen = Place("GenshinMod_leishen", 1);
            Give(leishen, ThunderEyeSigil.ability, "Sbeyky2");
            // Opponents in slots 0 and 3 are not opposite leishen in slot 1, so the ultimate must
            // reach every opponent slot.
            PlayableCard[] opponents = { Place(Dummy(0, 5), 0, false), Place(Dummy(0, 5), 3, false) };
            PlayableCard ally = Place(Dummy(0, 5), 2);
            Run(Resources.AddMaxEnergy(6));
            Run(Resources.AddEnergy(6));

            Assert.Matches("♪ leishen_q[123]", Activate(leishen, ThunderUltimateAbility.ability));
            PlayableCard now = Board.PlayerSlotsCopy[1].Card;
            Assert.True(now.HasAbility(Adddthunder.ability) && now.HasAbility(ThunderEyeSigil.ability));
            // The ultimate's enchantment is timed, with its counter under Adddthunder set to 2.
            Assert.Equal(2, now.Info.GetExtendedPropertyAsInt("Adddthunder"));
            Assert.All(opponents, o => Assert.Equal((true, 5 - 2), (o.HasAbility(thunder_cling.ability), o.Health)));
            // The ally in slot 2 is not struck.
            Assert.Equal(5, ally.Health);
            // All 6 energy is spent.
            Assert.Equal(0, Resources.PlayerEnergy);
        }

        [Fact]
        public void Thunder_eye_joins_an_ally_attack_until_it_ends()
        {
            PlayableCard leishen = Place("GenshinMod_leishen", 1);
            Give(leishen, ThunderEyeSigil.ability, "Sbeyky2");
            PlayableCard xingqiu = Place("GenshinMod_xingqiu", 2);
            PlayableCard target = Place(Dummy(0, 5), 2, false);
            // Called directly outside combat, the eye does not respond to another card's damage.
            Assert.False(leishen.GetComponent<ThunderEyeSigil>().RespondsToOtherCardDealtDamage(target, 1, xingqiu));

            Run(Singleton<CombatPhaseManager>.Instance.DoCombatPhase(true));
            Assert.True(target.HasAbility(thunder_cling.ability));
            // Xingqiu's 1-point attack plus the eye's extra 1 take the target from 5 to 3 and
            // leave a thunder aura.
            Assert.Equal(5 - 1 - 1, target.Health);
            // The joined strike raises energy and max energy to 1.
            Assert.Equal((1, 1), (Resources.PlayerEnergy, Resources.PlayerMaxEnergy));

            Upkeep(false);
            // The opponent upkeep does not count the eye down; it survives two player upkeeps and
            // ends at the third.
            Upkeep(true, 2);
            Assert.True(leishen.HasAbility(ThunderEyeSigil.ability));
            Upkeep(true);
            Assert.False(leishen.HasAbility(ThunderEyeSigil.ability));
        }

        [Fact]
        public void Rain_sword_skill_puts_hydro_on_the_opposing_card_and_strikes_it()
        {
            PlayableCard xingqiu = Place("GenshinMod_xingqiu", 0);
            PlayableCard target = Place(Dummy(0, 5), 0, false);
            // The rain sword skill needs one bone.
            Run(Resources.AddBones(1));
            Assert.Matches("♪ xingqiu_e[123]", Activate(xingqiu, RainSwordSkillAbility.ability));
            Assert.True(target.HasAbility(Water_cling.ability));
            // The skill leaves hydro and deals 1 damage.
            Assert.Equal(5 - 1, target.Health);
        }

        [Fact]
        public void Rain_sword_ultimate_gives_the_rain_curtain()
        {
            // Four energy is enough for this ultimate.
            Run(Resources.AddMaxEnergy(4));
            Run(Resources.AddEnergy(4));
            Assert.Matches("♪ xingqiu_q[123]", Activate(Place("GenshinMod_xingqiu", 0), RainSwordUltimateAbility.ability));
            PlayableCard now = Board.PlayerSlotsCopy[0].Card;
            Assert.True(now.HasAbility(RainCurtainSigil.ability));
            // The rain curtain's counter is stored under xingqiu_ysbf_ylj and starts at 2.
            Assert.Equal(2, now.Info.GetExtendedPropertyAsInt("xingqiu_ysbf_ylj"));
        }

        [Fact]
        public void Rain_curtain_shields_heals_and_joins_the_allies_beside_it()
        {
            PlayableCard xingqiu = Place("GenshinMod_xingqiu", 1);
            Give(xingqiu, RainCurtainSigil.ability, "xingqiu_ysbf_ylj");
            // Slots 0 and 2 are beside xingqiu in slot 1; slot 3 is not.
            PlayableCard left = Place(Dummy(2, 5), 0);
            PlayableCard right = Place(Dummy(2, 5), 2);
            PlayableCard far = Place(Dummy(0, 5), 3);

            Run(xingqiu.TakeDamage(2, null));
            Run(left.TakeDamage(3, null));
            Run(far.TakeDamage(3, null));
            // Xingqiu takes no damage from a 2-point hit. The adjacent card records 2 of a 3-point
            // hit. The far card records the full 3.
            Assert.Equal((0, 2, 3), (xingqiu.Status.damageTaken, left.Status.damageTaken, far.Status.damageTaken));

            PlayableCard[] targets = { Place(Dummy(0, 9), 0, false), Place(Dummy(0, 9), 2, false) };
            Run(Singleton<CombatPhaseManager>.Instance.DoCombatPhase(true));
            // Each 2-attack neighbour deals its 2 plus 1 from the curtain to the card opposite, 9
            // - 2 - 1 = 6, and leaves hydro.
            Assert.All(targets, t => Assert.Equal((true, 9 - 2 - 1), (t.HasAbility(Water_cling.ability), t.Health)));

            // The curtain is gone after three player upkeeps.
            Upkeep(true, 3);
            Assert.False(xingqiu.HasAbility(RainCurtainSigil.ability));
        }
    }
}
