/*
 * Runs a settings panel for music volume, sound volume and the choice among three hall background
 * tracks. Awake finds the sliders and track toggles. Start sets the music slider from the audio
 * manager, attaches the slider listeners, then selects the saved track. Each enable re-syncs both
 * sliders and sets HallUIControl's OnPropWindow to true; disabling clears that flag after a short
 * delay. The chosen track key is saved under "HallBackgroundMusic" and read back on start.
 */
using EventHandleModel;
using System.Text;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    public class SystemSettingUI : MonoBehaviour
    {
        Slider slider_music;
        Slider slider_sound;
        ButtonToggleGroup Group;

        void Awake()
        {
            FindChild();
        }

        void Start()
        {
            // Because this value is set before the listener is attached, it does not call back
            // into SetBackgroundVolume.
            slider_music.value = HNAudioManager.Instance.BackgroundVolume;
            slider_music.onValueChanged.AddListener(SetSystemMusicVolume);
            slider_sound.onValueChanged.AddListener(SetSystemSoundVolum);
            ShowSelectMusic();
        }

        void OnEnable()
        {
           
            // On first activation this runs after Awake and before Start, so the sliders already
            // exist; on every later enable it re-reads the current volumes.
            SetUISliderMusicValue();
            SetUISliderSoundValue();
            if (HallUIControl.Instance != null)
            {
                HallUIControl.Instance.OnPropWindow = true;
            }
        }

        private void FindChild()
        {
            slider_music = transform.FindChild("Content/music/Slider").GetComponent<Slider>();
            slider_sound = transform.FindChild("Content/Sound/Slider").GetComponent<Slider>();
            Group = transform.FindChild("Content/Select").GetComponent<ButtonToggleGroup>();
            // 背景音乐的三个开关以保存的键（BGM1..BGM3）命名
            Group.transform.FindChild("BGM1").GetComponent<Toggle>().onValueChanged.AddListener(Select1);
            Group.transform.FindChild("BGM2").GetComponent<Toggle>().onValueChanged.AddListener(Select2);
            Group.transform.FindChild("BGM3").GetComponent<Toggle>().onValueChanged.AddListener(Select3);
        }

        private void SetOnPropWindow()
        {
            if (HallUIControl.Instance != null)
            {
                HallUIControl.Instance.OnPropWindow = false;
            }
        }
        public void OnDisable()
        {
            // The call is made by method name, so renaming SetOnPropWindow breaks it without a
            // compile error. The 0.1 s delay keeps OnPropWindow true briefly after the panel is
            // disabled.
            this.Invoke("SetOnPropWindow", 0.1f);
        }

        private void ShowSelectMusic()
        {
            Debug.Log("ShowSelectMusic");
            var key = HNDataSave.Instance.GetString("HallBackgroundMusic");
            // An empty or missing saved key falls back to BGM3, so the third toggle starts
            // selected.
            if (string.IsNullOrEmpty(key))
            {
                key = "BGM3";
            }
            Group.DefaultSelectKeky = key;
            Group.SelectItem(key);
        }


        /// <summary>
        /// 设置遊戲音乐的大小
        /// </summary>
        /// <param name="value"></param>
        public void SetSystemMusicVolume(float value)
        {
            HNAudioManager.Instance.SetBackgroundVolume(value);
            
        }

        /// <summary>
        /// 设置遊戲音量的大小
        /// </summary>
        /// <param name="value"></param>
        public void SetSystemSoundVolum(float value)
        {
            HNAudioManager.Instance.SetSoundVolume(value);
        }

        /// <summary>
        /// 同步UI中Slider的值为当前AutioSource的音量
        /// </summary>
        private void SetUISliderMusicValue()
        {
            slider_music.value = HNAudioManager.Instance.BackgroundVolume;
        }

        private void SetUISliderSoundValue()
        {
            slider_sound.value = HNAudioManager.Instance.SoundVolume;
        }

        /// <summary>
        /// 音乐是否静音
        /// </summary>
        /// <param name="isChecked"></param>
        public void SetMusicSilence(bool isChecked)
        {
            if (isChecked)
            {
                // Muting sets the volume to 0 but leaves the slider where it is, so unchecking
                // restores the slider's value.
                HNAudioManager.Instance.SetBackgroundVolume(0);
            }
            else
            {
                HNAudioManager.Instance.SetBackgroundVolume(slider_music.value);
            }
        }

        /// <summary>
        /// 音效是否静音
        /// </summary>
        /// <param name="isChecked"></param>
        public void SetSoundSilence(bool isChecked)
        {
            Debug.Log(isChecked);
            if (isChecked)
            {
                // The same slider-preserving rule applies to sound effects.
                HNAudioManager.Instance.SetSoundVolume(0);
            }
            else
            {
                HNAudioManager.Instance.SetSoundVolume(slider_sound.value);
            }
        }

        public void Select1(bool isSelect)
        {
            
            // Only a toggle turning on acts: it plays the select sound, switches the background
            // track, and saves the key that ShowSelectMusic reads back.
            if (isSelect)
            {
                HNAudioResource.Instance.PlayUISelect();
                HNAudioResource.Instance.PlayBackground("BGM1");
                HNDataSave.Instance.SetString("HallBackgroundMusic", "BGM1");
            }
        }

        public void Select2(bool isSelect)
        {
            if (isSelect)
            {
                HNAudioResource.Instance.PlayUISelect();
                HNAudioResource.Instance.PlayBackground("BGM2");
                HNDataSave.Instance.SetString("HallBackgroundMusic", "BGM2");
            }
        }

        public void Select3(bool isSelect)
        {
            if (isSelect)
            {
                HNAudioResource.Instance.PlayUISelect();
                HNAudioResource.Instance.PlayBackground("BGM3");
                HNDataSave.Instance.SetString("HallBackgroundMusic", "BGM3");
            }
        }

        public void SetUIFalse()
        {
			// Closing goes through the disable tween component on this object rather than
			// deactivating it directly.
			UIOnDisableTween tween = GetComponent<UIOnDisableTween>();
			tween.PlayDisableTween();
        }

    }
}
