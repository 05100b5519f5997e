/*
 * Game-logic singleton for WaterMargin that extends the base game logic: after the base handling,
 * a station response and each game message are also turned into EventCenter events. Messages are
 * routed by assistant id, and only game begin raises GameBegin. In the three waiting states,
 * station data is parsed as GameStation_Base, sets the super-user flag in GameConfig and raises
 * GameStationArgee.
 */
using UnityEngine;
using GameAdapter;
using Common;
using Tools;
using EventHandleModel;
namespace WaterMargin
{
    /// <summary>
    /// 游戏逻辑接口对象
    /// </summary>
    public class GameLogicTable : GameLogicBase
    {
        static GameLogicTable instance = null;
        private GameLogicTable()
        {
        }

        public static GameLogicTable Instance
        {
            get
            {
                if (null == instance)
                {
                    // Built lazily on first use, without a lock.
                    instance = new GameLogicTable();
                }
                return instance;
            }
        }

        public override void DestroySelf()
        {
            base.DestroySelf();
            // Cleared after the base teardown, so the next Instance builds a new object.
            instance = null;
        }

        #region 覆盖基类对象
        protected override void dealGameStationResp(byte[] data)
        {
            base.dealGameStationResp(data);
            // The base handling runs first, then the state is read here.
            InitGameState(data);
        }
        protected override void dealGameMessage(IProtocol package)
        {
            base.dealGameMessage(package);
            ProcessNotify(package);
        }
        #endregion

        /// <summary>
        /// 处理宿主发来的消息
        /// </summary>
        public void ProcessNotify(IProtocol package)
        {
            byte[] data = package.GetData();
            // An explicit cast, so a package that is not an INetHead throws here.
            INetHead pHead = (INetHead)package;
            uint bAssistantID = pHead.AssID;
            ProcessGameLogic(data, bAssistantID);
        }

        /// <summary>
        /// 逻辑分支
        /// </summary>
        private void ProcessGameLogic(byte[] data, uint bAssistantID)
        {
            switch (bAssistantID)
            {//服务器发给客户端
                case ProtocolID.ASS_S_GAME_BEGIN://游戏开始
                    {
                        GameBegin Event = new GameBegin();
                        EventCenter.Instance.TriggerEvent(Event);
                    }
                    break;
                // Other assistant ids raise no event.
                default:
                    break;
            }
        }

        /// <summary>
        /// 根据不同状态初始化游戏
        /// </summary>
        public void InitGameState(byte[] data)
        {
            // GameStatus comes from the base class.
            GameState status = (GameState)GameStatus;
            switch (status)
            {
                case GameState.GS_WAIT_SETGAME://等待东家设置
                case GameState.GS_WAIT_ARGEE://等待同意开始
                case GameState.GS_WAIT_NEXT://等待下一局开始
                    {
                        GameStation_Base gamestation = new GameStation_Base();
                        // The data must be exactly the marshalled size of GameStation_Base;
                        // otherwise it logs and returns without raising an event.
                        if (!HNNetToolKit.Instance.AssertSize(data.Length, gamestation.GetType()))
                        {
                            Debug.LogError("GameStationArgee初始化协议与服务器对不上");
                            return;
                        }
                        gamestation = (GameStation_Base)HNNetToolKit.Instance.BytesToStruct(data, gamestation.GetType());
                        // Only a value of 1 sets isSuper; any other value clears it.
                        GameConfig.Instance.isSuper = gamestation.bSuperUser == 1;
                        GameStationArgee gamestationArgee = new GameStationArgee(gamestation);
                        EventCenter.Instance.TriggerEvent(gamestationArgee);
                    }
                    break;
                // Other states raise no event.
                default:
                    break;
            }
        }
    }
}
