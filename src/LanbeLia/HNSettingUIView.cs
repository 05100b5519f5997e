/*
 * Settings panel for audio. It opens when the R_RightMenuView_SettingUIView relation reaches
 * Execute and closes from the OK button. The three toggles pick a background track: the index of
 * the first toggle that is on is written to HNGame.m_byMusic, and R_SettingUIView_YinFuView is
 * sent. SetVoice and SetSound pass volumes to HNAudioManager. SetSound also sends
 * R_SettingGroundMisc_YinFuView, but only when the background volume crosses zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace LanbeLia
{
    /// <summary>
    /// 设置界面，控制游戏里的音量大小
    /// </summary>
    public class HNSettingUIView : HNView
    {
        /// <summary>
        /// Filled in Awake from toggles/Toggle, toggles/Toggle2 and toggles/Toggle (2), in that
        /// order. That index is the music number OnToggleChange writes.
        /// </summary>
        Toggle[] toggles = new Toggle[3];

        Button btnOk;


        private bool isKai = true;//是否开启背景音乐
        public override string Name
        {
            get { return "V_SettingUIView"; }
        }

        void Awake()
        {

            Transform findTransform = null;
            findTransform = transform.Find("toggles/Toggle");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            toggles[0] = findTransform.GetComponent<Toggle>();
            if (toggles[0] == null)
            {
                Debug.LogError("No Such Component");
            }
            toggles[0].onValueChanged.AddListener(OnToggleChange);
            findTransform = transform.Find("toggles/Toggle2");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            toggles[1] = findTransform.GetComponent<Toggle>();
            if (toggles[1] == null)
            {
                Debug.LogError("No Such Component");
            }
            toggles[1].onValueChanged.AddListener(OnToggleChange);
            findTransform = transform.Find("toggles/Toggle (2)");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            toggles[2] = findTransform.GetComponent<Toggle>();
            if (toggles[2] == null)
            {
                Debug.LogError("No Such Component");
            }
            toggles[2].onValueChanged.AddListener(OnToggleChange);
            findTransform = transform.Find("OKbutton");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnOk = findTransform.GetComponent<Button>();
            if (btnOk == null)
            {
                Debug.LogError("No Such Component");
            }
            btnOk.onClick.AddListener(() =>
            {
                OnOKClicked();
            });
        }

        /// <summary>
        /// 设置游戏音量的大小
        /// </summary>
        public void SetVoice(float f)
        {
            HNAudioManager.Instance.SetSoundVolume(f);
        }
        public void SetSound(float s)
        {
            HNAudioManager.Instance.SetBackgroundVolume(s);

            // isKai keeps the last state sent, so the relation goes out once per change. Starting
            // from true, s = 0 sends false, a second s = 0 sends nothing, and s = 0.3 then sends
            // true. The bool itself is the relation data.
            if (isKai && s <= 0)
            {
                isKai = false;
                HNSingletonMono<HNGame>.GetInstance.SendRelation("R_SettingGroundMisc_YinFuView", isKai);

            }
            if (!isKai && s > 0)
            {
                isKai = true;
                HNSingletonMono<HNGame>.GetInstance.SendRelation("R_SettingGroundMisc_YinFuView", isKai);
            }
        }

        void OnOKClicked()
        {

            HideUI();
        }

        /// <summary>
        /// 选择背景音乐
        /// </summary>
        void OnToggleChange(bool isOn)
        {
            // One listener serves all three toggles and fires both on and off; only a toggle
            // turning on acts. The loop takes the lowest-index toggle that is on, so turning on
            // Toggle2 while Toggle is off stores 1.
            if (isOn)
            {
                for (byte i = 0; i < toggles.Length; i++)
                {
                    if (toggles[i].isOn)
                    {
                        HNSingletonMono<HNGame>.GetInstance.m_byMusic = i;
                        break;
                    }
                }
                HNSingletonMono<HNGame>.GetInstance.SendRelation("R_SettingUIView_YinFuView", null);
            }

        }
        public void ShowUI()
        {
            gameObject.SetActive(true);
        }

        void HideUI()
        {
            gameObject.SetActive(false);
        }

        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                // The only name this view registers; every other name falls to the empty default.
                case "R_RightMenuView_SettingUIView":
                    ShowUI();
                    break;
                default:
                    break;
            }
        }

        public override void RegisterEvents()
        {
            AttationEvents.Add("R_RightMenuView_SettingUIView");
        }
    }
}
