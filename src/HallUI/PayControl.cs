/*
 * Drives the hall's recharge window. When enabled, it shows a pay-method chooser, or goes straight
 * to the goods list when PayType.AppStore is the only available method. Choosing a method through
 * SelectPay opens the card panel or the goods list. Choosing a good through Pay either opens a web
 * pay page (on Windows or in the editor) or asks the recharge server for an order, whose ID
 * CreatOrderCallback hands to the native pay call. StartQueryOrderDetail later checks the order
 * result and, on success, requests bank data so the money text refreshes through Bank_Open_Event.
 * SelectPayType and Good are shared state that must be set before the order and pay steps read
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Tools;
using UnityEngine.UI;
using LitJson;
using HNPlugin;
using UnityEngine.Events;
using ShareData;
using ClientPlat;

namespace HallUI
{
    public class PayControl : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it is only usable after this component has awakened, and the most
        /// recently awakened instance wins.
        /// </summary>
        public static PayControl Instance;
        /// <summary>
        /// Set by SelectPay or by the AppStore-only branch of ShowPaySelectPanel; read by Pay,
        /// CreatOrderCallback's DoPay, StartQueryOrderDetail and the return-button wiring.
        /// </summary>
        public PayType SelectPayType;
        /// <summary>
        /// Last good passed to Pay; DoPay and PaySkip read PayRMB and Remark from it when they run,
        /// not when the order was requested.
        /// </summary>
        private Goods Good;
        private bool isPaying = false;
        private GoodsManager GoodsPanel;
        private Transform PaySelectpanel;
        private Text money;
        private Text PayTipText;
        private Button ReturnButton;
        private RectTransform Bg;
        private HNCardPayControl CardPay;
        /// <summary>
        /// Shown only when PayTypeAvaible is empty.
        /// </summary>
        private string payTipStr = "充值请联系客服 QQ号 100000000";
        void Awake()
        {
            Instance = this;

            // Lookups happen in Awake so the panel switching in OnEnable can use them; child names
            // must match the hierarchy or GetComponent on a null Transform throws.
            FindChild();
        }
        void FindChild()
        {
            Bg = transform.FindChild("bg").GetComponent<RectTransform>();
            PaySelectpanel = Bg.FindChild("payTypeSelect");
            GoodsPanel = Bg.FindChild("shopPanel").GetComponent<GoodsManager>();
            money = Bg.FindChild("money").GetComponent<Text>();
            ReturnButton = Bg.FindChild("ReturnButton").GetComponent<Button>();
            PayTipText = Bg.FindChild("PayTip").GetComponent<Text>();
            // The card pay component is added at runtime rather than found on the panel.
            CardPay = Bg.FindChild("CardPayPanel").gameObject.AddComponent<HNCardPayControl>();


        }
        void OnEnable()
        {
            // Registered here and removed in OnDisable, so bank events refresh the money text only
            // while this window is active.
            AddEventListener();
            UpdateMoney();
            ShowPaySelectPanel();
            HallUIControl.Instance.OnPropWindow = true;
            // QuitPayWindow scales Bg back to zero before deactivating, so each opening animates
            // up from zero.
            Bg.DOScale(Vector3.one, 0.5f);
        }
        void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;

            RemoveEventListener();
        }
        /// <summary>
        /// 更新财富显示
        /// </summary>
        public void UpdateMoney()
        {
            // Shows the cached value in PersonalData; the server is queried separately through
            // RequestUpdateMoney.
            money.text = HNSingleton<PersonalData>.Instance.UserInfo.Money.ToString();
        }
        //选择性的显示支付方式
        void ShowPaySelectPanel()
        {
            //只有苹果支付可以用
            if (HNSingleton<PayConfig>.Instance.PayTypeAvaible.Count == 1 && HNSingleton<PayConfig>.Instance.PayTypeAvaible[0] == PayType.AppStore)
            {
                // Example: PayTypeAvaible = [AppStore] skips the chooser, and because
                // SelectPayType is AppStore, ShowShopListPanel leaves the return button closing
                // the window.
                SelectPayType = PayType.AppStore;
                //不需要选择支付方式，直接展示商店列表
                ReturnButton.onClick.AddListener(QuitPayWindow);
                ShowShopListPanel();
                return;
            }
            //有多种支付方式可用
            GoodsPanel.gameObject.SetActive(false);
            PaySelectpanel.gameObject.SetActive(true);
            CardPay.gameObject.SetActive(false);
            // ShowShopListPanel may have pointed the return button back to this chooser; clearing
            // first keeps a single handler.
            ReturnButton.onClick.RemoveAllListeners();
            ReturnButton.onClick.AddListener(QuitPayWindow);
            // An empty list means no method is usable, so the contact tip replaces the choices.
            if (HNSingleton<PayConfig>.Instance.PayTypeAvaible.Count < 1)
            {
                PayTipText.gameObject.SetActive(true);
                PayTipText.text = payTipStr;
            }
            else
            {
                PayTipText.gameObject.SetActive(false);
            }
        }
        //显示充值卡充值界面
        void ShowCardPointPanle()
        {
            PaySelectpanel.gameObject.SetActive(false);
            GoodsPanel.gameObject.SetActive(false);
            CardPay.gameObject.SetActive(true);
            CardPay.Show();
        }
        //显示商品列表
        void ShowShopListPanel()
        {
            PaySelectpanel.gameObject.SetActive(false);
            GoodsPanel.gameObject.SetActive(true);
            CardPay.gameObject.SetActive(false);
            // The goods list is requested again every time the list is shown.
            GoodsPanel.StartRequestGoodsList();
            // For non-AppStore methods, the return button goes back to the chooser instead of
            // closing the window.
            if (SelectPayType != PayType.AppStore)
            {
                ReturnButton.onClick.RemoveAllListeners();
                ReturnButton.onClick.AddListener(ShowPaySelectPanel);
            }

        }

        void QuitPayWindow()
        {
            //退出商城界面
            Bg.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);

        }
        void Hide()
        {
            // Runs on tween completion; deactivation triggers OnDisable, which clears OnPropWindow
            // and the event listener.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 选定付费方式后回调，进入该付费方式对应的产品列表
        /// </summary>
        /// <param name="paytype"></param>
        public void SelectPay(PayType paytype)
        {
            SelectPayType = paytype;
            //下面一部分是进入对应商品列表
            if (paytype == PayType.cardPay)
            {
                // Card pay has no goods list; the card panel takes over the whole flow.
                ShowCardPointPanle();
                return;
            }
            ShowShopListPanel();


        }
        /// <summary>
        /// 先在服务器创建订单号，回调里跳转到支付界面
        /// </summary>
        /// <param name="good"></param>
        private void CreatOrderDetail(Goods good)
        {
            string url = HNSingleton<WebConfig>.Instance.GetRechargeURL();
            // string.Format fills placeholders 0 to 5; typeInfoLog is the description of
            // SelectPayType with a fixed suffix.
            url += "?type={0}&userName={1}&payMoney={2}&serialNumber={3}&typeInfoLog={4}&stype={5}";
            string userName = HNSingleton<PersonalData>.Instance.UserInfo.LoginName;
            string payMoney = good.PayRMB.ToString();
            string serialNumber = good.ID.ToString();
            string stype = good.stype.ToString();
            url = string.Format(url, "AddOrder", userName, payMoney, serialNumber, HNPropertiesUtils.GetDescByProperties(SelectPayType) + "支付", stype);
            Debug.LogError(url);
            // The request starts only at StartDown; its result arrives in CreatOrderCallback.
            var download = HNHttpDwon.DoGet(url, CreatOrderCallback);
            download.StartDown();
        }

        /// <summary>
        /// Returns the constant 1 whatever the platform.
        /// </summary>
        public int GetPayPlatform()
        {
            return 1;
        }

        void CreatOrderCallback(HNHttpDwon down)
        {
            // A transport error is reported through DoPay(false), which shows the failure tip on
            // the main thread.
            if (down.HaveError)
            {
                Debug.LogError("创建订单失败.");
                DoPay(false, null);
                return;
            }
            try
            {
                var jsonStr = down.GetResponseText();
                HNLogger.Log(jsonStr, "PayControl", "CreatOrderCallback");
                Dictionary<string, object> rs = MiniJSON.HNJson.Deserialize(jsonStr) as Dictionary<string, object>;
                // All three keys are read before the code is checked, so a response missing any of
                // them throws and reaches the catch, which also calls DoPay(false).
                var code = rs["rs"];
                var msg = rs["msg"];
                var OrderID = rs["OrderID"];
                // Compared as a string, so both a numeric 1 and a string "1" count as success.
                if (code.ToString() == "1")
                {
                    // The as-cast yields null if OrderID is not a string, and that null is still
                    // passed on as the order ID.
                    string orderid = OrderID as string;

                    //创建订单成功，开始付费
                    DoPay(true, orderid);
                }
                else
                {
                    Debug.LogError("创建订单失败.");
                    DoPay(false, null);
                }
            }
            catch (Exception e)
            {
                HNLogger.Log(e.Message + "/n/n" + e.StackTrace);
                DoPay(false, null);
            }
        }

        /// <summary>
        /// 查询订单状态
        /// </summary>
        public void StartQueryOrderDetail(string orderID, string prductId = "", string receipt_data = "")
        {

            // AppStore posts the receipt for verification; every other type fetches the order by
            // ID. Both paths end in QueryOrderCallback.
            if (SelectPayType == PayType.AppStore)
            {
                AppStoreQueryOrderDetail(orderID, prductId, receipt_data);
                return;
            }
            QueryOrderDetail(orderID);
        }

        void QueryOrderDetail(string orderID)
        {
            string url = HNSingleton<WebConfig>.Instance.GetRechargeURL();
            url += "?type={0}&OrderID={1}";
            url = string.Format(url, "GetOrder", orderID);
            Debug.LogError(url);
            var download = HNHttpDwon.DoGet(url, QueryOrderCallback);
            download.StartDown();
        }

        void AppStoreQueryOrderDetail(string orderID, string productId, string receipt_data)
        {
            string url = HNSingleton<WebConfig>.Instance.GetRechargeURL();
            var download = HNHttpDwon.DoPost(url, QueryOrderCallback);
            download.Tag = "PaySucceedByIOS";
            download.AddPostParam("type", "PaySucceedByIOS");
            var userName = HNSingleton<PersonalData>.Instance.UserInfo.LoginName;
            download.AddPostParam("userName", userName);
            download.AddPostParam("receipt_data", receipt_data);
            download.AddPostParam("OrderID", orderID);
            // Pay passes Good.Remark as the product identifier for AppStore, and this maps it back
            // to a price through GoodsPanel.
            download.AddPostParam("payMoney", GoodsPanel.GetGoodPriceByRemark(productId));
            download.AddPostParam("typeInfoLog", string.Empty);
            download.AddPostParam("serialNumber", productId);
            // A fixed "1" here, whereas CreatOrderDetail sends the good's own stype.
            download.AddPostParam("stype", "1");
            download.StartDown();
        }

        void QueryOrderCallback(HNHttpDwon down)
        {
            if (down.HaveError)
            {
                Loom.DispatchToMainThread(() =>
                {
                    TextTip.Instance.ShowTip("充值异常，请联系客服", false, true, 3f);
                });
                return;
            }
            try
            {
                var jsonStr = down.GetResponseText();
                HNLogger.Log(jsonStr, "PayControl", "QueryOrderCallback");
                Dictionary<string, object> rs = MiniJSON.HNJson.Deserialize(jsonStr) as Dictionary<string, object>;
                // The cast needs a boxed long; any other parsed type throws InvalidCastException,
                // which the catch reports as a recharge error.
                long code = (long)rs["rs"];
                if (code == 1L)
                {
                    //充值成功
                    Loom.DispatchToMainThread(() =>
                    {
                        TextTip.Instance.ShowTip("充值成功", false, true, 3f);
                    });
                    //更新余额
                    RequestUpdateMoney();

                }
                else
                {
                    //充值失败
                    Loom.DispatchToMainThread(() =>
                    {
                        TextTip.Instance.ShowTip("充值失败", false, true, 3f);
                    });
                }
            }
            catch (Exception e)
            {
                HNLogger.Log(e.Message + "/n/n" + e.StackTrace);
                Loom.DispatchToMainThread(() =>
                {
                    TextTip.Instance.ShowTip("充值异常，请联系客服", false, true, 3f);
                });
            }
        }

        /// <summary>
        /// 充值完成后跟新财富
        /// </summary>
        void RequestUpdateMoney()
        {
            // Money updates indirectly: the bank open request leads to Bank_Open_Event, which
            // HandlerBankOpenEvent turns into UpdateMoney while the window is enabled.
            HNSingleton<BankLogic>.Instance.RequestOpenBank();
        }
        void AddEventListener()
        {
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(global::HallEvent.HNHallEventID.Bank_Open_Event, HandlerBankOpenEvent, false);
        }

        void RemoveEventListener()
        {
            // Skips removal when the EventCenter instance is null.
            if (HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(global::HallEvent.HNHallEventID.Bank_Open_Event, HandlerBankOpenEvent);
            }
        }

        void HandlerBankOpenEvent(EventHandleModel.IEvent evt)
        {
            //强制刷新下余额
            UpdateMoney();
        }
        /// <summary>
        /// AppStore goes straight to the private Pay with an empty order ID; other types either
        /// open a web page or create a server order first. The select sound plays in every case.
        /// </summary>
        public void Pay(Goods good)
        {
            Good = good;
            // 服务器创建订单
            // 跳转界面付费
            if (SelectPayType == PayType.AppStore)
            {
                //苹果内购
                Pay(SelectPayType, string.Empty, Good.PayRMB, Good.Remark);
            }
            else
            {
                // On Windows or in the editor, no order is created and the browser pay page is
                // opened instead.
                if (UtilsTool.isWindow || UtilsTool.isEditor)
                {
                    PaySkip();
                }
                else
                {
                    TextTip.Instance.ShowTip("正在创建订单号...", true, true, 3f);
                    CreatOrderDetail(good);
                }
            }
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
        }


        void PaySkip()
        {
            var userName = HNSingleton<PersonalData>.Instance.UserInfo.LoginName;
            var money = Good.PayRMB;
            string subUrl;
            // Only aliPay uses the AliPay page; every other type, including dinPay, opens the
            // WePay page.
            if (SelectPayType == PayType.aliPay)
            {
                subUrl = "/Manage/Pay/AliPay/Default.aspx";
            }
            else
            {
                subUrl = "/Manage/Pay/WePay/Default.aspx";
            }
            // The URL is built from WebRootAddress, then subUrl, then the username and paymoney
            // query values.
            string url = string.Format("{0}{1}?username={2}&paymoney={3}", HNSingleton<WebConfig>.Instance.WebRootAddress, subUrl, userName, money);
            HNLogger.Log("skipUrl:" + url, "PayControl", "PaySkip");
            Application.OpenURL(url);
        }
        /// <summary>
        /// 服务器订单创建成功|| 支付过程
        /// </summary>
        /// <param name="OrderisSuccess"></param>
        /// <param name="orderId"></param>
        void DoPay(bool OrderisSuccess, string orderId)
        {
            // Runs on the main thread because it is reached from a network callback and touches UI
            // and the native pay bridge.
            Loom.DispatchToMainThread(() =>
            {
                if (OrderisSuccess)
                {
                    Pay(SelectPayType, orderId, Good.PayRMB, Good.Remark);
                }
                else
                {
                    // Hides the "creating order" tip shown by Pay before showing the failure
                    // message.
                    TextTip.Instance.StartHide();
                    TextTip.Instance.ShowTip("创建订单号失败，请稍后再试!", 5);
                }
            });
        }

        void Pay(PayType type, string OrderID, double PayMoney, string Remark)
        {
            TextTip.Instance.ShowTip("正在跳转中...请稍后...", 2);
            switch (type)
            {
                case PayType.aliPay:
                    // WebConfig.payCallBack is static and set only for these three types; any
                    // other type leaves the previous value in place.
                    WebConfig.payCallBack = "Manage/Pay/Alipay/Alipay_Mobile.aspx";
                    break;
                case PayType.dinPay:
                    WebConfig.payCallBack = "Manage/Pay/Zhifu/MobileReceive.aspx";
                    break;
                case PayType.weiXinPay:
                    WebConfig.payCallBack = "Manage/Pay/WePay/WxPay_Mobile.aspx";
                    break;
                default:
                    break;
            }
            // Every type is routed here; AppStore and cardPay make no native call inside
            // PayAndroid.
            PayAndroid(type, OrderID, PayMoney, Remark);
        }

        void PayAndroid(PayType type, string OrderID, double PayMoney, string Remark)
        {
            switch (type)
            {
                case PayType.aliPay:
                    // PayMoney is narrowed from double to float for the native call.
                    AndroidPlatformUtil.instance.Pay(type.ToString(), OrderID, (float)PayMoney, Remark);
                    break;
                case PayType.weiXinPay:
                    AndroidPlatformUtil.instance.Pay(type.ToString(), OrderID, (float)PayMoney, Remark);
                    break;
                case PayType.cardPay:

                    break;
                case PayType.dinPay:
                    AndroidPlatformUtil.instance.Pay(type.ToString(), OrderID, (float)PayMoney, Remark);

                    break;
                default:
                    break;
            }
        }
    }
}
