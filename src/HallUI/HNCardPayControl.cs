/*
 * Collects a player account, its confirmation, a recharge card number and a card password from
 * child input fields that Awake looks up, and validates them when the submit button is clicked.
 * Submit stops at the first failing check with a tip; otherwise it posts the values over HTTP,
 * clears the fields and shows a progress tip. The HTTP callback moves its UI work to the main
 * thread through Loom, then shows either a fixed error tip or the server's message and opens the
 * bank window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tools;
using ClientPlat;
using UnityEngine.UI;
using MiniJSON;


namespace  HallUI
{
    /// <summary>
    /// 充值卡支付
    /// </summary>
    public class HNCardPayControl : MonoBehaviour
    {
        public InputField AccountInput;        //玩家帐号输入
        public InputField SureAccountInput;     //确认帐号输入
        public InputField CardNoInput;              //充值卡帐号输入
        public InputField CardPsdInput;             //充值卡密码输入
    
        //验证码输入
        private InputField VerificationCodeInput;

        private Text VerificationCodeText;     //验证码文本
        private Button ResetCodeButton;       //重置验证码


        private Button SubmitButton;          //提交按钮
        private void Awake()
        {
            FindChild();
        }
       
        /// <summary>
        /// Paths are relative to this object, so a renamed or missing child makes FindChild or
        /// GetComponent return null and the next line throws. The public input fields are
        /// overwritten here, so any values set in the Inspector are replaced.
        /// </summary>
        private void FindChild()
        {
            Transform input = transform.FindChild("InputPanel");
            AccountInput = input.FindChild("Account/InputField").GetComponent<InputField>();
            SureAccountInput = input.FindChild("SureAccount/InputField").GetComponent<InputField>();
            CardNoInput = input.FindChild("CardNo/InputField").GetComponent<InputField>();
            CardPsdInput = input.FindChild("CardPsd/InputField").GetComponent<InputField>();
            Transform vCode=input.FindChild("VerificationCode");
            VerificationCodeInput = vCode.FindChild("InputField").GetComponent<InputField>();
            VerificationCodeText = vCode.FindChild("code").GetComponent<Text>();
            ResetCodeButton = vCode.FindChild("RestButton").GetComponent<Button>();
            SubmitButton = transform.FindChild("SureButton").GetComponent<Button>();
            // The listener is added once in Awake, so each click runs Submit exactly once.
            SubmitButton.onClick.AddListener(Submit);
        }

        /// <summary>
        /// The checks run in a fixed order: account, confirmation, card number, then password. Only
        /// the first failure is reported.
        /// </summary>
        private void Submit()
        {
            String userName = AccountInput.text;
            if (string.IsNullOrEmpty(userName))
            {
                TextTip.Instance.ShowTip("请输入游戏帐号", false, true,3,false);
                return;
            }
            String userNameCheck = SureAccountInput.text;
            // The comparison is exact, so case or trailing spaces make the two accounts differ.
            if (!userName.Equals(userNameCheck))
            {
                TextTip.Instance.ShowTip("游戏帐号和确认游戏帐号输入不一致,请重新输入",false,true,3,false);
                return;
            }
            String cardNo = CardNoInput.text;
            if (string.IsNullOrEmpty(cardNo))
            {
                TextTip.Instance.ShowTip("请输入充值卡卡号!", false, true,3,false);
                return;
            }
            String cardPwd = CardPsdInput.text;
            if (string.IsNullOrEmpty(cardPwd))
            {
                TextTip.Instance.ShowTip("请输入充值卡密码!", false, true,3,false);
                return;
            }
            // The request is built from the local strings before Reset clears the inputs, so
            // clearing the fields does not affect what is sent.
            RequestCardPay(userName, cardNo, cardPwd);
            Reset();
            TextTip.Instance.ShowTip("正在充值,请稍后...",true,false, 3,false);
        }



        #region 请求充值

        /// <summary>
        /// 根据充值卡充值
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="cardNo"></param>
        /// <param name="cardPwd"></param>
        void RequestCardPay(string userName,string cardNo, string cardPwd)
        {
            // The four values go as form fields in a POST. The "type" field and the Tag both carry
            // "cardPay".
            string url = WebConfig.Instance.GetCardPayUrl();
            HNHttpDwon resultHttp = HNHttpDwon.DoPost(url, CardPayCallback);
            resultHttp.Tag = "cardPay";
            resultHttp.AddPostParam("type", "cardPay");
            resultHttp.AddPostParam("userName", userName);
            resultHttp.AddPostParam("cardNo", cardNo);
            resultHttp.AddPostParam("cardPwd", cardPwd);
            resultHttp.StartDown();
        }

        /// <summary>
        /// 充值卡充值回调
        /// </summary>
        /// <param name="down"></param>
        void CardPayCallback(HNHttpDwon down)
        {
            // On a transport error the response is not parsed, and only the fixed tip is shown.
            if (down.HaveError)
            {
                Loom.DispatchToMainThread(() =>
                {
                    TextTip.Instance.ShowTip("充值异常,请联系客服!", false, true,3,false);
                }, false, true);
                return;
            }
            var text = down.GetResponseText();
            // The value must be a JSON object: a missing "rs" or "msg" key throws
            // KeyNotFoundException. The (long) cast is an unboxing, so "rs" must have been parsed
            // as a long.
            Dictionary<string, object> obj = MiniJSON.HNJson.Deserialize(text) as Dictionary<string, object>;
            long rs =(long) obj["rs"];
            string msg = (string)obj["msg"];
            // The server's msg is shown and the bank is opened whatever value rs holds.
            Loom.DispatchToMainThread(() =>
            {
                TextTip.Instance.ShowTip(msg, false, true,3,false);
                HallUIControl.Instance.OpenBank();
            }, false, true);
        }

        #endregion

        /// <summary>
        /// Only the four fields checked by Submit are cleared; the verification code input is left
        /// as it is.
        /// </summary>
        void Reset()
        {
            AccountInput.text = string.Empty;
            SureAccountInput.text = string.Empty;
            CardNoInput.text = string.Empty;
            CardPsdInput.text = string.Empty;
        }

        public void Show()
        {
        }
    }
}
