using UnityEngine;
using UnityEngine.UI;

namespace Baccarat
{
    /// <summary>
    /// Shows the phase of the round (one child per HowToPlay value, only the current one active)
    /// and counts its seconds down in Time_Text.
    /// </summary>
    public class StateUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null until this object wakes, and a later StateUI's Awake
        /// replaces it.
        /// </summary>
        public static StateUI Intance;

        /// <summary>
        /// StateShow finds children by these names, so each value needs a child with exactly that
        /// name.
        /// </summary>
        public enum HowToPlay
        {
            Default = 0,    //等待
            Free,           //空闲
            XiaZhu,         //下注
            KaiPai,         //开牌
            ShowWin,        //开奖
        }

        Text TimeText;
        float remainTime;

        void Awake()
        {
            Intance = this;
            TimeText = transform.FindChild("Time_Text").GetComponent<Text>();
        }

        public void StateShow(int state)
        {
            foreach (HowToPlay item in System.Enum.GetValues(typeof(HowToPlay)))
            {
                // A state outside this enum leaves every child inactive.
                transform.FindChild(item.ToString()).gameObject.SetActive((int)item == state);
            }
            // Default also blanks the countdown and stops Update from counting.
            if (state == (int)HowToPlay.Default)
            {
                SetTime(0);
            }
        }

        /// <summary>
        /// 倒计时
        /// </summary>
        public void SetTime(int seconds)
        {
            remainTime = seconds;
            TimeText.text = seconds > 0 ? seconds.ToString() : string.Empty;
        }

        void Update()
        {
            // Zero or less means there is no countdown, so the text is left alone.
            if (remainTime <= 0)
            {
                return;
            }
            remainTime -= Time.deltaTime;
            // Rounds up: with 2.3 s left it shows "3", and it goes blank only when the time is
            // used up.
            TimeText.text = remainTime > 0 ? Mathf.CeilToInt(remainTime).ToString() : string.Empty;
        }
    }
}
