/*
 * Stores the last awakened instance in a static field so other code can reach it, and plays its
 * background clip through the shared HNAudioManager singleton, which is created on first use.
 */
using UnityEngine;
using Tools;

namespace WaterMargin
{
    /// <summary>
    /// 水浒传音效管理
    /// </summary>
    public class WaterMarginAudioManager : MonoBehaviour
    {
        public static WaterMarginAudioManager instance;

        public AudioClip backgroundAudio;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayBackgroundAudio()
        {
            HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(backgroundAudio);
        }
    }
}
