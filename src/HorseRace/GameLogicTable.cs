/*
 * Turns the server's game-station snapshots and in-game messages for the horse-race table into
 * typed events on EventCenter. The base class delivers raw payloads through the
 * dealGameStationResp and dealGameMessage overrides. InitGameState picks a struct and event from
 * the current GameStatus, and ProcessNotify/ProcessGameLogic pick one from the message's AssID.
 * Each branch deserializes the bytes with HNNetToolKit.BytesToStruct and raises one event, so UI
 * code reacts only through those events. A single lazily created instance holds the local player's
 * desk and seat until DestroySelf clears it.
 */
using UnityEngine;
using GameAdapter;
using Common;
using Tools;
using ShareData;
using EventHandleModel;
namespace HorseRace
{
    /// <summary>
    /// 游戏逻辑接口对象
    /// </summary>
    public class GameLogicTable : GameLogicBase
    {
        /// <summary>
        /// Backing field for the lazy singleton; null until the first Instance access and again
        /// after DestroySelf.
        /// </summary>
        static GameLogicTable instance = null;
        /// <summary>
        /// Private so instances come only from Instance; it reads the local player from
        /// PersonalData at creation, so PersonalData must already hold the user.
        /// </summary>
        private GameLogicTable()
        {
            IUserInfo self = PersonalData.Instance.UserInfo;
            long myMoney = self.Money;
            string myname = self.NickName;
            int seatID = self.LogicSeat;
            int deskNo = self.DeskNo;
            // Registers the local player's desk and seat with the base class as soon as the object
            // exists, before any station or game message is handled.
            UpdateDeskSeat(deskNo, seatID);
        }
        /// <summary>
        /// Declared with new, so it hides the base Instance: code that reaches this object through
        /// the base type's property does not go through this getter.
        /// </summary>
        public new static GameLogicTable Instance
        {
            get
            {
                // Creates the object on first access only; later calls return the same object
                // until DestroySelf resets the field.
                if (null == instance)
                {
                    instance = new GameLogicTable();
                }
                return instance;
            }
        }

        public override void DestroySelf()
        {
            base.DestroySelf();
            // Clearing the field makes the next Instance access build a new object, which reads
            // desk and seat from PersonalData again.
            instance = null;
        }

        #region 覆盖基类对象
        protected override void dealGameStationResp(byte[] data)
        {
            // The base handling runs first, then InitGameState parses the same bytes according to
            // the GameStatus value.
            base.dealGameStationResp(data);
            InitGameState(data);
        }
        protected override void dealGameMessage(IProtocol package)
        {
            base.dealGameMessage(package);
            // After the base class has handled the package, the same package is passed on to be
            // turned into a game event.
            ProcessNotify(package);
        }
        /// <summary>
        /// Left empty, so this class does nothing extra when the player's own data arrives.
        /// </summary>
        protected override void dealPlayerDataSelf(IUserInfo user)
        {
        }
        #endregion
        /// <summary>
        /// Gets the name of the user nick.根据桌位获取昵称
        /// </summary>
        /// <returns>The user nick name by seat I.</returns>
        /// <param name="seatID">Seat I.</param>
        public string GetUserNickNameBySeatID(int seatID)
        {
            // seatID must belong to a seated user, since the returned object's NickName is read
            // without a null check; the two helpers below rely on the same condition.
            IUserInfo iInfo = GetUserByDeskStation(seatID);
            string name = iInfo.NickName;
            return name;
        }
        /// <summary>
        /// Gets the user money by seat I.,根据桌位获取用户金币数量
        /// </summary>
        /// <returns>The user money by seat I.</returns>
        /// <param name="seatID">Seat I.</param>
        public long GetUserMoneyBySeatID(int seatID)
        {
            IUserInfo iInfo = GetUserByDeskStation(seatID);
            long nMoney = iInfo.Money;
            return nMoney;
        }
        /// <summary>
        /// Gets the user U by seat I.,根据桌位获取用户ID
        /// </summary>
        /// <returns>The user U by seat I.</returns>
        /// <param name="seatID">Seat I.</param>
        public int GetUserUserIDBySeatID(int seatID)
        {
            IUserInfo iInfo = GetUserByDeskStation(seatID);
            int userID = iInfo.UserID;
            return userID;
        }

