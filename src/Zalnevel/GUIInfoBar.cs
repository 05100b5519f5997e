/*
 * Refreshes the local player's info bar every frame from Roulette.Instance. Money, current bet and
 * last win appear as shortened number strings, and the countdown shows only during betting. The
 * limit comes from GameLogicTable, and the ready marker follows BetsConfirmed. ShowTween and
 * HideTween slide the bar between its starting height and 200 units above it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tools;

namespace Zalnevel
{
    /// <summary>
    /// 自己的信息栏：金币、本局下注、上局赢数、下注倒计时、限红，确认下注后显示已准备
    /// </summary>
    public abstract class GUIInfoBar : MonoBehaviour
    {
        const float Anim_Time = 0.3f;
        const float Hide_Offset = 200f;

        Text m_Money;
        Text m_TotalBet;
        Text m_LastWin;
        Text m_Time;
        Text m_Limit;
        GameObject m_Ready;
        float m_ShowY;

        protected virtual void Awake()
        {
            m_ShowY = transform.localPosition.y;
            m_Money = transform.FindChild("Money").GetComponent<Text>();
            m_TotalBet = transform.FindChild("TotalBet").GetComponent<Text>();
            m_LastWin = transform.FindChild("LastWin").GetComponent<Text>();
            m_Time = transform.FindChild("Time").GetComponent<Text>();
            m_Limit = transform.FindChild("Limit").GetComponent<Text>();
            m_Ready = transform.FindChild("Ready").gameObject;
        }

        void Update()
        {
            Roulette roulette = Roulette.Instance;
            // The frame is skipped until the roulette singleton and its player list exist.
            if (roulette == null || roulette.Players == null)
            {
                return;
            }
            PlayerRoulette player = roulette.CurrentPlayer;
            m_Money.text = UtilsTool.ShortNumString(player.Money);
            m_TotalBet.text = UtilsTool.ShortNumString(player.TotalBet);
            m_LastWin.text = UtilsTool.ShortNumString(player.LastWin);
            // Remaining seconds are floored at zero and rounded up. A 15-second duration with 12.3
            // seconds elapsed shows 3, and an overrun shows 0.
            m_Time.text = roulette.IsBetstate ? Mathf.CeilToInt(Mathf.Max(0, roulette.Timer.Duration - roulette.Timer.Timeout)).ToString() : string.Empty;
            m_Limit.text = string.Format("{0}-{1}", GameLogicTable.Instance.MinBet, GameLogicTable.Instance.MaxBet);
            m_Ready.SetActive(player.BetsConfirmed);
        }

        public void ShowTween()
        {
            transform.DOLocalMoveY(m_ShowY, Anim_Time);
        }

        public void HideTween()
        {
            // This bar hides by moving up, the opposite of the control bar, which moves down.
            transform.DOLocalMoveY(m_ShowY + Hide_Offset, Anim_Time);
        }
    }

    /// <summary>
    /// 标清界面的信息栏
    /// </summary>
    public class GUIInfoBarSD : GUIInfoBar
    {
    }
}
