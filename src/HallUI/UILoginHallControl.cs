/*
 * Drives the login scene. It finds its UI children by path and wires the buttons and input fields.
 * The player can then log in with an account and password, register with a phone verification
 * code, register as a visitor, or authorize through the WEIXIN or QQ platform. Each server action
 * checks PlatFormSocket.Instance.ConnectState: it either calls its worker method at once or hands
 * it to a new ClientControl object as its Callback. Results come back as EventCenter events in a
 * fixed chain: a successful registration triggers a login, a successful login saves credentials
 * and requests the game list, and the list's arrival runs an exit tween that loads the Hall scene.
 * Switching between the login and register panels is a DOTween sequence that swaps the panels
 * halfway through.
 */
using Tools;
using UnityEngine;
using HallUI;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using EventHandleModel;
using UnityEngine.UI;
using HallEvent;
using ClientPlat;
using AssetsManager;
using UI;
using GameAdapter;

namespace HallUI
{
    public class UILoginHallControl:MonoBehaviour
    {
        #region Private Date
        /// <summary>
        /// True while the login panel is the active one. Only the two panel-swap callbacks write
        /// it, so during a PlayTween sequence it still holds the old panel's value until the swap
        /// point.
        /// </summary>
        private bool isLoginUI = true;
        private MMT.MobileMovieTexture moblieMovie;
        //UI
        private Transform Login_front;
        private RectTransform interaction;
        private RectTransform Top;
        private RectTransform Buttons;

        private Transform LoginUI;
        private Transform RegisterUI;
        //button
        private Toggle SavePass;
        private Button ForgetPsdButton;

        //input
        private InputField LoginAccountInput;
        private InputField LoginPasswordInput;

        private Transform ButtonLogin;
        private Button SureLoginButton;
        private Button GotoRegisterButton;
        private Button VisitorButton;
        private ParticleSystem LoginUIParticle;
        private Button webChatLoginBtn;
        private Button QQLoginBtn;
        
        //注册
        private InputField RegisterAccountInput;
        private InputField RegisterPassInput;
        private InputField RegisterNickInput;
        private InputField RegisterAgencyInput;
        private InputField RegisterPromoterInput;
        private InputField RegisterMoblieNoInput;
        private InputField VerifyCodeInputField;

        private Button GetCodeButton;
        private Text TimeCountText;
        private Button ReturnLoginButton;
        private Button SureRegisterButton;
        private Transform ButtonRegister;
        private ParticleSystem RegisterUIParticle;
        private ParticleSystem clickEffect;
        /// <summary>
        /// account and psd are filled by onEndEdit from both panels' account and password boxes, so
        /// Login and Register read these fields, not the input boxes themselves. md5PWD holds the
        /// hash that is actually sent.
        /// </summary>
        private string account;
        private string psd;
        private string md5PWD;
        private string nick;
        private bool isBoy = false;
        private bool isGirl = false;
        /// <summary>
        /// Mirrors the save-password toggle. It is written to HNDataSave only after a successful
        /// login, in HandlerLoginResultEvent.
        /// </summary>
        private bool IsSavePsd;
        private string agency;
        /// <summary>
        /// Filled by SaveVerifyCode when the SMS request answers. Register compares the MD5 of the
        /// typed code against it, so while it is still null every registration attempt ends with
        /// the mismatch tip.
        /// </summary>
        private string responseVerifyCode;
        /// <summary>
        /// Blocks repeated Login calls until a login or register result event arrives. Register
        /// also clears it.
        /// </summary>
        private bool isLogining = false;
        /// <summary>
        /// Blocks repeated Register calls. It is set only after every check passes, and cleared
        /// again by a failed register, login or agency result.
        /// </summary>
        private bool clickRegister = false;
        private bool ResgisterSucess = false;
        /// <summary>
        /// Shared by RequestGameListOver and the CheckRequestGameListTimeOut coroutine. Once it
        /// turns true, the coroutine's loop ends and RequestGameListOver becomes a no-op.
        /// </summary>
        private bool GameListComeOver = false;
        private static CallBack pd;

        #endregion

        #region Unity

        /// <summary>
        /// FindChild must run here so that every field is assigned before Start calls ShowLoginUI
        /// and the first tween touches Top, Buttons and interaction.
        /// </summary>
        void Awake()
        {
            FindChild();
            AssetAutoDown.Instance.StartAutoDown();

            //删除下载资源
            PackageManager.Instance.DeletePackage();
        }

