/*
 * Music and sound switches for the shared HNAudioManager. Awake reads the current volumes so the
 * buttons match them, with any volume above zero counting as on. Each click sets the volume to
 * full (1) or off (0) and swaps which button of the pair is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace HorseRace
{
    /// <summary>
    /// 设置界面：音乐、音效开关
    /// </summary>
    public class SetPanelControl : MonoBehaviour
    {
        public static SetPanelControl instance;
        public Button openMusicBtn;//打开音乐
        public Button closeMusicBtn;//关闭音乐
        public Button openSoundBtn;//打开音效
        public Button closeSoundBtn;//关闭音效

        void Awake()
        {
            instance = this;
            ShowMusic(HNBehaviourSingleton<HNAudioManager>.Instance.BackgroundVolume > 0);
            ShowSound(HNBehaviourSingleton<HNAudioManager>.Instance.SoundVolume > 0);
        }

        public void OpenMusic()
        {
            HNBehaviourSingleton<HNAudioManager>.Instance.SetBackgroundVolume(1f);
            ShowMusic(true);
        }

        public void CloseMusic()
        {
            HNBehaviourSingleton<HNAudioManager>.Instance.SetBackgroundVolume(0f);
            ShowMusic(false);
        }

        public void OpenSound()
        {
            HNBehaviourSingleton<HNAudioManager>.Instance.SetSoundVolume(1f);
            ShowSound(true);
        }

        public void CloseSound()
        {
            HNBehaviourSingleton<HNAudioManager>.Instance.SetSoundVolume(0f);
            ShowSound(false);
        }

        //开着的显示关闭按钮
        void ShowMusic(bool on)
        {
            // When a channel is on, only its close button shows; when it is off, only its open
            // button shows.
            closeMusicBtn.gameObject.SetActive(on);
            openMusicBtn.gameObject.SetActive(!on);
        }

        void ShowSound(bool on)
        {
            closeSoundBtn.gameObject.SetActive(on);
            openSoundBtn.gameObject.SetActive(!on);
        }
    }
}
