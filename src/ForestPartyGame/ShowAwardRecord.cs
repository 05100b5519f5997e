/*
 * Fills ten Text items under "Record" from the draw history, newest first. Each area code is
 * turned back into colour and animal names using the same layout as Toolkit.ToAreaCode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ForestPartyGame
{
    /// <summary>
    /// 最近10次开奖记录：动物颜色，庄和闲，环节
    /// </summary>
    public class ShowAwardRecord : MonoBehaviour
    {
        public static ShowAwardRecord Instance;
        private Text[] Records = new Text[10];
        private static readonly string[] Animals = { "兔子", "猴子", "熊猫", "狮子" };
        private static readonly string[] Colors = { "红", "绿", "黄" };
        private static readonly string[] Bankers = { "庄", "和", "闲" };

        void Awake()
        {
            Instance = this;
            for (int i = 0; i < Records.Length; i++)
            {
                Records[i] = transform.FindChild("Record/Item" + i).GetComponent<Text>();
            }
        }

        public void Show(ResultHistory[] history, int length)
        {
            for (int i = 0; i < Records.Length; i++)
            {
                // Slots past length are blanked, so entries from an earlier, longer list do not
                // linger.
                if (i < length)
                {
                    ResultHistory h = history[i];
                    // Example: area 7 gives colour 7 % 3 = 1 (绿) and animal 7 / 3 = 2 (熊猫); the
                    // modulos keep any byte inside the arrays.
                    Records[i].text = Colors[h.byHistoryPic % 3] + Animals[h.byHistoryPic / 3 % 4] + " " + Bankers[h.byBankerEquAndFreeHome % 3] + " " + (GameType)h.byChildStep;
                }
                else
                {
                    Records[i].text = string.Empty;
                }
            }
        }
    }
}