        /// <summary>
        /// Every lookup is by hierarchy path under this object. If a child is renamed or moved,
        /// FindChild returns null and the chained GetComponent call throws a
        /// NullReferenceException, which stops Awake before any later field is set.
        /// </summary>
        private void FindChild()
        {
            Login_front = transform.FindChild("login_front");
            Top = Login_front.FindChild("Top").GetComponent<RectTransform>();
            Buttons = Login_front.FindChild("Buttons").GetComponent<RectTransform>();
            interaction = Login_front.FindChild("interaction").GetComponent<RectTransform>();

            LoginUI = interaction.FindChild("login");
            LoginUIParticle = LoginUI.FindChild("background/border/e").GetComponent<ParticleSystem>();
            LoginAccountInput = LoginUI.FindChild("AccountInputField").GetComponent<InputField>();
            // The login and register account boxes both write the same account field, so the value
            // seen last comes from whichever box finished editing most recently.
            LoginAccountInput.onEndEdit.AddListener(SaveAccount);
            LoginPasswordInput = LoginUI.FindChild("PassInputField").GetComponent<InputField>();
            LoginPasswordInput.onEndEdit.AddListener(SavePsd);
            SavePass = LoginUI.FindChild("other/Savepsd").GetComponent<Toggle>();
            SavePass.onValueChanged.AddListener(SavePassword);
            ForgetPsdButton = LoginUI.FindChild("other/Forgetpassword").GetComponent<Button>();
            ForgetPsdButton.onClick.AddListener(FogotPass);

            RegisterUI = interaction.FindChild("register");
            RegisterUIParticle = RegisterUI.FindChild("background/border/e").GetComponent<ParticleSystem>();
            RegisterAccountInput = RegisterUI.FindChild("AccountInputField").GetComponent<InputField>();
            RegisterAccountInput.onEndEdit.AddListener(SaveAccount);
            RegisterPassInput = RegisterUI.FindChild("PassInputField").GetComponent<InputField>();
            RegisterPassInput.onEndEdit.AddListener(SavePsd);
            RegisterNickInput = RegisterUI.FindChild("NickInputField").GetComponent<InputField>();
            RegisterNickInput.onEndEdit.AddListener(SaveNick);
            RegisterAgencyInput = RegisterUI.FindChild("AgencyInputField").GetComponent<InputField>();
            RegisterAgencyInput.onEndEdit.AddListener(SaverAgency);
            RegisterPromoterInput = RegisterUI.FindChild("PromoterInputField").GetComponent<InputField>();
            RegisterMoblieNoInput = RegisterUI.FindChild("PhoneNOInputField").GetComponent<InputField>();
            VerifyCodeInputField = RegisterUI.FindChild("VerifyCodeInputField").GetComponent<InputField>();

            GetCodeButton = RegisterUI.FindChild("GetCodeButton").GetComponent<Button>();
            GetCodeButton.onClick.AddListener(RequestVerifyCode);
            TimeCountText = GetCodeButton.transform.FindChild("TimeCount").GetComponent<Text>();
            // Default label for the code button. TimeCount restores this text when its countdown
            // ends.
            TimeCountText.text = "获取校验码";
            
            ButtonLogin = Buttons.FindChild("login");
            SureLoginButton = ButtonLogin.FindChild("loginButton").GetComponent<Button>();
            SureLoginButton.onClick.AddListener(Login);
            GotoRegisterButton = ButtonLogin.FindChild("RegisterButton").GetComponent<Button>();
            GotoRegisterButton.onClick.AddListener(ShowRegisterUI);
            VisitorButton = ButtonLogin.FindChild("OtherButton").GetComponent<Button>();
            VisitorButton.onClick.AddListener(FastRegister);

            ButtonRegister = Buttons.FindChild("Register");
            ReturnLoginButton = ButtonRegister.FindChild("returnButton").GetComponent<Button>();
            ReturnLoginButton.onClick.AddListener(ReturnLogin);
            SureRegisterButton = ButtonRegister.FindChild("SureButton").GetComponent<Button>();
            SureRegisterButton.onClick.AddListener(Register);
            clickEffect = transform.FindChild("guangbo").GetComponent<ParticleSystem>();
			
			webChatLoginBtn = ButtonLogin.FindChild("WeiXinBtn").GetComponent<Button>();
            webChatLoginBtn.onClick.AddListener(OnClickWebBtn);
            QQLoginBtn = ButtonLogin.FindChild("QQLoginBtn").GetComponent<Button>();
            QQLoginBtn.onClick.AddListener(OnClickQQBtn);

            // On the Windows player the two social buttons are hidden. Their click listeners,
            // added above, stay attached.
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                ButtonLogin.FindChild("WeiXinBtn").gameObject.SetActive(false);
                ButtonLogin.FindChild("QQLoginBtn").gameObject.SetActive(false);
            }
            // Shows a fixed build label taken from this line.
            Text testVersion = transform.FindChild("TestVersion").GetComponent<Text>();
            testVersion.text = "v3.0R201612141";
        }

