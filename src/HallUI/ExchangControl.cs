/*
 * Runs the prize-exchange window: it fetches the prize list over HTTP, fills a scroll list with
 * one PrizeItemControl per prize, and switches between the prize list, the exchange history and
 * the single-prize exchange panel. Awake resolves every child reference through FindChild before
 * Start sends the query and shows the list tab. The HTTP callback ParsePrizeItem fills PrizeList
 * and hands the tip hiding and list building to Loom.DispatchToMainThread. Each view switch
 * rebinds ReturnButton, so Return either closes the window or goes back to the prize list.
 * OnEnable and OnDisable set and clear HallUIControl.Instance.OnPropWindow while the window is
 * active.
 */
using ClientPlat;
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    public class ExchangControl : MonoBehaviour
    {
        Transform Content;
        Transform PrizeItemPanel;
        ExchangePanel exchangePanel;
        /// <summary>
        /// Parsed prizes; CreatPrizeItem pairs entry i with a list row.
        /// </summary>
        List<PrizeItem> PrizeList = new List<PrizeItem>();
        /// <summary>
        /// UIItem[0] is the hidden PrizeItem template taken from Content in FindChild; rows beyond
        /// the stored ones are cloned from it.
        /// </summary>
        List<PrizeItemControl> UIItem = new List<PrizeItemControl>();
        HistoryExchangePanel HistoryPanel;

        Button ReturnButton;
        Transform TabPanel;
        Button ExchangeButton;
        Button HistoryButton;

        void Awake()
        {
            FindChild();
        }
        Text TicketNumText;
        void Start()
        {
            HNLogger.Log("QueryPrizeList...");
            QueryPrizeList();
            ShowPrizeListWindow();
        }

        void OnEnable()
        {
            HallUIControl.Instance.OnPropWindow = true;
        }

        public void UpdateTicketNum()
        {
            TicketNumText.text = Tools.HNSingleton<ShareData.PersonalData>.Instance.UserInfo.Tickets.ToString();
        }

        /// <summary>
        ///   奖品列表
        /// </summary>
        void QueryPrizeList()
        {
            // The request is skipped only once more than one prize is stored; with zero or one
            // entry a new query is sent.
            if (PrizeList.Count > 1)
                return;

            TextTip.Instance.ShowTip("正在查询奖品列表,请稍后...");
            string url = Tools.HNSingleton<WebConfig>.Instance.GetPrizeUrl();
            Tools.HNHttpDwon dw = Tools.HNHttpDwon.DoPost(url, ParsePrizeItem);
            dw.AddPostParam("action", "PrizeList");
            dw.StartDown();
        }

        void ParsePrizeItem(Tools.HNHttpDwon down)
        {

            string text = down.GetResponseText();
            HNLogger.Log(text, "ExchangControl", "ParsePrizeItem");
            // The casts assume a JSON object whose "content" value is an array; any other shape
            // makes root or content null and the loop throws.
            Dictionary<string, object> root = MiniJSON.HNJson.Deserialize(text) as Dictionary<string, object>;
            List<object> content = root["content"] as List<object>;
            for (int nIndex = 0; nIndex < content.Count; nIndex++)
            {
                var prizeItem = content[nIndex] as Dictionary<string, object>;
                PrizeItem item = new PrizeItem();
                // Each key must be present (the Dictionary indexer throws otherwise), and each
                // numeric value must deserialize as a long for these casts to succeed.
                item.ID = (long)prizeItem["Award_ID"];
                item.Name = (string)prizeItem["Award_Name"];
                item.PicPath = (string)prizeItem["Award_Pic"];
                item.AwardNum = (long)prizeItem["Award_Num"];
                item.MoneyCost = (long)prizeItem["Award_MoneyCost"];
                item.AwardType = (long)prizeItem["Award_Type"];
                PrizeList.Add(item);
            }
            Loom.DispatchToMainThread(TextTip.Instance.StartHide);
            HNLogger.Log(Tools.HNNetToolKit.Instance.Print<PrizeItem>(PrizeList), "ExchangControl", "ParsePrizeItem");
            Loom.DispatchToMainThread(CreatPrizeItem);
        }

        void CreatPrizeItem()
        {
            // Row 0 reuses the template itself; for three prizes, rows 1 and 2 are fresh clones of
            // UIItem[0].
            for (int nIndex = 0; nIndex < PrizeList.Count; nIndex++)
            {
                PrizeItem prizeItem = PrizeList[nIndex];
                PrizeItemControl item = null;

                if (nIndex >= UIItem.Count)
                    item = GameObject.Instantiate(UIItem[0].gameObject).GetComponent<PrizeItemControl>();
                else
                    item = UIItem[nIndex];

                item.gameObject.SetActive(true);
                // SetParent can change the clone's scale, so localScale is reset to one right
                // after.
                item.transform.SetParent(Content);
                item.transform.localScale = Vector3.one;
                // Gives the row a back-reference so a click can call SelectOne on this controller.
                item.Manager = this;
                item.Show(prizeItem);
            }
        }


        void ShowPrizeListWindow()
        {
            ExchangeButton.interactable = false;
            HistoryButton.interactable = true;
            TabPanel.gameObject.SetActive(true);
            PrizeItemPanel.gameObject.SetActive(true);
            exchangePanel.gameObject.SetActive(false);
            HistoryPanel.gameObject.SetActive(false);
            // Listeners are cleared first so Return never runs two handlers left from an earlier
            // view.
            ReturnButton.onClick.RemoveAllListeners();
            ReturnButton.onClick.AddListener(closeWindow);
        }

        void ShowhHistoryPanel()
        {
            ExchangeButton.interactable = true;
            HistoryButton.interactable = false;
            TabPanel.gameObject.SetActive(true);
            PrizeItemPanel.gameObject.SetActive(false);
            HistoryPanel.gameObject.SetActive(true);
            HistoryPanel.Show();
            exchangePanel.gameObject.SetActive(false);
            ReturnButton.onClick.RemoveAllListeners();
            ReturnButton.onClick.AddListener(closeWindow);
        }

        void closeWindow()
        {
            GetComponent<UIOnDisableTween>().PlayDisableTween();
        }
        void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
        }

        void FindChild()
        {
            PrizeItemPanel = transform.FindChild("GoodListScrollView");
            var exchangeTemp = transform.FindChild("ExchangePanel");
            exchangePanel = exchangeTemp.GetComponent<ExchangePanel>();
            exchangePanel.exchangeControl = this;
            // Content must exist before the template lookup below, which searches under it.
            Content = PrizeItemPanel.FindChild("Viewport/Content");
            ReturnButton = transform.FindChild("Top/ReturnButton").GetComponent<Button>();
            HistoryPanel = transform.FindChild("HistoryScrollView").GetComponent<HistoryExchangePanel>();
            Transform tranItem = Content.FindChild("PrizeItem");
            PrizeItemControl prizeControl = tranItem.GetComponent<PrizeItemControl>();
            // The template is hidden; CreatPrizeItem activates each row it fills.
            prizeControl.gameObject.SetActive(false);
            UIItem.Add(prizeControl);

            TabPanel = transform.FindChild("TabPanel");
            ExchangeButton = TabPanel.FindChild("ExchangeButton").GetComponent<Button>();
            ExchangeButton.onClick.AddListener(ShowPrizeListWindow);
            HistoryButton = TabPanel.FindChild("HistoryButton").GetComponent<Button>();
            HistoryButton.onClick.AddListener(ShowhHistoryPanel);
            TicketNumText = transform.FindChild("Top/Ticket/bg/TicketNum").GetComponent<Text>();
            // Needs TicketNumText, which is assigned on the line above.
            UpdateTicketNum();
        }

        /// <summary>
        /// Replaces the tabs and lists with the exchange panel for one prize; Return now goes back
        /// to the prize list instead of closing the window.
        /// </summary>
        public void SelectOne(PrizeItemControl item)
        {
            PrizeItemPanel.gameObject.SetActive(false);
            HistoryPanel.gameObject.SetActive(false);
            TabPanel.gameObject.SetActive(false);
            exchangePanel.gameObject.SetActive(true);
            exchangePanel.Show(item);
            ReturnButton.onClick.RemoveAllListeners();
            ReturnButton.onClick.AddListener(ShowPrizeListWindow);

            TabPanel.gameObject.SetActive(false);
        }
    }
}
