/*
 * Builds the paged desk list for the current room. ShowInfo picks a layout from the room's desk
 * people count, loads the desk prefab, works out the page count and fills page 1 with pooled
 * UIDeskItem objects. Paging by button or horizontal swipe moves the visible items into
 * DicDeskItem, spawns the next or previous page into newDeskItems, and slides both sets with
 * DOTween. OnTweenComplete despawns the outgoing set once every tween has finished. While the
 * component is enabled, sit, stand and sit-error events are routed to the visible desk items, and
 * a local user found seated starts the game scene after a short delay.
 */
using DG.Tweening;
using HallEvent;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EventHandleModel;
using Common;
using Tools;
using ShareData;
using ClientPlat;
using System.Collections;
using AssetsManager;

namespace HallUI
{
    /// <summary>
    /// 游戏场景 桌子管理（进入游戏界面时调用加载桌子）
    /// </summary>
    public class UIDesk : MonoBehaviour
    {
        private Transform Parent_DeskItem1; //1人桌
        private Transform Parent_DeskItem6; //6人桌无座
        private Transform Parent_DeskItem8; //8人桌无座

        private Button UIBtn_Left;          //左翻桌子
        private Button UIBtn_Right;         //右翻桌子
        private Button UIBtn_QuitSit;        //快速坐下
        private Transform ItemParent;
        private GameObject DeskItemPrefab;   //桌子实例

        /// <summary>
        /// Total desks for the room; also the exclusive upper bound on desk numbers that
        /// CreatItemGrid accepts.
        /// </summary>
        private int DeskCount;              //桌子数量
        /// <summary>
        /// Page count, rounded up from DeskCount / DeskNumInScreen in ShowInfo; OnBtnRight refuses
        /// to page past it.
        /// </summary>
        private int _maxPage;               //最大桌面数
        [SerializeField]
        List<UIDeskItem> DicDeskItem = new List<UIDeskItem>(); //桌子界面
        [SerializeField]
        List<UIDeskItem> newDeskItems = new List<UIDeskItem>();//翻页后生成的桌子界面
        /// <summary>
        /// Desks per page, set per layout in ShowInfo; it also scales the slide distance.
        /// </summary>
        private int DeskNumInScreen = 1;    //每屏桌子个数
        /// <summary>
        /// X spacing between neighbouring desks; slot i of a page sits at HorizontalSpace * i.
        /// </summary>
        private int HorizontalSpace = 170;  //桌子横向间隔-1张桌子
        /// <summary>
        /// Exclusive end of the desk numbers on the current page: after desks 0..7 are shown it is
        /// 8, which OnBtnRight passes as the next start.
        /// </summary>
        private int CurrentScreenMaxDeskIndex;    //当前显示列表最大序号
        private int _nowPage = 1;               //当前桌面数
        /// <summary>
        /// Set while a page slide runs; paging requests are ignored until OnTweenComplete clears
        /// it.
        /// </summary>
        private bool _isPlaying;             //动画播放中

        /// <summary>
        /// Number of tweens started by the last page change; it also staggers their start delays.
        /// </summary>
        private int delayCount; //延迟计数
        /// <summary>
        /// Tweens finished so far; when it reaches delayCount the slide is over.
        /// </summary>
        private int index; //动画完成计数
        private static CallBack no;

        private static CallBack np;

        // Use this for initialization
        void Awake()
        {
            // Children are resolved here, before Start adds the button listeners that use them.
            FindChild();
        }

        void Start()
        {
            UIBtn_Left.onClick.AddListener(OnBtnLeft);
            UIBtn_Right.onClick.AddListener(OnBtnRight);
            UIBtn_QuitSit.onClick.AddListener(OnQuitSit);
        }