        /// <summary>
        /// Receives the result of HNPlugin.Social.Authorize; 200 counts as success. The four
        /// dictionary keys must be present or the indexer throws KeyNotFoundException, and gender
        /// must be numeric text that fits a byte, or byte.Parse throws. Promoter and agency are
        /// read from the register panel's boxes even when the call started from the login panel.
        /// </summary>
        public void AuthLoginCallback(Platform platform, int stCode, Dictionary<string, string> message)
        {
            if (stCode == 200)
            {
                string openId = message["openid"];
                string nickName = message["screen_name"];
                string sex =message["gender"];
                string headimgurl = message["profile_image_url"];

                Debug.Log(string.Format("openid= {0}, nickname = {1}, sex = {2}, headimgurl = {3}",
                  openId, nickName, sex, headimgurl));
                // Starts as FAST and is replaced according to the platform that answered.
                RegisterType type = RegisterType.FAST;
                if (platform == Platform.WEIXIN)
                {
                    type = RegisterType.WEIXIN;
                }
                else if (platform == Platform.QQ)
                {
                    type = RegisterType.WEIXIN;
                }

                // Hides any tip still shown before the register request goes out.
                TextTip.Instance.StartHide();
                
                // Promoter falls back to -1 for empty or non-numeric text. For example, "" gives
                // -1, "abc" fails TryParse and gives -1, and "42" gives 42.
                int promoter = -1;
                string promoterString = RegisterPromoterInput.text;
                if (!string.IsNullOrEmpty(promoterString))
                {
                    if (!int.TryParse(promoterString, out promoter))
                    {
                        promoter = -1;
                    }
                }
                PlatFormSocket.Instance.AccountRegister(null, null, type, RegisterAgencyInput.text, promoter,
                    null, nickName, byte.Parse(sex), headimgurl, openId);
            }
            else
            {
                TextTip.Instance.ShowTip("登录失败，请重试");
            }
        }

        public void WebChatLogin()
        {
            HNPlugin.Social.Authorize(Platform.WEIXIN, AuthLoginCallback);
        }

        public void QQLogin()
        {
            HNPlugin.Social.Authorize(Platform.QQ, AuthLoginCallback);
        }
        /// <summary>
        /// Plays the select sound, then authorizes at once if connected. Otherwise it defers
        /// QQLogin through a new ClientControl. LoginType is set to QQ in both cases, before any
        /// answer arrives.
        /// </summary>
        public void OnClickQQBtn()
        {
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            if (PlatFormSocket.Instance.ConnectState)
            {
                QQLogin();
            }
            else
            {
                GameObject go = new GameObject("clientControl");
                ClientControl clientControl = go.AddComponent<ClientControl>();
                clientControl.Callback = QQLogin;
            }
            HNSingleton<ShareData.PersonalData>.Instance.LoginType = ShareData.LoginType.QQ;
        }

        /// <summary>
        /// Same flow as OnClickQQBtn, but for the WEIXIN platform with LoginType WeiXin.
        /// </summary>
        public void OnClickWebBtn()
        {
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            if (PlatFormSocket.Instance.ConnectState)
            {
                WebChatLogin();
            }
            else
            {
                GameObject go = new GameObject("clientControl");
                ClientControl clientControl = go.AddComponent<ClientControl>();
                clientControl.Callback = WebChatLogin;
            }
            HNSingleton<ShareData.PersonalData>.Instance.LoginType = ShareData.LoginType.WeiXin;
        }

        /// <summary>
        /// Listeners are added before ShowLoginUI so that server events raised after the panel
        /// appears are not missed. RunState marks the game as being in the login stage.
        /// </summary>
        void Start()
        {
            AddEventListener();
            UIQuitGameControl.RunState = GameRunState.InLogin;
            ShowLoginUI();
        }

        /// <summary>
        /// Restores the saved account and, when IsSavePsd is on, the saved password, into both the
        /// fields and the login boxes. The toggle's listeners are removed while isOn is set,
        /// because setting isOn fires onValueChanged. Without this, SavePassword would run and
        /// spawn a click effect on every panel switch.
        /// </summary>
        private void ShowSavedAccount()
        {
            string taccount = HNDataSave.Instance.GetString("account");
            if (!string.IsNullOrEmpty(taccount))
            {
                account = taccount;
                LoginAccountInput.text = account;
            }
            IsSavePsd = HNDataSave.Instance.GetBool("IsSavePsd");
            SavePass.onValueChanged.RemoveAllListeners();
            SavePass.isOn = IsSavePsd;
            SavePass.onValueChanged.AddListener(SavePassword);
            if (IsSavePsd)
            {
                psd = HNDataSave.Instance.GetString("psd");
                LoginPasswordInput.text = psd;
            }
        }


        /// <summary>
        /// Acts only while the register panel is showing, and returns to the login panel.
        /// </summary>
        private void ClickOther(GameObject go)
        {
            if (!isLoginUI)
            {
                ShowLoginUI();
            }
        }
       
        /// <summary>
        /// Plays the movie texture at half speed.
        /// </summary>
        private void PlayStartMovie()
        {
            moblieMovie.PlaySpeed = 0.5f;
            moblieMovie.Play();
        }

        /// <summary>
        /// Unhooks the EventCenter handlers, so a disabled or destroyed controller no longer reacts
        /// to hall events.
        /// </summary>
        void OnDisable()
        {
            RemoveEventListener();
        }
        /// <summary>
        /// Asks FeatureConfig for share info, drops references, and destroys the object pool. The
        /// pool is destroyed only when its singleton instance still exists.
        /// </summary>
        void OnDestroy()
        {
            HNSingleton<FeatureConfig>.Instance.RequestShareInfo();
            moblieMovie = null;
            account = null;
            LoginAccountInput = null;
            agency = null;
            LoginUI = null;
            Login_front = null;
            md5PWD = null;
            nick = null;
            LoginPasswordInput = null;
            psd = null;
            RegisterUI = null;
            SavePass = null;

            if (HNBehaviourSingleton<HNGamePoolManager>.Instance != null)
            {
                HNBehaviourSingleton<HNGamePoolManager>.Instance.DestroyPool();
            }
        }
        #endregion

