/*
 * Drives one game icon in the hall's game carousel. It greys the icon or highlights it depending
 * on install and update state. A click on a side icon moves it to the middle. A click on the
 * middle icon either opens room entry, asks to download or update the game, or shows a tip.
 * Downloads go through multiDown, with a coroutine that drives a progress slider, and LoadingOver
 * resets the shared UIGameManager flags. Entering a room looks up the room info and, if it is
 * absent, requests the room list and waits up to five seconds for the answering event. The UIGame
 * manager moves and scales each icon through StartMove.
 */
using EventHandleModel;
using HallEvent;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 游戏项
    /// </summary>
    public class UIGameItem : MonoBehaviour
    {
        /// <summary>
        /// GameStruct.NameID supplies the id for install checks and room lookups in OnBtnClick and
        /// EnterRoom, while nameId is used in ShowInfo and for some bundle names.
        /// </summary>
        public GameInfo GameInfo;

        /// <summary>
        /// Compared with UIGameManager.MiddleIndex to decide whether this icon is the centred one.
        /// </summary>
        [HideInInspector]
        public int Index;
        [HideInInspector]
        public int nameId;


        //UI 移动相关
        float MovePosSpeed;
        float MoveScaleSpeed;
        /// <summary>
        /// Target, per-second speeds and remaining time for the current MoveMuch run.
        /// </summary>
        MoveGameInfo TargetMoveInfo;
        Transform MyTranform;
        float MoveLeftTime;
        [HideInInspector]
        public UIGame UIGameManager;

        Slider DownloadProcess;
        Text processText;
        //是否正在进入
        bool IsEntering = false;
        //是否正在移动
        public bool isMoving = false;


        //是否是高亮状态
        bool IsHover;
        /// <summary>
        /// Keeps the icon grey during a confirmed update even though the game is installed;
        /// LoadingOver clears it.
        /// </summary>
        bool isForcedUpdating = false;

        //是否已经找到儿子了
        bool alreayfindchild = false;

        Transform Tween;

        //包含游戏ICON名字
        [SerializeField]
        Transform GameIcon;

        //每个图标自己的材质实例
        List<Material> iconMaterials = new List<Material>();


        AssetsManager.AssetMultiDown multiDown;
        AssetsManager.AssetMultiLoading multiLoading;
        void Start()
        {
            //在图片上增加个点击响应
            EventTriggerListener item = EventTriggerListener.Get(gameObject);
            item.onClick = OnClick;
            multiDown = new AssetsManager.AssetMultiDown();
            multiLoading = new AssetsManager.AssetMultiLoading();
        }

        public void OnEnable()
        {
            FindChild();
            // ShowInfo runs on a 0.01-second Invoke instead of being called directly here.
            Invoke("ShowInfo", 0.01f);
            AddListen();
        }

        public void OnDisable()
        {
            isMoving = false;
            RemoveListen();
        }
        public void OnDestroy()
        {
            if (multiDown != null)
            {
                multiDown.DestroySelf();
                multiDown = null;
            }
            if (multiLoading != null)
            {
                multiLoading.DestroySelf();
                multiLoading = null;
            }
            foreach (Material mat in iconMaterials)
            {
                Destroy(mat);
            }
            iconMaterials.Clear();
        }
        public void FindChild()
        {
            if (alreayfindchild)
                return;

            MyTranform = transform;

            Tween = transform.FindChild("Tween");

            GameIcon = transform.FindChild("GameIcon");

            foreach (Transform pic in GameIcon)
            {
                Image image = pic.GetComponent<Image>();
                // Every child of GameIcon must carry an Image; the copy is kept in iconMaterials
                // so it can be freed later.
                image.material = new Material(image.material);
                iconMaterials.Add(image.material);
            }

            // The slider prefab comes from the resource cache and is cloned under this icon,
            // hidden until a download starts.
            GameObject goSlider = Tools.HNSingleton<ResourceCacheManager>.Instance.GetGameObject("downSlider", "hall/gameiconbase");
            GameObject slider = GameObject.Instantiate(goSlider);
            slider.transform.SetParent(this.transform);
            slider.transform.localPosition = Vector3.zero;
            slider.transform.localScale = Vector3.one;

            DownloadProcess = slider.GetComponent<Slider>();
            processText = slider.transform.FindChild("Handle Slide Area/Handle/process").GetComponent<UnityEngine.UI.Text>();

            DownloadProcess.gameObject.SetActive(false);

            alreayfindchild = true;

            // Tween is the centred-icon highlight; OnItemHover shows it only for an installed
            // middle game.
            Tween.gameObject.SetActive(false);

        }

        public void ShowInfo()
        {
            // The icon is greyed when the game is not installed or a forced update is running;
            // otherwise it is coloured, and the middle icon also gets its highlight.
            if (Tools.HNSingleton<ClientPlat.GameListAdapter>.Instance.IsInstalledGame(nameId) == false || isForcedUpdating)
            {
                this.SetGay();
            }
            else
            {
                DownloadProcess.gameObject.SetActive(false);
                this.SetHighLight();

                if (Index == UIGameManager.MiddleIndex)
                {
                    OnItemHover(true);
                }
            }
        }
        /// <summary>
        /// Buttons  的高亮
        /// </summary>
        void SetHighLight()
        {
            foreach (Transform pic in GameIcon)
            {
                Image image = pic.GetComponent<Image>();
                // This writes _IsGrey on this icon's own material instance, created in FindChild.
                image.material.SetFloat("_IsGrey", 0);
            }
        }

        void SetGay()
        {
            foreach (Transform pic in GameIcon)
            {
                Image image = pic.GetComponent<Image>();
                // Sets the grey flag to 1, the inverse of SetHighLight.
                image.material.SetFloat("_IsGrey", 1);
            }
        }
        public void OnItemHover(bool isMiddle)
        {
            if (isMiddle)
            {
                // An uninstalled game gets no highlight even in the middle slot.
                if (Tools.HNSingleton<ClientPlat.GameListAdapter>.Instance.IsInstalledGame(nameId) == false)
                {
                    Tween.gameObject.SetActive(false);
                    return;// 没有安装，进入游戏暂时无法加载
                }
                Tween.gameObject.SetActive(true);
            }
            else
            {
                Tween.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Only the middle icon acts on a click, and only while the carousel is not moving.
        /// Example: installed, update available and no other download running gives a grey icon
        /// plus a confirm box; OK runs StartLoadWondGame, and Cancel clears IsEntering and allows
        /// moving again.
        /// </summary>
        public void OnBtnClick()
        {
            if (Index == UIGameManager.MiddleIndex)
            {
                // 正在移动中不可以进入
                if (UIGameManager.IsMoving == true)
                    return;
                if (IsEntering == false)
                {
                    int nameID = (int)GameInfo.GameStruct.NameID;
                    ShareData.INameInfo gameinfo = GameInfo.GameStruct;
                    //已经安装了
                    UIGameManager.SetGameShowIndex(GameInfo.SortIndex);
                    if (Tools.HNSingleton<ClientPlat.GameListAdapter>.Instance.IsInstalledGame(nameID))
                    {
                        if (Tools.HNSingleton<ClientPlat.GameListAdapter>.Instance.isUpdateGameAvailable((int)nameID))
                        {
                            // isDowning lives on the shared manager, so while any icon downloads,
                            // the others only show a wait tip.
                            if (UIGameManager.isDowning == false)
                            {
                                isForcedUpdating = true;
                                this.SetGay();
                                StringBuilder builder = new StringBuilder();
                                // Without Wi-Fi the prompt gets a mobile-network prefix.
                                if (!AssetsManager.AssetDown.isWifi())
                                {
                                    builder.Append("当前是移动网络,@");
                                }
                                builder.Append("有版本要更新，确定要更新到最新版本吗？");

                                UIShowBox.Instance.ShowBoxMsg(builder.ToString(), StartLoadWondGame, () =>
                                {
                                    IsEntering = false;
                                    UIGameManager.CanMove = true;
                                }, false);
                                // Carousel moves stay blocked while the confirm box is open; both
                                // OK (through LoadingOver) and Cancel unblock them.
                                UIGameManager.CanMove = false;
                                // isForcedUpdating is already set, so this refresh keeps the icon
                                // grey.
                                ShowInfo();
                            }
                            else
                            {
                                TextTip.Instance.ShowTip("正在为您拼命下载游戏。请稍后。。。", 5f);
                            }

                        }
                        else
                        {
                            IsEntering = false;
                            HallUIControl.Instance.PropWindow.ShowEnterRoomWindow(this);
                        }
                    }
                    else
                    {
                        //判断该游戏是否已经全部下载完毕
                        if (Tools.HNSingleton<AssetsManager.GameManager>.Instance.IsFinishedGame(nameID))
                        {
                            if (UIGameManager.isDowning == false)
                            {
                                StringBuilder builder = new StringBuilder();
                                this.SetGay();
                                if (!AssetsManager.AssetDown.isWifi())
                                {
                                    builder.Append("当前是移动网络,@");
                                }
                                builder.Append(string.Format("确定要下载{0}游戏吗?", gameinfo.GameName));
                                UIShowBox.Instance.ShowBoxMsg(builder.ToString(), StartLoadWondGame, () =>
                                {
                                    IsEntering = false;
                                    UIGameManager.CanMove = true;
                                }, false);
                                UIGameManager.CanMove = false;
                            }
                            else
                            {
                                TextTip.Instance.ShowTip("正在为您拼命下载游戏。请稍后。。。", 5f);
                            }

                        }
                        else
                        {
                            //没有下载完该游戏
                            string content = "敬请期待......";
                            TextTip.Instance.ShowTip(content, 5f);
                            IsEntering = false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("IsEntering=true");
                }
            }
            else
            {
                // A side icon first moves to the middle; a second click is needed to act on it.
                UIGameManager.MoveToMiddle(this);
                OnItemHover(true);
            }
        }

        public void StartEnterGameRoom()
        {
            ShareData.INameInfo info = GameInfo.GameStruct;
            StartEnterGameRoom(info);
        }

        void StartEnterGameRoom(ShareData.INameInfo info)
        {
            // If room info is cached, entry is immediate; otherwise the room list is requested and
            // EnterRoom runs from the completion event.
            ShareData.IRoomInfo roomInfo = Tools.HNSingleton<ShareData.RoomInfoModule>.Instance.FindNomalRoomByNameID(info.NameID);
            if (roomInfo == null)
            {
                Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Hall_RequestRoomListFinished_Event, HallRequestRoomListOverEvent, false);
                ClientPlat.PlatFormSocket.Instance.RequestRoomListInfo(info.KindID, info.NameID);
                TextTip.Instance.ShowTip("正在请求房间信息。请稍后。。。");
                HNLogger.Log("进入房间:" + info.NameID);
                StartCoroutine(EnterGameRoom());
            }
            else
            {
                IsEntering = true;
                EnterRoom();
            }
        }
        bool RequestRoomListInfoOver = false;
        IEnumerator EnterGameRoom()
        {
            IsEntering = true;
            float timeout = 0f;
            // Time accumulates from Time.deltaTime once per frame, so the wait ends when the event
            // flag is set or about five seconds pass.
            while (!RequestRoomListInfoOver && timeout < 5)
            {
                yield return new WaitForEndOfFrame();
                timeout += Time.deltaTime;
            }
            if (RequestRoomListInfoOver == false)
            {
                IsEntering = false;
                TextTip.Instance.ShowTip("连接服务器失败！", false, true, 3);
            }
        }
        void EnterRoom()
        {
            TextTip.Instance.StartHide();

            uint nameid = GameInfo.GameStruct.NameID;
            // The lookup is repeated because this can be reached from the room-list event after
            // the first lookup failed.
            ShareData.IRoomInfo roomInfo = Tools.HNSingleton<ShareData.RoomInfoModule>.Instance.FindNomalRoomByNameID(nameid);
            if (roomInfo == null)
            {
                Debug.LogError("没有找到房间信息:" + nameId);
                IsEntering = false;
                return;
            }

            HallUIControl.Instance.CurrunRoom = roomInfo;
            ShowRoomList();
            IsEntering = false;
            // Unregisters the room-list listener added by StartEnterGameRoom; the return above
            // skips this.
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Hall_RequestRoomListFinished_Event, HallRequestRoomListOverEvent);
        }
        void ShowRoomList()
        {
            string roomAsset = AssetBundleStr.GetRoomBundle(nameId);
            List<string> roomAssetList = new List<string>();
            roomAssetList.Add(roomAsset);

            multiLoading.Init();
            // On success HallUIControl.Instance.ShowRoomList receives the loaded room bundle; on
            // failure LoadRoomAssetError resets the icon.
            multiLoading.LoadAsset(roomAssetList, HallUIControl.Instance.ShowRoomList, null, LoadRoomAssetError);
        }

        void LoadRoomAssetError(string roomAsset)
        {
            ShowInfo();
            IsEntering = false;
            TextTip.Instance.ShowTip(string.Format("加载资源{0}出现异常，点击游戏继续下载!", roomAsset), false, true, 3);
        }
        // 开始下载资源
        void StartLoadWondGame()
        {
            int nameID = (int)GameInfo.GameStruct.NameID;
            List<string> allAsset = new List<string>();

            List<string> bundlelist = AssetBundleStr.GetGameResourceBundles(nameID);
            string loadingIcon = AssetBundleStr.GetGameLoadingIconBundle(nameId);
            string roomAsset = AssetBundleStr.GetRoomBundle(nameID);
            string desktopAsset = AssetBundleStr.GetDeskBundle(nameID);

            // Bundles are queued as loading icon, room, desk, then the game's resource bundles.
            allAsset.Add(loadingIcon);
            // 先下载OK
            allAsset.Add(roomAsset);
            allAsset.Add(desktopAsset);

            allAsset.AddRange(bundlelist);
            //开始多任务下载
            multiDown.BeginMultiDown(allAsset, LoadingOver);

            // These shared flags block other icons' downloads and carousel moves until LoadingOver
            // clears them.
            UIGameManager.isDowning = true;
            UIGameManager.CanMove = false;
            // Registers HallAssetLoadedEvent so a failed bundle in this task can abort the
            // progress display.
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Hall_SeverAssetDownComplete_Event, HallAssetLoadedEvent, false);
            StartCoroutine(CheckLoadingProcess());
        }

        IEnumerator CheckLoadingProcess()
        {
            if (GameInfo != null)
            {
                uint NameID = GameInfo.GameStruct.NameID;

                DownloadProcess.gameObject.SetActive(true);

                while (!multiDown.CheckDownIsOver())
                {
                    float progress = multiDown.GetDownProcess();
                    DownloadProcess.value = progress;
                    // Example: progress 0.437 becomes (int)43.7 = 43 and shows "43%".
                    processText.text = ((int)(progress * 100) + "%").ToString();
                    yield return new WaitForEndOfFrame();
                }
                LoadingOver();
            }
        }
        //下载结束
        void LoadingOver()
        {
            isForcedUpdating = false;
            IsEntering = false;
            UIGameManager.isDowning = false;
            UIGameManager.CanMove = true;

            DownloadProcess.gameObject.SetActive(false);
            ShowInfo();
            //图标资源
            Tools.HNSingleton<ResourceCacheManager>.Instance.UnLoadGameResource(nameId);
        }
        void HallAssetLoadedEvent(IEvent evt)
        {
            HNDownAssetComplete downEvt = evt as HNDownAssetComplete;
            uint NameID = GameInfo.GameStruct.NameID;
            // Only bundles belonging to this icon's current task are handled; other icons'
            // downloads are ignored.
            if (multiDown == null) return;
            if (multiDown.InTask(downEvt.AssetBundleName))
            {
                //结束计算下载进度
                if (downEvt.isSuccess == false)
                {
                    //停止所有的协程。
                    StopAllCoroutines();

                    LoadingOver();
                    // An error box is shown only if no box is already open.
                    if (UIShowBox.Instance.isShowing == false)
                    {
                        UIShowBox.Instance.ShowBoxMsg(downEvt.ErrorTip, null, null, true);
                    }
                }
            }
        }
        void HallRequestRoomListOverEvent(IEvent evt)
        {
            EnterRoom();
            // The flag is set after EnterRoom, and the EnterGameRoom wait loop sees it on its next
            // frame and ends.
            RequestRoomListInfoOver = true;
        }
        //开始移动
        public IEnumerator MoveMuch(MoveGameInfo targetMoveInfo, float moveTime)
        {
            isMoving = true;
            TargetMoveInfo = targetMoveInfo;
            MoveLeftTime = moveTime;

            // Speeds are chosen so position and scale both arrive in moveTime: a 200-unit gap over
            // 0.5 s gives 400 units per second, and each frame moves by speed times deltaTime.
            MovePosSpeed = (TargetMoveInfo.Position - MyTranform.localPosition).magnitude / moveTime;
            MoveScaleSpeed = (TargetMoveInfo.Scale - MyTranform.localScale).magnitude / moveTime;

            // With moveTime zero or less the loop never runs, and the icon keeps its current
            // position and scale.
            while (TargetMoveInfo != null && MoveLeftTime > 0)
            {
                MoveLeftTime -= Time.deltaTime;
                MyTranform.localPosition = Vector3.MoveTowards(MyTranform.localPosition, TargetMoveInfo.Position, MovePosSpeed * Time.deltaTime);
                MyTranform.localScale = Vector3.MoveTowards(MyTranform.localScale, TargetMoveInfo.Scale, MoveScaleSpeed * Time.deltaTime);
                if (MoveLeftTime <= 0)
                {
                    // Snaps to the exact target so frame-time rounding leaves no gap, then updates
                    // the highlight for the new slot.
                    MyTranform.localPosition = TargetMoveInfo.Position;
                    MyTranform.localScale = TargetMoveInfo.Scale;
                    if (Index == UIGameManager.MiddleIndex)
                        OnItemHover(true);
                    else
                        OnItemHover(false);
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            isMoving = false;
        }

        public void StartMove(MoveGameInfo targetMoveInfo, float moveTime)
        {
            StartCoroutine(MoveMuch(targetMoveInfo, moveTime));
        }
        void OnClick(GameObject go)
        {
            Tools.HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            OnBtnClick();
        }
        void AddListen()
        {
            // Any game-item bundle finishing refreshes this icon's colour through
            // HandlerAssetDownEvent.
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Hall_SeverAssetDownComplete_Event, HandlerAssetDownEvent, false);
        }

        void RemoveListen()
        {
            // Removal is skipped when EventCenter.Instance is null.
            if (Tools.HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Hall_SeverAssetDownComplete_Event, HandlerAssetDownEvent);
            }
        }

        void HandlerAssetDownEvent(IEvent evt)
        {
            HNDownAssetComplete downevt = evt as HNDownAssetComplete;
            if (downevt != null)
            {
                string assetBundleName = downevt.AssetBundleName;
                AssetsManager.AssetType type = AssetBundleStr.GetAssetType(assetBundleName);
                // Only bundles whose type is GameItem trigger the refresh, and no check is made on
                // which game they belong to.
                if (type == AssetsManager.AssetType.GameItem)
                {
                    ShowInfo();
                }
            }
        }
    }
}
