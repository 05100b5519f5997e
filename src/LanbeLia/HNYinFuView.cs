/*
 * Shows one of three music indicators matching the selected background track, and starts that
 * track. Awake caches the children yinfu0 to yinfu2. Execute reacts to the three registered
 * events. It either shows the indicator for HNGame's m_byMusic and plays that clip, or just
 * toggles the indicator.
 */
using UnityEngine;
using LanbeLia;
using Tools;

namespace LanbeLia
{
    public class HNYinFuView : HNView
    {
        public override string Name
        {
            get
            {
                return "V_YinFuView";
            }
        }


        private Transform[] tfyinFus = new Transform[3];

        void Awake()
        {
            for (int i = 0; i < tfyinFus.Length; i++)
            {
                // The child names yinfu0, yinfu1 and yinfu2 follow the array index.
                tfyinFus[i] = transform.Find("yinfu" + i);
                if (tfyinFus[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
            }
        }

        /// <summary>
        /// Hides all three before showing one, so at most one is visible. yinFuIndex must be 0 to
        /// 2: m_byMusic 2 shows yinfu2.
        /// </summary>
        void ShowYinFuEeffect(int yinFuIndex)
        {
            HideYinFuEeffect();
            tfyinFus[yinFuIndex].gameObject.SetActive(true);
        }

        void HideYinFuEeffect()
        {
            foreach (Transform eff in tfyinFus)
            {
                eff.gameObject.SetActive(false);
            }
        }
        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_GameBegin_yinfuView":
                    ShowYinFuEeffect(HNSingletonMono<HNGame>.GetInstance.m_byMusic);
                    // The clip path is built from the same index, so m_byMusic 2 loads
                    // "Sound/MusicEx/BG_2".
                    HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio("Sound/MusicEx/BG_" + HNSingletonMono<HNGame>.GetInstance.m_byMusic));

                    break;
                case "R_SettingUIView_YinFuView":
                    ShowYinFuEeffect(HNSingletonMono<HNGame>.GetInstance.m_byMusic);
                    HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio("Sound/MusicEx/BG_" + HNSingletonMono<HNGame>.GetInstance.m_byMusic));

                    break;
                case "R_SettingGroundMisc_YinFuView":
                    {
                        // The payload is a bool. True shows the current indicator, and false hides
                        // all of them without touching the music.
                        bool isOpen = (bool)data;
                        if (isOpen)
                        {
                            ShowYinFuEeffect(HNSingletonMono<HNGame>.GetInstance.m_byMusic);
                        }
                        else
                        {
                            HideYinFuEeffect();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public override void RegisterEvents()
        {
            AttationEvents.Add("R_GameBegin_yinfuView");
            AttationEvents.Add("R_SettingUIView_YinFuView");
            AttationEvents.Add("R_SettingGroundMisc_YinFuView");
        }

    }
}
