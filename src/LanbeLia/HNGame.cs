/*
 * Holds the shared client state for a three-seat card game, turns server events into named view
 * notifications, and carries the card rules the client uses to classify, compare, sort and pick
 * plays. Awake adds handlers to the EventCenter singleton. Each handler casts its event, copies
 * snapshot fields into the public arrays, and forwards a payload through SendRelation or SendEvent
 * under a string name. GetCardBulk turns a card byte into a rank value, and most rule methods
 * count a card list into an 18-slot table indexed by that value. GetCardShape maps a list to a
 * shape number gated by bits of m_iCardShape. CanOutCard, TackOutCardMoreThanLast and
 * OnAutoOutCard build on GetCardShape to check or choose a play from the hand and base-card arrays
 * that the station snapshots fill in.
 */
using System.Collections;
using UnityEngine;
using Tools;
using System.Xml.Serialization;
using System;
using EventHandleModel;
using HNPlat;
using HallEvent;
using ClientPlat;
using DG.Tweening;

namespace LanbeLia
{
    /// <summary>
    /// 游戏类，共享数据，
    /// </summary>
    [RequireComponent(typeof(HNStaticData))]
    public class HNGame : HNApplicationBase<HNGame>
    {
        /// <summary>
        /// Set in Start through the HNSingletonMono lookup, so it is still null during Awake and in
        /// any handler that runs before Start.
        /// </summary>
        public HNStaticData staticData = null;

        public GameObject GameUI_GameObject;
        public GameObject GameScene_GameObject;


        /// <summary>
        /// Selects the extra pass SortCard runs after its descending pass. A value of 1 groups
        /// equal values by group size through SortCardByStyle, 2 calls SortCardByKind, and any
        /// other value keeps the plain descending order.
        /// </summary>
        public byte m_bSortCardStyle;

        public bool isMouseDown;
        /// <summary>
        /// Length given to every per-seat hand and desk array when a station-3 or station-4
        /// snapshot is loaded. A snapshot count for one seat must fit within this many entries.
        /// </summary>
        public byte byBigPaiCountMax = 29;
        public int iMouseCardID = -1;

        /// <summary>
        /// Selected-card slots. InitData and ClearUpCardList fill every slot with 255.
        /// GetUpCardListCount and IsBytesNotEmpty treat both 255 and 0 as an empty slot.
        /// </summary>
        public byte[] m_byUpCardList = new byte[45];

        /***************************游戏变量开始*********************************/
        public byte[] m_byBackCard;
        /// <summary>
        /// Indexed by server seat, not view seat. Each entry stays null until a station snapshot
        /// allocates it with byBigPaiCountMax bytes and copies that seat's cards into the front.
        /// </summary>
        public byte[][] m_byHandCardList = new byte[3][];//用户牌数据
        public byte[] m_byHandCardCount = new byte[3];//用户牌张数
        /// <summary>
        /// 255 stands for no seat. ClearGameData puts it back to 255, and the station-3 doubling
        /// case and station-4 snapshot overwrite it with iUpGradePeople.
        /// </summary>
        public byte m_byNtPeople = 255;						//庄家用户
        public byte m_byRobNTTime;						//抢庄倒计时
        public byte m_byAddDoubleTime;					//加倍倒着时
        public int m_iGameBaseMutiple = 1;				//游戏倍数

        public byte[] m_byXingBie = new byte[3];		 //性别
        public string[] m_strPlayerName = new string[45];	 //玩家昵称

        public byte[] m_iSendCardCount = new byte[3];	//发牌个数
        /// <summary>
        /// Seat whose turn it is to play. OnAutoOutCard acts only when this equals the client's own
        /// logic seat, and it sets this to 255 first, so a second call returns false until a
        /// snapshot sets it again.
        /// </summary>
        public byte m_byOutCardPeople = 255;				//出牌用户
        /// <summary>
        /// One flag per server seat. Station snapshots copy all three at once, and SetAutoFun
        /// updates a single seat.
        /// </summary>
        public byte[] m_bAutoFlag = new byte[3];		//机器人出牌
        /// <summary>
        /// Cards the next play must beat, with m_byBaseCardCount as the number of valid entries. A
        /// count of 0 is how OnAutoOutCard detects a free lead.
        /// </summary>
        public byte[] m_byBaseCardList = new byte[45];	//当前牌基数
        public byte[] m_byBaseCardListRemoveCard = new byte[45];//当前牌基数
        /// <summary>
        /// Per-seat desk arrays are allocated only by the station-4 snapshot, with byBigPaiCountMax
        /// entries each.
        /// </summary>
        public byte[][] m_byDeskCardList = new byte[3][];	//桌面牌数据
        public byte[] m_byDeskCardCount = new byte[3];		//桌面牌数量
        public byte m_byMusic = 0;							//玩家游戏音乐设置
        public byte m_byGameStation = 255;						//游戏状态			
        /// <summary>
        /// The client's own entry of the bAuto array. When true, OnAutoOutCard picks cards even
        /// when it is following rather than leading.
        /// </summary>
        public bool m_bAutoCard;						//是否托管
        public byte m_byBaseCardCount;
        public byte m_byThinkTime;							//思考倒计时
        /// <summary>
        /// Twelve slots. Station snapshots copy iBackCardCount entries into the front.
        /// </summary>
        public byte[] m_byBackCardList = new byte[12];			//底牌数据
        /// <summary>
        /// Bitmask read by GetCardShape, where each tested bit enables one shape. For example, 0x01
        /// lets a one-card list be shape 1 and 0x02 lets a matching pair be shape 2. A list whose
        /// bit is clear falls through to later checks and may end as 0.
        /// </summary>
        public long m_iCardShape = 0;							//牌类型
        public int m_bAutoOutTime;							//出牌最大时间
        /// <summary>
        /// Read only by IsSameNumCard. When true, cards of value 16 and 17 count toward the group
        /// of any lower value, so a pair or bomb can be completed with them.
        /// </summary>
        public bool m_bKingCanReplace = false;					//大王可以充当其他牌，即自由牌
        public byte m_byBeginTime;
        public byte m_byBackCardCount;
        /// <summary>
        /// Cleared to 0 by NewTurnFun each time a new-turn event arrives.
        /// </summary>
        public int iNewTurnNum = 0;
        public byte m_byStation;
        public byte m_byOperatePerson;
        public bool isSuperUser = false;
        /// <summary>
        /// LoadGameScene keeps only bit 0x10000 of the selected room's rule, so after that call
        /// this holds either 0 or 0x10000.
        /// </summary>
        public uint RoomRule;

        /// <summary>
        /// Multiplier parts that GetPublicMutiple combines. IniMutipleData and
        /// InitMutipleGatherData reset them, and the station-3 and station-4 snapshots replace the
        /// whole value.
        /// </summary>
        public GameMutipleStruct m_MutipleGather;
        #region 获取数据
        private void InitData()
        {
            // Every selection slot starts at 255, the empty marker used by ClearUpCardList and the
            // count helpers.
            for (int i = 0; i < m_byUpCardList.Length; i++)
            {
                m_byUpCardList[i] = 255;
            }
            // Clears the auto flag for all three seats. Awake calls InitData after AddListener.
            for (int i = 0; i < 3; i++)
            {
                m_bAutoFlag[i] = 0;
            }


        }
        #endregion
        private void Start()
        {
            // Start runs after Awake, so the static data is looked up only once this object's
            // Awake setup has finished.
            staticData = HNSingletonMono<HNStaticData>.GetInstance;
        }
        private void Awake()
        {
            // The logic table is initialised first because nearly every handler added below reads
            // HNGameLogicTable.Instance.myInfo for the client's own seat.
            HNGameLogicTable.Instance.Init();
            base.Awake();
            // Listeners are added after base.Awake and before InitData, so the handlers are
            // registered before the selection slots are emptied.
            AddListener();
            InitData();
        }
        private void OnDestroy()
        {
            // Removes every handler that AddListener added, so EventCenter does not keep calling
            // into a destroyed object.
            RemoveListener();
        }

        /// <summary>
        /// 加载游戏场景
        /// </summary>
        public void LoadGameScene()
        {
            // The cast result is masked with 0x10000, keeping a single rule bit of the selected
            // room.
            RoomRule = ((uint)ClientPlat.RoomSocket.Instance.SelectedRoom.RoomRule) & 0x10000u;
            // The event name is the E_LoadSecen enum text, the same name RegisterGameSceneEvents
            // binds to HNLoadSecenComand.
            SendEvent(E_EventType.E_LoadSecen.ToString());
        }
        /// <summary>
        /// 加载游戏界面
        /// </summary>
        public void LoadGameUI()
        {
            // Uses the E_LoadGameUI enum text, which RegisterGameUIEvents binds to
            // HNLoadGameUIComand.
            SendEvent(E_EventType.E_LoadGameUI.ToString());
        }

        /// <summary>
        /// 发送测试消息
        /// </summary>
        /// <param name="eventName"></param>
        public void SendTest(string eventName)
        {
            // Sends the name as given, with no payload.
            SendEvent(eventName);
        }
        /// <summary>
        /// 发送相关消息
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="data"></param>
        public void SendRelation(string eventName, object data = null)
        {
            // A thin wrapper over SendEvent. Every view notification below goes through it with a
            // string name and an optional payload.
            SendEvent(eventName, data);
        }
        #region 逻辑座位和界面座位转换

        /// <summary>
        /// 逻辑座位通过 服务器座位得服务器座位得到界面座位    
        /// </summary>
        /// <param name="seatIndex"></param>
        /// <returns></returns>
        public int GetViewSeat(int seatIndex)
        {
            int visualSeat = -1;
            // Rotates server seats so the client's own seat always maps to view seat 2, using view
            // = (seat + 2 - mySeat) mod 3. With mySeat 1, seats 0, 1 and 2 map to views 1, 2 and
            // 0.
            int logicSeat = 2 - HNGameLogicTable.Instance.myInfo.LogicSeat;
            visualSeat = seatIndex + logicSeat;

            // For seats 0 to 2 the sum before this step lies between 0 and 4, so the mod keeps the
            // result in 0 to 2.
            visualSeat %= 3;
            return visualSeat;
        }
        /// <summary>
        /// 通过界面座位得到服务器座位
        /// </summary>
        /// <param name="seatView"></param>
        /// <returns></returns>
        public int GetSeatByViewSeat(int seatView)
        {
            int seatIndex = -1;
            // Inverse of GetViewSeat, using seat = (view + 1 + mySeat) mod 3, because (2 - mySeat)
            // + (1 + mySeat) = 3, which is 0 mod 3. With mySeat 1, view 2 gives 4 mod 3 = 1, the
            // client's own seat.
            int logicSeat = 1 + HNGameLogicTable.Instance.myInfo.LogicSeat;
            seatIndex = seatView + logicSeat;

            seatIndex %= 3;
            return seatIndex;
        }


        #endregion


        #region 游戏获取相关
        public int GetUpCardListCount()
        {
            // Counts slots holding a real card, skipping both 255 (empty marker) and 0. With slots
            // [0x12, 255, 0, 0x05, 255...] the count is 2.
            int count = 0;
            for (int i = 0; i < m_byUpCardList.Length; i++)
            {
                if (m_byUpCardList[i] != 255 && m_byUpCardList[i] != 0)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// 清除选牌序列
        /// </summary>
        public void ClearUpCardList()
        {
            // Restores every slot to the 255 empty marker, the same state InitData leaves.
            for (int i = 0; i < m_byUpCardList.Length; i++)
            {
                m_byUpCardList[i] = 255;
            }
        }
        /// <summary>
        /// 数组是否为空
        /// </summary>
        /// <param name="data">数组</param>
        /// <returns></returns>
        public bool IsBytesNotEmpty(byte[] data)
        {
            // Stops at the first entry that is neither 255 nor 0. An empty array, or one holding
            // only those two markers, gives false.
            bool status = false;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != 255 && data[i] != 0)
                {
                    status = true;
                    break;
                }
            }
            return status;
        }
        public void IniMutipleData(int iBaseMutiple = 1)
        {
            // Resets every multiplier part. sCardShapeMutiple starts at 100 because
            // GetPublicMutiple divides its product by 100, so 100 stands for ×1.
            m_MutipleGather.sBaseMutiple = iBaseMutiple;
            m_MutipleGather.sBombCount = 0;
            m_MutipleGather.sBackCardMutiple = 1;
            m_MutipleGather.sSprintMutiple = 1;
            m_MutipleGather.sCardShapeMutiple = 100;
            m_MutipleGather.sAddGameMutiple = new byte[3];
            m_MutipleGather.sRobNtMutiple = new byte[3];
            m_MutipleGather.sMingPaiMutiple = new byte[3];
            // The new byte[3] arrays already start at zero, so this loop leaves the same values.
            for (int i = 0; i < 3; i++)
            {
                m_MutipleGather.sAddGameMutiple[i] = 0;
                m_MutipleGather.sRobNtMutiple[i] = 0;
                m_MutipleGather.sMingPaiMutiple[i] = 0;
            }
        }
        /// <summary>
        /// 清除游戏数据
        /// </summary>
        public void ClearGameData()
        {
            // Works through the HNSingletonMono instance rather than this object. The base-card
            // loop must run before the count is cleared at the end, because the loop uses that
            // count as its bound.
            HNSingletonMono<HNGame>.GetInstance.m_byNtPeople = 255;
            ClearUpCardList();
            IniMutipleData(1);
            // Only the first m_byBaseCardCount entries are zeroed. Later entries keep whatever
            // they held.
            for (int j = 0; j < HNSingletonMono<HNGame>.GetInstance.m_byBaseCardCount; j++)
            {
                HNSingletonMono<HNGame>.GetInstance.m_byBaseCardList[j] = 0;
            }

            HNSingletonMono<HNGame>.GetInstance.m_byBaseCardCount = 0;
            // Tells the down-menu view the data was cleared, after all resets are done.
            SendRelation("R_ClearData_DownMenuView");
        }
        /// <summary>
        /// 获取语音的缩写
        /// </summary>
        /// <param name="seatIndex"></param>
        /// <returns></returns>
        public string GetAudioStr(int seatIndex)
        {
            // A value of 1 gives "man_". Any other value, including 0 when no gender was set,
            // gives "woman_". seatIndex indexes the three-entry m_byXingBie array by server seat.
            if (m_byXingBie[seatIndex] == 1)
            {
                return "man_";
            }
            else
            {
                return "woman_";
            }
        }
        #endregion

