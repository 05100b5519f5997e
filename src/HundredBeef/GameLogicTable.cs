/*
 * Turns server traffic for this table into typed events and sends player requests back. Incoming
 * packets enter through the base-class overrides. Game messages go through ProcessNotify to
 * ProcessGameLogic, bank replies through BankNotify to ProcessBankLogic, and station snapshots to
 * InitGameState. Each handler picks a struct by assistant ID, decodes the bytes with
 * HNNetToolKit.BytesToStruct, wraps the struct in an event and fires it through
 * EventCenter.Instance, so listeners never parse bytes. Outgoing methods hand structs to the
 * inherited SendData, and one shared instance lives in a static field that DestroySelf clears.
 */
using UnityEngine;
using Protocol;
using GameAdapter;
using ShareData;
using Tools;
using Common;
using EventHandleModel;

namespace HundredBeef
{
    public class GameLogicTable : GameLogicBase
    {
        /// <summary>
        /// Backing field for Instance; DestroySelf resets it to null so the next Instance read
        /// builds a fresh table.
        /// </summary>
        private static GameLogicTable instance = null;

        public GameLogicTable()
        {
       
        }

        /// <summary>
        /// Creates the table on first read and returns that same object on later reads until
        /// DestroySelf clears it.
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
        /// <summary>
        /// Runs the base handling first, then InitGameState, which picks the snapshot layout from
        /// the inherited GameStatus value.
        /// </summary>
        protected override void dealGameStationResp(byte[] data)
        {
            base.dealGameStationResp(data);
            InitGameState(data);
        }

        /// <summary>
        /// Base processing runs before ProcessNotify turns the packet into a game event.
        /// </summary>
        protected override void dealGameMessage(IProtocol package)
        {
            base.dealGameMessage(package);
            ProcessNotify(package);
        }

        /// <summary>
        /// Bank replies take their own path: the base handler, then BankNotify instead of
        /// ProcessNotify.
        /// </summary>
        protected override void dealGameBankResp(IProtocol package)
        {
            base.dealGameBankResp(package);
            BankNotify(package);
        }

        /// <summary>
        /// Overridden with an empty body and no base call, so the base class's handling of the
        /// local player's data does not run for this game.
        /// </summary>
        protected override void dealPlayerDataSelf(IUserInfo user)
        {
        }

        /// <summary>
        /// Clears the static field after base cleanup so Instance does not hand out the destroyed
        /// table.
        /// </summary>
        public override void DestroySelf()
        {
            base.DestroySelf();
            instance = null;
        }

        /// <summary>
        /// Splits the packet into its payload bytes and assistant ID; the ID alone decides which
        /// struct the bytes are decoded into.
        /// </summary>
        public void ProcessNotify(IProtocol package)
        {
            byte[] data = package.GetData();
            uint bAssistantID = package.AssID;

            ProcessGameLogic(data, bAssistantID);
        }

        /// <summary>
        /// Same split as ProcessNotify, but routed to the bank switch.
        /// </summary>
        public void BankNotify(IProtocol package)
        {
            byte[] data = package.GetData();
            uint bAssistantID = package.AssID;

            ProcessBankLogic(data, bAssistantID);
        }

