/*
 * Ranking window. Each enable shows a waiting tip, asks the socket for the rank list, scales the
 * background in and flags HallUIControl that a prop window is open. The RankInfo_Event reply fills
 * rows, reusing the template row found in the scroll content and cloning it for higher rank ids,
 * and also fills the player's own row, falling back to "20+" with carried plus bank money. Closing
 * scales the background to zero and then deactivates the object, which clears the flag.
 */
using System.Collections.Generic;
using ClientPlat;
using DG.Tweening;
using HallEvent;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using System;
using EventHandleModel;


namespace HallUI
{
    /// <summary>
    /// 排行榜界面
    /// </summary>
    public class RankControl : MonoBehaviour
    {

        #region 成员和变量

        //返回按钮
        private Button ReturnButton;

        //我的排行
        private Transform MyRankItem;

        //排行榜
        private List<RankItem> ItemObjects = new List<RankItem>();

        //滚动框的子节点
        private Transform Content;

        //内容
        private RectTransform bg;

        #endregion

        #region Mono实现

        //初始化
        private void Awake()
        {
            FindChild();
            // Registered once in Awake, so the listener stays in place across enable and disable
            // cycles of the window.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.RankInfo_Event, HandlerRankInfoEvent);
        }

        //执行
        public void OnEnable()
        {
            StartRequest();
            // Scales back up from the zero scale left by QuitRankWindow, over 0.5 seconds.
            bg.DOScale(Vector3.one, 0.5f);
            HallUIControl.Instance.OnPropWindow = true;
        }
        public void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
        }

        #endregion



        #region 窗体控制

        //查找控件
        private void FindChild()
        {
            bg = transform.FindChild("bg").GetComponent<RectTransform>();
            ReturnButton = bg.FindChild("ReturnButton").GetComponent<Button>();
            MyRankItem = bg.FindChild("MyRankItem");
            Content = bg.FindChild("RankPanel/ScrollView/Viewport/Content");
            // The row already placed in the scroll content becomes ItemObjects[0]: the slot for
            // rank id 0 and the template that later rows are cloned from.
            RankItem RankObject = Content.FindChild("RankItem").GetComponent<RankItem>();
            ItemObjects.Add(RankObject);
            ReturnButton.onClick.AddListener(QuitRankWindow);
        }

        //开始请求
        private void StartRequest()
        {
            TextTip.Instance.ShowTip("正在请求排行榜信息，请稍后...", true, true, 3f, false);
            // The waiting tip is hidden by StartHide in HandlerRankInfoEvent once the reply
            // arrives.
            PlatFormSocket.Instance.RequestRankListInfo();
        }

        //请求排行回应
        private void HandlerRankInfoEvent(IEvent evt)
        {
            TextTip.Instance.StartHide();
            HallEvent.HNRankInfoEvent e = evt as HallEvent.HNRankInfoEvent;
            if (!e.IsSuccess)
            {
                TextTip.Instance.ShowTip("请求排行榜失败！", 3f);
                return;
            }
            CreatRankItem(e.RankItems);
        }

        //生成排行榜
        private void CreatRankItem(List<RankItemInfo> ItemsInfo)
        {
            bool haveMyRank = false;
            string NickName = HNSingleton<PersonalData>.Instance.UserInfo.NickName;
            for (int i = 0; i < ItemsInfo.Count; i++)
            {
                RankItemInfo RankInfo = ItemsInfo[i];
                CreatRankItemObject(RankInfo);
                // The player's row is matched by nickname, not by user id; rank ids are
                // zero-based, so RankId 0 is shown as 1.
                if (RankInfo.NickName.Equals(NickName))
                {
                    showMyRank(RankInfo.NickName, RankInfo.GoldNum.ToString(), (RankInfo.RankId + 1).ToString());
                    haveMyRank = true;
                }
            }
            if (!haveMyRank)
            {
                // When the player is not in the list, the row shows "20+" and Money plus
                // BankMoney, e.g. 1200 carried and 800 banked shows 2000.
                string rank = "20+";
                long gold = HNSingleton<PersonalData>.Instance.UserInfo.Money + HNSingleton<PersonalData>.Instance.UserInfo.BankMoney;
                showMyRank(NickName, gold.ToString(), rank);

            }
        }

        //设置排行信息
        private void showMyRank(string nickName, string gold, string rank)
        {
            MyRankItem.transform.FindChild("NickName").GetComponent<Text>().text = nickName;
            MyRankItem.transform.FindChild("GoldNum").GetComponent<Text>().text = gold;
            MyRankItem.transform.FindChild("RankId").GetComponent<Text>().text = rank;
            MyRankItem.transform.FindChild("Icon").GetComponent<Image>().sprite = PersonInfoWindow.Instance.GetIconSprite();
        }

        //生成排行榜物体
        private void CreatRankItemObject(RankItemInfo info)
        {
            int id = info.RankId;
            RankItem RankObject = null;
            // A slot is reused when the rank id indexes an existing row, otherwise ItemObjects[0]
            // is cloned and appended. Example: with one slot, RankId 0 reuses it and RankId 1
            // clones it, leaving two.
            if (id < ItemObjects.Count)
            {
                RankObject = ItemObjects[id];
            }
            else
            {
                GameObject AddObject = GameObject.Instantiate(ItemObjects[0].gameObject) as GameObject;
                RankObject = AddObject.GetComponent<RankItem>();
                ItemObjects.Add(RankObject);
            }
            RankObject.gameObject.SetActive(true);
            // Parented and reset on every call so that clones, which start outside the list, land
            // inside the scroll content.
            RankObject.transform.SetParent(Content);
            UtilsTool.ResetTransform(RankObject.transform);
            RankObject.Show(info.NickName, info.GoldNum, info.RankId + 1);
        }

        //更新金币
        public void UpdateMoney()
        {

        }
        //关闭排行榜窗口
        private void QuitRankWindow()
        {
            // Hide runs from OnComplete, so the shrink tween finishes before deactivation triggers
            // OnDisable.
            bg.DOScale(Vector3.zero, 0.5f)
                .OnComplete(Hide);
        }
        private void Hide()
        {
            gameObject.SetActive(false);
        }
        #endregion
    }
}
