/*
 * Sets up the fishing game at startup and keeps the seats, the cannons and the shooting in step
 * with the server. Awake initializes GameLogicTable. Start then loads the UI and scene prefabs,
 * initializes input and fish, subscribes to the sit, stand-up and fire events, and opens a
 * platform for every occupied seat. Server seats are logic seats. Whenever
 * GameLogicTable.IsViewTran() is true, they are mapped to view seats before FishGameUI.platforms
 * is indexed. Shots come from three places: a local request, a server fire echo, and the Update
 * timer that fires the player's own cannon while auto attack is on.
 */
using Tools;
using System.Collections.Generic;
using UnityEngine;
using EventHandleModel;
using ShareData;

namespace WuKongWithSeaEx
{
    public class FishGameManager : MonoBehaviour
    {
        public static FishGameManager instance;
       
        public int admin = 0;//判断是否是管理员

        public Connon myConnon;
        public Dictionary<int, int> seatList = new Dictionary<int, int>();

        private void Awake()
        {
            // Other components reach the manager through this static reference, so it is set
            // before anything else in Awake.
            instance = this;

            // Running in Awake means the table is ready before Init sends game info and reads the
            // seated players.
            GameLogicTable.Instance.Init();
        }

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            GameLogicTable.Instance.SendGameInfo();
            // AddPlayer reads FishGameUI.instance.platforms, so the UI prefab has to be loaded
            // before the players below are added.
            ResourcesLoader.instance.Load("FishGameUI", transform.parent, true);
            ResourcesLoader.instance.Load("FishGameScene", transform.parent, true);
            InputManager.instance.Init();
            FishManager.instance.Init();
            FishArray.instance.Init();
            AddListener();
            // The list is indexed by logic seat, and each true entry becomes a platform. For
            // example, [true, false, true] adds seats 0 and 2.
            List<bool> player = GameLogicTable.Instance.GetExistPlayer();
            for (int i = 0; i < player.Count; i++)
            {
                if (player[i] == true)
                {
                    AddPlayer(i);
                }
            }
            //将牌局积分清0.
            HNSingleton<GameConfig>.Instance.iShopMoney = 0;
            HNSingleton<GameConfig>.Instance.totalCount = 0;
            // -1 is Unity's SleepTimeout.NeverSleep value, which stops the screen from dimming
            // during play.
            Screen.sleepTimeout = -1;
        }

