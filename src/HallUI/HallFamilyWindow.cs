/*
 * Shows the family notice list in the hall. Awake sends one HTTP request for the list. The
 * callback parses the JSON into FamilyItem entries, sorts them by ID and creates one
 * FamilyNoticeItemUI per entry on the main thread. OnEnable shows a waiting tip if the response
 * has not arrived; ReturntoNoticePanel hides that tip and resets the panels once the data is in.
 * Clicking an item looks up its ID and shows the content in a message box.
 */
using System.Collections.Generic;
using Tools;
using ClientPlat;
using MiniJSON;
using UnityEngine.UI;
using UnityEngine;
using System.Text;

namespace HallUI
{
    public class HallFamilyWindow : MonoBehaviour
    {
        //当前窗口状态是否处于访问请求
        bool RequestOver = false;
        /// <summary>
        /// True while the waiting tip opened by OnEnable is up, so that ReturntoNoticePanel knows
        /// to hide it.
        /// </summary>
        bool IsWaiting = false;
        List<FamilyItem> FamilyContents = new List<FamilyItem>();

        /// <summary>
        ///     公告条目
        /// </summary>
        GameObject NoticeItemObject;

        Transform NoticePanel;

        GridLayoutGroup ItemParent;

        //公告内容面板
        RectTransform NoticeContentPanel;

        bool _init = false;

        ScrollRect scroll;

        Text NoticeContentText;

        Button ReturnButton;

        void Awake()
        {
            // The item template is loaded before the request is sent, because CreatItems
            // instantiates it when the response arrives.
            NoticeItemObject = ResourceCacheManager.Instance.GetGameObject("FamilyNoticeItem", "hall/others");
            FindChild();
            // Sent from Awake only, so the list is requested once per component lifetime, not on
            // each opening.
            RequestNotice();
        }

        void OnEnable()
        {
            HallUIControl.Instance.OnPropWindow = true;
            // The first OnEnable follows Awake immediately, so the response is normally still
            // pending and the tip is shown.
            if (!RequestOver)
            {
                TextTip.Instance.ShowTip("正在请求中...请稍后..", true, false, 3);
                IsWaiting = true;
            }
            else
            {
                ReturntoNoticePanel();
            }
        }

        public void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
        }

        void FindChild()
        {
            if (_init)
                return;

            NoticePanel = transform.FindChild("noticePanel");

            if (NoticePanel == null)
            {
                Debug.LogError("[HallFamilyWindow][FindChild] no find transform child:noticePanel");
                // Returns without setting _init, so every later lookup in this method is skipped.
                return;
            }

            ItemParent = NoticePanel.FindChild("Viewport/ItemParent").GetComponent<GridLayoutGroup>();

            NoticeContentPanel = NoticePanel.FindChild("NoticeContent").GetComponent<Image>().rectTransform;

            NoticeContentText = NoticeContentPanel.FindChild("content").GetComponent<Text>();

            ReturnButton = NoticeContentPanel.FindChild("ReturnButton").GetComponent<Button>();

            ReturnButton.onClick.AddListener(ReturntoNoticePanel);

            ReturnButton.gameObject.SetActive(false);

            scroll = NoticePanel.GetComponent<ScrollRect>();

            _init = true;
        }

        void OnClickActive(GameObject go)
        {
            HallUIControl.Instance.OpenHomeWeb();
        }

        /// <summary>
        ///     生成条目
        /// </summary>
        public void CreatItems()
        {
            // Also hides the waiting tip if it is still up.
            TextTip.Instance.StartHide();
            //生成条目
            for (int i = 0; i < FamilyContents.Count; i++)
            {
                var item = FamilyContents[i];
                GameObject go = GameObject.Instantiate(NoticeItemObject);
                go.transform.SetParent(ItemParent.transform);
                UtilsTool.ResetTransform(go.transform);
                FamilyNoticeItemUI itemUI = go.AddComponent<FamilyNoticeItemUI>();
                // SetContent comes before the click callback is set; this is harmless because
                // clicks can only happen later.
                itemUI.SetContent(item);
                itemUI.SetShowItemEvent(ShowItem);
            }
        }

