/*
 * On Start, writes each fish type's multiple range from GameConfig into the matching Text. Equal
 * or inverted bounds show one value, so 5 and 5 give 5倍, while 2 and 10 give 2-10倍. Both arrays,
 * filled from GameLogicTable's station data, need at least list.Count entries.
 */
using UnityEngine;
using UnityEngine.UI;
using WuKongWithSeaEx;
using Tools;


namespace WuKongWithSeaEx
{
    /// <summary>
    /// 4.显示鱼倍数.....
    /// </summary>
    public class FishMultiple : MonoBehaviour
    {
        public System.Collections.Generic.List<Text> list = new System.Collections.Generic.List<Text>();
        void Start()
        {

            //倍数设置..
            int[] minArr = HNSingleton<GameConfig>.Instance.fish_multiple_min;
            int[] maxArr = HNSingleton<GameConfig>.Instance.fish_multiple_max;
            for (int i = 0; i < list.Count; i++)
            {
                if (minArr[i] >= maxArr[i])
                    list[i].text = minArr[i] + "倍";
                else
                    list[i].text = minArr[i] + "-" + maxArr[i] + "倍";
            }
        }
    }
}
