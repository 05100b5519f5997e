/*
 * Holds one prize record and the list row that shows it. PrizeItemControl copies the record's
 * name, ticket cost and remaining count into its labels. On click, it plays the select sound and
 * passes itself to its ExchangControl.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 一个可兑换的奖品（奖品列表接口 PrizeList 的一项）
    /// </summary>
    public class PrizeItem
    {
        public long ID;
        public string Name;
        public string PicPath;
        public long AwardNum;
        public long MoneyCost;
        public long AwardType;

        public override string ToString()
        {
            // Doubled braces print literal { and }, giving for example
            // {ID:3,Name:...,AwardNum:10,MoneyCost:500,AwardType:1}.
            return string.Format("{{ID:{0},Name:{1},AwardNum:{2},MoneyCost:{3},AwardType:{4}}}", ID, Name, AwardNum, MoneyCost, AwardType);
        }
    }

    /// <summary>
    /// 奖品列表中的一项：名称、所需奖券、剩余数量；点击后由兑换窗口打开兑换面板
    /// </summary>
    public class PrizeItemControl : MonoBehaviour
    {
        /// <summary>
        /// Must be set by whoever creates the row, because OnClick calls SelectOne on it without a
        /// check.
        /// </summary>
        public ExchangControl Manager;
        public PrizeItem Item;

        private Text NameText;
        private Text CostText;
        private Text NumText;

        void Awake()
        {
            NameText = transform.FindChild("Name").GetComponent<Text>();
            CostText = transform.FindChild("Cost").GetComponent<Text>();
            NumText = transform.FindChild("Num").GetComponent<Text>();
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void Show(PrizeItem item)
        {
            Item = item;
            NameText.text = item.Name;
            CostText.text = item.MoneyCost.ToString();
            NumText.text = item.AwardNum.ToString();
        }

        private void OnClick()
        {
            HNAudioResource.Instance.PlayUISelect();
            Manager.SelectOne(this);
        }
    }
}
