/*
 * Runs a form for applying to become a spreader. On start it asks SpreadLogic for the current
 * user's saved info, fills the inputs and ID-card images from the reply, and when the sure button
 * is pressed it checks every field before sending the application. SpreadLogic is created in Awake
 * and given this object as its ISpreadMessage listener, so its replies come back through
 * onSpreadInfo and onBeSpreader. Those two callbacks queue all UI work through
 * Loom.DispatchToMainThread. The two ID-card images are picked or downloaded by coroutines that
 * shrink them, show them and keep their PNG bytes in FrontImgData and ReverseImgData, which Apply
 * requires and Base64-encodes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using System.Linq;
using ClientPlat;
using Tools;
using UnityEngine.UI;
using ShareData;

namespace HallUI
{
    public class SpreadUI : MonoBehaviour, ISpreadMessage
    {
        /// <summary>
        /// Root panel under which both pages, the close button and the bottom bar are looked up by
        /// path.
        /// </summary>
        private RectTransform bg;

        /// <summary>
        /// 页面1UI
        /// </summary>
        private RectTransform Page1;

        private InputField RealNameInput;

        private InputField PhoneNumInput;

        private InputField BankNameInput;

        private InputField BankNoInput;

        private InputField AddressInput;

        /// <summary>
        /// 下一页
        /// </summary>
        private Button NextButton;

        /// <summary>
        /// 页面2UI
        /// </summary>
        private RectTransform Page2;

        private InputField IDCardNoInput;

        private Button FrontUploadingButton;

        private Image FrontIDCardImg;

        private Button ReverseUploadingButton;

        private Image ReverseIDCardImg;

        /// <summary>
        /// 确认
        /// </summary>
        private Button SureButton;

        private Button PreButton;

        private Button CloseButton;

        private Text ButtonText;

        private Text TipText;

        /// <summary>
        /// Sends the info and application requests and holds SpreaderInfo, which InitUI reads once
        /// a reply has arrived.
        /// </summary>
        private SpreadLogic _spreadLogic;

        private RawImage img;

        /// <summary>
        /// FindChild runs before the logic is created, so every field that InitUI touches is
        /// assigned before any reply can come back through this listener.
        /// </summary>
        private void Awake()
        {
            FindChild();
            _spreadLogic = new SpreadLogic();
            _spreadLogic.Init(this);
        }

        /// <summary>
        /// The request goes out only after Awake has wired everything; the reply arrives later
        /// through onSpreadInfo.
        /// </summary>
        private void Start()
        {
            int userId = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
            _spreadLogic.RequestSpreadInfo(userId);
        }

        /// <summary>
        /// Transform.FindChild returns null for a path it cannot find, so renaming any child in the
        /// prefab makes the GetComponent call on that line throw. Besides looking up the fields,
        /// this method is the only place the upload, close and sure buttons get their click
        /// listeners. The ID-number input is looked up under page1, not page2.
        /// </summary>
        private void FindChild()
        {
            bg = transform.FindChild("bg").GetComponent<RectTransform>();
            Page1 = bg.FindChild("page1").GetComponent<RectTransform>();
            RealNameInput = Page1.FindChild("RealName/InputField").GetComponent<InputField>();
            PhoneNumInput = Page1.FindChild("phoneNum/InputField").GetComponent<InputField>();
            BankNameInput = Page1.FindChild("BankName/InputField").GetComponent<InputField>();
            BankNoInput = Page1.FindChild("BankNo/InputField").GetComponent<InputField>();
            AddressInput = Page1.FindChild("Address/InputField").GetComponent<InputField>();
            IDCardNoInput = Page1.FindChild("IDCardNo/InputField").GetComponent<InputField>();

            Page2 = bg.FindChild("page2").GetComponent<RectTransform>();
            var phoneImg = Page2.FindChild("PhoneImage");
            var front = phoneImg.FindChild("front");
            FrontUploadingButton = front.FindChild("uploadingButton").GetComponent<Button>();
            FrontUploadingButton.onClick.AddListener(LoadLocalFrontImg);
            FrontIDCardImg = front.FindChild("Image").GetComponent<Image>();
            var reserve = phoneImg.FindChild("reverse");
            ReverseUploadingButton = reserve.FindChild("uploadingButton").GetComponent<Button>();
            ReverseUploadingButton.onClick.AddListener(LoadLocalReverseImg);
            ReverseIDCardImg = reserve.FindChild("Image").GetComponent<Image>();

            CloseButton = bg.FindChild("CloseButton").GetComponent<Button>();
            CloseButton.onClick.AddListener(Hide);

            var bottom = bg.FindChild("Bottom");
            SureButton = bottom.FindChild("SureButton").GetComponent<Button>();
            SureButton.onClick.AddListener(Apply);
            ButtonText = SureButton.transform.FindChild("Text").GetComponent<Text>();
            TipText = bottom.FindChild("desc").GetComponent<Text>();

        }

        /// <summary>
        /// Only deactivates the object, so field values, loaded images and SpreadLogic stay as they
        /// were while hidden.
        /// </summary>
        private void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 加载正面图片
        /// </summary>
        private void LoadLocalFrontImg()
        {
            // The picker reports back through LoadFrontCallback.
            MobileUtil.instance.ChoosePicture(new EVENT_ELEMENT(LoadFrontCallback), false, 200, 200);
        }

        private void LoadFrontCallback(object e)
        {
            string url = "file://" + Application.persistentDataPath + "/image.png";
            HNSimpleTask.StartTask(LoadFrontImg(url), null);
        }

        /// <summary>
        /// 加载反面图片
        /// </summary>
        private void LoadLocalReverseImg()
        {
            MobileUtil.instance.ChoosePicture(new EVENT_ELEMENT(LoadReverseCallback), false, 200, 200);
        }

        private void LoadReverseCallback(object e)
        {
            string url = "file://" + Application.persistentDataPath + "/image.png";
            // Only in the Windows editor does the reverse side read image.png from an image folder
            // under the project's Assets folder instead.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                url = "file://" + Application.dataPath + "/image/image.png";
            }
            HNSimpleTask.StartTask(LoadReverseImg(url), null);
        }
        /// <summary>
        /// PNG bytes of the last front image that loaded successfully. It stays null until then,
        /// and a later failed load leaves the previous bytes in place.
        /// </summary>
        private byte[] FrontImgData;
        private IEnumerator LoadFrontImg(string url)
        {
            TextTip.Instance.ShowTip("正在加载图片,请稍后...", true);
            HNLogger.Log("加载正面身份证文件：" + url);
            var loadPic = new WWW(url);
            yield return loadPic;

            // After the initial yield, polling continues until isDone reports completion before
            // the texture is read.
            while (!loadPic.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (!string.IsNullOrEmpty(loadPic.error))
            {
                TextTip.Instance.ShowTip("加载图片失败!");
                HNLogger.ErrorInfo(loadPic.error);
                yield break;
            }
            var texture = loadPic.texture;
            float width = texture.width, height = texture.height;

            // Only height is capped, with the aspect ratio kept. For example, 300x400 becomes
            // 150x200, and 333x400 gives a width of 166.5, which the int cast truncates to 166. An
            // image of 800x100 stays unchanged, so a wide image keeps its full width.
            if (height > 200)
            {
                width = width / height * 200;
                height = 200;
            }
            var resizeTexture = UGUITools.ScaleTexture(texture, (int)width, (int)height);   //压缩图
            // Encoding the resized texture means the stored and uploaded bytes belong to the
            // smaller image, not to the original file.
            var data = resizeTexture.EncodeToPNG();
            var newSprite = Sprite.Create(resizeTexture, new Rect(0, 0, resizeTexture.width, resizeTexture.height), new Vector2(0.5f, 0.5f));
            FrontIDCardImg.gameObject.SetActive(true);
            FrontIDCardImg.sprite = newSprite;
            // The Image takes the size of the scaled texture, so its displayed height is also at
            // most 200.
            FrontIDCardImg.SetNativeSize();
            FrontImgData = data;
            TextTip.Instance.ShowTip("成功上传图片");
        }
        /// <summary>
        /// PNG bytes of the last reverse image that loaded successfully; like FrontImgData, it
        /// stays null until a load succeeds.
        /// </summary>
        private byte[] ReverseImgData;
        /// <summary>
        /// Same steps as LoadFrontImg for the reverse side, except that the URL is not logged.
        /// </summary>
        private IEnumerator LoadReverseImg(string url)
        {
            TextTip.Instance.ShowTip("正在加载图片,请稍后...", true);
            var loadPic = new WWW(url);
            yield return loadPic;

            // Polls isDone after the initial yield, as the front loader does, before the texture
            // is read.
            while (!loadPic.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (!string.IsNullOrEmpty(loadPic.error))
            {
                TextTip.Instance.ShowTip("加载图片失败!");
                HNLogger.ErrorInfo(loadPic.error);
                yield break;
            }
            var texture = loadPic.texture;
            float width = texture.width, height = texture.height;

            // Same height cap as the front image: for example, 300x400 becomes 150x200.
            if (height > 200)
            {
                width = width / height * 200;
                height = 200;
            }

            var resizeTexture = UGUITools.ScaleTexture(texture, (int)width, (int)height);    //压缩图

            var data = resizeTexture.EncodeToPNG();
            var newSprite = Sprite.Create(resizeTexture, new Rect(0, 0, resizeTexture.width, resizeTexture.height), new Vector2(0.5f, 0.5f));
            ReverseIDCardImg.gameObject.SetActive(true);
            ReverseIDCardImg.sprite = newSprite;
            ReverseIDCardImg.SetNativeSize();
            ReverseImgData = data;
            TextTip.Instance.ShowTip("成功上传图片");
        }

        /// <summary>
        /// 检测手机号码
        /// </summary>
        private bool CheckPhoneNum()
        {
            string phoneNum = PhoneNumInput.text;
            // An empty field returns false without a tip; Apply shows its own tip for that.
            if (String.IsNullOrEmpty(phoneNum)) return false;
            if (!HNRegularTools.IsHandset(phoneNum))
            {
                TextTip.Instance.ShowTip("手机号码输入有误！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 申请
        /// </summary>
        private void Apply()
        {
            string realName = RealNameInput.text;
            string iDCardNo = IDCardNoInput.text;
            string phoneNum = PhoneNumInput.text;
            string bankName = BankNameInput.text;
            string bankNo = BankNoInput.text;
            string address = AddressInput.text;

            if (string.IsNullOrEmpty(realName))
            {
                TextTip.Instance.ShowTip("请输入真实姓名！");
                return;
            }
            if (realName.Length > 20)
            {
                TextTip.Instance.ShowTip("姓名输入请低于20字节！");
                return;
            }
            // The ID number has no separate emptiness check here; it is accepted or rejected by
            // HNRegularTools.IsIDcard alone.
            if (!HNRegularTools.IsIDcard(iDCardNo))
            {
                TextTip.Instance.ShowTip("身份证号码输入有误！");
                return;
            }
            // Emptiness is checked here, the phone format in CheckPhoneNum.
            if (String.IsNullOrEmpty(phoneNum))
            {
                TextTip.Instance.ShowTip("请输入手机号码!");
                return;
            }
            if (!CheckPhoneNum())
            {
                return;
            }
            if (string.IsNullOrEmpty(bankName))
            {
                TextTip.Instance.ShowTip("请输入银行卡号！");
                return;
            }
            if (bankName.Length > 20)
            {
                TextTip.Instance.ShowTip("银行卡号输入请低于20字节！");
                return;
            }
            // The bank number must pass IsNumber and have 16 to 19 characters inclusive: 15 digits
            // is rejected, 16 and 19 are accepted.
            if (!HNRegularTools.IsNumber(bankNo) || 16 > bankNo.Length || bankNo.Length > 19)
            {
                TextTip.Instance.ShowTip("银行卡号输入有误！");
                return;
            }
            if (String.IsNullOrEmpty(address))
            {
                TextTip.Instance.ShowTip("请输入联系地址！");
                return;
            }
            if (address.Length > 20)
            {
                TextTip.Instance.ShowTip("地址输入请低于20字节！");
                return;
            }
            // A front image loaded from the server by InitUI also fills these bytes, so a form
            // restored from saved info passes without picking the image again.
            if (FrontImgData == null || FrontImgData.Length == 0)
            {
                TextTip.Instance.ShowTip("请上传身份证正面照！");
                return;
            }
            if (ReverseImgData == null || ReverseImgData.Length == 0)
            {
                TextTip.Instance.ShowTip("请上传身份证反面照！");
                return;
            }
            // The progress tip is shown before the Base64 encoding and the request.
            TextTip.Instance.ShowTip("正在提交信息，请稍后...", true, false);
            int userId = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
            string frontImg = String.Empty;
            if (FrontImgData != null && FrontImgData.Length > 0)
            {
                // Base64 output has 4 characters for every started group of 3 bytes: for example,
                // 3000 bytes become 4000 characters, which is the length logged on the next line.
                frontImg = Convert.ToBase64String(FrontImgData);
                HNLogger.Log("FrontImg length:" + frontImg.Length);
            }
            string reverseImg = String.Empty;
            if (ReverseImgData != null && ReverseImgData.Length > 0)
            {
                reverseImg = Convert.ToBase64String(ReverseImgData);
                HNLogger.Log("ReverseImg length:" + reverseImg.Length);
            }

            // The outcome arrives later through onBeSpreader.
            _spreadLogic.RequestBeSpreader(userId, realName, iDCardNo, phoneNum, bankName, bankNo, address, frontImg,
                reverseImg);
        }

        /// <summary>
        /// Each step is queued separately on the main thread. The pending tip is hidden first, then
        /// either InitUI fills the form or the failure message is shown.
        /// </summary>
        public void onSpreadInfo(bool result, bool bInfo, string msg)
        {
            Loom.DispatchToMainThread(TextTip.Instance.StartHide);
            if (result)
            {
                Loom.DispatchToMainThread(() =>
                {
                    InitUI();
                });
            }
            else
            {
                Loom.DispatchToMainThread(() =>
                {
                    TextTip.Instance.ShowTip(msg);
                });
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitUI()
        {
            var reallName = _spreadLogic.SpreaderInfo.reallName;
            if (!string.IsNullOrEmpty(reallName))
            {
                RealNameInput.text = reallName;
            }
            var personNum = _spreadLogic.SpreaderInfo.personNum;
            if (!string.IsNullOrEmpty(personNum))
            {
                IDCardNoInput.text = personNum;
            }
            var phoneNum = _spreadLogic.SpreaderInfo.phoneNum;
            if (!string.IsNullOrEmpty(phoneNum))
            {
                PhoneNumInput.text = phoneNum;
            }
            var bankName = _spreadLogic.SpreaderInfo.bankName;
            if (!string.IsNullOrEmpty(bankName))
            {
                BankNameInput.text = bankName;
            }
            var bankNum = _spreadLogic.SpreaderInfo.bankNum;
            if (!string.IsNullOrEmpty(bankNum))
            {
                BankNoInput.text = bankNum;
            }

            var address = _spreadLogic.SpreaderInfo.address;
            if (!string.IsNullOrEmpty(address))
            {
                AddressInput.text = address;
            }

            var IDCardImgUrlMain = _spreadLogic.SpreaderInfo.IDCardImgUrlMain;
            if (!String.IsNullOrEmpty(IDCardImgUrlMain) && !IDCardImgUrlMain.Contains("上传"))
            {
                string imgUrl = HNSingleton<WebConfig>.Instance.WebRootAddress + IDCardImgUrlMain;
                StartCoroutine(LoadFrontImg(imgUrl));
            }
            else
            {
                FrontUploadingButton.gameObject.SetActive(true);
                FrontIDCardImg.gameObject.SetActive(false);
            }

            var IDCardImgUrlVice = _spreadLogic.SpreaderInfo.IDCardImgUrlVice;
            if (!String.IsNullOrEmpty(IDCardImgUrlVice) && !IDCardImgUrlVice.Contains("上传"))
            {
                string imgUrl = HNSingleton<WebConfig>.Instance.WebRootAddress + IDCardImgUrlVice;
                StartCoroutine(LoadReverseImg(imgUrl));
            }
            else
            {
                ReverseUploadingButton.gameObject.SetActive(true);
                ReverseIDCardImg.gameObject.SetActive(false);
            }

            // NO and Failed leave the form editable with an apply button. ING and Success hide the
            // button and lock the inputs. Any other status leaves the texts and buttons as they
            // were.
            switch (_spreadLogic.SpreaderInfo.applyStatus)
            {
                case Spreader_Staus.Spreader_Status_NO:
                case Spreader_Staus.Spreader_Status_Failed:
                    TipText.text = "请您认真填写推广员信息";
                    ButtonText.text = "申请";
                    SureButton.gameObject.SetActive(true);
                    break;
                case Spreader_Staus.Spreader_Status_ING:
                    TipText.text = "正在审核中...";
                    SureButton.gameObject.SetActive(false);
                    UnEnableInput();
                    break;
                case Spreader_Staus.Spreader_Status_Success:
                    // The spreader id shown here is SpreaderInfo.userId from the server reply.
                    TipText.text = "您已经是推广员了.推广id是" + _spreadLogic.SpreaderInfo.userId;
                    SureButton.gameObject.SetActive(false);
                    UnEnableInput();
                    break;

            }


        }

        /// <summary>
        /// Locks all six inputs and hides both upload buttons. No code in this class turns them
        /// back on, so the lock stays while the object lives.
        /// </summary>
        private void UnEnableInput()
        {
            RealNameInput.interactable = false;
            PhoneNumInput.interactable = false;
            BankNameInput.interactable = false;
            BankNoInput.interactable = false;
            AddressInput.interactable = false;
            IDCardNoInput.interactable = false;
            FrontUploadingButton.gameObject.SetActive(false);
            ReverseUploadingButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// The server message is shown whether result is true or false, and the form is not
        /// reloaded after submitting.
        /// </summary>
        public void onBeSpreader(bool result, string msg)
        {
            Loom.DispatchToMainThread(() => { TextTip.Instance.ShowTip( msg); });
        }

        /// <summary>
        /// ISpreadMessage callback that this panel does not act on; its body is empty.
        /// </summary>
        public void onGetBillLayerInfo(bool result, spread_layerInfo info, string msg)
        {
        }

        /// <summary>
        /// Another interface callback that this panel leaves empty.
        /// </summary>
        public void onGetMoney(bool result, string msg)
        {
        }

        /// <summary>
        /// Interface callback with an empty body; the list passed in is not read here.
        /// </summary>
        public void onSpreadedPayList(bool result, List<Spread_PayInfo> vecInfo, string msg)
        {
        }

        /// <summary>
        /// Interface callback with an empty body; the list passed in is not read here.
        /// </summary>
        public void onSpreadedList(bool result, List<Spread_PayInfo> vecInfo, string msg)
        {
        }

        /// <summary>
        /// Interface callback with an empty body in this panel.
        /// </summary>
        public void onSingleSpreadedUserBillResult(bool result, string msg)
        {
        }
    }
}
