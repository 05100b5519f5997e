/*
 * Shows the available games as a horizontal carousel of at most five items placed on fixed anchor
 * slots. Awake reads those slots into Src_MoveInfos and builds GameInfoList from the games that
 * are available and have a cached icon bundle. OnEnable calls ShowInfo, which chooses a window of
 * games around the index saved in PlayerPrefs, creates one item per used slot and centres the
 * saved game. Buttons and mouse swipes shift the items, destroying those pushed off one end and
 * creating wrapped-around games at the other. ResetDepth then puts the middle item on top, and
 * OnDisable destroys all the items.
 */
using UnityEngine;
using ShareData;
using ClientPlat;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Tools;

namespace HallUI
{
    /// <summary>
    /// Pairs a game's name info with SortIndex, its position in the filtered GameInfoList. Carousel
    /// items use SortIndex to work out which neighbouring game to create next.
    /// </summary>
    public class GameInfo
    {
        public int SortIndex;
        public INameInfo GameStruct;
    }

    /// <summary>
    /// Target position, scale and depth for one anchor slot. Clone is a shallow copy, but every
    /// field is a value type, so a clone shares nothing with its source.
    /// </summary>
    public class MoveGameInfo : ICloneable
    {
        public Vector3 Position; //位置
        public Vector3 Scale; //缩放大小
        public int Depth;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }


    public class UIGame : MonoBehaviour
    { 
        public List<GameInfo> GameInfoList = new List<GameInfo>();

        [System.NonSerialized]
        public float FastMoveTime = 0.1F;
        [System.NonSerialized]
        public float SlowMoveTime = 0.25F;
        private float MoveInternal = 2;

        Transform Parent_GameItem;//子物体的父物体
        Button UIBtn_Left;        //向左滑动的按钮
        Button UIBtn_Right;       //向右滑动的按钮

        /// <summary>
        /// Src_MoveInfos has one entry per anchor, in pos_ number order. New_MoveInfos holds the
        /// clones actually used for the current game count and is indexed the same way as
        /// UIGameItem_GameList.
        /// </summary>
        public MoveGameInfo[] Src_MoveInfos;  //共五个位置
        public MoveGameInfo[] New_MoveInfos;
        public UIGameItem[] UIGameItem_GameList;

        /// <summary>
        /// Index of the centred item within New_MoveInfos and UIGameItem_GameList; it is not a slot
        /// number in Src_MoveInfos.
        /// </summary>
        [System.NonSerialized]
        public int MiddleIndex;
        /// <summary>
        /// 是否可以滑动
        /// </summary>
        public bool CanMove = true;
         /// <summary>
         /// SortIndex of the game to centre. ShowInfo reloads it from PlayerPrefs, so only values
         /// stored through SetGameShowIndex survive a re-show.
         /// </summary>
         [System.NonSerialized]
        public int gameShowIndex=0;
        /// <summary>
        /// Anchor objects, filled by FindChild from the children named pos_0, pos_1 and so on.
        /// </summary>
        private GameObject[] Objs_OldPos = new GameObject[5];
        private float MoveTimeLeft;
        private float MoveTimeHalfLeft;
        public bool isDowning = false;//正在手动移动
        private Vector3 MouseClick;
        public bool IsOnClick = false;

        #region 初始化和基本方法
        void Awake()
        {
            FindChild();
            //填充显示数据
            LoadGameInfoList();
            ///计算五个位置
            Src_MoveInfos = new MoveGameInfo[Objs_OldPos.Length];

            for (int i = 0; i < Objs_OldPos.Length; i++)
            {
                MoveGameInfo info = new MoveGameInfo();
                info.Position = Objs_OldPos[i].transform.localPosition;
                info.Scale = Objs_OldPos[i].transform.localScale;
                // Depth is parsed from the text after the last underscore in the anchor's name, so
                // "pos_3" gives 3. TryParse leaves 0 when the suffix is not a number, and any
                // exception is swallowed, so the slot is still added.
                try
                {
                    string objName = Objs_OldPos[i].gameObject.name;
                    string depthStr = string.Empty;
                    depthStr = objName.Substring(objName.LastIndexOf("_") + 1);
                    int.TryParse(depthStr,out info.Depth);

                }
                catch
                {
                }
              
                Src_MoveInfos[i] = info;

            }
            // The left button and the right button are wired to the opposite-named moves; see
            // OnBtnMoveLeft.
            UIBtn_Left.onClick.AddListener(OnBtnMoveLeft);                 //注册按钮响应事件
            UIBtn_Right.onClick.AddListener(OnBtnMoveRight);
        }

