/*
 * Runs the match sign-up screen for HallUIControl's current room. On enable it reads that room and
 * decides whether it is a timing contest and whether the user has already signed up. It then fills
 * the award, fee and record fields from values in HNDataSave, which EnterRoomButton writes on
 * match init, and for timing contests starts a countdown that ticks every half second. The join
 * button sends a join or cancel request through RoomSocket and stays disabled until the
 * join-result event comes back. Other room events update the sign-up count, launch the game once
 * the user is seated, or send the user to the game or room list.
 */
using UnityEngine;
using UnityEngine.UI;
using ShareData;
using ClientPlat;
using EventHandleModel;
using System;
using Tools;

namespace HallUI
{
    /// <summary>
    /// 比赛界面
    /// </summary>
    public class HNMatchRoom : MonoBehaviour
    {
        private Text FirstAwardText;
        private Text SecondAwardText;
        private Text ThirdAwardText;
        private Text EntryFeeText;
        private Text WinCountText;
        private Text BestRankText;
        private Text JoinCountText;
        private Text AppliedCountText;
        private Text NeedCountText;
        private Text BeginTimeText;
        private Text CountDownText;
        private Button JoinButton;
        private Text ButtonText;

        /// <summary>
        /// The first three award labels in rank order, indexed by ShowAwardText.
        /// </summary>
        private Text[] AwardText;

        /// <summary>
        /// Re-read from HallUIControl.CurrunRoom on every enable.
        /// </summary>
        private IRoomInfo roomInfo = null;
        private bool IsTimingMatch;//是否为定时赛
        /// <summary>
        /// Decides the button text and whether a click sends join or cancel.
        /// </summary>
        private bool IsJoined;//是否已经报名
        /// <summary>
        /// Set from the sign-up broadcast; together with IsJoined it decides whether a change-room
        /// event forces the user out.
        /// </summary>
        private bool IsBegin;//是否已开赛
        /// <summary>
        /// Set through ShowInfo and used for the start-time label, the countdown and the stored
        /// sign-up value.
        /// </summary>
        private DateTime BeginTime;//开赛时间
        private double CountDownTimes;//倒计时

        static CallBack pb = null;

        void Awake()
        {
            // Caches every child reference before OnEnable uses them.
            FindChild();           
        }

        private void FindChild()
        {
            //近期战况界面
            Transform awardTf = transform.FindChild("Info/AwardPanel/Award");
            FirstAwardText = awardTf.FindChild("First/Text").GetComponent<Text>();
            SecondAwardText = awardTf.FindChild("Second/Text").GetComponent<Text>();
            ThirdAwardText = awardTf.FindChild("Third/Text").GetComponent<Text>();
            EntryFeeText = awardTf.FindChild("Tax/Text").GetComponent<Text>();

            //比赛情况界面
            Transform matchTf = transform.FindChild("Info/MatchPanel/Match");
            WinCountText = matchTf.FindChild("WinCount/Text").GetComponent<Text>();
            BestRankText = matchTf.FindChild("BestRank/Text").GetComponent<Text>();
            JoinCountText = matchTf.FindChild("JoinCount/Text").GetComponent<Text>();

            //报名界面
            AppliedCountText = transform.FindChild("JoinPanel/TipPanel/oneLine").GetComponent<Text>();
            NeedCountText = transform.FindChild("JoinPanel/TipPanel/twoLine").GetComponent<Text>();
            BeginTimeText = transform.FindChild("JoinPanel/TipPanel/ThreeLine").GetComponent<Text>();
            CountDownText = transform.FindChild("JoinPanel/TipPanel/ForeLine").GetComponent<Text>();
            JoinButton = transform.FindChild("JoinPanel/JoinButton").GetComponent<Button>();
            // Added once in Awake, so enabling the screen again does not stack listeners.
            JoinButton.onClick.AddListener(JoinMatch);
            ButtonText = JoinButton.transform.FindChild("Text").GetComponent<Text>();

            AwardText = new Text[3] { FirstAwardText, SecondAwardText, ThirdAwardText };
        }

