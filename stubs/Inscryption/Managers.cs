// Plain stand-in for Inscryption's managers (DiskCardGame): the board, turns, combat, resources, view, text, the AudioController and the ResourceBank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame
{
    public enum View { Default, Board, BoardCentered, BoardCenter }

    public enum ViewLockState { Unlocked }

    public enum MixerGroup { TableObjectsSFX, AmbienceOneshots }

    public enum Emotion { Neutral }

    public static class DialogueEvent
    {
        public enum Speaker { Single }
    }

    // the one instance, made on first use
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;
        public static T Instance => instance ? instance : instance = new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public class BoardManager : Singleton<BoardManager>
    {
        private readonly List<CardSlot> playerSlots = new List<CardSlot>();
        private readonly List<CardSlot> opponentSlots = new List<CardSlot>();

        private void Awake()
        {
            for (int i = 0; i < 4; i++)
            {
                CardSlot player = new GameObject("PlayerSlot" + i).AddComponent<CardSlot>();
                CardSlot opponent = new GameObject("OpponentSlot" + i).AddComponent<CardSlot>();
                player.Index = opponent.Index = i;
                player.IsPlayerSlot = true;
                player.opposingSlot = opponent;
                opponent.opposingSlot = player;
                playerSlots.Add(player);
                opponentSlots.Add(opponent);
            }
        }

        public List<CardSlot> PlayerSlotsCopy => new List<CardSlot>(playerSlots);
        public List<CardSlot> OpponentSlotsCopy => new List<CardSlot>(opponentSlots);
        public List<CardSlot> GetSlotsCopy(bool getPlayerSlots) => getPlayerSlots ? PlayerSlotsCopy : OpponentSlotsCopy;
        public List<PlayableCard> CardsOnBoard => playerSlots.Concat(opponentSlots).Where(s => s.Card != null).Select(s => s.Card).ToList();

        public CardSlot GetAdjacent(CardSlot slot, bool adjacentOnLeft)
        {
            List<CardSlot> row = slot.IsPlayerSlot ? playerSlots : opponentSlots;
            int index = slot.Index + (adjacentOnLeft ? -1 : 1);
            return index >= 0 && index < row.Count ? row[index] : null;
        }

        public List<CardSlot> GetAdjacentSlots(CardSlot slot) => new[] { GetAdjacent(slot, true), GetAdjacent(slot, false) }.Where(s => s != null).ToList();

        /// <summary>
        /// transitionLength and resolveTriggers are ignored here, so the card is placed at once and
        /// no on-board triggers fire, while the game animates the card in and, with
        /// resolveTriggers, runs its resolve-on-board triggers.
        /// </summary>
        public IEnumerator CreateCardInSlot(CardInfo info, CardSlot slot, float transitionLength = 0.1f, bool resolveTriggers = true)
        {
            PlayableCard card = new GameObject(info.name).AddComponent<PlayableCard>();
            card.OpponentCard = !slot.IsPlayerSlot;
            card.slot = slot;
            slot.Card = card;
            card.SetInfo(info);
            yield break;
        }

        public void ClearBoard()
        {
            foreach (CardSlot slot in playerSlots.Concat(opponentSlots)) slot.Card = null;
        }
    }

    public class TurnManager : Singleton<TurnManager>
    {
        // a new battle: an empty board and no resources
        public void StartGame()
        {
            Singleton<BoardManager>.Instance.ClearBoard();
            ResourcesManager resources = Singleton<ResourcesManager>.Instance;
            resources.PlayerBones = resources.PlayerEnergy = resources.PlayerMaxEnergy = 0;
        }

        public IEnumerator DoUpkeepPhase(bool playerUpkeep)
        {
            foreach (PlayableCard card in Singleton<BoardManager>.Instance.CardsOnBoard)
            {
                foreach (AbilityBehaviour behaviour in card.GetComponents<AbilityBehaviour>())
                {
                    if (behaviour && card.OnBoard && behaviour.RespondsToUpkeep(playerUpkeep)) yield return behaviour.OnUpkeep(playerUpkeep);
                }
            }
        }
    }

    public class CombatPhaseManager : Singleton<CombatPhaseManager>
    {
        public IEnumerator DoCombatPhase(bool playerIsAttacker)
        {
            foreach (CardSlot slot in Singleton<BoardManager>.Instance.GetSlotsCopy(playerIsAttacker))
            {
                if (slot.Card != null && slot.Card.Attack > 0) yield return SlotAttackSlot(slot, slot.opposingSlot);
            }
        }

        /// <summary>
        /// With no card opposite, nothing happens here, while in the game an unblocked attack
        /// damages the opponent directly on the scales.
        /// </summary>
        public IEnumerator SlotAttackSlot(CardSlot attackingSlot, CardSlot opposingSlot, float waitAfter = 0f)
        {
            PlayableCard attacker = attackingSlot.Card;
            if (attacker != null && opposingSlot.Card != null) yield return opposingSlot.Card.TakeDamage(attacker.Attack, attacker);
        }
    }

    public class ResourcesManager : Singleton<ResourcesManager>
    {
        public const int MAX_ENERGY = 6;
        public int PlayerBones;
        public int PlayerEnergy;
        public int PlayerMaxEnergy;

        public IEnumerator AddBones(int amount) { PlayerBones += amount; yield break; }
        public IEnumerator SpendBones(int amount) { PlayerBones -= amount; yield break; }
        public IEnumerator SpendEnergy(int amount) { PlayerEnergy -= amount; yield break; }
        public IEnumerator AddMaxEnergy(int amount) { PlayerMaxEnergy = Math.Min(MAX_ENERGY, PlayerMaxEnergy + amount); yield break; }
        public IEnumerator AddEnergy(int amount) { PlayerEnergy = Math.Min(PlayerMaxEnergy, PlayerEnergy + amount); yield break; }
    }

    public class ViewController
    {
        public ViewLockState LockState;
    }

    public class ViewManager : Singleton<ViewManager>
    {
        public ViewController Controller = new ViewController();

        /// <summary>
        /// Empty here, whereas the game moves its camera to the requested view.
        /// </summary>
        public void SwitchToView(View view, bool immediate = false, bool lockAfter = false) { }
    }

    public class TextDisplayer : Singleton<TextDisplayer>
    {
        public enum LetterAnimation { Jitter }

        // shows the text: here it is printed
        public IEnumerator ShowUntilInput(string message, float effectYOffset = 0f, float effectEyelidIntensity = 0f, Emotion emotion = Emotion.Neutral,
            LetterAnimation letterAnimation = LetterAnimation.Jitter, DialogueEvent.Speaker speaker = DialogueEvent.Speaker.Single, string[] formatStrings = null, bool obeyLockState = false)
        {
            Console.WriteLine(message);
            yield break;
        }
    }

    public static class ResourceBank
    {
        /// <summary>
        /// Gives a new, empty object named after the last segment of the path, whereas the game
        /// loads the asset found at that path from its resources.
        /// </summary>
        public static T Get<T>(string pathName) where T : UnityEngine.Object, new() => new T { name = pathName.Substring(pathName.LastIndexOf('/') + 1) };
    }
}