        private void FindChild()
        {
            Parent_GameItem = transform.FindChild("GameItem");
            UIBtn_Left = transform.FindChild("Left/LeftMoveButton").GetComponent<Button>();
            UIBtn_Right = transform.FindChild("Right/RightMoveButton").GetComponent<Button>();

            Transform Poss = transform.FindChild("ItemPositions");
            int count = Poss.childCount;
            // Anchors are found by the name "pos_" + i rather than by child position, so the slot
            // order follows the numbers in their names.
            for (int i = 0; i < count; i++)
            {
                string name = "pos_" + i;
                Transform posTrans = Poss.FindChild(name);
                Objs_OldPos[i] = posTrans.gameObject;
            }
        }

        public void OnEnable()
        {
            ShowInfo();
        }


        public void SetGameShowIndex(int index)
        {
            gameShowIndex = index;
            // ShowInfo reads this same key back.
            PlayerPrefs.SetInt("gameShowIndex", index);
        }
        /// <summary>
        /// 加载游戏列表到结构体中
        /// </summary>
        private void LoadGameInfoList()
        {
            // SortIndex is counted only for games that pass both checks, so the indices run 0..n-1
            // over the filtered list with no gaps where games were skipped.
            int sortIndex = 0;
            GameInfoList.Clear();
            for (int i = 0; i < HNSingleton<GameInfoModule>.Instance.GameNameCount; i++)
            {
                INameInfo gameinfo = HNSingleton<GameInfoModule>.Instance.GetGameNameByPostion(i);
                int nameid = (int)gameinfo.NameID;

                string name = AssetBundleStr.GetGameIconBundle(nameid);
                if (HNSingleton<AssetsManager.GameManager>.Instance.Avaiable(nameid))
                {
                    if (AssetsManager.AssetManager.Instance.AssetIsCached(name))
                    {
                        GameInfo info = new GameInfo();
                        info.SortIndex = sortIndex++;
                        info.GameStruct = gameinfo;
                        GameInfoList.Add(info);
                    }
 
                }
            }
        }

        public void ShowInfo()
        {

            string showStr= string.Format("Game Info List Count :{0}",GameInfoList.Count);
            HNLogger.Log(showStr, "UIGame", "ShowInfo");


            // At most five items are shown; with fewer games, only the central slots are used.
            int count = Math.Min(GameInfoList.Count, 5);
            
            // GetInt returns 0 when the key has never been saved.
            gameShowIndex = PlayerPrefs.GetInt("gameShowIndex");

            int startIndex = 0;
            //计算开始的索引
            if (count == 1)
            {
                startIndex = 2;
                MiddleIndex = 0;

            }
            else if (count >= 2 && count <= 4)
            {
                startIndex = 1;
                MiddleIndex = 1;
            }
            else if (count == 5)
            {
                startIndex = 0;
                MiddleIndex = 2;
            }

            //计算桌子的终点，和起点
            int endGameShowIndex = Math.Min(GameInfoList.Count - 1, gameShowIndex + (count - 1));

           
            int startGameShowIndex = gameShowIndex;
            //计算开始的桌子列表
            if (endGameShowIndex - gameShowIndex < count - 1)
            {
                // If the window would run past the end of the list, it is slid back. For example,
                // with 7 games, a saved index of 5 and count 5, end = min(6, 9) = 6, and start =
                // max(0, 5 - (4 - 1)) = 2, so games 2–6 are shown.
                startGameShowIndex = Math.Max(0, gameShowIndex - (count - 1 - (endGameShowIndex - gameShowIndex)));
            }
            New_MoveInfos = new MoveGameInfo[count];
            for (int i = 0; i < count; i++)
            {
                // Cloning gives New_MoveInfos its own copies of the slots it uses.
                New_MoveInfos[i] = (MoveGameInfo)Src_MoveInfos[startIndex].Clone();
                startIndex++;
            }
            //重新创建要移动的桌子列表
            UIGameItem_GameList = new UIGameItem[New_MoveInfos.Length];

            int sortIndex = 0;
            // Games in the window are created at array positions 0..count-1, matching the
            // New_MoveInfos indices.
            for (int i = startGameShowIndex; i <= endGameShowIndex; i++)
            {
                GameInfo DGL_Info = GameInfoList[i];
                UIGameItem item = CreateGameItem(DGL_Info, sortIndex);
                sortIndex++;
                if (item == null || item.gameObject == null)
                {
                    Debug.LogError("Creat UIGameItem fail ,cant Reset Depth:" + DGL_Info.GameStruct.GameName);
                }
            }

            // The item that shows the saved game is slid into the middle. In the 2–6 window above,
            // game 5 sits at index 3, so with MiddleIndex 2 everything moves left by one.
            foreach (UIGameItem item in UIGameItem_GameList)
            {
                if (item.GameInfo.SortIndex == gameShowIndex)
                {
                    MoveToMiddle(item);
                }
            }

            ResetDepth();
        }

