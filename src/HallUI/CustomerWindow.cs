/*
 * Runs the hall's customer-service popup, which offers email, phone and SMS contact choices. Awake
 * looks up the child objects and wires clicks on each option, and on the window itself, through
 * EventTriggerListener. Each option click calls Waiter, which takes the matching contact value
 * from FeatureConfig and hands it to the Android platform bridge. OnEnable and OnDisable show and
 * hide the TipWindow and set HallUIControl's OnPropWindow flag while the window is open. OnDisable
 * clears that flag after a short delay.
 */
using UnityEngine;
using ClientPlat;
using HNPlugin;
using Tools;

namespace HallUI
{
    /// <summary>
    /// 客服窗口
    /// </summary>
    public class CustomerWindow : MonoBehaviour
    {
        //客服方式按钮
        Transform Email;

        Transform Phone;

        Transform Note;

        RectTransform TipWindow;

        bool ClickOne;

        Transform customerButton;

        /// <summary>
        ///     窗口位置偏移值
        /// </summary>
        public Vector3 PositionOffset;

        void Awake()
        {
            // The offset is set here, so any value set in the Inspector is replaced at startup.
            PositionOffset = new Vector3(300, 252, 0);
            FindChild();
        }

        void OnEnable()
        {
            // Reset on both enable and disable, so each opening starts with ClickOne false.
            ClickOne = false;
            TipWindow.gameObject.SetActive(true);
            HallUIControl.Instance.OnPropWindow = true;
        }

        void SetOnPropWindow()
        {
            HallUIControl.Instance.OnPropWindow = false;
        }

        void OnDisable()
        {
            ClickOne = false;
            TipWindow.gameObject.SetActive(false);
            // The flag is cleared 0.1 s later through Invoke rather than at once; OnEnable sets it
            // back to true straight away if the window reopens.
            Invoke("SetOnPropWindow", 0.1f);
        }

        void FindChild()
        {
            // Every other lookup below goes through TipWindow, so a missing "TipWindow" child
            // makes Awake fail before any click is wired.
            TipWindow = transform.FindChild("TipWindow") as RectTransform;

            Email = TipWindow.FindChild("Email");

            EventTriggerListener.Get(Email.gameObject).onClick = ClickEmail;

            Phone = TipWindow.FindChild("Phone");

            EventTriggerListener.Get(Phone.gameObject).onClick = ClickPhone;

            Note = TipWindow.FindChild("Note");

            EventTriggerListener.Get(Note.gameObject).onClick = ClickNote;

            // The listener is on the window's own object, so a click that reaches the window
            // outside the three option buttons deactivates it.
            EventTriggerListener.Get(gameObject).onClick = ClickOther;

            // The path is resolved from the grandparent, so it only works when the window sits
            // exactly two levels below the object that holds "Middle/Top/SwitchPanel".
            customerButton = transform.parent.parent.FindChild("Middle/Top/SwitchPanel/Customer/icon");
        }

        void ClickEmail(GameObject go)
        {
            Waiter(CustomerType.email);
            Debug.Log("点击邮件");
        }

        void ClickPhone(GameObject go)
        {
            Waiter(CustomerType.phone);
            Debug.Log("点击电话");
        }

        void ClickNote(GameObject go)
        {
            Waiter(CustomerType.note);
            Debug.Log("点击短信");
        }

        void ClickOther(GameObject go)
        {
            gameObject.SetActive(false);
            Debug.Log("点击其他，关闭窗口");
        }

        /// <summary>
        /// Exactly one of the values is filled for each known type: phone and SMS use userNum and
        /// email uses emailAddr. The other values stay empty strings, and the enum value is passed
        /// as an int.
        /// </summary>
        void Waiter(CustomerType type)
        {
            var userNum = string.Empty;

            var messageNum = string.Empty;

            var emailAddr = string.Empty;

            switch (type)
            {
                case CustomerType.phone:

                    userNum = FeatureConfig.Instance.CustomTel;

                    break;
                case CustomerType.note:

                    userNum = FeatureConfig.Instance.CustomSms;

                    break;
                case CustomerType.email:

                    emailAddr = FeatureConfig.Instance.CustomEmail;

                    break;
            }

            AndroidPlatformUtil.instance.Service((int)type, userNum, emailAddr, messageNum);
        }
    }
}
