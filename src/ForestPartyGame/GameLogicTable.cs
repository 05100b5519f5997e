/*
 * Turns server game messages into client state for the party game. Each overridden GameLogicBase
 * handler runs the base version first and then decodes the message here. Game-info responses store
 * the server game state. Station responses rebuild the current round from a snapshot and hand
 * control to State_Init. In-game notifications update the shared ReceiveData, PlayerData and
 * Datacinfig singletons. InitGameState reads the bgamestate value stored by an earlier game-info
 * response to choose which struct layout to decode, and Unity-side work is sent to the main thread
 * through Loom.
 */
using UnityEngine;
using System;
using Tools;
using GameAdapter;
using Common;
using ShareData;
namespace ForestPartyGame
{
    public class GameLogicTable : GameLogicBase
    {
        /// <summary>
        /// Created on first access. DestroySelf clears the field, so the next access builds a fresh
        /// object.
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
        private static GameLogicTable instance;

        protected override void dealGameMessage(IProtocol package)
        {
            // The payload is decoded here only after base handling has run, and its assistant ID
            // selects the case in ProcessGameLogic.
            base.dealGameMessage(package);
            ProcessNotify(package);
        }

        protected override void dealGameInfoResp(byte bGameStation, byte bWaitTime, byte bWatchOther, string noticeMessage)
        {
            base.dealGameInfoResp(bGameStation, bWaitTime, bWatchOther, noticeMessage);
            ProcessGameInfo(bGameStation, bWaitTime, bWatchOther, noticeMessage);
        }

        protected override void dealGameStationResp(byte[] data)
        {
            base.dealGameStationResp(data);
            InitGameState(data);
        }

        protected override void dealPlayerDataSelf(IUserInfo user)
        {
            base.dealPlayerDataSelf(user);
            // The server's money value becomes the player's gold, and the nickname is copied
            // alongside it.
            long HeyaOld = user.Money;
            HNSingleton<PlayerData>.Instance.SetGold(HeyaOld);
            HNSingleton<PlayerData>.Instance.nickname = user.NickName;
        }

        /// <summary>
        /// 处理通知消息
        /// 1、开始下注通知
        /// 2、转盘转动通知
        /// 3、上下分结果通知
        /// </summary>
        public void ProcessNotify(IProtocol package)
        {
            byte[] data = package.GetData();
            uint bAssistantID = package.AssID;
            ProcessGameLogic(data, bAssistantID);
        }

