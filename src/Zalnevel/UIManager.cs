/*
 * Scene-level owner of the game's UI panels. Awake publishes the instance and builds the player
 * info panel. Start builds the info bar, control bar, dealer, result, win panel and super window,
 * hides the win panel, and makes sure an FPS display exists. Each panel is built the same way: its
 * prefab is fetched from ResourceCacheManager, instantiated, parented under Canvas, positioned,
 * and given its script with AddComponent. The public properties return the cached panel or build
 * it on first use. ShowUI and HideUI slide the control and info bars together.
 */
using UnityEngine;
using DG.Tweening;
using ShareData;


namespace Zalnevel
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; a second UIManager would overwrite it.
        /// </summary>
        public static UIManager Instance;


        #region Field

        /// <summary>
        /// Must be assigned before Awake, since every loader parents its panel under it.
        /// </summary>
        public RectTransform Canvas;
        public Camera UICamera;

        [SerializeField]
        GUIResult Result;

        [SerializeField]
        GUIDealer Dealer;
        [SerializeField]
        GUIControlBar ControlBar;
        [SerializeField]
        GUIInfoBar InfoBar;
        [SerializeField]
        GUIWinPanel WinPanel;
        [SerializeField]
        GUIPlayerInfo playerInfo;
        [SerializeField] 
        GUISuper SuperControl;
        #endregion



        void Awake()
        {
            Instance = this;
            // Built in Awake rather than Start, so it already exists when other scene objects'
            // Start methods run.
            LoadGUIPlayerInfo();
        }



        void Start()
        {
            // These loads run unconditionally, so panels already assigned in the inspector are
            // replaced by fresh instances.
            LoadGGUIInfoBar();
            LoadGUIControlBar();
            LoadGUIDealer();
            LoadGUIResult();
            LoadGUIWinPanel();
            // The win panel is laid out at the canvas's top-left and then slid left by its own
            // width, which keeps it off screen until Enable.
            GUIWinPanel.Disable();
            LoadGuiSuper();
            AddFPSTest();
        }
        void AddFPSTest()
        {
            // Creates the FPS object only when none exists. DontDestroyOnLoad keeps it across
            // scenes, so reloading does not add another.
            Tools.HNShowFPS ff = GameObject.FindObjectOfType<Tools.HNShowFPS>();
            if (ff == null) {
                GameObject fpstest = new GameObject("ShowFPS");
                DontDestroyOnLoad(fpstest);
                fpstest.AddComponent<Tools.HNShowFPS>();
            }
        }

        void FindChild()
        {
            Canvas = transform.FindChild("Canvas").GetComponent<RectTransform>();
            UICamera = Canvas.FindChild("UICamera").GetComponent<Camera>();
        }

        public GUIPlayerInfo GUIPlayerInfo
        {
            get
            {
                if (playerInfo == null)
                {
                    LoadGUIPlayerInfo();
                }
                return playerInfo;
            }
        }

        void LoadGUIPlayerInfo()
        {
            GameObject obj = ResourceCacheManager.Instance.GetGameObject("GUIPlayerInfo");
            GameObject canvasChild = GameObject.Instantiate(obj);
            canvasChild.name = "GUIPlayerInfo";
            canvasChild.transform.SetParent(Canvas);
            RectTransform rect = canvasChild.GetComponent<RectTransform>();
            UGUITools.ResetTransform(rect);
            rect.localScale = Vector3.one;
            // 70 units below the top edge, stretched to the full canvas width.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 70, rect.sizeDelta.y);
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Canvas.sizeDelta.x);
            playerInfo = canvasChild.AddComponent<GUIPlayerInfo>();
        }

        public GUIResult GUIResult
        {
            get
            {
                if (Result != null)
                {
                    return Result;
                }
                LoadGUIResult();
                return Result;
            }
        }

        void LoadGUIResult()
        {
            GameObject obj = ResourceCacheManager.Instance.GetGameObject("GUIResult");
            GameObject canvasChild = GameObject.Instantiate(obj);
            canvasChild.name = "GUIResult";
            canvasChild.transform.SetParent(Canvas);
            RectTransform rect = canvasChild.GetComponent<RectTransform>();
            UGUITools.ResetTransform(rect);
            rect.localScale = Vector3.one;
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 30, rect.sizeDelta.y);
            // A left inset of -(width + 20) puts the panel's right edge 20 units past the canvas's
            // left edge, fully off screen, until GUIResult.Show slides it in.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -rect.sizeDelta.x - 20, rect.sizeDelta.x);
            Result = canvasChild.AddComponent<GUIResult>();
        }

        #region Dealer

        public GUIDealer GUIDealer
        {
            get
            {
                if (Dealer != null)
                {
                    return Dealer;
                }
                LoadGUIDealer();
                return Dealer;
            }
        }

        void LoadGUIDealer()
        {

            GameObject obj = ResourceCacheManager.Instance.GetGameObject("GUIDealer");
            GameObject canvasChild = GameObject.Instantiate(obj);
            canvasChild.name = "GUIDealer";
            canvasChild.transform.SetParent(Canvas);
            RectTransform rect = canvasChild.GetComponent<RectTransform>();
            UGUITools.ResetTransform(rect);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 20, rect.sizeDelta.y);
            // Mirrors the result panel on the right side: 20 units up from the bottom and just
            // past the right edge.
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, -rect.sizeDelta.x - 20, rect.sizeDelta.x);
            rect.localScale = Vector3.one;
            Dealer = canvasChild.AddComponent<Zalnevel.GUIDealer>();
        }

        #endregion

        #region ControlBar

        public GUIControlBar GUIControlBar
        {
            get
            {
                if (ControlBar != null)
                {
                    return ControlBar;
                }
                LoadGUIControlBar();
                return ControlBar;
            }
        }

        void LoadGUIControlBar()
        {
            GameObject obj = ResourceCacheManager.Instance.GetGameObject("GUIControlBar");
            GameObject canvasChild = GameObject.Instantiate(obj);
            canvasChild.name = "GUIControlBar";
            canvasChild.transform.SetParent(Canvas);
            // Stored as the GUIControlBarSD subclass, with no layout applied here.
            ControlBar = canvasChild.AddComponent<GUIControlBarSD>();

        }

        #endregion

        #region InfoBar

        public GUIInfoBar GUIInfoBar
        {
            get
            {
                if (InfoBar != null)
                {
                    return InfoBar;
                }
                LoadGGUIInfoBar();
                return InfoBar;
            }
        }

        void LoadGGUIInfoBar()
        {
            GameObject obj = ResourceCacheManager.Instance.GetGameObject("GUIInfoBar");
            GameObject canvasChild = GameObject.Instantiate(obj);
            canvasChild.name = "GUIInfoBar";
            canvasChild.transform.SetParent(Canvas);
            // Stored as the GUIInfoBarSD subclass, with no layout applied here.
            InfoBar = canvasChild.AddComponent<GUIInfoBarSD>();
        }

        #endregion

        public GUIWinPanel GUIWinPanel
        {
            get
            {
                if (WinPanel != null)
                {
                    return WinPanel;
                }
                LoadGUIWinPanel();
                return WinPanel;
            }
        }

        void LoadGUIWinPanel()
        {
            GameObject obj = ResourceCacheManager.Instance.GetGameObject("GUIWinPanel");
            GameObject canvasChild = GameObject.Instantiate(obj);
            canvasChild.name = "GUIWinPanel";
            canvasChild.transform.SetParent(Canvas);
            RectTransform rect = canvasChild.GetComponent<RectTransform>();
            UGUITools.ResetTransform(rect);
            rect.localScale = Vector3.one;
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, rect.sizeDelta.y);
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, rect.sizeDelta.x);
            WinPanel = canvasChild.AddComponent<GUIWinPanel>();
        }

        public GUISuper GUISuper
        {
            get
            {
                if(SuperControl == null)
                {
                    LoadGuiSuper();
                }
                return SuperControl;
            }
        }

        void LoadGuiSuper()
        {
            GameObject obj = ResourceCacheManager.Instance.GetGameObject("SuperWindow");
            GameObject canvasChild = GameObject.Instantiate(obj);
            canvasChild.name = "SuperWindow";
            canvasChild.transform.SetParent(Canvas);
            canvasChild.transform.localScale = Vector3.one;
            // A zero local position centres it in the canvas; GUISuper then hides itself in Start.
            canvasChild.transform.localPosition = Vector3.zero;
            SuperControl = canvasChild.AddComponent<GUISuper>();
        }

        /// <summary>
        /// Goes through the properties, so a missing bar is built before its tween starts.
        /// </summary>
        public void ShowUI()
        {
            GUIControlBar.ShowTween();
            GUIInfoBar.ShowTween();
        }
        public void HideUI()
        {
            GUIControlBar.HideTween();
            GUIInfoBar.HideTween();
        }
    }
}