        private void AddListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.UserFire, UserShoot);
        }

        private void RemoveListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.UserFire, UserShoot);
        }

        private void HandlerUserSitEvent(IEvent evt)
        {
            HallEvent.HNRoomUserSitEvent e = evt as HallEvent.HNRoomUserSitEvent;
            IUserInfo info = GameLogicTable.Instance.GetUserByUserID(e.UserID);
            // A seat is added only when the sitter is at this player's desk and GameLogicTable
            // already knows the user.
            if (e.DeskNo == GameLogicTable.Instance.myInfo.DeskNo && null != info)
            {
                AddPlayer(e.LogicSeat);
            }
        }

        private void HandlerUserUpEvent(IEvent evt)
        {
            HallEvent.HNRoomUserUpEvent e = evt as HallEvent.HNRoomUserUpEvent;
            if (GameLogicTable.Instance.myInfo.DeskNo == e.DeskNo)//有人起立且为自己玩家的牌桌
            {
                // RemovePlayer indexes platforms directly, so the logic seat from the event is
                // converted to a view seat here, unlike AddPlayer, which converts internally.
                int viewSeatNo = -1;
                if (GameLogicTable.Instance.IsViewTran())
                {
                    viewSeatNo = GameLogicTable.Instance.LogicToViewSeatNoForFish(e.LogicSeat);
                }
                else
                {
                    viewSeatNo = e.LogicSeat;
                }
                RemovePlayer(viewSeatNo);
                Debug.LogError("玩家:" + e.UserID + "离开游戏 桌子:" + e.DeskNo + "座位:" + viewSeatNo);
            }
        }

        private void UserShoot(IEvent evt)
        {
            CMD_S_UserFireEvent e = evt as CMD_S_UserFireEvent;
            int userInfoSeatNo = e.data.chair_id;
            // Passing the event makes ShootRequest take the server-echo path instead of the
            // raycast path.
            ShootRequest(userInfoSeatNo, e);
        }

        public void AddPlayer(int i)
        {
            // i is a logic seat. For example, with view transformation on,
            // LogicToViewSeatNoForFish picks which of the six platforms shows it; otherwise view
            // seat equals logic seat.
            int viewSeatNo = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                viewSeatNo = GameLogicTable.Instance.LogicToViewSeatNoForFish(i);
            }
            else
            {
                viewSeatNo = i;
            }

            ShootPlatform platform = FishGameUI.instance.platforms[viewSeatNo];
            // An active platform means the seat is already shown, so a repeated sit event cannot
            // create a second cannon.
            if (platform.gameObject.activeSelf)
            {
                Debug.LogError("位置有人");
                return;
            }
            IUserInfo info = GameLogicTable.Instance.GetUserByDeskStation(i);
            if (info != null)
                Debug.LogError("新增玩家money = "+info.Money+" , name="+info.NickName );
            if (info != null)
            {
                if (GameLogicTable.Instance.myInfo.LogicSeat == i)
                {
                    platform.OpenMulripleButton();
                }
                // index keeps the logic seat, not the view seat. SetUserName receives that logic
                // seat.
                platform.index = i;
                platform.gameObject.SetActive(true);
                platform.SetMoney(info.Money);
                platform.SetUserName(platform.index);
                
               Connon connon =  Connon.GetInstance(3, platform);
                platform.connon = connon;

            }
        }

        public void RemovePlayer(int i)
        {
            // i here is already a view seat.
            ShootPlatform platform = FishGameUI.instance.platforms[i];
            if (platform.connon != null)
            {
                Destroy(platform.connon.gameObject);
                // Unity's Destroy takes effect at the end of the frame, so selfPlayer can still be
                // read. Losing the player's own cannon sends the player back to the hall through
                // QuickGame.
                if (platform.connon.selfPlayer)
                {
                    HNLogger.LogError("被迫下线", GetType());
                    QuickGame();
                }
            }
            platform.gameObject.SetActive(false);
        }

        public void ShootRequest(int i,CMD_S_UserFireEvent fireNode = null)
        {
            if (GameLogicTable.Instance.myInfo == null)
            {
                HNLogger.LogError("玩家数据为空不能做任何事情");
                return;
            }

            // i is a logic seat. A null fireNode means a local shot aimed at the mouse; a non-null
            // one replays another player's shot reported by the server.
            int viewSeatNo = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                viewSeatNo = GameLogicTable.Instance.LogicToViewSeatNoForFish(i);
            }
            else
            {
                viewSeatNo = i;
            }
            ShootPlatform platform = FishGameUI.instance.platforms[viewSeatNo];
            //请求服务器发射一颗子弹
            Vector3 dir = Vector3.zero;
            if(fireNode == null)
            {
                RaycastHit hit;
                Ray ray = FishGameUI.instance.sceneCamera.ScreenPointToRay(Input.mousePosition);
                // When the ray from the mouse hits nothing, no shot is made.
                Physics.Raycast(ray, out hit);
                if(hit.transform == null)
                {
                    return;
                }

                Vector3 des = hit.point;
                // The target is flattened onto the cannon's z plane, so the normalized direction
                // stays in the play plane.
                des.z = platform.connon.transform.position.z;
                dir = des - platform.connon.transform.position;
                dir = dir.normalized;

                if (! HNSingleton<GameConfig>.Instance.IsAutoAttack)
                {
                    // Lock checking is skipped while auto attack is on.
                    FishManager.instance.CheckLockFish(des, platform);
                }
            }
            else
            {
                // The shooter's balance is refreshed from the server score. The player's own echo
                // stops here because that shot was already fired locally.
                platform.SetMoney(fireNode.data.fish_score);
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

            platform.connon.Shoot(dir, fireNode);
        }

        public void ClearData()
        {
            // Listeners are removed first, so no server event reaches the manager while the game
            // logic is torn down.
            RemoveListener();
            FishManager.instance.ClearData();
        }

        public void QuickGame()
        {
            ClearData();
            // ClearData runs before the table is destroyed and the hall is loaded.
            GameLogicTable.Instance.DestroySelf();
            UIQuitGameControl.Instance.gameReturnHall();
        }

        /// <summary>
        /// Seconds accumulated since the last auto shot.
        /// </summary>
        float time = 0;

        private void Update()
        {
            // Auto fire needs both auto attack and at least one fish. For example, with shootSpeed
            // 0.3 at 60 fps the timer passes 0.3 on about the 19th frame, then resets to 0.
            if (HNSingleton<GameConfig>.Instance.IsAutoAttack && FishManager.instance.HasFish())
            {
                time += Time.deltaTime;
                if(time > InputManager.instance.shootSpeed)
                {
                    ShootRequest(GameLogicTable.Instance.myInfo.LogicSeat);
                    time = 0;
                }
            }
        }
    }
}
