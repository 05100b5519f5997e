/*
 * Lets the player redeem one prize for tickets and view past redemptions, both through POST
 * requests to the prize URL from WebConfig. ExchangePanel is filled by Show from a list entry and
 * checks the local ticket balance before posting the exchange. On a success code it subtracts the
 * cost locally and asks ExchangControl to refresh the ticket count. HistoryExchangePanel posts a
 * history query and rebuilds its list from the returned content array by cloning a hidden template
 * row. In both classes the response is parsed in the download callback, and the UI work is handed
 * to the main thread through Loom.
 */
using System.Collections.Generic;
using ClientPlat;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 单个奖品的兑换面板：显示奖品，确认后向奖品接口提交兑换（action=Exchange），成功则扣除奖券
    /// </summary>
    public class ExchangePanel : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned in the inspector; the success path calls its UpdateTicketNum.
        /// </summary>
        public ExchangControl exchangeControl;

        private PrizeItem prize;
        private Text NameText;
        private Text CostText;
        private Button SureButton;
        /// <summary>
        /// Set when a request goes out and cleared only in the dispatched callback, so taps on the
        /// confirm button while an exchange is pending are ignored.
        /// </summary>
        private bool isRequesting;

        void Awake()
        {
            NameText = transform.FindChild("Name").GetComponent<Text>();
            CostText = transform.FindChild("Cost").GetComponent<Text>();
            SureButton = transform.FindChild("SureButton").GetComponent<Button>();
            SureButton.onClick.AddListener(Exchange);
        }

        /// <summary>
        /// Takes the prize from the entry's Item, so that entry's own Show must have run first; the
        /// prize stays selected until the next call.
        /// </summary>
        public void Show(PrizeItemControl item)
        {
            prize = item.Item;
            NameText.text = prize.Name;
            CostText.text = prize.MoneyCost.ToString();
        }

        private void Exchange()
        {
            if (isRequesting || prize == null)
            {
                return;
            }
            // A local pre-check against the cached balance: with 50 tickets and a cost of 80, the
            // tip is shown and nothing is sent.
            if (HNSingleton<PersonalData>.Instance.UserInfo.Tickets < prize.MoneyCost)
            {
                TextTip.Instance.ShowTip("奖券不足");
                return;
            }
            isRequesting = true;
            TextTip.Instance.ShowTip("正在兑换,请稍后...");
            HNHttpDwon dw = HNHttpDwon.DoPost(HNSingleton<WebConfig>.Instance.GetPrizeUrl(), ExchangeCallback);
            dw.AddPostParam("action", "Exchange");
            dw.AddPostParam("userid", HNSingleton<PersonalData>.Instance.UserInfo.UserID.ToString());
            dw.AddPostParam("prizeid", prize.ID.ToString());
            dw.StartDown();
        }

        private void ExchangeCallback(HNHttpDwon down)
        {
            // A transport error and a body that is not a JSON object both become null here, and
            // both get the same network failure tip.
            Dictionary<string, object> rs = down.HaveError ? null : MiniJSON.HNJson.Deserialize(down.GetResponseText()) as Dictionary<string, object>;
            Loom.DispatchToMainThread(() =>
            {
                isRequesting = false;
                if (rs == null)
                {
                    TextTip.Instance.ShowTip("兑换失败，请检查网络");
                    return;
                }
                // Only rs == 1 changes the local balance; the server's msg is shown whatever the
                // code is.
                if ((long)rs["rs"] == 1)
                {
                    // Example: 300 tickets and a cost of 120 leave 180, and then the ticket label
                    // is redrawn.
                    HNSingleton<PersonalData>.Instance.UserInfo.Tickets -= (int)prize.MoneyCost;
                    exchangeControl.UpdateTicketNum();
                }
                TextTip.Instance.ShowTip((string)rs["msg"]);
            });
        }
    }

    /// <summary>
    /// 兑换记录：向奖品接口查询（action=ExchangeHistory），每条记录一行（奖品名、时间）
    /// </summary>
    public class HistoryExchangePanel : MonoBehaviour
    {
        private Transform Content;
        private GameObject ItemTemplate;

        void Awake()
        {
            Content = transform.FindChild("Viewport/Content");
            ItemTemplate = Content.FindChild("HistoryItem").gameObject;
            // The template stays inactive and serves only as the clone source; ShowHistory skips
            // it when clearing.
            ItemTemplate.SetActive(false);
        }

        public void Show()
        {
            HNHttpDwon dw = HNHttpDwon.DoPost(HNSingleton<WebConfig>.Instance.GetPrizeUrl(), HistoryCallback);
            dw.AddPostParam("action", "ExchangeHistory");
            dw.AddPostParam("userid", HNSingleton<PersonalData>.Instance.UserInfo.UserID.ToString());
            dw.StartDown();
        }

        private void HistoryCallback(HNHttpDwon down)
        {
            Dictionary<string, object> root = down.HaveError ? null : MiniJSON.HNJson.Deserialize(down.GetResponseText()) as Dictionary<string, object>;
            // On an error or an unparsable response, the old rows are left as they were.
            if (root == null)
            {
                return;
            }
            List<object> content = root["content"] as List<object>;
            Loom.DispatchToMainThread(() => ShowHistory(content));
        }

        private void ShowHistory(List<object> content)
        {
            // Destroy takes effect at the end of the frame, so removing children inside this loop
            // does not disturb the iteration.
            foreach (Transform child in Content)
            {
                if (child.gameObject != ItemTemplate)
                {
                    Destroy(child.gameObject);
                }
            }
            foreach (object o in content)
            {
                Dictionary<string, object> record = o as Dictionary<string, object>;
                GameObject item = Instantiate(ItemTemplate);
                // SetParent appends, so rows appear in the order of the content array; the scale
                // reset undoes any scale change from keeping world position on reparenting.
                item.transform.SetParent(Content);
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                item.transform.FindChild("Name").GetComponent<Text>().text = (string)record["Award_Name"];
                item.transform.FindChild("Time").GetComponent<Text>().text = (string)record["AddTime"];
            }
        }
    }
}