        public MoveGameInfo GetMiddleMoveInfo()
        {
            return Src_MoveInfos[MiddleIndex];
        }

        private UIGameItem CreateGameItem(GameInfo gameInfo, int index)
        {
            // Builds the prefab name "GameItem" + NameID from that game's icon bundle and places
            // the item at the New_MoveInfos slot with the given index. Any exception is logged and
            // null is returned.
            try
            {
                MoveGameInfo moveInfo = New_MoveInfos[index];
                uint nameID = gameInfo.GameStruct.NameID;
                string itemPrefebName = "GameItem" + nameID.ToString();
                GameObject itemPrefebObj = ResourceCacheManager.Instance.GetGameObject(itemPrefebName, AssetBundleStr.GetGameIconBundle((int)nameID));
                if (itemPrefebObj == null)
                {
                    Debug.LogError("no find GameItem :" + itemPrefebName);
                    return null;
                }
                GameObject itemObj = UnityEngine.Object.Instantiate(itemPrefebObj) as GameObject;
                itemObj.transform.SetParent(Parent_GameItem);
                itemObj.transform.localPosition = moveInfo.Position;
                itemObj.transform.localScale = moveInfo.Scale;
                UtilsTool.SetLayer(itemObj.transform, LayerMask.NameToLayer("HallGameList"));
                // The object name carries the game's SortIndex, not its slot index.
                itemObj.name = "item" + gameInfo.SortIndex;

                UIGameItem item = itemObj.GetComponent<UIGameItem>();
                if (item == null)
                {
                    item = itemObj.AddComponent<UIGameItem>();
                }
                item.GameInfo = gameInfo;
                item.nameId = (int)gameInfo.GameStruct.NameID;
                item.Index = index;
                item.UIGameManager = this;
                // The new item overwrites the list entry at index. The shift methods depend on
                // this overwrite after they move the old reference elsewhere.
                UIGameItem_GameList[index] = item;
                // The item created in the middle slot starts in its hover state.
                if(index == MiddleIndex)
                item.OnItemHover(true);
                return item;
            }
            catch (Exception exp)
            {
                HNLogger.ErrorInfo(exp.Message + "/n/n/n" + exp.StackTrace);
            }

            return null;


        }
        #endregion

        #region 重置深度
        /// <summary>
        /// 重置深度
        /// </summary>
        private void ResetDepth()
        {
            if (UIGameItem_GameList.Length == 0)
            {
                return;
            }
            // Sibling order sets draw order under a Canvas, with later siblings drawn over earlier
            // ones. The last item is sent to the back, then the first item is sent behind it, and
            // finally the middle item is raised to the front.
            UIGameItem FirstElement = UIGameItem_GameList[UIGameItem_GameList.Length - 1];

            FirstElement.transform.SetAsFirstSibling();
           

            UIGameItem LastElement = UIGameItem_GameList[0];
            LastElement.transform.SetAsFirstSibling();

            UIGameItem MiddleItem = UIGameItem_GameList[MiddleIndex];
             MiddleItem.transform.SetAsLastSibling();
        }
        #endregion

        #region 按键或者自动移动到其他位置
        /// <summary>
        /// The left button calls MoveRight, so earlier games enter from the left; the right button
        /// does the reverse. The select sound plays only when IsCanMove allows the move.
        /// </summary>
        private void OnBtnMoveLeft()
        {
            try
            {
                if (!this.IsCanMove)
                {
                    return;
                }

                HNSingleton<HNAudioResource>.Instance.PlayUISelect();

                MoveRight();
                ResetDepth();
            }
            catch (Exception exp)
            {
                HNLogger.ErrorInfo(exp.Message + "/n/n/n" + exp.StackTrace);
            }

        }

