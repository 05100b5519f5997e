/*
 * Shows one seat's player on the table: nickname, avatar, a bets-confirmed marker, and a money
 * figure that counts toward its target each frame. Awake caches the child widgets. Start asks the
 * table whether the seat is occupied and calls Show or Hide. Show binds the player and starts an
 * avatar load, and its callback fills the image. Each Update runs UpdateMoneyValue, which moves
 * the displayed amount toward the value picked by CurrDisplayMoneyMode, and then UpdateView, which
 * rewrites the label only when that amount differs from the last one drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using ShareData;
using Tools;

namespace Zalnevel
{
    public class GUIPlayerItem:MonoBehaviour
    {
        /// <summary>
        /// Last amount written to the label. Starting at -1 makes it differ from the initial
        /// displayed value of 0, so the first UpdateView draws the label.
        /// </summary>
        long m_PrevMoneyAmount = -1;
        protected bool m_Visible = true;

        /// <summary>
        /// Seat index as seen on screen. Start and Show convert it to the logic seat for table
        /// lookups, while Roulette.GetPlayer takes it unconverted.
        /// </summary>
        public int viewSeat = 0;
        /// <summary>
        /// User id of the seat's current occupant, set in Show and checked in LoadUserHeadCallback.
        /// </summary>
        int uid;
        /// <summary>
        /// Colour chosen by the current display mode. It reaches the label only inside
        /// UpdateMoneyView, so a colour change alone is not shown until the amount also changes.
        /// </summary>
        protected Color m_MoneyViewColor = Color.white;

        PlayerRoulette Player;

        Text NickNameText;
        Text m_MoneyView;
        Transform m_ConfirmView;
        Transform WinView;

        Image Bg;
        Image Avatar;

        void Awake ()
        {
            FindChild();
        }

        /// <summary>
        /// Looks up children by the fixed names Nickname, Amount, Ready, Win and Avatar; a missing
        /// child makes the chained GetComponent or SetActive call throw. The Win marker starts
        /// hidden.
        /// </summary>
        void FindChild()
        {
            NickNameText = transform.FindChild("Nickname").GetComponent<Text>();
            NickNameText.resizeTextForBestFit = true;
            m_MoneyView = transform.FindChild("Amount").GetComponent<Text>();
            m_MoneyView.resizeTextForBestFit = true;
            m_ConfirmView = transform.FindChild("Ready");
            WinView = transform.FindChild("Win");
            WinView.gameObject.SetActive(false);
            
            Avatar = transform.FindChild("Avatar").GetComponent<Image>();
        }


        // Use this for initialization
        void Start ()
        {

            // PlayerIsExist takes a logic seat, so the view seat is converted first.
            int seat = GameLogicTable.Instance.ViewToLogicSeatNo(viewSeat);
            if (GameLogicTable.Instance.PlayerIsExist(seat))
            {
                Show();
            }

            else
            {
                Hide();
            }
        }
        void Update ()
        {
            InvokeUpdateView();
        }

        /// <summary>
        /// False before Show has bound a player or after the bound player has left;
        /// InvokeUpdateView skips all refreshes in either case.
        /// </summary>
        public bool IsValid 
        {
            get
            {
                return Player != null && !Player.Leave;
            }
        }
        public bool ShowOwnPlayer { get; protected set; }
        
	
        protected void InvokeUpdateView()
        {
            if(m_ForcedFading) {
                return;
            }

            if(!IsValid) {
                return;
            }
            // ShowOwnPlayer is false unless a subclass sets it, so by default an item whose player
            // reports IsPlayer is not refreshed.
            if (!ShowOwnPlayer && Player.IsPlayer)
            {
                return;
            }
            // Value first, then view, because UpdateView compares the freshly stepped amount
            // against the last one drawn.
            UpdateMoneyValue();
            UpdateView();
        }

        public void SetDisplayMoneyStartPoint(long _Value)
        {
            m_PrevMoneyAmount = DisplayMoneyValue;
        }
        protected virtual void UpdateView()
        {
            #region Money
            if(m_PrevMoneyAmount != DisplayMoneyValue) {
                UpdateMoneyView();
            }
            // Update only runs on an active object, so this line can hide the item but cannot
            // bring it back.
            gameObject.SetActive(m_Visible);
            m_ConfirmView.gameObject.SetActive(Player.BetsConfirmed);

            #endregion
        
        }

        void UpdateMoneyView()
        {
            m_PrevMoneyAmount = DisplayMoneyValue;
            m_MoneyView.color = m_MoneyViewColor;

            m_MoneyView.text = UtilsTool.ShortNumString(DisplayMoneyValue);

        }
        /// <summary>
        /// Steps the displayed amount toward the mode's target. If the gap is larger than 10, it
        /// moves by 30 × deltaTime of the gap, rounded up, or by the whole gap once deltaTime
        /// reaches 1/30 s. For example, a gap of 1000 at deltaTime 0.016 moves about 480, and the
        /// next frame moves about 250 of the remaining 520. A gap of 10 or less, or any drop, snaps
        /// straight to the target.
        /// </summary>
        protected void UpdateMoneyValue()
        {
            long DisplayMoneyTarget = GetDisplayMoneyTargetValue();

            m_MoneyViewColor = GetDisplayMoneyColor();
            long SpeedUpChangeDisplayMoneyLimit = 10;
            long num = DisplayMoneyTarget - DisplayMoneyValue;
            if(num > SpeedUpChangeDisplayMoneyLimit) {
                float moneyChangePercent = 30f * Time.deltaTime;
                if(moneyChangePercent < 1.0f) {
                    float val = (num * moneyChangePercent);
                    num = Mathf.CeilToInt(val);
                }
                if(num < 0) {
                    Debug.LogError("num<0");
                }
                DisplayMoneyValue = DisplayMoneyValue + num; 
            }
            else {
                DisplayMoneyValue = DisplayMoneyTarget;
            }
        }
        /// <summary>
        /// Backing value for the shown amount. Negative values are still stored and are only
        /// logged.
        /// </summary>
        protected long DisplayMoneyValue
        {
            get{ return displayMoney;}
            set 
            { 
                displayMoney = value; 
                if(value < 0) {
                    Debug.LogError("money<0");
                }
            }
        }

        /// <summary>
        /// Selects what the label tracks: Money for InGame and for any unlisted mode, LastWin for
        /// LastWin, TotalBet for TotalBet.
        /// </summary>
        public CurrentDisplayMoneyMode CurrDisplayMoneyMode
        {
            get { return m_DisplayMoneyMode; }
            set { m_DisplayMoneyMode = value; }
        }

        /// <summary>
        /// Returns 0 when no player is bound or the player has left, and since drops snap, the
        /// label goes straight to 0.
        /// </summary>
        protected long GetDisplayMoneyTargetValue()
        {
            if(Player == null || Player.Leave) {
                return 0;
            }
            switch(CurrDisplayMoneyMode) {
                case CurrentDisplayMoneyMode.InGame:
                    return Player.Money;
                case CurrentDisplayMoneyMode.LastWin:
                    return Player.LastWin;
                case CurrentDisplayMoneyMode.TotalBet:
                    return Player.TotalBet;
                default:
                    return Player.Money;
            }
        }
        protected Color WinColor
        {
            get { return new Color(1, 180 / 255f, 0); }
        }
        /// <summary>
        /// Mirrors the target's mode switch. It gives white for InGame, for unknown modes and for
        /// an absent or departed player, WinColor for LastWin, and the player's chip colour for
        /// TotalBet.
        /// </summary>
        protected Color GetDisplayMoneyColor()
        {
            if(Player == null || Player.Leave) {
                return Color.white;
            }
            switch(CurrDisplayMoneyMode) {
                case CurrentDisplayMoneyMode.InGame:
                    return Color.white;
                case CurrentDisplayMoneyMode.LastWin:
                    return WinColor;               
                case CurrentDisplayMoneyMode.TotalBet:
                    return GetBetColor(Player.ChipColor);
                default:
                    return Color.white;
            }
        }
        /// <summary>
        /// Maps chip colour index 0–4 to a colour; any other index gives white.
        /// </summary>
        Color GetBetColor(int _PlayerColor)
        {
            switch (_PlayerColor)
            {
                case 0://红
                    return new Color(242/255.0f, 17/255.0f, 56/255.0f);
                case 1://绿
                    return new Color(0, 179 / 255.0f, 0);
                case 2://蓝
                    return new Color(0, 162 / 255.0f, 1);
                case 3://橙
                    return new Color(1, 144 / 255.0f, 0);
                case 4://紫红
                    return new Color(204 / 255.0f, 0, 1);
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// A player must exist for viewSeat, since Player.Name is read straight away. The avatar
        /// arrives through LoadUserHeadCallback, and uid is stored before the load starts so the
        /// callback can match its result.
        /// </summary>
        public void Show()
        {
            Player = Roulette.Instance.GetPlayer(viewSeat);
            NickNameText.text = Player.Name;

            gameObject.SetActive(true);

            int logicSeat = GameLogicTable.Instance.ViewToLogicSeatNo(viewSeat);
            uid = GameLogicTable.Instance.GetUserID(logicSeat);
            Tools.HNSingleton<UserInfoModule>.Instance.LoadUserHeadIcon(uid, LoadUserHeadCallback);
        }

        void LoadUserHeadCallback (UserHeadBaseInfo info)
        {
            if (info == null)
            {
                return;
            }
            if (info.sprite == null)
            {
                return;
            }
            // Discards an icon for a different user, e.g. when Show has since rebound the seat to
            // another occupant.
            if (info.UserID != uid)
            {
                return;
            }
        
            Avatar.sprite = info.sprite;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        bool m_ForcedFading = false;
        float m_StatTime;
        bool m_Appear = false;
        float m_ManualFadeLimit = -1;
        long displayMoney;
        CurrentDisplayMoneyMode m_DisplayMoneyMode;
    }
}