        /// <summary>
        /// Processs the notify.处理宿主发来的消息
        /// </summary>
        /// <param name="package">Package.</param>
        public void ProcessNotify(IProtocol package)
        {
            byte[] data = package.GetData();
            // The package must also implement INetHead; the cast throws otherwise, and AssID from
            // the header chooses the branch in ProcessGameLogic.
            INetHead pHead = (INetHead)package;
            uint bAssistantID = pHead.AssID;
            ProcessGameLogic(data, bAssistantID);
        }

        /// <summary>
        /// Processs the game logic.逻辑分支
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="bAssistantID">B assistant I.</param>
        private void ProcessGameLogic(byte[] data, uint bAssistantID)
        {
            // Every handled case follows one pattern: create a default struct only to get its
            // Type, deserialize data into it, wrap it in the matching event and trigger it. An
            // unknown ID falls to default and is dropped without an error.
            switch (bAssistantID)
            {//服务器发给客户端
                // Matched on the literal 66 rather than a GameMessageID constant.
                case 66://准备阶段结束
                    {
                        S_C_GamePrepareStageQuit objInfo = new S_C_GamePrepareStageQuit();
                        objInfo = (S_C_GamePrepareStageQuit)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GamePrepareEnd Event = new GamePrepareEnd(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_SUPER_USER://超端用户
                    {
                        S_C_SuperUserState objInfo = new S_C_SuperUserState();
                        objInfo = (S_C_SuperUserState)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        // Only bEnable equal to 1 sets the flag; 0, 2 or any other value clears
                        // it. The flag is stored before the event fires, so handlers already see
                        // the new value.
                        GameConfig.Instance.isSuper = (objInfo.bEnable == 1) ? true : false;
                        Debug.LogError("GameConfig.Instance.isSuper" + GameConfig.Instance.isSuper);
                        GameSuperUserState Event = new GameSuperUserState(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_UPDATE_HISTORY://更新历史记录
                    {
                        S_C_TUpdateHistoryBet objInfo = new S_C_TUpdateHistoryBet();
                        objInfo = (S_C_TUpdateHistoryBet)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameUpdateHistoryBet Event = new GameUpdateHistoryBet(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_BEGINFREE://等待游戏开始
                    {
                        S_C_BeginFreeMsg objInfo = new S_C_BeginFreeMsg();
                        objInfo = (S_C_BeginFreeMsg)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameFree Event = new GameFree(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_BEGINBET://开始下注
                    {
                        S_C_BeginBetMsg objInfo = new S_C_BeginBetMsg();
                        objInfo = (S_C_BeginBetMsg)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameBeginBet Event = new GameBeginBet(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_BEGINSEND://开始发送
                    {
                        S_C_BeginSendCardMsg objInfo = new S_C_BeginSendCardMsg();
                        objInfo = (S_C_BeginSendCardMsg)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameBeginSendCard Event = new GameBeginSendCard(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_APPLY_NT_RESULT://处理申请上庄的消息
                    {
                        S_C_ApplyNtResultMsg objInfo = new S_C_ApplyNtResultMsg();
                        objInfo = (S_C_ApplyNtResultMsg)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameApplyNtResult Event = new GameApplyNtResult(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_APPLY_LIVE_NT_RESULT://申请下庄消息
                    {
                        S_C_ApplyLiveNtResultMsg objInfo = new S_C_ApplyLiveNtResultMsg();
                        objInfo = (S_C_ApplyLiveNtResultMsg)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameApplyLiveNtResult Event = new GameApplyLiveNtResult(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_USER_BET_RESULT://用户押注请求返回
                    {
                        S_C_UserBetResultMsg objInfo = new S_C_UserBetResultMsg();
                        objInfo = (S_C_UserBetResultMsg)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameUserBetResult Event = new GameUserBetResult(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_AWARD://开奖
                    {
                        S_C_BeginAward objInfo = new S_C_BeginAward();
                        objInfo = (S_C_BeginAward)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameBeginAward Event = new GameBeginAward(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_WAITE_NT://等待庄家
                    {
                        S_C_WaiteNtMsg objInfo = new S_C_WaiteNtMsg();
                        objInfo = (S_C_WaiteNtMsg)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameWaitNT Event = new GameWaitNT(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.ASS_SHOWRESULT://结算结果
                    {
                        // The only case that ignores data: the event is raised without any
                        // payload.
                        GameShowResult Event = new GameShowResult();
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.S_S_GIVEUPBET_SUCCESS:
                    {
                        CMD_S_BETCLEAR objInfo = new CMD_S_BETCLEAR();
                        objInfo = (CMD_S_BETCLEAR)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameBetClear Event = new GameBetClear(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                case GameMessageID.S_S_BETAGAIN_SUCCESS:
                    {
                        CMD_S_BETAGAIN objInfo = new CMD_S_BETAGAIN();
                        objInfo = (CMD_S_BETAGAIN)(HNNetToolKit.Instance.BytesToStruct(data, objInfo.GetType()));
                        GameBetAgain Event = new GameBetAgain(objInfo);
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Inits the GameLogic.根据不同状态初始化游戏b
        /// </summary>
        /// <param name="data">Data.</param>
        public void InitGameState(byte[] data)
        {
            // The branch depends on GameStatus, not on anything inside data. The same
            // GameStation_Base layout is parsed in every branch, and only the event type differs.
            GameState status = (GameState)GameStatus;
            switch (status)
            {
                // These three waiting states fall through to one branch and all raise
                // GameStationNext.
                case GameState.GS_WAIT_NEXT://等待下一局开始
                case GameState.GS_WAIT_SETGAME://等待东家设置,所有NT游戏中都定义对此状态
                case GameState.GS_WAIT_ARGEE://等待同意开始
                    {
                        GameStation_Base gamestation = new GameStation_Base();
                        // Size guard: if data.Length differs from the struct's expected size, the
                        // method returns without raising any event, so listeners are not told
                        // about the station.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, gamestation.GetType()))
                        {
                            Debug.LogError("GameStationNext初始化协议与服务器对不上");
                            return;
                        }
                        gamestation = (GameStation_Base)HNNetToolKit.Instance.BytesToStruct(data, gamestation.GetType());
                        GameStationNext gamestationNext = new GameStationNext(gamestation);
                        // The payout rates from the snapshot are copied into GameConfig before the
                        // UI is refreshed, so InitMultiply can read them.
                        GameConfig.Instance.iMultiplys = gamestation.Peilv;
                        // Unity UI objects may only be touched on the main thread, so the refresh
                        // is queued there. Because the call is queued, it can run after the event
                        // below has already been raised.
                        Loom.DispatchToMainThread(() =>
                        {
                            // The bet panel may not exist yet. In that case the refresh is
                            // skipped, and the panel has to read GameConfig.iMultiplys when it is
                            // set up.
                            if (BetPanelUIControl.instance != null)
                            {
                                BetPanelUIControl.instance.InitMultiply();
                            }
                        }, false, true);
                        EventCenter.Instance.TriggerEvent(gamestationNext);
                    }
                    break;
                case GameState.GS_FREE_STATUS:
                    {
                        GameStation_Base gamestation = new GameStation_Base();
                        // Unlike the waiting branch, a size mismatch here returns without logging
                        // anything; the same holds for the betting and sending branches.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, gamestation.GetType()))
                        {
                            return;
                        }
                        gamestation = (GameStation_Base)HNNetToolKit.Instance.BytesToStruct(data, gamestation.GetType());
                        GameStationFree gamestationFree = new GameStationFree(gamestation);
                        EventCenter.Instance.TriggerEvent(gamestationFree);
                    }
                    break;
                case GameState.GS_BET_STATUS:
                    {
                        GameStation_Base gamestation = new GameStation_Base();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, gamestation.GetType()))
                        {
                            return;
                        }
                        gamestation = (GameStation_Base)HNNetToolKit.Instance.BytesToStruct(data, gamestation.GetType());
                        GameStationBetting gamestationBetting = new GameStationBetting(gamestation);
                        EventCenter.Instance.TriggerEvent(gamestationBetting);
                    }
                    break;
                // GS_SEND_STATUS is reported as GameStationOpening. Any status not listed reaches
                // default and raises nothing.
                case GameState.GS_SEND_STATUS:
                    {
                        GameStation_Base gamestation = new GameStation_Base();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, gamestation.GetType()))
                        {
                            return;
                        }
                        gamestation = (GameStation_Base)HNNetToolKit.Instance.BytesToStruct(data, gamestation.GetType());
                        GameStationOpening gamestationOpening = new GameStationOpening(gamestation);
                        EventCenter.Instance.TriggerEvent(gamestationOpening);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
