/*
 * Decodes this fishing table's server traffic and sends its requests, as one lazily created
 * singleton. Game-station data enters through dealGameStationResp and fills static and GameConfig
 * settings. Other packets pass through the base handler first; ProcessNotify then reads the
 * assistant ID, and ProcessGameLogic matches it to a struct, marshals the bytes and pushes a typed
 * event for the rest of the game. A few IDs act directly or only log. DestroySelf clears the held
 * instance, so the next Instance access builds a fresh table.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;
using GameAdapter;
using Tools;
using DataEventID = BelveNia.DataEventID;

namespace BelveNia
{
    public class GameLogicTable : GameAdapter.GameLogicBase
    {
        /// <summary>
        /// Backing field for Instance; it is null until the first access and again after
        /// DestroySelf.
        /// </summary>
        private static GameLogicTable instance;

        /// <summary>
        /// Private, so Instance is the only way to get a table. Seeds GameConfig from maxPlayers,
        /// and the view seat base is half of it by integer division: 4 seats give 2, and 5 seats
        /// also give 2.
        /// </summary>
        private GameLogicTable()
        {
            HNLogger.LogError("摇钱树创建 GameLogicTable ", null);
            
            HNSingleton<GameConfig>.Instance.iMaxPlayers = maxPlayers;
            HNSingleton<GameConfig>.Instance.iViewSeatBase = maxPlayers / 2;
        }

        public static GameLogicTable Instance
        {
            // Creates the table on first access, so the constructor's GameConfig writes happen
            // then and not at load.
            get { if (instance == null) { instance = new GameLogicTable(); } return instance; }
        }

        /// <summary>
        /// Game-station bytes are parsed by InitGameState according to the base's current
        /// GameStatus.
        /// </summary>
        protected override void dealGameStationResp(byte[] data)
        {
            InitGameState(data);
        }

        protected override void dealGameMessage(Common.IProtocol package)
        {
            // The base handler sees the package before it is decoded here, so this class's events
            // always follow whatever the base does with it.
            base.dealGameMessage(package);
            ProcessNotify(package);

        }

        /// <summary>  服务器下发消息  </summary>
        public void ProcessNotify(Common.IProtocol package)
        {
            // Explicit cast, so a package that does not implement INetHead throws here. The AssID
            // in that header selects the branch in ProcessGameLogic.
            Common.INetHead head = (Common.INetHead)package;
            byte[] data = package.GetData();
            uint bAssistantID = head.AssID;

            Debug.Log("ProcessNotify:"+bAssistantID);
            ProcessGameLogic(data, bAssistantID);
        }

        /// <summary>  桌子退出时的清除   </summary>
        override public void DestroySelf()
        {
            // Game data is cleared before the base teardown. instance is nulled last, so a later
            // Instance call constructs a new table and seeds GameConfig again.
            FishGameManager.instance.ClearData();
            base.DestroySelf();
            HNLogger.LogError("GameLogicTable 被销毁了", null);
            instance = null;
        }


        /// <summary>  获取玩家昵称  </summary>
        public string GetUserNickNameBySeatID(int seatID)
        {
            return GetUserByDeskStation(seatID).NickName;
        }

        /// <summary>  获取玩家ID  </summary>
        public int GetUserUserIDBySeatID(int seatID)
        {
            return GetUserByDeskStation(seatID).UserID;
        }

        /// <summary>
        /// GameStatus comes from the base class and is cast to GameState; the incoming bytes do not
        /// choose the branch. Only GS_WAIT_SETGAME reads data.
        /// </summary>
        void InitGameState(byte[] data)
        {
            Debug.LogError(GameStatus);
            GameState status = (GameState)GameStatus;
            HNLogger.LogError("=========数据接收=========>>" + status, null);
            switch (status)
            {
                case GameState.GS_WAIT_SETGAME:
                    {
                        GameStation pGameStation = new GameStation();
                        // If AssertSize rejects the length, the method logs and returns before any
                        // field is written, leaving the previous multiples, scene kind and speeds
                        // in place.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, pGameStation.GetType()))
                        {
                            Debug.LogError("data:");
                            HNLogger.LogError("摇钱树初始化数据有误", null);
                            return;
                        }
                        // The empty struct only supplies its type; BytesToStruct returns a boxed
                        // parsed value that replaces it. The same pattern repeats in every parser
                        // below.
                        pGameStation = (GameStation)HNNetToolKit.Instance.BytesToStruct(data, pGameStation.GetType());
                        //赋值场景鱼潮类型

                        ShootPlatform.maxMul = pGameStation.gameConfig.max_bullet_multiple;
                        // Both static bounds are written before InitData is queued, so the
                        // platform initialises from the new multiples. If no platform exists yet,
                        // only the statics change.
                        ShootPlatform.minMul = pGameStation.gameConfig.min_bullet_multiple;

                        if (ShootPlatform.instance != null)
                        {
                            // Queued through Loom.DispatchToMainThread instead of called inline,
                            // so InitData runs on the main thread.
                            Loom.DispatchToMainThread(() =>
                            {
                                ShootPlatform.instance.InitData();
                            });
                        }
                        // Scene kind, fish speed and the per-kind multiple ranges are stored for
                        // other classes to read later. The min and max arrays are taken whole from
                        // the config struct.
                        FishGameScene.sceneKind = pGameStation.GameStatus.Scene_Style_Kind_;
                        FishManager.fishSpeedConfig = pGameStation.gameConfig.fish_speed;
                        HNSingleton<GameConfig>.Instance.fish_multiple_min = pGameStation.gameConfig.fish_multiple_min;
                        HNSingleton<GameConfig>.Instance.fish_multiple_max = pGameStation.gameConfig.fish_multiple_max;
                    }
                    break;
                // GS_WAIT_AGREE and every other state leave the table settings untouched.
                case GameState.GS_WAIT_AGREE: { }
                    break;
                default:
                    break;
            }
        }

        /// <summary> 处理各种游戏逻辑  </summary>
        private void ProcessGameLogic(byte[] data, uint bAssistantID)
        {
            // An ID with no case is ignored. The other cases build an event for PushEvent, act
            // directly or only log, and a rejected size check returns from the whole method.
            switch (bAssistantID)
            {
                //1.鱼阵.
                case ProtocolID.SUB_S_FISH_TRACE:
                    {
                        FishTrace pGameStation = new FishTrace();
                        // BytesToStructArray cuts the buffer into FishTrace records, and the whole
                        // list travels in one FishTraceEvent, so one packet can carry several
                        // paths.
                        List<object> list = HNNetToolKit.Instance.BytesToStructArray(data, pGameStation.GetType());
                        FishTraceEvent _event = new FishTraceEvent(list);
                        PushEvent(_event);
                    }
                    break;
                //2.玩家打炮
                case ProtocolID.SUB_S_USER_FIRE:
                    {
                        CMD_S_UserFire node = new CMD_S_UserFire();
                        node = (CMD_S_UserFire)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        PushEvent(new CMD_S_UserFireEvent(node));
                    }
                    break;
                //3.捕获的的结果
                case ProtocolID.SUB_S_CATCH_FISH:
                    {
                        CMD_S_CatchFish node = new CMD_S_CatchFish();
                        node = (CMD_S_CatchFish)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        PushEvent(new CMD_S_CatchFishEvent(node));
                    }
                    break;
                //8.切换场景...
                case ProtocolID.SUB_S_SWITCH_SCENE:
                    {
                        CMD_S_SwitchScene node = new CMD_S_SwitchScene();
                        // FishArray5.Draw later reads fish_id and fish_kind from this struct at
                        // fixed indices up to 235.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                        {
                            Debug.LogError("data:");
                            return;
                        }
                        node = (CMD_S_SwitchScene)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        PushEvent(new CMD_S_SwitchSceneEvent(node));
                    }
                    break;
                //9.场景结束...
                case ProtocolID.SUB_S_SCENE_END:
                    {
                        Debug.LogError("场景结束");
                        // Carries no payload; the event itself is the signal.
                        PushEvent(new SUB_S_SCENE_EndEvent());
                    }
                    break;
                //10.捕捉炸弹...
                case ProtocolID.SUB_S_CATCH_SWEEP_FISH:
                    {
                        Debug.LogError("请求炸鱼..");
                        CMD_S_CatchSweepFish node = new CMD_S_CatchSweepFish();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                        {
                            Debug.LogError("data:");
                            return;
                        }
                        node = (CMD_S_CatchSweepFish)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        PushEvent(new CMD_S_CatchSweepFishEvent(node));
                    }
                    break;
                //11.鱼圈刷新
                case ProtocolID.SUB_S_FISH_GROUP_TRACE:
                    {
                        Debug.LogError("32号鱼圈.");
                        CMD_S_GroupFishTrace node = new CMD_S_GroupFishTrace();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                        {
                            Debug.LogError("data:");
                            return;
                        }
                        node = (CMD_S_GroupFishTrace)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        PushEvent(new CMD_S_GroupFishTraceEvent(node));
                    }
                    break;
                //12.打死捕捉的鱼.
                case ProtocolID.SUB_S_CATCH_SWEEP_FISH_RESULT:
                    {
                        CMD_S_CatchSweepFishResult node = new CMD_S_CatchSweepFishResult();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                        {
                            Debug.LogError("data:");
                            return;
                        }
                        node = (CMD_S_CatchSweepFishResult)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        PushEvent(new CMD_S_CatchSweepFishResultEvent(node));
                    }
                    break;
                case ProtocolID.SUB_S_BULLET_ION_TIMEOUT:
                    {
                        Debug.LogError("子弹范围失效");
                        // Handled without an event: the local cannon's super power is cancelled
                        // directly through Loom on the main thread, so PushEvent listeners never
                        // see this ID.
                        Loom.DispatchToMainThread(() =>
                        {
                            FishGameManager.instance.myConnon.CancleSuperPower();
                        });
                    }
                    break;
                case ProtocolID.SUB_S_CATCH_SWEEP_FISH_RESULT_EX:
                    {
                        Debug.LogError("广播通知所有玩家捕到打鱼");
                        CMD_S_CatchSweepFishResultEx node = new CMD_S_CatchSweepFishResultEx();
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
                        {
                            Debug.LogError("data:");
                            return;
                        }
                        node = (CMD_S_CatchSweepFishResultEx)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
                        PushEvent(new CMD_S_CatchSweepFishResultExEvent(node));
                    }
                    break;

                // This ID, SUB_S_GAME_CONFIG, SUB_S_HIT_FISH_LK and SUB_S_USER_COME only log;
                // nothing is pushed or changed.
                case ProtocolID.SUB_S_GAMEOUT:
                    {
                        Debug.LogError("服务端强行让客户端退出");
                    }
                    break;
                case ProtocolID.SUB_S_GAME_CONFIG:
                    {
                        Debug.LogError("游戏配置");
                    }
                    break;
                case ProtocolID.SUB_S_HIT_FISH_LK:
                    {
                        Debug.LogError("打中21号鱼");
                    }
                    break;
                case ProtocolID.SUB_S_LOCK_TIMEOUT:
                    {
                        // Any payload is ignored; only the timeout itself is reported.
                        PushEvent(new SUB_S_LOCK_TimeOutEvent());
                    }
                    break;
                case ProtocolID.SUB_S_STOCK_OPERATE_RESULT:
                    {
                        Debug.LogError("SUB_S_STOCK_OPERATE_RESULT");
                        // Each case from here on checks for a null buffer before calling its
                        // parser, because the parsers read data.Length at once.
                        if (data != null)
                        {
                            SUB_S_STOCK_OPERATE_RESULT(data);
                        }
                    }
                    break;
                case ProtocolID.SUB_S_USER_COME:
                    {
                        Debug.LogError("SUB_S_USER_COME");
                    }
                    break;
                case ProtocolID.S_C_UPDATE_CONTROL_INFO_SIG:
                    {
                        Debug.LogError("S_C_UPDATE_CONTROL_INFO_SIG");
                        if (data != null)
                        {
                            S_C_UPDATE_CONTROL_INFO_SIG(data);
                        }
                    }
                    break;
                case ProtocolID.S_C_UPDATE_SPECIAL_INFO_SIG:
                    {
                        Debug.LogError("S_C_UPDATE_SPECIAL_INFO_SIG");
                        if (data != null)
                        {
                            S_C_UPDATE_SPECIAL_INFO_SIG(data);
                        }
                    }
                    break;
                case ProtocolID.S_C_UPDATE_ONLINEUSER_INFO_SIG:
                    {
                        Debug.LogError("S_C_UPDATE_ONLINEUSER_INFO_SIG");
                        if (data != null)
                        {
                            S_C_UPDATE_ONLINEUSER_INFO_SIG(data);
                        }
                    }
                    break;
                case ProtocolID.S_C_SWITCH_INFO_SIG:
                    {
                        Debug.LogError("S_C_SWITCH_INFO_SIG");
                        if (data != null)
                        {
                            S_C_SWITCH_INFO_SIG(data);
                        }
                    }
                    break;
                case ProtocolID.S_C_UPDATE_FISH_NAME_SIG:
                    {
                        Debug.LogError("S_C_UPDATE_FISH_NAME_SIG");
                        if (data != null)
                        {
                            S_C_UPDATE_FISH_NAME_SIG(data);
                        }
                    }
                    break;
                case ProtocolID.S_C_SUPER_CONFIG_SIG:
                    {
                        Debug.LogError("S_C_SUPER_CONFIG_SIG");
                        if (data != null)
                        {
                            S_C_SUPER_CONFIG_SIG(data);
                        }
                    }
                    break;
                case ProtocolID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG:
                    {
                        Debug.LogError("S_C_END_UPDATE_ONLINEUSER_INFO_SIG");
                        if (data != null)
                        {
                            S_C_END_UPDATE_ONLINEUSER_INFO_SIG(data);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Splits the buffer into back-to-back OnLineUserInfo records and pushes one event for
        /// each. The count is data.Length divided by the record size. If a record were 40 bytes, a
        /// 120-byte buffer would give 3 records at offsets 0, 40 and 80. A buffer shorter than one
        /// record gives 0, and nothing is pushed.
        /// </summary>
        private void S_C_UPDATE_ONLINEUSER_INFO_SIG(byte[] data)
        {
            OnLineUserInfo node = new OnLineUserInfo();
            int iMaxPlayers = data.Length / Marshal.SizeOf(node.GetType());
            for (int i = 0; i < iMaxPlayers; ++i)
            {
                // The argument is the same on every pass, so the check either rejects on the first
                // pass before any event or never rejects; 130 bytes over 3 records gives 43, for
                // instance. With a count of 0 this line is never reached, so there is no division
                // by zero.
                if (!HNNetToolKit.Instance.AssertSize(data.Length / iMaxPlayers, node.GetType()))
                {
                    Debug.LogError("superConfig:error");
                    return;
                }
                // The offset overload reads one record starting at the record size times i.
                node = (OnLineUserInfo)HNNetToolKit.Instance.BytesToStruct(data, Marshal.SizeOf(node.GetType()) * i, node.GetType());
                PushEvent(new S_C_ON_LINE_UserEvent(node));
            }
        }



        /// <summary>
        /// A single fixed-size result; a length AssertSize rejects is logged and dropped without an
        /// event.
        /// </summary>
        private void SUB_S_STOCK_OPERATE_RESULT(byte[] data)
        {
            CMD_S_StockOperateResult node = new CMD_S_StockOperateResult();
            if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
            {
                Debug.LogError("SUB_S_STOCK_OPERATE_RESULT:error");
                return;
            }
            node = (CMD_S_StockOperateResult)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
            PushEvent(new SUB_S_STOCK_OPERATE_resultEvent(node));
        }

        private void S_C_SWITCH_INFO_SIG(byte[] data)
        {
            S_C_SWITCH_INFO node = new S_C_SWITCH_INFO();
            if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
            {
                Debug.LogError("S_C_UPDATE_ONLINEUSER_INFO_SIG:error");
                return;
            }
            node = (S_C_SWITCH_INFO)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
            PushEvent(new S_C_SWITCH_INFO_EVENT(node));
        }

        private void S_C_UPDATE_FISH_NAME_SIG(byte[] data)
        {
            S_C_FISH_NAME node = new S_C_FISH_NAME();
            if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
            {
                Debug.LogError("S_C_FISH_NAME:error");
                return;
            }
            node = (S_C_FISH_NAME)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
            PushEvent(new S_C_FISH_NAME_EVENT(node));
        }

        /// <summary>
        /// admin is set before the event is pushed, so handlers of S_C_Super_ConfigEvent already
        /// see the new flag on FishGameManager.
        /// </summary>
        private void S_C_SUPER_CONFIG_SIG(byte[] data)
        {
            S_C_SUPER_CONFIG node = new S_C_SUPER_CONFIG();
            if (!HNNetToolKit.Instance.AssertSize(data.Length, node.GetType()))
            {
                Debug.LogError("superConfig:error");
                return;
            }
            node = (S_C_SUPER_CONFIG)HNNetToolKit.Instance.BytesToStruct(data, node.GetType());
            Debug.LogError("S_C_SUPER_CONFIG_SIG:" + node.bSuperUser);
            FishGameManager.instance.admin = node.bSuperUser;
            PushEvent(new S_C_Super_ConfigEvent(node));
        }
        /// <summary>
        /// Splits the records the same way as the online-user parser. After the loop,
        /// S_C_UPDATE_SPECIAL_INFO_SIG_END with argument 1 closes the batch. It is pushed even when
        /// the buffer holds zero records, but not when the size check rejects, because that path
        /// returns first.
        /// </summary>
        private void S_C_UPDATE_SPECIAL_INFO_SIG(byte[] data)
        {
            SpecialUser node = new SpecialUser();
            int iMaxPlayers = data.Length / Marshal.SizeOf(node.GetType());

            for (int i = 0; i < iMaxPlayers; ++i)
            {
                if (!HNNetToolKit.Instance.AssertSize(data.Length / iMaxPlayers, node.GetType()))
                {
                    Debug.LogError("superConfig:error");
                    return;
                }
                node = (SpecialUser)HNNetToolKit.Instance.BytesToStruct(data, Marshal.SizeOf(node.GetType()) * i, node.GetType());
                PushEvent(new S_C_UPDATE_SPECIAL_INFO_SIG_EVENT(node));
            }
            PushEvent(new S_C_UPDATE_SPECIAL_INFO_SIG_END(1));
        }
        /// <summary>
        /// The buffer is not read; the method only pushes a marker event with no payload.
        /// </summary>
        private void S_C_END_UPDATE_ONLINEUSER_INFO_SIG(byte[] data)
        {
            PushEvent(new S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT());
        }
        /// <summary>
        /// Pushes one S_C_UPDATE_CONTROL_INFO_EVENT per ControlInfo record, with the same count and
        /// check as the online-user parser. Unlike the special-user parser, no end marker follows.
        /// </summary>
        private void S_C_UPDATE_CONTROL_INFO_SIG(byte[] data)
        {
            ControlInfo node = new ControlInfo();
            int iMaxPlayers = data.Length / Marshal.SizeOf(node.GetType());
            for (int i = 0; i < iMaxPlayers; ++i)
            {
                if (!HNNetToolKit.Instance.AssertSize(data.Length / iMaxPlayers, node.GetType()))
                {
                    Debug.LogError("superConfig:error");
                    return;
                }
                node = (ControlInfo)HNNetToolKit.Instance.BytesToStruct(data, Marshal.SizeOf(node.GetType()) * i, node.GetType());
                PushEvent(new S_C_UPDATE_CONTROL_INFO_EVENT(node));
            }
        }
        #region Send...

        /// <summary>
        /// Each send method passes its body to the base SendData under one protocol ID; nothing
        /// here waits for or reads a reply.
        /// </summary>
        public void ShootRequest(CMD_C_UserFire shootNode)
        {
            SendData(ProtocolID.SUB_C_USER_FIRE, shootNode);
        }
        //捕捉...
        public void SweepFishReq(CMD_C_CatchSweepFish node)
        {
            SendData(ProtocolID.SUB_C_CATCH_SWEEP_FISH, node);
        }
        ///捕捉...
        public void CatchFishReq(CMD_C_CatchFish node)
        {
            SendData(ProtocolID.SUB_C_CATCH_FISH, node);
        }

        //更新超级用户数据
        public void UpdateSuperInfo()
        {
            // Header-only request: only the protocol ID is sent, with no body.
            SendData(ProtocolID.C_S_UPDATE_SUPER_INFO_SIG);
        }


        //更新库存..
        public void UpdateStock(CMD_C_StockOperate node)
        {
            SendData(ProtocolID.SUB_C_STOCK_OPERATE, node);
        }
        ///添加场景概率信息
        public void AddControlInfo(ControlInfo node)
        {
            // ControlInfo is the same struct that S_C_UPDATE_CONTROL_INFO_SIG records are parsed
            // into.
            SendData(ProtocolID.C_S_ADD_CONTROL_INFO_SIG, node);
        }

        public void DeleteControlInfo(C_S_DELETE_CONTROL_INFO node)
        {
            SendData(ProtocolID.C_S_DELETE_CONTROL_INFO_SIG, node);
        }
        ///添加个控信息
        public void AddSpecial(C_S_ADD_SPECIAL node)
        {
            SendData(ProtocolID.C_S_ADD_SPECIAL_SIG, node);
        }
        /// <summary> 删除个控用户 </summary>
        public void DeleteSpecial(C_S_DELETE_SPECIAL node)
        {
            SendData(ProtocolID.C_S_DELETE_SPECIAL_SIG, node);
        }

        /// <summary>切换场景概率设置开关(0/1) </summary>
        public void SwitchControl(byte sw)
        {
            // The single byte is the whole body.
            SendData(ProtocolID.C_S_SWITCH_CONTROL_SIG, sw);
        }
        /// <summary> 切换个控开关(0/1) </summary>
        public void SwitchSpecial(byte sw)
        {
            SendData(ProtocolID.C_S_SWITCH_SPECIAL_SIG, sw);
        }
        #endregion
    }
}
