/*
 * Manages one seat at a lobby desk. ShowInfo draws the table sprite and the seat-number label from
 * the room currently held by HallUIControl. Pointer events on CollisionZone show and hide a hover
 * highlight, with a short delay before the highlight is hidden. A click asks RoomSocket to seat
 * the player unless the user module already lists someone in that seat. Action_UserSit and
 * Action_UserLeave show or hide the seated figure and the local player's marker. Each sprite name
 * is built from the room's NameID and loaded from that NameID's desk bundle. DeskItem and
 * DeskStation must be set before ShowInfo or a click.
 */
using UnityEngine;
using ShareData;
using Tools;
using ClientPlat;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 编辑器坐下一桌的组件
    /// </summary>
    public class UIDeskSeat : MonoBehaviour
    {
        //玩家位置
        public Image UISprite_Player;
        //牌桌
        public Image UITexture_Desk;
        //自己位置标记
        public Image UITexture_Me;
        //桌子悬停灯光效果
        public Image UITexture_OverLight;
        //加入提示
        public GameObject Obj_JoinTishi;
        /// <summary>
        /// Optional label; ShowInfo leaves it alone when it is not assigned.
        /// </summary>
        public Text UILbl_DeskNum;
        /// <summary>
        /// The parent desk whose DeskNo, together with DeskStation, gives the displayed seat number
        /// and the desk/seat pair of a sit request. It is not serialized, so it has to be assigned
        /// at runtime.
        /// </summary>
        [System.NonSerialized]
        public UIDeskItem DeskItem;
        /// <summary>
        /// Zero-based seat index on the desk; it is also the pose number in the seated-figure
        /// sprite name.
        /// </summary>
        [System.NonSerialized]
        public int DeskStation;

        //碰撞区域
        public GameObject CollisionZone;
        /// <summary>
        /// True while the pointer counts as inside, so repeated enter events switch the highlight
        /// on only once.
        /// </summary>
        private bool isEnter = false;
        /// <summary>
        /// Listens on CollisionZone rather than on this object, so only that area reacts. The
        /// OnClick registered here is the GameObject overload near the end of the class.
        /// </summary>
        void Start()
        {
            EventTriggerListener listener = EventTriggerListener.Get(CollisionZone);
            listener.onEnter += OnEnter;
            listener.onExit += OnExit;
            listener.onClick += OnClick;   
        }

        /// <summary>
        /// 显示初始信息
        /// </summary>
        public void ShowInfo()
        {
            if (UITexture_Desk != null)
            {
                int nameid = (int)GetCurrentNameID();
                // With NameID 12 the name is "Table_12". SetNativeSize resizes the image to the
                // sprite's pixel size, so tables of different sizes keep their proportions.
                string deskSpriteStr = string.Format("Table_{0}", nameid);
                Sprite sprite = ResourceCacheManager.Instance.GetSprite(deskSpriteStr,AssetBundleStr.GetDeskBundle(nameid));
                UITexture_Desk.sprite = sprite;
                UITexture_Desk.SetNativeSize();
            }

            if (UILbl_DeskNum != null)
            {
                int userCount = GetDeskUserCount();
                // Both operands of the first + are ints, so the number is computed before "号" is
                // appended. For example, DeskNo 3, four users per desk and DeskStation 1 give
                // 3*4+2 = 14, shown as "14号".
                UILbl_DeskNum.text = DeskItem.DeskNo * userCount + (DeskStation + 1) + "号";
            }
        }

        /// <summary>
        /// 获取当前房间名字ID
        /// </summary>
        private uint GetCurrentNameID()
        {
            // Every sprite name and seat count in this class comes from this room, so
            // HallUIControl must hold the current room before any of these methods run.
            return HallUIControl.Instance.CurrunRoom.NameID;
        }

        /// <summary>
        /// 获取桌子人数
        /// </summary>
        private int GetDeskUserCount()
        {
            return (int)HallUIControl.Instance.CurrunRoom.DeskUserCount;
        }

        /// <summary>
        /// 鼠标悬停桌子
        /// </summary>
        private void OnHover(bool isHover)
        {
            if (UITexture_OverLight != null)
            {
                int userCount = GetDeskUserCount();
                if(isHover)
                {
                    // Only desks whose user count is 180 or 1 load a per-room
                    // "Table_{nameid}_Over" sprite. Other rooms show whatever sprite the highlight
                    // image already has, plus the join hint.
                    if(userCount == 180 || userCount == 1)//跑得快或赚金花
                    {
                        int nameid = (int)HallUIControl.Instance.CurrunRoom.NameID;
                        string deskSpriteStr = string.Format("Table_{0}_Over", nameid);
                        Sprite sprite = ResourceCacheManager.Instance.GetSprite(deskSpriteStr, AssetBundleStr.GetDeskBundle(nameid));
                        // If the hover sprite is missing, the code logs the name and returns, and
                        // the highlight stays hidden.
                        if (sprite == null)
                        {
                            HNLogger.Log("no find sprite SpriteName:" + deskSpriteStr);
                            return;
                        }
                        UITexture_OverLight.sprite = sprite;
                        UITexture_OverLight.SetNativeSize();
                        UITexture_OverLight.gameObject.SetActive(true);
                    }
                    else
                    {
                        UITexture_OverLight.gameObject.SetActive(true);
                        if (Obj_JoinTishi != null && !Obj_JoinTishi.activeSelf)
                        {
                            Obj_JoinTishi.SetActive(true);
                        }
                    }   
                }
                else
                {
                    // Leaving the desk hides both the hint and the highlight, whichever branch
                    // showed them.
                    if (Obj_JoinTishi != null)
                    {
                        Obj_JoinTishi.SetActive(false);
                    }
                    UITexture_OverLight.gameObject.SetActive(false);
                }
            }
        }
       

        /// <summary>
        /// 点击桌子
        /// </summary>
        private void OnClick()
        {
            Debug.Log("  玩家坐下");
            int deskNo = DeskItem.DeskNo;
            int deskStation = DeskStation;
            int no = deskNo;
            int seat = deskStation;
            //跑得快 桌子号为0 位置号为桌子编号
            if (GetDeskUserCount() == 180)
            {
                no = 0;
                seat = deskNo;
            }

            // Occupancy is checked locally through the user module first. Only a seat with no
            // listed user produces a network request; an occupied seat shows a tip instead.
            IUserInfo info = HNSingleton<UserInfoModule>.Instance.FindUser(no, seat);

            if (info == null)
            {
                string logStr = string.Format("DeskNo:{0},seat:{1}", no, seat);
                HNLogger.Log(logStr, "UIDeskSeat", "OnClick");
                // The requested desk and seat are kept on UIQuitGameControl, in the same adjusted
                // form that is sent to RequestSit.
                UIQuitGameControl.Instance.TempSeat = seat;
                UIQuitGameControl.Instance.TempDeskNo = no;
                RoomSocket.Instance.RequestSit(no, seat);
                
             
            }
            else
            {
                TextTip.Instance.ShowTip("该位置已经有人了！");
            }
        }
        /// <summary>
        /// 使用户坐下
        /// </summary>
        public void Action_UserSit(int UserID, bool IsBoy = true)
        {          
            UISprite_Player.gameObject.SetActive(true);
            if (Obj_JoinTishi != null)
            {
                Obj_JoinTishi.SetActive(false);
            }
            string action;
            if (IsBoy)
            {
                action = "Boy";
            }
            else
            {
                action = "Girl";
            }
            int nameid = (int)GetCurrentNameID();
            string UISpriteStr = null;
            uint userCount = HallUIControl.Instance.CurrunRoom.DeskUserCount;
            // The argument order puts nameid first, so NameID 12, a girl and station 2 give
            // "Table_12_Girl_2".
            UISpriteStr = string.Format("Table_{2}_{0}_{1}", action, DeskStation, nameid);
            Sprite sprite = ResourceCacheManager.Instance.GetSprite(UISpriteStr,AssetBundleStr.GetDeskBundle(nameid));
            if (sprite == null)
            {
                Debug.LogError("no find Sprite path:" + UISpriteStr);
            }
            UISprite_Player.sprite = sprite;
            UISprite_Player.SetNativeSize();
            // The Me marker is switched on only when UserID matches the local player's ID. This
            // method never switches it off; only Action_UserLeave does.
            if (UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
            {
                if (UITexture_Me != null)
                {
                    // The marker sprite is named "Table_{NameID}_Me" and is loaded from the same
                    // desk bundle as the figure.
                    string mesprite =  string.Format("Table_{0}_Me", GetCurrentNameID());
                    Sprite sprite2 = ResourceCacheManager.Instance.GetSprite(mesprite, AssetBundleStr.GetDeskBundle(nameid));
                    if (sprite2 == null)
                    {
                        Debug.LogError("no find Sprite path:" + mesprite);
                    }
                    UITexture_Me.gameObject.SetActive(true);
                    UITexture_Me.sprite = sprite2;
                    UITexture_Me.SetNativeSize();
                }
            }
        }

        /// <summary>
        /// 用户离开
        /// </summary>
        public void Action_UserLeave()
        {
            UISprite_Player.gameObject.SetActive(false);
            // The marker is hidden only when its image reports a main texture; otherwise it is
            // left as it is.
            if (UITexture_Me != null && UITexture_Me.mainTexture != null)
            {
                UITexture_Me.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 鼠标进入
        /// </summary>
        private void OnEnter(GameObject go)
        {
            // The pending delayed exit is cancelled, so leaving and re-entering within 0.2 seconds
            // (for example, crossing between child graphics) neither flickers the highlight nor
            // switches it on twice.
            if (!isEnter)
            {
                OnHover(true);
            }
            isEnter = true;
            CancelInvoke("exit");
        }

        /// <summary>
        /// 鼠标退出
        /// </summary>
        private void OnExit(GameObject go)
        {
            // Hiding is deferred by 0.2 seconds through Invoke, and a new enter within that time
            // cancels it.
            Invoke("exit", 0.2f);
        }

        /// <summary>
        /// This method is reached only by name through Invoke and CancelInvoke, so renaming it
        /// breaks those string references.
        /// </summary>
        void exit()
        {
            OnHover(false);
            isEnter = false;
        }

        /// <summary>
        /// 鼠标点击
        /// </summary>
        private void OnClick(GameObject go)
        {
            // Adapts the listener's click signature to the parameterless click handler above.
            OnClick();
        }
    }
}
