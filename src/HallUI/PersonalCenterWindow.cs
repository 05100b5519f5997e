/*
 * Drives the personal-center panel. On enable it scales the background in and fills the labels
 * from PersonalData's user and hall info. Closing scales it out and deactivates it, and OnDisable
 * clears HallUIControl's OnPropWindow flag. A new avatar comes from either the device picture
 * sheet or one of the built-in head sprites, and both routes end in StartUpLoad, which shows the
 * image at once and posts it to the upload URL. The HTTP reply is handed to the main thread, where
 * PhotoCallBackInMain replaces the cached avatar file and updates every view that shows the head.
 */
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tools;
using MiniJSON;
using DG.Tweening;
using ShareData;
using ClientPlat;
namespace HallUI
{
    /// <summary>
    /// 个人中心界面类
    /// </summary>
    public class PersonalCenterWindow : MonoBehaviour
    {
        private RectTransform bg;               //背景图片
        private Text UserIdText;                //用户ID
        private Text LoginNameText;             //登录账户
        private Text NickNameText;              //昵称
        private Text SexText;                   //性别
        private Text GoldText;                  //金币个数
        private Text PhoneNumText;              //绑定的手机号码
        private Text DiamondsText;              //钻石个数 
        private Image IconImage;                //玩家头像
        private Button ModifyButton;            //修改密码按钮
        private Button BindButton;              //绑定手机按钮
        private Button CancelBindButton;        //取消绑定按钮
        private Button CloseButton;             //关闭界面按钮

        /// <summary>
        /// Set by StartUpLoad and read later by PhotoCallBackInMain, so the reply saves whichever
        /// texture was started most recently.
        /// </summary>
        Texture2D uploadImage;                  //即将上传的图片
        GameObject userHeadTemplate;            //系统头像模板
        Transform userHeadList;                 //系统提供的头像
        Button ChangePhoto;

        /// <summary>
        /// Public, so a value set in the Inspector is already applied when Awake clones the heads.
        /// With the default of 12, the sprites are named "0_0" through "0_11".
        /// </summary>
        public int defaultHeadCount = 12;       //系统头像个数

        void Awake()
        {
            FindChild();
        }


        void OnEnable()
        {
            // Runs on every activation, so the info is refreshed each time the panel opens. The
            // scale-in relies on CloseWindow having scaled bg to zero the last time the panel was
            // closed.
            bg.DOScale(Vector3.one, 0.5f);
            ShowInfo();
            HallUIControl.Instance.OnPropWindow = true;
        }

