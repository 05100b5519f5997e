/*
 * Routes seat-level UI calls to the GUIPlayerItem whose viewSeat matches; the items are gathered
 * once in Awake. Join and leave show or hide that item, and the money display mode is set on it. A
 * call for a seat with no matching item does nothing.
 */
using UnityEngine;

namespace Zalnevel
{
    /// <summary>
    /// 座位玩家信息面板：子物体上的 GUIPlayerItem 按 viewSeat 对应视图座位
    /// </summary>
    public class GUIPlayerInfo : MonoBehaviour
    {
        GUIPlayerItem[] m_Items;

        void Awake()
        {
            // Passing true includes inactive children, so items hidden for empty seats are still
            // found.
            m_Items = GetComponentsInChildren<GUIPlayerItem>(true);
        }

        GUIPlayerItem GetItem(int viewSeat)
        {
            // This is a linear search that returns the first match, so if two items share a seat,
            // only the first is ever reached.
            for (int i = 0; i < m_Items.Length; i++)
            {
                if (m_Items[i].viewSeat == viewSeat)
                {
                    return m_Items[i];
                }
            }
            return null;
        }

        public void PlayerJoin(int viewSeat)
        {
            GUIPlayerItem item = GetItem(viewSeat);
            if (item != null)
            {
                item.Show();
            }
        }

        public void PlayerLeave(int viewSeat)
        {
            GUIPlayerItem item = GetItem(viewSeat);
            if (item != null)
            {
                item.Hide();
            }
        }

        public void SetDisplayMoneyMode(int viewSeat, CurrentDisplayMoneyMode mode)
        {
            GUIPlayerItem item = GetItem(viewSeat);
            if (item != null)
            {
                item.CurrDisplayMoneyMode = mode;
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
