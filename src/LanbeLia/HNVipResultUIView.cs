/*
 * Shows the end-of-session summary board. When the registered calculate-board event arrives with a
 * list of per-seat records, it reveals the result frame, fills one cloned row per record and shows
 * the room number. Awake caches the frame, its OK and Cancle buttons, the room number text and a
 * Demo row template. It wires OK to sharing and Cancle to returning to the hall.
 */
using UnityEngine;
using System.Collections.Generic;
using LanbeLia;
using UnityEngine.UI;
namespace LanbeLia
{
    public class HNVipResultUIView : HNView
    {
        public override string Name
        {
            get
            {
                return "V_VipResultView";
            }
        }

        private Transform tfVipResultFrame;

        private Button btnOk;

        private Text textFangJianHao;

        private Transform tfDemo;
        void Awake()
        {
            Transform tf = null;
            // Every lookup below is relative to VipResultFrame, and a missing child or component
            // is logged.
            tfVipResultFrame = transform.Find("VipResultFrame");
            if (tfVipResultFrame == null)
            {
                Debug.LogError("No Such Object");
            }
            tf = tfVipResultFrame.Find("OK");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            btnOk = tf.GetComponent<Button>();
            if (btnOk == null)
            {
                Debug.LogError("No Such Component");
            }
            btnOk.onClick.AddListener(OnClick);

            tf = tfVipResultFrame.Find("Cancle");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            btnCancle = tf.GetComponent<Button>();
            if (btnCancle == null)
            {
                Debug.LogError("No Such Component");
            }
            btnCancle.onClick.AddListener(OnCancle);


            tf = tfVipResultFrame.Find("FangJianNum");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            textFangJianHao = tf.GetComponent<Text>();
            if (textFangJianHao == null)
            {
                Debug.LogError("No Such Compontent");
            }


            tfDemo = tfVipResultFrame.Find("ContentList/Demo");
            if (tfDemo == null)
            {
                Debug.LogError("No Such Object");
            }
        }
        public override void RegisterEvents()
        {
            // Subscribes this view to the one event that Execute handles.
            AttationEvents.Add("R_CalculateBoard_VipResultView");
        }

        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_CalculateBoard_VipResultView":
                    // The payload must be a List<object> of CalculateBoard records, or the casts
                    // throw.
                    List<object> dataList = (List<object>)data;
                    ShowUI();
                    InitVipResultItem(dataList);
                    textFangJianHao.text = HNGameLogicTable.Instance.passWord.ToString();
                    break;
                default:
                    break;
            }
        }
        private Button btnCancle;

        void ShowUI()
        {
            tfVipResultFrame.gameObject.SetActive(true);
        }

        void HideUI()
        {
            tfVipResultFrame.gameObject.SetActive(false);
        }

        void InitVipResultItem(List<object> data)
        {
            // Entry i is treated as logical seat i for both nickname and gender, so the list order
            // must match the seat order.
            for (int i = 0; i < data.Count; i++)
            {
                CalculateBoard cBoard = (CalculateBoard)data[i];

                // Each row is a clone of the Demo template.
                GameObject go = UnityEngine.Object.Instantiate(tfDemo.gameObject) as GameObject;
                // A nonzero bWinner shows the winner marker.
                go.transform.Find("IsDaYingJia").gameObject.SetActive(cBoard.bWinner == 0 ? false : true);
                go.transform.Find("Name").GetComponent<Text>().text = HNGameLogicTable.Instance.GetNickNamebyLogicSeat(i);

                Sprite headSp = null;
                // Gender value 1 picks the "boy" head sprite, and any other value picks "girl".
                if (HNSingletonMono<HNGame>.GetInstance.m_byXingBie[i] == 1)
                {
                    headSp = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite("boy");
                }
                else
                {
                    headSp = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite("girl");
                }
                go.transform.Find("Head").GetComponent<Image>().sprite = headSp;

                go.transform.Find("ZhuaDanNum").GetComponent<Text>().text = cBoard.iBombCount.ToString();
                go.transform.Find("ZuiGaoLianShenNum").GetComponent<Text>().text = cBoard.iMaxContinueCount.ToString();
                go.transform.Find("ZuiGaoYinDianNum").GetComponent<Text>().text = cBoard.iMaxWinMoney.ToString();
                go.transform.Find("ShenJuNum").GetComponent<Text>().text = cBoard.iWinCount.ToString();
                go.transform.Find("ZongFenNum").GetComponent<Text>().text = cBoard.i64WinMoney.ToString();
                // The clone is placed beside the template. Its scale is then reset, because
                // setting Transform.parent keeps the world scale. The clone is activated in case
                // the Demo template is inactive.
                go.transform.parent = tfDemo.parent;

                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }
        }

        void OnClick()
        {
            HallUI.HallUIControl.Instance.Share();
        }

        void OnCancle()
        {
            HNSingletonMono<HNGame>.GetInstance.SurReturnHall();

        }

    }
}
