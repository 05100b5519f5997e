/*
 * Runs a popup that binds a mobile number to the current user. The phone field is checked locally
 * against number patterns. One button asks PersonalCenter to send an SMS code and starts a
 * 60-second cooldown. The confirm button sends the bind request only after the typed code matches
 * the value the server returned. Field text reaches Phonestr and code through onEndEdit, so every
 * check uses the last committed text. Reply callbacks are registered just before each request and
 * cleared in their handlers, and any UI work they do is dispatched to the main thread.
 */
using System;
using System.Collections;
using ClientPlat;
using DG.Tweening;
using HNPlatInterface;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    public class BindPhoneWindow : MonoBehaviour
    {

        /// <summary>
        /// Panel that is scaled in and out; every other control is found under it, so FindChild
        /// must run before any control is touched.
        /// </summary>
        private RectTransform bg;

        private InputField PhoneInputField;

        private InputField VerifyCodeInputField;

        private Button GetCodeButton;

        private Text TimeCountText;

        private Button SureButton;
        private Button CloseButon;

        /// <summary>
        /// Last phone text committed by end-edit; only this value is validated, sent and stored on
        /// success.
        /// </summary>
        private string Phonestr;

        /// <summary>
        /// Value delivered by the SMS-code callback; it stays empty until a code has been requested
        /// and answered, which makes CheckVerifyCode fail.
        /// </summary>
        private string VerifyCode;

        private string code;

        public static bool IsOpen = false;

        // Use this for initialization
        void Awake()
        {
            // Awake runs before OnEnable, so bg is already found when OnEnable scales it.
            FindChild();
        }

        //查找子物体
        void FindChild()
        {
            bg = transform.FindChild("bg").GetComponent<RectTransform>();
            PhoneInputField = bg.FindChild("InputPanel/PhoneInputField").GetComponent<InputField>();
            VerifyCodeInputField = bg.FindChild("InputPanel/VerifyCodeInputField").GetComponent<InputField>();
            GetCodeButton = bg.FindChild("InputPanel/GetCodeButton").GetComponent<Button>();
            TimeCountText = GetCodeButton.transform.FindChild("TimeCount").GetComponent<Text>();
            TimeCountText.text = "获取校验码";
            SureButton = bg.FindChild("SureButton").GetComponent<Button>();
            CloseButon = bg.FindChild("CloseButton").GetComponent<Button>();
        }

        // Use this for initialization
        void Start()
        {
            // Start runs once per component, so the listeners are added only once even when the
            // window is hidden and shown again.
            Init();
        }

        void OnEnable()
        {
            IsOpen = true;
            // Pairs with CloseWindow, which scales to zero; reopening grows the panel back to full
            // size over half a second.
            bg.DOScale(Vector3.one, 0.5f);
        }
        //初始化
        void Init()
        {
            PhoneInputField.onEndEdit.AddListener(SubmitPhoneNum);
            VerifyCodeInputField.onEndEdit.AddListener(SubmitVerifyCode);

            GetCodeButton.onClick.AddListener(RequestVerifyCode);

            SureButton.onClick.AddListener(RequestBindPhone);

            CloseButon.onClick.AddListener(CloseWindow);
        }

        void SubmitPhoneNum(string Phone)
        {

            Phonestr = Phone;
            CheckPhoneNum();
        }

        private bool CheckPhoneNum()
        {

            // Both the end-edit path and the button paths rely on this returning false after
            // showing its tip.
            if (string.IsNullOrEmpty(Phonestr))
            {
                TextTip.Instance.ShowTip("手机号码输入不能为空，请重新输入!", false);
                return false;
            }

            if (!IsPhoneNumber(Phonestr))
            {
                TextTip.Instance.ShowTip("手机号码输入有误，请确认后重新输入!", false);
                return false;
            }

            return true;
        }

        //判断手机号
        bool IsPhoneNumber(string num)
        {
            //使用正则表达式来匹配手机号码
            //移动手机号
            string CM = "^1[3578][01379]\\d{8}$";
            System.Text.RegularExpressions.Regex regexCM = new System.Text.RegularExpressions.Regex(CM);

            //联通手机号
            string CU = "^1[34578][01256]\\d{8}$";
            System.Text.RegularExpressions.Regex regexCU = new System.Text.RegularExpressions.Regex(CU);

            //电信手机号
            string CT = "^(134[012345678]\\d{7}|1[34578][012356789]\\d{8})$";
            System.Text.RegularExpressions.Regex regexCT = new System.Text.RegularExpressions.Regex(CT);

            // A number passes only as exactly 11 digits starting with 1; for example 1, 3, 9
            // followed by eight digits matches the first pattern, while anything starting 12 or
            // with ten digits matches none.
            if (regexCM.IsMatch(num) || regexCU.IsMatch(num) || regexCT.IsMatch(num))
                return true;
            else
                return false;
        }

        //提交效验码
        void SubmitVerifyCode(string code)
        {
            // Empty input returns without a tip; the confirm path reports it through
            // CheckVerifyCode instead.
            if (string.IsNullOrEmpty(code))
                return;

            this.code = code;
            CheckVerifyCode();
        }

        private bool CheckVerifyCode()
        {
            if (string.IsNullOrEmpty(code))
            {
                TextTip.Instance.ShowTip("验证码输入不能为空，请重新输入!", false);
                return false;
            }

            // The MD5 digest of the typed code is compared with the stored value, so a match needs
            // the callback's value in that same digest form; the comparison is exact and
            // case-sensitive.
            string str = HNEnctryptTools.MD5Encrypt(code);
            if (string.IsNullOrEmpty(VerifyCode) || !str.Equals(VerifyCode))
            {
                TextTip.Instance.ShowTip("验证码输入错误，请重新输入!", false);
                    return false;
            }
            
          
            return true;
        }

        private void RequestVerifyCode()
        {
            //先检测本地手机号码是否正确
            if (!CheckPhoneNum())
                return;

            TextTip.Instance.ShowTip("正在获取验证码，请稍后...", true);
            
            // The callback is registered before the request so the reply is not missed;
            // SaveVerifyCode clears it after the first reply.
            HNSingleton<PersonalCenter>.Instance.AddVerifyCodeCallback(SaveVerifyCode);
            string NickName = HNSingleton<PersonalData>.Instance.UserInfo.NickName;
            HNSingleton<PersonalCenter>.Instance.RequestSmsVerifyCode(Phonestr, NickName);

            //开始计时
            HNSimpleTask.StartTask(TimeCount(), null);
        }

        //申请绑定手机
        private void RequestBindPhone()
        {

            // The phone is checked first and the code only if the phone passes, so at most one
            // error tip appears.
            if (!CheckPhoneNum() || !CheckVerifyCode())
                return;

            // Registered before BindPhone is called; BindResult clears it when the reply comes.
            HNSingleton<PersonalCenter>.Instance.AddBingCallback(BindResult);

            HNSingleton<PersonalCenter>.Instance.BindPhone(true, Phonestr);//传"true"表示是绑定手机

        }

        //倒计时协程
        IEnumerator TimeCount()
        {
            // Disabling the button blocks another code request until the countdown ends.
            GetCodeButton.interactable = false;

            int TimeCountNum = 60;
            TimeCountText.text = string.Format("({0}) 获取校验码", TimeCountNum);

            float t = 0;

            while (TimeCountNum > 0)
            {
                // Frame time accumulates until a full second has passed; resetting t to 0 drops
                // the overshoot, e.g. t=1.03 loses 0.03 s, so sixty ticks take slightly more than
                // 60 seconds.
                while (t < 1f)
                {
                    t += Time.deltaTime;
                    yield return new WaitForEndOfFrame();

                }

                if (t >= 1f)
                {
                    if (TimeCountNum > 0)
                    {
                        TimeCountNum--;
                        TimeCountText.text = string.Format("({0}) 获取校验码", TimeCountNum);
                        t = 0;
                    }
                    else
                    {
                        break;
                    }
                }


            }

            // Reached when the count hits 0, restoring the button and its plain label.
            GetCodeButton.interactable = true;
            TimeCountText.text = "获取校验码";

        }
        //保存返回的效验码
        void SaveVerifyCode(string code)
        {
            // CheckVerifyCode compares against this value; a later request replaces it.
            VerifyCode = code;

            HNSingleton<PersonalCenter>.Instance.ClearVerifyCodeCallback();

            // Hides the waiting tip shown by RequestVerifyCode, through the main thread.
            Loom.DispatchToMainThread(TextTip.Instance.StartHide, false);

        }

        //绑定结果返回
        private void BindResult(bool Success)
        {
            string tip = "绑定成功";

            if (!Success)
                tip = "绑定失败";

            // The flag is written on both outcomes, but the number is stored only on success,
            // using Phonestr as it is when the reply arrives.
            HNSingleton<PersonalData>.Instance.HallInfo.IsBindMobile = Success;
            HNSingleton<PersonalCenter>.Instance.ClearBingCallback();

            if (Success)
                HNSingleton<PersonalData>.Instance.HallInfo.MobileNo = Phonestr;

            // The tip and the closing touch UI, so they run on the main thread; on failure the
            // window stays open for another try.
            Loom.DispatchToMainThread(() =>
            {
                //提示
                TextTip.Instance.ShowTip(tip, false);

                if (Success) //绑定成功就关闭窗口
                    CloseWindow();

            }, false);

        }

        //关闭窗口
        private void CloseWindow()
        {
            IsOpen = false;

            HallPrpWindowManager.Instance.CheckNeedToSign();//这里重新去检验签到 这样就可以实现 绑定后可以不用重新刷新大厅就可以签到了

            // Hide runs only when the shrink tween completes, so the object is deactivated after
            // the animation.
            bg.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);


        }

        //控制关闭按钮是否显示
        public void ShowCloseBtn(bool isShow)
        {
            CloseButon.gameObject.SetActive(isShow);
        }
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