        void OnEnable()
        {
           // roomInfo and IsTimingMatch must be set before CheckJoined and Init, which read them.
           roomInfo = HallUIControl.Instance.CurrunRoom;
           IsTimingMatch = HNRoomRuleUtis.IsTimingContest(roomInfo.RoomRule);

           CheckJoined();
           Init();
           AddListener();

        }

        public void OnDisable()
        {
            RemoveListener();
        }

        private void Init()
        {
            //报名按钮文字显示
            ShowButtonText();
            //奖项设置
            ShowAwardText();

            // These keys are written by EnterRoomButton's match-init handler.
            EntryFeeText.text = HNDataSave.Instance.GetInt("iEntryFee").ToString();
            WinCountText.text = HNDataSave.Instance.GetInt("iChampionCount").ToString();
            BestRankText.text = HNDataSave.Instance.GetInt("iBestRank").ToString();
            JoinCountText.text = HNDataSave.Instance.GetInt("iJoinCount").ToString();
            // iConstestNum is used as the number of players already signed up.
            int PeopleNum = HNDataSave.Instance.GetInt("iConstestNum");
            ShowFullMatchTip(PeopleNum);

            //开始时间以及倒计时
            ShowBeginTimeText();
            ShowCountDownText();
        }

        //显示参赛按钮文字
        private void ShowButtonText()
        {
            // Shows the withdraw label when joined and the join label otherwise.
            if (IsJoined)
            {
                ButtonText.text = "退赛";
            }
            else
            {
                ButtonText.text = "参赛";
            }
        }

        //奖项设置
        private void ShowAwardText()
        {
            // Each of the three ranks pairs the amount and the type at the same index. A missing
            // or short array gives 0, type 0 means coins and any other type means tickets. For
            // example, awards [100,50] with types [0,1] show "100金币", "50奖券" and "0金币".
            int[] awardStr = HNDataSave.Instance.GetIntArray("iRankAward");
            int[] awardTypeStr = HNDataSave.Instance.GetIntArray("iAwardType");

            for (int i = 0; i < 3; i++)
            {
                int num = 0;
                int Type = 0; 
                if (awardStr != null && awardStr.Length > i)
                {
                    num = awardStr[i];
                }
                if (awardTypeStr != null && awardTypeStr.Length > i)
                {
                    Type = awardTypeStr[i];
                }
                string str = null;
                if (Type == 0)
                {
                    str = num + "金币";
                }
                else
                {
                    str = num + "奖券";
                }
                AwardText[i].text = str;
            }
        }

        //显示开始时间
        private void ShowBeginTimeText()
        {
            if (IsTimingMatch)
            {
                // The start time is shown only for timing contests.
                BeginTimeText.text = string.Format("比赛开始时间:{0}", BeginTime.ToString("yyyy-MM-dd HH:mm:ss"));
                BeginTimeText.gameObject.SetActive(true);
            }
            else
            {
                BeginTimeText.gameObject.SetActive(false);
            }
        }

        //显示参赛时间提示
        private void ShowFullMatchTip(int PeopleNum)
        {
            AppliedCountText.text = string.Format("已有{0}名玩家报名,", PeopleNum);

            if (!IsTimingMatch)
            {
                // Players still needed are MatchBeginPeopleCount minus those signed up; for
                // example, 8 needed with 5 joined shows 3.
                int LessPeople = (int)roomInfo.MatchBeginPeopleCount - PeopleNum;
                NeedCountText.text = string.Format("还需{0}名玩家报名,比赛即可开始.", LessPeople);
                NeedCountText.gameObject.SetActive(true);
            }
            else
            {
                NeedCountText.gameObject.SetActive(false);                               
            }
        }

