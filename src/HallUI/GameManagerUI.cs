/*
 * Runs the game-management window, where players pick which games show in the hall and download
 * the ones missing locally. Each opening spawns one GameItemUI per known game from a pool, and
 * each closing despawns them again. Pressing Apply saves the ticked games, reloads the hall list
 * and loads any uncached icon bundles before closing. Rows queue their downloads here through
 * AddToDownList. IsNextDown and NextDown start queued rows one at a time, and DownGameOver
 * advances the queue.
 */
using System.Collections.Generic;
using ShareData;
using UnityEngine.UI;
using UnityEngine;
using Tools;
using AssetsManager;
using DG.Tweening;

namespace HallUI
{
    /// <summary>
    /// 游戏管理界面
    /// </summary>
    public class GameManagerUI : MonoBehaviour
    {
        /// <summary>
        /// Maximum number of rows whose downloaders may run at once, as checked in IsNextDown.
        /// </summary>
        private const int DownCountLimit = 1;

        Button ApplyButton;

        Button CloseButton;

        Transform Content;

        Transform prefab;

        RectTransform bg;

        //所有游戏列表
        List<GameItemUI> GameList = new List<GameItemUI>();

        //正在下载的列表
        List<GameItemUI> DowningList = new List<GameItemUI>();

        void Awake()
        {
            // The prefab is loaded once and used as the pool template for every row.
            prefab = Resources.Load<GameObject>("UI/GameItemUI").transform;
            FindChild();
            multiLoading = new AssetMultiLoading();
        }

        void OnEnable()
        {
            // Scales the panel in; CloseWindow scales it back to zero and only deactivates it once
            // that tween completes.
            bg.DOScale(Vector3.one, 0.5f);
            // Rows are rebuilt on every enable because OnDisable despawns them and clears
            // GameList.
            ShowGameList();
            if (HallUIControl.Instance != null)
                HallUIControl.Instance.OnPropWindow = true;
        }

        void FindChild()
        {
            bg = transform.FindChild("bg").GetComponent<RectTransform>();

            Content = bg.FindChild("GameListPanel/Scroll View/Viewport/Content");

            ApplyButton = bg.FindChild("SureButton").GetComponent<Button>();

            ApplyButton.onClick.AddListener(ApplyChange);

            CloseButton = bg.FindChild("CancleButton").GetComponent<Button>();

            CloseButton.onClick.AddListener(CloseWindow);
        }

        public void OnDisable()
        {
            if (HallUIControl.Instance != null)
                HallUIControl.Instance.OnPropWindow = false;

            //删除所有游戏条目
            if (HNBehaviourSingleton<HNGamePoolManager>.Instance != null)
            {
                // Rows go back to the pool only when the pool manager exists, but GameList is
                // cleared either way.
                for (int i = 0; i < GameList.Count; i++)
                {
                    Transform trans = GameList[i].transform;
                    HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Despawn(trans);
                }
            }
            GameList.Clear();
        }

        /// <summary>
        /// 显示游戏列表
        /// </summary>
        void ShowGameList()
        {
            //显示所有
            List<int> nameIDs = GameManager.Instance.GetAllGames();
            for (int i = 0; i < nameIDs.Count; i++)
            {
                var nameID = nameIDs[i];
                CreatGameItem(nameID);
            }
        }


        public bool IsDowning
        {
            // True when any row is flagged isDowning, which includes rows that are still queued as
            // well as the active one.
            get
            {
                for (int i = 0; i < GameList.Count; i++)
                {
                    GameItemUI current = GameList[i];
                    if (current.isDowning)
                        return true;
                }
                return false;
            }
        }

        //生成游戏列表条目
        void CreatGameItem(int NameId)
        {
            INameInfo game = GameInfoModule.Instance.FindGameNameByNameID((uint)NameId);
            // Name IDs without game info get no row.
            if (game == null)
                return;

            Transform trans = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Spawn(prefab, Content);
            UtilsTool.ResetTransform(trans.transform);
            GameItemUI gameItem = trans.gameObject.GetComponent<GameItemUI>();
            // The component is added only when the prefab lacks it; a pooled instance keeps the
            // component from its earlier use.
            if (gameItem == null)
                gameItem = trans.gameObject.AddComponent<GameItemUI>();
            gameItem.SetGame(game, this);
            GameList.Add(gameItem);
        }


        public bool CheckSelect()
        {
            //检查是否有选中的
            List<int> nameIDs = GetSelectedGames();

            // Counts isSelect across rows, so rows call this after setting their own flag.
            if (nameIDs.Count > 0)
            {
                return true;
            }

            TextTip.Instance.ShowTip("至少需要选择一款游戏,请重新选择", false);

            return false;
        }

        List<string> GameIconAssets = new List<string>();

        AssetMultiLoading multiLoading;

