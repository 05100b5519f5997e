/*
 * Confirmation popup for switching account: confirm hands over to UIQuitGameControl.SwitchAccount,
 * and close plays the disable tween. While the window is active, HallUIControl's OnPropWindow flag
 * is held true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 切换账号确认窗口：确认后回到登录界面，取消则关闭
    /// </summary>
    public class SwitchAccountWindow : MonoBehaviour
    {
        private Button SureButton;
        private Button CloseButton;

        void Awake()
        {
            SureButton = transform.FindChild("bg/SureButton").GetComponent<Button>();
            CloseButton = transform.FindChild("bg/CloseButton").GetComponent<Button>();
            SureButton.onClick.AddListener(Sure);
            CloseButton.onClick.AddListener(Close);
        }

        void OnEnable()
        {
            HallUIControl.Instance.OnPropWindow = true;
        }

        void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
        }

        private void Sure()
        {
            HNAudioResource.Instance.PlayUISelect();
            UIQuitGameControl.Instance.SwitchAccount();
        }

        private void Close()
        {
            // Closing goes through the UIOnDisableTween component on this object instead of
            // deactivating it directly.
            GetComponent<UIOnDisableTween>().PlayDisableTween();
        }
    }
}