        /// <summary>
        /// Handles replies in the bank message group. Check-in and check-out replies both decode
        /// into MSG_GR_Check and raise BankCheckOutIn_Event, so listeners receive both through one
        /// event type. The open-bank reply is only logged, and other IDs are ignored.
        /// </summary>
        void ProcessBankLogic(byte[] data, uint bAssistantID)
        {
            switch ((bAssistantID))
            {
                case (uint)GameCommonDefine.MDM_GM_Bank.ASS_GM_OPEN_BANK:
                    {
                        UnityEngine.Debug.LogError("11111111111111111111");
                    }
                    break;
                case (uint)GameCommonDefine.MDM_GM_Bank.ASS_GM_CHECK_IN:
                    {
                        // The new instance only supplies its type to BytesToStruct, whose boxed
                        // result then replaces it; every decoding case below repeats this pattern.
                        MSG_GR_Check node = new MSG_GR_Check();
                        node = (MSG_GR_Check)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        BankCheckOutIn_Event e = new BankCheckOutIn_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.MDM_GM_Bank.ASS_GM_CHECK_OUT:
                    {
                        MSG_GR_Check node = new MSG_GR_Check();
                        node = (MSG_GR_Check)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        BankCheckOutIn_Event e = new BankCheckOutIn_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps each game assistant ID to a payload struct and an event. Each decoding case takes
        /// the same steps: decode, wrap, trigger through EventCenter. IDs not listed produce no
        /// event, and neither do D_ASS_USER_NAME and SUB_S_WAIT_BANKER, whose cases are empty.
        /// </summary>
        void ProcessGameLogic(byte[] data, uint bAssistantID)
        {
            switch ((bAssistantID))
            {
                case (uint)GameCommonDefine.GAMEMESSAGE.D_ASS_USER_NAME://接受玩家庄家数据
                    {
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_FREE://本局游戏开始
                    {
                        DENG_DAI node = new DENG_DAI();
                        node = (DENG_DAI)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        DENG_DAI_Event e = new DENG_DAI_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_BEGIN:	//游戏的发牌
                    {
                        BEGIN_DATA node = new BEGIN_DATA();
                        node = (BEGIN_DATA)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        BEGIN_DATA_Event e = new BEGIN_DATA_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_GM_SUPER_USER_RESP: //搜索当前用户是否为超级客户端是否注册//管理员
                    {
                        TagSuperUser node = new TagSuperUser();
                        node = (TagSuperUser)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        TagSuperUser_Event e = new TagSuperUser_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_END://游戏发牌阶段
                    {
                        KAI_PAI node = new KAI_PAI();
                        node = (KAI_PAI)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        KAI_PAI_Event e = new KAI_PAI_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_RESULT://游戏结果，开牌结束后
                    {
                        tagResult node = new tagResult();
                        node = (tagResult)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        tagResult_Event e = new tagResult_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_USER_UP_LIST://用户申请上庄
                    {
                        SHANG_ZHUANG node = new SHANG_ZHUANG();
                        node = (SHANG_ZHUANG)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        SHANG_ZHUANG_Event e = new SHANG_ZHUANG_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_GM_SUPER_USER_SET://设置下注限制//管理员
                    {
                        TagSuperSet node = new TagSuperSet();
                        node = (TagSuperSet)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        TagSuperSet_Event e = new TagSuperSet_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                // Decoded as DENG_DAI and raised as DENG_DAI_Event, just like SUB_S_GAME_FREE. A
                // DENG_DAI_Event listener therefore runs for both IDs and cannot tell them apart
                // by the event type.
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_ADVANCE_OPEN://游戏第三局（提前开牌）
                    {
                        DENG_DAI node = new DENG_DAI();
                        node = (DENG_DAI)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        DENG_DAI_Event e = new DENG_DAI_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_PLACE_JETTON://用户下注（用户下注才发送这个消息量）
                    {
                        TagXiaZhu node = new TagXiaZhu();
                        node = (TagXiaZhu)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        TagXiaZhu_Event e = new TagXiaZhu_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_PALY_AWARD://游戏开奖后，自己的押注信息
                    {
                        AwardInfo node = new AwardInfo();
                        node = (AwardInfo)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        AwardInfo_Event e = new AwardInfo_Event(node);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                // The payload bytes are not read; the event only announces that the message
                // arrived.
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_CHANGE_BANKER://换庄
                    {
                        CHANGE_NT_Event e = new CHANGE_NT_Event();
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_WAIT_BANKER://申请庄家人数状态GM_SXB
                    {
                    }
                    break;
                case (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_SEND_POSITION://发牌的位置通知
                    {
                        // The payload is read as a single int. ownerId starts at 0 only so its
                        // type can be passed, and the cast unboxes the result.
                        int ownerId = 0;
                        ownerId = (int)HNNetToolKit.Instance.BytesToStruct(data, ownerId.GetType());
                        SEND_CARD_POSITION_Event e = new SEND_CARD_POSITION_Event(ownerId);
						EventCenter.Instance.TriggerEvent(e);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Decodes the reconnect snapshot whose layout depends on the current GameStatus. The four
        /// waiting states share TagGameStation_Base, while the bet, send-card and play states each
        /// have their own struct. Before decoding, each case logs the received length beside the
        /// struct size and calls AssertSize; when that returns false, the method returns without
        /// raising any event. States outside these cases are ignored.
        /// </summary>
        public void InitGameState(byte[] data)
        {
            // GameStatus comes from the base class, and its value is cast directly to GameState,
            // so both must use the same numbering.
            GameState gameStatus = (GameState)GameStatus;
            switch (gameStatus)
            {
                case GameState.GS_FREE://游戏空闲
                case GameState.GS_WAIT_NEXT:
                case GameState.GS_WAIT_SETGAME:
                case GameState.GS_WAIT_AGREE:
                    {
                        TagGameStation_Base node = new TagGameStation_Base ();
						UnityEngine.Debug.LogError("111(1)==" + data.Length + "   (2)==" + HNNetToolKit.Instance.ObjectSize (node.GetType ()));

                        // Returning here means no snapshot event is raised for this response; the
                        // same holds for the three checks below.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                            return;

                        node = (TagGameStation_Base)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
						TagGameStation_Base_Event e = new TagGameStation_Base_Event (node);
						EventCenter.Instance.TriggerEvent (e);
                    }
                    break;
                case GameState.GS_BET://下注的状态
                    {
                        TagGameStation_Bet node = new TagGameStation_Bet ();
						UnityEngine.Debug.LogError("222(1)==" + data.Length + "   (2)==" + HNNetToolKit.Instance.ObjectSize (node.GetType ()));

                        if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                            return;

                        node = (TagGameStation_Bet)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
						TagGameStation_Bet_Event e = new TagGameStation_Bet_Event (node);
						EventCenter.Instance.TriggerEvent (e);
                    }
                    break;
                case GameState.GS_SEND_CARD://开牌阶段
                    {
						TagGameStation_OpenCard node = new TagGameStation_OpenCard ();
						UnityEngine.Debug.LogError("333(1)==" + data.Length + "   (2)==" + HNNetToolKit.Instance.ObjectSize (node.GetType ()));

						if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                            return;

						node = (TagGameStation_OpenCard)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
						TagGameStation_OpenCard_Event e = new TagGameStation_OpenCard_Event (node);
						EventCenter.Instance.TriggerEvent (e);
                    }
                    break;
                case GameState.GS_PLAY_GAME://显示结果
                    {
                        TagGameStation_ShowResult node = new TagGameStation_ShowResult();
						UnityEngine.Debug.LogError("444(1)==" + data.Length + "   (2)==" + HNNetToolKit.Instance.ObjectSize (node.GetType ()));

						if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                            return;

						node = (TagGameStation_ShowResult)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
						TagGameStation_ShowResult_Event e = new TagGameStation_ShowResult_Event (node);
						EventCenter.Instance.TriggerEvent (e);
                    }
                    break;
                default:
                    break;
            }
        }

        //管理员-设置上限
        public void SuperSet(TagSuperSet node)
        {
            // Game requests pass just the assistant ID to SendData, unlike the bank requests
            // below, which also pass MDM_GM_BANKDATA as the main ID.
            SendData((uint)GameCommonDefine.GAMEMESSAGE.SUB_GM_SUPER_USER_SET, node);
        }

        /**
        * 申请上庄
        */
        public void ApplyToRanker(SHANG_ZHUANG node)
        {
            // Incoming SUB_S_USER_UP_LIST messages are decoded into this same SHANG_ZHUANG struct,
            // but the request goes out under SUB_C_APPLY_NT.
            SendData((uint)GameCommonDefine.GAMEMESSAGE.SUB_C_APPLY_NT, node);
        }

        //下注
        public void PlayerBet(TagXiaZhu node)
        {
            // The outgoing bet uses SUB_C_PLACE_JETTON; bets sent by the server arrive as
            // SUB_S_PLACE_JETTON and are raised as TagXiaZhu_Event.
            SendData((uint)GameCommonDefine.GAMEMESSAGE.SUB_C_PLACE_JETTON, node);
        }

        //打开游戏银行 MSG_GR_OpenBank
        public void OpenBank(MSG_GR_OpenBank node)
        {
            // Bank replies are matched in ProcessBankLogic by the same assistant IDs used in these
            // three requests.
            SendData((uint)GameCommonDefine.MDM_GM_Bank.MDM_GM_BANKDATA, (uint)GameCommonDefine.MDM_GM_Bank.ASS_GM_OPEN_BANK, node);
        }

        //游戏银行-第一次存银行 MSG_GR_CheckIn
        public void CheckIn(MSG_GR_CheckIn node)
        {
            SendData((uint)GameCommonDefine.MDM_GM_Bank.MDM_GM_BANKDATA, (uint)GameCommonDefine.MDM_GM_Bank.ASS_GM_CHECK_IN, node);
        }

        //游戏银行-提款 MSG_GR_CheckOut
        public void CheckOut(MSG_GR_CheckOut node)
        {
            // Sends MSG_GR_CheckOut, while the reply under ASS_GM_CHECK_OUT is decoded as
            // MSG_GR_Check, a different struct.
            SendData((uint)GameCommonDefine.MDM_GM_Bank.MDM_GM_BANKDATA, (uint)GameCommonDefine.MDM_GM_Bank.ASS_GM_CHECK_OUT, node);
        }
    }
}