        void ApplyChange()
        {
            //检查资源是否存在
            List<int> nameIDs = GetSelectedGames();

            // The order matters: the selection is saved first so that the hall list reload, the
            // download priority update and the icon check below all read the new SelectedGames.
            GameManager.Instance.ResetSelect(nameIDs);

            HallUIControl.Instance.Gamelist.ReLoadAllGame();

            AssetAutoDown.Instance.UpdateDownPriority();

            LoadGameIconAsset();

            return;
        }


        void LoadGameIconAsset()
        {
            GameIconAssets.Clear();

            for (int i = 0; i < GameManager.Instance.SelectedGames.Count; i++)
            {
                var selectId = GameManager.Instance.SelectedGames[i];

                var nowIconAsset = AssetBundleStr.GetGameIconBundle(selectId);

                // Only uncached icon bundles are loaded. For example, with three selected games of
                // which two are cached, one bundle goes to multiLoading.
                if (AssetManager.Instance.AssetIsCached(nowIconAsset))
                {
                    continue;
                }
                else
                {
                    GameIconAssets.Add(nowIconAsset);
                }
            }

            if (GameIconAssets.Count > 0)
            {
                TextTip.Instance.ShowTip("正在加载资源,请稍后...", true, false, 3f);

                multiLoading.Init();

                multiLoading.LoadAsset(GameIconAssets, LoadGameIconAssetOver, null, LoadGameIconError);
            }
            else
            {
                HNLogger.Log("没有添加新的游戏", "GameManagerUI", "ApplyChange");
                // With nothing to load, the completion path runs at once, so the window still
                // closes.
                LoadGameIconAssetOver();

            }
        }


        void LoadGameIconError(string errorIcon)
        {
            // The failed bundle is dropped from the list. Confirming continues with the next
            // asset, and declining quits through UIQuitGameControl.
            GameIconAssets.Remove(errorIcon);

            var ID = AssetBundleStr.GetNameID(errorIcon);
            var game = GameInfoModule.Instance.FindGameNameByNameID((uint)ID);
            TextTip.Instance.StartHide();
            UIShowBox.Instance.ShowBoxMsg(string.Format("加载{0}资源@异常,是否继续游戏", errorIcon),
                multiLoading.LoadNextAsset,
                UIQuitGameControl.Instance.QuitGame);
        }

        void LoadGameIconAssetOver()
        {
            TextTip.Instance.StartHide();
            //判断是否需要刷新列表
            if (UIQuitGameControl.RunState == GameRunState.InGameList)
            {
                HallUIControl.Instance.Gamelist.ReLoadAllGame();
                HallUIControl.Instance.Gamelist.ShowInfo();
            }

            CloseWindow();
        }

        List<int> GetSelectedGames()
        {
            List<int> result = new List<int>();
            for (int i = 0; i < GameList.Count; i++)
            {
                GameItemUI current = GameList[i];
                if (current.isSelect)
                    result.Add((int)current.Game.NameID);
            }
            return result;
        }

        void CloseWindow()
        {
            bg.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);
        }

        void Hide()
        {
            gameObject.SetActive(false);
        }

        public void DownGameOver(GameItemUI item)
        {
            DowningList.Remove(item);
            CheckNextDown();
        }

        public void CheckNextDown()
        {
            if (IsNextDown)
            {
                //执行下一个游戏下载
                NextDown();
            }
        }

        bool IsNextDown
        {
            get
            {
                // An empty queue never starts anything.
                if (DowningList.Count < 1)
                {
                    return false;
                }

                int downingCount = 0;
                for (int i = 0; i < DowningList.Count; i++)
                {
                    GameItemUI item = DowningList[i];
                    if (item.isDowningAsset)
                        downingCount += 1;
                }
                HNLogger.Log("downingCount:" + downingCount, "GameManagerUI", "IsNextDown");
                // Only rows whose downloader is still running count. With the limit of 1, [A
                // running, B queued] gives 1 and nothing starts; once DownGameOver removes A the
                // count is 0 and B starts.
                return downingCount < DownCountLimit;
            }
        }


        void NextDown()
        {
            for (int i = 0; i < DowningList.Count; i++)
            {
                GameItemUI item = DowningList[i];
                // The first queued row in list order is started, and only one per call.
                if (item.isDowning && item.isWaiting)
                {
                    item.StartDown();
                    return;
                }
            }
        }

        public void AddToDownList(GameItemUI item)
        {
            // A duplicate add is ignored, but the queue is still checked, so re-adding can start a
            // waiting row.
            if (!DowningList.Contains(item))
                DowningList.Add(item);
            CheckNextDown();
        }

        public void OnDestroy()
        {
            if (multiLoading != null)
            {
                // The loader is released and the field set to null, so this runs once even if
                // called again.
                multiLoading.DestroySelf();
                multiLoading = null;
            }
        }
    }
}
