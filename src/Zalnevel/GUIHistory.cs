/*
 * Keeps the last GameConst.HistoryCount results in a list, oldest first. On each addition it
 * rebuilds a StatInfo with counts of colours, zeros, odd/even and low/high, fills the number
 * labels newest first in colour, and writes a one-line summary. Stat is replaced with a new object
 * on every refresh, so readers always see counts for the current list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zalnevel
{
    /// <summary>
    /// 最近10局的开奖号码（新的在前，按颜色着色）和统计
    /// </summary>
    public class GUIHistory : MonoBehaviour
    {
        List<CellType> m_History = new List<CellType>();

        /// <summary>
        /// There is one label per history slot, found in Awake as the children Numbers/0, Numbers/1
        /// and so on.
        /// </summary>
        Text[] m_Numbers = new Text[GameConst.HistoryCount];
        Text m_Stats;

        public StatInfo Stat = new StatInfo();

        void Awake()
        {
            for (int i = 0; i < m_Numbers.Length; i++)
            {
                m_Numbers[i] = transform.FindChild("Numbers/" + i).GetComponent<Text>();
            }
            m_Stats = transform.FindChild("Stats").GetComponent<Text>();
        }

        public void AddHistory(CellType _Type)
        {
            m_History.Add(_Type);
            // Once the list passes the limit, the oldest entry is dropped; with a limit of 10,
            // adding the eleventh result removes the first.
            if (m_History.Count > GameConst.HistoryCount)
            {
                m_History.RemoveAt(0);
            }
            Refresh();
        }

        void Refresh()
        {
            Stat = new StatInfo();
            Stat.LastTypes = m_History.ToArray();
            foreach (CellType type in m_History)
            {
                switch (ZalnevelUtils.GetCellColor(type))
                {
                    case CellColor.Red: Stat.RedsQty++; break;
                    case CellColor.Black: Stat.BlacksQty++; break;
                }
                // 0 and 00 are counted only as zeros. Odd/even and low/high skip them, so each of
                // those pairs sums to the number of non-zero results.
                if (type == CellType.Number0)
                {
                    Stat.ZerosQty++;
                }
                else if (type == CellType.Number00)
                {
                    Stat.DZerosQty++;
                }
                else
                {
                    if (ZalnevelUtils.isOdd(type)) Stat.OddsQty++; else Stat.EvensQty++;
                    // Because each NumberN has value N, Number1 through Number18 count as low and
                    // 19 through 36 as high.
                    if (type <= CellType.Number18) Stat.LowQty++; else Stat.HighQty++;
                }
            }

            for (int i = 0; i < m_Numbers.Length; i++)
            {
                if (i < m_History.Count)
                {
                    // Index i counts back from the end. With 3 results, label 0 shows the newest
                    // (list index 2), and labels 3 and above are blanked.
                    CellType type = m_History[m_History.Count - 1 - i];
                    m_Numbers[i].text = ZalnevelUtils.GetResultText(type);
                    m_Numbers[i].color = GetColor(ZalnevelUtils.GetCellColor(type));
                }
                else
                {
                    m_Numbers[i].text = string.Empty;
                }
            }
            m_Stats.text = string.Format("红{0} 黑{1} 单{2} 双{3} 小{4} 大{5} 0:{6} 00:{7}",
                Stat.RedsQty, Stat.BlacksQty, Stat.OddsQty, Stat.EvensQty, Stat.LowQty, Stat.HighQty, Stat.ZerosQty, Stat.DZerosQty);
        }

        /// <summary>
        /// Any colour other than red or green, black included, is drawn black.
        /// </summary>
        Color GetColor(CellColor _Color)
        {
            switch (_Color)
            {
                case CellColor.Red: return new Color(1f, 0f, 0f);
                case CellColor.Green: return new Color(0f, 1f, 0f);
                default: return new Color(0f, 0f, 0f);
            }
        }
    }
}
