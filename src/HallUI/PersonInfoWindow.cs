/*
 * Drives the hall's player summary: nickname, gold and head icon, plus buttons that open the
 * personal center, gold exchange and family windows through HallUIControl's PropWindow. The gold
 * label is redrawn from PersonalData's Money at Start and whenever a bank-open or money/jewel
 * conversion event arrives, so the event payloads themselves are never read. Awake registers the
 * static Instance and the listeners, and OnDestroy removes both.
 */
using EventHandleModel;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 大厅右下角的玩家信息：头像、昵称、金币；点击头像打开个人中心，金币打开金币钻石互换，旁边有奖励和家族公告的入口
    /// </summary>
    public class PersonInfoWindow : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy only if it still points to this window, so a newer
        /// instance is not wiped.
        /// </summary>
        public static PersonInfoWindow Instance;

        /// <summary>
        /// Assigned in Awake from the Gold/GoldNum child, so any inspector value would be
        /// overwritten.
        /// </summary>
        [HideInInspector]
        public Text GoldNumText;
        private Text NickNameText;
        private Image IconImage;

        void Awake()
        {
            Instance = this;
            IconImage = transform.FindChild("Icon").GetComponent<Image>();
            NickNameText = transform.FindChild("NickName").GetComponent<Text>();
            GoldNumText = transform.FindChild("Gold/GoldNum").GetComponent<Text>();
            IconImage.gameObject.GetComponent<Button>().onClick.AddListener(OpenPersonalCenter);
            // 金币处打开金币钻石互换；旁边是奖励和家族公告的入口
            transform.FindChild("Gold").GetComponent<Button>().onClick.AddListener(OpenExchange);
            transform.FindChild("Award").gameObject.AddComponent<ClientPlat.AwardClick>();
            transform.FindChild("Family").GetComponent<Button>().onClick.AddListener(OpenFamily);
            // 银行打开的结果带回钱包金币（领奖、充值后 HallUIControl.OpenBank 用它刷新），金币钻石互换的结果也是
            EventCenter.Instance.AddEventListener(HallEvent.HNHallEventID.Bank_Open_Event, OnBankOpen);
            EventCenter.Instance.AddEventListener(HallEvent.HNHallEventID.MoneyToJewel_Event, OnBankOpen);
            EventCenter.Instance.AddEventListener(HallEvent.HNHallEventID.JewelToMoney_Event, OnBankOpen);
        }

        private void OnBankOpen(IEvent evt)
        {
            UpdateMoneyShow();
        }

        void Start()
        {
            IUserInfo user = HNSingleton<PersonalData>.Instance.UserInfo;
            NickNameText.text = user.NickName;
            UpdateMoneyShow();
            // The head icon arrives later through OnHeadLoaded; until then the prefab's sprite
            // stays.
            HNSingleton<UserInfoModule>.Instance.LoadUserHeadIcon(user.UserID, OnHeadLoaded);
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
            // The event center may already be gone when the scene is torn down, which is why it is
            // checked for null before unsubscribing.
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.RemoveEventListener(HallEvent.HNHallEventID.Bank_Open_Event, OnBankOpen);
                EventCenter.Instance.RemoveEventListener(HallEvent.HNHallEventID.MoneyToJewel_Event, OnBankOpen);
                EventCenter.Instance.RemoveEventListener(HallEvent.HNHallEventID.JewelToMoney_Event, OnBankOpen);
            }
        }

        private void OnHeadLoaded(UserHeadBaseInfo head)
        {
            // Unity's overloaded comparison makes this != null false once the window is destroyed,
            // so an icon load that finishes late does not touch a dead Image.
            if (head != null && this != null)
            {
                IconImage.sprite = head.sprite;
            }
        }

        private void OpenPersonalCenter()
        {
            HNAudioResource.Instance.PlayUISelect();
            HallUIControl.Instance.PropWindow.ShowPersonalCenterWindow();
        }

        private void OpenExchange()
        {
            HallUIControl.Instance.PropWindow.MnyExWidnowShow();
        }

        private void OpenFamily()
        {
            HallUIControl.Instance.PropWindow.ShowFamilyWindow();
        }

        public void UpdateMoneyShow()
        {
            GoldNumText.text = HNSingleton<PersonalData>.Instance.UserInfo.Money.ToString();
        }

        public Sprite GetIconSprite()
        {
            return IconImage.sprite;
        }

        public void SetUserIcon(Sprite sprite)
        {
            IconImage.sprite = sprite;
        }
    }
}