// the game keeps its AudioController in the global namespace
public class AudioController : DiskCardGame.Singleton<AudioController>
{
    public List<AudioClip> SFX = new List<AudioClip>();
    private List<AudioSource> loopSources = new List<AudioSource>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake() { }

    private AudioClip GetClip(string name) => SFX.Find(c => c.name == name);

    private AudioSource GetLoopSource(int index)
    {
        while (loopSources.Count <= index) loopSources.Add(gameObject.AddComponent<AudioSource>());
        return loopSources[index];
    }

    // plays the clip of that name: here the sound is printed
    public AudioSource PlaySound3D(string soundId, DiskCardGame.MixerGroup mixerGroup, Vector3 position, float volume = 1f, float skipToTime = 0f,
        object pitch = null, object repetition = null, object randomization = null, object distortion = null, bool looping = false)
    {
        AudioClip clip = GetClip(soundId);
        if (clip == null) return null;
        AudioSource source = new GameObject("Sound3D_" + soundId).AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        Console.WriteLine($"♪ {clip.name}");
        return source;
    }

    public void SetLoopAndPlay(string loopName, int loopIndex = 0, bool looping = true, bool fadeIn = false)
    {
        AudioSource source = GetLoopSource(loopIndex);
        source.clip = GetClip(loopName);
        source.time = 0f;
        source.Play();
    }

    public void SetLoopVolumeImmediate(float volume, int loopIndex = 0) => GetLoopSource(loopIndex).volume = volume;
    public void SetLoopTimeNormalized(float normalizedTime, int loopIndex = 0) => GetLoopSource(loopIndex).time = normalizedTime * GetLoopSource(loopIndex).clip.length;
    /// <summary>
    /// Sets the volume at once and ignores duration, while the game fades the loop in over that
    /// time.
    /// </summary>
    public void FadeInLoop(float duration, float volume, int loopIndex = 0) => GetLoopSource(loopIndex).volume = volume;
    public void StopLoop(int loopIndex = 0) => GetLoopSource(loopIndex).Stop();

    public void StopAllLoops()
    {
        foreach (AudioSource source in loopSources) source.Stop();
    }
}
