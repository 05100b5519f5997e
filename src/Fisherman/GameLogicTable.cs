/*
 * Game-specific network logic for the fishing table, kept as a lazily built singleton. Server
 * packages reach dealGameMessage, which lets the base class handle them and then passes the
 * assistant ID and body to ProcessGameLogic. Most branches there check the body size, unmarshal it
 * into the matching struct and push a typed event, while a few only log or act on the main thread
 * through Loom. The station response sets shooting limits, scene kind and fish tables for the
 * waiting state. Request methods send client IDs through SendData, and DestroySelf clears the fish
 * game data and drops the singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using Tools;
using ShareData;
using Common;

namespace Fisherman
{
    public class GameLogicTable : GameAdapter.GameLogicBase
    {
        /// <summary>
        /// Null until Instance is first read; DestroySelf sets it back to null, so the next read
        /// builds a new table.
        /// </summary>
        private static GameLogicTable instance;

        private GameLogicTable()
        {
			// The base class constructor runs before this body, so maxPlayers here is whatever
			// value that constructor left; GameConfig is written once per table instance.
			HNSingleton<GameConfig>.Instance.iMaxPlayers = this.maxPlayers;
			// Integer division: 6 players give a view seat base of 3, and 5 players give 2.
			HNSingleton<GameConfig>.Instance.iViewSeatBase = this.maxPlayers/2;
        }
		//消费等级的配制config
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
		/// The station response body goes straight to InitGameState, which decides from GameStatus
		/// how to read it.
		/// </summary>
		protected override void dealGameStationResp(byte[] data)
		{
			InitGameState(data);
		}

		protected override void dealGameMessage(IProtocol package)
		{
			// The base class handles every package first; ProcessNotify then decodes the same
			// package for the fishing-specific IDs.
			base.dealGameMessage(package);
			ProcessNotify(package);
		}

		public void ProcessNotify(IProtocol package)
		{
			byte[] buffer=package.GetData();
			// The package is cast to INetHead to read AssID; a package that does not implement it
			// throws InvalidCastException here.
			uint Id=((INetHead)package).AssID;
			UnityEngine.Debug.Log("ProcessNotify:"+Id);
			ProcessGameLogic(buffer,Id);
		}

        public override void DestroySelf()
        {
            // Fish game data is cleared before the base teardown, and the singleton is dropped
            // last so a later Instance read starts over.
            FishGameManager.instance.ClearData();
            base.DestroySelf();
            instance = null;
        }

        //初始化场景数据
        private void InitGameState(byte[] data)
        {
			UnityEngine.Debug.LogError(this.GameStatus);
			// Only GS_WAIT_SETGAME reads the body; GS_WAIT_AGREE and any other state leave the
			// data unused.
			GameState state=(GameState)this.GameStatus;
			switch (state)
            {
                //空闲状态
                case GameState.GS_WAIT_SETGAME:
                    {
						GameStation gs = new GameStation(); 
                        // On a size mismatch the method logs and returns, leaving the
                        // ShootPlatform, FishGameScene and FishManager statics as they were.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, gs.GetType()))
                        {
                            UnityEngine.Debug.LogError("data:渔夫码头初始化数据出错");
                            return;
                        }
                        gs = (GameStation)HNNetToolKit.Instance.BytesToStruct(data, gs.GetType());
						int[] arr= gs.gameConfig.fish_multiple;
						// The bullet multiple range goes into statics so that a ShootPlatform
						// created later can read it. An existing platform is told to reload
						// through InitData, which is queued to the main thread with Loom rather
						// than called here.
						ShootPlatform.maxMul=gs.gameConfig.max_bullet_multiple;
						ShootPlatform.minMul=gs.gameConfig.min_bullet_multiple;
						if(ShootPlatform.instance!=null)
						{
							Loom.DispatchToMainThread(()=>ShootPlatform.instance.InitData(), false, true);
						}
						// Scene style, fish speeds and fish multiples are kept as statics for the
						// scene and the fish manager to read later.
						FishGameScene.sceneKind=gs.GameStatus.Scene_Style_Kind_;
						FishManager.fishSpeedConfig=gs.gameConfig.fish_speed;
						FishManager.fishMultiple=gs.gameConfig.fish_multiple;
                    
                    }
                    break;
                case GameState.GS_WAIT_AGREE:
                    break;
            }
        }
        /// <summary>
        /// Dispatch on the assistant ID; an ID with no case is dropped with no log and no event.
        /// </summary>
        private void ProcessGameLogic(byte[] data, uint bAssistantID)
        {
            switch (bAssistantID)
            {
                //鱼掉落下来
                case ProtocolID.SUB_S_FISH_TRACE:
					FishTrace trace=new FishTrace() ;
					// The trace body holds a run of FishTrace structs, which BytesToStructArray
					// turns into a list for one FishTraceEvent. This case, user fire and catch
					// fish skip the size check that the other decoded cases make.
					List<object> traceList = HNNetToolKit.Instance.BytesToStructArray  ( data, trace.GetType() );
					var fishEvent = new FishTraceEvent(traceList);
					PushEvent(fishEvent);
                    break;
                //其他人发射子弹
                case ProtocolID.SUB_S_USER_FIRE:
					CMD_S_UserFire info=new CMD_S_UserFire();
					info =(CMD_S_UserFire) HNNetToolKit.Instance.BytesToStruct( data, info.GetType() );
					PushEvent(new CMD_S_UserFireEvent(info));
                    break;
                //捕获鱼
                case ProtocolID.SUB_S_CATCH_FISH:
					CMD_S_CatchFish fish=new CMD_S_CatchFish();
					fish =(CMD_S_CatchFish) HNNetToolKit.Instance.BytesToStruct( data, fish.GetType() );
					PushEvent(new CMD_S_CatchFishEvent(fish));
                    break;
                //场景切换
				case ProtocolID.SUB_S_SWITCH_SCENE:
					CMD_S_SwitchScene scene=new CMD_S_SwitchScene();
					// A wrong size returns from ProcessGameLogic, so the message is dropped and no
					// event is pushed; every size check below behaves the same way.
					if (!HNNetToolKit.Instance.AssertSize(data.Length, scene.GetType()))
					{
						UnityEngine.Debug.LogError("data:");
						return;
					}
					scene = (CMD_S_SwitchScene)HNNetToolKit.Instance.BytesToStruct(data, scene.GetType());
					PushEvent(new CMD_S_SwitchSceneEvent(scene));
					break;
                case ProtocolID.SUB_S_SCENE_END:
                    //场景中所有的玩家20秒消息包
					UnityEngine.Debug.LogError("场景结束");
					// Scene end has no body to decode, so an empty event is pushed.
					PushEvent(new SUB_S_SCENE_EndEvent());
                    break;
                //炸弹炸鱼
				case ProtocolID.SUB_S_CATCH_SWEEP_FISH:
					UnityEngine.Debug.LogError("请求炸鱼..");
					CMD_S_CatchSweepFish sweep=new CMD_S_CatchSweepFish();
					if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
					{
						UnityEngine.Debug.LogError("data:");
						return;
					}
					sweep = (CMD_S_CatchSweepFish)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
					PushEvent(new CMD_S_CatchSweepFishEvent(sweep));
					break;
				case ProtocolID.SUB_S_FISH_GROUP_TRACE:
					UnityEngine.Debug.LogError("32号鱼圈.");
					CMD_S_GroupFishTrace groupFish=new CMD_S_GroupFishTrace();
					if (!HNNetToolKit.Instance.AssertSize(data.Length, groupFish.GetType()))
					{
						UnityEngine.Debug.LogError("data:");
						return;
					}
					groupFish = (CMD_S_GroupFishTrace)HNNetToolKit.Instance.BytesToStruct(data, groupFish.GetType());
					PushEvent(new CMD_S_GroupFishTraceEvent(groupFish));
					break;
                case ProtocolID.SUB_S_CATCH_SWEEP_FISH_RESULT:
					CMD_S_CatchSweepFishResult sweepFishResult = new CMD_S_CatchSweepFishResult();
					if (!HNNetToolKit.Instance.AssertSize(data.Length,sweepFishResult.GetType()))
                    {
                        UnityEngine.Debug.LogError("data:");
                        return;
                    }
					sweepFishResult = (CMD_S_CatchSweepFishResult)HNNetToolKit.Instance.BytesToStruct(data, sweepFishResult.GetType());
                    //回调CMD_S_CatchSweepFishResultEvent事件
					PushEvent(new CMD_S_CatchSweepFishResultEvent(sweepFishResult));
                    break;
                //子弹超时
                case ProtocolID.SUB_S_BULLET_ION_TIMEOUT:
					UnityEngine.Debug.LogError("子弹范围失效");
					// Ion bullet timeout pushes no event; it cancels the local cannon's super
					// power directly, on the main thread through Loom.
					Loom.DispatchToMainThread(()=>{FishGameManager.instance.myConnon.CancleSuperPower();}, false, true);
                    break;


                //最后受到打击的鱼
                case ProtocolID.SUB_S_CATCH_SWEEP_FISH_RESULT_EX:
					UnityEngine.Debug.LogError("广播通知所有玩家捕到打鱼");
					CMD_S_CatchSweepFishResultEx recall = new CMD_S_CatchSweepFishResultEx();
					if (!HNNetToolKit.Instance.AssertSize(data.Length, recall.GetType()))
                    {
                        UnityEngine.Debug.LogError("data:");
                        return;
                    }
					recall = (CMD_S_CatchSweepFishResultEx)HNNetToolKit.Instance.BytesToStruct(data, recall.GetType());
                    //回调CMD_S_CatchSweepFishResultExEvent事件
					PushEvent(new CMD_S_CatchSweepFishResultExEvent(recall));
                    break;
				// SUB_S_GAMEOUT, SUB_S_GAME_CONFIG, SUB_S_HIT_FISH_LK and SUB_S_USER_COME are only
				// logged here and change no state.
				case ProtocolID.SUB_S_GAMEOUT:
					UnityEngine.Debug.LogError("服务端强行让客户端退出");
					break;
				case ProtocolID.SUB_S_GAME_CONFIG:
					UnityEngine.Debug.LogError("游戏配置");
					break;
				
				case ProtocolID.SUB_S_HIT_FISH_LK:
					UnityEngine.Debug.LogError("打中21号鱼");
					break;
				case ProtocolID.SUB_S_LOCK_TIMEOUT:
					// Lock timeout has no body, so an empty event is pushed.
					PushEvent(new SUB_S_LOCK_TimeOutEvent());
					break;
				case ProtocolID.SUB_S_STOCK_OPERATE_RESULT:
					UnityEngine.Debug.LogError("SUB_S_STOCK_OPERATE_RESULT");
					// The remaining messages go to helper methods below, each repeating the check,
					// decode and push pattern with its own struct and event type.
					SUB_S_STOCK_OPERATE_RESULT(data);
					break;
				case ProtocolID.SUB_S_USER_COME:
					UnityEngine.Debug.LogError("SUB_S_USER_COME");
					break;
				case ProtocolID.S_C_UPDATE_CONTROL_INFO_SIG:
					UnityEngine.Debug.LogError("S_C_UPDATE_CONTROL_INFO_SIG");
					S_C_UPDATE_CONTROL_INFO_SIG(data);
					break;
				case ProtocolID.S_C_UPDATE_SPECIAL_INFO_SIG:
					UnityEngine.Debug.LogError("S_C_UPDATE_SPECIAL_INFO_SIG");
					S_C_UPDATE_SPECIAL_INFO_SIG(data);
					break;
				case ProtocolID.S_C_UPDATE_ONLINEUSER_INFO_SIG:
					UnityEngine.Debug.LogError("S_C_UPDATE_ONLINEUSER_INFO_SIG");
					S_C_UPDATE_ONLINEUSER_INFO_SIG(data);
					break;
				case ProtocolID.S_C_SWITCH_INFO_SIG:
					UnityEngine.Debug.LogError("S_C_SWITCH_INFO_SIG");
					S_C_SWITCH_INFO_SIG(data);
					break;
				case ProtocolID.S_C_UPDATE_FISH_NAME_SIG:
					UnityEngine.Debug.LogError("S_C_UPDATE_FISH_NAME_SIG");
					S_C_UPDATE_FISH_NAME_SIG(data);
					break;
				case ProtocolID.S_C_SUPER_CONFIG_SIG:
					S_C_SUPER_CONFIG_SIG(data);
					break;
				case ProtocolID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG:
					UnityEngine.Debug.LogError("S_C_END_UPDATE_ONLINEUSER_INFO_SIG");
					S_C_END_UPDATE_ONLINEUSER_INFO_SIG(data);
					break;
            }
        }

		private void S_C_UPDATE_ONLINEUSER_INFO_SIG(byte[] data)
		{
			S_C_ON_LINE_USER sweep = new S_C_ON_LINE_USER();
			if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
			{
				UnityEngine.Debug.LogError("S_C_UPDATE_ONLINEUSER_INFO_SIG:error");
				return;
			}
			sweep = (S_C_ON_LINE_USER)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
			PushEvent(new S_C_ON_LINE_UserEvent(sweep));

		}
		private void SUB_S_STOCK_OPERATE_RESULT(byte[] data)
		{
			CMD_S_StockOperateResult sweep = new CMD_S_StockOperateResult();
			if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
			{
				UnityEngine.Debug.LogError("SUB_S_STOCK_OPERATE_RESULT:error");
				return;
			}
			sweep = (CMD_S_StockOperateResult)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
			PushEvent(new SUB_S_STOCK_OPERATE_resultEvent(sweep));

		}

		/// <summary>
		/// 切换开关回来
		/// </summary>
		/// <param name="data">Data.</param>
		private void S_C_SWITCH_INFO_SIG(byte[] data)
		{
			S_C_SWITCH_INFO sweep = new S_C_SWITCH_INFO();
			if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
			{
				UnityEngine.Debug.LogError("S_C_UPDATE_ONLINEUSER_INFO_SIG:error");
				return;
			}
			sweep = (S_C_SWITCH_INFO)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
			PushEvent(new S_C_SWITCH_INFO_EVENT(sweep));
		}
		/// <summary>
		/// 更新鱼的名字
		/// </summary>
		/// <param name="data">Data.</param>
		private void S_C_UPDATE_FISH_NAME_SIG(byte[] data)
		{
			S_C_FISH_NAME sweep = new S_C_FISH_NAME();
			if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
			{
				UnityEngine.Debug.LogError("S_C_FISH_NAME:error");
				return;
			}
			sweep = (S_C_FISH_NAME)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
			PushEvent(new S_C_FISH_NAME_EVENT(sweep));
		}

		/// <summary>
		/// 客户端服务端下行消息--控制信息
		/// </summary>
		/// <param name="data">Data.</param>
		private void S_C_SUPER_CONFIG_SIG(byte[] data)
		{
			S_C_SUPER_CONFIG sweep = new S_C_SUPER_CONFIG();
			if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
			{
				UnityEngine.Debug.LogError("superConfig:error");
				return;
			}
			sweep = (S_C_SUPER_CONFIG)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
			UnityEngine.Debug.LogError("S_C_SUPER_CONFIG_SIG:" + sweep.bSuperUser);
			// The super-user flag is written to FishGameManager before the event is pushed, so it
			// is already set when the event goes out.
			FishGameManager.instance.admin = sweep.bSuperUser;
			PushEvent(new S_C_Super_ConfigEvent(sweep));
		}

		private void S_C_UPDATE_SPECIAL_INFO_SIG(byte[] data)
		{
			S_C_UPDATE_SPECIAL_INFO sweep = new S_C_UPDATE_SPECIAL_INFO();
			if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
			{
				UnityEngine.Debug.LogError("superConfig:error");
				return;
			}
			sweep = (S_C_UPDATE_SPECIAL_INFO)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
			PushEvent(new S_C_UPDATE_SPECIAL_INFO_SIG_EVENT(sweep));
		}

		private void S_C_END_UPDATE_ONLINEUSER_INFO_SIG(byte[] data)
		{
			// No body is read; the event only marks the end of the online-user updates.
			PushEvent(new S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT());
		}

		private void S_C_UPDATE_CONTROL_INFO_SIG(byte[] data)
		{
			S_C_UPDATE_CONTROL_INFO sweep = new S_C_UPDATE_CONTROL_INFO();
			if (!HNNetToolKit.Instance.AssertSize(data.Length, sweep.GetType()))
			{
				UnityEngine.Debug.LogError("superConfig:error");
				return;
			}
			sweep = (S_C_UPDATE_CONTROL_INFO)HNNetToolKit.Instance.BytesToStruct(data, sweep.GetType());
			PushEvent(new S_C_UPDATE_CONTROL_INFO_EVENT(sweep));
		}
		/// <summary>
		/// Each request method below passes a client-to-server ID from ProtocolID and its payload
		/// to SendData.
		/// </summary>
		public void ShootRequest(CMD_C_UserFire shootNode)
        {
			SendData((uint)ProtocolID.SUB_C_USER_FIRE,shootNode);
        }

        public void CatchFishReq(CMD_C_CatchFish node)
        {
			SendData((uint)ProtocolID.SUB_C_CATCH_FISH,node);
        }

        public void SweepFishReq(CMD_C_CatchSweepFish node)
        {
 			SendData((uint)ProtocolID.SUB_C_CATCH_SWEEP_FISH,node);
        }

		public void UpdateSuperInfo()
		{
			// Sends the ID with no payload.
			SendData((uint)ProtocolID.C_S_UPDATE_SUPER_INFO_SIG);
		}

		public void AddControlInfo(ControlInfo node)
		{
			SendData((uint)ProtocolID.C_S_ADD_CONTROL_INFO_SIG,node);
		}

		public void UpdateStock(CMD_C_StockOperate node)
		{
			SendData((uint)ProtocolID.SUB_C_STOCK_OPERATE,node);
		}

		public void DeleteControlInfo(C_S_DELETE_CONTROL_INFO node)
		{
			SendData((uint)ProtocolID.C_S_DELETE_CONTROL_INFO_SIG,node);
		}
		public void AddSpecial(C_S_ADD_SPECIAL node) {
			SendData((uint)ProtocolID.C_S_ADD_SPECIAL_SIG,node);
		}
		public void DeleteSpecial(C_S_DELETE_SPECIAL node) {
			SendData((uint)ProtocolID.C_S_DELETE_SPECIAL_SIG,node);
		}
		/// <summary>
		/// Both switch requests send a single byte as the whole payload.
		/// </summary>
		public void SwitchControl(byte sw) {
			SendData((uint)ProtocolID.C_S_SWITCH_CONTROL_SIG,sw);
		}

		public void SwitchSpecial(byte sw) {
			SendData((uint)ProtocolID.C_S_SWITCH_SPECIAL_SIG,sw);
		}



		public long GetUserMoneyBySeatID(int seatID)
		{
			return GetUserByDeskStation(seatID).Money;      
        }

		public string GetUserNickNameBySeatID(int seatID)
		{
			return GetUserByDeskStation(seatID).NickName;
		}


    }
}
