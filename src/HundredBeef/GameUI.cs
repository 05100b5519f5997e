/*
 * Root of the game screen. Awake looks up every panel, the 3D table pieces and the 11 card-shape
 * multiplier labels by fixed child paths. It sets the opening look and then wires each button and
 * toggle to DownUIController, MidUIController or UpUIController. Start then asks GameLogicTable
 * for the game info, after all panels have run their own Awake. Later, SetCardShapeBase fills the
 * multiplier labels from GameConfig, and ShowSuperBtn reveals the super-user button, which stays
 * hidden until it is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
    /// <summary>
    /// 游戏界面根节点：找到各个面板和桌面，把按钮接到各控制器上；界面就绪后向服务器要游戏信息
    /// </summary>
    public class GameUI : SingletonMono<GameUI>
    {
        /// <summary>
        /// One label per card shape, found as CardShape/Shape0 to Shape10; its length also bounds
        /// the loop in SetCardShapeBase.
        /// </summary>
        private Text[] cardShapeTexts = new Text[11];
        /// <summary>
        /// Button that opens the super-user panel; it is hidden in Awake until ShowSuperBtn is
        /// called.
        /// </summary>
        private Transform superBtn;

        void Awake()
        {
            // 界面上的各个部分，各自挂在预设里的节点上
            GetComponent<GameUIController>();

            // Each path must exist under this object: Find returns null for a missing child, and
            // the chained GetComponent then throws NullReferenceException, which stops the rest of
            // Awake.
            transform.Find("BankerInfo").GetComponent<BankerInfoUI>();
            transform.Find("BetMoney").GetComponent<BetMoneyUI>();
            transform.Find("UserInfo").GetComponent<UserInfoUI>();
            transform.Find("State").GetComponent<StateUI>();
            transform.Find("CountDown").GetComponent<CountDownUI>();
            transform.Find("GamesNum").GetComponent<GamesNumUI>();
            transform.Find("BankerList").GetComponent<BankerListUI>();
            transform.Find("ApplyXiaZhuang").GetComponent<ApplyXiaZhuangUI>();
            transform.Find("SettleMent").GetComponent<SettleMentUI>();
            transform.Find("NiuNumber").GetComponent<NiuNumberUI>();
            transform.Find("Note").GetComponent<NoteUI>();
            transform.Find("DownLeftBg").GetComponent<DownUILeftBg>();
            transform.Find("DownLeftBg/Luzi").GetComponent<LuziInfoUI>();
            // The four components kept in locals here are used further down in Awake; the rest are
            // only looked up.
            DownUIRightBg downUIRightBg = transform.Find("DownRightBg").GetComponent<DownUIRightBg>();
            DownUILeftUIOn_Off downUILeftUIOn_Off = transform.Find("DownLeftOnOff").GetComponent<DownUILeftUIOn_Off>();
            GameBackUI gameBackUI = transform.Find("GameBack").GetComponent<GameBackUI>();
            transform.Find("Bank").GetComponent<BankUI>();
            SuperUserUI superUserUI = transform.Find("SuperUser").GetComponent<SuperUserUI>();

            // 桌面：四个下注区域、牌、筹码、骰子、倍数和相机
            transform.Find("Scene/EastRect").GetComponent<EastRectMode>();
            transform.Find("Scene/SouthRect").GetComponent<SouthRectMode>();
            transform.Find("Scene/WestRect").GetComponent<WestRectMode>();
            transform.Find("Scene/NorthRect").GetComponent<NorthRectMode>();
            transform.Find("Scene/Pai").GetComponent<PaiMode>();
            transform.Find("Scene/Coin").GetComponent<BetMode>();
            transform.Find("Scene/Dic").GetComponent<DicMode>();
            transform.Find("Scene/BeiShu").GetComponent<BeiShuMode>();
            transform.Find("Scene/Camera").GetComponent<CameraMove_3D>();

            for (int i = 0; i < cardShapeTexts.Length; i++)
            {
                cardShapeTexts[i] = transform.Find("CardShape/Shape" + i).GetComponent<Text>();
            }
            superBtn = transform.Find("SuperBtn");
            // The listener is bound to this SuperUserUI instance, which opens with the current
            // note from GameConfig.
            superBtn.GetComponent<Button>().onClick.AddListener(superUserUI.ShowSuperUI);
            superBtn.gameObject.SetActive(false);

            // 开局的样子：选中的筹码亮着，左下面板开着，返回确认框关着
            downUIRightBg.ShowCoinTypeEffect(Singleton<GameConfig>.GetInstance.iChouMaType);
            downUILeftUIOn_Off.ShowGuanBtn();
            gameBackUI.HideSelf();

            AddButtonListener();
        }

        /// <summary>
        /// 各控制器的按钮
        /// </summary>
        private void AddButtonListener()
        {
            // The Down, Mid and Up controllers are each found once, and every listener below is
            // bound to that one instance.
            DownUIController down = transform.Find("Down").GetComponent<DownUIController>();
            transform.Find("DownRightBg/Coin0").GetComponent<Button>().onClick.AddListener(down.CoinTypeBtn0);
            transform.Find("DownRightBg/Coin1").GetComponent<Button>().onClick.AddListener(down.CoinTypeBtn1);
            transform.Find("DownRightBg/Coin2").GetComponent<Button>().onClick.AddListener(down.CoinTypeBtn2);
            transform.Find("DownRightBg/Coin3").GetComponent<Button>().onClick.AddListener(down.CoinTypeBtn3);
            transform.Find("DownRightBg/Coin4").GetComponent<Button>().onClick.AddListener(down.CoinTypeBtn4);
            transform.Find("DownRightBg/Coin5").GetComponent<Button>().onClick.AddListener(down.CoinTypeBtn5);
            transform.Find("DownLeftBg/LuziLeft").GetComponent<Button>().onClick.AddListener(down.LuziLeftBtn);
            transform.Find("DownLeftBg/LuziRight").GetComponent<Button>().onClick.AddListener(down.LuziRightBtn);
            // The open and close buttons both call this same handler.
            transform.Find("DownLeftOnOff/KaiBtn").GetComponent<Button>().onClick.AddListener(down.DownUILeftUIOn_OffClicked);
            transform.Find("DownLeftOnOff/GuanBtn").GetComponent<Button>().onClick.AddListener(down.DownUILeftUIOn_OffClicked);

            MidUIController mid = transform.Find("Mid").GetComponent<MidUIController>();
            transform.Find("GameBack/BG/Yes").GetComponent<Button>().onClick.AddListener(mid.GameBackUIYesClicked);
            transform.Find("GameBack/BG/No").GetComponent<Button>().onClick.AddListener(mid.GameBackUINoClicked);
            transform.Find("SuperUser/BG/Ok").GetComponent<Button>().onClick.AddListener(mid.GameSuperSetClicked);
            transform.Find("SuperUser/BG/No").GetComponent<Button>().onClick.AddListener(mid.GameSuperNoClicked);
            // The new isOn value is dropped, so the handler gets no argument.
            transform.Find("SuperUser/BG/Shield").GetComponent<Toggle>().onValueChanged.AddListener(isOn => mid.GameSuperShield());
            transform.Find("Bank/BG/Ok").GetComponent<Button>().onClick.AddListener(mid.BankUIYClicked);
            transform.Find("Bank/BG/No").GetComponent<Button>().onClick.AddListener(mid.BankUINClicked);
            transform.Find("Bank/BG/CheckOut").GetComponent<Toggle>().onValueChanged.AddListener(isOn => mid.BankUIToggleClicked());
            // Each amount string is both part of the button path (Bank/BG/Add10000 and so on) and
            // the argument passed to the handler.
            foreach (string money in new string[] { "10000", "100000", "1000000", "10000000" })
            {
                // Copied into a local so each lambda keeps its own amount, e.g. the Add100000
                // button always passes "100000".
                string add = money;
                transform.Find("Bank/BG/Add" + money).GetComponent<Button>().onClick.AddListener(() => mid.BankUIAddMoneyBtnClicked(add));
            }

            UpUIController up = transform.Find("Up").GetComponent<UpUIController>();
            transform.Find("Up/Back").GetComponent<Button>().onClick.AddListener(up.GameBackBtnClicked);
            transform.Find("Up/Bank").GetComponent<Button>().onClick.AddListener(up.BankBtnClicked);
        }

        void Start()
        {
            // 所有面板都已就绪并在监听，再向服务器要游戏信息和断线重连状态
            GameLogicTable.Instance.Init();
            GameLogicTable.Instance.SendGameInfo();
        }

        /// <summary>
        /// 牌型倍数
        /// </summary>
        public void SetCardShapeBase()
        {
            // Needs at least 11 entries, one per label; entry i goes to Shape i, e.g. a value of 3
            // at index 5 shows "x3" on Shape5.
            byte[] cardShapeBase = Singleton<GameConfig>.GetInstance.bCardShapeBase;
            for (int i = 0; i < cardShapeTexts.Length; i++)
            {
                cardShapeTexts[i].text = "x" + cardShapeBase[i];
            }
        }

        public void ShowSuperBtn()
        {
            // Only turns the button on; nothing in this class hides it again after Awake.
            superBtn.gameObject.SetActive(true);
        }
    }
}
