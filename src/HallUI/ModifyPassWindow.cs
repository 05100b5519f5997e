/*
 * Runs a change-password dialog that scales its background panel in when enabled and out when
 * closed, then deactivates itself. While the dialog is open, the hall UI's popup flag is set. As
 * the user types, the three input fields copy their text into string fields. Finishing an edit
 * checks the old password's MD5 against the stored hash, and the confirmation against the new
 * password. The confirm button validates everything, sends the request and marks it pending; a
 * result event from the event center is handled only while a request is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;
using DG.Tweening;
using ShareData;
using System;
using Cross;
using ClientPlat;
using EventHandleModel;
using HallEvent;

namespace HallUI
{
    public class ModifyPassWindow : MonoBehaviour
    {
        /// <summary>
        /// Panel scaled by the open and close animations; every other child is looked up relative
        /// to it.
        /// </summary>
        private RectTransform bg;
        //1原密码输入框
        private InputField OldPassInputField;
        //2输入新密码输入框
        private InputField NewPassInputField;
        //3确认密码输入框
        private InputField SurePassInputField;
        //关闭按钮
        private Button CloseButton;
        //确认修改按钮
        private Button SureButton;
        //原密码
        private string oldpass;
        //新密码
        private string newPass;
        //确认密码
        private string surePass;

        private PersonalCenter Logic;

        //是否正在提交
        private bool isSubmiting = false;


        void Awake()
        {
            // Lookups happen in Awake so bg exists before OnEnable, which runs before Start and
            // animates it.
            FindChild();
        }

        void Start()
        {
            // Listeners are registered here because Start runs once per object, so reopening the
            // dialog adds no duplicate handlers.
            Init();
        }

        void OnEnable()
        {
            HallUIControl.Instance.OnPropWindow = true;
            // Close leaves the scale at zero, so each reopening grows the panel from zero to full
            // size over half a second.
            bg.DOScale(Vector3.one, 0.5f);
        }



        private void FindChild()
        {
            bg = transform.FindChild("bg").GetComponent<RectTransform>();
            OldPassInputField = bg.FindChild("InputPanel/OldPassInputField").GetComponent<InputField>();
            NewPassInputField = bg.FindChild("InputPanel/NewPassInputField").GetComponent<InputField>();
            SurePassInputField = bg.FindChild("InputPanel/SurePassInputField").GetComponent<InputField>();
            CloseButton = bg.FindChild("CloseButton").GetComponent<Button>();
            SureButton = bg.FindChild("SureButton").GetComponent<Button>();
        }

        private void Init()
        {
            Logic = HNSingleton<PersonalCenter>.Instance;
            OldPassInputField.onValueChange.AddListener(SaveOldPass);    //获取输入值
            OldPassInputField.onEndEdit.AddListener(SubmitOldPass);      //检查输入是否正确
            NewPassInputField.onValueChange.AddListener(SaveNewPass);    //获取输入值
            SurePassInputField.onValueChange.AddListener(SaveSurePass);  //获取输入值
            SurePassInputField.onEndEdit.AddListener(SubmitSurePass);    //检查输入是否正确

            CloseButton.onClick.AddListener(Close);
            SureButton.onClick.AddListener(Sure);
            AddListen();
        }
        /// <summary>
        /// 清空
        /// </summary>
        private void Clear()
        {
            OldPassInputField.text = string.Empty;
            NewPassInputField.text = string.Empty;
            SurePassInputField.text = string.Empty;
        }

        private void Close()
        {
            // Deactivation waits for the shrink tween to finish; OnDisable then clears the popup
            // flag.
            bg.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
        void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
        }
        /// <summary>
        /// 确认修改
        /// </summary>
        private void Sure()
        {
            ModifyPass();

        }
        /*
         * 输入框输入值检查
         */
        #region 输入框输入值检查


        /// <summary>
        /// 保存原密码
        /// </summary>
        /// <param name="pass"></param>
        private void SaveOldPass(string pass)
        {
            // Empty text is skipped, so deleting every character keeps the last non-empty value in
            // oldpass.
            if (string.IsNullOrEmpty(pass)) { return; }
            oldpass = pass;
        }
        /// <summary>
        /// 检测原密码
        /// </summary>
        /// <param name="pass"></param>
        private void SubmitOldPass(string pass)
        {
            if (string.IsNullOrEmpty(pass)) { return; }
            /*
             * 比较原密码是否一致
             */
            SaveOldPass(pass);
            // The typed password is hashed and compared with the hash held in PersonalData.
            string tempMD5 = HNEnctryptTools.MD5Encrypt(oldpass);
            if (!tempMD5.Equals(HNSingleton<PersonalData>.Instance.UserInfo.MD5PassWord))
            {
                // On a mismatch, both the field and the cached value are reset, so CheckValidity
                // then rejects an empty old password.
                oldpass = string.Empty;
                OldPassInputField.text = string.Empty;
                TextTip.Instance.ShowTip("密码输入不正确，请重新输入!", false, true, 3f, false);
            }
        }
        /// <summary>
        /// 保存新密码
        /// </summary>
        /// <param name="pass"></param>
        private void SaveNewPass(string pass)
        {
            if (string.IsNullOrEmpty(pass)) { return; }
            newPass = pass;
        }
        /// <summary>
        /// 保存确认密码
        /// </summary>
        /// <param name="pass"></param>
        private void SaveSurePass(string pass)
        {
            // Unlike the other savers, this one also stores empty text, so clearing the
            // confirmation field makes CheckValidity report it as empty.
            surePass = pass;
        }

        /// <summary>
        /// 显示新密码是否与确认密码一致
        /// </summary>
        /// <param name="pass"></param>
        private void SubmitSurePass(string pass)
        {
            if (string.IsNullOrEmpty(pass)) { return; }
            SaveSurePass(pass);
            // This check only shows a warning; the mismatch is actually blocked later in
            // CheckValidity.
            if (!string.Equals(newPass, surePass))
            {
                TextTip.Instance.ShowTip("确认密码和新密码不一样，请检查并重新输入!", false, true, 3f, false);
            }
        }
        #endregion
        /// <summary>
        /// 修改密码,
        /// </summary>
        private void ModifyPass()
        {
            if (CheckValidity())
            {
                TextTip.Instance.ShowTip("正在提交修改...", true, true, 3f, false);
                Logic.MondifyUserPSD(oldpass, newPass);
                isSubmiting = true;
            }
        }
        /// <summary>
        /// 最终检查输入项是否符合规定。以满足服务器的需求
        /// </summary>
        /// <returns></returns>
        private bool CheckValidity()
        {

            // Rules run in this order and only the first failure is shown. For example, an empty
            // confirmation is reported before a short new password.
            if (string.IsNullOrEmpty(oldpass))
            {
                TextTip.Instance.ShowTip("密码输入不能为空,请重新输入!", false, true, 3f, false);
                return false;
            }
            if (string.IsNullOrEmpty(newPass))
            {
                TextTip.Instance.ShowTip("新密码输入不能为空,请重新输入", false, true, 3f, false);
                return false;
            }
            if (string.IsNullOrEmpty(surePass))
            {
                TextTip.Instance.ShowTip("确认密码输入不能为空,请重新输入", false, true, 3f, false);
                return false;
            }
            // A five-character new password such as "abc12" is rejected here, while "abc123"
            // passes.
            if (newPass.Length < 6)
            {
                TextTip.Instance.ShowTip(string.Format("新密码长度最少为{0}个字符!", 6), false, true, 3f, false);
                return false;
            }
            if (!newPass.Equals(surePass))
            {
                TextTip.Instance.ShowTip("确认密码和新密码不一致，请重新输入", false, true, 3f, false);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 添加监听
        /// </summary>
        private void AddListen()
        {
            // Added once from Init; RemoveListen builds the matching handler to remove it.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Hall_ModifyUserInfoResult_Event, new EventHandle(HandlerModifyResultEvent), false);
        }
        private void RemoveListen()
        {
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Hall_ModifyUserInfoResult_Event, new EventHandle(HandlerModifyResultEvent));
        }

        //处理修改结果消息
        private void HandlerModifyResultEvent(IEvent evt)
        {
            // The cast uses as, so an event of another type yields null.
            HNHallModifyUserInfoResultEvent Event = evt as HNHallModifyUserInfoResultEvent;
            if (isSubmiting)
            {
                isSubmiting = false;
                bool Result = Event.Result;
                ModifyPsdResult(Result);
            }
        }
        /// <summary>
        /// 密码修改结果
        /// </summary>
        /// <param name="Result"></param>
        private void ModifyPsdResult(bool Result)
        {
            string tip = "修改密码失败";
            if (Result)
            {
                tip = "修改密码成功";
                // After a successful change, the stored hash becomes the MD5 of the new password,
                // so a later old-password check compares against it.
                HNSingleton<PersonalData>.Instance.UserInfo.MD5PassWord = HNEnctryptTools.MD5Encrypt(newPass);

            }
            // The pending "submitting" tip is hidden before the result tip is shown.
            TextTip.Instance.StartHide();
            TextTip.Instance.ShowTip(tip, false, true, 3f, false);
            Clear();
        }
    }
}
