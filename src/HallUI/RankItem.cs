/*
 * Row component that writes a name, gold amount and display rank into its Text fields; ranks under
 * 4 (1 to 3) also show the sprite "rank" plus the number, e.g. rank2, from hall/others, and other
 * ranks hide the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace HallUI
{
    /// <summary>
    /// 排行榜物体
    /// </summary>
    public class RankItem : MonoBehaviour
    {

        //昵称文字
        public Text NickNameText;

        //金币数量
        public Text GoldNumText;

        //头像
        public Image Icon;

        //排行Id
        public Text RankIdText;
        public void Show(string NickName, long GoldNum, int RankId)
        {
            NickNameText.text = NickName;
            GoldNumText.text = GoldNum.ToString();
            RankIdText.text = RankId.ToString();
            Icon.gameObject.SetActive(false);
            if (RankId < 4)
            {
                Icon.gameObject.SetActive(true);
                Icon.sprite = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite("rank" + RankId, "hall/others");
            }
        }
    }
}