        private void FindChild()
        {
            // Expects the children "mask/ItemParent1", "mask/ItemParent6" and "Button" with
            // "left", "right" and "QuitSitButton"; a missing parent makes the lookups below it
            // fail.
            Transform deskMask = transform.FindChild("mask");
            Parent_DeskItem1 = deskMask.FindChild("ItemParent1");
            Parent_DeskItem6 = deskMask.FindChild("ItemParent6");
            // The 8-person layout reuses the 6-person container, so both layouts fill one
            // transform.
            Parent_DeskItem8 = Parent_DeskItem6;

            Transform ButtonGo = transform.FindChild("Button");
            UIBtn_Left = ButtonGo.FindChild("left").GetComponent<Button>();
            UIBtn_Right = ButtonGo.FindChild("right").GetComponent<Button>();
            UIBtn_QuitSit = ButtonGo.FindChild("QuitSitButton").GetComponent<Button>();
        }

        void OnEnable()
        {
            // Listeners are added on enable and removed on disable, so the desks react to room
            // events only while shown.
            AddEventListener();
        }
        void OnDisable()
        {
            // Disabling resets to page 1, clears any in-flight slide flag and destroys every
            // spawned desk, so the next ShowInfo starts from a clean state.
            _nowPage = 1;
            _isPlaying = false;
            DestroyDeskObjs();
            RemoveEventListener();
        }

        /// <summary>
        /// //显示桌子的信息
        /// </summary>
        public void ShowInfo()
        {
            // Removes the items of a previous showing before rebuilding.
            DestroyDeskObjs();
            int deskPeopleCount = GetDeskPeopleCount();
            // Default desk count from the desk info module; only the single-desk layout replaces
            // it with the room's own count.
            DeskCount = HNSingleton<DeskInfoModule>.Instance.DeskCount;
            // A people count of 180 or 1 selects the single-desk layout: up to 8 desks per page,
            // 170 apart.
            if (deskPeopleCount == 180 || deskPeopleCount == 1)//1人桌
            {
                ItemParent = Parent_DeskItem1;
                DeskNumInScreen = 8;
                DeskCount = GetDeskCount();
                // A room desk count of 1 is replaced by the people count.
                if (DeskCount == 1)//桌子数据不对时
                {
                    DeskCount = deskPeopleCount;
                }
                // With fewer desks than a page holds, the page shrinks to the desk count, e.g. 5
                // desks give DeskNumInScreen 5.
                if (DeskCount <= DeskNumInScreen)
                {
                    DeskNumInScreen = DeskCount;
                }
                HorizontalSpace = 170;
            }
            else if (deskPeopleCount == 6 || deskPeopleCount == 4 || deskPeopleCount == 3)
            {
                // 3-, 4- and 6-person desks show two per page, 700 apart.
                ItemParent = Parent_DeskItem6;
                DeskNumInScreen = 2;
                HorizontalSpace = 700;
            }
            else if (deskPeopleCount == 8)
            {
                // 8-person desks show one per page; HorizontalSpace keeps its current value.
                ItemParent = Parent_DeskItem8;
                DeskNumInScreen = 1;
            }

            // The prefab is looked up by the room's NameID, e.g. NameID 12 loads "Desk_12" from
            // that game's desk bundle.
            string assetName = string.Format("Desk_{0}", GetNameId());
            DeskItemPrefab = HNSingleton<ResourceCacheManager>.Instance.GetGameObject(assetName, AssetBundleStr.GetDeskBundle(GetNameId()));
            // Stops setup only when no layout branch has ever assigned a parent, e.g. on a first
            // call with an unlisted people count.
            if (ItemParent == null)
            {
                Debug.LogError("房间人数不正确！ uDeskPeople:" + deskPeopleCount);
                return;
            }
            // A missing prefab is only logged; setup continues.
            if (DeskItemPrefab == null)
            {
                Debug.LogError("this.DeskItemPrefab == null,deskPeopleCount:" + deskPeopleCount);
            }
            // Provisional value; ShowDeskList overwrites it with the real end of page 1.
            CurrentScreenMaxDeskIndex = DeskNumInScreen - 1;
            // Page count rounded up: 20 desks at 8 per page give 20 / 8 = 2 with remainder 4, so
            // _maxPage is 3.
            int tempPource = DeskCount / DeskNumInScreen;
            if (DeskCount % DeskNumInScreen == 0)
            {
                _maxPage = tempPource;
            }
            else
            {
                _maxPage = tempPource + 1;
            }
            // Fills page 1 from desk 0, then plays the entry animation.
            ShowDeskList();
            ShowDeskDisplayTween();
        }

