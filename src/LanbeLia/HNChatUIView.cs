/*
 * Runs the table chat panel. Awake wires the text input, the show/hide button and the quick-phrase
 * list, and attaches two nested components for hold-to-record voice and emoji. It also stores
 * itself in a static field so those nested components can reach it. Outgoing free text, emoji and
 * quick phrases all leave through HNGameLogicTable.Instance.SendChatMessage. Incoming chat arrives
 * as the "E_ChatUIView" or "E_VoiceChat" events in Execute, which clone the hidden Demo row and
 * fill it with text, a face sprite or a playable voice button. byChatNumber counts the created
 * rows and drives both their names and the scroll offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LanbeLia;
using ShareData;
using UnityEngine;
using Tools;
using UnityEngine.UI;

namespace LanbeLia
{
    /// <summary>
    /// 牌桌聊天界面
    /// </summary>
	public class HNChatUIView : HNView
	{
		/// <summary>
		/// The "Dropdown" object that holds the input field and quick list; OnChatClick shows and
		/// hides it together with the history, voice and face panels.
		/// </summary>
		GameObject chatDropDown;
        [SerializeField]
        InputField inputField;
        Transform tfTextDemo;
        Transform tfScrollView;
        Button btnChat;
        ScrollRect scrollRect;
        Transform chatContent;

        /// <summary>
        /// Set in Awake, so the most recently woken view wins; VoiceChatPanel uses it to close the
        /// quick list when recording starts.
        /// </summary>
        public static HNChatUIView Instance;

        /// <summary>
        /// Count of rows created by CreateCommonChatItem, reset only in Awake; as a byte it wraps
        /// to 0 after 255.
        /// </summary>
        byte byChatNumber;

        public override string Name
        {
            get
            {
                return "V_ChatUIView";
            }
        }

        /// <summary>
        /// Starts false; OnChatClick sets every chat part active to !isShow and then flips it.
        /// </summary>
        bool isShow = false;

        private Transform voiceChatPanel;
        private Transform facePanel;

        /// <summary>
        /// 快捷语
        /// </summary>
        public string[] quickStr = new string[] { 
            "不要吵了，不要吵了，专心玩游戏吧",
            "不要走，决战到天亮啊",
            "大家好，很高兴见到各位",
            "各位，真是不好意思，我得离开一会儿啊",
            "和你合作真是太愉快了哈",
            "快点啊，都等的我花都谢了",
            "你的牌打的也忒好了",
            "你是妹妹还是哥哥？",
            "咱交个朋友吧，能告诉我咋练习的吗",
            "下次咱们再玩吧，我要走了",
            "又断线了，网络怎么这么差啊"
        };

        /// <summary>
        /// 聊天按钮
        /// </summary>
        private Button quickBtn;

        /// <summary>
        /// 快捷语列表
        /// </summary>
        private GameObject quickContent;

        /// <summary>
        /// 快捷语模板
        /// </summary>
        private GameObject quickTemplate;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private Button quickCloseBtn;

        /// <summary>
        /// Each lookup logs when a node or component is missing, but execution continues, so the
        /// next dereference of that reference still fails.
        /// </summary>
        void Awake()
        {
            Instance = this;
            byChatNumber = 0;

            Transform tf = null;

            tf = transform.Find("Dropdown/InputField");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            inputField = tf.GetComponent<InputField>();
            if (inputField == null)
            {
                Debug.LogError("No Such Component");
            }

            // Typing is capped at 200 characters, and onEndEdit hands the finished text to
            // onChatEndEdit for sending.
            inputField.characterLimit = 200;
            inputField.onEndEdit.AddListener(onChatEndEdit);

            // Only checked for existence here; chatDropDown is assigned from the same path in the
            // quick-phrase block below.
            tf = transform.Find("Dropdown");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }

            tfTextDemo = transform.Find("Scroll View/Viewport/Content/Demo");
            if (tfTextDemo == null)
            {
                Debug.LogError("No Such Object");
            }

            tfScrollView = transform.Find("Scroll View");
            if (tfScrollView == null)
            {
                Debug.LogError("No Such Object");
            }

            scrollRect = tfScrollView.GetComponent<ScrollRect>();
            // Parent of every chat row; CreateCommonChatItem moves it up once there are more than
            // four rows.
            chatContent = transform.FindChild("Scroll View/Viewport/Content");

            tf = transform.Find("ChatBtn");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }

            btnChat = tf.GetComponent<Button>();
            if (btnChat == null)
            {
                Debug.LogError("No Such Component");
            }
            btnChat.onClick.AddListener(OnChatClick);

            voiceChatPanel = transform.FindChild("VoiceChatPanel");
            // The nested panels are added at runtime and find their children relative to these
            // transforms, so both child hierarchies must exist under this view.
            voiceChatPanel.gameObject.AddComponent<VoiceChatPanel>();

            facePanel = transform.FindChild("FacePanel");
            facePanel.gameObject.AddComponent<FacePanel>();

            #region 初始化快捷语
            this.quickBtn = this.transform.FindChild("Dropdown/Arrow").GetComponent<Button>();
            this.quickBtn.onClick.AddListener(this.ShowQuickList);
            this.quickContent = this.transform.FindChild("Dropdown/list").gameObject;
            this.chatDropDown = this.transform.FindChild("Dropdown").gameObject;
            this.quickTemplate = this.transform.FindChild("Dropdown/list/Viewport/Content/template").gameObject;
            // The template stays hidden and only its clones are shown, so it never appears as a
            // phrase.
            this.quickTemplate.SetActive(false);

            // One clone per entry in quickStr; the index travels as a string, e.g. the third
            // phrase gets param "2", which OnSelectQuick parses back.
            for (int index = 0; index < this.quickStr.Length; index++)
            {
                var item = GameObject.Instantiate(this.quickTemplate);
                // Re-parenting to the template's parent puts each clone in the same list content,
                // and the scale is reset to 1 afterwards.
                item.transform.parent = this.quickTemplate.transform.parent;
                item.transform.localScale = new Vector3(1,1,1);
                item.SetActive(true);
                item.GetComponent<CUIButton>().param =  index+"";
                item.GetComponent<CUIButton>().callback = this.OnSelectQuick;

                item.transform.FindChild("Text").GetComponent<Text>().text = this.quickStr[index];
            }

            this.quickCloseBtn = this.transform.FindChild("Dropdown/list/CloseBtn").GetComponent<Button>();
            this.quickCloseBtn.onClick.AddListener(this.HideQuickList);

            #endregion
        }

        #region 语音处理
        /// <summary>
        /// Hold-to-record voice button. Pressing starts recording, dragging off the button switches
        /// the tip to cancel, and dragging back returns it to recording. Releasing inside calls
        /// StopRecord, while releasing outside calls CancelRecord.
        /// </summary>
        class VoiceChatPanel : MonoBehaviour
        {
            private EventTriggerListener voiceButton;
            private Transform RecordTipPanel;
            private Transform RecordingPanel;
            private Transform CancelPanel;
            private Image RecordingTweenImage;

            /// <summary>
            /// IsPressed and IsInButton follow the pointer; isRecording is true only after
            /// StartRecord succeeded and until release or ForceFinishCallback.
            /// </summary>
            private bool IsPressed = false;
            private bool IsInButton = false;
            public bool isRecording = false;


            void Awake()
            {
                FindChild();
                HideRecordingTip();
            }

            void FindChild()
            {
                var voiceChatName = transform.FindChild("voiceChat");
                voiceButton = EventTriggerListener.Get(voiceChatName.gameObject);
                voiceButton.onDown = OnDown;
                voiceButton.onUp = OnUp;
                voiceButton.onEnter = OnEnter;
                voiceButton.onExit = OnExit;

                RecordTipPanel = transform.FindChild("VoiceTipPanel");
                RecordingPanel = RecordTipPanel.FindChild("recording");
                RecordingTweenImage = RecordingPanel.FindChild("Tween").GetComponent<Image>();
                CancelPanel = RecordTipPanel.FindChild("Cancel");
            }

            /// <summary>
            /// Passed to StartRecord so the recorder can end a take on its own; clearing
            /// isRecording makes the later OnUp return early.
            /// </summary>
            void ForceFinishCallback()
            {
                isRecording = false;
                base.StopAllCoroutines();
                HideRecordingTip();
            }

            void OnDown(GameObject go)
            {
                HNChatUIView.Instance.HideQuickList();
                // The flags and the recording tip are set only when StartRecord reports success,
                // so a refused start leaves the panel idle.
                if (VoiceChatRecord.Instance.StartRecord(ForceFinishCallback))
                {
                    isRecording = true;
                    IsPressed = true;
                    IsInButton = true;
                    ShowRecording();
                }
            }

            void OnUp(GameObject go)
            {
                if (isRecording == false)
                {
                    return;
                }
                IsPressed = false;
                isRecording = false;
                base.StopAllCoroutines();
                HideRecordingTip();
                // IsInButton holds the result of the last OnEnter/OnExit, deciding whether the
                // take is stopped or cancelled.
                if (IsInButton)
                {
                    VoiceChatRecord.Instance.StopRecord();
                }
                else
                {
                    VoiceChatRecord.Instance.CancelRecord();
                }
            }

            void OnEnter(GameObject go)
            {
                // Enter and exit are ignored unless a successful press is in progress.
                if (IsPressed == false || isRecording == false)
                {
                    return;
                }
                IsInButton = true;
                ShowRecording();
            }

            void OnExit(GameObject go)
            {
                if (IsPressed == false || isRecording == false)
                {
                    return;
                }
                IsInButton = false;
                ShowCancelRecording();
            }

            /// <summary>
            /// 显示正在录制Panel
            /// </summary>
            void ShowRecording()
            {
                RecordTipPanel.gameObject.SetActive(true);
                CancelPanel.gameObject.SetActive(false);
                RecordingPanel.gameObject.SetActive(true);
                StopCoroutine(RecordingTween());
                StartCoroutine(RecordingTween());
            }

            /// <summary>
            /// 显示取消录制Panel
            /// </summary>
            void ShowCancelRecording()
            {
                RecordTipPanel.gameObject.SetActive(true);
                CancelPanel.gameObject.SetActive(true);
                RecordingPanel.gameObject.SetActive(false);
                StopCoroutine(RecordingTween());
            }

            /// <summary>
            /// 隐藏录制Panel
            /// </summary>
            void HideRecordingTip()
            {
                RecordTipPanel.gameObject.SetActive(false);
                CancelPanel.gameObject.SetActive(false);
                RecordingPanel.gameObject.SetActive(false);
            }

            /// <summary>
            /// Every 0.1 s copies the recorder's Volume into the fill amount; the loop ends once
            /// the pointer is released, leaves the button, or recording stops.
            /// </summary>
            IEnumerator RecordingTween()
            {
                while (IsPressed && IsInButton && isRecording)
                {
                    float rand = VoiceChatRecord.Instance.Volume;
                    RecordingTweenImage.fillAmount = rand;
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        #endregion

        #region 表情
        /// <summary>
        /// Emoji panel: faceButton toggles the grid, and each of the faceCount items sends a face
        /// tag and then hides the grid.
        /// </summary>
        class FacePanel : MonoBehaviour
        {
            void Awake()
            {
                faceButton = transform.FindChild("faceButton").gameObject.AddComponent<Button>();
                faceButton.onClick.AddListener(Show);
                faceGrid = transform.FindChild("faceGrid");

                Transform faceItems = faceGrid.FindChild("Scroll View/Viewport/Content");
                // Expects children named faceItem_0 through faceItem_26 under the grid content.
                for (int i = 0; i < faceCount; i++)
                {
                    string faceItemName = "faceItem_" + i;
                    Transform faceItem = faceItems.FindChild(faceItemName);
                    FaceItemButton faceItemButton = faceItem.gameObject.AddComponent<FaceItemButton>();
                    faceItemButton.index = i;
                    faceItemButton.onfinished = Hide;
                }
                // The grid starts hidden after all items are wired.
                Hide();
            }

            class FaceItemButton : MonoBehaviour
            {

                public int index;

                private Image faceImg;
                private Button button;
                public Tools.CallBack onfinished;

                void Awake()
                {
                    faceImg = transform.FindChild("Image").GetComponent<Image>();
                    button = gameObject.AddComponent<Button>();
                    button.onClick.AddListener(OnClick);
                }


                void OnClick()
                {
                    // For index 5 this sends "<face=5>", which InitOneChatText on receiving
                    // clients turns back into the sprite "face_5".
                    string msg = string.Format("<face={0}>", index);
                    // Uses the same 0 and -1 arguments as free text from onChatEndEdit.
                    HNGameLogicTable.Instance.SendChatMessage(msg, 0, -1);
                    if (onfinished != null)
                    {
                        onfinished();
                    }
                }
            }

            const int faceCount = 27;

            private Button faceButton;
            private Transform faceGrid;
            private bool isShow = false;

            /// <summary>
            /// Toggles the grid, while Hide always closes it.
            /// </summary>
            void Show()
            {
                isShow = !isShow;
                faceGrid.gameObject.SetActive(isShow);
            }

            void Hide()
            {
                isShow = false;
                faceGrid.gameObject.SetActive(false);
            }

        }

        #endregion



        /// <summary>
        /// These two names are the events Execute handles; any others are ignored there.
        /// </summary>
        public override void RegisterEvents()
        {
            AttationEvents.Add("E_ChatUIView");
            AttationEvents.Add("E_VoiceChat");
        }

        /// <summary>
        /// data is cast by event name, so a payload of another type throws InvalidCastException.
        /// </summary>
        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "E_ChatUIView":
                    var chatEvt = (HallEvent.HNRoomChatEvent)data;
                    OnHandleChatMsg(chatEvt);
                    break;

                case "E_VoiceChat":
                    var voiceEvt = (HallEvent.HNRoomVoiceChatEvent)data;
                    OnHandleVoiceChatMsg(voiceEvt);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 房间文本聊天信息
        /// </summary>
        void onChatEndEdit(string str)
        {
            // Empty or null input is not sent; the field is cleared later in OnHandleChatMsg when
            // the local player's message comes back.
            if (string.IsNullOrEmpty(str) == false)
            {
				HNGameLogicTable.Instance.SendChatMessage(str,0, -1);
            }
        }

        void OnChatDropDownSelect(int index)
        {
        }




        #region 快捷语
        /// <summary>
        /// 显示快捷语列表
        /// </summary>
        private void ShowQuickList()
        {
            // The arrow toggles the list; HideQuickList and a selection always close it.
            this.quickContent.SetActive(!this.quickContent.activeSelf);
        }

        /// <summary>
        /// 关闭快捷语
        /// </summary>
        private void HideQuickList()
        {
            this.quickContent.SetActive(false);
        }

        /// <summary>
        /// 选择了快捷语
        /// </summary>
        private void OnSelectQuick(object param)
        {
            // param is the string index set in Awake, so it maps straight back into quickStr.
            int index = int.Parse(param.ToString());

            string quickMsg=this.quickStr[index];

            this.quickContent.SetActive(false);

            // Tells the character view which seat spoke which phrase index through the
            // "R_ChatUIView_CharaterView" relation, the same payload OnHandleChatMsg builds for
            // incoming phrases.
            chatStruct newInfo;
            newInfo = new chatStruct();
            newInfo.chatIndex = index;
            newInfo.seat = HNGameLogicTable.Instance.GetLogicSeatByUserID(HNGameLogicTable.Instance.myInfo.UserID);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ChatUIView_CharaterView", newInfo);

            // Unlike free text, which passes 0 and -1, this passes the phrase index and the local
            // UserID.
            HNGameLogicTable.Instance.SendChatMessage(quickMsg,index,HNGameLogicTable.Instance.myInfo.UserID);
        }

        #endregion

        /// <summary>
        /// All four parts always get the same state; from the initial false, one click shows them
        /// and sets isShow to true.
        /// </summary>
        void OnChatClick()
        {
            tfScrollView.gameObject.SetActive(!isShow);
            chatDropDown.SetActive(!isShow);
            voiceChatPanel.gameObject.SetActive(!isShow);
            facePanel.gameObject.SetActive(!isShow);
            isShow = !isShow;
        }

        /// <summary>
        /// A row is added only when the sender is a known user. When TargetId is not -1, a voice
        /// clip is also loaded and played. Its name is 1000 for a boy or 2000 otherwise, plus
        /// defaultIndex, so a girl's phrase 3 loads "2003".
        /// </summary>
        void OnHandleChatMsg(HallEvent.HNRoomChatEvent evt)
        {
            // Clears the input only when the local player's own chat comes back.
            if (evt.SendUid == HNGameLogicTable.Instance.myInfo.UserID)
            {
                inputField.text = string.Empty;
            }
            IUserInfo userInfo = HNGameLogicTable.Instance.GetUserByUserID(evt.SendUid);

            if (userInfo != null)
            {
                GameObject obj = CreateCommonChatItem(userInfo.NickName, userInfo.IsBoy);
                InitOneChatText(obj, evt.msg);
                // A vertical scrollbar value of 0 is the bottom, so the newest row comes into
                // view.
                scrollRect.verticalScrollbar.value = 0;
            }

            if (evt.TargetId != -1)
            {
                if (userInfo != null)
                {
                    int type = (userInfo.IsBoy) ? 1000 : 2000;
                    AudioClip clip = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio((type + evt.defaultIndex).ToString());
                    HNAudioManager.Instance.Play(clip);

                    chatStruct newInfo;
                    newInfo = new chatStruct();
                    newInfo.chatIndex = evt.defaultIndex;
                    newInfo.seat = HNGameLogicTable.Instance.GetLogicSeatByUserID(evt.SendUid);
                    HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ChatUIView_CharaterView", newInfo);
                }
            }
        }

        /// <summary>
        /// Voice messages from unknown users are dropped; known ones get a row whose button plays
        /// the voice by id.
        /// </summary>
        void OnHandleVoiceChatMsg(HallEvent.HNRoomVoiceChatEvent evt)
        {
            IUserInfo userInfo = HNGameLogicTable.Instance.GetUserByUserID(evt.userID);

            if (userInfo != null)
            {
                GameObject obj = CreateCommonChatItem(userInfo.NickName, userInfo.IsBoy);
                 InitVoiceItem(obj, evt.voiceID);
                 scrollRect.verticalScrollbar.value = 0;
            }
        }

        /// <summary>
        /// Clones Demo next to it, names it "chat" plus the current count, and picks the head
        /// sprite "man_you" or "woman_you". After the fifth row the content is raised 120 units per
        /// row beyond four, so the sixth row sets y to 240.
        /// </summary>
        GameObject CreateCommonChatItem(string userName, bool isBoy)
        {
            GameObject demo = (GameObject)Instantiate(tfTextDemo.gameObject);
            demo.name = "chat" + byChatNumber;
            demo.transform.parent = tfTextDemo.transform.parent;
            demo.transform.localScale = Vector3.one;

            demo.transform.FindChild("name").GetComponent<Text>().text = userName;

            string headPic = "woman";
            if (isBoy == true)
            {
                headPic = "man";
            }

            Sprite headSprite = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(headPic + "_you", 0);
            demo.transform.FindChild("head").GetComponent<Image>().sprite = headSprite;
            demo.gameObject.SetActive(true);
            // Incremented after naming, so the first row is "chat0".
            byChatNumber++;

            if (byChatNumber > 4)
            {
                float preach = (byChatNumber - 4) * 120;
                chatContent.localPosition = new Vector3(chatContent.localPosition.x, preach, chatContent.localPosition.z);
            }

            return demo;
        }

        /// <summary>
        /// Fill image of the voice row being played; it changes only when dic holds the clicked id.
        /// </summary>
        Image currentRecord;

        bool isPlaying = false;

        /// <summary>
        /// Every 0.2 s sets a random fill on the playing row while isPlaying is true and a row is
        /// set.
        /// </summary>
        IEnumerator PlayTween()
        {
            while (isPlaying == true && currentRecord != null)
            {
                float rand = UnityEngine.Random.Range(0.0f, 1.0f);
                currentRecord.fillAmount = rand;
                yield return new WaitForSeconds(0.2f);
            }

        }


        /// <summary>
        /// Clearing isPlaying ends the PlayTween loop at its next check; the fill is then restored
        /// to full.
        /// </summary>
        void PlayFinishCallback(int id)
        {
            isPlaying = false;
            StopCoroutine(PlayTween());
            currentRecord.fillAmount = 1;
        }


        /// <summary>
        /// The voice id comes back from the string param set in InitVoiceItem; playback is
        /// requested before the fill animation starts.
        /// </summary>
        void OnClickVoiceChat(object param)
        {
            int voiceID = int.Parse(param.ToString());
            VoiceChatPlayer.Instance.DownLoadVoiceAndPlay(voiceID, PlayFinishCallback);
            isPlaying = true;

            if (dic.ContainsKey(voiceID))
            {
                currentRecord = dic[voiceID];
            }

            StartCoroutine(PlayTween());
        }

        /// <summary>
        /// Maps voice id to its row's image; Add throws on a repeated id, so each voice id can
        /// create only one row.
        /// </summary>
        Dictionary<int, Image> dic = new Dictionary<int, Image>();

        void InitVoiceItem(GameObject go, int voiceID)
        {
            // Switches the cloned row from its text layout to its voice layout.
            go.transform.FindChild("normal").gameObject.SetActive(false);
            go.transform.FindChild("voice").gameObject.SetActive(true);

            CUIButton btn = go.transform.FindChild("voice/voiceImg").GetComponent<CUIButton>();
            btn.param = voiceID + "";
            btn.callback = OnClickVoiceChat;

            Image img = go.transform.FindChild("voice/voiceImg/Image").GetComponent<Image>();

            dic.Add(voiceID, img);
        }




        /// <summary>
        /// Any message containing "&lt;face=" is shown as a face. The tag and "&gt;" are stripped,
        /// so "&lt;face=12&gt;" becomes "face_12" and the sprite is drawn at native size. Other
        /// text goes to the normal label.
        /// </summary>
        void InitOneChatText(GameObject go, string msg)
        {
            go.transform.FindChild("voice").gameObject.SetActive(false);

            if (msg.Contains("<face="))
            {
                go.transform.FindChild("normal").gameObject.SetActive(false);

                string num = msg.Replace("<face=", string.Empty);
                num = num.Replace(">", string.Empty);
                Debug.Log("numstr:" + num);

                string path = "face_" + num;
                Image img = go.transform.FindChild("face").GetComponent<Image>();
                img.gameObject.SetActive(true);
                img.sprite = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(path, 0);
                Debug.Log("facename" + path);
                img.SetNativeSize();
            }
            else
            {
                go.transform.FindChild("normal").gameObject.SetActive(true);
                Text maskText = go.transform.FindChild("normal/Text").GetComponent<Text>();
                maskText.text = msg;
            }


        }

        /// <summary>
        /// Walks Demo's siblings, skipping Demo itself, and returns the child named "chat" plus
        /// chatIndex, or null when no row has that name.
        /// </summary>
        Transform FindTransformByChatNum(int chatIndex)
        {
            Transform trans = null;

            IEnumerator ie = tfTextDemo.parent.GetEnumerator();
            while (ie.MoveNext())
            {
                Transform tf = (Transform)ie.Current;

                if (tf == tfTextDemo)
                {
                    continue;
                }

                Transform temp = tfTextDemo.parent.Find("chat" + chatIndex);

                if (temp != null && temp == tf)
                {
                    trans = tf;
                }

            }

            return trans;
        }

        /// <summary>
        /// Only destroys the row; byChatNumber and the content offset are left as they are.
        /// </summary>
        void DeleteOneChatText(Transform tf)
        {
            Destroy(tf.gameObject);
        }
    }
}
