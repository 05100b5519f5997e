/*
 * Bridges Unity to the current Android activity by calling its Java methods by name for payment,
 * customer service, sharing, invite info and taking photos. String replies come back through
 * PayResult and OpenPhotoCallback. A lazily created singleton GameObject is kept across scene
 * loads. Pay stores the order id, and a "Success" result schedules a check five seconds later that
 * asks the pay control to query that order.
 */
using UnityEngine;

namespace HNPlugin {
    public class AndroidPlatformUtil : MonoBehaviour {
        private static AndroidPlatformUtil _instance;

        private string currentOrderId = string.Empty;
        private EVENT_ELEMENT OpenPhotoDelegate;

        /// <summary>
        /// Created on first access and kept across scene loads by DontDestroyOnLoad, so later calls
        /// return the same component. Unity's overloaded null check also treats a destroyed
        /// instance as null and builds a new one.
        /// </summary>
        public static AndroidPlatformUtil instance {
            get {
                if (_instance == null) {
                    var go = new GameObject();
                    HNLogger.Log("产生一个AndroidPlatformUtil");
                    go.name = "AndroidPlatformUtil";
                    _instance = go.AddComponent<AndroidPlatformUtil>();

                    DontDestroyOnLoad(_instance.gameObject);
                }

                return _instance;
            }
        }

        private bool isInit;

        public void Init() {
        }

        public void Pay(string payPlatform, string orderId, float money, string productCode = "") {
            // 区分通道支付
            var callBackUrl = Tools.HNSingleton<ClientPlat.WebConfig>.Instance.GetPayCallBackUrl();
            var proCode = orderId;
            // The float becomes a string with default formatting, so 6.5 is sent as "6.5".
            var newMoney = money + string.Empty;
            var payType = string.Empty;
            // Stored so that CheckReCharge, run after a delay, queries this same order.
            currentOrderId = orderId;
            Call(payPlatform, proCode, newMoney, callBackUrl, payType);
        }

        public void PayResult(string msg) {
            if (msg == "UnPay")
                HNLogger.Log("未支付");
            else if (msg == "Fail")
                HNLogger.LogError("支付失败");
            else if (msg == "Success") {
                HNLogger.LogError("支付成功,OrderId:" + currentOrderId);
                // Invoke finds the method by its name string, so renaming CheckReCharge would stop
                // the query without any compile error.
                Invoke("CheckReCharge", 5);
            }
        }

        private void CheckReCharge() {
            // Skips the query if no order has been recorded.
            if (!string.IsNullOrEmpty(currentOrderId))
                HallUI.PayControl.Instance.StartQueryOrderDetail(currentOrderId, string.Empty, string.Empty);
        }
        public void Service(int type, string msg1 = "", string msg2 = "", string msg3 = "") {
            Call("callUtil", type, msg1, msg2, msg3);
        }

        public void Share(int platform, string shareMsg) {
            Call("share", platform, Application.productName, shareMsg);
        }

        public string GetInviteInfo() {
            return Call<string>("GetInviteInfo");
        }

        public void OpenPhotoCallback(string msg) {
            if (OpenPhotoDelegate != null)
                OpenPhotoDelegate(msg);
        }

        public void OpenPhotoCallAndroid(EVENT_ELEMENT callback, params object[] param) {
            // Only one callback is held, so a second request replaces the earlier one before any
            // reply arrives.
            OpenPhotoDelegate = callback;
            Call("TakePhoto", param);
        }

        public void Call(string methodName, params object[] param) {
            // Each call fetches UnityPlayer.currentActivity and disposes both Java references when
            // done.
            using (var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (var obj = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
                    // A null or empty argument list uses the overload that takes no arguments.
                    if (param != null && param.Length > 0)
                        obj.Call(methodName, param);
                    else
                        obj.Call(methodName);
                }
            }
        }

        /// <summary>
        /// Works like Call but returns the Java method's result converted to T.
        /// </summary>
        private T Call<T>(string methodName, params object[] param) {
            using (var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (var obj = cls.GetStatic<AndroidJavaObject>("currentActivity")) {
                    if (param != null && param.Length > 0)
                        return obj.Call<T>(methodName, param);

                    return obj.Call<T>(methodName);
                }
            }
        }
    }
}