        /// <summary>
        /// 显示桌子界面的动画
        /// </summary>
        private void ShowDeskDisplayTween()
        {
            // Only the single-desk layout animates: its parent starts 270 units lower at scale
            // 1.2, then moves and scales back to the saved values over one second.
            if (ItemParent == Parent_DeskItem1)
            {
                // Scale and position are read before being changed so the tweens return to them.
                Vector3 vec = ItemParent.localScale;
                ItemParent.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                Vector3 vecPos = ItemParent.transform.localPosition;
                ItemParent.transform.localPosition = vecPos + new Vector3(0, -270, 0);
                ItemParent.transform.DOLocalMoveY(vecPos.y, 1);
                ItemParent.transform.DOScale(vec, 1);
            }
        }

        /// <summary>
        /// 显示桌子列表
        /// </summary>
        /// <param name="StartDeskIndex">起始序号</param>
        /// <param name="isRight">是否集合右侧桌子</param>
        private void ShowDeskList(int StartDeskIndex = 0, bool isRight = true)
        {
            //如果list内有UIDeskItem,将它存入newDeskItems中（可能在动画过程，操作list）  
            DicDeskItem.Clear();
            // The page that was visible becomes the outgoing set in DicDeskItem, and newDeskItems
            // is emptied for the page about to be created.
            DicDeskItem.AddRange(newDeskItems);
            newDeskItems.Clear();
            int i = 0;
            // Forward mode: StartDeskIndex is the first desk to create.
            if (isRight)//正序创建
            {
                int endIndex = DeskNumInScreen + StartDeskIndex;      //创桌子结束计数
                // Clamps the last page: start 16 with 8 per page and 20 desks stops at 20,
                // creating desks 16 to 19.
                if (endIndex >= DeskCount)   //桌子总数上限裁剪
                {
                    endIndex = DeskCount;
                }
                string log = string.Format("StartDeskIndex:{0},isRight:{1},endIndex:{2},DeskCount:{3}",
                    StartDeskIndex, isRight, endIndex, DeskCount);
                HNLogger.Log(log, "UIDesk", "ShowDeskList");
                for (i = StartDeskIndex; i < endIndex; i++)
                {
                    UIDeskItem item = CreatItemGrid(i, isRight);
                    if (item != null)
                    {
                        newDeskItems.Add(item);
                    }
                    else
                    {
                        // CreatItemGrid returns null for a desk number out of range, which ends
                        // the page early.
                        break;
                    }
                }
                // i is one past the last desk created, e.g. 8 after desks 0..7.
                CurrentScreenMaxDeskIndex = i;
            }
            else //倒序创建
            {
                // Backward mode: StartDeskIndex is the exclusive end, so desks from StartDeskIndex
                // - DeskNumInScreen (clamped at 0) up to StartDeskIndex - 1 are created; end 8
                // with 8 per page gives desks 0..7.
                int temp = StartDeskIndex - DeskNumInScreen;
                i = temp;
                if (temp < 0)
                {
                    i = 0;
                }
                for (; i < StartDeskIndex; i++)
                {
                    UIDeskItem item = CreatItemGrid(i, isRight);
                    if (item != null)
                    {
                        newDeskItems.Add(item);
                    }
                    else
                    {
                        break;
                    }
                }

                // The given StartDeskIndex becomes the page's exclusive end, so a following right
                // page resumes there.
                CurrentScreenMaxDeskIndex = StartDeskIndex;
            }
            if (GameConfig.DebugModule)
            {
                string log = string.Format(" this.CurrentScreenMaxDeskIndex {0},isRight:{1} ", CurrentScreenMaxDeskIndex, isRight);
                HNLogger.Log(log, "UIDesk", "ShowDeskList");
            }
        }

