/*
 * Turns raw Baccarat server bytes into typed structs and broadcasts them, and sends the player's
 * own requests back. State snapshots go dealGameStationResp → InitGameState, which picks the
 * struct layout from the current GameStatus. Messages go dealGameMessage → ProcessNotify →
 * ProcessGameLogic, which picks the layout from the package's AssID. Both paths run the base
 * handler first, then wrap the decoded struct in the matching *_Event and hand it to
 * EventCenter.TriggerEvent. Outgoing requests go through SendData with a GameMessageSet id. One
 * lazily created instance is shared, and DestroySelf clears it.
 */
using GameAdapter;
using Common;
using EventHandleModel;
using Tools;

namespace Baccarat
{
    public class GameLogicTable : GameLogicBase
    {
        //游戏逻辑
        private static GameLogicTable instance;
        /// <summary>
        /// Created on first read with no locking. After DestroySelf sets the field to null, the
        /// next read creates a fresh table.
        /// </summary>
        public static GameLogicTable Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameLogicTable();
                }
                return instance;
            }
        }

        #region 重用父类方法
        //重用父类方法
        protected override void dealGameStationResp(byte[] data)
        {
            // Base processing finishes before the snapshot is decoded and broadcast, so listeners
            // run after it.
            base.dealGameStationResp(data);
            InitGameState(data);
        }

        protected override void dealGameMessage(IProtocol package)
        {
            base.dealGameMessage(package);
            // Game-specific decoding follows the base handling of the same package.
            ProcessNotify(package);
        }

        /// <summary>
        /// Empty override with no base call, so nothing runs here for the player's own data.
        /// </summary>
        protected override void dealPlayerDataSelf(ShareData.IUserInfo user)
        {
        }
        public override void DestroySelf()
        {
            base.DestroySelf();
            // Cleared after the base teardown so a later Instance read does not return the
            // destroyed table.
            instance = null;
        }
        #endregion

        public void ProcessNotify(IProtocol package)
        {
            // Only AssID decides which struct the payload bytes become; the bytes themselves are
            // decoded later.
            byte[] data = ((package.GetData()));
            uint MsgID = package.AssID;
            ProcessGameLogic(data, MsgID);
        }
        /// <summary>
        /// Each case creates a default struct only to get its Type, converts the bytes with
        /// BytesToStruct, wraps the result and triggers the event at once, so listeners run inside
        /// this call. Unlike InitGameState, these cases do not call AssertSize before converting.
        /// </summary>
        void ProcessGameLogic(byte[] data, uint bAssistantID)
        {
            // bAssistantID is a uint while the labels are enum values cast to int. As non-negative
            // constants they convert to uint for the comparison.
            switch (bAssistantID)
            {
                case (int)GameMessageSet.S_C_ApplyZhuangResult:
                    #region 申请庄家的推送
                    {
                        S_C_ApplyZhuangResult node = new S_C_ApplyZhuangResult();
                        // node.GetType() gives the layout to decode into, and the default value is
                        // then replaced by the decoded one.
                        node = (S_C_ApplyZhuangResult)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        ApplyZhuangResult_Event obj = new ApplyZhuangResult_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case (int)GameMessageSet.S_C_SuperOperateResult:
                    #region 设置执行结果
                    {
                        SuperUserSetData node = new SuperUserSetData();
                        node = (SuperUserSetData)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        SuperUserSetData_Event obj = new SuperUserSetData_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case (int)GameMessageSet.S_C_ShowWinAreas:
                    #region    开奖结果
                    {
                        S_C_ShowWinAreas node = new S_C_ShowWinAreas();
                        node = (S_C_ShowWinAreas)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        ShowWinAreas_Event obj = new ShowWinAreas_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case (int)GameMessageSet.S_C_UserNoteResult:
                    #region 玩家下注结算
                    {
                        C_S_UserNoteResult node = new C_S_UserNoteResult();
                        // The message id is S_C_UserNoteResult, but the target layout is the type
                        // named C_S_UserNoteResult.
                        node = (C_S_UserNoteResult)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        UserNoteResult_Event obj = new UserNoteResult_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case (int)GameMessageSet.S_C_GameResult:
                    #region 游戏结果（个人计算）
                    {
                        S_C_GameResult node = new S_C_GameResult();
                        node = (S_C_GameResult)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        GameResult_Event obj = new GameResult_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case (int)GameMessageSet.S_C_IsSuperUser:
                    #region 是否超级客户端
                    {
                        S_C_IsSuperUser node = new S_C_IsSuperUser();
                        node = (S_C_IsSuperUser)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        IS_SUPER_USER_Event obj = new IS_SUPER_USER_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case (int)GameMessageSet.S_C_GameBegin:
                    #region 游戏开始（通知下注信号）
                    {
                        S_C_GameBegin node = new S_C_GameBegin();
                        node = (S_C_GameBegin)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        // Game begin is published as NoticeXiaZhu_Event, which this case's heading
                        // calls the betting signal.
                        NoticeXiaZhu_Event obj = new NoticeXiaZhu_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;

                case (int)GameMessageSet.S_C_NoNt:
                    #region 庄家为空
                    {
                        // The empty initializer adds nothing; the instance exists only for
                        // GetType().
                        S_C_NoNtStation node = new S_C_NoNtStation { };
                        node = (S_C_NoNtStation)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        NoNtStation_Event obj = new NoNtStation_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case (int)GameMessageSet.S_C_SendCard:
                    #region 发牌
                    {
                        S_C_SendCard node = new S_C_SendCard { };
                        node = (S_C_SendCard)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        SendCard_Event obj = new SendCard_Event(node);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                default:
                    // Message ids not listed are dropped with no event.
                    break;
            };
        }
        //切换游戏状态
        public void InitGameState(byte[] data)
        {
            // GameStatus is read here rather than from the data, so it must already be current
            // when this runs. The byte layout chosen depends on it.
            GameState state = (GameState)GameStatus;
            switch (state)
            {
                // The three waiting states share one layout and one event type.
                case GameState.GS_WAIT_NEXT:
                case GameState.GS_WAIT_SETGAME:
                case GameState.GS_WAIT_AGREE:
                    #region 空闲状态
                    {
                        GameStationBase data_temp = new GameStationBase();
                        // When AssertSize rejects the payload length for this layout, the method
                        // returns early, so no snapshot event is raised for this response.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, data_temp.GetType()))
                        {

                            return;
                        }
                        data_temp = (GameStationBase)HNNetToolKit.Instance.BytesToStruct(data, data_temp.GetType());
                        GameStationBase_Event obj = new GameStationBase_Event(data_temp);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case GameState.GS_NOTE_STATE:
                    #region 下注
                    {
                        GameStation_Bet data_temp = new GameStation_Bet();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, data_temp.GetType()))
                        {

                            return;
                        }
                        data_temp = (GameStation_Bet)HNNetToolKit.Instance.BytesToStruct(data, data_temp.GetType());
                        GameStationBet_Event obj = new GameStationBet_Event(data_temp);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case GameState.GS_SEND_CARD:
                    #region 发牌
                    {
                        GameStation_SendCard data_temp = new GameStation_SendCard();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, data_temp.GetType()))
                        {

                            return;
                        }
                        data_temp = (GameStation_SendCard)HNNetToolKit.Instance.BytesToStruct(data, data_temp.GetType());
                        GameStationSendCard_Event obj = new GameStationSendCard_Event(data_temp);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                case GameState.GS_SHOW_WIN:
                    #region 结算状态
                    {
                        GameStation_ShowWin data_temp = new GameStation_ShowWin();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, data_temp.GetType()))
                        {
                            return;
                        }
                        data_temp = (GameStation_ShowWin)HNNetToolKit.Instance.BytesToStruct(data, data_temp.GetType());
                        GameStationShowWin_Event obj = new GameStationShowWin_Event(data_temp);
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(obj);
                    }
                    #endregion
                    break;
                default:
                    // Any other GameState value raises no event.
                    break;
            };
        }
        /// <summary>
        /// 超级玩家的设置
        /// </summary>
        /// <param name="node"></param>
        public void SuperSet(SuperUserSetData node)
        {
            // Sends under C_S_SuperOperate. ProcessGameLogic handles S_C_SuperOperateResult, which
            // uses the same SuperUserSetData layout, as SuperUserSetData_Event.
            SendData((int)GameMessageSet.C_S_SuperOperate, node);
        }

        /// <summary>
        /// 申请庄家
        /// </summary>
        /// <param name="node"></param>
        public void ApplyToRanker(C_S_ApplyShangZhuang node)
        {
            // Sends the banker application under C_S_ApplyZhuang. S_C_ApplyZhuangResult messages
            // are published separately as ApplyZhuangResult_Event.
            SendData((int)GameMessageSet.C_S_ApplyZhuang, node);
        }

        /// <summary>
        /// 玩家下注
        /// </summary>
        /// <param name="node"></param>
        public void PlayerBet(C_S_UserNote node)
        {
            // Sends the bet under C_S_UserNote without checking GameConfig limits or IsXiaZhuTime,
            // so callers decide when betting is allowed.
            SendData((int)GameMessageSet.C_S_UserNote, node);
        }
    }

}
