/*
 * Shows award results and the road history. BeginAward fills the banker's grade, this player's
 * grade and their return, adds the payout to GameConfig.iMoney, and asks BetPanelUIControl to
 * redraw the money. ShowLuzi decodes packed place pairs and is also called by GameUIControl on
 * table entry. ShowResult opens the result panel on its event, and HideResult closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using EventHandleModel;
using Tools;

namespace HorseRace
{
    /// <summary>
    /// 开奖结果：路子、庄家和自己的成绩、返还的钱
    /// </summary>
    public class ResultManager : MonoBehaviour
    {
        public static ResultManager instance;
        public GameObject resultPanel;//结算界面
        public Text luziText;//路子
        public Text ntGradeText;//庄家成绩
        public Text myGradeText;//我的成绩
        public Text myReturnText;//返还

        void Awake()
        {
            instance = this;
        }

        public void OnEnable()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_BeginAward, BeginAward);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_ShowResult, ShowResult);
        }

        public void OnDisable()
        {
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_BeginAward, BeginAward);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_ShowResult, ShowResult);
            }
        }

        /// <summary>
        /// 开奖：下标 0 是庄家，1 是自己；自己的下注已经扣过，返还的钱加回来，庄家加上输赢
        /// </summary>
        public void BeginAward(IEvent ive)
        {
            GameBeginAward e = ive as GameBeginAward;
            ShowLuzi(e.data.byLuziList);
            // The arrays use index 0 for the banker and 1 for this player, so each needs at least
            // two entries.
            ntGradeText.text = e.data.i64PlayerGrade[0].ToString();
            myGradeText.text = e.data.i64PlayerGrade[1].ToString();
            myReturnText.text = e.data.i64ReturnMoney[1].ToString();
            // The banker gains their grade; anyone else gains the returned amount, e.g. a return
            // of 200 adds 200 to iMoney.
            if (HNSingleton<GameConfig>.Instance.iIsNT)
            {
                HNSingleton<GameConfig>.Instance.iMoney += e.data.i64PlayerGrade[0];
            }
            else
            {
                HNSingleton<GameConfig>.Instance.iMoney += e.data.i64ReturnMoney[1];
            }
            BetPanelUIControl.instance.SetMoney();
        }

        /// <summary>
        /// 路子：低四位第一名，高四位第二名，0 为空
        /// </summary>
        public void ShowLuzi(byte[] luzi)
        {
            string text = string.Empty;
            for (int i = 0; i < luzi.Length; i++)
            {
                if (luzi[i] != 0)
                {
                    // The low nibble is written first and byte/16 gives the high nibble, so 0x52
                    // becomes "2-5"; zero bytes are skipped.
                    text += (luzi[i] & 0x0F) + "-" + (luzi[i] / 16) + " ";
                }
            }
            // Trim drops the trailing space; an all-zero list shows an empty string.
            luziText.text = text.Trim();
        }

        public void ShowResult(IEvent ive)
        {
            resultPanel.SetActive(true);
        }

        public void HideResult()
        {
            resultPanel.SetActive(false);
        }
    }
}