        /// <summary>
        /// 创建桌子
        /// </summary>
        /// <param name="DeskNo"></param>
        /// <param name="isRight"></param>
        /// <returns></returns>
        private UIDeskItem CreatItemGrid(int DeskNo, bool isRight)
        {
            // Desk numbers outside 0..DeskCount-1 return null, which ShowDeskList treats as the
            // end of the page.
            if (DeskNo >= DeskCount || DeskNo < 0)
            {
                string log = string.Format("数据不合法，返回null；DeskNo:{0},DeskCount:{1}", DeskNo, DeskCount);
                HNLogger.Log(log, "UIDesk", "CreatItemGrid");
                return null;
            }

            // Instances come from the shared pool and go back to it in OnTweenComplete; SetParent
            // with false keeps local transform values rather than world ones.
            GameObject gObj = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Spawn(DeskItemPrefab.transform).gameObject;
            gObj.transform.SetParent(ItemParent, false);
            gObj.transform.localPosition = Vector3.zero;
            gObj.transform.localScale = Vector3.one;
            // Desk numbers below 10 get a leading zero, e.g. desk 5 is named "item 05".
            gObj.name = "item " + (DeskNo < 10 ? "0" + DeskNo : DeskNo.ToString());
            // Placed beside the previous item so a new page starts off-screen next to the current
            // one.
            gObj.transform.localPosition = GetItemPosition(isRight);
            gObj.SetActive(true);

            UIDeskItem desItem = gObj.GetComponent<UIDeskItem>();
            // DeskNo must be set before Init and ShowInfo, since the label is built from it.
            desItem.DeskNo = DeskNo;
            desItem.Init();
            desItem.ShowInfo();

            // Replays players already seated at this desk from the desk data, so a freshly spawned
            // item shows them.
            DeskInfo deskInfo = HNSingleton<DeskInfoLogic>.Instance.GetDeskData(DeskNo);
            Dictionary<int, IUserInfo> userSeat = deskInfo.ExistPlayers;
            foreach (int key in userSeat.Keys)
            {
                IUserInfo userInfo = userSeat[key];
                desItem.Action_UserSit(userInfo.UserID, userInfo.DeskNo, userInfo.LogicSeat, userInfo.IsBoy);
                //重连处理
                if (userInfo.UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
                {
                    // A local user already seated here is taken into the game after two seconds.
                    TextTip.Instance.ShowTip("正在为您启动游戏，请稍后...", true, true, 3f);
                    StartCoroutine(WaitForStartGame(2f));
                }
            }
            if (GameConfig.DebugModule)
            {
                string log = string.Format("Creat new Desk :[deskNo:{0},isRight:{1},position:{2}] ", DeskNo, isRight, desItem.transform.localPosition);
                HNLogger.Log(log, "UIDesk", "CreatItemGrid");
            }
            return desItem;
        }

        /// <summary>
        /// 获取桌子的position
        /// </summary>
        /// <param name="isRight"></param>
        /// <returns></returns>
        private Vector3 GetItemPosition(bool isRight)
        {
            // Chooses the item to place next to: the last new item if one exists, otherwise the
            // rightmost outgoing item when paging right or the leftmost when paging left; with no
            // items at all the desk goes to the origin.
            GameObject tempsObj = null;
            if (newDeskItems.Count == 0)
            {
                if (DicDeskItem.Count == 0)
                {
                    return Vector3.zero; //第一个桌子
                }

                if (isRight)
                {
                    tempsObj = DicDeskItem[DicDeskItem.Count - 1].gameObject; //正序放桌子，则最右侧的
                }
                else
                {
                    tempsObj = DicDeskItem[0].gameObject;//第一个桌子
                }
            }
            else
            {
                tempsObj = newDeskItems[newDeskItems.Count - 1].gameObject; //对存在的桌子进行操作
            }
            if (tempsObj == null)
            {
                return Vector3.zero;
            }
            // Paging right places each item one spacing right of its reference and paging left one
            // spacing left, so backward-created desks start with x falling as the desk number
            // rises, until the slide moves newDeskItems[i] to slot i.
            if (isRight)
            {
                return tempsObj.transform.localPosition + new Vector3(HorizontalSpace, 0, 0);
            }
            return tempsObj.transform.localPosition - new Vector3(HorizontalSpace, 0, 0);
        }

        /// <summary>
        /// 获取指定index 桌子的横向间隔位置
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetHorizontalPoisition(int index)
        {
            // Target x of a slot on the page: slot 2 with spacing 170 is 340.
            return HorizontalSpace * index;
        }

        /// <summary>
        /// 获取桌子左右移动的距离
        /// </summary>
        /// <returns></returns>
        private int GetHorizontalDistance()
        {
            // Slide distance is DeskNumInScreen + 3 slots: 8 desks at 170 give 11 * 170 = 1870,
            // two desks at 700 give 3500.
            return GetHorizontalPoisition(DeskNumInScreen + 3);
        }
        #region Action

        //快速坐下
        void OnQuitSit()
        {
            HNLogger.Log("快速坐下", "UIDesk", "OnQuitSit");
            RoomSocket.Instance.RequestQuickSit(255);
        }

        /// <summary>
        /// 按钮左按键
        /// </summary>
        void OnBtnLeft()
        {
            HNLogger.Log("点击左边", "UIDesk", "OnBtnRight");
            // The boundary check applies only when no tween is running; during a tween the
            // _isPlaying check below ignores the swipe.
            if (_nowPage == 1 && !_isPlaying)
            {
                _isPlaying = false;
                TextTip.Instance.ShowTip("已经是第一页了，没有上一页");
                return;
            }
            if (_isPlaying)
            {
                return;
            }

            // The page number drops first, so the desks created end at _nowPage * DeskNumInScreen;
            // going from page 2 to 1 with 8 per page creates desks 0..7.
            int HorizontalDistance = GetHorizontalDistance();
            _nowPage--;
            _isPlaying = true;
            ShowDeskList(_nowPage * DeskNumInScreen, false);
            delayCount = 0;
            // Outgoing desks move right by the slide distance and incoming ones move to slots 0,
            // 1, ...; each tween starts 0.02 s after the previous one, counting from the rightmost
            // item.
            for (int i = DicDeskItem.Count - 1; i >= 0; i--)
            {
                GameObject tempsObj = DicDeskItem[i].gameObject;
                float distanceX = tempsObj.transform.localPosition.x;
                Tweener tword = tempsObj.transform.DOLocalMoveX(distanceX + HorizontalDistance, 0.5f).SetDelay(delayCount * 0.02f);
                tword.SetEase(Ease.OutExpo);
                // Every tween reports completion so OnTweenComplete can tell when the whole slide
                // is done.
                tword.OnComplete(OnTweenComplete);
                delayCount++;
            }
            for (int i = newDeskItems.Count - 1; i >= 0; i--)
            {
                GameObject tempsObj = newDeskItems[i].gameObject;
                float destDistanceX = GetHorizontalPoisition(i);
                Tweener tweener = tempsObj.transform.DOLocalMoveX(destDistanceX, 0.5f).SetDelay(delayCount * 0.02f);
                tweener.SetEase(Ease.OutExpo);
                tweener.OnComplete(OnTweenComplete);
                delayCount++;
            }
        }
        /// <summary>
        /// 按钮右按键
        /// </summary>
        void OnBtnRight()
        {
            HNLogger.Log("点击右边", "UIDesk", "OnBtnRight");
            // As on the left, the last-page check applies only when no slide is running.
            if (_nowPage == _maxPage && !_isPlaying)
            {
                _isPlaying = false;
                TextTip.Instance.ShowTip("已经是最后一页了，没有下一页");
                return;
            }
            if (_isPlaying)
            {
                return;
            }

            int HorizontalDistance = GetHorizontalDistance();
            _nowPage++;
            _isPlaying = true;
            // The next page starts at the exclusive end of the current one, e.g. 8 after desks
            // 0..7.
            ShowDeskList(CurrentScreenMaxDeskIndex);
            delayCount = 0;
            // Outgoing desks move left by the slide distance and incoming desks move to slots 0,
            // 1, ...; with 8 + 8 desks, 16 tweens run, the last delayed by 0.30 s.
            for (int i = 0; i < DicDeskItem.Count; i++)
            {
                GameObject tempsObj = DicDeskItem[i].gameObject;
                float DistanceX = tempsObj.transform.localPosition.x - HorizontalDistance;
                HNLogger.Log(string.Format("DicDeskItem:{0} movet to {1}", tempsObj.name, DistanceX));
                Tweener tword = tempsObj.transform.DOLocalMoveX(DistanceX, 0.5f).SetDelay(delayCount * 0.02f);
                tword.SetEase(Ease.OutExpo);
                tword.OnComplete(OnTweenComplete);
                delayCount++;
            }
            for (int i = 0; i < newDeskItems.Count; i++)
            {
                GameObject tempsObj = newDeskItems[i].gameObject;
                float destDistanceX = GetHorizontalPoisition(i);
                HNLogger.Log(string.Format("newDeskItems:{0} movet to {1}", tempsObj.name, destDistanceX));
                Tweener tweener = tempsObj.transform.DOLocalMoveX(destDistanceX, 0.5f).SetDelay(delayCount * 0.02f);
                tweener.SetEase(Ease.OutExpo);
                tweener.OnComplete(OnTweenComplete);
                delayCount++;
            }
        }

        void OnTweenComplete()
        {
            // Only when every tween of the slide has finished are the outgoing items returned to
            // the pool and paging unlocked.
            index++;

            if (GameConfig.DebugModule)
            {
                string log = string.Format("complete tween index:{0},delyCount:{1},this.CurrentScreenMaxDeskIndex:{2},this.DeskCount:{3}", index, delayCount, CurrentScreenMaxDeskIndex, DeskCount);
                HNLogger.Log(log, "UIDesk", "OnTweenComplete");
            }
            if (index >= delayCount)
            {
                for (int i = 0; i < DicDeskItem.Count; i++)
                {
                    GameObject obj = DicDeskItem[i].gameObject;
                    if (obj != null)
                    {
                        HNLogger.Log("回收 ：" + obj.name, "UIDesk", "OnTweenComplete");
                        HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Despawn(obj.transform);
                    }
                    else//池子中找不到，直接销毁
                    {
                        Destroy(DicDeskItem[i]);
                    }
                }
                DicDeskItem.Clear();
                // Counter reset for the next slide.
                index = 0;
                _isPlaying = false;

                if (GameConfig.DebugModule)
                {
                    HNLogger.Log("complete tween  all  and Destroy gameobject" + index, "UIDesk", "OnTweenComplete");
                }
            }
        }
        #endregion

        #region 房间桌子数据获取
        /// <summary>
        /// 获取桌子人数
        /// </summary>
        /// <returns></returns>
        public int GetDeskPeopleCount()
        {
            // Desk people count read from the current room; it drives the layout choice and the
            // 180 special cases.
            int DeskUserCount = (int)HallUIControl.Instance.CurrunRoom.DeskUserCount;
            return DeskUserCount;
        }

        /// <summary>
        /// 当前房间桌子数
        /// </summary>
        /// <returns></returns>
        public int GetDeskCount()
        {
            int deskCount = (int)HallUIControl.Instance.CurrunRoom.DeskCount;
            return deskCount;
        }

        /// <summary>
        /// 当前房间游戏id
        /// </summary>
        /// <returns></returns>
        public int GetNameId()
        {
            int nameId = (int)HallUIControl.Instance.CurrunRoom.NameID;
            return nameId;
        }
        #endregion
        /// <summary>
        /// 所有创建出来的对象删除掉
        /// </summary>
        public void DestroyDeskObjs()
        {
            // Both lists are copied so every spawned item, visible or outgoing, is destroyed
            // rather than despawned; the lists are then cleared and unused assets unloaded.
            List<UIDeskItem> temp = new List<UIDeskItem>();
            temp.AddRange(newDeskItems);
            temp.AddRange(DicDeskItem);
            for (int i = 0; i < temp.Count; i++)
            {
                GameObject objItem = temp[i].gameObject;
                if (objItem != null && objItem.transform != null)
                {
                    DestroyObject(objItem);
                }
            }
            DicDeskItem.Clear();
            newDeskItems.Clear();
            Resources.UnloadUnusedAssets();
        }
        #region ==User Event==
        /// <summary>
        /// 玩家坐下
        /// </summary>
        public void Action_UserSit(IUserInfo userInfo)
        {
            int UserID = userInfo.UserID;  //玩家ID
            int deskNo = userInfo.DeskNo;  //桌子的序号
            int deskPeopleCount = GetDeskPeopleCount();
            // With a people count of 180 the desk number is remapped: the local user's comes from
            // UIQuitGameControl.TempSeat, other users' from their LogicSeat.
            if (deskPeopleCount == 180)
            {
                if (UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
                {
                    deskNo = UIQuitGameControl.Instance.TempSeat;
                }
                else
                {
                    deskNo = userInfo.LogicSeat;
                }
            }
            // Only a desk on the current page is updated; for others FindDeskItem returns null.
            UIDeskItem uDeskItem = FindDeskItem(deskNo);
            if (uDeskItem != null)
            {
                uDeskItem.Action_UserSit(UserID, deskNo, userInfo.LogicSeat, userInfo.IsBoy);
            }
            //重连处理
            if (UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
            {
                // The local user sitting down starts the game whether or not the desk is on
                // screen.
                TextTip.Instance.ShowTip("正在为您启动游戏，请稍后...", true, true, 3f);
                StartCoroutine(WaitForStartGame(2f));
            }
        }

        /// <summary>
        /// 玩家离开(如果seat位置的人和离开人的ID一致则离开，不一致则不处理)
        /// </summary>
        public void Action_UserLeave(int userID, int deskNO, int deskStation)
        {
            Debug.Log("   Action_UserLeave  deskNO:" + deskNO + "   deskStation:" + deskStation);
            // Leaves for desks not on the current page are ignored.
            UIDeskItem item = FindDeskItem(deskNO);
            if (item == null)
            {
                return;
            }
            item.Action_UserLeave(userID, deskStation);
        }
        #endregion
        #region Find Desk Object

        /// <summary>
        /// 查找指定桌子的对象
        /// </summary>
        /// <param name="deskNo"></param>
        /// <returns></returns>
        UIDeskItem FindDeskItem(int deskNo)
        {
            // Linear search of the visible page; returns null when no item has that desk number.
            UIDeskItem item = newDeskItems.Find((UIDeskItem i) =>
            {
                if (i.DeskNo == deskNo)
                {
                    return true;
                }
                return false;
            });
            return item;
        }
        #endregion
        #region Desk Event Handle

        // 绑定事件
        void AddEventListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_UserSitError_Event, HandlerUserSitErrorEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
        }
        void RemoveEventListener()
        {
            // Unsubscribing is skipped when the EventCenter instance is gone.
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_UserSitError_Event, HandlerUserSitErrorEvent);
            }
        }
        void HandlerUserSitEvent(IEvent evt)
        {
            HNRoomUserSitEvent e = evt as HNRoomUserSitEvent;
            int uid = e.UserID;
            // Sit events for users the user module does not know are ignored.
            IUserInfo userInfo = HNSingleton<UserInfoModule>.Instance.FindUser(uid);
            if (userInfo != null)
            {
                Action_UserSit(userInfo);
            }
        }
        void HandlerUserSitErrorEvent(IEvent evt)
        {
            HNRoomUserSitErrorEvent e = evt as HNRoomUserSitErrorEvent;
            string tip = e.Tip;
            // Empty tips are not shown.
            if (!string.IsNullOrEmpty(tip))
            {
                TextTip.Instance.ShowTip(tip);
            }
        }
        void HandlerUserUpEvent(IEvent evt)
        {
            HNRoomUserUpEvent e = evt as HNRoomUserUpEvent;
            int uid = e.UserID;
            int deskNo = e.DeskNo;
            int logicSeat = e.LogicSeat;
            int deskPeopleCount = GetDeskPeopleCount();
            // With a people count of 180 the logic seat names the desk and station 0 is cleared,
            // matching the station 0 used by UIDeskItem.Action_UserSit.
            if (deskPeopleCount == 180)
            {
                deskNo = logicSeat;
                logicSeat = 0;
            }
            Action_UserLeave(uid, deskNo, logicSeat);
        }