        /// <summary>
        /// Clears queued results, decodes data with the struct that matches the stored server game
        /// state, and sets State_Init.NextState. For example, a stored GS_BET decodes
        /// T_SC_GameBetStation, applies its baseinfo and queues State_Bet. GS_PLAY_GAME leaves the
        /// choice of next state to ProcessPlayInit, based on the remaining time. Any other state is
        /// only logged, and NextState keeps whatever it held before.
        /// </summary>
        public void InitGameState(byte[] data)
        {
            // Clearing first keeps earlier queued results from mixing with the snapshot being
            // loaded.
            HNSingleton<ReceiveData>.Instance.ClearFishedResultQueue();
            HNSingleton<ReceiveData>.Instance.ClearResultQueue();
            // SystemControl may not exist yet when the snapshot arrives, so its cleanup is skipped
            // while Instance is null.
            if (SystemControl.Instance != null)
            {
                SystemControl.Instance.ClearChipResult();
                SystemControl.Instance.ClearResult();
            }

            SeverGameState sgs = (SeverGameState)HNSingleton<Datacinfig>.Instance.bgamestate;
            HNLogger.Log("InitGameState->SeverGameState:" + sgs.ToString());
            switch ((SeverGameState)HNSingleton<Datacinfig>.Instance.bgamestate)
            {
                case SeverGameState.GS_WAIT_NEXT:
                case SeverGameState.GS_WAIT_SETGAME:
                    T_SC_GameStationBase bs = new T_SC_GameStationBase();
                    // The empty struct exists only so its runtime type can be passed to
                    // BytesToStruct.
                    bs = (T_SC_GameStationBase)HNNetToolKit.Instance.BytesToStruct(data, bs.GetType());

                    ProcessInit(bs);
                    // 此状态，开奖后结束。转入下注状态
                    State_Init.GetInstance().NextState = State_Bet.GetInstance();
                    break;

                case SeverGameState.GS_BET:
                case SeverGameState.GS_COLLECTION_BET:
                    T_SC_GameBetStation bss = new T_SC_GameBetStation();
                    bss = (T_SC_GameBetStation)HNNetToolKit.Instance.BytesToStruct(data, bss.GetType());
                    ProcessInit(bss.baseinfo);
                    State_Init.GetInstance().NextState = State_Bet.GetInstance();
                    break;

                case SeverGameState.GS_PLAY_GAME:
                    T_SC_GamePlayStation bsa = new T_SC_GamePlayStation();
                    bsa = (T_SC_GamePlayStation)HNNetToolKit.Instance.BytesToStruct(data, bsa.GetType());
                    ProcessPlayInit(bsa);
                    // Only the first entries of the animal and colour arrays are read, and only
                    // for logging. The switch below does not change any state.
                    GameType type = (GameType)bsa.result.bySetpType;
                    byte animal = bsa.result.byResultAnimal[0];
                    byte color = bsa.result.byResultColor[0];
                    Animal curruntAnimal = (Animal)animal;
                    ColorType curruntcolor = (ColorType)color;
                    switch (type)
                    {
                        case GameType.GS_CHILD_BIG_FOUR:
                            HNLogger.Log("服务器开奖类型：大四喜环节: 颜色：" + curruntcolor);
                            break;
                        case GameType.GS_CHILD_BIG_THREE:
                            HNLogger.Log("服务器开奖类型：大三元: 动物：" + curruntAnimal);
                            break;
                        case GameType.GS_CHILD_NORMAL:
                        case GameType.GS_CHILD_LINGHTNING:
                        case GameType.GS_CHILD_HANDSEL:
                            string str = string.Format("开奖环节：{0}，服务器动物：{1}，服务器颜色:{2}", type, curruntAnimal, curruntcolor);
                            HNLogger.Log(str);
                            break;
                        case GameType.GS_CHILD_SEND_LAMP:
                            HNLogger.Log("送灯模式！");
                            break;
                    }
                    break;
                default:
                    Debug.LogError("no find game station init:" + HNSingleton<Datacinfig>.Instance.bgamestate);
                    break;
            }
            // InitFinished is set whichever branch ran, including the default one.
            HNSingleton<Datacinfig>.Instance.InitFinished = true;
            HNLogger.Log("InitFinished:" + HNSingleton<Datacinfig>.Instance.InitFinished, "GameLogicTable", "InitGameState");
            if (SystemControl.Instance != null)
            {
                // State_Init reads the NextState and RemainderTime set above when it runs, so both
                // must be in place before this dispatch.
                Loom.DispatchToMainThread(() => { SystemControl.Instance.ChangeState(State_Init.GetInstance()); });
            }
        }

        /// <summary>
        /// Copies the round's timing and configuration values into ReceiveData, and the history and
        /// rest time into State_Init. For a play-state snapshot, ProcessPlayInit overwrites this
        /// RemainderTime after the call.
        /// </summary>
        private void ProcessInit(T_SC_GameStationBase basegame)
        {
            HNSingleton<ReceiveData>.Instance.ShowAinimation = basegame.byBeginTime;//开始动画时间
            HNSingleton<ReceiveData>.Instance.SetBetTime(basegame.byBetTime);
            HNSingleton<ReceiveData>.Instance.SetExchangeRate(basegame.iRateMoney);
            HNSingleton<ReceiveData>.Instance.SetNoteValue(basegame.iNoteValue);
            HNSingleton<ReceiveData>.Instance.SetMulplying(basegame.iMultiplying);
            HNSingleton<ReceiveData>.Instance.SetTheUerLineInBet(basegame.iAreaNoteLimit);
            HNSingleton<ReceiveData>.Instance.SetBaseAnimalOrder(basegame.byAnimal);
            HNSingleton<ReceiveData>.Instance.SetColorOrder(basegame.byColor);
            HNSingleton<ReceiveData>.Instance.ShowResultUITime = basegame.byResultTime;
            State_Init.GetInstance().SetTHistory(basegame.tHistory, basegame.HistoryLength);
            State_Init.GetInstance().RemainderTime = basegame.byRestTime;
            HNLogger.Log("游戏状态初始化:", this.GetType().Name, "ProcessInit");
            HNLogger.Log(HNSingleton<Toolkit>.Instance.Print(basegame), "GameLogicTable", "ProcessInit");
        }