        #region 登录
        /// <summary>
        /// 保存账号
        /// </summary>
        /// <param name="account">账号</param>
        public void SaveAccount(string account)
        {
            this.account = account;
        }
        /// <summary>
        /// 保存密码
        /// </summary>
        /// <param name="psd">密码</param>
        public void SavePsd(string psd)
        {
            this.psd = psd;
        }


        public void SaveNick(string name)
        {
            nick = name;
        }
        public void SaveBoySelect(bool isboy)
        {
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            isBoy = isboy;
        }
        public void SaveGirlSelect(bool isgirl)
        {
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            isGirl = isgirl;
        }
        /// <summary>
        /// Only updates the flag and plays the click effect. Saving happens after a successful
        /// login.
        /// </summary>
        public void SavePassword(bool isSave)
        {
            IsSavePsd = isSave;
            PlayClickEffect(SavePass.transform);
        }

        /// <summary>
        /// Measures length on the sbyte array that HNNetToolKit builds, with a limit of 50 entries.
        /// Input over the limit clears the box and keeps the previous agency value; empty input
        /// leaves agency unchanged too.
        /// </summary>
        public void SaverAgency(string Agency)
        {
            if (!string.IsNullOrEmpty(Agency))
            {
                sbyte[] sb = HNNetToolKit.Instance.StringToSbyteArray(Agency);
                if (sb.Length > 50)
                {
                    TextTip.Instance.ShowTip("代理商账号过长，请重新输入");
                    RegisterAgencyInput.text = string.Empty;
                    return;
                }
                agency = Agency;
            }

        }

        #endregion

        #region 界面

        /// <summary>
        /// Clears the register panel's nick, password, account and agency boxes. The phone,
        /// verify-code and promoter boxes keep their text.
        /// </summary>
        private void ReturnLogin()
        {
            ShowLoginUI();
            RegisterNickInput.text = string.Empty;
            RegisterPassInput.text = string.Empty;
            RegisterAccountInput.text = string.Empty;
            RegisterAgencyInput.text = string.Empty;
        }

        /// <summary>
        /// Plays sound and effect, then registers a visitor account at once or after connecting.
        /// LoginType becomes FastRegister either way.
        /// </summary>
        private void FastRegister()
        {
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            PlayClickEffect(VisitorButton.transform);
            if (PlatFormSocket.Instance.ConnectState)
            {
                FastRegistering();
            }
            else
            {
                GameObject go = new GameObject("clientControl");
                ClientControl clientControl = go.AddComponent<ClientControl>();
                clientControl.Callback = FastRegistering;
            }
            HNSingleton<ShareData.PersonalData>.Instance.LoginType = ShareData.LoginType.FastRegister;
        }
        /// <summary>
        /// Called by name through Invoke three seconds after FastRegistering. The null check lets
        /// it run harmlessly after OnDestroy.
        /// </summary>
        public void SetVisitorBtnEnable()
        {
            if (VisitorButton != null)
            {
                VisitorButton.enabled = true;
            }
        }
        /// <summary>
        /// Disables the visitor button for three seconds to limit repeated requests. It sends a
        /// FAST registration with no account, password, agency or nick and with promoter -1.
        /// </summary>
        private void FastRegistering()
        {
            VisitorButton.enabled = false;
            Invoke("SetVisitorBtnEnable", 3f);
            PlatFormSocket.Instance.AccountRegister(null, null, RegisterType.FAST, null, -1, null, null);
        }

        /// <summary>
        /// Called by name through Invoke three seconds after a login attempt. This re-enables only
        /// the button; isLogining stays set until a result event clears it.
        /// </summary>
        public void SetLoginBtnEnable()
        {
            if (SureLoginButton != null)
            {
                SureLoginButton.enabled = true;
            }
        }

        /// <summary>
        /// Validation comes before isLogining is set, so an empty account or password shows a box
        /// without locking out later attempts. After that, the button is disabled for three
        /// seconds, and the login is sent now or once ClientControl calls back.
        /// </summary>
        public void Login()
        {
            if (isLogining)
            {
                return;
            }

            string str = string.Format("account:{0}", account);
            HNLogger.Log(str);
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            PlayClickEffect(SureLoginButton.transform);
            if (string.IsNullOrEmpty(psd) || string.IsNullOrEmpty(account))
            {
                UIShowBox.Instance.ShowBoxMsg("请填写帐号和密码后再登录");
                return;
            }
            isLogining = true;
            SureLoginButton.enabled = false;
            Invoke("SetLoginBtnEnable", 3f);
            if (PlatFormSocket.Instance.ConnectState)
            {
                Logining();
            }
            else
            { 
                GameObject go = new GameObject("clientControl");
                ClientControl clientControl = go.AddComponent<ClientControl>();
                clientControl.Callback = Logining;
            }
            HNSingleton<ShareData.PersonalData>.Instance.LoginType = ShareData.LoginType.Normal;
        }