        public void SurReturnHall()
        {
            UIQuitGameControl.Instance.gameReturnHall();
        }
        /// <summary>
        /// 获取总倍数
        /// </summary>
        /// <returns></returns>
        public int GetPublicMutiple()
        {
            // 2 raised to the bomb count, so 0 bombs give 1 and 3 bombs give 8.
            int bombMutiple = (int)Mathf.Pow(2, m_MutipleGather.sBombCount);
            // All parts are multiplied before dividing by 100, so sCardShapeMutiple acts as a
            // percentage. With base 1, back card 1, 2 bombs (4), sprint 1, shape 100, rob total 1
            // (2) and no shown-card value (1), the result is 1·1·4·1·100·2·1/100 = 8.
            return m_MutipleGather.sBaseMutiple * m_MutipleGather.sBackCardMutiple * bombMutiple * m_MutipleGather.sSprintMutiple * m_MutipleGather.sCardShapeMutiple * GetRobNtMutiple() * GetMingMaxMutiple() / 100;
        }
        public void InitMutipleGatherData(int iBaseMutiple)
        {
            // Same resets as IniMutipleData, except the base value has no default. The fresh
            // arrays are already zero-filled by the runtime.
            m_MutipleGather.sBaseMutiple = iBaseMutiple;
            m_MutipleGather.sBombCount = 0;
            m_MutipleGather.sBackCardMutiple = 1;
            m_MutipleGather.sSprintMutiple = 1;
            m_MutipleGather.sCardShapeMutiple = 100;
            m_MutipleGather.sAddGameMutiple = new byte[3];
            m_MutipleGather.sRobNtMutiple = new byte[3];
            m_MutipleGather.sMingPaiMutiple = new byte[3];
        }
        /// <summary>
        /// 设置牌类型
        /// </summary>
        /// <param name="iCardShape"></param>
        public void SetCardShape(long iCardShape)
        {
            // Every later GetCardShape call reads this mask, so the snapshots set it before any
            // cards are classified.
            m_iCardShape = iCardShape;
        }
        /// <summary>
        /// 获取抢庄倍数
        /// </summary>
        /// <returns></returns>
        public int GetRobNtMutiple()
        {
            int robMultiple = 0;
            int totalMultiple = 0;
            // Sums the three seats' RobNt counts, then doubles once per count. With [1, 0, 2] the
            // total is 3 and the result is 2^3 = 8. All zeros give 1.
            for (int i = 0; i < 3; ++i)
            {
                totalMultiple += m_MutipleGather.sRobNtMutiple[i];
            }
            robMultiple = (int)Mathf.Pow(2, totalMultiple);
            return robMultiple;
        }
        /// <summary>
        /// 获取明牌最大倍数
        /// </summary>
        /// <returns></returns>
        public int GetMingMaxMutiple()
        {
            // Takes the largest of the three seats' shown-card values.
            int maxMultiple = Math.Max(Math.Max(m_MutipleGather.sMingPaiMutiple[0], m_MutipleGather.sMingPaiMutiple[1]),
                m_MutipleGather.sMingPaiMutiple[2]);
            // A maximum of 0 (no seat showed cards) becomes 1, so the product in GetPublicMutiple
            // is not zeroed.
            return maxMultiple > 0 ? maxMultiple : 1;
        }
        /// <summary>
        /// 加载相关界面 
        /// </summary>
        public void RegisterGameSceneEvents()
        {
            // Binds the event name used by LoadGameScene to the scene-loading command type.
            RegisterContoller(E_EventType.E_LoadSecen.ToString(), typeof(HNLoadSecenComand));
        }
        /// <summary>
        /// 加载相关界面
        /// </summary>
        public void RegisterGameUIEvents()
        {
            // Binds each E_EventType name to a command type. GameStateTwoFun, GameBeginFun,
            // SendAllCardFun and SendCardFinishFun send these names through SendEvent.
            RegisterContoller(E_EventType.E_LoadGameUI.ToString(), typeof(HNLoadGameUIComand));
            RegisterContoller(E_EventType.E_Test.ToString(), typeof(HNtestComand));
            RegisterContoller(E_EventType.E_GameStateTwo.ToString(), typeof(HNGameStateTwoComand));
            RegisterContoller(E_EventType.E_GameBegin.ToString(), typeof(HNGameBeginComand));
            RegisterContoller(E_EventType.E_GameSendAllCard.ToString(), typeof(HNGameSendAllCardComand));
            RegisterContoller(E_EventType.E_GameSendAllCardFinish.ToString(), typeof(HNGameSendCardFinishComand));
        }
        #region 行为表现处理
        /// <summary>
        /// 添加监听
        /// </summary>
        private void AddListener()
        {
            // The three room events come from the hall through HNHallEventID. The rest are game
            // data events, plus the chat and voice-chat hall events. RemoveListener mirrors this
            // list pair for pair, so a handler added here needs a matching removal there.
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_UserSit_Event, HandlerUserSitEventFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEventFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_User_Agree_Event, HandlerUserAgreeEventFun);

            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStateTwo, GameStateTwoFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStateThree, GameStateThreeFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStateFour, GameStateFourFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStateFive, GameStateFiveFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameBegin, GameBeginFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SendAllCard, SendAllCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SendCardFinish, SendCardFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.RobNt, RobNtFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.RobNtResult, RobNtResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.RobNtFinish, RobNtFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.BackCard, BackCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.AddDouble, AddDoubleFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.AddDoubleResult, AddDoubleResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.AddDoubleFinish, AddDoubleFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.ShowCard, ShowCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.ShowCardResult, ShowCardResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.ShowCardFinish, ShowCardFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.BeginPlay, BeginPlayFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.OutCard, OutCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.OutCardResult, OutCardResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.OneTurn, OneTurnFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.NewTurn, NewTurnFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.AwardPoint, AwardPointFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameContinueEnd, GameContinueEndFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameNoContinueEnd, GameNoContinueEndFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameNoCallScoreEnd, GameNoCallScoreEndFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameCut, GameCutFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameSafeCut, GameSafeCutFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameAheadCut, GameAheadCutFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SetAuto, SetAutoFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Game_Chat_Event, GameChatFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SuperUser, SuperUserFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.CalculateBoard, CalculateBoardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Game_VoiceChat_Event, GameVoiceChatFun);
        }
        /// <summary>
        /// 移除监听
        /// </summary>
        private void RemoveListener()
        {
            #region
            // Returns without removing anything when the EventCenter singleton reports null.
            if (Tools.HNBehaviourSingleton<EventCenter>.Instance == null)
                return;
            #endregion
            // Each removal passes the same method group as the matching AddEventListener call, in
            // the same order.
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_UserSit_Event, HandlerUserSitEventFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEventFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_User_Agree_Event, HandlerUserAgreeEventFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStateTwo, GameStateTwoFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStateThree, GameStateThreeFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStateFour, GameStateFourFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStateFive, GameStateFiveFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameBegin, GameBeginFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SendAllCard, SendAllCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SendCardFinish, SendCardFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.RobNt, RobNtFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.RobNtResult, RobNtResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.RobNtFinish, RobNtFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.BackCard, BackCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.AddDouble, AddDoubleFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.AddDoubleResult, AddDoubleResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.AddDoubleFinish, AddDoubleFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.ShowCard, ShowCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.ShowCardResult, ShowCardResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.ShowCardFinish, ShowCardFinishFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.BeginPlay, BeginPlayFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.OutCard, OutCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.OutCardResult, OutCardResultFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.OneTurn, OneTurnFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.NewTurn, NewTurnFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.AwardPoint, AwardPointFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameContinueEnd, GameContinueEndFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameNoContinueEnd, GameNoContinueEndFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameNoCallScoreEnd, GameNoCallScoreEndFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameCut, GameCutFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameSafeCut, GameSafeCutFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameAheadCut, GameAheadCutFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SetAuto, SetAutoFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Game_Chat_Event, GameChatFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SuperUser, SuperUserFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.CalculateBoard, CalculateBoardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Game_VoiceChat_Event, GameVoiceChatFun);
        }
        #region Room协议
        /// <summary>
        /// 玩家坐下
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerUserSitEventFun(IEvent evt)
        {
            // Sends the seat event unchanged to the player-info view first and then to the
            // character view.
            HNRoomUserSitEvent data = evt as HNRoomUserSitEvent;
            SendRelation("R_UserSit_PlayersInfo", data);//更新玩家信息
            SendRelation("R_UserSit_CharaterView", data);//播放玩家动画
        }
        /// <summary>
        ///玩家起立
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerUserUpEventFun(IEvent evt)
        {
            // Sends the stand-up event to the player-info view and then to the character view, the
            // same order as the sit handler.
            HNRoomUserUpEvent data = evt as HNRoomUserUpEvent;
            SendRelation("R_UserUp_PlayersInfo", data);
            SendRelation("R_UserUp_CharaterView", data);
        }
        /// <summary>
        /// 更新超级用户信息
        /// </summary>
        /// <param name="e"></param>
        private void SuperUserFun(IEvent e)
        {
            SuperUserMsg_Event data = e as SuperUserMsg_Event;
            // Only a value of exactly 1 sets the flag. Any other value clears it.
            isSuperUser = data.data.bIsSuper == 1 ? true : false;
        }

        /// <summary>
        /// vip房结算数据
        /// </summary>
        /// <param name="e"></param>
        private void CalculateBoardFun(IEvent e)
        {
            CalculateBoard_Event data = e as CalculateBoard_Event;
            // Forwards only the inner data of the VIP result, not the event wrapper.
            SendRelation("R_CalculateBoard_VipResultView", data.data);
        }

        /// <summary>
        ///玩家同意
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerUserAgreeEventFun(IEvent evt)
        {
            HNRoomUserAgreeEvent data = evt as HNRoomUserAgreeEvent;
            // Only the player-info view is notified of the agree event.
            SendRelation("R_UserAgree_PlayersInfo", data);
        }
        #endregion

        #region 斗地主场景类型
        /// <summary>
        /// 二状态
        /// </summary>
        /// <param name="e"></param>
        private void GameStateTwoFun(IEvent e)
        {
            GameStation_2_Event data = e as GameStation_2_Event;
            // Hands the station-2 payload to the command registered for E_GameStateTwo. No state
            // is stored here.
            SendEvent(E_EventType.E_GameStateTwo.ToString(), data.data);
        }
        /// <summary>
        /// 三状态
        /// </summary>
        /// <param name="e"></param>
        private void GameStateThreeFun(IEvent e)
        {
            // Rebuilds the client from a station-3 snapshot. It copies timers, auto flags, the
            // shape mask, every seat's hand, the back cards and the multipliers, notifying each
            // view once its data is in place. It then replays the RobNt or doubling phase
            // indicated by iGameFlag.
            GameStation_3_Event data = e as GameStation_3_Event;
            m_byBeginTime = data.data.iBeginTime;
            m_byThinkTime = data.data.iThinkTime;
            m_byRobNTTime = data.data.iRobNTTime;
            m_byAddDoubleTime = data.data.iAddDoubleTime;
            m_iGameBaseMutiple = data.data.iGameMutiple;
            // The start view is notified before any hand data is copied, so it cannot rely on the
            // hand arrays yet.
            SendRelation("R_GameStateThree_StartUIView");
            //是否托管
            Array.ConstrainedCopy(data.data.bAuto, 0, m_bAutoFlag, 0, m_bAutoFlag.Length);
            // Only the client's own seat sets m_bAutoCard. The other two flags stay in
            // m_bAutoFlag.
            m_bAutoCard = data.data.bAuto[HNGameLogicTable.Instance.myInfo.LogicSeat] != 0 ? true : false;
            SendRelation("R_GameStateThree_AutoView", data.data);
            //设置牌型
            SetCardShape(data.data.iCardShape);
            // The snapshot packs all hands back to back, and j is the running start offset. With
            // counts [17, 17, 20], seat 0 reads entries 0 to 16, seat 1 reads 17 to 33, and seat 2
            // reads 34 to 53.
            int j = 0;
            for (int i = 0; i < 3; i++)
            {
                m_byHandCardCount[i] = data.data.iUserCardCount[i];
                // A fresh array per seat, so cards from an earlier game never remain past the
                // copied count.
                HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[i] = new byte[HNSingletonMono<HNGame>.GetInstance.byBigPaiCountMax];
                Array.ConstrainedCopy(data.data.iUserCardList, j, m_byHandCardList[i], 0, m_byHandCardCount[i]);
                j += m_byHandCardCount[i];
                // Sorts only the copied cards, descending by value with the style pass after,
                // because AutoOutCard later reads the last entry of this array.
                SortCard(m_byHandCardList[i], null, m_byHandCardCount[i]);

            }
            // Views are notified only after all three hands are copied and sorted.
            SendRelation("R_GameStateThree_PaiShowView", data.data);
            SendRelation("R_GameStateThree_CharaterView", data.data);
            SendRelation("R_GameStateThree_PaiNumberInfoView", data.data);
            m_byBackCardCount = data.data.iBackCardCount;
            // Copies iBackCardCount back cards into the front of the twelve-slot list.
            Array.ConstrainedCopy(data.data.iGameBackCard, 0, m_byBackCardList, 0, m_byBackCardCount);
            //显示底牌
            SendRelation("R_GameStateThree_LandLordView", data.data);
            // Must come before the RobNt replay below, which reads sRobNtMutiple from this
            // snapshot.
            m_MutipleGather = data.data.gameMutiple;
            SendRelation("R_GameStateThree_DownMenuView", data.data);

            // m_byStation keeps the phase flag and m_byOperatePerson keeps the seat the server is
            // waiting on. Both are used by the replay below.
            m_byStation = data.data.iGameFlag;
            m_byOperatePerson = (byte)data.data.iCurOperator;
            // The bids made so far come back as each seat's turn and its result, then the current
            // player's turn; the doubles as this player's turn and the results.
            switch (data.data.iGameFlag)
            {
                // RobNt phase: the call view is opened, then each seat with a recorded bid is
                // shown its prompt and its result in seat order.
                case 2://抢庄状态
                    {
                        SendRelation("R_SendAllCardFinish_CallZhuangView");
                        RobNTStruct rob = new RobNTStruct();
                        for (int i = 0; i < 3; i++)
                        {
                            // A negative value means the seat has no bid to replay.
                            if (data.data.iRobNT[i] < 0)
                                continue;
                            rob.byDeskStation = (byte)i;
                            // The prompt carries the seat's RobNt count from the snapshot's
                            // multipliers together with the seat.
                            rob.byRobCount = m_MutipleGather.sRobNtMutiple[i];
                            SendRelation("R_RobNt_CallZhuangTurnView", rob);
                            rob.iValue = data.data.iRobNT[i];
                            SendRelation("R_RobNtResult_CallZhuangTurnView", rob);
                        }
                        // A call made so far turns the prompt into a rob.
                        rob.iValue = Array.IndexOf(data.data.iRobNT, 1) >= 0 ? 1 : 0;
                        // The final prompt targets the seat the server is waiting on, not the
                        // client's own seat.
                        rob.byDeskStation = m_byOperatePerson;
                        SendRelation("R_RobNt_CallZhuangTurnView", rob);
                        break;
                    }
                // Doubling phase: the m_byNtPeople seat is set first so the two views opened next
                // can show it.
                case 3://加倍状态
                    {
                        m_byNtPeople = (byte)data.data.iUpGradePeople;
                        SendRelation("V_IsLandLordView");
                        SendRelation("V_DoubleTurnView");
                        AddDoubleStruct add = new AddDoubleStruct();
                        // The doubling prompt goes to the client's own seat before any results are
                        // replayed.
                        add.bDeskStation = (byte)HNGameLogicTable.Instance.myInfo.LogicSeat;
                        SendRelation("R_AddDouble_DoubleTurnView", add);
                        for (int i = 0; i < 3; i++)
                        {
                            add.bDeskStation = (byte)i;
                            add.iValue = data.data.iUserDoubleValue[i];
                            // Only non-negative values are replayed as results. A negative value
                            // means the seat has not chosen yet.
                            if (add.iValue >= 0)
                                SendRelation("R_AddDoubleResult_DoubleTurnView", add);
                        }
                        break;
                    }
                // Flag 4 triggers no replay. Seats, hands and multipliers are already restored
                // above.
                case 4:
                    {
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// 四状态
        /// </summary>
        /// <param name="e"></param>
        private void GameStateFourFun(IEvent e)
        {
            // Rebuilds the play phase from a station-4 snapshot. Compared with station 3, it also
            // restores every seat's desk cards, the seat to play, the m_byNtPeople seat and the
            // cards to beat, which OnAutoOutCard relies on.
            GameStation_4_Event data = e as GameStation_4_Event;
            m_byBeginTime = data.data.iBeginTime;
            m_byThinkTime = data.data.iThinkTime;
            m_byRobNTTime = data.data.iRobNTTime;
            m_byAddDoubleTime = data.data.iAddDoubleTime;
            m_iGameBaseMutiple = data.data.iGameMutiple;
            SendRelation("R_GameStateFour_StartUIView");
            SetCardShape(data.data.iCardShape);
            // Copies all three auto flags, then derives the client's own flag from its logic seat.
            Array.ConstrainedCopy(data.data.bAuto, 0, m_bAutoFlag, 0, m_bAutoFlag.Length);
            m_bAutoCard = data.data.bAuto[HNGameLogicTable.Instance.myInfo.LogicSeat] != 0 ? true : false;
            SendRelation("R_GameStateFour_AutoView", data.data);
            int j = 0;
            for (int i = 0; i < 3; i++)
            {
                // Hands are packed back to back as in station 3, with j as the running offset.
                m_byHandCardCount[i] = data.data.iUserCardCount[i];
                HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[i] = new byte[HNSingletonMono<HNGame>.GetInstance.byBigPaiCountMax];
                Array.ConstrainedCopy(data.data.iUserCardList, j, m_byHandCardList[i], 0, m_byHandCardCount[i]);
                m_byDeskCardCount[i] = data.data.iDeskCardCount[i];
                m_byDeskCardList[i] = new byte[HNSingletonMono<HNGame>.GetInstance.byBigPaiCountMax];
                // Desk cards arrive in fixed 45-slot blocks per seat, so seat i's cards start at i
                // × 45, unlike the packed hand list.
                Array.ConstrainedCopy(data.data.iDeskCardList, i * 45, m_byDeskCardList[i], 0, m_byDeskCardCount[i]);
                j += m_byHandCardCount[i];
                SortCard(m_byHandCardList[i], null, m_byHandCardCount[i]);
            }
            SendRelation("R_GameStateFour_PaiShowView", data.data);
            SendRelation("R_GameStateFour_CharaterView", data.data);
            SendRelation("R_GameStateFour_PaiNumberInfoView", data.data);
            m_byBackCardCount = data.data.iBackCardCount;
            Array.ConstrainedCopy(data.data.iGameBackCard, 0, m_byBackCardList, 0, m_byBackCardCount);
            // The seat to play is stored before the play views are notified, so OnAutoOutCard can
            // match it against the client's seat.
            m_byOutCardPeople = (byte)data.data.iOutCardPeople;
            m_byNtPeople = (byte)data.data.iUpGradePeople;
            //显示底牌
            SendRelation("R_GameStateFour_LandLordView", data.data);
            SendRelation("R_GameStateFour_IsLandLordView", data.data);
            // Replaces the multipliers before the down menu is notified, so the menu shows the
            // snapshot's values.
            m_MutipleGather = data.data.gameMutiple;
            SendRelation("R_GameStateFour_DownMenuView", data.data);
            // Copies the same desk counts that the loop above already stored.
            Array.ConstrainedCopy(data.data.iDeskCardCount, 0, m_byDeskCardCount, 0, m_byDeskCardCount.Length);
            m_byBaseCardCount = data.data.iBaseOutCount;
            // The cards to beat and their count come from the snapshot. A count of 0 lets
            // OnAutoOutCard treat the next play as a lead.
            Array.ConstrainedCopy(data.data.iBaseCardList, 0, m_byBaseCardList, 0, m_byBaseCardCount);
            SendRelation("R_GameStateFour_PlayingTurnView", data.data);
            SendRelation("R_GameStateFour_PlayerInfoView", data.data);
        }
        /// <summary>
        /// 五状态
        /// </summary>
        /// <param name="e"></param>
        private void GameStateFiveFun(IEvent e)
        {
            // The station-5 snapshot carries only timers, the base multiple and the shape mask.
            // Multipliers are reset to a base of 1 rather than taken from the snapshot.
            GameStation_5_Event data = e as GameStation_5_Event;
            m_byBeginTime = data.data.iBeginTime;
            m_byThinkTime = data.data.iThinkTime;
            m_byRobNTTime = data.data.iRobNTTime;
            m_byAddDoubleTime = data.data.iAddDoubleTime;
            m_iGameBaseMutiple = data.data.iGameMutiple;
            SetCardShape(data.data.iCardShape);
            IniMutipleData(1);
        }
        /// <summary>
        /// 聊天发送内容
        /// </summary>
        /// <param name="e"></param>
        private void GameChatFun(IEvent e)
        {
            HNRoomChatEvent data = e as HNRoomChatEvent;
            // Chat that is not marked as in-game is dropped before any view sees it.
            if (data.InGame == false)
                return;
            // The chat UI command gets the event through SendEvent, and the player-info view gets
            // it through SendRelation.
            SendEvent(E_EventType.E_ChatUIView.ToString(), data);
            SendRelation("R_Chat_PlayerInfoView", data);
        }
        /// <summary>
        /// 语音聊天
        /// </summary>
        /// <param name="e"></param>
        private void GameVoiceChatFun(IEvent e)
        {
            Debug.LogError("GameVoiceChatFun................");
            HNRoomVoiceChatEvent data = e as HNRoomVoiceChatEvent;
            // Forwards the whole voice event to the E_VoiceChat handler.
            SendEvent(E_EventType.E_VoiceChat.ToString(), data);
        }
        /// <summary>
        /// 游戏开始
        /// </summary>
        /// <param name="e"></param>
        private void GameBeginFun(IEvent e)
        {
            GAME_BEGIN_Event data = e as GAME_BEGIN_Event;
            // Only the inner begin data reaches the command bound to E_GameBegin.
            SendEvent(E_EventType.E_GameBegin.ToString(), data.data);

        }
        /// <summary>
        /// 发送整副扑克牌
        /// </summary>
        /// <param name="e"></param>
        private void SendAllCardFun(IEvent e)
        {
            Send_All_Card_Event data = e as Send_All_Card_Event;
            // Unlike most handlers, the whole event object is passed on, not its inner data.
            SendEvent(E_EventType.E_GameSendAllCard.ToString(), data);
            // The character view receives the float 2.9 as its payload rather than card data.
            SendRelation("R_SendAllCard_CharaterView", 2.9f);
        }
        /// <summary>
        /// 发牌完成
        /// </summary>
        /// <param name="e"></param>
        private void SendCardFinishFun(IEvent e)
        {
            Send_Card_Finish_Event data = e as Send_Card_Finish_Event;
            // The finish command gets the data first, then the card-count view (with no payload)
            // and the start view.
            SendEvent(E_EventType.E_GameSendAllCardFinish.ToString(), data.data);
            SendRelation("R_SendCardFinish_PaiNumerInfoView");
            SendRelation("R_SendCardFinish_StartUIView", data.data);
        }
        /// <summary>
        /// 玩家抢庄
        /// </summary>
        /// <param name="e"></param>
        private void RobNtFun(IEvent e)
        {
            RobNTStruct_Event data = e as RobNTStruct_Event;
            // Shows a RobNt prompt. The station-3 replay sends the same notification name for each
            // recorded bid.
            SendRelation("R_RobNt_CallZhuangTurnView", data.data);

        }

        private void RobNtResultFun(IEvent e)
        {
            RobNTStructResult_Event data = e as RobNTStructResult_Event;
            // The result goes to the call view, the down menu (which reads no payload) and the
            // character view, in that order.
            SendRelation("R_RobNtResult_CallZhuangTurnView", data.data);
            SendRelation("R_RobNtResult_DownMenuView");
            SendRelation("R_RobNtResult_CharaterView", data.data);

        }

        private void RobNtFinishFun(IEvent e)
        {
            RobNTStructFinish_Event data = e as RobNTStructFinish_Event;
            // Closes the RobNt phase on the call view.
            SendRelation("R_RobNtFinish_CallZhuangTurnView", data.data);
        }

        private void BackCardFun(IEvent e)
        {
            BackCardExStruct_Event data = e as BackCardExStruct_Event;
            // Sends the back-card data to the view that shows it, then refreshes the m_byNtPeople
            // and doubling views without a payload.
            SendRelation("V_LandLordPai", data.data);
            SendRelation("V_IsLandLordView");
            SendRelation("V_DoubleTurnView");
            SendRelation("R_BackCard_DownMenuView", data.data);
        }


        private void AddDoubleFun(IEvent e)
        {
            AddDoubleStruct_Event data = e as AddDoubleStruct_Event;
            // Uses the same notification name as the station-3 doubling prompt.
            SendRelation("R_AddDouble_DoubleTurnView", data.data);
        }

        private void AddDoubleResultFun(IEvent e)
        {
            AddDoubleStructResult_Event data = e as AddDoubleStructResult_Event;
            // The doubling result reaches the turn view, the down menu and the character view.
            SendRelation("R_AddDoubleResult_DoubleTurnView", data.data);
            SendRelation("R_AddDouble_DownMenuView");
            SendRelation("R_AddDoubleResult_CharaterView", data.data);

        }

        private void AddDoubleFinishFun(IEvent e)
        {
            AddDoubleStructFinish_Event data = e as AddDoubleStructFinish_Event;
            // Ends the doubling phase on both the turn view and the start view.
            SendRelation("R_AddDoubleFinish_DoubleTurnView", data.data);
            SendRelation("R_AddDoubleFinish_StartUIView", data.data);

        }

        private void ShowCardFun(IEvent e)
        {
            ShowCardStruct_Event data = e as ShowCardStruct_Event;
            // The shown-card prompt goes only to the start view.
            SendRelation("R_ShowCard_StartUIView", data.data);
        }

        private void ShowCardResultFun(IEvent e)
        {
            ShowCardStructResult_Event data = e as ShowCardStructResult_Event;
            // The shown-card result also goes to the hand view, which can then reveal that seat's
            // cards.
            SendRelation("R_ShowCardResult_StartUIView", data.data);
            SendRelation("R_ShowCardResult_DownMenuView");
            SendRelation("R_ShowCardResult_PaiShowView", data.data);
        }

        private void ShowCardFinishFun(IEvent e)
        {
            ShowCardStructFinish_Event data = e as ShowCardStructFinish_Event;
            // The finish notice reaches the start view with data and the hand view without.
            SendRelation("R_ShowCardFinish_StartUIView", data.data);
            SendRelation("R_ShowCardFinish_PaiShowView");
        }

        private void BeginPlayFun(IEvent e)
        {
            BeginPlayStruct_Event data = e as BeginPlayStruct_Event;
            // Play begins on the turn view and the player-info view.
            SendRelation("R_BeginPlay_PlayingTurnView", data.data);
            SendRelation("R_BeginPlay_PlayerInfoView", data.data);

        }

        private void OutCardFun(IEvent e)
        {
            OutCardMsg_Event data = e as OutCardMsg_Event;
            // One payload is sent to four views in turn: the turn view, the hand view, the player
            // info and the character view.
            SendRelation("R_OutCardMsg_PlayingTurnView", data.data);
            SendRelation("R_OutCardMsg_PaiShowView", data.data);
            SendRelation("R_OutCardMsg_PlayerInfoView", data.data);
            SendRelation("R_OutCardMsg_CharaterView", data.data);
        }

        private void OutCardResultFun(IEvent e)
        {
            OutCardMsgResult_Event data = e as OutCardMsgResult_Event;
            // The result is handled in a coroutine so the later notifications can be delayed
            // without blocking the event dispatch.
            StartCoroutine(WaitHandleOutCardResult(data.data));
        }

        IEnumerator WaitHandleOutCardResult(OutCardMsg data)
        {
            // The character view is updated right away, before the delay below.
            SendRelation("R_OutCardMsgResult_CharaterView", data);
            // Plays from the client's own seat wait 0 seconds, and plays from other seats wait 0.4
            // seconds before the remaining views update.
            if (data.bDeskStation == HNGameLogicTable.Instance.myInfo.LogicSeat)//自己出牌
            {
                yield return new WaitForSeconds(0f);
            }
            else
            {
                yield return new WaitForSeconds(0.4f);//其他玩家出牌
            }
            // These five views update only after the delay, in this order.
            SendRelation("R_OutCardMsgResult_PlayingTurnView", data);
            SendRelation("R_OutCardResult_StateView", data);
            SendRelation("R_OutCardMsgResult_ShapeEffectView", data);
            SendRelation("R_OutCardResult_PaiNumerInfoView", data);
            SendRelation("R_OutCardMsgResult_PaiShowView", data);
        }

        private void OneTurnFun(IEvent e)
        {
        }

        private void NewTurnFun(IEvent e)
        {
            // Clears the new-turn counter before any view sees the new turn.
            iNewTurnNum = 0;
            NewTurnStruct_Event data = e as NewTurnStruct_Event;
            SendRelation("R_NewTurn_PlayingTurnView", data.data);
            SendRelation("R_NewTurnView_PlayingTurnView", data.data);
            SendRelation("R_NewTurn_PlayerInfoView", data.data);
            SendRelation("R_NewTurnView_CharaterView", data.data);
        }

        private void AwardPointFun(IEvent e)
        {
            AwardPointStruct_Event data = e as AwardPointStruct_Event;
            SendRelation("R_AwardPointStruct_DownMenuView", data.data);
        }

        private void GameContinueEndFun(IEvent e)
        {
            // In a match room, the result panel is skipped: game data is cleared and each play
            // view is told to hide its result-panel state, and the handler returns early.
            if (HNGameLogicTable.Instance.IsMatchRoom)
            {
                ClearGameData();
                SendRelation("R_ResultPlaneHide_IsLandLordView");
                SendRelation("R_ResultPlaneHide_LandLordPaiView");
                SendRelation("R_ResultPlaneHide_PaiNumberInfoView");
                SendRelation("R_ResultPlaneHide_PaiShowView");
                SendRelation("R_ResultPlaneHide_DoubleTurnView");
                SendRelation("R_ResultPlaneHide_PlayingTurnView");
                SendRelation("R_ResultPlaneHide_CharaterView");
                return;
            }
            GAME_CONTINUE_END_Event data = e as GAME_CONTINUE_END_Event;
            // Outside match rooms the inner end data goes to the result panel, the down menu and
            // the state view.
            SendRelation("R_GameContinueEndStruct_ResultPlaneView", data.data);
            SendRelation("R_GameContinueEndStruct_DownMenuView", data.data);
            SendRelation("R_GameContinueEndStruct_StateUIView", data.data);
        }

        private void GameNoContinueEndFun(IEvent e)
        {
            // In a match room, this end event is ignored.
            if (HNGameLogicTable.Instance.IsMatchRoom)
                return;
            GAME_N0_CONTINUE_END_Event data = e as GAME_N0_CONTINUE_END_Event;
            SendRelation("R_GameNoContinueEndStruct_ResultPlaneView", data.data);
            SendRelation("R_GameNoContinueEndStruct_DownMenuView", data.data);
            SendRelation("R_GameNoContinueEndStruct_StateUIView", data.data);
        }

        private void GameNoCallScoreEndFun(IEvent e)
        {
            GAME_NO_CALL_SCORE_END_Event data = e as GAME_NO_CALL_SCORE_END_Event;
        }
        /// <summary>
        /// 游戏强退
        /// </summary>
        /// <param name="e"></param>
        private void GameCutFun(IEvent e)
        {
            GameCutStruct_Event data = e as GameCutStruct_Event;
            // The forced-exit notice reaches the start view with no payload.
            SendRelation("R_GameCutStruct_StartUIView");
        }
        /// <summary>
        /// 游戏安全退出
        /// </summary>
        /// <param name="e"></param>
        private void GameSafeCutFun(IEvent e)
        {
            GameSafeCutStruct_Event data = e as GameSafeCutStruct_Event;
            // The safe-exit notice reaches the start view with no payload.
            SendRelation("R_GameSafeCutStruct_StartUIView");
        }

        private void GameAheadCutFun(IEvent e)
        {
            Game_AHEAD_CutStruct_Event data = e as Game_AHEAD_CutStruct_Event;
            // The early-exit notice reaches the start view with no payload.
            SendRelation("R_GameAheadCutStruct_StartUIView");
        }
        /// <summary>
        /// 托管
        /// </summary>
        /// <param name="e"></param>
        private void SetAutoFun(IEvent e)
        {
            AutoStruct_Event data = e as AutoStruct_Event;
            // bDeskStation indexes the three-entry flag array directly, so it must be a server
            // seat from 0 to 2.
            m_bAutoFlag[data.data.bDeskStation] = data.data.bAuto;
            SendRelation("R_Auto_AutoView", data.data);
            SendRelation("R_Auto_PlayingTurnView", data.data);

        }
        #endregion 
        #endregion
        #region 斗地主C#API


        /// <summary>
        /// 对牌进行排序
        /// </summary>
        /// <param name="iCardList">排序牌</param>
        /// <param name="bUp">牌是否是选中</param>
        /// <param name="iCardCount">牌个数</param>
        /// <param name="bSysSort">是否需要翻转牌</param>
        /// <returns></returns>
        public bool SortCard(byte[] iCardList, byte[] bUp, byte iCardCount, bool bSysSort = false)
        {
            // Orders the list descending by GetCardBulk's extended value, carrying the bUp flags
            // along with their cards. It then reverses the result when bSysSort is set, or
            // otherwise runs the style pass chosen by m_bSortCardStyle. It always returns true.
            bool order = true;
            bool bUpTemp;
            int iTemp;
            int j = 0;
            // Values are computed into this 45-slot buffer and swapped together with the cards, so
            // the comparisons never recompute GetCardBulk.
            int[] iBulkBuffer = new int[45];
            for (int i = 0; i < iBulkBuffer.Length; i++)
            {
                iBulkBuffer[i] = 0;
            }
            // Counts above 45 are cut to 45 so the value buffer cannot be overrun.
            if (iCardCount > 45)
            {
                iCardCount = 45;
            }
            // j is the last index compared in a pass. Each pass moves the smallest remaining value
            // to position j, so j shrinks by one.
            j = iCardCount - 1;
            for (int i = 0; i < iCardCount; i++)
            {
                // The extended value orders equal ranks by suit. For example 0x12 gives 13 and
                // 0x22 gives 14, so 0x22 sorts ahead of 0x12.
                iBulkBuffer[i] = GetCardBulk(iCardList[i], true);
            }
            do
            {
                order = true;
                for (int i = 0; i < j; i++)
                {
                    // Strictly less, so equal values are never swapped and keep their order.
                    if (iBulkBuffer[i] < iBulkBuffer[i + 1])
                    {
                        iTemp = iCardList[i];
                        iCardList[i] = iCardList[i + 1];
                        iCardList[i + 1] = (byte)iTemp;
                        iTemp = iBulkBuffer[i];
                        iBulkBuffer[i] = iBulkBuffer[i + 1];
                        iBulkBuffer[i + 1] = iTemp;
                        // bUp is optional. When given, its flags at i and i+1 are swapped and
                        // normalised to 0 or 1.
                        if (bUp != null)
                        {
                            bUpTemp = bUp[i] != 0 ? true : false;
                            bUp[i] = bUp[i + 1];
                            if (bUpTemp)
                            {
                                bUp[i + 1] = 1;
                            }
                            else
                            {
                                bUp[i + 1] = 0;
                            }
                        }
                        // Any swap forces another pass. A pass with no swaps ends the loop.
                        order = false;
                    }
                }

                j--;

            } while (!order);

            // With bSysSort the descending result is reversed into ascending order and the style
            // pass is skipped. TackOutSequence relies on this ascending order.
            if (bSysSort)
            {
                ReverseCard(iCardList, bUp, iCardCount);
                return true;
            }
            // Style 1 regroups the cards by group size after the value sort.
            if (GetSortCardStyle() == 1)//普通花色排序
            {
                SortCardByStyle(iCardList, iCardCount);
            }
            if (GetSortCardStyle() == 2)//炸弹花色排序
            {
                SortCardByKind(iCardList, iCardCount);
            }

            return true;
        }
        /// <summary>
        /// 得到牌索引
        /// </summary>
        /// <param name="iCard"></param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        public int GetCardBulk(byte iCard, bool bExtVal = false)
        {
            // 0x4E and 0x4F give 64 and 65 as extended values, and 16 and 17 as plain values. Both
            // are above every other plain value, and those two slots end the 18-slot count tables.
            if (iCard == 0x4E || iCard == 0x4F)  													//小鬼，大鬼
                return bExtVal ? iCard - 0x0E : iCard - 0x3E;

            // Number is the low nibble plus one and suit is the high nibble. For example 0x2C
            // gives number 13 and suit 0x20.
            int iNum = GetCardNum(iCard);																		//获得牌数字(1-13)
            int iHua = GetCardHuaKind(iCard);																	//获得牌花色

            // Number 2 ranks above every other plain number. Card 0x31 gives 15, or 3 + 60 = 63 as
            // an extended value, which is above any 4 × number + suit of the other numbers.
            if (iNum == 2)         																	//数字 3= 2
            {
                if (bExtVal)																			//根据比较标识符返回牌的索引或相应比较值
                    return (iHua >> 4) + 60;
                else
                    return 15;
            }
            else
                return bExtVal ? (iHua >> 4) + iNum * 4 : iNum;

        }

        /// <summary>
        /// 得到牌数
        /// </summary>
        /// <param name="iCard"></param>
        /// <returns></returns>
        public int GetCardNum(byte iCard)
        {
            // Only the low nibble counts, so 0x0C, 0x1C and 0x2C all give 13.
            return (iCard & 0x0F) + 1;
        }
        /// <summary>
        /// 得到牌花色0x10;基数
        /// </summary>
        /// <param name="iCard"></param>
        /// <param name="bTrueHua"></param>
        /// <returns></returns>
        public byte GetCardHuaKind(byte iCard, bool bTrueHua = true)
        {
            // The suit is the high nibble kept in place, for example 0x30 for 0x35.
            int iHua = iCard & 0xF0;

            // With bTrueHua false the real suit is ignored and 0x40 is returned for every card.
            if (!bTrueHua)		//获得花色类型，不返回牌的真正花色
                return (byte)(iHua = 0x40);

            return (byte)iHua;	//正常返回真正花色
        }
        /// <summary>
        /// 翻转牌列表
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="bUp"></param>
        /// <param name="iCardCount"></param>
        /// <returns></returns>
        public bool ReverseCard(byte[] iCardList, byte[] bUp, byte iCardCount)
        {
            byte temp;
            // Swaps entries from both ends toward the middle. With 5 cards it swaps 0↔4 and 1↔3
            // and leaves the middle card in place.
            for (int i = 0; i < iCardCount / 2; i++)
            {
                temp = iCardList[i];
                iCardList[i] = iCardList[iCardCount - 1 - i];
                iCardList[iCardCount - 1 - i] = temp;
            }
            return true;
        }
        /// <summary>
        /// 获得牌排序类型
        /// </summary>
        /// <returns></returns>
        public byte GetSortCardStyle()
        {
            return m_bSortCardStyle;
        }
        /// <summary>
        /// 按花色进行排序
        /// </summary>
        /// <param name="iCardList">排序牌列表</param>
        /// <param name="iCardCount">排序牌数量</param>
        /// <returns></returns>
        public bool SortCardByStyle(byte[] iCardList, byte iCardCount)
        {
            // Style 0 falls back to SortCard's plain descending order. Otherwise it expects a list
            // already sorted by value, so equal values sit next to each other.
            if (m_bSortCardStyle == 0)
            {
                SortCard(iCardList, null, iCardCount);
                return true;
            }

            // Uses plain values here, so cards of the same number but different suits count as one
            // group.
            int[] iBulkBuf = new int[45];
            for (int i = 0; i < iCardCount; i++)
            {
                iBulkBuf[i] = GetCardBulk(iCardList[i]);
            }

            int j = 0;
            int k, iMemCount;
            byte[] bBuffer = new byte[8];
            int[] iBulkBuffer = new int[8];

            // Group sizes are tried from 8 down to 2. Larger groups are moved to the front first,
            // and each size starts after the groups already placed, tracked by j.
            for (int i = 8; i > 1; i--)
            {
                for (k = j; k < iCardCount; k++)
                {
                    bBuffer[0] = iCardList[k];
                    iBulkBuffer[0] = iBulkBuf[k];
                    iMemCount = 1;
                    // Measures a run of equal values starting at k, stopping once it reaches i
                    // cards or the value changes.
                    while (iMemCount < i && k + iMemCount < iCardCount)
                    {
                        if (iBulkBuf[k] == iBulkBuf[k + iMemCount])
                        {
                            bBuffer[iMemCount] = iCardList[k + iMemCount];
                            iBulkBuffer[iMemCount] = iBulkBuf[k + iMemCount];
                            iMemCount++;
                        }
                        else
                            break;

                    }
                    // A run of at least i cards is moved to position j. For [13,13,12,12,12,5]
                    // with i = 3, the 12s move to the front, giving [12,12,12,13,13,5], and j
                    // becomes 3.
                    if (iMemCount >= i)
                    {
                        if (k != j)
                        {
                            // Shifts the cards between j and k right by i places to make room for
                            // the group. k ends equal to j.
                            while (k > j)
                            {
                                iCardList[k + i - 1] = iCardList[k - 1];
                                iBulkBuf[k + i - 1] = iBulkBuf[k - 1];
                                k--;
                            }
                            for (int temp = 0; temp < i; temp++)
                            {
                                iCardList[j + temp] = bBuffer[temp];
                                iBulkBuf[j + temp] = iBulkBuffer[temp];
                            }
                        }

                        // The group now sits at j, so the next group of this size goes after it.
                        j = j + i;
                    }
                    // Skips past the run just examined. After a move, k restarts from j plus the
                    // group length.
                    k = k + iMemCount - 1;
                }

            }

            return true;
        }
        /// <summary>
        /// 按牌类型排序
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">个数</param>
        /// <returns></returns>
        public bool SortCardByKind(byte[] iCardList, byte iCardCount)
        {
            return true;
        }

        /// <summary>
        /// 自动出牌
        /// </summary>
        /// <returns></returns>
        public bool OnAutoOutCard()
        {
            // Only the seat the server is waiting on may play, so any other seat returns false
            // with no message sent.
            if (HNGameLogicTable.Instance.myInfo.LogicSeat != m_byOutCardPeople)
            {
                return false;
            }
            // The caller's hand must already be sorted descending, because the lead case reads its
            // last entry as the lowest value.
            byte[] byOutCardTemp = new byte[45];
            int iOutCount = 0;
            // Cleared before anything is sent, so a second call before the next snapshot returns
            // false.
            m_byOutCardPeople = 255;
            // Leading always picks cards. Following picks only when auto-play is on, and otherwise
            // sends a pass with zero cards.
            if (m_byBaseCardCount == 0 || m_bAutoCard)	//首出
                AutoOutCard(m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat], m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                    m_byBaseCardList, m_byBaseCardCount, byOutCardTemp, ref iOutCount, m_byBaseCardCount == 0);
            else
                iOutCount = 0;

            OutCardStruct OutCardInfo;
            OutCardInfo = new OutCardStruct();
            OutCardInfo.iCardCount = iOutCount;
            // The card list is filled only when at least one card was chosen. A pass sends just
            // the count of 0.
            if (iOutCount > 0)
            {
                OutCardInfo.iCardList = new byte[45];
                for (int i = 0; i < iOutCount; i++)
                {
                    OutCardInfo.iCardList[i] = byOutCardTemp[i];
                }
            }
            // The chosen cards, or a pass, are handed to the logic table to send.
            HNGameLogicTable.Instance.ToOutCard(OutCardInfo);
            return true;
        }
        /// <summary>
        /// 按设定牌型出牌
        /// </summary>
        /// <param name="iHandCard">出牌人手上牌</param>
        /// <param name="iHandCardCount">出牌人手上总张数</param>
        /// <param name="iBaseCard">基数牌列表</param>
        /// <param name="iBaseCardCount">基数牌张数</param>
        /// <param name="iResultCard">结果牌列表</param>
        /// <param name="iResultCardCount">结果牌张数</param>
        /// <param name="bFirstOut">是否首出</param>
        /// <returns></returns>
        public bool AutoOutCard(byte[] iHandCard, int iHandCardCount, byte[] iBaseCard, int iBaseCardCount, byte[] iResultCard, ref int iResultCardCount, bool bFirstOut)
        {

            // Leads the lowest group in the hand, or follows with the first candidate found that
            // beats the base. A follow that fails CanOutCard becomes a pass with count 0. It
            // always returns true.
            iResultCardCount = 0;
            if (bFirstOut)//首出
            {
                // The last card of a descending hand has the lowest value, and every card of that
                // value is taken. With a hand ending [7,5,5], both 5s are led.
                TackOutCardBySpecifyCardNum(iHandCard, iHandCardCount, iResultCard, ref iResultCardCount,
                    iHandCard[iHandCardCount - 1]);
                return true;
            }
            else	//接牌,找出比上家大的
            {
                // Searches for a beating candidate first, then checks it against the base with
                // CanOutCard.
                TackOutCardMoreThanLast(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                    ref iResultCardCount);
                // A candidate that CanOutCard rejects is turned into a pass by zeroing the count.
                if (!CanOutCard(iResultCard, iResultCardCount, iBaseCard, iBaseCardCount, iHandCard, iHandCardCount))
                    iResultCardCount = 0;
            }
            return true;
        }
        /// <summary>
        /// 能否出牌
        /// </summary>
        /// <param name="iOutCard">出牌列表</param>
        /// <param name="iOutCount">出牌张数</param>
        /// <param name="iBaseCard">基数牌列表</param>
        /// <param name="iBaseCount">基数牌张数</param>
        /// <param name="iHandCard">用户牌</param>
        /// <param name="iHandCount">用户牌张数</param>
        /// <param name="bFirstOut">是否首出</param>
        /// <returns></returns>
        public bool CanOutCard(byte[] iOutCard, int iOutCount, byte[] iBaseCard, int iBaseCount, byte[] iHandCard, int iHandCount, bool bFirstOut = false)
        {
            // A list that matches no enabled shape can never be played, leading or not.
            byte bOutShape = GetCardShape(iOutCard, iOutCount);
            if (bOutShape == 0)
                return false;
            // When leading, any recognised shape is allowed without comparing to the base.
            if (bFirstOut)
                return true;
            byte bBaseShape = GetCardShape(iBaseCard, iBaseCount);
            // Shapes are compared as numbers. A base with a higher shape number cannot be beaten
            // by a lower one.
            if (bBaseShape > bOutShape)
                return false;												//牌型不一致，不合法
            if (bBaseShape < bOutShape)
            {
                // Shape numbers of 37 and up (39 for bombs, 41 for the pair of 0x4E and 0x4F) beat
                // any lower base shape.
                if (bOutShape >= 37)										//炸弹
                    return true;
                else if (iBaseCount != iOutCount)										//如果出牌张数和基本牌张数不一致
                    return false;
                // Otherwise only specific pairs of base and play shapes can be compared, each by
                // the value of its main group. Any other pair falls to the final false.
                switch (bBaseShape)									//对牌型升序比较，若相等则比大小
                {
                    case 4:
                        {
                            if (bOutShape == 6)
                                return true;
                            break;
                        }
                    case 3:
                        {
                            if (bOutShape == 4)
                                return
                                    GetBulkBySpecifyVariationSequence(iBaseCard, iBaseCount, 1) <
                                    GetBulkBySpecifySequence(iOutCard, iOutCount, 1);
                            return false;
                        }
                    case 11:
                        {
                            if (bOutShape == 12)
                                return
                                    GetBulkBySpecifyVariationSequence(iBaseCard, iBaseCount, 2) <
                                    GetBulkBySpecifySequence(iOutCard, iOutCount, 2);
                            return false;
                        }
                    // For these odd base shapes only the next shape number up can beat them,
                    // compared by the main value of the three-card runs.
                    case 13:
                    case 15:
                    case 17:
                    case 19:
                    case 21:
                        {
                            if (bOutShape == bBaseShape + 1)
                                return
                                    GetBulkBySpecifyVariationSequence(iBaseCard, iBaseCount, 3) <
                                    GetBulkBySpecifySequence(iOutCard, iOutCount, 3);
                            return false;
                        }
                    case 27:
                    case 29:
                    case 31:
                    case 33:
                    case 35:
                        {
                            if (bOutShape == bBaseShape + 1)
                                return
                                    GetBulkBySpecifyVariationSequence(iBaseCard, iBaseCount, 4) <
                                    GetBulkBySpecifySequence(iOutCard, iOutCount, 4);
                            return false;
                        }
                    // Three-card shapes with different kickers are compared by the value held
                    // exactly three times in each list.
                    case 9:
                        {
                            if (bOutShape == 10)
                                return GetBulkBySpecifyCardCount(iBaseCard, iBaseCount, 3) < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 3);
                            return false;
                        }
                    case 18:
                        {
                            if (bOutShape == 20 || bOutShape == 22)
                                return GetBulkBySpecifyCardCount(iBaseCard, iBaseCount, 3) < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 3);
                            return false;
                        }
                    case 24:
                        {
                            if (bOutShape == 25)
                                return GetBulkBySpecifyCardCount(iBaseCard, iBaseCount, 4) < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 4);
                            return false;
                        }
                    case 32:
                        {
                            if (bOutShape == 34)
                                return GetBulkBySpecifyCardCount(iBaseCard, iBaseCount, 4) < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 4);
                            return false;
                        }
                    case 20:
                        {
                            if (bOutShape == 22)
                            {
                                return GetBulkBySpecifySequence(iBaseCard, iBaseCount, 3) < GetBulkBySpecifySequence(iOutCard, iOutCount, 3);
                            }
                            return false;
                        }
                    default:
                        break;
                }
                return false;											//根本没有可比性，不合法
            }
            else//如果牌型一样
            {
                // Same shape: compare main values, with extra card-count checks for runs and
                // bombs.
                switch (bBaseShape)
                {
                    // For singles and pairs the lowest plain value decides. Base 0x05 against 0x08
                    // compares 6 with 9, so the play is allowed.
                    case 1:		//单牌
                    case 2:		//对牌
                    case 7:
                        {
                            return GetBulkBySepcifyMinOrMax(iBaseCard, iBaseCount, 1) < GetBulkBySepcifyMinOrMax(iOutCard, iOutCount, 1);
                        }
                    // A bomb with more cards beats one with fewer, whatever their values. Equal
                    // counts compare the lowest value.
                    case 39:    //炸弹
                        {
                            if (iBaseCount > iOutCount)
                                return false;
                            else if (iBaseCount == iOutCount)
                            {
                                return GetBulkBySepcifyMinOrMax(iBaseCard, iBaseCount, 1) < GetBulkBySepcifyMinOrMax(iOutCard, iOutCount, 1);
                            }
                            return true;
                        }
                    // Shape 5 compares the highest value instead of the lowest.
                    case 5:
                        {
                            return GetBulkBySepcifyMinOrMax(iBaseCard, iBaseCount, 255) <
                                GetBulkBySepcifyMinOrMax(iOutCard, iOutCount, 255);
                        }

                    // Runs must have the same length and are compared by their lowest value. Base
                    // 3-4-5-6-7 loses to 4-5-6-7-8 because 3 < 4.
                    case 4:		//顺子
                    case 6:
                    case 12:    //连对
                    case 14:
                    case 28:
                        {
                            if (iOutCount != iBaseCount)
                                return false;
                            return GetBulkBySepcifyMinOrMax(iBaseCard, iBaseCount, 1)
                                < GetBulkBySepcifyMinOrMax(iOutCard, iOutCount, 1);
                        }
                    // Three-card shapes compare the value held exactly three times in each. Base
                    // 5-5-5-8-9 against 7-7-7-4-4 compares 5 with 7.
                    case 8:		//以下牌相同的牌
                    case 9:
                    case 10:
                        {
                            return GetBulkBySpecifyCardCount(iBaseCard, iBaseCount, 3) < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 3);
                        }
                    // Four-card shapes compare the value held exactly four times in each.
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                        {
                            return GetBulkBySpecifyCardCount(iBaseCard, iBaseCount, 4) < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 4);
                        }
                    // Three-card runs compare the lowest value held three times in the base with
                    // the highest value held three times in the play.
                    case 16:			//以下牌开始比较
                    case 18:
                    case 20:
                    case 22:
                        {
                            if (iOutCount != iBaseCount)
                                return false;
                            return GetBulkBySpecifySequence(iBaseCard, iBaseCount, 3)
                                < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 3);
                        }
                    case 30:			//以下牌开始比较
                    case 32:
                    case 34:
                    case 36:
                        {
                            return GetBulkBySpecifySequence(iBaseCard, iBaseCount, 4)
                                < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 4);
                        }
                    // Shape 38 compares the suit nibble of the first card in each list.
                    case 38:
                        {
                            return GetCardHuaKind(iBaseCard[0]) < GetCardHuaKind(iOutCard[0]);
                        }
                    // Two shape-37 lists never beat each other.
                    case 37:
                        {
                            return false;
                        }
                    case 3:
                        {
                            if (iOutCount != iBaseCount)
                                return false;

                            return
                                GetBulkBySpecifyVariationSequence(iBaseCard, iBaseCount, 1) <
                                GetBulkBySpecifyVariationSequence(iOutCard, iOutCount, 1);
                        }
                    case 11:
                        {
                            if (iOutCount != iBaseCount)
                                return false;
                            return
                                GetBulkBySpecifyVariationSequence(iBaseCard, iBaseCount, 2) <
                                GetBulkBySpecifyVariationSequence(iOutCard, iOutCount, 2);
                        }
                    case 13:			//以下牌开始比较
                    case 15:
                    case 17:
                    case 19:
                    case 21:
                        {
                            if (iOutCount != iBaseCount)
                                return false;
                            return
                                GetBulkBySpecifyVariationSequence(iBaseCard, iBaseCount, 3) <
                                GetBulkBySpecifyVariationSequence(iOutCard, iOutCount, 3);
                        }
                    case 27:			//以下牌开始比较
                    case 29:
                    case 31:
                    case 33:
                    case 35:
                        {
                            if (iOutCount != iBaseCount)
                                return false;
                            return GetBulkBySpecifySequence(iBaseCard, iBaseCount, 4) < GetBulkBySpecifyCardCount(iOutCard, iOutCount, 4);
                        }
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// 获取牌最小指
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌张数</param>
        /// <param name="MinOrMax">最大或最小</param>
        /// <param name="bExtVal">是否需要从优先级检查</param>
        /// <returns></returns>
        int GetBulkBySepcifyMinOrMax(byte[] iCardList, int iCardCount, int MinOrMax, bool bExtVal = false)
        {
            // MinOrMax 1 returns the lowest value, 255 returns the highest, and any other number
            // returns the first card's value. bExtVal switches to extended values.
            int temp = GetCardBulk(iCardList[0], bExtVal);
            if (MinOrMax == 1)
            {
                for (int k = 1; k < iCardCount; k++)
                {
                    if (GetCardBulk(iCardList[k], bExtVal) < temp)
                        temp = GetCardBulk(iCardList[k], bExtVal);
                }
            }
            else
                if (MinOrMax == 255)
                {
                    for (int k = 1; k < iCardCount; k++)
                    {
                        if (GetCardBulk(iCardList[k], bExtVal) > temp)
                            temp = GetCardBulk(iCardList[k], bExtVal);
                    }
                }

            return temp;
        }
        /// <summary>
        /// 获取指定牌顺序位的号
        /// </summary>
        /// <param name="iCardList">牌</param>
        /// <param name="iCardCount">张数</param>
        /// <param name="iSequence">位置</param>
        /// <returns></returns>
        byte GetBulkBySpecifySequence(byte[] iCardList, int iCardCount, int iSequence = 3)
        {
            // Counts plain values, then returns the lowest value from 0 to 14 held exactly
            // iSequence times. With values 3,3,3,4,4,4 and iSequence 3 this gives 3. If none is
            // found it returns 0.
            int[] iBuffer = new int[18];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }
            for (int i = 0; i < iCardCount; i++)
            {
                iBuffer[GetCardBulk(iCardList[i])]++;								//取得比较值，并且与各值出现的次数一一对应起来
            }

            for (int type = 0; type < 15; type++)										//从小到大排？
            {
                if (iBuffer[type] == iSequence)
                {
                    return (byte)type;
                }
            }
            return 0;
        }
        /// <summary>
        /// 获取指定牌变化顺序位
        /// </summary>
        /// <param name="iCardList">牌</param>
        /// <param name="iCardCount">张数</param>
        /// <param name="iSequence">位置</param>
        /// <returns></returns>
        byte GetBulkBySpecifyVariationSequence(byte[] iCardList, int iCardCount, int iSequence = 3)
        {
            // Scans values downward from 17 and records up to three of the highest values held
            // exactly iSequence times, from highest to lowest.
            int iTempOne = 0;
            int iTempTwo = 0;
            int iTempThree = 0;

            byte[] iBuffer = new byte[18];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }
            for (int i = 0; i < iCardCount; i++)
            {
                iBuffer[GetCardBulk(iCardList[i])]++;								//取得比较值，并且与各值出现的次数一一对应起来
            }

            for (int type = 17; type > 0; type--)
            {
                if (iBuffer[type] == iSequence)
                {
                    iTempOne = type;
                    for (int next1 = type - 1; next1 > 0; next1--)
                    {
                        if (iBuffer[next1] == iSequence)
                        {
                            iTempTwo = next1;
                            for (int next2 = next1 - 1; next2 > 0; next2--)
                            {
                                if (iBuffer[next2] == iSequence)
                                {
                                    iTempThree = next2;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }
            // A result other than 0 comes only when the highest such value is 15. Triples at 15,
            // 14 and 13 give 13, triples at 15 and 14 alone give 2, and triples at 15, 4 and 3
            // give 4.
            if (iTempOne == 15)//如果最大的是2
            {
                if (iTempTwo == 14)//如果第二最大的是K。。。
                {
                    if (iTempThree == 0)//3 3 3 4 4 4 2 2 2
                        return 2;
                    else
                        return (byte)iTempThree;
                }
                else
                    return (byte)iTempTwo;
            }
            // When the highest matching value is not 15, the result is 0.
            return 0;
        }
        /// <summary>
        /// 输出指定牌
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌个数</param>
        /// <param name="iBuffer">基本buff</param>
        /// <param name="iBufferCardCount">牌基本个数</param>
        /// <param name="iCard">牌</param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        bool TackOutCardBySpecifyCardNum(byte[] iCardList, int iCardCount, byte[] iBuffer, ref int iBufferCardCount, byte iCard, bool bExtVal = false)
        {
            // Collects every card whose value equals iCard's value, in hand order, and returns
            // true if at least one was found.
            iBufferCardCount = 0;

            byte val = (byte)GetCardBulk(iCard, bExtVal);
            for (int i = 0; i < iCardCount; i++)
            {
                if (GetCardBulk(iCardList[i], bExtVal) == val)
                {
                    iBuffer[iBufferCardCount++] = iCardList[i];
                }
            }

            return iBufferCardCount != 0;
        }
        /// <summary>
        /// 顺牌
        /// </summary>
        /// <param name="iHandCard">手上牌</param>
        /// <param name="iHandCardCount">手上牌总数</param>
        /// <param name="iBaseCard">基数牌</param>
        /// <param name="iBaseCardCount">基数牌总数</param>
        /// <param name="iResultCard">候选牌</param>
        /// <param name="iResultCardCount">候选牌个数</param>
        /// <param name="bExtVal">是否从优先级顺序检查</param>
        /// <returns></returns>
        bool TackOutCardMoreThanLast(byte[] iHandCard, int iHandCardCount, byte[] iBaseCard, int iBaseCardCount, byte[] iResultCard, ref int iResultCardCount, bool bExtVal = false)
        {
            // Tries the method matching the base shape first. If that finds nothing it clears the
            // result and tries shape-specific fallbacks, and finally any bomb or the 0x4E/0x4F
            // pair. iResultCard must hold at least 45 entries because the fallbacks clear that
            // many.
            byte[] iBufferCard = new byte[45];
            iResultCardCount = 0;
            int iBaseShape = GetCardShape(iBaseCard, iBaseCardCount);//手上出入牌形
            switch (iBaseShape)
            {
                case 1:
                case 2:
                case 7:
                case 39:
                    // Collects the hand's cards that sit in groups of exactly the base size, in
                    // ascending value order. A pair inside a triple is not offered here.
                    byte temp = (byte)TackOutBySepcifyCardNumCount(iHandCard, iHandCardCount, iBufferCard, (byte)iBaseCardCount);
                    do
                    {
                        if (temp > 0)					//出现的次数
                        {
                            // Finds the first group, stepping by the base size, whose value beats
                            // the base. If the single cards have values [4,9,12] and the base
                            // value is 6, the index is 1 and the 9 is taken.
                            byte bIndex = GetSerialByMoreThanSpecifyCard(iBufferCard, temp, iBaseCard[0],
                                (byte)iBaseCardCount);
                            Array.ConstrainedCopy(iBufferCard, bIndex, iResultCard, 0, iBaseCardCount);
                            // If no group beat the base, the index is 0 and the lowest group is
                            // copied. This check then leaves the count at 0.
                            if (CompareOnlyOne(iBaseCard[0], iResultCard[0]) == true)
                                iResultCardCount = iBaseCardCount;
                        }
                    } while (false);
                    break;
                // Three with one, three with two and three with a pair use TackOutThreeX with
                // kicker mode 1, 2 and 3.
                case 8:
                    if (TackOutThreeX(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 1) != 0)
                        return true;
                    break;
                case 9:
                    if (TackOutThreeX(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 2) != 0)
                        return true;
                    break;
                case 10:
                    if (TackOutThreeX(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 3) != 0)
                        return true;
                    break;
                // Shapes 5 and 6 search nothing here and go straight to the fallbacks.
                case 5:
                    break;
                // Runs of singles, pairs and triples use TackOutSequence with group sizes 1, 2 and
                // 3.
                case 4:
                    if (TackOutSequence(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 1) != false)
                        return true;
                    break;
                case 6:
                    break;
                case 12:
                    if (TackOutSequence(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 2) != false)
                        return true;
                    break;
                case 14:
                    if (TackOutSequence(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 3) != false)
                        return true;
                    break;
                // Three-card runs with wings use TrackOut3XSequence. Its return value is ignored
                // here, but it zeroes the count on failure, so the fallbacks still run.
                case 16:
                    TrackOut3XSequence(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                        ref iResultCardCount, 1);
                    break;
                case 18:
                    if (TrackOut3XSequence(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 2) != false)
                        return true;

                    break;
                case 20:
                    if (TrackOut3XSequence(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                            ref iResultCardCount, 3) != false)
                        return true;
                    break;
                // Shape 22 needs a run of triples plus a run of pairs from
                // TrackOut3Sequence2Sequence.
                case 22:
                    if (TrackOut3Sequence2Sequence(iHandCard, iHandCardCount, iBaseCard, iBaseCardCount, iResultCard,
                        ref iResultCardCount))
                        return true;
                    break;
                default:
                    iResultCardCount = 0;
                    break;
            }

            // Shape-specific fallbacks run only when the first search found nothing.
            if (iResultCardCount == 0)
            {
                for (int i = 0; i < 45; i++)
                {
                    iResultCard[i] = 0;
                }
                switch (iBaseShape)
                {
                    case 1:
                    case 2:
                        // Singles and pairs may be taken out of larger groups here.
                        if (TackOutCardByNoSameShape(iHandCard, iHandCardCount, iResultCard, ref iResultCardCount,
                            iBaseCard, iBaseCardCount))
                            return true;//这种牌型只需张数一样即可
                        break;
                    case 39:
                        // A bomb can only be beaten by a larger group of equal value, so the
                        // search asks for one more card than the base.
                        if (TackOutBomb(iHandCard, iHandCardCount, iResultCard, ref iResultCardCount, iBaseCardCount + 1))
                            return true;
                        break;
                    default:
                        break;
                }

            }
            // Last resort for any base shape: a four-card or larger bomb, or the 0x4E/0x4F pair.
            if (iResultCardCount == 0)					//如果还没找到，所有牌统一对待
            {
                for (int i = 0; i < 45; i++)
                {
                    iResultCard[i] = 0;
                }
                TackOutMoreThanLastShape(iHandCard, iHandCardCount, iResultCard, ref iResultCardCount,
                    iBaseCard, iBaseCardCount);
            }
            return true;
        }
        /// <summary>
        /// 出更多牌型
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌列表张数</param>
        /// <param name="iResultCard">候选牌</param>
        /// <param name="iResultCardCount">候选牌张数</param>
        /// <param name="iBaseCard">基础牌</param>
        /// <param name="iBaseCardCount">基础牌张数</param>
        /// <returns></returns>
        bool TackOutMoreThanLastShape(byte[] iCardList, int iCardCount, byte[] iResultCard, ref int iResultCardCount, byte[] iBaseCard, int iBaseCardCount)
        {
            // The base shape is computed but not used. The search is always for a bomb of at least
            // four cards.
            iResultCardCount = 0;
            int iBaseShape = GetCardShape(iBaseCard, iBaseCardCount);

            TackOutBomb(iCardList, iCardCount, iResultCard, ref iResultCardCount, 4);

            return true;
        }

        bool TackOutBomb(byte[] iCardList, int iCardCount, byte[] iResultCard, ref int iResultCardCount, int iNumCount = 4)
        {
            // Takes the smallest group size from iNumCount to 8 that exists in the hand, then the
            // lowest-valued group of that size. If none exists it tries the 0x4E/0x4F pair. It
            // always returns true.
            iResultCardCount = 0;
            byte[] iBuffCard = new byte[45];
            byte bCount = GetBombCount(iCardList, iCardCount, iNumCount);
            if (bCount < 0)//无炸弹
                return false;
            // Only the first k cards of the buffer are copied, which is the lowest-valued group of
            // exactly k, because the buffer lists groups in ascending value order.
            for (int k = iNumCount; k < 9; k++)
            {
                int iBuffCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffCard, (byte)k);
                if (iBuffCount > 0)
                {
                    Array.ConstrainedCopy(iBuffCard, 0, iResultCard, 0, k);
                    iResultCardCount = k;
                    break;
                }
            }

            // The 0x4E/0x4F pair is tried only when no group of the requested size was found.
            if (iResultCardCount == 0) //如果没有炸弹,找火箭
            {
                TackOutKingBomb(iCardList, iCardCount, iResultCard, ref iResultCardCount);
            }

            return true;
        }
        /// <summary>
        /// 火箭
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌张数</param>
        /// <param name="iResultCard">候选牌</param>
        /// <param name="iResultCardCount">候选牌张数</param>
        /// <returns></returns>
        bool TackOutKingBomb(byte[] iCardList, int iCardCount, byte[] iResultCard, ref int iResultCardCount)
        {
            // Succeeds only when the hand holds exactly one 0x4E and exactly one 0x4F. They are
            // placed at result positions 0 and 1 and the count becomes 2.
            iResultCardCount = 0;
            byte[] bCardBuffer = new byte[8];
            int iResultCount = 0;
            byte bcardCount; 
            int one = 1;
            bcardCount = TackOutBySpecifyCard(iCardList, iCardCount, bCardBuffer, ref iResultCount,
            0x4E); //黑方
            // Zero or more than one 0x4E fails before 0x4F is looked at.
            if (bcardCount != one)
                return false;
            Array.ConstrainedCopy(bCardBuffer, 0, iResultCard, 0, bcardCount);

            bcardCount = TackOutBySpecifyCard(iCardList, iCardCount, bCardBuffer, ref iResultCount,
              0x4F); //红方
            if (bcardCount != one)
                return false;
            Array.ConstrainedCopy(bCardBuffer, 0, iResultCard, (int)one, bcardCount);

            iResultCardCount = 2;
            return iResultCardCount != 0;
        }

        /// <summary>
        /// 输出指定牌
        /// </summary>
        /// <param name="iCardList">牌集合</param>
        /// <param name="iCardCount">牌总数</param>
        /// <param name="bCardBuffer">输出牌缓存</param>
        /// <param name="iResultCardCount">输出牌总数</param>
        /// <param name="bCard">指定牌</param>
        /// <returns></returns>
        public byte TackOutBySpecifyCard(byte[] iCardList, int iCardCount, byte[] bCardBuffer, ref int iResultCardCount, byte bCard)
        {
            // Matches whole card bytes, so suit and number must both be equal. Returns the number
            // of matches, which are also written to bCardBuffer.
            iResultCardCount = 0;
            for (int i = 0; i < iCardCount; i++)
            {
                if (iCardList[i] == bCard)
                {
                    bCardBuffer[iResultCardCount++] = iCardList[i];
                }

            }
            return (byte)iResultCardCount;
        }
        /// <summary>
        /// 不带类型牌列表
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌列表张数</param>
        /// <param name="iResultCard">候选牌列表</param>
        /// <param name="iResultCardCount">候选牌列表张数</param>
        /// <param name="iBaseCard">基础牌列表</param>
        /// <param name="iBaseCardCount">基础牌列表张数</param>
        /// <returns></returns>
        bool TackOutCardByNoSameShape(byte[] iCardList, int iCardCount, byte[] iResultCard, ref int iResultCardCount, byte[] iBaseCard, int iBaseCardCount)
        {
            // Finds a single or pair by taking cards from a larger group that beats the base. An
            // empty hand returns false.
            if (iCardCount < 1)
            {
                return false;
            }
            iResultCardCount = 0;
            byte[] bCardNumCount = new byte[18];
            for (int i = 0; i < bCardNumCount.Length; i++)
            {
                bCardNumCount[i] = 0;
            }
            // Only the first base card's value is used, which is enough for singles and pairs.
            int iBaseBulk = GetCardBulk(iBaseCard[0]);
            //计算牌列表中每一张牌的个数
            for (int i = 0; i < iCardCount; ++i)
            {
                bCardNumCount[GetCardBulk(iCardList[i])]++;
            }
            //寻找大过上家的牌是单还是对
            for (int j = 0; j < 18; j++)
            {
                // Looks for a value held more times than the base size but fewer than four times,
                // so bombs are never split. With a base single of value 5 and a pair of value 9 in
                // hand, one 9 is taken.
                if (bCardNumCount[j] < 4 && bCardNumCount[j] > iBaseCardCount && j > iBaseBulk)
                {
                    for (int k = 0; k < iCardCount; k++)
                    {
                        if (GetCardBulk(iCardList[k]) == j)
                        {
                            iResultCard[iResultCardCount++] = iCardList[k];
                            // Returns as soon as the result holds as many cards as the base.
                            if (iResultCardCount == iBaseCardCount)
                                return true;
                        }
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// 三个带连对
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="iBaseCard"></param>
        /// <param name="iBaseCount"></param>
        /// <param name="iResultCard"></param>
        /// <param name="iResultCardCount"></param>
        /// <returns></returns>
        bool TrackOut3Sequence2Sequence(byte[] iCardList, int iCardCount, byte[] iBaseCard, int iBaseCount, byte[] iResultCard, ref int iResultCardCount)
        {
            // Builds a play of triple runs plus pair runs: it finds a triple run above the base's
            // triples, removes it from a copy of the hand, then finds a pair run in what is left.
            iResultCardCount = 0;
            if (iCardCount < iBaseCount)
            {
                return false;
            }
            byte[] iBuffer = new byte[45];
            int iThreeCount = 0;			//3的张数
            int iDoubleCount;				//2的张数
            //统计3的个数
            {
                // Counts the cards in the base's exact triples. At least 6, two triples, is
                // required.
                iThreeCount = TackOutBySepcifyCardNumCount(iBaseCard, iBaseCount, iBuffer, 3);
                if (iThreeCount < 6)
                    return false;
                // The base's triple cards act as the base for TackOutSequence, which needs
                // iThreeCount / 3 consecutive triples above them.
                if (!TackOutSequence(iCardList, iCardCount, iBuffer, iThreeCount, iResultCard, ref iResultCardCount,
                    4 - 1))
                    return false;
                //删除所找到的 3
                {
                    // The triples are removed from a copy, so the caller's hand array is not
                    // changed.
                    byte[] cardTemp = new byte[45];
                    int bCardTempCount = iCardCount;
                    Array.ConstrainedCopy(iCardList, 0, cardTemp, 0, iCardCount);
                    RemoveCard(iResultCard, iResultCardCount, cardTemp, bCardTempCount);
                    bCardTempCount -= iResultCardCount;
                    iDoubleCount = iBaseCount - iResultCardCount;
                    byte[] cardDouble = new byte[45];
                    int iDoubleResultCount = 0;
                    // The pair search uses the base's pair cards as the target length and bNoComp
                    // true, so any pair run starting above value 2 will do.
                    iThreeCount = TackOutBySepcifyCardNumCount(iBaseCard, iBaseCount, iBuffer, 2);
                    if (!TackOutSequence(cardTemp, bCardTempCount, iBuffer, iThreeCount, cardDouble,
                            ref iDoubleResultCount, 2, true))
                        return false;
                    // The pair run is appended right after the triples.
                    Array.ConstrainedCopy(cardDouble, 0, iResultCard, iResultCardCount, iDoubleResultCount);
                    iResultCardCount = iResultCardCount + iDoubleResultCount;

                }
                return true;
            }
        }
        /// <summary>
        /// 三顺+翅膀
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="iBaseCard"></param>
        /// <param name="iBaseCount"></param>
        /// <param name="iResultCard"></param>
        /// <param name="iResultCardCount"></param>
        /// <param name="xValue"></param>
        /// <returns></returns>
        bool TrackOut3XSequence(byte[] iCardList, int iCardCount, byte[] iBaseCard, int iBaseCount, byte[] iResultCard, ref int iResultCardCount, int xValue)
        {
            // Finds a triple run above the base's triples, then fills the remaining base cards
            // with wings from what is left. The wings come from singles, then pairs, then triples
            // (modes 1 and 2), or from pairs and then two cards of each triple (mode 3).
            iResultCardCount = 0;
            if (iCardCount < iBaseCount)
            {
                return false;
            }
            byte[] iBuffer = new byte[45];
            int iThreeCount = 0;			//3的张数
            int iDoubleCount;				//2的张数
            //统计3的个数
            {
                iThreeCount = TackOutBySepcifyCardNumCount(iBaseCard, iBaseCount, iBuffer, 3);
                if (iThreeCount < 6)
                    return false;
                if (!TackOutSequence(iCardList, iCardCount, iBuffer, iThreeCount, iResultCard, ref iResultCardCount,
                    3))
                    return false;
                //删除所找到的 3
                {
                    byte[] cardTemp = new byte[45];
                    int bCardTempCount = iCardCount;
                    Array.ConstrainedCopy(iCardList, 0, cardTemp, 0, iCardCount);
                    RemoveCard(iResultCard, iResultCardCount, cardTemp, bCardTempCount);
                    bCardTempCount -= iResultCardCount;
                    // The number of wing cards still needed equals the base length minus the
                    // triple cards found. A base of 3-3-3-4-4-4-5-6 needs 8 - 6 = 2.
                    iDoubleCount = iBaseCount - iResultCardCount;
                    switch (xValue)
                    {
                        // Singles are used first. If there are too few, all of them are taken and
                        // the rest comes from the front of the pairs buffer, then the triples
                        // buffer.
                        case 1:
                        case 2:
                            iThreeCount = TackOutBySepcifyCardNumCount(cardTemp, bCardTempCount, iBuffer, 1);
                            if (iThreeCount >= iDoubleCount)
                            {
                                Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iDoubleCount);
                                iResultCardCount += iDoubleCount;
                            }
                            else
                            {
                                Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iThreeCount);
                                iResultCardCount += iThreeCount;
                                iDoubleCount -= iThreeCount;
                                iThreeCount = TackOutBySepcifyCardNumCount(cardTemp, bCardTempCount, iBuffer, 2);
                                if (iThreeCount >= iDoubleCount)
                                {
                                    Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iDoubleCount);
                                    iResultCardCount += iDoubleCount;
                                }
                                else
                                {
                                    Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iThreeCount);
                                    iResultCardCount += iThreeCount;
                                    iDoubleCount -= iThreeCount;
                                    iThreeCount = TackOutBySepcifyCardNumCount(cardTemp, bCardTempCount, iBuffer, 3);
                                    if (iThreeCount >= iDoubleCount)
                                    {
                                        Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iDoubleCount);
                                        iResultCardCount += iDoubleCount;
                                    }
                                }
                            }
                            break;
                        // Whole pairs are used first, then two cards from each remaining triple
                        // through TackOutMuchToFew.
                        case 3://整对
                            iThreeCount = TackOutBySepcifyCardNumCount(cardTemp, bCardTempCount, iBuffer, 2);
                            if (iThreeCount >= iDoubleCount)
                            {
                                Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iDoubleCount);
                                iResultCardCount += iDoubleCount;
                            }
                            else
                            {
                                Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iThreeCount);
                                iResultCardCount += iThreeCount;
                                iDoubleCount -= iThreeCount;
                                // TackOutMuchToFew reports the number of cards it collected
                                // through iThreeCount, two per triple.
                                TackOutMuchToFew(cardTemp, bCardTempCount, iBuffer, ref iThreeCount, 3, 2);
                                if (iThreeCount >= iDoubleCount)
                                {
                                    Array.ConstrainedCopy(iBuffer, 0, iResultCard, iResultCardCount, iDoubleCount);
                                    iResultCardCount += iDoubleCount;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    // Success needs exactly the base's card count. Anything else is reset to 0 and
                    // reported as failure.
                    if (iResultCardCount == iBaseCount)
                        return true;
                    else
                    {
                        iResultCardCount = 0;
                        return false;
                    }

                }
            }
        }
        /// <summary>
        /// 输出多对牌
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="iDoubleBuffer"></param>
        /// <param name="iBufferCardCount"></param>
        /// <param name="iCardMuch"></param>
        /// <param name="iCardFew"></param>
        /// <returns></returns>
        int TackOutMuchToFew(byte[] iCardList, int iCardCount, byte[] iDoubleBuffer, ref int iBufferCardCount,
            byte iCardMuch, byte iCardFew)
        {
            // Collects the cards of every group held exactly iCardMuch times, then copies the
            // first iCardFew cards of each group. With triples of 5 and 9 and iCardFew 2, the
            // result is two 5s and two 9s, and the return value is 2.
            iBufferCardCount = 0;
            int iMuch = 0;
            byte[] iBuffer = new byte[45];
            int iBufferCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffer, iCardMuch);
            if (iBufferCount <= 0)
            {
                return iMuch;
            }
            else
            {
                // Steps by the group size, which relies on TackOutBySepcifyCardNumCount listing
                // each group's cards next to each other.
                for (int i = 0; i < iBufferCount; i += iCardMuch)
                {
                    Array.ConstrainedCopy(iBuffer, i, iDoubleBuffer, iBufferCardCount, iCardFew);
                    iBufferCardCount += iCardFew;
                    ++iMuch;
                }
            }
            return iMuch;
        }

        /// <summary>
        /// 顺子、连队、飞机顺、四顺、四顺2对牌
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌列表张数</param>
        /// <param name="iBaseCard">基础牌列表</param>
        /// <param name="iBaseCount">基础牌列表张数</param>
        /// <param name="iResultCard">候选牌列表</param>
        /// <param name="iResultCount">候选牌列表张数</param>
        /// <param name="xSequence">变化指定值</param>
        /// <param name="bNoComp">是否比较</param>
        /// <returns></returns>
        bool TackOutSequence(byte[] iCardList, int iCardCount, byte[] iBaseCard, int iBaseCount, byte[] iResultCard, ref int iResultCount, int xSequence, bool bNoComp = false)
        {
            // Finds xSequence-sized groups of consecutive values above the base's lowest group,
            // skipping four-card groups. It writes the cards in ascending order and returns false
            // if no run of the needed length exists.
            iResultCount = 0;
            byte[] iBuffer = new byte[45];

            //将所有牌放入buffer并且除去炸弹			
            int iTempBuffCount = iCardCount;
            Array.ConstrainedCopy(iCardList, 0, iBuffer, 0, iCardCount);
            byte[] iBombCard = new byte[45];
            int iBombCount = 0;

            int iBegin = 0;
            int iStraightTemp = 0;
            int iStraightCount = 0;

            int iOldCount = iBaseCount;
            int[] iCardCountBuffer = new int[18];
            for (int i = 0; i < iCardCountBuffer.Length; i++)
            {
                iCardCountBuffer[i] = 0;
            }
            int iCardNumCount = 0;
            // Four-card groups are set aside so a run never breaks up a bomb, then the remaining
            // hand is sorted ascending with bSysSort.
            TackOutAllBomb(iBuffer, iTempBuffCount, iBombCard, ref iBombCount, 4);
            //删除
            RemoveCard(iBombCard, iBombCount, iBuffer, iTempBuffCount);
            iTempBuffCount -= iBombCount;
            //从小到大排
            SortCard(iBuffer, null, (byte)iTempBuffCount, true);
            //统计每个牌的个数
            for (int i = 0; i < iTempBuffCount; i++)
            {
                // Counts each plain value in the bomb-free hand. These counts decide which values
                // can join a run.
                iCardCountBuffer[GetCardBulk(iBuffer[i])]++;
            }

            switch (xSequence)
            {
                case 1://连牌
                    {
                        // A single run needs as many values as the base has cards.
                        iOldCount = iBaseCount;
                        if (!bNoComp)
                        {
                            // The search starts one value above the base's lowest single. For base
                            // 3-4-5-6-7 it starts at 4.
                            iBegin = GetSequenceStartPostion(iBaseCard, iBaseCount);
                        }
                        else
                            iBegin = 2;
                        // The search stops before 15, so a run never uses value 15 or the two top
                        // values. A gap resets the run.
                        for (int i = iBegin + 1; i < 15; i++)
                        {
                            if (iCardCountBuffer[i] >= 1)
                            {
                                if (iStraightTemp == 0)
                                    iStraightTemp = i;
                                iStraightCount++;
                                if (iStraightCount == iOldCount)
                                    break;
                            }
                            else
                            {
                                iStraightTemp = 0;
                                iStraightCount = 0;
                            }
                        }

                        // With 4 to 8 in hand and a five-card base starting at 3, the run found is
                        // 4..8. Without five consecutive values it fails.
                        if (iStraightCount != iOldCount)		//如果没有顺子
                            return false;
                        // Walks the ascending buffer and takes one card for each value from the
                        // run start upward.
                        for (int i = 0; i < iTempBuffCount; i++)
                        {
                            if (GetCardBulk(iBuffer[i]) == iStraightTemp)
                            {
                                iResultCard[iResultCount++] = iBuffer[i];
                                iStraightTemp++;
                                iStraightCount--;
                            }
                            if (iStraightCount == 0)
                                return true;

                        }
                    }
                    break;
                case 2://对带
                    {
                        // Pair runs need half the base count in values, each held at least twice.
                        iOldCount = iBaseCount / 2;
                        if (!bNoComp)
                        {
                            iBegin = GetSequenceStartPostion(iBaseCard, iBaseCount, 2);
                        }
                        else
                            iBegin = 2;
                        for (int i = iBegin + 1; i < 15; i++)
                        {
                            if (iCardCountBuffer[i] >= 2)
                            {
                                if (iStraightTemp == 0)
                                    iStraightTemp = i;
                                iStraightCount++;
                                if (iStraightCount == iOldCount)
                                    break;
                            }
                            else
                            {
                                iStraightTemp = 0;
                                iStraightCount = 0;
                            }
                        }

                        if (iStraightCount != iOldCount)		//如果没有顺子
                            return false;
                        iCardNumCount = 0;
                        for (int i = 0; i < iTempBuffCount; i++)
                        {
                            if (GetCardBulk(iBuffer[i]) == iStraightTemp)
                            {
                                iResultCard[iResultCount++] = iBuffer[i];
                                iCardNumCount++;
                            }
                            // After two cards of the current value are taken, the search moves to
                            // the next value.
                            if (iCardNumCount == 2)
                            {
                                iCardNumCount = 0;
                                iStraightTemp++;
                                iStraightCount--;
                                if (iStraightCount == 0)
                                {
                                    return true;
                                }
                            }

                        }
                    }
                    break;
                case 3://三
                    {
                        // Triple runs need a third of the base count in values, each held at least
                        // three times. TrackOut3XSequence passes only the triple card count here.
                        iOldCount = iBaseCount / 3;
                        if (!bNoComp)
                        {
                            iBegin = GetSequenceStartPostion(iBaseCard, iBaseCount, 3);
                        }
                        else
                            iBegin = 2;
                        for (int i = iBegin + 1; i < 15; i++)
                        {
                            if (iCardCountBuffer[i] >= 3)
                            {
                                if (iStraightTemp == 0)
                                    iStraightTemp = i;
                                iStraightCount++;
                                if (iStraightCount == iOldCount)
                                    break;
                            }
                            else
                            {
                                iStraightTemp = 0;
                                iStraightCount = 0;
                            }
                        }

                        if (iStraightCount != iOldCount)		//如果没有顺子
                            return false;
                        iCardNumCount = 0;
                        for (int i = 0; i < iTempBuffCount; i++)
                        {
                            if (GetCardBulk(iBuffer[i]) == iStraightTemp)
                            {
                                iResultCard[iResultCount++] = iBuffer[i];
                                iCardNumCount++;
                                if (iCardNumCount == 3)
                                {
                                    iCardNumCount = 0;
                                    iStraightTemp++;
                                    iStraightCount--;
                                    if (iStraightCount == 0)
                                    {
                                        return true;
                                    }
                                }
                            }

                        }
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// 获取牌开始位置
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌张数</param>
        /// <param name="xSequence">最大xSequence张相同的牌</param>
        /// <returns></returns>
        int GetSequenceStartPostion(byte[] iCardList, int iCardCount, int xSequence = 1)
        {
            // Returns the lowest value held exactly xSequence times in the list, or 0 if none is.
            byte[] iBuffer = new byte[18];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }
            int iTemp = 0;
            for (int i = 0; i < iCardCount; i++)
                iBuffer[GetCardBulk(iCardList[i])]++;
            for (int type = 0; type < 18; type++)
            {
                if (iBuffer[type] == xSequence)
                {
                    return type;
                }

            }
            return iTemp;
        }
        /// <summary>
        /// 输出所有炸弹
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌张数</param>
        /// <param name="iResultCard">输出牌列表</param>
        /// <param name="iResultCardCount">输出牌张数</param>
        /// <param name="iNumCount">指定张数</param>
        /// <returns></returns>
        bool TackOutAllBomb(byte[] iCardList, int iCardCount, byte[] iResultCard, ref int iResultCardCount, int iNumCount = 4)
        {
            // Appends only the cards of the smallest group size from iNumCount to 8 that exists.
            // With sizes 4 and 5 both in the hand, only the four-card groups are taken.
            iResultCardCount = 0;
            byte[] iBuffCard = new byte[45];  	//输出牌缓存
            byte bCount = GetBombCount(iCardList, iCardCount, iNumCount);
            if (bCount < 0)//无炸弹
                return false;
            // Every group of that exact size is copied, so two separate four-card groups both end
            // up in the result.
            for (int k = iNumCount; k < 9; k++)
            {
                int iTemp = TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffCard, (byte)k);
                if (iTemp > 0)
                {
                    Array.ConstrainedCopy(iBuffCard, 0, iResultCard, iResultCardCount, iTemp);
                    iResultCardCount += iTemp;
                    break;
                }
            }
            return true;
        }
        /// <summary>
        /// 获得牌张数的个数
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌张数</param>
        /// <param name="iNumCount">指定张数</param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        private byte GetBombCount(byte[] iCardList, int iCardCount, int iNumCount, bool bExtVal = false)
        {
            // Counts values 0 to 15 held at least iNumCount times. Values 16 and 17 are never
            // counted.
            int iResult = 0;
            int[] iHandCard = new int[18];
            for (int i = 0; i < iHandCard.Length; i++)
            {
                iHandCard[i] = 0;
            }
            for (int i = 0; i < iCardCount; i++)
            {
                iHandCard[GetCardBulk(iCardList[i])]++;
            }
            for (int i = 0; i < 16; i++)
            {
                if (iHandCard[i] >= iNumCount) iResult++;
            }
            return (byte)iResult;
        }

        /// <summary>
        /// 三带？
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌张数</param>
        /// <param name="iResultCard">候选牌列表</param>
        /// <param name="iResultCount">候选牌张数</param>
        /// <param name="iBaseCard">基础牌列表</param>
        /// <param name="iBaseCount">基础牌张数</param>
        /// <param name="iValue">指定值</param>
        /// <returns></returns>
        byte TackOutThreeX(byte[] iCardList, int iCardCount, byte[] iBaseCard, int iBaseCount, byte[] iResultCard, ref int iResultCount, int iValue)
        {
            // Finds a triple that beats the base's triple and adds kicker cards until the result
            // is as long as the base. It returns 1 on success, or 0 with the count cleared.
            iResultCount = 0;
            if (iCardCount < iBaseCount)
            {
                return 0;
            }

            byte[] iBuffer = new byte[45];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }
            // The base's triple value is its highest value held exactly three times.
            int iBaseVal = GetBulkBySpecifyCardCount(iBaseCard, iBaseCount, 3);//取得基本牌3的基数
            // This count is in cards, not triples, so two triples give 6.
            byte bThreeResult = (byte)TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffer, 3);			//手上3的个数
            if (bThreeResult > 0)
            {
                int iThreeCount = 0;
                // iThreeCount receives a card byte from the base triple, not a count. It is used
                // as the value to beat.
                for (int i = 0; i < iBaseCount; i++)
                {
                    if (iBaseVal == GetCardBulk(iBaseCard[i]))
                    {
                        iThreeCount = iBaseCard[i];
                        break;
                    }
                }
                if (iThreeCount == 0)
                {
                    return 0;
                }
                // Steps through the hand's triples three cards at a time and picks the first whose
                // value beats the base's.
                int iBegin = GetSerialByMoreThanSpecifyCard(iBuffer, bThreeResult, (byte)iThreeCount, 3, true);
                Array.ConstrainedCopy(iBuffer, iBegin, iResultCard, 0, 3);//不需要判断增加更多的牌
                // If no triple beat the base, the index was 0 and the lowest triple was copied.
                // This check rejects it.
                if (iBaseVal >= GetBulkBySpecifyCardCount(iResultCard, 3, 3))
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
            //将所有牌拷入buff并且除去3
            {
                // Kickers are taken from a copy of the hand with the chosen triple removed. iTemp
                // is the kicker count: 1 for three with one, 2 for three with two.
                byte[] iBuffTemp = new byte[45];
                int iBuffTempCount = iCardCount;
                Array.ConstrainedCopy(iCardList, 0, iBuffTemp, 0, iCardCount);
                RemoveCard(iResultCard, 3, iBuffTemp, iBuffTempCount);
                iBuffTempCount -= 3;
                int iTemp = iBaseCount - 3;
                switch (iValue)
                {
                    // Singles are used first, then the front of the pairs buffer, then the front
                    // of the triples buffer.
                    case 1:
                    case 2:
                        bThreeResult = (byte)TackOutBySepcifyCardNumCount(iBuffTemp, iBuffTempCount, iBuffer, 1);
                        if (bThreeResult >= iTemp)
                        {
                            Array.ConstrainedCopy(iBuffer, 0, iResultCard, 3, iTemp);
                            iResultCount = iBaseCount;
                        }
                        else
                        {
                            bThreeResult = (byte)TackOutBySepcifyCardNumCount(iBuffTemp, iBuffTempCount, iBuffer, 2);
                            if (bThreeResult >= iTemp)
                            {
                                Array.ConstrainedCopy(iBuffer, 0, iResultCard, 3, iTemp);
                                iResultCount = iBaseCount;
                            }
                            else
                            {
                                bThreeResult = (byte)TackOutBySepcifyCardNumCount(iBuffTemp, iBuffTempCount, iBuffer, 3);
                                if (bThreeResult >= 3)
                                {
                                    Array.ConstrainedCopy(iBuffer, 0, iResultCard, 3, iTemp);
                                    iResultCount = iBaseCount;
                                }
                            }
                        }
                        break;
                    // A pair kicker comes from an existing pair, or failing that from the first
                    // two cards of another triple.
                    case 3:
                        bThreeResult = (byte)TackOutBySepcifyCardNumCount(iBuffTemp, iBuffTempCount, iBuffer, 2);
                        if (bThreeResult > 0)
                        {
                            Array.ConstrainedCopy(iBuffer, 0, iResultCard, 3, iTemp);
                            iResultCount = iBaseCount;
                        }
                        else
                        {
                            bThreeResult = (byte)TackOutBySepcifyCardNumCount(iBuffTemp, iBuffTempCount, iBuffer, 3);
                            if (bThreeResult >= 3)
                            {
                                Array.ConstrainedCopy(iBuffer, 0, iResultCard, 3, iTemp);
                                iResultCount = iBaseCount;
                            }
                        }
                        break;
                    default:
                        iResultCount = 0;
                        break;
                }
            }
            // Only a result exactly as long as the base counts as found.
            if (iResultCount == iBaseCount)
                return 1;
            else
            {
                iResultCount = 0;
                return 0;
            }
        }

        public int RemoveCard(byte[] iRemoveCard, int iRemoveCount, byte[] iCardList, int iCardCount)
        {
            // Zeroes the first match of each card to remove, then packs the remaining cards to the
            // front. Returns the number removed, or 0 if more cards were to be removed than the
            // list holds.
            if (iRemoveCount > iCardCount)
            {
                return 0;
            }
            int iDelCount;
            int iResult = 0;
            for (int i = 0; i < iRemoveCount; i++)
            {
                for (int j = 0; j < iCardCount; j++)
                {
                    if (iRemoveCard[i] == iCardList[j])
                    {
                        iResult++;
                        iCardList[j] = 0;
                        break;
                    }
                }
            }
            // The packing step returns every zero it saw. If the list already held zeros the
            // totals differ and 0 is returned, although the list has still been packed.
            iDelCount = RemoveNummCard(iCardList, iCardCount);
            if (iResult != iDelCount)
                return 0;
            return iResult;
        }
        int RemoveNummCard(byte[] iCardList, int iCardCount)
        {
            // Packs the non-zero entries of the first iCardCount slots to the front, keeping their
            // order, and clears the rest. It uses a 45-slot scratch copy, so iCardCount must not
            // exceed 45.
            int iZeroCount = 0;
            byte[] temp = new byte[45];
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = 0;
            }
            Array.ConstrainedCopy(iCardList, 0, temp, 0, iCardCount);
            for (int i = 0; i < iCardCount; i++)
            {
                iCardList[i] = 0;
            }
            int iBegin = 0;
            for (int i = 0; i < iCardCount; i++)
                if (temp[i] != 0)
                    iCardList[iBegin++] = temp[i];
                else
                    iZeroCount++;
            return iZeroCount;
        }
        bool CompareOnlyOne(byte iFirstCard, byte iNextCard)
        {
            // True only when the second card's plain value is strictly higher. Equal values do not
            // beat each other.
            return GetCardBulk(iFirstCard) < GetCardBulk(iNextCard);
        }
        byte GetSerialByMoreThanSpecifyCard(byte[] iCardList, int iCardCount, byte iCard, byte iBaseCardCount, bool bExtValue = false)
        {
            // Steps through the list in groups of iBaseCardCount and returns the start of the
            // first group whose first card beats iCard's plain value. It returns 0 if none does,
            // so callers must check the result.
            byte iReturn = 0;
            byte iBegin = 0;
            byte temp = 255;
            int buff = GetCardBulk(iCard);
            for (byte i = 0; i < iCardCount; i += iBaseCardCount)
            {
                int state = GetCardBulk(iCardList[i]);
                if (state < temp && state > buff)
                {
                    temp = (byte)state;

                    iBegin = i;

                    break;
                }
            }
            return iBegin;
        }
        public byte GetCardShape(byte[] iCardList, int iCardCount, bool bExlVol = false)
        {
            // Checks run in a fixed order and the first enabled match wins. With bit 0x10 set, a
            // five-card triple plus pair is shape 9 before the pair test for shape 10 is reached.
            if (IsOnlyOne(iCardList, iCardCount) && (m_iCardShape & 0x01) != 0)
                return 1;
            if (IsDouble(iCardList, iCardCount) && (m_iCardShape & 0x02) != 0)
                return 2;
            // Four identical cards pass none of the three-card checks, because those need exactly
            // one value held three times.
            if (IsThreeX(iCardList, iCardCount, 0) && (m_iCardShape & 0x04) != 0)
                return 7;
            if (IsThreeX(iCardList, iCardCount, 1) && (m_iCardShape & 0x08) != 0)
                return 8;
            if (IsThreeX(iCardList, iCardCount, 2) && (m_iCardShape & 0x10) != 0)
                return 9;
            if (IsThreeX(iCardList, iCardCount, 3) && (m_iCardShape & 0x20) != 0)
                return 10;
            // Runs of singles come after the three-card checks. A one-value run needs at least
            // five cards, so the two checks never overlap.
            if (IsStraight(iCardList, iCardCount) && (m_iCardShape & 0x40) != 0)
                return 4;
            if (IsDoubleSequence(iCardList, iCardCount) && (m_iCardShape & 0x100) != 0)
                return 12;


            // Triple runs with the most wing cards are tested first. 3-3-3-4-4-4 fails the wing
            // checks and becomes shape 14 when bit 0x200 is set.
            if (IsThreeXSequence(iCardList, iCardCount, 3) && (m_iCardShape & 0x1000) != 0)
                return 20;
            if (IsThreeXSequence(iCardList, iCardCount, 2) && (m_iCardShape & 0x800) != 0)
                return 18;
            if (IsThreeXSequence(iCardList, iCardCount, 1) && (m_iCardShape & 0x400) != 0)
                return 16;
            if (IsThreeXSequence(iCardList, iCardCount, 0) && (m_iCardShape & 0x200) != 0)
                return 14;

            // Four-card shapes go from two pairs (8 cards) down to one single (5 cards). Six cards
            // with one pair give 25, or 24 when bit 0x8000 is clear.
            if (IsFourX(iCardList, iCardCount, 4) && (m_iCardShape & 0x10000) != 0)
                return 26;
            if (IsFourX(iCardList, iCardCount, 3) && (m_iCardShape & 0x8000) != 0)
                return 25;
            if (IsFourX(iCardList, iCardCount, 2) && (m_iCardShape & 0x4000) != 0)
                return 24;
            if (IsFourX(iCardList, iCardCount, 1) && (m_iCardShape & 0x2000) != 0)
                return 23;

            // The four-card run shapes are not gated by any bit of m_iCardShape.
            if (IsFourXSequence(iCardList, iCardCount, 4))
                return 36;
            if (IsFourXSequence(iCardList, iCardCount, 2))
                return 32;
            if (IsFourXSequence(iCardList, iCardCount, 0))
                return 28;
            // The 0x4E/0x4F pair is checked before plain bombs.
            if (IsKingBomb(iCardList, iCardCount) && (m_iCardShape & 0x100000) != 0)
                return 41;
            if (IsBomb(iCardList, iCardCount) && (m_iCardShape & 0x80000) != 0)
                return 39;
            return 0;
        }


        bool IsOnlyOne(byte[] iCardList, int iCardCount)
        {
            // Any one-card list qualifies, whatever the card.
            return iCardCount == 1;
        }
        bool IsDouble(byte[] iCardList, int iCardCount, bool bExtVal = false)
        {
            if (iCardCount != 2)
                return false;
            return IsSameNumCard(iCardList, iCardCount);
        }
        /// <summary>
        /// 是否。。。带。。。
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">列表张数</param>
        /// <param name="iX">指定带张数</param>
        /// <param name="bExtVal">是否检查升级</param>
        /// <returns></returns>
        bool IsThreeX(byte[] iCardList, int iCardCount, int iX, bool bExtVal = false)
        {
            // Needs three to five cards with exactly one value held exactly three times. iX then
            // fixes the total length.
            if (iCardCount > 5 || iCardCount < 3)
            {
                return false;
            }

            if (GetCountBySpecifyNumCount(iCardList, iCardCount, 3) != 1)
            {
                return false;
            }

            switch (iX)
            {
                case 0://三
                    return iCardCount == 3;
                case 1://三带一
                    return iCardCount == 4;
                case 2://三带二
                    return iCardCount == 5;
                case 3://三带以对
                    // With at most five cards and a triple, one pair is only possible as triple
                    // plus pair.
                    return GetCountBySpecifyNumCount(iCardList, iCardCount, 2) == 1;
                default:
                    break;
            }

            return false;
        }
        /// <summary>
        /// 顺子
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        bool IsStraight(byte[] iCardList, int iCardCount, bool bExtVal = false)
        {
            // At least five cards, each value held once and all values consecutive below 15.
            if (iCardCount < 5)
            {
                return false;
            }
            return IsSequence(iCardList, iCardCount, 1);
        }
        /// <summary>
        /// 连对
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        bool IsDoubleSequence(byte[] iCardList, int iCardCount, bool bExtVal = false)
        {
            // An even count of at least six, so three pairs is the shortest pair run.
            if (iCardCount % 2 != 0 || iCardCount < 6)
            {
                return false;
            }
            return IsSequence(iCardList, iCardCount, 2);
        }

        bool IsThreeXSequence(byte[] iCardList, int iCardCount, int iSeqX, bool bExtVal = false)
        {
            // At least six cards. iSeqX selects no wings (0), one wing per triple (1), or two wing
            // cards per triple (2 and 3).
            if (iCardCount < 6)
            {
                return false;
            }
            byte[] bBuffCard = new byte[45];
            int iTempCount = 0;
            switch (iSeqX)
            {
                case 0:
                    if (iCardCount % 3 != 0)
                    {
                        return false;
                    }
                    return IsSequence(iCardList, iCardCount, 3);

                case 1:
                    // With one wing per triple, the total is four cards per triple.
                    // 3-3-3-4-4-4-8-9 has 6 triple cards, and 6 / 3 × 4 = 8 matches.
                    iTempCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, bBuffCard, 3);
                    if (iTempCount > 0)
                    {
                        if (iTempCount / 3 * 4 == iCardCount)
                        {
                            return IsSequence(bBuffCard, iTempCount, 3);
                        }
                    }
                    break;


                case 2:
                case 3:
                    //begin	顺子部分

                    iTempCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, bBuffCard, 3);
                    // With two wing cards per triple, the total is five cards per triple. The
                    // triples alone must still form a run.
                    if (iTempCount > 0)
                    {
                        if (iTempCount / 3 * 5 == iCardCount)
                        {
                            return IsSequence(bBuffCard, iTempCount, 3);
                        }
                    }
                    //end	顺子部分
                    //begin	对子部分
                    iTempCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, bBuffCard, 3);//3的个数
                    if (iTempCount > 0)
                    {
                        if (iTempCount / 3 * 5 == iCardCount
                            && GetCountBySpecifyNumCount(iCardList, iCardCount, 2) == iTempCount / 3)
                        {
                            return IsSequence(bBuffCard, iTempCount, 3);
                        }
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
        bool IsFourX(byte[] iCardList, int iCardCount, int iX)
        {
            // Needs four to eight cards with exactly one value held exactly four times. iX then
            // fixes the length and the pair count.
            if (iCardCount > 8 || iCardCount < 4)
            {
                return false;
            }
            if (GetCountBySpecifyNumCount(iCardList, iCardCount, 4) != 1)
            {
                return false;
            }
            switch (iX)
            {
                case 0:
                    return iCardCount == 4;
                case 1:
                    return iCardCount == 5;
                case 2:
                    return iCardCount == 6;
                case 3:
                    // Six cards with exactly one pair means four plus a pair. Four plus two
                    // singles fails this and matches iX 2.
                    return iCardCount == 6 && 1 == GetCountBySpecifyNumCount(iCardList, iCardCount, 2);
                case 4:
                    return iCardCount == 8 && 2 == GetCountBySpecifyNumCount(iCardList, iCardCount, 2);
                default:
                    return false;
            }
        }
        bool IsFourXSequence(byte[] iCardList, int iCardCount, int iSeqX)
        {
            // At least eight cards, so the shortest four-card run is two consecutive values.
            if (iCardCount < 8)
            {
                return false;
            }
            byte[] iBuffCard = new byte[45];
            int bCardTempCount = 0;
            switch (iSeqX)
            {
                case 0://四顺
                    if (iCardCount % 4 != 0)
                    {
                        return false;
                    }
                    return IsSequence(iCardList, iCardCount, 4);

                case 1://4顺+X*1, 4带
                    bCardTempCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffCard, 4);//查找4一样的牌
                    if (bCardTempCount > 0)
                    {
                        if (bCardTempCount / 4 * 5 == iCardCount)
                        {
                            return IsSequence(iBuffCard, bCardTempCount, 4);
                        }
                    }
                    break;
                case 2://四顺带2
                case 3:
                case 4:
                    //四顺否
                    bCardTempCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffCard, 4);//查找4一样的牌
                    // Checks that the four-card groups form a run and that the total is six cards
                    // per four-card group.
                    if (bCardTempCount > 0)
                    {
                        if (bCardTempCount / 4 * 6 == iCardCount)
                        {
                            return IsSequence(iBuffCard, bCardTempCount, 4);
                        }
                    }
                    //四顺带对
                    bCardTempCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffCard, 4);//查找4一样的牌
                    if (bCardTempCount > 0)
                    {
                        if (bCardTempCount / 4 * 6 == iCardCount
                            && bCardTempCount / 4 == GetBulkBySpecifyCardCount(iCardList, iCardCount, 2))
                        {
                            return IsSequence(iBuffCard, bCardTempCount, 4);
                        }
                    }
                    //四顺带2
                    bCardTempCount = TackOutBySepcifyCardNumCount(iCardList, iCardCount, iBuffCard, 4);//查找4一样的牌
                    if (bCardTempCount > 0)
                    {
                        if (bCardTempCount / 4 * 6 == iCardCount
                            && bCardTempCount / 2 == GetBulkBySpecifyCardCount(iCardList, iCardCount, 2))
                        {
                            return IsSequence(iBuffCard, bCardTempCount, 4);
                        }
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// 检查是否火箭
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <returns></returns>
        bool IsKingBomb(byte[] iCardList, int iCardCount)
        {
            // Exactly two cards, each being 0x4E or 0x4F.
            if (iCardCount != 2)
                return false;
            for (int i = 0; i < iCardCount; i++)
            {
                if (iCardList[i] != 0x4E && iCardList[i] != 0x4F)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 是否炸弹
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        bool IsBomb(byte[] iCardList, int iCardCount, bool bExtVal = false)
        {
            // Four or more cards that IsSameNumCard treats as one value.
            if (iCardCount < 4)
                return false;
            return IsSameNumCard(iCardList, iCardCount);
        }
        byte GetBulkBySpecifyCardCount(byte[] iCardList, int iCardCount, int iCount)
        {
            // Returns the highest value, from 17 down to 1, held exactly iCount times, or 0 if
            // none. With 5-5-5-9-9-9 and iCount 3 it returns 9.
            byte[] iBuffer = new byte[18];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }
            for (int i = 0; i < iCardCount; i++)
            {
                iBuffer[GetCardBulk(iCardList[i])]++;
            }
            for (int type = 17; type > 0; type--)
            {
                if (iBuffer[type] == iCount)
                {
                    return (byte)type;
                }
            }
            return 0;
        }
        /// <summary>
        /// 输出指定牌
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="iDoubleBuffer"></param>
        /// <param name="bCardNum"></param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        int TackOutBySepcifyCardNumCount(byte[] iCardList, int iCardCount, byte[] iDoubleBuffer, byte bCardNum, bool bExtVal = false)
        {
            // Collects every card whose value appears exactly bCardNum times, value by value in
            // ascending order, and returns the number of cards. With values [3,3,5,7,7] and
            // bCardNum 2 the result is 3,3,7,7 and the return is 4.
            int iDoubleCount = 0;
            int[] iBuffer = new int[18];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }


            for (int type = 0; type < iCardCount; type++)
            {
                iBuffer[GetCardBulk(iCardList[type])]++;								//取得比较值，并且与各值出现的次数一一对应起来
            }
            for (int type = 0; type < 18; type++)										//从小到大排？
            {
                if (iBuffer[type] == bCardNum)
                {
                    for (int k = 0; k < iCardCount; k++)
                    {
                        if (type == GetCardBulk(iCardList[k]))
                        {
                            iDoubleBuffer[iDoubleCount++] = iCardList[k];
                        }
                    }
                }

            }
            return iDoubleCount;
        }
        /// <summary>
        /// 牌型是否为。。。
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌列表张数</param>
        /// <param name="iCount">对比数量</param>
        /// <returns></returns>
        bool IsSequence(byte[] iCardList, int iCardCount, int iCount)//iCount是几张牌的计数（不是数字大小）;
        {
            // True when all values below 15 appear exactly iCount times and form one unbroken run
            // from the lowest value. iCount is a per-value count, not a number.
            byte[] iBuffer = new byte[18];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }
            for (int i = 0; i < iCardCount; i++)
            {
                iBuffer[GetCardBulk(iCardList[i])]++;
            }
            // Any value below 15 held a different number of times rules the list out. 3-3-4-4-5
            // with iCount 2 fails here.
            for (int type = 0; type < 15; type++)
            {
                if (iBuffer[type] != 0 && iBuffer[type] != iCount)
                {
                    return false;
                }
            }
            // The run length is the number of groups. Six cards with iCount 2 need three
            // consecutive values.
            int iNewSequence = iCardCount / iCount;
            for (int type = 0; type < 15; type++)
            {
                if (iBuffer[type] != 0)
                {
                    for (int next = type; next < type + iNewSequence; next++)
                    {
                        // The run may not reach 15. 11-12-13-14-15 fails when the check reaches
                        // 15.
                        if (iBuffer[next] != iCount || next >= 15)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 查找牌的数量
        /// </summary>
        /// <param name="iCardList">牌列表</param>
        /// <param name="iCardCount">牌数量</param>
        /// <param name="Num">牌指定类型</param>
        byte GetCountBySpecifyNumCount(byte[] iCardList, int iCardCount, int Num)
        {
            // Returns how many values are held exactly Num times. 3-3-3-7-7 gives 1 for Num 3 and
            // 1 for Num 2.
            byte[] iBuffer = new byte[18];
            for (int i = 0; i < iBuffer.Length; i++)
            {
                iBuffer[i] = 0;
            }
            int iCount = 0;
            for (int type = 0; type < iCardCount; type++)
            {
                iBuffer[GetCardBulk(iCardList[type])]++;								//取得比较值，并且与各值出现的次数一一对应起来
            }

            for (int type = 0; type < 18; type++)										//从小到大排？
            {
                if (iBuffer[type] == Num)
                {
                    iCount++;
                }
            }
            return (byte)iCount;
        }
        /// <summary>
        /// 检查牌是否相同
        /// </summary>
        /// <param name="iCardList"></param>
        /// <param name="iCardCount"></param>
        /// <param name="bExtVal"></param>
        /// <returns></returns>
        public bool IsSameNumCard(byte[] iCardList, int iCardCount, bool bExtVal = false)
        {
            // Counts each plain value, then checks whether all cards share the lowest value
            // present.
            int i;
            int[] bCardNumCount = new int[18];
            for (int j = 0; j < bCardNumCount.Length; j++)
            {
                bCardNumCount[j] = 0;
            }

            for (i = 0; i < iCardCount; i++)
            {
                bCardNumCount[GetCardBulk(iCardList[i])]++;
            }

            // Finds the lowest value present. The checks below compare its count with the total.
            for (i = 0; i < 18; i++)
            {
                if (bCardNumCount[i] != 0)
                    break;
            }

            if (m_bKingCanReplace)
            {
                if (i < 16)
                {
                    return bCardNumCount[i] + bCardNumCount[16] + bCardNumCount[17] == iCardCount;
                }
                else if (i < 17)
                {
                    return bCardNumCount[16] + bCardNumCount[17] == iCardCount;
                }

            }
            else
            {
                return bCardNumCount[i] == iCardCount;
            }


            return false;
        }

        #endregion
    }
}