        /// <summary>
        /// Dispatches a notification by its assistant ID. Most cases decode the payload with
        /// BytesToStruct and write the values into shared singletons. Unknown IDs are ignored.
        /// </summary>
        private void ProcessGameLogic(byte[] data, uint bAssistantID)
        {
            switch (bAssistantID)
            {
                case (uint)MsgID.S_C_DROP_BET_MONEY_MSG:
                    HNLogger.Log("网络消息，。。。开始下注!!!", this.GetType().Name, "ProcessGameLogic");
                    T_SC_NoticBetMsg betMsg = new T_SC_NoticBetMsg();
                    betMsg = (T_SC_NoticBetMsg)HNNetToolKit.Instance.BytesToStruct(data, betMsg.GetType());
                    // Setting IsReadyNextGame is the only lasting effect of this message here.
                    HNSingleton<Datacinfig>.Instance.IsReadyNextGame = true;
                    break;
                case (uint)MsgID.S_C_BET_MONEY_RESULT:
                    T_SC_BetPackageResult result = new T_SC_BetPackageResult();
                    result = (T_SC_BetPackageResult)HNNetToolKit.Instance.BytesToStruct(data, result.GetType());
                    break;
                case (uint)MsgID.S_C_GAMR_RESULT:
                    HNLogger.Log("网络消息，。。。转盘类型及结果,可以开始转动!!!", this.GetType().Name, "ProcessGameLogic");
                    T_SC_Result colorFirstResult = new T_SC_Result();
                    colorFirstResult = (T_SC_Result)HNNetToolKit.Instance.BytesToStruct(data, colorFirstResult.GetType());
                    HNLogger.Log(HNSingleton<Toolkit>.Instance.Print(colorFirstResult), "GameLogicTable", "ProcessGameLogic");
                    // ReadGameResult stores the result, and the switch below only logs it.
                    HNSingleton<ReceiveData>.Instance.ReadGameResult(colorFirstResult);
                    GameType type = (GameType)colorFirstResult.bySetpType;
                    byte animal = colorFirstResult.byResultAnimal[0];
                    byte color = colorFirstResult.byResultColor[0];
                    Animal curruntAnimal = (Animal)animal;
                    ColorType curruntcolor = (ColorType)color;
                    switch (type)
                    {
                        case GameType.GS_CHILD_BIG_FOUR:
                            HNLogger.Log("服务器开奖类型：大四喜环节: 颜色：" + curruntcolor);
                            break;
                        case GameType.GS_CHILD_BIG_THREE:
                            HNLogger.Log("服务器开奖类型：大三元: 动物：" + curruntAnimal);
                            break;
                        case GameType.GS_CHILD_NORMAL:
                        case GameType.GS_CHILD_LINGHTNING:
                        case GameType.GS_CHILD_HANDSEL:
                            string str = string.Format("开奖环节：{0}，服务器动物：{1}，服务器颜色:{2}", type, curruntAnimal, curruntcolor);
                            HNLogger.Log(str);
                            break;
                        case GameType.GS_CHILD_SEND_LAMP:
                            HNLogger.Log("送灯模式！");
                            break;
                    }

                    break;
                case (uint)MsgID.S_C_GAME_FINISH_RESULT:
                    HNLogger.Log("网络消息，。。。下注输赢结果反馈，可以显示结算UI!!!");
                    T_SC_GameFinishResult fs = new T_SC_GameFinishResult();
                    fs = (T_SC_GameFinishResult)HNNetToolKit.Instance.BytesToStruct(data, fs.GetType());
                    HNLogger.Log(HNSingleton<Toolkit>.Instance.Print(fs), "GameLogicTable", "ProcessGameLogic");
                    HNSingleton<ReceiveData>.Instance.ReadFinishedResult(fs);
                    break;
                case (uint)MsgID.S_C_EXCHANGE_RESULT:
                    T_CSC_Exchange_Result result0 = new T_CSC_Exchange_Result();
                    result0 = (T_CSC_Exchange_Result)HNNetToolKit.Instance.BytesToStruct(data, result0.GetType());
                    // Chip and gold are both replaced with the server's current values, not
                    // adjusted.
                    HNSingleton<PlayerData>.Instance.SetChip(result0.CurruntChip);
                    HNSingleton<PlayerData>.Instance.SetGold(result0.CurruntGold);
                    break;
                case (uint)MsgID.S_C_IS_SUPERCLIENT:
                    T_S_C_IsSuper superResult = new T_S_C_IsSuper();
                    superResult = (T_S_C_IsSuper)HNNetToolKit.Instance.BytesToStruct(data, superResult.GetType());
                    // Any flag value other than 1 counts as not a super client.
                    HNSingleton<ReceiveData>.Instance.IsSuperClient = (superResult.bFlag == 1) ? true : false;
                    Loom.DispatchToMainThread(() => { Debug.Log("超端显示:" + HNSingleton<ReceiveData>.Instance.IsSuperClient); });
                    break;
                case (uint)MsgID.S_C_SUPER_SET://超端请求回复
                    S_C_SuperControlRes res = new S_C_SuperControlRes();
                    res = (S_C_SuperControlRes)HNNetToolKit.Instance.BytesToStruct(data, res.GetType());
                    {
                        string msg = string.Empty;
                        if (res.bSuccess == 1)
                        {
                            msg = "超端设置成功";
                        }
                        else
                        {
                            msg = "超端设置失败!";
                            byte error = res.byError;
                            msg += "错误信息:";

                            // Codes 1 to 11 each append a server-side description. Code 0 and
                            // higher codes add nothing after the label.
                            switch (error)
                            {
                                case 0:
                                    break;
                                case 1:
                                    msg += "字节不对";
                                    break;
                                case 2:
                                    msg += "当前为空指针";
                                    break;
                                case 3:
                                    msg += "当前不在下注状态";
                                    break;
                                case 4:
                                    msg += "当前玩家不是超端玩家";
                                    break;
                                case 5:
                                    msg += "选择环节错误";
                                    break;
                                case 6:
                                    msg += "正常环节设置数据异常";
                                    break;
                                case 7:
                                    msg += "大三元设置数据异常";
                                    break;
                                case 8:
                                    msg += "大四喜设置数据异常";
                                    break;
                                case 9:
                                    msg += "超端无法设置闪电环节";
                                    break;
                                case 10:
                                    msg += "送灯环节设置数据异常";
                                    break;
                                case 11:
                                    msg += "超端无法设置彩金环节";
                                    break;
                            }
                            Debug.Log("error:" + error);
                        }

                        // The tip is queued to the main thread because TextTip is a Unity object.
                        // msg does not change after this point, so the closure shows the final
                        // text.
                        Loom.QueueOnMainThread(() => TextTip.Instance.ShowTip(msg, false, true, 3f));
                    }
                    break;


                case (uint)MsgID.S_C_GET_USER_BET_MONEY_RESULT://获取所有机器人和玩家押注
                    Debug.Log("S_C_GET_USER_BET_MONEY_RESULT:");
                    S_C_SuperGetAllUserMoneyResult robotmone = new S_C_SuperGetAllUserMoneyResult();
                    robotmone = (S_C_SuperGetAllUserMoneyResult)HNNetToolKit.Instance.BytesToStruct(data, robotmone.GetType());
                    // Copies exactly 12 entries. Both i64Money and OtherBet must hold at least 12
                    // elements, or Array.Copy throws.
                    Array.Copy(robotmone.i64Money, HNSingleton<ReceiveData>.Instance.OtherBet, 12);
                    break;

                case (uint)MsgID.S_C_SET_JACKPOTS_RESULT://设置奖池库存结果
                    S_C_JackpotsResult jr = new S_C_JackpotsResult();
                    jr = (S_C_JackpotsResult)HNNetToolKit.Instance.BytesToStruct(data, jr.GetType());
                    {
                        string msg = null;
                        if (jr.bSuccess == 1)
                        {
                            msg = "设置成功!";
                        }
                        else
                        {
                            msg = "设置失败!";
                        }
                        Debug.Log("设置奖池库存结果:" + msg);
                        Loom.QueueOnMainThread(() => TextTip.Instance.ShowTip(msg, false, true, 3f));
                    }
                    break;
                case (uint)MsgID.S_C_GET_INFO_RESULT://超端下注人数，奖池以及衰减值
                    S_C_GetAllInforResult dateResult = new S_C_GetAllInforResult();
                    // This is the only case that checks the payload length before decoding. On a
                    // size mismatch the message is dropped with no other effect.
                    if (!HNNetToolKit.Instance.AssertSize(data.Length, dateResult.GetType()))
                    {
                        return;
                    }
                    dateResult = (S_C_GetAllInforResult)HNNetToolKit.Instance.BytesToStruct(data, dateResult.GetType());
                    Array.Copy(dateResult.i64Money, HNSingleton<ReceiveData>.Instance.OtherBet, 12);
                    HNSingleton<ReceiveData>.Instance.StoreValue = dateResult.i64Jackpots;
                    HNSingleton<ReceiveData>.Instance.DampingValue = dateResult.iAttenuation;
                    Debug.Log("C_S_GET_ALL_INFOR_RESULT:i64Jackpots：" + dateResult.i64Jackpots);

                    // The panel is refreshed only if ChaoDuan exists at the moment the queued
                    // action runs.
                    Loom.QueueOnMainThread(() => { if (ChaoDuan.Instance != null) { ChaoDuan.Instance.UpdateSetAllInfo(); } });
                    break;
                case (uint)MsgID.C_S_Rate://玩家更改赔率通知
                    Loom.DispatchToMainThread(() => Debug.Log("更改赔率"));
                    S_C_The_Multiply multi = new S_C_The_Multiply();
                    multi = (S_C_The_Multiply)HNNetToolKit.Instance.BytesToStruct(data, multi.GetType());
                    // Replaces the multiplier that ProcessInit set from iMultiplying.
                    HNSingleton<ReceiveData>.Instance.SetMulplying(multi.iMultiply);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Restores a round that is already running. After applying the base info, the result and
        /// the player's own bets, it uses the remaining time to work out which phase the round is
        /// in. It then stores that state and the time left in it in State_Init.
        /// </summary>
        private void ProcessPlayInit(T_SC_GamePlayStation playstation)
        {
            ProcessInit(playstation.baseinfo);

            HNSingleton<ReceiveData>.Instance.ReadGameResult(playstation.result);

            //解析下注结果
            int[] result2 = playstation.iOwnNotes;
            HNSingleton<PlayerData>.Instance.SetBetData(result2);


            GameType type = HNSingleton<ReceiveData>.Instance.GetGameType(playstation.result.bySetpType);
            int remainderTime = playstation.baseinfo.byRestTime;
            if (type == GameType.GS_CHILD_SEND_LAMP)
            {
                int lampnumber = playstation.result.bySelectNum;
                int remindTime = playstation.baseinfo.byRunRestTime;
                int runround = playstation.baseinfo.byRunRound;
                // When byRunRound equals 255, the client goes straight to State_Rotate_Num with
                // byRunRestTime as its time. Any other value selects a phase from byRunRestTime.
                if (runround == 255)
                {
                    State_Init.GetInstance().RemainderTime = remindTime;
                    State_Init.GetInstance().NextState = State_Rotate_Num.GetInstance();
                }
                else
                {
                    // For example, a bySelectNum of 5 and a byRunRound of 3 give a result index of
                    // 2.
                    HNSingleton<Datacinfig>.Instance.CurruntResultIndex = lampnumber - runround;
                    // The windows are checked from the smallest remaining time upwards. Up to
                    // ShowAinimation means the animation phase. Up to ShowAinimation plus
                    // RotationTime means rotation, with the animation time subtracted. Anything
                    // longer shows the lamp count for its fixed ShowSendLightNumTime.
                    if (remindTime <= HNSingleton<ReceiveData>.Instance.ShowAinimation)
                    {
                        State_Init.GetInstance().RemainderTime = remindTime;
                        State_Init.GetInstance().NextState = State_ShowAnimation.GetInstance();
                    }
                    else if (remindTime <= HNSingleton<ReceiveData>.Instance.RotationTime + HNSingleton<ReceiveData>.Instance.ShowAinimation)
                    {
                        float time = remindTime - HNSingleton<ReceiveData>.Instance.ShowAinimation;
                        State_Init.GetInstance().RemainderTime = time;
                        State_Init.GetInstance().NextState = State_Rotate.GetInstance();
                    }

                    else
                    {
                        State_Init.GetInstance().RemainderTime = HNSingleton<ReceiveData>.Instance.ShowSendLightNumTime;
                        State_Init.GetInstance().NextState = State_ShowSendLightNum.GetInstance();
                    }
                }
            }
            else
            {
                // Only the first finger position is kept. State_Init uses it to move the animal
                // and camera when resuming in the animation phase.
                int position = playstation.result.byFinger[0];
                State_Init.GetInstance().pointPosition = position;
                // Each window adds one more phase length. For example, take ShowAinimation 5,
                // MoveToCenterTime 2, LookAtAnimalTime 3, RotationTime 10 and a remainderTime of
                // 8. Since 8 is above 5 and above 7 but not above 10, State_LookAtAnimal is chosen
                // with 8 - 5 - 2 = 1 left. A remainderTime above 20 selects State_ShowGameType
                // with the full ShowGameTypeTime.
                if (remainderTime <= HNSingleton<ReceiveData>.Instance.ShowAinimation)
                {
                    State_Init.GetInstance().RemainderTime = remainderTime;
                    State_Init.GetInstance().NextState = State_ShowAnimation.GetInstance();
                }
                else if (remainderTime <= HNSingleton<ReceiveData>.Instance.ShowAinimation + HNSingleton<ReceiveData>.Instance.MoveToCenterTime)
                {
                    float time = remainderTime - HNSingleton<ReceiveData>.Instance.ShowAinimation;
                    State_Init.GetInstance().RemainderTime = time;
                    State_Init.GetInstance().NextState = State_AnimalMove.GetInstance();
                }
                else if (remainderTime <= HNSingleton<ReceiveData>.Instance.ShowAinimation + HNSingleton<ReceiveData>.Instance.MoveToCenterTime + HNSingleton<ReceiveData>.Instance.LookAtAnimalTime)
                {
                    float time = remainderTime - HNSingleton<ReceiveData>.Instance.ShowAinimation - HNSingleton<ReceiveData>.Instance.MoveToCenterTime;
                    State_Init.GetInstance().RemainderTime = time;
                    State_Init.GetInstance().NextState = State_LookAtAnimal.GetInstance();
                }
                else if (remainderTime <= HNSingleton<ReceiveData>.Instance.ShowAinimation + HNSingleton<ReceiveData>.Instance.MoveToCenterTime + HNSingleton<ReceiveData>.Instance.LookAtAnimalTime + HNSingleton<ReceiveData>.Instance.RotationTime)
                {
                    float time = remainderTime - HNSingleton<ReceiveData>.Instance.ShowAinimation - HNSingleton<ReceiveData>.Instance.MoveToCenterTime - HNSingleton<ReceiveData>.Instance.LookAtAnimalTime;
                    State_Init.GetInstance().RemainderTime = time;
                    State_Init.GetInstance().NextState = State_Rotate.GetInstance();
                }
                else
                {
                    State_Init.GetInstance().RemainderTime = HNSingleton<ReceiveData>.Instance.ShowGameTypeTime;
                    State_Init.GetInstance().NextState = State_ShowGameType.GetInstance();
                }
            }
        }

        private void ProcessGameInfo(byte bGameStation, byte bWaitTime, byte bWatchOther, string noticeMessage)
        {
            // Stores the server game state for InitGameState to read when the station snapshot
            // arrives.
            HNSingleton<Datacinfig>.Instance.bgamestate = bGameStation;
            SeverGameState gamestate = (SeverGameState)HNSingleton<Datacinfig>.Instance.bgamestate;
        }

        public override void DestroySelf()
        {
            base.DestroySelf();
            // Clearing the static field lets the Instance getter build a new object on the next
            // access.
            instance = null;
        }
    }
}
