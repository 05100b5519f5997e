/*
 * Drives one row of the game-management list: it shows the game's name, its selection toggle and
 * its download controls. GameManagerUI creates the row through SetGame and owns the download
 * queue. DownAsset or SureDown adds the row to that queue, and the manager later calls StartDown.
 * The CheckProcess coroutine then polls the AssetMultiDown until it is done, and DownComplete
 * tells the manager so that the next queued item can start. Selection changes go through
 * SaveSelect, which asks the manager to confirm that at least one game stays selected. isDowning
 * and isWaiting are the shared state the manager reads to decide what runs next.
 */
using ShareData;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using Tools;
using AssetsManager;
using DG.Tweening;
using ClientPlat;

namespace HallUI
{
    public class GameItemUI : MonoBehaviour
    {
        //显示名称
        [SerializeField]
        Text GameNameText;

        [SerializeField]
        Transform SelectPanel;

        [SerializeField]
        Transform DownPanel;

        Transform WatingDownTip;

        GameManagerUI manager;

        public bool isDowning { get; set; }
        public bool isWaiting { get; set; }

        Slider DownSlider;
        Toggle SelectToggle;
        Button DownButton;

        public INameInfo Game;

        //游戏ID
        int NameId;

        bool alreadyFindChild;

        AssetMultiDown multiDown;

        public bool isSelect;

        void Awake()
        {
            FindChild();
            // Each row owns its own downloader, so progress and completion are tracked per game;
            // download errors come back through OnError.
            multiDown = new AssetMultiDown();
            multiDown.OnError = OnError;
        }

        public void OnEnable()
        {
            // The flags are reset on every enable; ShowInfo right after sets isDowning back to
            // true if this row's downloader is still running.
            isDowning = false;
            isWaiting = true;
            ShowInfo();
        }

        public void OnDisable()
        {
        }

        public bool isDowningAsset
        {
            get
            {
                // Asks the downloader directly, so this stays true across window close and reopen,
                // unlike the isDowning flag.
                return !multiDown.CheckDownIsOver();
            }
        }

        /// <summary>
        ///     查找变量
        /// </summary>
        void FindChild()
        {
            if (alreadyFindChild)
            {
                return;
            }

            //文本显示
            GameNameText = transform.FindChild("bg/GameName").GetComponent<Text>();

            SelectPanel = transform.FindChild("bg/SelectPanel");

            DownPanel = transform.FindChild("bg/DownPanel");

            SelectToggle = SelectPanel.FindChild("Toggle").GetComponent<Toggle>();

            SelectToggle.onValueChanged.AddListener(SaveSelect);

            DownButton = DownPanel.FindChild("DownButton").GetComponent<Button>();

            DownButton.onClick.AddListener(DownAsset);

            DownSlider = DownPanel.FindChild("DownSlider").GetComponent<Slider>();

            WatingDownTip = DownPanel.FindChild("Waiting");

            WatingDownTip.localScale = Vector3.zero;

            alreadyFindChild = true;
        }

        /// <summary>
        ///     设置这个游戏
        /// </summary>
        /// <param name="game"></param>
        public void SetGame(INameInfo game, GameManagerUI manager)
        {
            FindChild();
            Game = game;
            NameId = (int)Game.NameID;
            GameNameText.text = Game.GameName;
            this.manager = manager;
            CheckInfo();
        }

        /// <summary>
        /// 检查资源
        /// </summary>
        void CheckInfo()
        {
            // The initial selection comes from GameManager's saved state for this name ID.
            isSelect = GameManager.Instance.Avaiable(NameId);
            ShowInfo();
        }

        public bool LocalExit
        {
            get
            {
                return GameListAdapter.Instance.IsInstalledGame(NameId);
            }
        }

        /// <summary>
        /// 设置选中标记
        /// </summary>
        /// <param name="select"></param>
        void SetSelect(bool select)
        {
            // The listeners are removed first so that setting isOn here does not re-enter
            // SaveSelect; only SaveSelect is re-added afterwards.
            SelectToggle.onValueChanged.RemoveAllListeners();
            SelectToggle.isOn = select;
            isSelect = select;
            SelectToggle.onValueChanged.AddListener(SaveSelect);
        }