        //显示开始倒计时
        private void ShowCountDownText()
        {
            if (IsTimingMatch)
            {
                CountDownText.gameObject.SetActive(true);
                // CountDown first runs after 0.1 s and then every 0.5 s.
                InvokeRepeating("CountDown", 0.1f, 0.5f);
            }
            else
            {
                CountDownText.gameObject.SetActive(false);
            }
        }

        //倒计时方法
        private void CountDown()
        {
            // Once the start has passed, each tick shows the started tip instead of updating the
            // countdown.
            if (BeginTime <= DateTime.Now)
            {
                TextTip.Instance.ShowTip("定时赛已经开始,等待配桌...",false,true);
            }
            else
            {
                TimeSpan ts = BeginTime - DateTime.Now;
                // Only hours, minutes and seconds are shown, so 1 day 2 h 3 min 4 s displays as
                // 02:03:04.
                CountDownText.text = string.Format("倒计时:     {0}:{1}:{2}", ts.Hours.ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
            }
        }

        //参赛/退赛
        private void JoinMatch()
        {
            // Sends cancel when joined and join otherwise; the button stays disabled until
            // HandlerJoinMatchEvent turns it back on.
            if (IsJoined)
            {
                RoomSocket.Instance.RequestCancleMatch();
            }
            else
            {
                RoomSocket.Instance.RequestJoinMatch();
            }
            JoinButton.interactable = false;
        }

        //判断是否已经报名
        private void CheckJoined()
        {
            int UserId = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
            uint NameId = roomInfo.NameID;
            uint RoomID = roomInfo.RoomID;
            // The key joins user id, room NameID and RoomID, for example "1001_20_3"; its stored
            // value is the start time.
            string str = string.Format("{0}_{1}_{2}", UserId, NameId, RoomID);
            string BeginTimeStr = HNDataSave.Instance.GetString(str);
            IsJoined = false;

            // The user counts as joined only if the stored time parses to the current BeginTime.
            // An empty value or a different start means not joined.
            if (!string.IsNullOrEmpty(BeginTimeStr))
            {
                DateTime dt = DateTime.Parse(BeginTimeStr);
                if (dt == BeginTime)
                {
                    IsJoined = true;
                }
            }
        }

        //设置定时赛开始时间
        public void ShowInfo(DateTime BeginTime)
        {
            // Init and CheckJoined use whatever value is held here when OnEnable runs.
            this.BeginTime = BeginTime;           
        }

        private void AddListener()
        {
            // Subscriptions last from OnEnable until OnDisable.
            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_JoinMatch_Event, HandlerJoinMatchEvent);

            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_MatchInfoBroadcast_Event, HandlerMatchInfoBroadcastEvent);

            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_User_QueueSit_Event, HandlerUserQueueSitEvent);

            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_MatchOver_Event, HandlerRoomMatchOverEvent);
            
            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_MatchChangeRoom_Event, HandlerChangeRoomEvent);
        }

        private void RemoveListener()
        {
            // Removal is skipped when no EventCenter instance exists.
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_JoinMatch_Event, HandlerJoinMatchEvent);

                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_MatchInfoBroadcast_Event, HandlerMatchInfoBroadcastEvent);
                HNBehaviourSingleton<EventCenter>.Instance
                   .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_User_QueueSit_Event, HandlerUserQueueSitEvent);
                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_MatchOver_Event, HandlerRoomMatchOverEvent);
                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_MatchChangeRoom_Event, HandlerChangeRoomEvent);
               
            }
        }

        //排队事件处理
        private void HandlerUserQueueSitEvent(IEvent evt)
        {
            
            HallEvent.HNRoomUserQueueSitEvent d = evt as HallEvent.HNRoomUserQueueSitEvent;
            //自己
            if (d.FindSelf)
            {
                HNLogger.Log("排队坐下,启动游戏", "HNMatchRoom", "HandlerUserQueueSitEvent");

                UIQuitGameControl.Instance.LaunchGame();
            }
        }
       
        //处理参赛事件
        private void HandlerJoinMatchEvent(IEvent evt)
        {
            HallEvent.HNRoomJoinMatchEvent d = evt as HallEvent.HNRoomJoinMatchEvent;

            string str = string.Empty;
            int UserId = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
            uint NameId = roomInfo.NameID;
            uint RoomID = roomInfo.RoomID;
            string findStr = string.Format("{0}_{1}_{2}", UserId, NameId, RoomID);
            // Codes 1 and 3 mark the user as joined and 2 as not joined, while 4 to 8 leave
            // IsJoined unchanged. An unknown code shows no tip but still turns the button back on.
            switch (d.res.iApplyResult)
            {
                case 1://报名成功
                    if (IsTimingMatch)//是否为定时赛
                    {
                        // For timing contests, saves the start time under the key so that
                        // CheckJoined recognises the sign-up when the screen is entered again.
                        string beginTimeStr = BeginTime.ToString();
                        HNDataSave.Instance.SetString(findStr, beginTimeStr);
                        str = string.Format("报名成功,比赛开始时间为 {0}", BeginTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    else
                    {
                        str = "报名成功,等待比赛开始";
                    }
                    IsJoined = true;
                    break;
                case 2://退赛成功
                    if (IsTimingMatch)
                    {
                        // An empty value makes CheckJoined treat the user as not joined.
                        HNDataSave.Instance.SetString(findStr, string.Empty);
                    }
                    str = "退赛成功.";
                    IsJoined = false;
                    break;
                case 3://已经报名
                    str = "已经报名,无需再次报名";
                    IsJoined = true;
                    break;
                case 4://比赛已经开始
                    str = "比赛已经开始,无法报名";
                    break;
                case 5://未报名无法退赛
                    str = "未报名,退赛失败";
                    break;
                case 6://比赛已经开始无法退赛
                    str = "比赛已经开始,无法退赛.";
                    break;
                case 7:
                    str = "达到最大报名人数,无法报名.";
                    break;
                case 8:
                    str = "金币不足,无法报名";
                    break;
            }

            if (!string.IsNullOrEmpty(str))
            {
                TextTip.Instance.ShowTip(str, false, true);
            }

            // Runs for every result code, so the button always comes back with up-to-date text.
            JoinButton.interactable = true;
            ShowButtonText();           
        }

        //处理报名信息广播
        private void HandlerMatchInfoBroadcastEvent(IEvent evt)
        {
            HallEvent.HNRoomMatchInfoBroadcastEvent data = (evt as HallEvent.HNRoomMatchInfoBroadcastEvent);
            // Refreshes the sign-up counts and records whether the match has begun, for
            // HandlerChangeRoomEvent.
            ShowFullMatchTip(data.PeopleNum);
            IsBegin = data.isBegin;
        }

        //房间比赛结束事件处理
        private void HandlerRoomMatchOverEvent(IEvent evt)
        {
            HallEvent.HNRoomMatchOverEvent data = (evt as HallEvent.HNRoomMatchOverEvent);
            // Only AwardType -1 is handled; its box returns to the game list on confirm.
            if (data.AwardType == -1)
            {
                UIShowBox.Instance.ShowBoxMsg("有人退出比赛,游戏结束", () =>
                 {
                     HallUIControl.Instance.ShowGameList();
                 }, null, true);
              
            }
        }

        //房间特殊服务消息，自己已经失去比赛资格因此需要退出房间
        private void HandlerChangeRoomEvent(IEvent evt)
        {
            // Leaves only when the user has not joined and the match has begun; signed-up users,
            // and anyone before the start, stay.
            if (!IsJoined && IsBegin)//未参加比赛,但是比赛已经可开始
            {
                HNLogger.Log("未参加比赛,但是比赛已经可开始,切换房间!", "HNMatchRoom", "HandlerChangeRoomEvent");
                RoomSocket.Instance.RequestLeaveUp();
                HallUIControl.Instance.ShowRoomList();
            }
        }
    }
}
