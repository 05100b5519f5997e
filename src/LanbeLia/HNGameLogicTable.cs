/*
 * Receives game network traffic for this table, turns each raw payload into a typed struct, and
 * publishes it as a typed event on the EventCenter; it also sends the player's own actions back.
 * The base-class hooks for station, game and bank messages each run their base logic first, then
 * hand off to InitGameState, ProcessNotify or BankNotify. ProcessGameLogic picks a struct and
 * event by assistant id, while InitGameState picks them by the current GameStatus and checks the
 * payload size before parsing. The class is a lazily created singleton that DestroySelf clears, so
 * the next Instance access builds a new one.
 */
using System.Collections.Generic;
using Tools;
using UnityEngine;
using EventHandleModel;
using ClientPlat;
using System.Net;
using GameAdapter;

namespace LanbeLia
{
    public class HNGameLogicTable : GameLogicBase 
    {
        /// <summary>
        /// Filled lazily by Instance and reset to null by DestroySelf.
        /// </summary>
        private static HNGameLogicTable instance = null;
        public HNGameLogicTable()
        {

        }
        /// <summary>
        /// Creates the object on first use, and again after DestroySelf has cleared the static
        /// field.
        /// </summary>
        public static HNGameLogicTable Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HNGameLogicTable();
                }
                return instance;
            }
        }

        /// <summary>
        /// The base handler runs before InitGameState, which reads this.GameStatus to decide how to
        /// parse the same bytes.
        /// </summary>
        protected override void dealGameStationResp (byte[] data)
        {
            base.dealGameStationResp(data);
            InitGameState(data);
        }
        /// <summary>
        /// Base processing runs first. The package is then unwrapped and dispatched by its
        /// assistant id.
        /// </summary>
        protected override void dealGameMessage (Common.IProtocol package)
        {
            base.dealGameMessage (package);
            ProcessNotify(package);
        }
            
        /// <summary>
        /// Same order for bank packages: base handling first, then BankNotify.
        /// </summary>
        protected override void dealGameBankResp (Common.IProtocol package)
        {
            base.dealGameBankResp (package);
            BankNotify(package);
        }

        protected override void dealPlayerDataSelf (ShareData.IUserInfo user)
        {
        }
            
        //销毁
        public override void DestroySelf()
        {
            //必须调用父类的销毁方法，是释放类对象资源
            base.DestroySelf();
            // Clearing the static reference after base cleanup means the next Instance access
            // creates a fresh object instead of returning the destroyed one.
            instance = null;
        }

        #region  网络接收入口


        //处理游戏逻辑消息
        public void ProcessNotify(Common.IProtocol package)
        {
            // The package must also implement Common.INetHead, or this cast throws
            // InvalidCastException. AssID selects the branch in ProcessGameLogic.
            byte[] data = package.GetData();
            uint bAssistantID = ((Common.INetHead)package).AssID;
            ProcessGameLogic(data, bAssistantID);
        }

        //处理银行消息
        public void BankNotify(Common.IProtocol package)
        {
            // Mirrors ProcessNotify, but routes to ProcessBankLogic.
            byte[] data = package.GetData();
            uint bAssistantID = ((Common.INetHead)package).AssID;
            ProcessBankLogic(data, bAssistantID);
        }
        private void ProcessBankLogic(byte[] data, uint bAssistantID)
        {

        }
        //解析数据
        private void ProcessGameLogic(byte[] data,uint bAssistantID)
        {

            // Several ids share one struct but raise different event types: 61, 62 and 65 use
            // RobNTStruct; 68, 69 and 71 use AddDoubleStruct; 72, 73 and 75 use ShowCardStruct; 77
            // and 78 use OutCardMsg; 84, 85 and 86 use GameEndStruct; 87, 88 and 90 use
            // GameCutStruct. Listeners therefore tell these apart by event type, not by payload.
            // Ids not listed fall to default and are dropped without any event.
            switch (bAssistantID)
            {
                case 51:
                    //游戏开始
                    GameBeginStruct gbeg = new GameBeginStruct();
                    // The default-constructed value is overwritten. Only its runtime type is used,
                    // to tell BytesToStruct which layout to read. Every parsing case below follows
                    // the same pattern.
                    gbeg = (GameBeginStruct)HNNetToolKit.Instance.BytesToStruct(data, gbeg.GetType());

                    GAME_BEGIN_Event gbegEvent = new GAME_BEGIN_Event(gbeg);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GAME_BEGIN_Event>(gbegEvent);
                    break;
          
                case 55:
                    //发牌

                    SendAllStruct resent = new SendAllStruct();
                    resent = (SendAllStruct)HNNetToolKit.Instance.BytesToStruct(data, resent.GetType());

                    Send_All_Card_Event resentEvent = new Send_All_Card_Event(resent);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<Send_All_Card_Event>(resentEvent);
                    break;
                case 56:
                    //等待抢地主；

                    SendCardFinishStruct cardFinish = new SendCardFinishStruct();
                    cardFinish = (SendCardFinishStruct)HNNetToolKit.Instance.BytesToStruct(data, cardFinish.GetType());

                    Send_Card_Finish_Event cardFinishEvent = new Send_Card_Finish_Event(cardFinish);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<Send_Card_Finish_Event>(cardFinishEvent);
                    break;


                case 61:
                    //抢地主信息广播
                    RobNTStruct robStruct = new RobNTStruct();
                    robStruct = (RobNTStruct)HNNetToolKit.Instance.BytesToStruct(data, robStruct.GetType());

                    RobNTStruct_Event robStructEvent = new RobNTStruct_Event(robStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<RobNTStruct_Event>(robStructEvent);
                    break;

                case 62:
                    //抢地主结果

                    RobNTStruct robResultStruct = new RobNTStruct();
                    robResultStruct = (RobNTStruct)HNNetToolKit.Instance.BytesToStruct(data, robResultStruct.GetType());

                    RobNTStructResult_Event robResultEvent = new RobNTStructResult_Event(robResultStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<RobNTStructResult_Event>(robResultEvent);
                    break;

                case 65:
                    //抢地主结束

                    RobNTStruct robFinishStruct = new RobNTStruct();
                    robFinishStruct = (RobNTStruct)HNNetToolKit.Instance.BytesToStruct(data, robFinishStruct.GetType());

                    RobNTStructFinish_Event robFinishResultEvent = new RobNTStructFinish_Event(robFinishStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<RobNTStructFinish_Event>(robFinishResultEvent);
                    break;

                case 67://地主亮底牌
                    BackCardExStruct backCardStruct = new BackCardExStruct();
                    backCardStruct = (BackCardExStruct)HNNetToolKit.Instance.BytesToStruct(data, backCardStruct.GetType());

                    BackCardExStruct_Event backCardEvent = new BackCardExStruct_Event(backCardStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<BackCardExStruct_Event>(backCardEvent);
                    break;
                
                case 68:
                    AddDoubleStruct ToAddDoubleStruct = new AddDoubleStruct();
                    ToAddDoubleStruct = (AddDoubleStruct)HNNetToolKit.Instance.BytesToStruct(data, ToAddDoubleStruct.GetType());

                    AddDoubleStruct_Event ToAddDoubleStructEvent = new AddDoubleStruct_Event(ToAddDoubleStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<AddDoubleStruct_Event>(ToAddDoubleStructEvent);
                    break;
                
                case 69:
                    AddDoubleStruct AddDoubleStructResult = new AddDoubleStruct();
                    AddDoubleStructResult = (AddDoubleStruct)HNNetToolKit.Instance.BytesToStruct(data, AddDoubleStructResult.GetType());
                    
                    AddDoubleStructResult_Event AddDoubleStructResultEvent = new AddDoubleStructResult_Event(AddDoubleStructResult);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<AddDoubleStructResult_Event>(AddDoubleStructResultEvent);
                    break;
                
                case 71:
                    AddDoubleStruct AddDoubleStructFinish = new AddDoubleStruct();
                    AddDoubleStructFinish = (AddDoubleStruct)HNNetToolKit.Instance.BytesToStruct(data, AddDoubleStructFinish.GetType());
                    
                    AddDoubleStructFinish_Event AddDoubleStructFinishEvent = new AddDoubleStructFinish_Event(AddDoubleStructFinish);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<AddDoubleStructFinish_Event>(AddDoubleStructFinishEvent);
                    break;

                case 72:
                 
                    ShowCardStruct ToShowCardStruct = new ShowCardStruct();
                    ToShowCardStruct = (ShowCardStruct)HNNetToolKit.Instance.BytesToStruct(data, ToShowCardStruct.GetType());


                    ShowCardStruct_Event ToShowCardStructEvent = new ShowCardStruct_Event(ToShowCardStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<ShowCardStruct_Event>(ToShowCardStructEvent);

                    break;
                case 73:
                 
                    ShowCardStruct ToShowCardStructResult = new ShowCardStruct();
                    ToShowCardStructResult = (ShowCardStruct)HNNetToolKit.Instance.BytesToStruct(data, ToShowCardStructResult.GetType());


                    ShowCardStructResult_Event ToShowCardStructResultEvent = new ShowCardStructResult_Event(ToShowCardStructResult);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<ShowCardStructResult_Event>(ToShowCardStructResultEvent);

                    break;
                case 75:

                    ShowCardStruct ToShowCardStructFinish = new ShowCardStruct();
                    ToShowCardStructFinish = (ShowCardStruct)HNNetToolKit.Instance.BytesToStruct(data, ToShowCardStructFinish.GetType());


                    ShowCardStructFinish_Event ToShowCardStructFinishEvent = new ShowCardStructFinish_Event(ToShowCardStructFinish);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<ShowCardStructFinish_Event>(ToShowCardStructFinishEvent);
                    break;
                case 76:
             
                    BeginPlayStruct beginPlayStruct = new BeginPlayStruct();
                    beginPlayStruct = (BeginPlayStruct)HNNetToolKit.Instance.BytesToStruct(data, beginPlayStruct.GetType());

                    BeginPlayStruct_Event ToBeginPlayStructEvent = new BeginPlayStruct_Event(beginPlayStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<BeginPlayStruct_Event>(ToBeginPlayStructEvent);

                    break;

                //出牌
                case 77:

                    OutCardMsg outMsg = new OutCardMsg();
                    outMsg = (OutCardMsg)HNNetToolKit.Instance.BytesToStruct(data, outMsg.GetType());

                    OutCardMsg_Event outMsgEvent = new OutCardMsg_Event(outMsg);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<OutCardMsg_Event>(outMsgEvent);

                    break;
           
                case 78:
                        OutCardMsg outMsgResult = new OutCardMsg();
                    outMsgResult = (OutCardMsg)HNNetToolKit.Instance.BytesToStruct(data, outMsgResult.GetType());

                    OutCardMsgResult_Event outMsgResultEvent = new OutCardMsgResult_Event(outMsgResult);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<OutCardMsgResult_Event>(outMsgResultEvent);

                    break;
                case 79:
                    SuperUserMsg userMsg = new SuperUserMsg();
                    userMsg = (SuperUserMsg)HNNetToolKit.Instance.BytesToStruct(data, userMsg.GetType());

                    SuperUserMsg_Event userMsgEvent = new SuperUserMsg_Event(userMsg);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<SuperUserMsg_Event>(userMsgEvent);
                    break;

                // This id parses nothing: the event is raised without reading data.
                case 81:
                    OneTurnOver_Event oneDoneEvent = new OneTurnOver_Event();
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<OneTurnOver_Event>(oneDoneEvent);
                    break;
                case 82:
                    NewTurnStruct newTrunMsg = new NewTurnStruct();
                    newTrunMsg = (NewTurnStruct)HNNetToolKit.Instance.BytesToStruct(data, newTrunMsg.GetType());

                    NewTurnStruct_Event newTrunMsgEvent = new NewTurnStruct_Event(newTrunMsg);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<NewTurnStruct_Event>(newTrunMsgEvent);
                   break;
                case 83:
                    AwardPointStruct awardMsg = new AwardPointStruct();
                    awardMsg = (AwardPointStruct)HNNetToolKit.Instance.BytesToStruct(data, awardMsg.GetType());

                    AwardPointStruct_Event awardMsgEvent = new AwardPointStruct_Event(awardMsg);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<AwardPointStruct_Event>(awardMsgEvent);
                    break;
                case 84:

                    GameEndStruct endMsg = new GameEndStruct();
                    endMsg = (GameEndStruct)HNNetToolKit.Instance.BytesToStruct(data, endMsg.GetType());

                    GAME_CONTINUE_END_Event endMsgEvent = new GAME_CONTINUE_END_Event(endMsg);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GAME_CONTINUE_END_Event>(endMsgEvent);
                    break;

                case 85:
                    GameEndStruct noloseEndStruct = new GameEndStruct();

                    noloseEndStruct = (GameEndStruct)HNNetToolKit.Instance.BytesToStruct(data, noloseEndStruct.GetType());

                    GAME_N0_CONTINUE_END_Event noLoseEndEvent = new GAME_N0_CONTINUE_END_Event(noloseEndStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GAME_N0_CONTINUE_END_Event>(noLoseEndEvent);
                    break;
                case 86:
                    GameEndStruct NoCallScoreStruct = new GameEndStruct();

                    NoCallScoreStruct = (GameEndStruct)HNNetToolKit.Instance.BytesToStruct(data, NoCallScoreStruct.GetType());

                    GAME_NO_CALL_SCORE_END_Event NoCallScoreEndEvent = new GAME_NO_CALL_SCORE_END_Event(NoCallScoreStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GAME_NO_CALL_SCORE_END_Event>(NoCallScoreEndEvent);

                    break;

                case 87:

                    GameCutStruct cutEndStruct = new GameCutStruct();

                    cutEndStruct = (GameCutStruct)HNNetToolKit.Instance.BytesToStruct(data, cutEndStruct.GetType());

                    GameCutStruct_Event cutEndEvent = new GameCutStruct_Event(cutEndStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GameCutStruct_Event>(cutEndEvent);
                    break;
                case 88:
                    GameCutStruct safeEndStruct = new GameCutStruct();

                    safeEndStruct = (GameCutStruct)HNNetToolKit.Instance.BytesToStruct(data, safeEndStruct.GetType());

                    GameSafeCutStruct_Event safeEndEvent = new GameSafeCutStruct_Event(safeEndStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GameSafeCutStruct_Event>(safeEndEvent);

                    break;
                case 90:
                    GameCutStruct aheadEndStruct = new GameCutStruct();

                    aheadEndStruct = (GameCutStruct)HNNetToolKit.Instance.BytesToStruct(data, aheadEndStruct.GetType());

                    Game_AHEAD_CutStruct_Event aheadEndEvent = new Game_AHEAD_CutStruct_Event(aheadEndStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<Game_AHEAD_CutStruct_Event>(aheadEndEvent);
                    break;

                //自动
                case 91:
                    AutoStruct autoStruct = new AutoStruct();

                    autoStruct = (AutoStruct)HNNetToolKit.Instance.BytesToStruct(data, autoStruct.GetType());

                    AutoStruct_Event autoEvent = new AutoStruct_Event(autoStruct);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<AutoStruct_Event>(autoEvent);


                    break;
                
                case 99://VIP房间
                    // The int read from the payload is converted from network (big-endian) byte
                    // order to host order by IPAddress.NetworkToHostOrder before UpdateRemainCount
                    // receives it.
                    int leftTime = HNNetToolKit.Instance.BytesToInt(data);
                    int hruleVipTime = IPAddress.NetworkToHostOrder(leftTime);
                    this.UpdateRemainCount(hruleVipTime);
                break;
                    
                case 98://VIP房间
                    // OnVipEnd runs before the payload is parsed. The data is read as a list of
                    // CalculateBoard records by BytesToStructArray and published through
                    // PushEvent, not directly through EventCenter.
                    OnVipEnd();
                    CalculateBoard calculateBoardStruct = new CalculateBoard();
                    List<object> listObj = HNNetToolKit.Instance.BytesToStructArray(data, calculateBoardStruct.GetType());
                    PushEvent(new CalculateBoard_Event(listObj));
                    break;


                default:
                    break;
            }
        }

       

        //游戏状态信息
        public void InitGameState(byte[] data)
        {
            // GameStatus is cast to GameState to choose the snapshot layout. States that share a
            // case share one struct: GS_WAIT_SETGAME and GS_WAIT_ARGEE use GameStation_2, and
            // GS_SEND_CARD and GS_WAIT_BACK use GameStation_3. Any other state publishes nothing.
            GameState state = (GameState)this.GameStatus;

            switch (state)
            {
                //玩家同意状态
                case GameState.GS_WAIT_SETGAME:
                case GameState.GS_WAIT_ARGEE:
                    GameStation_2 gs_2 = new GameStation_2();

                    // The payload length is checked against the struct size before parsing. On a
                    // mismatch the method returns without raising any event, so listeners get no
                    // snapshot for that state. The same check guards each case below.
                    if (!HNNetToolKit.Instance.AssertSize(data.Length, gs_2.GetType()))
                        return;
                    
                    gs_2 = (GameStation_2)HNNetToolKit.Instance.BytesToStruct(data, gs_2.GetType());

                    
                    GameStation_2_Event myEvent = new GameStation_2_Event(gs_2);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GameStation_2_Event>(myEvent);
                    
                    break;
                case GameState.GS_SEND_CARD:
                case GameState.GS_WAIT_BACK:
                    GameStation_3 gs_3 = new GameStation_3();
                    if (!HNNetToolKit.Instance.AssertSize(data.Length, gs_3.GetType()))
                        return;
                    gs_3 = (GameStation_3)HNNetToolKit.Instance.BytesToStruct(data, gs_3.GetType());
                    GameStation_3_Event gs3Event = new GameStation_3_Event(gs_3);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GameStation_3_Event>(gs3Event);

                    break;
                case GameState.GS_PLAY_GAME:
                    GameStation_4 gs_4 = new GameStation_4();
                    if (!HNNetToolKit.Instance.AssertSize(data.Length, gs_4.GetType()))
                        return;
                    
                    gs_4 = (GameStation_4)HNNetToolKit.Instance.BytesToStruct(data, gs_4.GetType());
                    
                    GameStation_4_Event gs4_4 = new GameStation_4_Event(gs_4);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GameStation_4_Event>(gs4_4);

                    break;
                case GameState.GS_WAIT_NEXT:
                    GameStation_5 gs_5 = new GameStation_5();
                    if (!HNNetToolKit.Instance.AssertSize(data.Length, gs_5.GetType()))
                        return;
                    gs_5 = (GameStation_5)HNNetToolKit.Instance.BytesToStruct(data, gs_5.GetType());

                    GameStation_5_Event gs5_5 = new GameStation_5_Event(gs_5);
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent<GameStation_5_Event>(gs5_5);

                    break;
                default:
                    break;
            }
        }
            
        #endregion  网络接收入口
        /// <summary>
        /// Two overloads send id 1: this one with a UserMingStruct body, the next with no body.
        /// </summary>
        public void GameStartZB(UserMingStruct node)
        {
            SendData(1u,  node);
        }

        public void GameStartZB()
        {
            SendData(1u);
        }
        /// <summary>
        /// The ids sent by these request methods (61, 68, 72, 77, 91) match the ids
        /// ProcessGameLogic handles for the corresponding incoming messages.
        /// </summary>
        public void ToRobNT(RobNTStruct node)
        {
            SendData(61u, node);
        }
        public void ToAddDouble(AddDoubleStruct node)
        {
            SendData(68u, node);
        }
        public void ToShowCard(ShowCardStruct node)
        {
            SendData(72u, node);
        }
        public void ToOutCard(OutCardStruct node)
        {
            SendData(77u, node);
        }
        /// <summary>
        /// HNAutoView's cancel button calls this with bAuto 0 for the local logical seat.
        /// </summary>
        public void SetAutoPlayer(AutoStruct node)
        {
            SendData(91u, node);
        }
        public void SendRoomMessage(MSG_GR_RS_NormalTalk node)
        {
            // Unlike the other senders, this one passes a second numeric value to SendData along
            // with its id.
            SendData(150u, 4u, node);
        }
    }
}