        /// <summary>
        ///     返回公告列表
        /// </summary>
        void ReturntoNoticePanel()
        {
            if (IsWaiting)
            {
                TextTip.Instance.StartHide();
                IsWaiting = false;
            }
            ReturnButton.gameObject.SetActive(false);
            NoticeContentPanel.gameObject.SetActive(false);
            ItemParent.gameObject.SetActive(true);
            // Points the scroll view back at the item grid.
            scroll.content = ItemParent.transform as RectTransform;
        }

        /// <summary>
        ///     显示公告内容
        /// </summary>
        void ShowNoticeContent(string msg)
        {
            NoticeContentText.text = msg;
        }

        /// <summary>
        ///     显示公告内容
        /// </summary>
        /// <param name="NoticeId"></param>
        public void ShowItem(long NoticeId)
        {
            // Looks the item up by ID in the parsed list, and the first match wins. Its Content
            // goes into a message box, not into NoticeContentText.
            var _item = FamilyContents.Find(i => i.ID == NoticeId);

            if (_item == null)
            {
                Debug.LogError("no find SysNoticeItem  id:" + NoticeId);
                return;
            }

            var content = _item.Content;

            UIShowBox.Instance.ShowBoxMsg(content);
        }

        /// <summary>
        ///     访问公告
        /// </summary>
        void RequestNotice()
        {
            var baseURL = WebConfig.Instance.getNoticeUrl();
            var str = new StringBuilder(baseURL);
            // The parameter is appended directly, with no separator added, onto whatever
            // getNoticeUrl returns.
            str.Append("Type=GetFamilyList");
            var NoticeURL = str.ToString();

            HNLogger.Log("正在请求公告:" + NoticeURL);
            RequestOver = false;
            HNHttpDwon.DoGet(NoticeURL, RequestNoticeCallback).StartDown();
        }

        void RequestNoticeCallback(HNHttpDwon down)
        {
            if (down.HaveError)
            {
                //出错时不再请求
                return;
            }

            var NoticeJson = down.GetResponseText();
            PaserNoticeJson(NoticeJson);
        }


        /// <summary>
        ///     解析公告Json
        /// </summary>
        /// <param name="noticeJson"></param>
        void PaserNoticeJson(string noticeJson)
        {
            HNLogger.Log(noticeJson);
            // An empty response leaves RequestOver false and creates no items.
            if (!string.IsNullOrEmpty(noticeJson))
            {
                Dictionary<string, object> dict = HNJson.Deserialize(noticeJson) as Dictionary<string, object>;
                // Expects a "list" array whose entries have string fields "ID", "Title", "CONTENT"
                // and "ImgAddress". The ID must be a numeric string because of int.Parse.
                var listObject = dict["list"] as List<object>;
                for (int i = 0; i < listObject.Count; i++)
                {
                    var item = listObject[i] as Dictionary<string, object>;
                    FamilyItem SysNoticeItem = new FamilyItem();
                    SysNoticeItem.ID = int.Parse((string)item["ID"]);
                    SysNoticeItem.Title = (string)item["Title"];
                    SysNoticeItem.Content = (string)item["CONTENT"];
                    SysNoticeItem.ImaAddress = (string)item["ImgAddress"];
                    FamilyContents.Add(SysNoticeItem);
                }
                SortNotice();
                // The flag is set before creation is queued. CreatItems goes through Loom to the
                // main thread because this callback may not run there.
                RequestOver = true;
                Loom.DispatchToMainThread(CreatItems);
            }
        }

        void SortNotice()
        {
            // Sorts by ascending ID; IDs 5, 2, 9 become 2, 5, 9.
            FamilyContents.Sort((item1, item2) =>
            {
                if (item1.ID > item2.ID)
                {
                    return 1;
                }
                if (item1.ID == item2.ID)
                {
                    return 0;
                }
                if (item1.ID < item2.ID)
                {
                    return -1;
                }
                return -1;
            });
        }
    }
}
