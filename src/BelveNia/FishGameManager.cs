/*
 * Runs the fish table. On Start it requests game info, loads the UI and scene prefabs, initializes
 * the input, fish and formation managers, subscribes to sit, stand-up and fire events, and seats
 * every player already present. Seat events become AddPlayer or RemovePlayer calls, which show or
 * hide a ShootPlatform. Fire events and local clicks both go through ShootRequest, which aims and
 * fires that platform's cannon. Update drives auto-attack on a timer, and QuickGame unsubscribes,
 * clears data and returns to the hall.
 */
using UnityEngine;
using System.Collections.Generic;
using Tools;
using EventHandleModel;

namespace BelveNia
{
    public class FishGameManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; other code reaches this manager through it.
        /// </summary>
        public static FishGameManager instance;
        public int admin;
        public Connon myConnon;
        void Awake()
        {
            instance = this;
            // Awake runs before any Start, so GameLogicTable is ready when Init calls into it.
            GameLogicTable.Instance.Init();
        }
        void Start()
        {
            Init();
        }
        private void Init()
        {
            GameLogicTable.Instance.SendGameInfo();
            ResourcesLoader.instance.Load("FishGameUI", transform.parent);
            ResourcesLoader.instance.Load("FishGameScene", transform.parent);
            InputManager.instance.Init();
            FishManager.instance.Init();
            FishArray.instance.Init();
            AddListener();
            // Index i of this list is a logic seat, and only occupied seats are added.
            List<bool> list = GameLogicTable.Instance.GetExistPlayer();
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i])
                    continue;

                AddPlayer(i);
            }
            HNSingleton<GameConfig>.Instance.iShopMoney = 0;
            HNSingleton<GameConfig>.Instance.totalCount = 0;

            // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on during play.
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

        void HandlerUserSitEvent(IEvent evt)
        {
            HallEvent.HNRoomUserSitEvent data = evt as HallEvent.HNRoomUserSitEvent;
            ShareData.IUserInfo info = GameLogicTable.Instance.GetUserByUserID(data.UserID);
            // Only sits at this player's desk by a known user are handled; AddPlayer itself maps
            // the logic seat to a view seat.
            if (data.DeskNo == GameLogicTable.Instance.myInfo.DeskNo && info != null)
            {
                Debug.LogError("玩家:" + info.NickName + " " + info.UserID + "进入游戏 桌子:" + data.DeskNo + "座位:" + data.LogicSeat);
                AddPlayer(data.LogicSeat);
            }
        }
        void HandlerUserUpEvent(IEvent evt)
        {
            HallEvent.HNRoomUserUpEvent data = evt as HallEvent.HNRoomUserUpEvent;
            if (GameLogicTable.Instance.myInfo.DeskNo == data.DeskNo)
            {
                // RemovePlayer takes a view slot, unlike AddPlayer, so the logic seat is converted
                // here when the view is flipped.
                int deskStation = -1;
                if (GameLogicTable.Instance.IsViewTran())
                    deskStation = GameLogicTable.Instance.LogicToViewSeatNoForFish(data.LogicSeat);
                else
                    deskStation = data.LogicSeat;
                RemovePlayer(deskStation);
                Debug.LogError("玩家:" + data.UserID + "离开游戏 桌子:" + data.DeskNo + "座位:" + deskStation);
            }
        }

        void UserShoot(IEvent evt)
        {
            CMD_S_UserFireEvent fireNode = evt as CMD_S_UserFireEvent;
            // Network fire events carry the shooter's chair id as a logic seat.
            int i = fireNode.data.chair_id;
            ShootRequest(i, fireNode);
        }
        /// <summary>
        /// 有人加入
        /// </summary>
        public void AddPlayer(int i)
        {
            // i is a logic seat. index is the on-screen platform slot, and the two differ only
            // when the view is flipped.
            int index = -1;
            if (GameLogicTable.Instance.IsViewTran())
                index = GameLogicTable.Instance.LogicToViewSeatNoForFish(i);
            else
                index = i;
            ShootPlatform platform = FishGameUI.instance.platforms[index];
            // An active platform means the seat is already shown, so repeated sit events are
            // ignored.
            if (platform.gameObject.activeSelf == true)
            {
                Debug.LogError("位置有人");
                return;
            }
            ShareData.IUserInfo user = GameLogicTable.Instance.GetUserByDeskStation(i);
            if (user != null)
            {
                Debug.LogError("新增玩家。。。" + user.UserID);
                if (GameLogicTable.Instance.myInfo.LogicSeat == i)
                {
                    // Only the local player's platform gets the multiple button.
                    platform.OpenMulripleButton();
                }
                // platform.index keeps the logic seat, not the view slot that was used to pick the
                // platform.
                platform.index = i;
                platform.gameObject.SetActive(true);
                platform.SetMoney(user.Money);
                platform.SetUserName(user.NickName);
                Connon con = Connon.GetInstance(3, platform);
                platform.connon = con;
            }
        }
        //某人离开
        public void RemovePlayer(int i)
        {
            // i is a view slot here, already converted by the caller.
            ShootPlatform platform = FishGameUI.instance.platforms[i];
            if (platform.connon != null)
            {
                Destroy(platform.connon.gameObject);
                // Destroy takes effect at the end of the frame, so selfPlayer is still readable
                // here. Losing the local player's own cannon forces a return to the hall.
                if (platform.connon.selfPlayer == true)
                {
                    HNLogger.LogError("被迫下线", GetType());
                    QuickGame();
                }
            }
            platform.gameObject.SetActive(false);
        }
        public void ShootRequest(int i, CMD_S_UserFireEvent fireNode = null)
        {
            // A null fireNode means a local shot aimed at the mouse; otherwise the call replays a
            // networked shot.
            if (GameLogicTable.Instance.myInfo == null)
            {
                HNLogger.LogError("玩家数据为空不能做任何事情", null);
                return;
            }
            int index = -1;
            if (GameLogicTable.Instance.IsViewTran())
                index = GameLogicTable.Instance.LogicToViewSeatNoForFish(i);
            else
                index = i;
            ShootPlatform platform = FishGameUI.instance.platforms[index];
            Vector3 dir = Vector3.zero;
            if (fireNode == null)
            {
                // The ray goes from the mouse through the scene camera, and if nothing is hit no
                // shot is fired. The hit point is flattened to the cannon's z so the direction
                // lies in the play plane. For example, a hit at (3,4,9) with the cannon at (0,0,1)
                // gives direction (0.6,0.8,0).
                RaycastHit hit;
                Ray ray = FishGameUI.instance.sceneCamera.ScreenPointToRay(Input.mousePosition);
                Physics.Raycast(ray, out hit);
                if (hit.transform == null)
                {
                    return;
                }
                Vector3 point = hit.point;
                point.z = platform.connon.transform.position.z;
                dir = point - platform.connon.transform.position;
                dir = dir.normalized;
                // The lock-on check runs only for manual aiming, not while auto-attack is on.
                if (HNSingleton<GameConfig>.Instance.IsAutoAttack == false)
                    FishManager.instance.CheckLockFish(point, platform);
            }
            else
            {
                // The message's fish_score sets the shooter's displayed money.
                platform.SetMoney(fireNode.data.fish_score);
                // For the local player's own chair the echoed shot updates money only and does not
                // fire again.
                if (fireNode.data.chair_id == GameLogicTable.Instance.myInfo.LogicSeat)
                    return;
            }
            if (platform.connon == null)
            {
                Debug.LogError("玩家:" + i + "未初始化");
                return;
            }
            // dir stays zero for network shots; the cannon gets fireNode instead.
            platform.connon.Shoot(dir, fireNode);
        }
        public void ClearData()
        {
            RemoveListener();
            FishManager.instance.ClearData();
        }
        public void QuickGame()
        {
            // Clears listeners and fish data, destroys the logic table, then returns to the hall.
            ClearData();
            GameLogicTable.Instance.DestroySelf();
            UIQuitGameControl.Instance.gameReturnHall();
        }
        /// <summary>
        /// Seconds since the last automatic shot.
        /// </summary>
        float time;
        void Update()
        {
            // Auto-attack fires only while fish exist. time resets to 0 rather than being reduced,
            // so with a shootSpeed of 0.3 and 0.016-second frames a shot fires every 19 frames.
            if (HNSingleton<GameConfig>.Instance.IsAutoAttack && FishManager.instance.HasFish())
            {
                time += Time.deltaTime;
                if (time > InputManager.instance.shootSpeed)
                {
                    ShootRequest(GameLogicTable.Instance.myInfo.LogicSeat);
                    time = 0;
                }
            }
        }
    }
}
