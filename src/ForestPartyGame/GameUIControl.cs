/*
 * Binds the game canvas to player and round data. FindChild looks up every text and button by a
 * fixed path and wires the chip, area, exchange and super-client buttons. Update mirrors nickname,
 * gold and chips every frame. Area taps go through AddBet, which stores stakes in PlayerData only
 * while SystemControl allows betting, and Submit later copies that data into one bet packet. Other
 * methods show the timer, odds, bonus and end-of-round result on request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ForestPartyGame
{
    /// <summary>
    /// 游戏界面：金币、筹码、倒计时，选筹码和15个下注区域（0-11 动物颜色，12 庄，13 和，14 闲），
    /// 筹码兑换，结算面板，超端入口。下注在下注结束时一次提交。
    /// </summary>
    public class GameUIControl : MonoBehaviour
    {
        public static GameUIControl instance;
        /// <summary>
        /// 中奖动物在舞台上（开奖到结算结束）
        /// </summary>
        public bool isChangeCrystal;

        private Text NickNameText;
        private Text GoldText;
        private Text ChipText;
        private Text TimeText;
        private Text BonusText;
        private GameObject VFX;
        private GameObject GameResult;
        private Text ResultWinText;
        private Text ResultBetText;
        private Text ResultChipText;
        private Text ResultGoldText;
        private Text[] AreaBetTexts = new Text[15];
        private Text[] AreaOddsTexts = new Text[15];
        private InputField ExchangeInput;
        private GameObject ChaoDuanButton;
        /// <summary>
        /// Index 0 to 4 into iNoteValue, set by the five chip buttons; it starts at the first chip.
        /// </summary>
        private int selectChip;

        void Awake()
        {
            instance = this;
            FindChild();
        }

        void FindChild()
        {
            NickNameText = transform.FindChild("Top/NickName").GetComponent<Text>();
            GoldText = transform.FindChild("Top/Gold").GetComponent<Text>();
            ChipText = transform.FindChild("Top/Chip").GetComponent<Text>();
            TimeText = transform.FindChild("Time").GetComponent<Text>();
            BonusText = transform.FindChild("Bonus").GetComponent<Text>();
            VFX = transform.FindChild("VFX").gameObject;
            GameResult = transform.FindChild("GameResult").gameObject;
            ResultWinText = GameResult.transform.FindChild("Win").GetComponent<Text>();
            ResultBetText = GameResult.transform.FindChild("Bet").GetComponent<Text>();
            ResultChipText = GameResult.transform.FindChild("Chip").GetComponent<Text>();
            ResultGoldText = GameResult.transform.FindChild("Gold").GetComponent<Text>();
            for (int i = 0; i < 5; i++)
            {
                // Copied on each pass because a for loop shares one variable; lambdas capturing i
                // would all see 5.
                int index = i;
                transform.FindChild(string.Format("BetPanel/Chips/item{0}", i + 1)).GetComponent<Button>().onClick.AddListener(() => selectChip = index);
            }
            for (int i = 0; i < AreaBetTexts.Length; i++)
            {
                // Same per-pass copy, so each of Area0 to Area14 bets on its own index.
                int area = i;
                Transform item = transform.FindChild("BetPanel/Areas/Area" + i);
                item.GetComponent<Button>().onClick.AddListener(() => AddBet(area));
                AreaBetTexts[i] = item.FindChild("Bet").GetComponent<Text>();
                AreaOddsTexts[i] = item.FindChild("Odds").GetComponent<Text>();
            }
            ExchangeInput = transform.FindChild("Exchange/Amount").GetComponent<InputField>();
            transform.FindChild("Exchange/In").GetComponent<Button>().onClick.AddListener(() => Exchange(1));
            transform.FindChild("Exchange/Out").GetComponent<Button>().onClick.AddListener(() => Exchange(-1));
            ChaoDuanButton = transform.FindChild("BetPanel/ChaoDuanButton").gameObject;
            // Opens the super-client panel; ShowChaoDuan decides whether this button is visible.
            ChaoDuanButton.GetComponent<Button>().onClick.AddListener(() => ChaoDuan.Instance.gameObject.SetActive(true));
        }

        void Update()
        {
            // 金币和筹码可能在网络线程中改变，这里每帧显示
            NickNameText.text = PlayerData.Instance.nickname;
            GoldText.text = PlayerData.Instance.Gold.ToString();
            ChipText.text = PlayerData.Instance.Chip.ToString();
        }

        #region 显示
        public void InitShow()
        {
            ChipItemInit.Instance.Init();
            BonusText.text = string.Empty;
        }

        /// <summary>
        /// 各区域显示自己本局的下注
        /// </summary>
        public void cleanShow()
        {
            BonusText.text = string.Empty;
            // Shows the stakes held in PlayerData rather than blanking the areas.
            InitAddBets();
        }

        public void InitAddBets()
        {
            for (int i = 0; i < AreaBetTexts.Length; i++)
            {
                // BetData needs at least 15 entries.
                AreaBetTexts[i].text = PlayerData.Instance.BetData[i].ToString();
            }
        }

        public void ShowTime(int time)
        {
            // A count of zero or less shows an empty label.
            TimeText.text = time > 0 ? time.ToString() : string.Empty;
        }

        public void ShowVFX(bool show)
        {
            VFX.SetActive(show);
        }

        public void SetBonus(int bonus)
        {
            BonusText.text = bonus.ToString();
        }

        public void UpdateOdds()
        {
            for (int i = 0; i < AreaOddsTexts.Length; i++)
            {
                // CurruntMulply needs an entry for each of the 15 areas; e.g. a value of 40 shows
                // x40.
                AreaOddsTexts[i].text = "x" + ReceiveData.Instance.CurruntMulply[i];
            }
        }

        public void ShowGameResult()
        {
            GameEndResult result = SystemControl.Instance.GetFinishedResult();
            // With no result the previous figures stay, but the panel is still shown.
            if (result != null)
            {
                ResultWinText.text = result.i64dWinMoney.ToString();
                ResultBetText.text = result.i64dNoteMoney.ToString();
                ResultChipText.text = result.iOwerNote.ToString();
                ResultGoldText.text = result.iOwerMoney.ToString();
            }
            GameResult.SetActive(true);
        }

        public void HideGameResult()
        {
            GameResult.SetActive(false);
        }

        /// <summary>
        /// 超端玩家下注时显示超端入口
        /// </summary>
        public void ShowChaoDuan(bool show)
        {
            // Visible only when asked to show and when the client is flagged as super.
            ChaoDuanButton.SetActive(show && ReceiveData.Instance.IsSuperClient);
        }
        #endregion

        #region 下注
        void AddBet(int area)
        {
            // The && skips PlayerData.AddBet entirely while betting is closed; the label changes
            // only on success, and failure plays the fail sound.
            if (SystemControl.Instance.BetAllowable && PlayerData.Instance.AddBet(area, ReceiveData.Instance.iNoteValue[selectChip]))
            {
                AreaBetTexts[area].text = PlayerData.Instance.BetData[area].ToString();
                GameResourceSixLion.Instance.PlayUISelect();
            }
            else
            {
                GameResourceSixLion.Instance.PlayUIFail();
            }
        }

        /// <summary>
        /// 每个区域都押当前筹码
        /// </summary>
        public void BetAll()
        {
            for (int i = 0; i < AreaBetTexts.Length; i++)
            {
                // Each area is tried on its own, so one refused stake does not stop the rest, and
                // each area plays its own sound.
                AddBet(i);
            }
        }

        public void UseLastBet()
        {
            // On success the labels are redrawn from BetData.
            if (PlayerData.Instance.UseLastBet())
            {
                InitAddBets();
                GameResourceSixLion.Instance.PlayUISelect();
            }
            else
            {
                GameResourceSixLion.Instance.PlayUIFail();
            }
        }

        public void ClearAllBet()
        {
            // Only redraws the area labels from BetData; no bet data is changed here.
            InitAddBets();
        }

        /// <summary>
        /// 提交本局下注
        /// </summary>
        public void Submit()
        {
            T_CS_BetPackage package = new T_CS_BetPackage();
            package.init();
            // Copies iBetArea.Length stakes, so init must leave iBetArea allocated and BetData
            // must be at least that long.
            Array.Copy(PlayerData.Instance.BetData, package.iBetArea, package.iBetArea.Length);
            GameLogicTable.Instance.SendData(ProtocolDefine.ASS_XIAZHU, package);
        }
        #endregion

        /// <summary>
        /// 上分（金币换筹码）为正，下分（筹码换金币）为负
        /// </summary>
        void Exchange(int sign)
        {
            long amount;
            // TryParse fails on empty, non-numeric or out-of-range text; zero and negative amounts
            // are refused too.
            if (!long.TryParse(ExchangeInput.text, out amount) || amount <= 0)
            {
                TextTip.Instance.ShowTip("请输入正整数!", false, true, 3f, false);
                return;
            }
            T_CSC_Exchange exchange = new T_CSC_Exchange();
            // sign is 1 or -1, so input 50 sent from Out gives -50; amount is positive, so the
            // product cannot overflow.
            exchange.iNote = amount * sign;
            GameLogicTable.Instance.SendData(ProtocolDefine.ASS_EXCHANGE, exchange);
        }
    }
}