        private void OnBtnMoveRight()
        {
            try
            {
                if (!this.IsCanMove)
                {
                    return;
                }

                HNSingleton<HNAudioResource>.Instance.PlayUISelect();


                MoveLeft();
                ResetDepth();
            }
            catch (Exception exp)
            {
                HNLogger.ErrorInfo(exp.Message + "/n/n/n" + exp.StackTrace);
            }
        }

        //左右移动的判断
        private bool IsCanMove
        {
            get
            {
                if (!this.CanMove)
                {
                    return false;
                }

                if (this.IsMoving)
                {
                    return false;
                }
                if (GameInfoList.Count < 2)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This checks only CanMove, not IsMoving or the game count; the button handlers add those
        /// checks through IsCanMove.
        /// </summary>
        public void MoveLeft()
        {
            if (!this.CanMove)
            {
                return;
            }
            MoveLeftAndChangeGameItem();
        }

        public void MoveRight()
        {
            if (!this.CanMove)
            {
                return;
            }
            MoveRightAndChangeGameItem();
        }

        /// <summary>
        /// 点击图标当前行当中
        /// </summary>
        public void MoveToMiddle(UIGameItem item)
        {
            if (!this.CanMove)
            {
                return;
            }

            // The shift equals the item's distance from the middle. An item left of centre moves
            // everything right, and an item right of centre (or the centre itself, with a shift of
            // 0) moves everything left.
            int index = item.Index;
            int deta = Math.Abs(index - MiddleIndex);
            if (index < MiddleIndex)
            {
                MoveRightAndChangeGameItem(deta);
            }
            else
            {
                MoveLeftAndChangeGameItem(deta);
            }
            ResetDepth();
        }

        /// <summary>
        /// Each item at i moves to i - deta and animates to that slot. The items it displaces at
        /// indices below deta are destroyed. deleteCount ends at Length - deta, the first index
        /// still holding an old reference to be replaced.
        /// </summary>
        private void MoveLeftAndChangeGameItem(int deta = 1)
        {
            int deleteCount = 0;
            for (int i = deta; i < UIGameItem_GameList.Length; i++)
            {

               
                UIGameItem item = UIGameItem_GameList[i];
                item.Index = i - deta;
                UIGameItem changeItem = UIGameItem_GameList[i - deta];
                UIGameItem_GameList[i - deta] = item;
                MoveGameInfo info = New_MoveInfos[i - deta];
                item.StartMove(info, SlowMoveTime);
                deleteCount++;
                // Indices below deta are never a source, so the item found there is one pushed off
                // the left end. Higher indices hold references that have already been moved.
                if (i - deta  < deta)
                {
                    UnityEngine.Object.DestroyObject(changeItem.gameObject);
                }
            }

            for (; deleteCount < New_MoveInfos.Length; deleteCount++)
            {

                GameInfo GameInfo = null;
                int sortIndex = 0;
              // The new game follows the old item that still sits at this index, wrapping around.
              // With 7 games and games 2–6 shown, the old game 6 plus 1 gives 7, and 7 % 7 gives
              // game 0.
              int temp = UIGameItem_GameList[deleteCount].GameInfo.SortIndex + deta;

             if (temp < GameInfoList.Count)
             {
                 sortIndex = temp;
             }
             else
             {
                 sortIndex = temp % GameInfoList.Count;
             }

             GameInfo = GameInfoList[sortIndex];

             
              UIGameItem item = CreateGameItem(GameInfo, deleteCount);
              // New items start off to the right at zero scale and grow into their slot.
              item.transform.localPosition = new Vector3(500, 200, 0);
              item.transform.localScale = Vector3.zero;
              MoveGameInfo info = New_MoveInfos[deleteCount];
              item.StartMove(info, SlowMoveTime);
            }
        }

        private void MoveRightAndChangeGameItem(int deta = 1)
        {
            // This mirrors the left shift. Items move from i to i + deta, working from the right
            // end so that no source is overwritten before it is read, and the items pushed past
            // the right end are destroyed. createCount ends at deta - 1.
            int createCount = UIGameItem_GameList.Length - 1;
            int endLoopIndex = UIGameItem_GameList.Length - 1 - deta;
            for (int i = endLoopIndex; i >= 0; i--)
            {
                UIGameItem item = UIGameItem_GameList[i];
                MoveGameInfo info = New_MoveInfos[i + deta];
                item.Index = i + deta;
                UIGameItem changeItem = UIGameItem_GameList[i + deta];
                UIGameItem_GameList[i + deta] = item;
                item.StartMove(info, SlowMoveTime);
                createCount--;
                if (i + deta > UIGameItem_GameList.Length - deta - 1)
                {
                    UnityEngine.Object.DestroyObject(changeItem.gameObject);
                }
            }
            for (; createCount >= 0; createCount--)
            {
                GameInfo GameInfo = null;
                int sortIndex = 0;
                // The old item still at this index gives the previous game, wrapping around. With
                // 7 games and games 0–4 shown, 0 - 1 = -1 and (-1 + 7) % 7 gives game 6.
                int temp = UIGameItem_GameList[createCount].GameInfo.SortIndex - deta;

                if (temp >= 0)
                {
                    sortIndex = temp;
                }
                else
                {
                    int count = GameInfoList.Count;
                    sortIndex = (temp + count) % count;
                }
                string log = string.Format("moveNum:{0},temp:{1},sortIndex:{2}", createCount,temp, sortIndex);
                HNLogger.Log(log);
                GameInfo = GameInfoList[sortIndex];


                UIGameItem item = CreateGameItem(GameInfo, createCount);
                // New items enter from the left at zero scale.
                item.transform.localPosition = new Vector3(-500, 200, 0);
                item.transform.localScale = Vector3.zero;
                MoveGameInfo info = New_MoveInfos[createCount];
                item.StartMove(info, SlowMoveTime);
            }
        }

        public bool IsMoving
        {
            get
            {
                // Null entries are skipped, so a failed creation does not block movement.
                for (int i = 0; i < UIGameItem_GameList.Length; i++)
                {
                    UIGameItem item = UIGameItem_GameList[i];
                    if (item != null && item.isMoving)
                    {
                        return true; ;
                    }
                }
                return false;
            }
        }
        #endregion
        void Update()
        {
            // All input is ignored while HallUIControl reports a prop window as open.
            if (HallUIControl.Instance.OnPropWindow)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                // The press position is stored in this transform's local space, so the drag length
                // is measured in the same units as the item slots.
                MouseClick = this.transform.InverseTransformPoint(Input.mousePosition);
                IsOnClick = true;
            }
            if (Input.GetMouseButtonUp(0))
            {
                float MouseEnd = (transform.InverseTransformPoint(Input.mousePosition).x - MouseClick.x);
                // Swipe distance is scaled by 0.002 and must exceed 0.5 after scaling, i.e. 250
                // local units, as in the room view.
                float ra = MouseEnd * 0.002f;
                // A release counts only if this component saw the press; OnDisable clears the flag
                // so a press made before hiding is not acted on later.
                if (IsOnClick)
                {
                    IsOnClick = false;
                    // A positive drag (to the right) goes to OnBtnMoveLeft, which shifts the items
                    // right, the same way the left button does.
                    if (ra > 0.5f)       //往左移动
                    {
                        OnBtnMoveLeft();
                    }
                    else if (ra < -0.5f)  //往右移动
                    {
                        OnBtnMoveRight();
                    }
                }
            }
        }
        /// <summary>
        /// 销毁游戏列表
        /// </summary>
        private void ClearUIGameItem()
        {
            // The items are destroyed only when the pool manager instance exists, but the list is
            // nulled either way, so the next ShowInfo builds a fresh array.
            if (HNBehaviourSingleton<HNGamePoolManager>.Instance != null
                && UIGameItem_GameList != null)
            {
                for (int i = 0; i < UIGameItem_GameList.Length; i++)
                {
                    UIGameItem item = UIGameItem_GameList[i];
                    if (item != null && item.transform != null)
                    {
                        UnityEngine.Object.DestroyObject(item.gameObject);
                    }

                }
            }
            UIGameItem_GameList = null;
        }

        public void OnDisable()
        {
            IsOnClick = false;
            ClearUIGameItem();
        }

        /// <summary>
        /// 重新刷新所有游戏
        /// </summary>
        public void ReLoadAllGame()
        {
            ClearUIGameItem();
            LoadGameInfoList();
        }
    }
}
