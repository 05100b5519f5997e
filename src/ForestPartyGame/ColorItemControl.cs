/*
 * Holds the 24 ring lamps, recolours them from the server's colour order each round and plays a
 * staggered pop-in.
 */
using UnityEngine;
using DG.Tweening;

namespace ForestPartyGame
{
    /// <summary>
    /// 24盏颜色灯，位置固定，每局换颜色
    /// </summary>
    public class ColorItemControl : MonoBehaviour
    {
        public static ColorItemControl Instance;
        private ColorItem[] items = new ColorItem[24];

        void Awake()
        {
            Instance = this;
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = transform.FindChild("ColorRing/Color" + i).GetComponent<ColorItem>();
            }
        }

        public void LayoutColorAgain()
        {
            // ColorOrder needs at least 24 entries.
            byte[] order = ReceiveData.Instance.ColorOrder;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].colortype = order[i];
            }
        }

        /// <summary>
        /// 灯依次弹出
        /// </summary>
        public void PlayLayoutTween()
        {
            for (int i = 0; i < items.Length; i++)
            {
                Transform t = items[i].transform;
                t.localScale = Vector3.zero;
                // Each lamp starts 0.02 s after the previous one, so lamp 23 starts at 0.46 s and
                // finishes at 0.76 s.
                t.DOScale(Vector3.one, 0.3f).SetDelay(i * 0.02f);
            }
        }

        public ColorItem GetSpecifyColor(int position)
        {
            // Lamps do not move, so a ring position indexes the array directly, with no stop
            // offset.
            return items[position];
        }
    }
}
