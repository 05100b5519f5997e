/*
 * Plays named clips from the cached game resources. Each public method passes one fixed clip name
 * to PlayBackground or Play. Those helpers fetch the clip from ResourceCacheManager and hand it to
 * HNAudioManager, and they differ only in which HNAudioManager method receives it. A name with no
 * cached clip is logged as an error and nothing plays.
 */
using UnityEngine;
using Tools;

namespace HorseRace
{
    /// <summary>
    /// 赛马音效：游戏资源包里的声音交给 HNAudioManager 播放
    /// </summary>
    public class HorseRaceAudioManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; other scripts reach the manager through it.
        /// </summary>
        public static HorseRaceAudioManager instance;

        void Awake()
        {
            instance = this;
        }

        public void PlayWaitBackgroundAudio()
        {
            PlayBackground("WaitBackground");
        }

        public void PlayGameBackgroundAudio()
        {
            PlayBackground("GameBackground");
        }

        public void PlayBeginBetAudio()
        {
            Play("BeginBet");
        }

        public void PlayBetAudio()
        {
            Play("Bet");
        }

        public void PlayReadyAudio()
        {
            Play("Ready");
        }

        public void PlayGoAudio()
        {
            Play("Go");
        }

        public void PlayRunAudio()
        {
            Play("Run");
        }

        public void PlayRunStopAudio()
        {
            Play("RunStop");
        }

        void PlayBackground(string clipname)
        {
            AudioClip a = HNSingleton<ResourceCacheManager>.Instance.GetAudio(clipname);
            // A missing clip ends the call here, so HNAudioManager is never handed null.
            if (a == null)
            {
                HNLogger.ErrorInfo("on find AudioClip:" + clipname);
                return;
            }
            HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(a);
        }

        void Play(string clipname)
        {
            AudioClip a = HNSingleton<ResourceCacheManager>.Instance.GetAudio(clipname);
            if (a == null)
            {
                HNLogger.ErrorInfo("on find AudioClip:" + clipname);
                return;
            }
            HNBehaviourSingleton<HNAudioManager>.Instance.Play(a);
        }
    }
}