        /// <summary>
        /// Shows a persistent tip, hashes psd with MD5 into md5PWD, and sends account plus hash. It
        /// reads the fields at call time, so a deferred call uses whatever they hold then.
        /// </summary>
        private void Logining()
        {
            TextTip.Instance.ShowTip("正在登录中...请稍后!", true, false);
            md5PWD = HNEnctryptTools.MD5Encrypt(psd);
            PlatFormSocket.Instance.Login(account, md5PWD);
        }

        /// <summary>
        /// Shows one of two tips and returns false for empty or badly formed numbers; otherwise it
        /// returns true.
        /// </summary>
        private bool CheckPhoneNum (string mobileNo)
        {
            if (string.IsNullOrEmpty(mobileNo))
            {
                TextTip.Instance.ShowTip("请填写手机号码!");
                return false;
            }
            if (!IsPhoneNumber(mobileNo))
            {
                TextTip.Instance.ShowTip("请填写正确的手机号码!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts only an 11-digit string starting with 1 that matches at least one of three
        /// patterns. For example, "13412345678" fails the first two on its third digit, 4, and
        /// matches the third through its 134 prefix. The Regex objects are rebuilt on every call.
        /// </summary>
        private bool IsPhoneNumber(string num)
        {
            string mobile = @"^1[3578][01379]\d{8}$";
            System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex(mobile);
            string mobile1 = @"^1[34578][01256]\d{8}$";
            System.Text.RegularExpressions.Regex reg2 = new System.Text.RegularExpressions.Regex(mobile1);

            string mobile2 = "^(134[012345678]\\d{7}|1[34578][012356789]\\d{8})$";
            System.Text.RegularExpressions.Regex reg3 = new System.Text.RegularExpressions.Regex(mobile2);

            if (reg1.IsMatch(num) || reg2.IsMatch(num) || reg3.IsMatch(num))
                return true;//符合规则
            else
                return false;//不符合
        }

        /// <summary>
        /// Sixty-step countdown on the code button, which stays non-interactable until the loop
        /// ends. Frame time adds up in t until it passes 1, then the count drops by one and t
        /// resets to 0, so the overshoot is dropped. With frames of 0.4 s, t reaches 1.2 and the
        /// label goes from 60 to 59.
        /// </summary>
        private System.Collections.IEnumerator TimeCount()
        {
            GetCodeButton.interactable = false;
            int TimeCountNum = 60;
            TimeCountText.text = string.Format("({0}) 获取校验码", TimeCountNum);
            float t = 0f;
            while (TimeCountNum > 0)
            {
                while (t < 1f)
                {
                    t += Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                if (t > 1f)
                {
                    if (TimeCountNum > 0)
                    {
                        --TimeCountNum;
                        TimeCountText.text = string.Format("({0}) 获取校验码", TimeCountNum);
                        t = 0f;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            GetCodeButton.interactable = true;
            TimeCountText.text = "获取校验码";
        }

        /// <summary>
        /// The success tip is posted through Loom.DispatchToMainThread. The field write and
        /// callback removal run on whatever thread invokes this callback. Removing the callback
        /// means later SMS answers no longer overwrite responseVerifyCode.
        /// </summary>
        private void SaveVerifyCode(string code)
        {
            Loom.DispatchToMainThread(() =>
            {
                TextTip.Instance.ShowTip("发送成功");
            });
            responseVerifyCode = code;
            HNSingleton<PersonalCenter>.Instance.ClearVerifyCodeCallback();
        }

        /// <summary>
        /// The callback is registered before the request is sent so that the answer cannot arrive
        /// unhandled. The countdown starts right away, without waiting for the server's reply.
        /// </summary>
        private void OnRequestVerifyCode()
        {
            string mobileNo = RegisterMoblieNoInput.text;
            string username = RegisterAccountInput.text;
            TextTip.Instance.ShowTip("正在获取验证码，请稍后...",true);
            HNSingleton<PersonalCenter>.Instance.AddVerifyCodeCallback(SaveVerifyCode);
            HNSingleton<PersonalCenter>.Instance.RequestSmsVerifyCode(mobileNo, username);
            HNSimpleTask.StartTask(TimeCount());
        }
        /// <summary>
        /// The phone number is checked before any connection attempt, so a bad number never creates
        /// a ClientControl.
        /// </summary>
        private void RequestVerifyCode()
        {
            string mobileNo = RegisterMoblieNoInput.text;
            if (!CheckPhoneNum(mobileNo))
            {
                return;
            }

            if (PlatFormSocket.Instance.ConnectState)
            {
                OnRequestVerifyCode();
            }
            else
            {
                GameObject go = new GameObject("clientControl");
                ClientControl clientControl = go.AddComponent<ClientControl>();
                clientControl.Callback = OnRequestVerifyCode;
            }
        }

        /// <summary>
        /// Checks run in order: account, password, password length of at least 6 characters, phone
        /// number, non-empty code, then code match. The first failure shows its tip and returns.
        /// clickRegister is set only after all checks pass, and the password hash is computed here,
        /// before any deferred connection.
        /// </summary>
        public void Register()
        {
            isLogining = false;
            if (clickRegister)
            {
                return;
            }
            string str = string.Format("name:{0}", account);
            HNLogger.Log(str, "UILoginHallControl", "Register");
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            PlayClickEffect(SureRegisterButton.transform);

            if (string.IsNullOrEmpty(account))
            {
                TextTip.Instance.ShowTip("请填写帐号!");
                return;
            }
            if (string.IsNullOrEmpty(psd))
            {
                TextTip.Instance.ShowTip("请填写密码!");
                return;
            }
            if (psd.Length < 6)
            {
                TextTip.Instance.ShowTip(string.Format("密码长度最少为{0}个字符!", 6));
                return;
            }
            string mobileNo = RegisterMoblieNoInput.text;
            if (CheckPhoneNum(mobileNo) == false)
            {
                return;
            }
            string mVerifyCode = VerifyCodeInputField.text;
            if (string.IsNullOrEmpty(mVerifyCode))
            {
                TextTip.Instance.ShowTip("请填写手机验证码!");
                return;
            }

            // The typed code is MD5-hashed and compared with the stored response, so both sides
            // must use the same hash text format for Equals to succeed.
            string code = HNEnctryptTools.MD5Encrypt(mVerifyCode);
            Debug.LogError("md5code = " + code);
            if (!code.Equals(responseVerifyCode))
            {
                TextTip.Instance.ShowTip("验证码输入错误，请重新输入!");
                return;
            }
            md5PWD = HNEnctryptTools.MD5Encrypt(psd);
            clickRegister = true;
            if (PlatFormSocket.Instance.ConnectState)
            {
                Registering();
            }
            else
            {
                GameObject go = new GameObject("clientControl");
                ClientControl clientControl = go.AddComponent<ClientControl>();
                clientControl.Callback = Registering;
            }
        }

        /// <summary>
        /// Promoter parsing follows the same -1 fallback as AuthLoginCallback. Agency and phone are
        /// read straight from the boxes, and no nick is sent for a NORMAL registration.
        /// </summary>
        private void Registering()
        {
            int proslet = -1;
            string proString =RegisterPromoterInput.text;
            if (!string.IsNullOrEmpty(proString))
            {
                if (!int.TryParse(proString, out proslet))
                {
                    proslet = -1;
                }
            }
            TextTip.Instance.ShowTip("正在注册中...请稍候!",true);
            PlatFormSocket.Instance.AccountRegister(account, md5PWD, RegisterType.NORMAL, RegisterAgencyInput.text, proslet, RegisterMoblieNoInput.text, null);
        }
        #endregion

        #region 界面切换
        /// <summary>
        /// These three handlers are the ones the rest of the login flow depends on. The game-list
        /// listener is added separately, only once a login succeeds.
        /// </summary>
        private void AddEventListener()
        {
            //添加登陆大厅的监听事件
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((System.Enum)HNHallEventID.Hall_Connect_Event, HandlerPlatConnectEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((System.Enum)HNHallEventID.Hall_Register_Event, HandlerRegisterResultEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((System.Enum)HNHallEventID.Hall_LoginHall_Event, HandlerLoginResultEvent);
        }

        /// <summary>
        /// Skips removal when the EventCenter instance is null. The AgencyRightful handler is also
        /// removed here.
        /// </summary>
        private void RemoveEventListener()
        {
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((System.Enum)HNHallEventID.Hall_Connect_Event, HandlerPlatConnectEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((System.Enum)HNHallEventID.Hall_Register_Event, HandlerRegisterResultEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((System.Enum)HNHallEventID.Hall_LoginHall_Event, HandlerLoginResultEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((System.Enum)HNHallEventID.AgencyRightful_Event, HandlerAgencyRightFulEvent);
            }

        }
        /// <summary>
        /// On success, IsSavePsd is always stored. Account and psd are stored only when it is on;
        /// earlier saved values stay when it is off, but ShowSavedAccount reloads psd only if the
        /// flag is on. On failure, the register flags are cleared so a registration whose automatic
        /// login failed can be retried.
        /// </summary>
        private void HandlerLoginResultEvent(IEvent evt)
        {
            TextTip.Instance.StartHide();
            HNLoginHallNoticeEvent evt2 = evt as HNLoginHallNoticeEvent;
            isLogining = false;
            string codeTip = evt2.CodeTip;
            bool success = evt2.IsSuccess;
            if (success)
            {
                HNDataSave.Instance.SetBool("IsSavePsd", IsSavePsd);
                if (IsSavePsd)
                {
                    HNDataSave.Instance.SetString("account", account);
                    HNDataSave.Instance.SetString("psd", psd);
                }
                RequestGameListInfo();
            }
            else
            {
                ResgisterSucess = false;
                clickRegister = false;
                UIShowBox.Instance.ShowBoxMsg(codeTip);
            }
        }

        /// <summary>
        /// Runs for 1.2 s in total: a 0.1 s pause, Top and Buttons sliding out together for 0.5 s,
        /// interaction shrinking to zero for 0.5 s with all panel particles hidden as it starts, a
        /// 0.1 s pause, and then the Hall scene load.
        /// </summary>
        private void PlayEndTween()
        {
            
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(0.1f);
            Tweener t1 = Top.DOLocalMoveY(700, 0.5f);
            Tweener t2 = Buttons.DOLocalMoveY(-600, 0.5f);
            Tweener t3 = interaction.DOScale(Vector3.zero, 0.5f);
            t3.OnStart(ClearPanelParticle);
            seq.Append(t1);
            seq.Join(t2);
            seq.Append(t3);
            seq.AppendInterval(0.1f);
            seq.OnComplete(LoadHallSence);
        }

        /// <summary>
        /// The finished-listener is added before the request goes out so that a fast reply is
        /// caught. The timeout coroutine starts last and watches GameListComeOver.
        /// </summary>
        private void RequestGameListInfo()
        {
            TextTip.Instance.ShowTip("正在请求游戏列表，请稍后。。。", true, false);
            GameListComeOver = false;
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((System.Enum)HNHallEventID.Hall_RequestGameListFinished_Event,
                HandlerHallRequestGameListFinishedEvent);
            PlatFormSocket.Instance.RequestGameListInfo();
            StartCoroutine(CheckRequestGameListTimeOut());
        }

        private void RequestAngencyInfo()
        {
        }

        /// <summary>
        /// RequestGameListOver runs first so that the flag stops the timeout coroutine before the
        /// exit tween starts.
        /// </summary>
        private void HandlerHallRequestGameListFinishedEvent(IEvent evt)
        {
            RequestGameListOver();
            PlayEndTween();
        }

        /// <summary>
        /// Adds up frame time after each frame. If more than 5 s pass without the list arriving, it
        /// hides the tip and shows a box whose action quits the game, then stops.
        /// </summary>
        private System.Collections.IEnumerator CheckRequestGameListTimeOut()
        {
            float delay = 0f;
            while (!GameListComeOver)
            {
                yield return new WaitForEndOfFrame();
                delay += Time.deltaTime;
                if (delay > 5 && !GameListComeOver)
                {
                    TextTip.Instance.StartHide();
                    UIShowBox.Instance.ShowBoxMsg("请求游戏列表超时！", UIQuitGameControl.Instance.QuitGame, null, true);
                    yield break;
                }
            }
        }

        /// <summary>
        /// Idempotent: only the first call logs, hides the tip, sets the flag and removes the
        /// listener.
        /// </summary>
        private void RequestGameListOver()
        {
            if (GameListComeOver)
            {
                return;
            }
            HNLogger.Log("游戏列表获取完成!", "UILoginHallControl", "RequestGameListOver");
            TextTip.Instance.StartHide();
            GameListComeOver = true;
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((System.Enum)HNHallEventID.Hall_RequestGameListFinished_Event, HandlerHallRequestGameListFinishedEvent);
        }

        private void jump(MMT.MobileMovieTexture sender)
        {
            LoadHallSence();
        }


        private void ClearPanelParticle()
        {
            HideLoginUIParticle();
            HideRegisterParticle();
        }

        private void HideLoginUIParticle()
        {
            LoginUIParticle.gameObject.SetActive(false);
        }

        private void HideRegisterParticle()
        {
            RegisterUIParticle.gameObject.SetActive(false);
        }
        private void ShowLoginUIParticle()
        {
            LoginUIParticle.gameObject.SetActive(true);
        }
        private void ShowRegisterParticle()
        {
            RegisterUIParticle.gameObject.SetActive(true);
        }

        /// <summary>
        /// RunState moves to InGameList before the load. SceneManager.LoadScene completes on a
        /// later frame, so the two UIQuitGameControl calls and the log that follow run while this
        /// scene is still loaded.
        /// </summary>
        private void LoadHallSence()
        {
            UIQuitGameControl.RunState = GameRunState.InGameList;
            SceneManager.LoadScene("Hall");
            UIQuitGameControl.Instance.InvitedToGame();
            UIQuitGameControl.Instance.EnterCutVipRoom();
            HNLogger.Log("开始加载大厅场景", "UILoginHallControl", "LoadHallSence");
        }

        /// <summary>
        /// Shows the server's tip either way. On success, it takes the username and password from
        /// the event and logs in with them directly. The result then arrives through
        /// HandlerLoginResultEvent, which continues to the game list.
        /// </summary>
        private void HandlerRegisterResultEvent(IEvent evt)
        {
            HNRegisterHallNoticeEvent evt1 = evt as HNRegisterHallNoticeEvent;
            isLogining = false;
            bool Success = evt1.IsSuccess;
            string tip = evt1.tip;
            TextTip.Instance.ShowTip(tip);
            if (Success)
            {
                account = evt1.UserName;
                md5PWD = evt1.PassWord;
                ResgisterSucess = true;
                //账号注册成功则直接登陆
                PlatFormSocket.Instance.Login(account, md5PWD);
            }
            else
            {
                ResgisterSucess = false;
                clickRegister = false;
            }
        }

        /// <summary>
        /// Ignored when UIQuitGameControl.SwitchState returns true. Otherwise it quits only if the
        /// event reports no connection and the socket is neither connected nor connecting; QuitGame
        /// runs through Invoke three seconds after the tip.
        /// </summary>
        private void HandlerPlatConnectEvent(IEvent evt)
        {
            if (UIQuitGameControl.Instance.SwitchState())
            {
                return;
            }
            HNHallConnectEvent evt1 = evt as HNHallConnectEvent;
            if (!evt1.ConnectState&&!PlatFormSocket.Instance.isConnected && !PlatFormSocket.Instance.isConnecting)
            {
                TextTip.Instance.ShowTip("无法连接服务器!");
                Invoke("QuitGame", 3);
            }
        }

        /// <summary>
        /// Only a false result matters here: it clears clickRegister so the player can fix the
        /// agency and register again.
        /// </summary>
        private void HandlerAgencyRightFulEvent(IEvent evt)
        {
            HNAgencyRightfulEvent evt1 = evt as HNAgencyRightfulEvent;
            bool tResult = evt1.Result;
            if (!tResult)
            {
                clickRegister = false;
                TextTip.Instance.ShowTip("代理人帐号输入错误，请重新输入");
            }
        }
        /// <summary>
        /// Opens the password-recovery address that WebConfig supplies in the system browser.
        /// </summary>
        public void FogotPass()
        {
            PlayClickEffect(ForgetPsdButton.transform);
            string url = HNSingleton<WebConfig>.Instance.GetRetrievePasswordURL();
            Application.OpenURL(url);
        }
        private void QuitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// The click effect plays only when coming from the register panel. The first call, from
        /// Start, finds isLoginUI already true and skips it.
        /// </summary>
        private void ShowLoginUI()
        {
            if (!isLoginUI)
            {
                PlayClickEffect(ReturnLoginButton.transform);
            }
            PlayTween(true);
        }

        private void ShowRegisterUI()
        {
            PlayClickEffect(GotoRegisterButton.transform);
            PlayTween(false);
        }

        /// <summary>
        /// Builds a 2.1 s sequence. Top and Buttons slide out (0.5 s), interaction shrinks (0.5 s),
        /// and after a 0.1 s pause the swap callback changes panels. Then Top moves back to 278 for
        /// login or 380 for register while Buttons return to -300 (0.5 s), and interaction grows
        /// back (0.5 s). The parameter shadows the field; only the swap callback changes the field.
        /// </summary>
        private void PlayTween(bool isLoginUI)
        {
            Sequence seq = DOTween.Sequence();
            Tweener t1 = Top.DOLocalMoveY(700, 0.5f);
            Tweener t2 = Buttons.DOLocalMoveY(-600, 0.5f);
            Tweener t3 = interaction.DOScale(Vector3.zero, 0.5f);
            if (isLoginUI)
            {
                t3.OnStart(HideRegisterParticle);
            }
            else
            {
                t3.OnStart(HideLoginUIParticle);
            }

            seq.Append(t1);
            seq.Join(t2);
            seq.Append(t3);
            seq.AppendInterval(0.1f);
            float topDistance = 278;
            if (isLoginUI)
            {
                seq.AppendCallback(ShowLoginUICallBack);
            }
            else
            {
                topDistance = 380;
                seq.AppendCallback(ShowRegisterUICallback);
            }

            Tweener t4 = Top.DOLocalMoveY(topDistance, 0.5f);
            Tweener t5 = Buttons.DOLocalMoveY(-300, 0.5f);
            Tweener t6 = interaction.DOScale(Vector3.one, 0.5f);
            if (isLoginUI)
            {
                t6.OnStart(ShowLoginUIParticle);
            }
            else
            {
                t6.OnStart(ShowRegisterParticle);
            }
            seq.Append(t4);
            seq.Join(t5);
            seq.Append(t6);
            // Restores the panel's RectTransform through UGUITools once the scale tweens finish.
            seq.OnComplete(() =>
            {
                UGUITools.ResetRectTransform(interaction);
            });
        }

        /// <summary>
        /// Swaps to the login panel and its buttons, then reloads saved credentials into the fields
        /// and boxes.
        /// </summary>
        private void ShowLoginUICallBack()
        {
            RegisterUI.gameObject.SetActive(false);
            LoginUI.gameObject.SetActive(true);
            isLoginUI = true;
            ButtonLogin.gameObject.SetActive(true);
            ButtonRegister.gameObject.SetActive(false);
            ShowSavedAccount();
        }

        /// <summary>
        /// Clears account and psd so that values entered on the login panel are not used as the new
        /// account's credentials.
        /// </summary>
        private void ShowRegisterUICallback()
        {
            LoginUI.gameObject.SetActive(false);
            RegisterUI.gameObject.SetActive(true);
            isLoginUI = false;
            ButtonLogin.gameObject.SetActive(false);
            ButtonRegister.gameObject.SetActive(true);

            account = string.Empty;
            psd = string.Empty;
        }

        /// <summary>
        /// Spawns a click particle from the shared pool under the given transform. The spawned
        /// object is then re-parented and its local position (z -200), rotation (270 degrees about
        /// x) and scale are set explicitly, which places it relative to the button whatever the
        /// spawn call did.
        /// </summary>
        private void PlayClickEffect(Transform parent)
        {
            Vector3 pos = new Vector3(0, 0, -200f);
            Quaternion quaternion = Quaternion.Euler(270, 0, 0);
            var effect=HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Spawn(clickEffect, pos,
                       quaternion, parent);
            effect.transform.SetParent(parent);
            effect.transform.localPosition = pos;
            effect.transform.localRotation = quaternion;
            effect.transform.localScale = Vector3.zero;
            effect.gameObject.SetActive(true);
            effect.Play();
        }
        #endregion
    }
}