        /// <summary>
        /// 展示窗口信息
        /// </summary>
        void ShowInfo()
        {
            // A selected row activates the whole SelectPanel, while an unselected one activates
            // only the toggle object.
            if (isSelect)
            {
                SelectPanel.gameObject.SetActive(true);
                SetSelect(true);
            }
            else
            {
                SelectToggle.gameObject.SetActive(true);
                SetSelect(false);
            }

            if (LocalExit)
            {
                DownPanel.gameObject.SetActive(false);
            }
            else
            {
                DownPanel.gameObject.SetActive(true);

                // A download still running when the row is shown again, for example after
                // reopening the window, gets a new progress coroutine so the slider keeps moving.
                if (isDowningAsset)
                {
                    DownSlider.gameObject.SetActive(true);
                    isDowning = true;
                    DownButton.interactable = false;
                    WatingDownTip.localScale = Vector3.zero;
                    StartCoroutine(CheckProcess());
                }
                else
                {
                    DownButton.interactable = true;
                    DownSlider.gameObject.SetActive(false);
                }

                DownButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 保存游戏的选中状态
        /// 如果当前选中游戏数量小于1,则UI显示为1,但是在实际操作的时候,可以取消所有游戏
        /// </summary>
        void SaveSelect(bool select)
        {
            if (select)
            {
                // A game can only be ticked once its icon bundle is on disk. Otherwise the toggle
                // is turned back off through SetSelect, which does not call back into this method.
                string bundleName = AssetBundleStr.GetGameIconBundle((int)Game.NameID);

                if (!AssetDown.Instance.LocalBundleIsExit(bundleName))
                {
                    TextTip.Instance.ShowTip("请先下载游戏", false);
                    SetSelect(false);
                    return;
                }
            }


            // isSelect is set before the manager counts the selected rows. If the count is zero,
            // setting isOn back to its old value fires this listener again. Example: unticking the
            // only selected game gives select=false and last=true, the count is 0 and a tip is
            // shown; then isOn=true re-enters with select=true and restores isSelect.
            var last = isSelect;
            isSelect = select;
            if (!manager.CheckSelect())
            {
                SelectToggle.isOn = last;
            }
        }

        /// <summary>
        /// 下载这个游戏
        /// </summary>
        public void DownAsset()
        {
            //如果有游戏正在下载,则显示等待并加入下载队列
            if (manager.IsDowning)
            {
                // While another game is downloading, this row shows its waiting marker and queues
                // at once, skipping the mobile-network prompt.
                WatingDownTip.DOScale(Vector3.one, 0.5f);
                SureDown();
                return;
            }

            //检查网络状态,如果在移动网络,进行提示下载
            if (!AssetDown.isWifi())
            {
                // SureDown is passed as the confirm action, so the row is queued only if the user
                // accepts.
                UIShowBox.Instance.ShowBoxMsg("当前是移动网络,@确定要下载吗?", SureDown);
                return;
            }

            SureDown();
        }

        void SureDown()
        {
            // Marks the row as queued (isDowning and isWaiting both true). The manager may call
            // StartDown from inside AddToDownList if nothing else is active.
            DownButton.interactable = false;
            DownSlider.gameObject.SetActive(true);
            DownSlider.value = 0f;
            isWaiting = true;
            isDowning = true;
            manager.AddToDownList(this);
        }

        public void StartDown()
        {
            // Clearing isWaiting keeps NextDown from picking this row again.
            isWaiting = false;
            WatingDownTip.DOScale(Vector3.zero, 0.5f);
            var nameID = (int)Game.NameID;
            multiDown.BeginDownGame(nameID);
            StartCoroutine(CheckProcess());
        }

        /// <summary>
        /// 完全下载完毕
        /// </summary>
        /// <returns></returns>
        IEnumerator DownComplete()
        {
            // The manager is told first, so the next queued game can start during the 1 s pause
            // before this row redraws. By then LocalExit should hide the download panel.
            manager.DownGameOver(this);
            DownSlider.value = 1f;
            isDowning = false;
            isWaiting = true;
            yield return new WaitForSeconds(1f);
            ShowInfo();
        }

        void OnError(string ErrorTip)
        {
            // Stops the progress polling and redraws from the current flags and downloader state.
            StopAllCoroutines();
            ShowInfo();
            UIShowBox.Instance.ShowBoxMsg("资源下载失败!" + ErrorTip);
        }

        /// <summary>
        /// 查看游戏下载进度
        /// </summary>
        /// <returns></returns>
        IEnumerator CheckProcess()
        {
            float process = 0f;
            // Polled once per frame until the downloader reports it is over; the slider is then
            // forced to 1 before completion handling starts.
            while (!multiDown.CheckDownIsOver())
            {
                process = multiDown.GetDownProcess();
                DownSlider.value = process;
                yield return new WaitForEndOfFrame();
            }
            DownSlider.value = 1f;
            StartCoroutine(DownComplete());
        }
    }
}
