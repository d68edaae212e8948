/*
 * A Harmony postfix on AudioController.Awake adds the mod's twelve sound clips to the controller's
 * SFX list so they can be played by name. PauseAllLoops and ResumeAllLoops work as a pair. Pause
 * records each loop source's clip, normalized position and volume, then stops all loops. Resume
 * takes that returned list and replays each saved loop at the same index, fading it back in.
 * Entries are matched to loop indices by their position in the list, so resume must be given the
 * list that pause produced, unreordered.
 */
using HarmonyLib;
using InscryptionAPI.Sound;
using System.Collections.Generic;
using System.Linq;

namespace GenshinMod
{

    public static class AudioHelper
    {
        // 定义状态
        public struct AudioState
        {
            /// <summary>
            /// Index of the loop source this state was read from; it equals the entry's position in
            /// the returned list.
            /// </summary>
            public int sourceNum;
            public string clipName;
            /// <summary>
            /// Fraction of the clip already played, from 0 to 1, or 0 when the loop was not
            /// playing.
            /// </summary>
            public float position;
            public bool isPlaying;
            /// <summary>
            /// Left at its default of 0 for empty sources.
            /// </summary>
            public float volume;
        }

        // 声音问题的补丁
        [HarmonyPatch(typeof(AudioController), "Awake")]
        [HarmonyPostfix]
        internal static void LoadMyCustomAudio(ref AudioController __instance)
        {
            // 这个列表是此插件用到的音效
            string[] insert =
            {
                // e技能音效（Genshin）
                "leishen_e1",
                "leishen_e2",
                "leishen_e3",

                // q技能音效（Genshin）
                "leishen_q1",
                "leishen_q2",
                "leishen_q3",

                // e技能音效（Genshin）
                "xingqiu_e1",
                "xingqiu_e2",
                "xingqiu_e3",

                // q技能音效（Genshin）
                "xingqiu_q1",
                "xingqiu_q2",
                "xingqiu_q3"
            };

            // A name already present in SFX, ignoring case, is skipped, so a second Awake does not
            // add duplicates.
            for (int i = 0; i < insert.Length; ++i)
            {
                string clipName = insert[i];

                // 这个列表应该是用来存储所有被加载的音效模组的
                if (!__instance.SFX.Any(ac => ac.name.Equals(clipName, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    // 这里找到了实现加载音效模组的方法——预留了SoundAPI的接口
                    var clip = SoundManager.LoadAudioClip("GenshinMod", clipName + ".wav"); // 这里加载了音效模组的文件，并给予其变量
                    // The clip is named after its list entry, so the duplicate check and later
                    // play calls such as "xingqiu_e1" can find it by this string.
                    clip.name = clipName; // 这里命名了音效模组

                    // 应当是将其添加到了一个可调用列表内
                    __instance.SFX.Add(clip);
                }
            }
        }

        // 暂停音效加载
        public static List<AudioState> PauseAllLoops()
        {
            // Traverse reads the controller's private loopSources field through reflection.
            var traverse = Traverse.Create(AudioController.Instance);
            // 这个方法可以实现调取游戏的私有变量
            var loopSources = traverse.Field("loopSources").GetValue<List<UnityEngine.AudioSource>>();
            var list = new List<AudioState>();
            for (int i = 0; i < loopSources.Count; ++i)
            {
                var loop = loopSources[i];

                // Null or clipless sources still get an entry so list indices stay aligned with
                // loop indices. For example, a 40-second clip at 10 seconds is stored as position
                // 0.25.
                var isTrash = loop == null || loop.clip == null;

                // 如果isTrash为是，则将标记添加至list
                if (isTrash)
                {
                    list.Add(new AudioState { sourceNum = i, position = 0f, clipName = null, isPlaying = false });
                }
                // 如果isTrash为否，则做以下动作
                else
                {
                    // 将状态添加给list
                    list.Add(new AudioState
                    {
                        sourceNum = i,
                        position = loop.isPlaying ? loop.time / loop.clip.length : 0f,
                        clipName = loop.clip.name,
                        isPlaying = loop.isPlaying,
                        volume = loop.volume
                    });
                }
            }
            // 停止音乐循环
            AudioController.Instance.StopAllLoops();
            // Loops are stopped only after every state has been read; stopping first would lose
            // their times.
            return list;
        }

        // 恢复音效加载
        public static void ResumeAllLoops(List<AudioState> states)
        {
            // The loop variable i doubles as the loop index, relying on states[i].sourceNum being
            // i.
            for (int i = 0; i < states.Count; ++i)
            {
                // Entries recorded for empty sources have isPlaying false and go to StopLoop.
                var shouldPlay = states[i].isPlaying;

                // 若shouldPlay不为false，则做以下动作
                if (shouldPlay)
                {
                    // 播放已挂载的音效——直到用户不需要播放
                    AudioController.Instance.SetLoopAndPlay(states[i].clipName, i, true, true);
                    // Starts at zero volume so the fade below begins from silence.
                    AudioController.Instance.SetLoopVolumeImmediate(0f, i);
                    // Seeks to the saved fraction; for example, 0.25 resumes a quarter of the way
                    // through the clip.
                    AudioController.Instance.SetLoopTimeNormalized(states[i].position, i);
                    // Fades over one second up to the volume that was saved for this loop.
                    AudioController.Instance.FadeInLoop(1f, states[i].volume, i);
                }
                // 若shouldPlay不为是，则做以下动作
                else
                {
                    // 停止已挂载的音效
                    AudioController.Instance.StopLoop(i);
                }
            }
        }
    }
}