        /// <summary>
        /// 找到相关孩子结点
        /// </summary>
        private void FindChild()
        {
            // Every path here must match the prefab hierarchy. A missing child makes the lookup or
            // GetComponent fail with a NullReferenceException during Awake.
            bg = transform.FindChild("bg").GetComponent<RectTransform>();

            //查找左边类目
            Transform LeftPanel = bg.FindChild("LeftPanel");
            IconImage = LeftPanel.FindChild("Icon").GetComponent<Image>();
            UserIdText = LeftPanel.FindChild("UserId").GetComponent<Text>();

            //查找右边的类目
            Transform RightPanel = bg.FindChild("RightPanel");
            LoginNameText = RightPanel.FindChild("loginName/loginName").GetComponent<Text>();
            NickNameText = RightPanel.FindChild("nick/NickName").GetComponent<Text>();
            SexText = RightPanel.FindChild("sex/sex").GetComponent<Text>();
            GoldText = RightPanel.FindChild("Gold/GoldNum").GetComponent<Text>();
            DiamondsText = RightPanel.FindChild("Diamonds/Diamonds").GetComponent<Text>();
            ModifyButton = RightPanel.FindChild("password/ModifyButton").GetComponent<Button>();
            ModifyButton.onClick.AddListener(ShowModifyWindow);
            PhoneNumText = RightPanel.FindChild("phone/phoneNum").GetComponent<Text>();
            BindButton = RightPanel.FindChild("phone/BindButton").GetComponent<Button>();
            BindButton.onClick.AddListener(ShowBindWindow);
            CancelBindButton = RightPanel.FindChild("phone/CancelBindButton").GetComponent<Button>();
            CancelBindButton.onClick.AddListener(CancleBindPhone);

            CloseButton = bg.FindChild("CloseButton").GetComponent<Button>();
            CloseButton.onClick.AddListener(CloseWindow);


            //头像设置
            ChangePhoto = bg.FindChild("LeftPanel/Icon").GetComponent<Button>();
            // The avatar Icon carries both an Image and a Button, so tapping the picture opens the
            // photo picker.
            ChangePhoto.onClick.AddListener(OnClickChangePhoto);

            userHeadList = bg.FindChild("userHeadList/Viewport/Content");
            userHeadTemplate = userHeadList.FindChild("userHeadTemplate").gameObject;
            userHeadTemplate.SetActive(false);
            for (int i = 0; i < defaultHeadCount; i++)
            {
                GameObject head = GameObject.Instantiate(userHeadTemplate);
                head.SetActive(true);

                // For example, i = 3 gives "0_3". The same name is stored as the button param so
                // that SelectUserIcon can fetch the same sprite again.
                string headName = "0_" + i;

                // Assigning transform.parent keeps the world transform, which can change the local
                // scale under a scaled parent. That is why the scale is reset to one below.
                head.transform.parent = userHeadList;
                head.GetComponent<CUIButton>().param = headName;
                head.GetComponent<CUIButton>().callback = SelectUserIcon;

                head.GetComponent<Image>().sprite = ResourceCacheManager.Instance.GetSprite(headName, "hall/others");
                head.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        public void PhotoCallBackInMain(string text)
        {
            try
            {
                // A reply containing "IsSucceed" anywhere after its first character is treated as
                // a failed upload. Any other reply is parsed as a JSON object with "url" and
                // "logoid" keys.
                if (text.IndexOf("IsSucceed") > 0)
                {
                    TextTip.Instance.ShowTip("上传失败!", false, true, 3.0f, false);
                    HNLogger.Log("上传失败");
                    return;
                }

                // If the reply does not parse to a dictionary, or a key is missing, the exception
                // falls to the catch below and is only logged; no tip is shown.
                Dictionary<string, System.Object> dic = HNJson.Deserialize(text) as Dictionary<string, System.Object>;
                System.Object urlObj = dic["url"];
                System.Object logoidObj = dic["logoid"];

                HNLogger.Log(string.Format("url= {0}, logoid = {1}", urlObj, logoidObj));

                // The avatar is cached as persistentDataPath/UserID_LogoID.png. The old file is
                // deleted before LogoID changes, so user 1001 moving from logo 5 to logo 7 deletes
                // 1001_5.png and writes 1001_7.png.
                string fileName = PersonalData.Instance.UserInfo.UserID + "_" + PersonalData.Instance.UserInfo.LogoID + ".png";
                HNFileTools.DelFile(Application.persistentDataPath + "/" + fileName);

                PersonalData.Instance.UserInfo.LogoID = int.Parse(logoidObj.ToString());

                fileName = PersonalData.Instance.UserInfo.UserID + "_" + PersonalData.Instance.UserInfo.LogoID + ".png";
                HNFileTools.WriteFile(Application.persistentDataPath + "/" + fileName, uploadImage.EncodeToPNG());

                TextTip.Instance.ShowTip("上传成功!", false, true, 3.0f, false);


                // A zero pivot places the sprite's origin at its bottom-left corner. The same
                // sprite is pushed to this panel, the corner info window and UserInfoModule's head
                // cache.
                Sprite newSprite = Sprite.Create(uploadImage, new Rect(0, 0, uploadImage.width, uploadImage.height), Vector2.zero);
                IconImage.sprite = newSprite;
                PersonInfoWindow.Instance.SetUserIcon(newSprite);     //设置右下角用户信息中的玩家头像
                UserInfoModule.Instance.UpdateOrAddHead(PersonalData.Instance.UserInfo.UserID, newSprite);
            }
            catch (Exception e)
            {
                HNLogger.Log(e.Message + "/n/n" + e.StackTrace);
            }
        }

        private void UpLoadPhotoCallback(HNHttpDwon down)
        {
            HNLogger.Log("down = " + down);
            // The response text is read here, and the handling that touches Unity objects is
            // queued to the main thread through Loom.
            string text = down.GetResponseText();
            HNLogger.Log("text = " + text);
            Loom.DispatchToMainThread(() =>
            {
                PhotoCallBackInMain(text);
            });
        }

        void StartUpLoad(Texture2D texture)
        {
            TextTip.Instance.ShowTip("正在上传头像", true, true, 3.0f, false);

            uploadImage = texture;

            byte[] bytes = uploadImage.EncodeToPNG();
            Sprite newSprite = Sprite.Create(uploadImage, new Rect(0, 0, uploadImage.width, uploadImage.height), Vector2.zero);

            // The preview is set before the server answers.
            IconImage.sprite = newSprite;

            HNHttpDwon down = HNHttpDwon.DoPost(WebConfig.Instance.GetUpLoadImageURL(), UpLoadPhotoCallback);
            down.AddPostParam("action", "SavePic");
            down.AddPostParam("userid", PersonalData.Instance.UserInfo.UserID.ToString());
            // The image is sent as a base64-encoded PNG in the "img" form field, alongside action
            // "SavePic" and the user id.
            down.AddPostParam("img", Convert.ToBase64String(bytes));
            down.StartDown();
        }

        IEnumerator UpLoadPhoto(string path)
        {
            HNLogger.Log("image path " + path);
            WWW www = new WWW(path);
            yield return www;
            StartUpLoad(www.texture);
        }

        void ChangePhotoCallback(object msg)
        {
            HNLogger.Log("ChangePhotoCallback....................." + msg);
            // The message is only logged. The image is always read from image.png in
            // persistentDataPath, which the picker is expected to have written before calling
            // back.
            string path = "file://" + Application.persistentDataPath + "/image.png";
            this.StartCoroutine(UpLoadPhoto(path));
        }

        private void OnClickChangePhoto()
        {
            MobileUtil.instance.ShowPictureSheetWindow(ChangePhotoCallback, true, 200, 200);
        }

        public void SelectUserIcon(object param)
        {
            // param is the head name assigned in FindChild, so a built-in head goes through the
            // same upload path as a picked photo.
            Texture2D texture = ResourceCacheManager.Instance.GetSprite(param.ToString(), "hall/others").texture;
            StartUpLoad(texture);
        }

        /// <summary>
        /// 显示修改密码窗口
        /// </summary>
        private void ShowModifyWindow()
        {
            // The close tween runs for 0.5 seconds while the password window is opened on the
            // shared PropWindow.
            CloseWindow();
            HallUIControl.Instance.PropWindow.ShowModifyPassWindow();
        }

        /// <summary>
        /// 显示绑定手机窗口
        /// </summary>
        private void ShowBindWindow()
        {
            CloseWindow();
            HallUIControl.Instance.PropWindow.ShowBindPhoneWindow(true);
        }

        /// <summary>
        /// 显示玩家个人信息
        /// </summary>
        private void ShowInfo()
        {
            // The icon is copied from PersonInfoWindow so that both views show the same sprite.
            IconImage.sprite = PersonInfoWindow.Instance.GetIconSprite();

            IUserInfo model = PersonalData.Instance.UserInfo;
            UserIdText.text = model.UserID.ToString();
            LoginNameText.text = model.LoginName;
            NickNameText.text = model.NickName;
            SexText.text = model.IsBoy ? "男" : "女";
            GoldText.text = model.Money.ToString();
            DiamondsText.text = model.Jewels.ToString();

            //如果绑定就显示手机号码，没有绑定则显示绑定手机号码
            if (PersonalData.Instance.HallInfo.IsBindMobile)
            {
                PhoneNumText.text = PersonalData.Instance.HallInfo.MobileNo;
                CancelBindButton.gameObject.SetActive(true);
                BindButton.gameObject.SetActive(false);
            }
            else
            {
                PhoneNumText.text = "未绑定";
                CancelBindButton.gameObject.SetActive(false);
                BindButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 取消手机绑定
        /// </summary>
        private void CancleBindPhone()
        {
            TextTip.Instance.ShowTip("正在解绑手机", true, true, 3.0f, false);
            // BindResult is registered before the request is sent, and it removes itself through
            // ClearBingCallback once a result arrives.
            PersonalCenter.Instance.AddBingCallback(BindResult);
            string phone = PersonalData.Instance.HallInfo.MobileNo;
            PersonalCenter.Instance.BindPhone(false, phone);
        }

        /// <summary>
        /// 解除绑定结果
        /// </summary>
        /// <param name="Success"></param>
        private void BindResult(bool Success)
        {
            string tip = "解绑成功";
            if (!Success)
            {
                tip = "解绑失败";
            }
            // This handles only unbinding: success means the phone is no longer bound, and failure
            // leaves the flag true.
            PersonalData.Instance.HallInfo.IsBindMobile = !Success;
            // The tip and the refresh touch UI, so they are queued to the main thread. The flag is
            // already updated by the time ShowInfo reads it.
            Loom.DispatchToMainThread(() =>
            {
                TextTip.Instance.ShowTip(tip, false, true, 3.0f, false);
                ShowInfo();
            });
            PersonalCenter.Instance.ClearBingCallback();
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void CloseWindow()
        {
            // Hide runs when the scale-out finishes, and deactivating the object then triggers
            // OnDisable.
            bg.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);
        }

        /// <summary>
        /// 隐藏自己
        /// </summary>
        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Runs whenever the panel becomes inactive, including through CloseWindow's Hide, so
            // the flag set in OnEnable is cleared again.
            HallUIControl.Instance.OnPropWindow = false;
        }
    }
}
