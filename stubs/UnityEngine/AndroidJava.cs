// Stands in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject): a plain device that
// records each call (Calls) and answers as a device would: Call<T> gives the answer a test set in
// Answers (else default); a payment comes back unpaid ("UnPay") to AndroidPlatformUtil.PayResult;
// a photo asked for (TakePhoto) is the album's picture (Photo), written to
// persistentDataPath/image.png before the device answers AndroidPlatformUtil.OpenPhotoCallback with its path.
// The device's callbacks go through GameObject.SendMessage, as Unity's UnitySendMessage does
// (SendToUnity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: every Java call made, as "method arg1 arg2 ...".</summary>
        public static readonly List<string> Calls = new List<string>();
        /// <summary>Stand-in only: the answer Call&lt;T&gt;(method) gives.</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>The activity's payment methods (one per pay channel).</summary>
        static readonly string[] payMethods = { "aliPay", "weiXinPay", "dinPay" };

        /// <summary>Stand-in only: the picture (PNG bytes) the device's album gives; null is a cancelled choice.</summary>
        public static byte[] Photo = new Texture2D(400, 300).EncodeToPNG();

        public void Call(string methodName, params object[] args)
        {
            Calls.Add(methodName + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
            // No payment is made on this device: every order comes back unpaid.
            if (Array.IndexOf(payMethods, methodName) >= 0) SendToUnity("AndroidPlatformUtil", "PayResult", "UnPay");
            if (methodName == "TakePhoto" && Photo != null)
            {
                string path = System.IO.Path.Combine(Application.persistentDataPath, "image.png");
                System.IO.File.WriteAllBytes(path, Photo);
                SendToUnity("AndroidPlatformUtil", "OpenPhotoCallback", path);
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            object answer;
            return Answers.TryGetValue(methodName, out answer) ? (T)answer : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        /// <summary>Stand-in only: the device answers through UnitySendMessage(objectName, method, message).</summary>
        public static void SendToUnity(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go != null) go.SendMessage(methodName, message);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
