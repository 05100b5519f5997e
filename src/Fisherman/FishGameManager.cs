/*
 * Runs the fishing table. Awake publishes the singleton and initialises the game logic table.
 * Start then loads the UI and scene, initialises the input, fish and formation managers,
 * subscribes to sit, stand and fire events, and seats players already present. Seats arrive as
 * logic seats and are mapped to view seats when the view is flipped, because shooting platforms
 * are indexed by view seat. ShootRequest serves both local mouse-aimed shots and server-reported
 * shots, Update repeats local shots during auto attack, and QuickGame unsubscribes and returns to
 * the hall.
 */
using UnityEngine;
using HNMarketUI;
using System.Collections.Generic;
using EventHandleModel;
using HallEvent;
using ShareData;
using Tools;
using HNMarketExtendSdk;
using DataBase;

namespace Fisherman
{
    public class FishGameManager : MonoBehaviour
	{
		public static FishGameManager instance;
        public Connon myConnon;
		public int admin;
        /// <summary>
        /// Seconds since the last auto-attack shot.
        /// </summary>
        private float time;
		// Use this for initialization
		void Awake()
		{
            instance = this;
            GameLogicTable.Instance.Init();
        }

		void Start()
		{	
			Init();
		}

        void Init()
        {
            GameConfig.Instance.Init();
            GameLogicTable.Instance.SendGameInfo();
            // The seating loop below reads FishGameUI.instance.platforms, so it runs after these
            // loads.
            ResourcesLoader.instance.Load("FishGameUI", this.transform.parent, true);
			ResourcesLoader.instance.Load("FishGameScene",transform.parent,true);
            InputManager.instance.Init();
            FishManager.instance.Init();
            FishArray.instance.Init();
            AddListener();
            // The index is the logic seat, and each true entry is seated.
            List<bool> lists = GameLogicTable.Instance.GetExistPlayer();
            for (int i = 0; i < lists.Count; i++)
            {
                if (lists[i])
                {
                    AddPlayer(i);
                }
            }
            // Keeps the device screen from dimming during play.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        void AddListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.UserFire, this.UserShoot);
        }
        void RemoveListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.UserFire, this.UserShoot);
        }
        private void HandlerDisconnectEvent(IEvent evt)
        {
        }

        void HandlerUserSitEvent(IEvent evt)
        {
            // Only sits at this client's own desk are shown, and an unknown user is ignored.
            HNRoomUserSitEvent evet = evt as HNRoomUserSitEvent;
            IUserInfo player = GameLogicTable.Instance.GetUserByUserID(evet.UserID);
            if (evet.DeskNo == GameLogicTable.Instance.myInfo.DeskNo)
            {
                if (player == null)
                    return;
                Debug.LogError("玩家:" + player.UserID + "进入游戏 桌子:" + evet.DeskNo + "座位:" + evet.LogicSeat);
                AddPlayer(evet.LogicSeat);
            }

        }

        void HandlerUserUpEvent(IEvent evt)
        {
            HNRoomUserUpEvent evet = evt as HNRoomUserUpEvent;
            if (GameLogicTable.Instance.myInfo.DeskNo == evet.DeskNo)
            {
                // RemovePlayer expects a platform index, so the logic seat is converted here,
                // while killFishMessage stays keyed by logic seat.
                int i = -1;
                if (GameLogicTable.Instance.IsViewTran())
                {
                    i = GameLogicTable.Instance.LogicToViewSeatNoForFish(evet.LogicSeat);
                }
                else
                {
                    i = evet.LogicSeat;
                }
                GameConfig.Instance.killFishMessage[evet.LogicSeat] = 0;
                RemovePlayer(i);
                Debug.LogError("玩家:" + evet.UserID + "离开游戏 桌子:" + evet.DeskNo + "座位:" + i);
            }

        }


        void UserShoot(IEvent evt)
        {
            CMD_S_UserFireEvent evet = evt as CMD_S_UserFireEvent;
            // chair_id is a logic seat; ShootRequest maps it to a platform.
            int l = evet.data.chair_id;
            ShootRequest(l, evet);
        }

        public void  AddPlayer(int i)
		{
            // i is a logic seat; j is the platform index, equal to i unless the view is flipped.
            int j = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                j = GameLogicTable.Instance.LogicToViewSeatNoForFish(i);
            }
            else
            {
                j = i;
            }
            ShootPlatform platform = FishGameUI.instance.platforms[j];
            // An active platform means the seat is already shown, so a repeated sit does nothing.
            if (platform.gameObject.activeSelf)
            {
                Debug.LogError("位置有人");
                return;
            }
            IUserInfo player = GameLogicTable.Instance.GetUserByDeskStation(i);
            if (player != null)
			{
                if (GameLogicTable.Instance.myInfo.LogicSeat == i)
				{
					platform.OpenMulripleButton();
				}
                platform.index = i;
                platform.gameObject.SetActive(true);
                // Score and kill counters are keyed by logic seat i, not by platform index.
                GameConfig.Instance.fish_score[i] = player.Money;
                GameConfig.Instance.killFishMessage[i] = 0;
                platform.SetMoney(player.Money);
                platform.SetUserName(platform.index);
                Connon connon = Connon.GetInstance(3, platform);
                platform.connon = connon;
            }
			
		}
		/// <summary>
		/// Takes a platform index. Losing the local player's own cannon means this client was
		/// removed from the seat, so it leaves the table through QuickGame.
		/// </summary>
		public void RemovePlayer(int i)
		{
            ShootPlatform platform = FishGameUI.instance.platforms[i];
            if (platform.connon != null)
			{
                Destroy(platform.connon.gameObject);
                if (platform.connon.selfPlayer)
                {
                    HNLogger.LogError("被迫下线", GetType());
                    QuickGame();
                }
            }
            platform.gameObject.SetActive(false);
		}

        /// <summary>
        /// shoot logic
        /// </summary>
        public void ShootRequest(int i, CMD_S_UserFireEvent fireNode = null)
        {
            if (GameLogicTable.Instance.myInfo == null)
            {
                HNLogger.LogError("玩家数据为空不能做任何事情");
                return;
            }
            int j = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                j = GameLogicTable.Instance.LogicToViewSeatNoForFish(i);
            }
            else
            {
                j = i;
            }
            ShootPlatform platform = FishGameUI.instance.platforms[j];
            Vector3 vector = Vector3.zero;
            // A null fireNode means a local shot. It raycasts from the scene camera through the
            // mouse and stops if nothing is hit. The hit point is then moved onto the cannon's z
            // plane so the direction is flat: a hit at (3,4) from a cannon at the origin gives
            // (0.6,0.8,0).
            if (fireNode == null)
            {
                Ray ray = FishGameUI.instance.sceneCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;
                Physics.Raycast(ray, out hitInfo);
                if (!hitInfo.transform)
                    return;
                Vector3 point = hitInfo.point;
                point.z = platform.connon.transform.position.z;
                vector = point - platform.connon.transform.position;
                vector = vector.normalized;
                if (!GameConfig.Instance.IsAutoAttack)
                {
                    // Lock-on checks only run for manual aiming.
                    FishManager.instance.CheckLockFish(point, platform);
                }

            }
            else
            {
                // For a server-reported shot, the seat's score is synced and the bet is charged to
                // the platform. For this client's own seat, the method stops before the cannon
                // fires.
                GameConfig.Instance.fish_score[i] = fireNode.data.fish_score;
                platform.ReduceMoney(fireNode.data.bullet_mulriple);
                if (fireNode.data.chair_id == GameLogicTable.Instance.myInfo.LogicSeat)
                {
                    return;
                }
            }
            if (platform.connon == null)
            {
                Debug.LogError("玩家:" + i + "未初始化");
                return;
            }
            platform.connon.Shoot(vector, fireNode);
        }
        /// <summary>
        /// unsubscribe all listener
        /// </summary>
        public void ClearData()
        {
            RemoveListener();
            FishManager.instance.ClearData();
        }
        public void QuickGame()
        {
            ClearData();
            GameLogicTable.Instance.DestroySelf();
            UIQuitGameControl.Instance.gameReturnHall();
        }
        void Update()
        {
            // Auto fire only runs while fish exist; otherwise the timer keeps its value.
            if (GameConfig.Instance.IsAutoAttack && FishManager.instance.HasFish())
            {
                time += Time.deltaTime;
                // Fires once the sum exceeds inputSpeed, then resets to zero and drops the
                // remainder. With inputSpeed 0.2 and 0.03 s frames, the seventh frame reaches 0.21
                // and fires.
                if (time > InputManager.instance.inputSpeed)
                {
                    ShootRequest(GameLogicTable.Instance.myInfo.LogicSeat, null);
                    time = 0;
                }
            }
        }
    }
}
