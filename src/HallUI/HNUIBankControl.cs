/*
 * Drives the hall's bank window, an animated panel with four tabs: balances,
 * deposit/withdraw/change-password, coin transfer to another player, and coin/jewel exchange.
 * Awake looks up every child control once and wires its callbacks. Input fields cache parsed
 * amounts and passwords in fields when editing ends, and the confirm buttons check those cached
 * values before passing them to BankLogic or, for exchange, straight to the platform socket.
 * Replies arrive as EventCenter events, subscribed in OnEnable and removed in OnDisable. Their
 * handlers re-read balances from PersonalData and show tips or result boxes. Opening scales the
 * background in, and closing scales it out before deactivating the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tools;
using ShareData;
using ClientPlat;
using EventHandleModel;

namespace HallUI
{
    /// <summary>
    /// Expects a child named BG holding CloseButton, ButtonTab and content/Tab with the exact
    /// sub-paths used in FindChild. A missing path gives a null Transform, and the chained
    /// GetComponent call then throws inside Awake.
    /// </summary>
    public class HNUIBankControl : MonoBehaviour
    {
        /// <summary>
        /// 银行窗口界面
        /// </summary>

        RectTransform BG;                   //背景框

        #region 按键
        Button InfoButton;                  //资料界面
        Button DonateButton;                //转账界面
        Button BankButton;                  //银行界面
        Button ExchangeBtn;         //兑换按钮
        #endregion

        #region 资料
        Transform InfoPanel;                //资料面板
        #endregion

        #region 兑换
        Transform ExchangePnl;
        Text moneyCount;
        Text jewelCount;
        Button ExchBtn;         //兑换按钮
        Button resultSureBtn;
        InputField moneyInput;
        /// <summary>
        /// Picks the message RequestExch sends. When false, sub-code 6 goes out; when true,
        /// sub-code 7, both under main code 136.
        /// </summary>
        bool MoneyToJewel;
        Transform exchResult;
        #endregion

        #region 资料
        Text InfoWalletNumText;           //钱包金币数值
        Text InfoBankNumText;              //银行金币数值


        #endregion

        #region 转账
        Transform DonatePanel;             //转账面板

        Toggle SelectIdToggle;              //按id转账开关
        Toggle SelectNickNameToggle;        //按昵称转账开关

        Text DonateTargetInputTitleText;               //目标用户标题
        InputField DonateTargetInput;                  //目标用户输入栏
        Text DonateTargetTipText;                      //昵称、id提示

        InputField DonateNumInput;                     //转账金额输入
        InputField DonatePsdInput;                     //转账银行密码输入

        Button SureDonateButton;                       //转账确认按钮
        #endregion

        #region 银行
        Transform BankPanel;               //银行面板

        Text BankWalletNumText;           //钱包金币数值
        Text BankNumText;                  //银行金币数值

        Toggle SelectStoreToggle;         //存开关
        Toggle SelectDrawToggle;          //取开关
        Toggle SelectModifyPsdToggle;     //改密码开关

        Transform DrawPanel;            //取面板
        InputField DrawNumInput;        //取数量输入
        InputField DrawPsdInput;        //取银行密码输入
        Button SureDrawButton;          //取确认按钮

        Transform ModifyPsdPanel;       //改密码面板
        InputField OldPsdInput;         //旧密码输入
        InputField NewPsdInput;         //新密码输入
        Button SureMotifyButton;        //改密码确认按钮

        Transform StorePanel;           //存面板
        InputField StoreNumInput;       //存数量输入
        Button SureStoreButton;         //存确认按钮
        #endregion

        Button CloseButton;             //退出按钮

        BankLogic logic;

        /// <summary>
        /// Caches filled by end-edit callbacks and read by the submit methods. They hold the last
        /// committed text of each field, not what the field shows at click time.
        /// </summary>
        private string drawpsd = string.Empty;
        private string donatepsd = string.Empty;
        /// <summary>
        /// Zero doubles as "no amount entered", which SubmitStore and SubmitDraw reject with a
        /// prompt.
        /// </summary>
        private long storeNm;
        private long drawNum;

        /// <summary>
        /// Mirror the two transfer toggles. GetDonateTarget tests each flag on its own to decide
        /// how to read the typed target.
        /// </summary>
        private bool isSelectID = false;   //按id转账选择
        private bool isSelectNick = false; //按昵称转账选择

        private long donateNum;

        /// <summary>
        /// Together these describe the transfer target. One comes from the typed value and the
        /// other from the lookup reply, and SubmitDonate needs both: a non-empty nickname and a
        /// non-zero uid.
        /// </summary>
        private int DonateTargetUid = 0;
        private string DonateTargetNickname = string.Empty;

        /// <summary>
        /// Balance labels on the exchange tab itself, filled by UpdateDate. They are separate from
        /// moneyCount and jewelCount, which sit in the exchange result popup.
        /// </summary>
        private Text moneys;
        private Text jewels;

        private void Awake()
        {
            // Shared BankLogic instance that sends the bank requests. OnDestroy tells it to
            // destroy itself.
            logic = HNSingleton<BankLogic>.Instance;
            FindChild();
            // The window starts collapsed. OnEnable tweens BG back to full scale, so it grows in
            // each time it is shown.
            BG.localScale = Vector3.zero;
            gameObject.SetActive(false);
        }

        void FindChild()
        {
            // Transform.FindChild searches by relative path, so "content/Tab" style paths below
            // walk several levels down.
            BG = transform.FindChild("BG").GetComponent<RectTransform>();

            CloseButton = BG.FindChild("CloseButton").GetComponent<Button>();
            // Close does not deactivate at once: it runs a shrink tween first and hides on
            // completion.
            CloseButton.onClick.AddListener(Close);

            #region 按键
            Transform ButtonTab = BG.FindChild("ButtonTab");

            InfoButton = ButtonTab.FindChild("InfoButton").GetComponent<Button>();
            InfoButton.onClick.AddListener(ShowInfoPanel);

            DonateButton = ButtonTab.FindChild("DonateButton").GetComponent<Button>();
            DonateButton.onClick.AddListener(ShowDonatePanel);

            BankButton = ButtonTab.FindChild("BankButton").GetComponent<Button>();
            BankButton.onClick.AddListener(ShowBankPanel);

            ExchangeBtn = ButtonTab.FindChild("ExchangeBtn").GetComponent<Button>();
            ExchangeBtn.onClick.AddListener(ShowExchangePanel);
            #endregion


            // Common parent of the info, bank, transfer and exchange panels. The Show* methods
            // switch between them by toggling their active state.
            Transform Tab = BG.FindChild("content/Tab");

            #region --银行界面
            BankPanel = Tab.FindChild("BankPanel");

            BankWalletNumText = BankPanel.FindChild("InfoPanel/Wallet/walletNum").GetComponent<Text>();
            BankNumText = BankPanel.FindChild("InfoPanel/bank/BankNum").GetComponent<Text>();

            SelectStoreToggle = BankPanel.FindChild("Operate/TogglePanel/SelecStore").GetComponent<Toggle>();
            // Each toggle passes its new state to a method that shows or hides its own sub-panel,
            // so sub-panel visibility follows the toggles directly.
            SelectStoreToggle.onValueChanged.AddListener(SelectStore);
            SelectDrawToggle = BankPanel.FindChild("Operate/TogglePanel/SelectDraw").GetComponent<Toggle>();
            SelectDrawToggle.onValueChanged.AddListener(SelectDraw);
            SelectModifyPsdToggle = BankPanel.FindChild("Operate/TogglePanel/SelecMotifyPsd").GetComponent<Toggle>();
            SelectModifyPsdToggle.onValueChanged.AddListener(SelectModifyPsd);

            //取金币
            DrawPanel = BankPanel.FindChild("DrawPanel");
            DrawNumInput = DrawPanel.FindChild("DrawNum/InputField").GetComponent<InputField>();
            // onEndEdit fires when editing finishes (submit or focus loss). The cached drawNum is
            // updated then, before the confirm button can be pressed.
            DrawNumInput.onEndEdit.AddListener(GetDrawnum);
            DrawPsdInput = DrawPanel.FindChild("PassWord/InputField").GetComponent<InputField>();
            DrawPsdInput.onEndEdit.AddListener(GetDrawPsd);
            SureDrawButton = DrawPanel.FindChild("Button/sure").GetComponent<Button>();
            SureDrawButton.onClick.AddListener(SubmitDraw);

            //存金币
            StorePanel = BankPanel.FindChild("StorePanel");
            StoreNumInput = StorePanel.FindChild("StoreNum/InputField").GetComponent<InputField>();
            StoreNumInput.onEndEdit.AddListener(GetStorenum);
            SureStoreButton = StorePanel.FindChild("Button/sure").GetComponent<Button>();
            SureStoreButton.onClick.AddListener(SubmitStore);


            //修改密码
            ModifyPsdPanel = BankPanel.FindChild("MotifyPsdPanel");
            // The password-change fields get no end-edit listener. SureModifyPsd reads their text
            // directly when the button is clicked.
            OldPsdInput = ModifyPsdPanel.FindChild("OldPsd/InputField").GetComponent<InputField>();
            NewPsdInput = ModifyPsdPanel.FindChild("newPsd/InputField").GetComponent<InputField>();
            SureMotifyButton = ModifyPsdPanel.FindChild("Button/sure").GetComponent<Button>();
            SureMotifyButton.onClick.AddListener(SureModifyPsd);
            #endregion



            #region --转账界面
            //数量
            DonatePanel = Tab.FindChild("DonatePanel");

            SelectIdToggle = DonatePanel.FindChild("SelectType/SelectID").GetComponent<Toggle>();
            SelectIdToggle.onValueChanged.AddListener(SelectDonateID);
            SelectNickNameToggle = DonatePanel.FindChild("SelectType/SelectNickName").GetComponent<Toggle>();
            SelectNickNameToggle.onValueChanged.AddListener(SelectDonateNick);

            DonateTargetInput = DonatePanel.FindChild("Target/InputField").GetComponent<InputField>();
            DonateTargetInput.onEndEdit.AddListener(GetDonateTarget);

            DonateTargetInputTitleText = DonatePanel.FindChild("Target/Title").GetComponent<Text>();
            DonateTargetTipText = DonatePanel.FindChild("Target/Tip").GetComponent<Text>();
            // The nickname/uid hint starts at zero scale. It is only grown to full size when a
            // lookup reply finds the target.
            DonateTargetTipText.transform.DOScale(Vector3.zero, 0.1f);


            DonateNumInput = DonatePanel.FindChild("DonateNum/InputField").GetComponent<InputField>();
            DonateNumInput.onEndEdit.AddListener(GetDonateNum);
            DonatePsdInput = DonatePanel.FindChild("Password/InputField").GetComponent<InputField>();
            DonatePsdInput.onEndEdit.AddListener(GetDonatePsd);
            SureDonateButton = DonatePanel.FindChild("Button/sure").GetComponent<Button>();
            SureDonateButton.onClick.AddListener(SubmitDonate);

            //面板2资料
            InfoPanel = Tab.FindChild("InfoPanel");
            InfoWalletNumText = InfoPanel.FindChild("Wallet/walletNum").GetComponent<Text>();
            InfoBankNumText = InfoPanel.FindChild("bank/BankNum").GetComponent<Text>();
            #endregion





            #region --兑换界面
            ExchangePnl = Tab.FindChild("ExchangePnl");
            ExchBtn = ExchangePnl.FindChild("Exchange/exchBtn").GetComponent<Button>();
            // The exchange amount is not cached. RequestExch reads moneyInput.text only when the
            // button is clicked.
            ExchBtn.onClick.AddListener(RequestExch);
            moneyInput = ExchangePnl.FindChild("MoneyInput/InputField").GetComponent<InputField>();
            exchResult = ExchangePnl.FindChild("exchResult");
            moneyCount = exchResult.FindChild("bg/ExchDetail/GoldNum").GetComponent<Text>();
            jewelCount = exchResult.FindChild("bg/ExchDetail/diamondNum").GetComponent<Text>();
            resultSureBtn = exchResult.FindChild("bg/sureBtn").GetComponent<Button>();
            // Confirming the result popup hides it and makes the exchange tab button clickable
            // again.
            resultSureBtn.onClick.AddListener(HideResult);

            moneys = ExchangePnl.FindChild("money/moneyNum").GetComponent<Text>();
            jewels = ExchangePnl.FindChild("diamond/diamondNum").GetComponent<Text>();
            #endregion






        }

        void RequestExch()
        {
            // Builds the exchange request from the logged-in user's id and sends it over
            // PlatFormSocket directly rather than through BankLogic.
            MSG_GP_S_MONEY_TO_JEWEL data = new MSG_GP_S_MONEY_TO_JEWEL();
            data.iUserID = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
            long money;
            // TryParse rejects empty text, non-digits and values outside the long range, such as
            // "9223372036854775808". A shown tip then aborts the request. Only parsing is checked,
            // so any value that parses, "0" included, is sent as typed.
            if (!long.TryParse(moneyInput.text, out money))
            {
                TextTip.Instance.ShowTip("请输入合法的数字", false);
                return;
            }
            data.i64Money = money;
            // The 136/6 and 136/7 pairs differ only in sub-code, and MoneyToJewel alone picks
            // between them.
            if (!MoneyToJewel)
            {
                PlatFormSocket.Instance.SendData(136u, 6u, data);
            }
            else
            {
                PlatFormSocket.Instance.SendData(136u, 7u, data);
            }
            
        }

        void OnEnable()
        {
            // Listeners are registered before RequestOpenBank so that the Bank_Open_Event reply is
            // handled and refreshes the balance labels.
            AddEventListener();
            logic.RequestOpenBank();//请求开启银行界面
            // The hall-wide OnPropWindow flag stays true while this window is enabled. OnDisable
            // resets it.
            HallUIControl.Instance.OnPropWindow = true;
            // Every opening lands on the info tab. That refreshes the balances and wipes any
            // draw/store amounts and draw password left from the last visit.
            ShowInfoPanel();

            BG.DOScale(Vector3.one, 1);
        }

        void Start()
        {
            // Start runs once, after the first enable, so the transfer tab button is hidden for
            // the object's lifetime when the transfer feature is off.
            if (!HNSingleton<FeatureConfig>.Instance.FeatureIsOpen(FeatureType.transfer))
            {
                DonateButton.gameObject.SetActive(false);
            }
        }

        void OnDisable()
        {
            // Runs on every deactivation, including the Hide at the end of Close. Listeners are
            // removed here so handlers never touch the UI while it is inactive.
            HallUIControl.Instance.OnPropWindow = false;
            RemoveEventListener();

        }

        private void OnDestroy()
        {
            // The null check plus the reset below make DestroySelf run at most once for this
            // window.
            if (logic != null)
            {
                logic.DestroySelf();
                logic = null;
            }
        }


        /// <summary>
        /// 显示信息面板
        /// </summary>
        void ShowInfoPanel()
        {
            // Each Show* method follows one pattern: activate one panel, deactivate the other
            // three, and make only the current tab's button non-interactable to mark it as
            // selected.
            UpdateMoney();
            ExchangePnl.gameObject.SetActive(false);
            BankPanel.gameObject.SetActive(false);
            DonatePanel.gameObject.SetActive(false);
            InfoPanel.gameObject.SetActive(true);

            InfoButton.interactable = false;
            BankButton.interactable = true;
            DonateButton.interactable = true;
            ExchangeBtn.interactable = true;

            // The input texts are cleared together with the cached storeNm, drawNum and drawpsd.
            ClearInput();
        }

        /// <summary>
        /// 显示转账面板
        /// </summary>
        void ShowDonatePanel()
        {
            ExchangePnl.gameObject.SetActive(false);
            BankPanel.gameObject.SetActive(false);
            InfoPanel.gameObject.SetActive(false);
            DonatePanel.gameObject.SetActive(true);
            // The hint from a previous lookup is collapsed on every entry to the transfer tab.
            DonateTargetTipText.transform.localScale = Vector3.zero;

            // Assigning isOn raises onValueChanged only when the value actually changes. The flags
            // are therefore also set directly, so they stay correct when the toggles were already
            // in this state and no callback ran.
            SelectIdToggle.isOn = true;
            SelectNickNameToggle.isOn = false;
            isSelectID = true;
            isSelectNick = false;

            InfoButton.interactable = true;
            BankButton.interactable = true;
            DonateButton.interactable = false;
            ExchangeBtn.interactable = true;
        }
        /// <summary>
        /// 显示银行面板
        /// </summary>
        void ShowBankPanel()
        {
            ExchangePnl.gameObject.SetActive(false);
            DonatePanel.gameObject.SetActive(false);
            InfoPanel.gameObject.SetActive(false);
            BankPanel.gameObject.SetActive(true);

            // Withdraw is the default bank sub-panel. If the toggle was already on, no event
            // fires, but DrawPanel is then already visible.
            SelectDrawToggle.isOn = true;
            UpdateMoney();

            InfoButton.interactable = true;
            BankButton.interactable = false;
            DonateButton.interactable = true;
            ExchangeBtn.interactable = true;
        }


        void ShowExchangePanel()
        {
            // UpdateDate fills the tab's own balance labels from PersonalData. InitExWindow,
            // called last, pre-fills the popup labels with the same numbers.
            UpdateDate();
            BankPanel.gameObject.SetActive(false);
            DonatePanel.gameObject.SetActive(false);
            InfoPanel.gameObject.SetActive(false);

            ExchangePnl.gameObject.SetActive(true);

            InfoButton.interactable = true;
            BankButton.interactable = true;
            DonateButton.interactable = true;
            ExchangeBtn.interactable = false;

            InitExWindow();
        }

        void UpdateDate()
        {
            moneys.text = HNSingleton<PersonalData>.Instance.UserInfo.Money.ToString();
            jewels.text = HNSingleton<PersonalData>.Instance.UserInfo.Jewels.ToString();
        }
        #region 银行开关
        /// <summary>
        /// 存开关
        /// </summary>
        /// <param name="select"></param>
        public void SelectStore(bool select)
        {
            // Only hides or shows the panel. Cached amounts and passwords are left as they are.
            StorePanel.gameObject.SetActive(select);
        }

        /// <summary>
        /// 取开关
        /// </summary>
        /// <param name="select"></param>
        public void SelectDraw(bool select)
        {
            DrawPanel.gameObject.SetActive(select);
        }

        /// <summary>
        /// motifypsd开关
        /// </summary>
        /// <param name="select"></param>
        void SelectModifyPsd(bool select)
        {
            ModifyPsdPanel.gameObject.SetActive(select);
        }
        #endregion

        #region 存金币
        /// <summary>
        /// 获取存金币数
        /// </summary>
        /// <param name="value"></param>
        public void GetStorenum(string value)
        {
            // An empty field is no amount, so SubmitStore shows its "enter an amount" prompt.
            if (string.IsNullOrEmpty(value))
            {
                storeNm = 0;
                return;
            }

            try
            {
                // Int64.Parse throws FormatException on text like "12a" and OverflowException past
                // the long range. Either way the catch resets the amount to zero and empties the
                // field.
                storeNm = Int64.Parse(value);
            }
            catch (Exception ex)
            {
                HNLogger.LogException(ex);
                storeNm = 0;
                StoreNumInput.text = string.Empty;
                TextTip.Instance.ShowTip("请输入合法的数字", false);
            }
        }
        #endregion


        #region 取金币
        /// <summary>
        /// 获取取的金币数
        /// </summary>
        /// <param name="value"></param>
        public void GetDrawnum(string value)
        {
            // An empty field returns here without touching drawNum. Unlike GetStorenum, a
            // previously parsed amount therefore stays cached and is what SubmitDraw sends.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }


            try
            {
                drawNum = Int64.Parse(value);
            }
            catch (Exception ex)
            {
                HNLogger.LogException(ex);
                drawNum = 0;
                DrawNumInput.text = string.Empty;
                TextTip.Instance.ShowTip("请输入合法的数字", false);
            }
        }

        /// <summary>
        /// 获取取的金币数的密码
        /// </summary>
        /// <param name="psd"></param>
        public void GetDrawPsd(string psd)
        {
            // Stored exactly as typed. SubmitDraw treats an empty string as "no password entered".
            drawpsd = psd;
        }
        #endregion


        /// <summary>
        /// 提交存金币
        /// </summary>
        public void SubmitStore()
        {
            // Checks run in order: amount present, then amount not above the wallet Money held in
            // PersonalData. For example, with Money 500, a storeNm of 800 shows the shortage tip
            // and sends nothing.
            if (storeNm == 0)
            {
                TextTip.Instance.ShowTip("请输入存入金额!");
            }
            else if (storeNm > HNSingleton<PersonalData>.Instance.UserInfo.Money)
            {
                TextTip.Instance.ShowTip("金币不足!");
            }
            else
            {
                logic.RequestStoreMoney(storeNm);
            }
        }
        /// <summary>
        /// 提交取金币
        /// </summary>
        public void SubmitDraw()
        {
            // Only the presence of an amount and a password is checked here. The amount is not
            // compared with the bank balance before the request goes out.
            if (drawNum == 0)
            {
                TextTip.Instance.ShowTip("请输入取出金额!");
            }
            else if (string.IsNullOrEmpty(drawpsd))
            {
                TextTip.Instance.ShowTip("请输入银行密码!默认为登录密码");
            }
            else
            {
                logic.RequestGetMoney(drawNum, drawpsd);
            }
        }
        /// <summary>
        /// 提交转账金币
        /// </summary>
        public void SubmitDonate()
        {
            // Checks run in order: amount, then password, then target. Each failure shows one tip
            // and returns, so the user fixes one problem at a time.
            if (donateNum == 0)
            {
                TextTip.Instance.ShowTip("请输入转账金额");
                return;
            }
            else if (string.IsNullOrEmpty(donatepsd))
            {
                TextTip.Instance.ShowTip("请输入银行密码!默认为登录密码");
                return;
            }
            else if (string.IsNullOrEmpty(DonateTargetNickname) || DonateTargetUid == 0)
            {
                TextTip.Instance.ShowTip("请输入转账目标用户id或者昵称");
                return;
            }

            // The confirmation text repeats the resolved nickname, uid and amount. The request is
            // only sent through SureDonate if the box's confirm callback is invoked.
            string tip = string.Format("转账前请确认以下转账信息,@是否确认转账?@@目标用户:昵称:{0}(ID:{1})@@转账数额:{2}金币", DonateTargetNickname,
                DonateTargetUid, donateNum);
            UIShowBox.Instance.ShowBoxMsg(tip, SureDonate);
        }

        private void SureDonate()
        {
            // isSelectID tells BankLogic which of the two identifiers was typed by the user and
            // which one came back from the lookup.
            logic.RequestTransfer(DonateTargetNickname, DonateTargetUid, isSelectID, donatepsd, donateNum);
        }

        private void SureModifyPsd()
        {
            // Any rejected entry clears both password fields. An accepted one leaves them filled
            // until HandlerBankModifyPsdEvent clears them on the reply.
            if (string.IsNullOrEmpty(OldPsdInput.text))
            {
                TextTip.Instance.ShowTip("旧密码输入不能为空，请重新填写.");
                OldPsdInput.text = string.Empty;
                NewPsdInput.text = string.Empty;
            }
            else if (string.IsNullOrEmpty(NewPsdInput.text))
            {
                TextTip.Instance.ShowTip("新密码输入不能为空，请重新填写.");
                OldPsdInput.text = string.Empty;
                NewPsdInput.text = string.Empty;
            }
            else if (NewPsdInput.text == OldPsdInput.text)
            {
                TextTip.Instance.ShowTip("新旧密码输入不能一样，请重新填写.");
                OldPsdInput.text = string.Empty;
                NewPsdInput.text = string.Empty;
            }
            else
            {
                logic.RequestModifyPsd(OldPsdInput.text, NewPsdInput.text);
            }
        }



        #region 转账

        /// <summary>
        /// 选择按id转账
        /// </summary>
        /// <param name="select"></param>
        private void SelectDonateID(bool select)
        {
            // Turning the toggle off only records false. Turning it on clears the typed target,
            // hides the hint and relabels the field, but the previous DonateTargetUid and
            // DonateTargetNickname values are kept.
            isSelectID = select;
            if (isSelectID)
            {
                DonateTargetInput.text = string.Empty;
                DonateTargetTipText.transform.localScale = Vector3.zero;
                DonateTargetInputTitleText.text = "对方id:";
            }
        }

        /// <summary>
        /// 选择按昵称转账
        /// </summary>
        /// <param name="select"></param>
        private void SelectDonateNick(bool select)
        {
            // Same handling as SelectDonateID, for lookup by nickname.
            isSelectNick = select;
            if (isSelectNick)
            {
                DonateTargetInput.text = string.Empty;
                DonateTargetTipText.transform.localScale = Vector3.zero;
                DonateTargetInputTitleText.text = "对方昵称:";
            }
        }

        /// <summary>
        /// 获取转账金币数
        /// </summary>
        /// <param name="value"></param>
        private void GetDonateNum(string value)
        {
            // Empty input is ignored, leaving the previous donateNum cached.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            try
            {
                donateNum = Int64.Parse(value);
            }
            catch (Exception ex)
            {
                HNLogger.LogException(ex);
                donateNum = 0;
                DonateNumInput.text = string.Empty;
                TextTip.Instance.ShowTip("请输入合法的数字", false);
            }
        }

        /// <summary>
        /// 获取转账目标对象的id或昵称
        /// </summary>
        /// <param name="value"></param>
        private void GetDonateTarget(string value)
        {
            // Empty input is ignored, so the previously resolved target stays in place.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (isSelectID)
            {
                // Id mode accepts only text that the toolkit's IsInteger approves. Anything else
                // clears the field and the hint, and no lookup is made.
                if (!Tools.HNNetToolKit.Instance.IsInteger(value))
                {
                    TextTip.Instance.ShowTip("请输入正确的用户id", false);
                    DonateTargetInput.text = string.Empty;
                    DonateTargetTipText.transform.localScale = Vector3.zero;
                    return;
                }
                else
                {
                    DonateTargetUid = int.Parse(value);
                    // The typed uid is stored at once and its nickname is requested.
                    // HandlerQueryNickOrUidResultEvent fills in the nickname when the reply
                    // arrives.
                    HNSingleton<PersonalCenter>.Instance.QueryNicknameByUid(DonateTargetUid);
                }
            }

            if (isSelectNick)
            {
                DonateTargetNickname = value;
                // The typed nickname is stored at once and its uid is requested. The reply sets
                // DonateTargetUid in HandlerQueryNickOrUidResultEvent.
                HNSingleton<PersonalCenter>.Instance.QueryUidByNickname(DonateTargetNickname);
            }
        }

        /// <summary>
        /// 获取转账目标金币密码
        /// </summary>
        /// <param name="value"></param>
        private void GetDonatePsd(string value)
        {
            donatepsd = value;
        }

        #endregion




        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void Close()
        {
            // Hide runs from the tween's OnComplete, so the object is deactivated, and OnDisable
            // runs, only after the half-second shrink ends.
            BG.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);
        }

        void Hide()
        {
            gameObject.SetActive(false);
        }

        #region 监听与发送事件

        /// <summary>
        /// 网络监听
        /// </summary>
        private void AddEventListener()
        {
            // Seven subscriptions, each mirrored in RemoveEventListener. A handler added here
            // needs a matching removal there, or it keeps firing while the window is closed.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Bank_Open_Event, HandlerBankOpenEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Bank_StoreAndDrawResult_Event, HandlerStoreAndDrawResultEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Hall_QueryNickOrUid, HandlerQueryNickOrUidResultEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Brank_TransferResult_Event, HandlerBankTransferResultEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.JewelToMoney_Event, RefreshMoneyHandler);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.MoneyToJewel_Event, RefreshMoneyHandler2);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Bank_MondifyPSD_Event, HandlerBankModifyPsdEvent);

        }

        void InitExWindow()
        {
            // Seeds the result popup with the current balances. The exchange handlers later
            // overwrite them with the server's figures.
            moneyCount.text = HNSingleton<PersonalData>.Instance.UserInfo.Money.ToString();
            jewelCount.text = HNSingleton<PersonalData>.Instance.UserInfo.Jewels.ToString();
        }
        /// <summary>
        /// 金币刷新
        /// </summary>
        /// <param name="evt"></param>
        void RefreshMoneyHandler(IEvent evt)
        {
            // The as-cast assumes the event really is a JewelToMoneyEvent. Any other type yields
            // null and the next line throws.
            HallEvent.JewelToMoneyEvent exchCardRes = evt as HallEvent.JewelToMoneyEvent;
            moneyCount.text = exchCardRes.MoneyRes.i64MoneyEx.ToString();
            jewelCount.text = exchCardRes.MoneyRes.i64Jewels.ToString();

            exchResult.gameObject.SetActive(true);

            // Locks the exchange tab button while the result popup is open. HideResult unlocks it.
            ExchangeBtn.interactable = false;
        }
        /// <summary>
        /// 兑换钻石刷新
        /// </summary>
        /// <param name="evt"></param>
        void RefreshMoneyHandler2(IEvent evt)
        {
            HallEvent.MoneyToJewelEvent exchCardRes = evt as HallEvent.MoneyToJewelEvent;
            // iResult 1 shows the popup with the returned money and jewel totals. Result 3 shows
            // the insufficient-balance tip, and any other code shows a generic error tip for two
            // seconds.
            if (exchCardRes.MoneyRes.iResult == 1)
            {
                moneyCount.text = exchCardRes.MoneyRes.i64Money.ToString();
                jewelCount.text = exchCardRes.MoneyRes.iJewels.ToString();

                exchResult.gameObject.SetActive(true);

                ExchangeBtn.interactable = false;
            }
            else if (exchCardRes.MoneyRes.iResult == 3)
            {
                TextTip.Instance.ShowTip("余额不足", 2f);
            }
            else
            {
                TextTip.Instance.ShowTip("未知错误", 2f);
            }
        }
        void HideResult()
        {
            exchResult.gameObject.SetActive(false);
            ExchangeBtn.interactable = true;
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        private void RemoveEventListener()
        {
            // The null check allows OnDisable to run when the EventCenter singleton is already
            // gone, so removal is skipped instead of throwing.
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Bank_Open_Event, HandlerBankOpenEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Bank_StoreAndDrawResult_Event, HandlerStoreAndDrawResultEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Hall_QueryNickOrUid, HandlerQueryNickOrUidResultEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Brank_TransferResult_Event, HandlerBankTransferResultEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.JewelToMoney_Event, RefreshMoneyHandler);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.MoneyToJewel_Event, RefreshMoneyHandler2);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Bank_MondifyPSD_Event, HandlerBankModifyPsdEvent);
            }
        }


        /// <summary>
        /// 更新金币显示
        /// </summary>
        private void UpdateMoney()
        {
            // Writes the same two PersonalData figures into both the info tab and the bank tab, so
            // whichever tab is visible shows the same balances.
            InfoWalletNumText.text = HNSingleton<PersonalData>.Instance.UserInfo.Money.ToString();
            InfoBankNumText.text = HNSingleton<PersonalData>.Instance.UserInfo.BankMoney.ToString();

            BankWalletNumText.text = HNSingleton<PersonalData>.Instance.UserInfo.Money.ToString();
            BankNumText.text = HNSingleton<PersonalData>.Instance.UserInfo.BankMoney.ToString();
        }

        /// <summary>
        /// 打开银行事件
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerBankOpenEvent(IEvent evt)
        {
            // The reply itself is not read. Balances are re-read from PersonalData, which is
            // assumed to be updated before this event is raised.
            UpdateMoney();
        }


        /// <summary>
        /// 处理存取结果事件
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerStoreAndDrawResultEvent(IEvent evt)
        {
            HallEvent.HNTipEvent tipe = evt as HallEvent.HNTipEvent;
            // ShowInfoPanel is the box's callback. Confirming the result therefore switches to the
            // info tab, refreshes balances and clears the draw/store inputs.
            UIShowBox.Instance.ShowBoxMsg(tipe.Tip, ShowInfoPanel);
            PersonInfoWindow.Instance.UpdateMoneyShow();
        }

        private void ClearInput()
        {
            DrawNumInput.text = string.Empty;
            DrawPsdInput.text = string.Empty;
            StoreNumInput.text = string.Empty;
            drawNum = 0;
            drawpsd = string.Empty;
            storeNm = 0;
        }

        /// <summary>
        /// 转账结果
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerBankTransferResultEvent(IEvent evt)
        {
            HallEvent.HNBankTransferResultEvent resultEvent = evt as HallEvent.HNBankTransferResultEvent;
            // Only the result and the balances are refreshed. Transfer amount, password and target
            // stay cached for another attempt.
            UIShowBox.Instance.ShowBoxMsg(resultEvent.Tip);
            PersonInfoWindow.Instance.UpdateMoneyShow();
            UpdateMoney();
        }



        /// <summary>
        /// 通过昵称查找uid 或者通过uid查找昵称的结果
        /// </summary>
        /// <param name="evt"></param>
        void HandlerQueryNickOrUidResultEvent(IEvent evt)
        {
            HallEvent.HNQueryNickOrUidResultEvent result = evt as HallEvent.HNQueryNickOrUidResultEvent;
            // isNickName marks a reply carrying a nickname, the answer to a lookup by uid. An
            // empty nickname means no player has that uid, and SubmitDonate then stays blocked.
            if (result.isNickName)
            {
                DonateTargetNickname = result.NickName;
                if (string.IsNullOrEmpty(DonateTargetNickname))
                {
                    TextTip.Instance.ShowTip(string.Format("玩家 uid:{0} 不存在!", DonateTargetUid));
                    DonateTargetInput.text = string.Empty;
                }
                else
                {
                    //获取到昵称
                    DonateTargetTipText.text = string.Format("昵称:({0})", DonateTargetNickname);
                    DonateTargetTipText.transform.DOScale(Vector3.one, 0.5f);
                }
            }
            else
            {
                DonateTargetUid = result.Uid;
                // A uid of 0 means no player has that nickname. The zero keeps SubmitDonate
                // blocked until a lookup succeeds.
                if (DonateTargetUid == 0)
                {
                    TextTip.Instance.ShowTip(string.Format("玩家 昵称:{0} 不存在!", DonateTargetNickname));
                    DonateTargetInput.text = string.Empty;
                }
                else
                {
                    //获取到uid
                    DonateTargetTipText.text = string.Format("Uid:({0})", DonateTargetUid);
                    DonateTargetTipText.transform.DOScale(Vector3.one, 0.5f);
                }
            }
        }
        /// <summary>
        /// 请求修改密码结果
        /// </summary>
        /// <param name="evt"></param>
        void HandlerBankModifyPsdEvent(IEvent evt)
        {
            // The server's tip is shown whether or not the change succeeded, and both fields are
            // emptied either way.
            HallEvent.HNBankModifyPsdEvent result = evt as HallEvent.HNBankModifyPsdEvent;
            TextTip.Instance.ShowTip(result.Tip);
            OldPsdInput.text = string.Empty;
            NewPsdInput.text = string.Empty;
        }

        #endregion
    }
}