        void HandlerRoomDisconnectEvent(IEvent evt)
        {
            HNHallConnectEvent e = evt as HNHallConnectEvent;
            // Only room-socket events matter; a lost connection while this object is active offers
            // to reconnect, and declining returns to the game list.
            if (e.Type != HNSocketType.Room)
            {
                return;
            }
            bool isConnect = e.ConnectState;
            if (!isConnect && this.gameObject.activeSelf)
            {
                //断线弹出提示
                UIShowBox.Instance.ShowBoxMsg("房间服务器断线，是否重连？", delegate () {
                    RoomSocket.Instance.ConnectSever();
                }, delegate () {
                    HallUIControl.Instance.ShowGameList();
                });
            }

        }

        #endregion

        /// <summary>
        /// 左右滑动桌子   
        /// </summary>
        void Update()
        {
            //当右侧面板显示时，停止滑动功能
            if (HallUIControl.Instance.OnPropWindow)
            {
                return;
            }
            // Only the first touch is read; a horizontal move over 1 unit in a frame pages, a
            // finger moving right showing the previous page, and repeated moves during a slide are
            // ignored through _isPlaying.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)//滑动
                {
                    Vector3 deltaPos = Input.GetTouch(0).deltaPosition;
                    if (deltaPos.x > 1.0f)
                    {
                        OnBtnLeft();
                    }
                    else if (deltaPos.x < -1.0f)
                    {
                        OnBtnRight();
                    }
                }
            }
        }

        IEnumerator WaitForStartGame(float time)
        {
            // Before waiting, background downloads stop, the game adapter is pointed at the room
            // socket and the game's loading-icon bundle starts loading.
            AssetAutoDown.Instance.StopAutoDown();
            HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
            IRoomInfo room = HallUIControl.Instance.CurrunRoom;
            int NameId = (int)room.NameID;
            string LoadBundle = AssetBundleStr.GetGameLoadingIconBundle(NameId);
            HNSingleton<ResourceCacheManager>.Instance.LoadAsset(LoadBundle, null);
            // The wait keeps the tip visible before it is hidden and the scene loads.
            yield return new WaitForSeconds(time);
            TextTip.Instance.StartHide();
            StartGame();
        }
        void StartGame()
        {
            //进入游戏             
            IRoomInfo room = HallUIControl.Instance.CurrunRoom;
            uint iNameId = room.NameID;
            // The scene is named by the room's NameID in decimal, e.g. NameID 12 loads scene "12".
            string levelname = iNameId.ToString();
            string log = string.Format("加载游戏场景,NameId:{0},levelname:{1}", iNameId, levelname);
            HNLogger.Log(log, "UIDesk", "StartGame");
            TransitionalSence.LoadLevel(levelname, true);
        }
    }
}
