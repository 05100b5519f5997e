/*
 * Shows a pop-up with game records. While the window is enabled it listens for record-result
 * events, turns each result into a single row under the scroll view's Content, and scales its
 * background in and out with DOTween. Awake finds the child objects and wires the buttons before
 * OnEnable runs, because OnEnable already tweens bg. Enabling registers the listener and raises
 * HallUIControl's OnPropWindow flag. Disabling clears the flag and unregisters the listener, so a
 * hidden window ignores results. Closing plays a 0.5 s shrink and only then deactivates the
 * object, which in turn triggers OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tools;
using System.Collections.Generic;
using HallUI;
using ClientPlat;
using HNPlugin;
using EventHandleModel;

namespace ClientPlat
{
    public class HallRecordWindow : MonoBehaviour
    {
        /// <summary>
        /// 战绩记录项
        /// </summary>
        private List<RecordItemUI> recordList = new List<RecordItemUI>();

        private Button returnBtn;
        private Button sureBtn;
        private Button shareBtn;

        private Transform bg;
        private Transform content;
        private Transform recordItem;

        /// <summary>
        /// AllName gets exactly four names per result and AllScore gets one entry per score. Both
        /// lists are public, and each RecordItemUI receives this window through DetailData.
        /// </summary>
        public List<int> AllScore;
        public List<string> AllName;

        private void Awake()
        {
            FindChild();
            recordItem = Resources.Load<GameObject>("UI/RecordItem").transform;    
        }

        private void OnEnable()
        {
            AddEventListener();
            bg.DOScale(Vector3.one, 0.5f);
            // OnDisable resets this flag, so any deactivation of the window clears it again.
            HallUIControl.Instance.OnPropWindow = true;
        }

        /// <summary>
        /// 添加监听
        /// </summary>
        void AddEventListener()
        {
            EventCenter.Instance.AddEventListener(HallEvent.HNHallEventID.Hall_RecordResult_Event, HandlerRecord);
        }

        /// <summary>
        /// 卸载监听
        /// </summary>
        void RemoveEventListener()
        {
            // Unregistering is skipped when the event center instance is null, so OnDisable never
            // dereferences it.
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.RemoveEventListener(HallEvent.HNHallEventID.Hall_RecordResult_Event, HandlerRecord);
            }
        }

        private void HandlerRecord(EventHandleModel.IEvent evt)
        {
            // Casts the generic event to the record event and forwards its result payload
            // unchanged.
            HallEvent.HNRecordEvent tempEvt = evt as HallEvent.HNRecordEvent;
            ShowRecord(tempEvt.result);
        }

        private void FindChild()
        {
            AllName = new List<string>();
            AllScore = new List<int>();

            bg = transform.FindChild("bg");
            // Record rows are parented under this scroll-view Content object.
            content = transform.Find("bg/recordListPanel/Scroll View/Viewport/Content");

            returnBtn = bg.FindChild("returnBtn").GetComponent<Button>();
            returnBtn.onClick.AddListener(CloseWnd);

            sureBtn = bg.FindChild("sureBtn").GetComponent<Button>();
            sureBtn.onClick.AddListener(CloseWnd);
            shareBtn = bg.FindChild("ShareBtn").GetComponent<Button>();
            shareBtn.onClick.AddListener(ShareRecord);
        }

        void ShareRecord()
        {


            // Sharing does nothing in the editor and in Windows builds; only other platforms reach
            // the social share call.
            if (UtilsTool.isEditor || UtilsTool.isWindow)
            {
                return;
            }

            string content = string.Format("陪我一起玩天天娱乐吧，再不玩你就out了");
            string url = FeatureConfig.Instance.ShareUrl;
            HNSocialManager.Instance.OpenShare(content, url);
        }

        private void CloseWnd()
        {
            // Hide runs only after the 0.5 s shrink completes, so deactivation, and with it
            // OnDisable, waits for the animation.
            bg.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);
        }

        /// <summary>
        /// 战绩列表展示
        /// </summary>
        /// <param name="result"></param>
        public void ShowRecord(MSG_GP_S_GetRecordSheetResult result)
        {

            AllName.Clear();
            AllScore.Clear();
            // The nickname buffer holds four 50-sbyte slots back to back, and slot i starts at i *
            // 50. For example, the third name (i = 2) is copied from offsets 100 to 149.
            for (int i = 0; i < 4; i++)
            {
                sbyte[] tname = new sbyte[50];//昵称

                System.Array.Copy(result.szNickName, i * 50, tname, 0, 50);
                string strName = HNNetToolKit.Instance.SbyteArrayToString(tname);
                // Names and scores are cleared before each result, so index 0 always comes from
                // the latest result received.
                AllName.Add(strName);

            }
            // Scores are copied once per element of iScore, so their count follows the array
            // length rather than the fixed four names.
            for (int i = 0; i < result.iScore.Length; i++)
            {
                AllScore.Add(result.iScore[i]);
            }

            //房间ID
            int nameID = result.iNameID;
            //房间密码
            string passWord = HNNetToolKit.Instance.SbyteArrayToString(result.szDeskPassWord);

            //输赢分数
            int[] wresult = result.iScore;

            //游戏时间对比
            DateTime gameTime = DateTime.FromFileTimeUtc(result.i64PlayTime);
            // i64PlayTime is read as a Windows file time (100-nanosecond ticks since 1601 UTC),
            // and ToString formats it with the current culture.
            string playTime = gameTime.ToString();

            // Only the first name and the first score go into the row, together with the desk
            // password, which is passed as the deskNo argument.
            CreatRecordItem(AllName[0], passWord, AllScore[0], nameID, playTime);
        }

        /// <summary>
        /// 创建战绩奖
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="deskNo">房间号</param>
        /// <param name="score">玩家分数</param>
        /// <param name="nameID">房间ID</param>
        /// <param name="playTime">游玩时间</param>
        private void CreatRecordItem(string name, string deskNo, int score, int nameID, string playTime)
        {
            // Only one item is ever built. Later calls re-activate the existing items and pass the
            // new values to them.
            if (recordList.Count == 0)
            {
                // Instantiates the RecordItem prefab under Content and resets its transform. The
                // RecordItemUI component is added at runtime and given this window as DetailData
                // before InitInfo fills it.
                GameObject tempGo = Resources.Load<GameObject>("UI/RecordItem");
                GameObject tempObj = GameObject.Instantiate(tempGo);
                tempObj.transform.SetParent(content);
                UtilsTool.ResetTransform(tempObj.transform);
                RecordItemUI tempUI = tempObj.gameObject.AddComponent<RecordItemUI>();
                tempUI.DetailData = this;
                tempUI.InitInfo(name, score, deskNo, nameID, playTime);
                recordList.Add(tempUI);
            }
            else
            {
                foreach (var item in recordList)
                {
                    // Rows are reactivated in case they were hidden, and each existing row is
                    // overwritten with the same new values.
                    item.gameObject.SetActive(true);
                    item.InitInfo(name, score, deskNo, nameID, playTime);
                }
            }
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
            RemoveEventListener();
        }
    }
}
