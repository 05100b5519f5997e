/*
 * Runs an in-game supervisor panel that shows online users, win/lose control entries,
 * special-player fish controls and the stock value, and sends the operator's edits to
 * GameLogicTable. On enable it subscribes to server events and then requests a full refresh. Each
 * incoming event clones a hidden template row under that template's parent. Add, delete and switch
 * actions first destroy the affected cloned rows, then send a request, and the panel relies on
 * later events to rebuild them. Special-player rows arrive as a batch of per-user events closed by
 * an end event, and the current user selection survives only if that user appears again in the
 * batch. Disabling unsubscribes and clears everything.
 */
using UnityEngine;
using System.Collections.Generic;
using EventHandleModel;
using UnityEngine.UI;

namespace BelveNia
{
    
    public class SuperPanel : MonoBehaviour
    {
        /// <summary>
        /// Template row for online users; the visible rows are clones parented beside it, and Clear
        /// destroys every sibling except the template itself.
        /// </summary>
        public Transform userInfoDemo;
        public Transform winControlDemo;
        public GameObject winPanel;
        public GameObject fishPanel;
        public GameObject otherPanel;
        public Text stockText;

        public Transform specialUserDemo;
        Transform currentFishControlUserID;
        public Transform fishDemo;
        public Toggle SpecalFishActive;
        // 特殊玩家
        public Button fishControlAddBtn;
        public Button fishControlSubBtn;
        public InputField fishID;
        public InputField fishNumber;
        public InputField fishRate;
        public Dropdown fishDrop;
        public Toggle active;

        /// <summary>
        /// IDs that already have an online-user row, used to skip duplicates; emptied in Clear when
        /// the rows are destroyed.
        /// </summary>
        List<int> userID_List = new List<int>();

        Transform currentFishSelect;

        // 输赢控制
        public Button winControlAddBtn;
        public Button winControlSubBtn;
        public InputField ID;
        public InputField Score;
        public InputField rate;
        public Dropdown win;

        /// <summary>
        /// Zero means no win-control row is selected, and DelWinControlItem does nothing in that
        /// state.
        /// </summary>
        int selectWinControlId = 0;

        Transform currentWinSelect;

        /// <summary>
        /// Maps the fish dropdown index (0 to 3) to the fish kind sent in AddFishControlItem. Until
        /// UpdateFishName runs, every entry is zero.
        /// </summary>
        int[] specialFishKind = new int[4];

        /// <summary>
        /// Both selections use -1 for "nothing selected"; DelFishControlItem needs both to be set.
        /// </summary>
        int iSelectUserID = -1;
        int iSelectFishKindID = -1;

        /// <summary>
        /// The fish-control array for each special user, keyed by user id. Only the first record
        /// per id is kept, so it is cleared before every refresh.
        /// </summary>
        Dictionary<int, SpecialFish[]> specialUser = new Dictionary<int, SpecialFish[]>(); // 特殊玩家的信息集合

        /// <summary>
        /// Stays true until the selected user is seen in the current special-user batch;
        /// UpdateSpecialInfoEnd reads it to keep or drop that selection.
        /// </summary>
        bool iSuserIDdel = true;
        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// 添加监听
        /// </summary>
        void AddListener()
        {
            EventCenter.Instance.AddEventListener(DataEventID.UpdateOnLineUserInfo, UpdateOnLineUser, false);
            EventCenter.Instance.AddEventListener(DataEventID.S_C_FISH_NAME_EVENT, UpdateFishName, false);

            EventCenter.Instance.AddEventListener(DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT, UpdateWinControl, false);
            EventCenter.Instance.AddEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT, UpdateSpecialInfo, false);

            EventCenter.Instance.AddEventListener(DataEventID.S_C_SWITCH_INFO_EVENT, UpdateSwitchInfo, false);
            EventCenter.Instance.AddEventListener(DataEventID.UpdateStock, UpdateStockShow, false);
            EventCenter.Instance.AddEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END, UpdateSpecialInfoEnd, false);


        }

        /// <summary>
        /// Unsubscribes all seven events added in AddListener.
        /// </summary>
        void RemoveListener()
        {
            EventCenter.Instance.RemoveEventListener(DataEventID.UpdateOnLineUserInfo, UpdateOnLineUser);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_FISH_NAME_EVENT, UpdateFishName);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT, UpdateWinControl);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT, UpdateSpecialInfo);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_SWITCH_INFO_EVENT, UpdateSwitchInfo);
            EventCenter.Instance.RemoveEventListener(DataEventID.UpdateStock, UpdateStockShow);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END, UpdateSpecialInfoEnd);
        }

        /// <summary>
        /// Puts the stock value returned by a stock operation into the text and makes the text
        /// visible the first time a result arrives; OtherControl hides it again.
        /// </summary>
        void UpdateStockShow(IEvent e)
        {

            SUB_S_STOCK_OPERATE_resultEvent ev = e as SUB_S_STOCK_OPERATE_resultEvent;
            stockText.text = "当前库存：" + ev.data.stock_score.ToString();
            if (!stockText.gameObject.active)
            {
                stockText.gameObject.SetActive(true);
            }
        }

        


        /// <summary>
        /// Ignores the event data and fills the four dropdown slots with 18, 19, 20 and 21 in index
        /// order, so dropdown index 2 sends kind 20.
        /// </summary>
        void UpdateFishName(IEvent e)
        {
            S_C_FISH_NAME_EVENT ev = e as S_C_FISH_NAME_EVENT;
            for (int i = 0; i < 4; i++)
            {
                specialFishKind[i] = 18 + i;
            }
        }

        /// <summary>
        /// A nonzero switch enables that section's buttons and inputs, and zero disables them; the
        /// two switches are handled independently.
        /// </summary>
        void UpdateSwitchInfo(IEvent e)
        {
            S_C_SWITCH_INFO_EVENT ev = e as S_C_SWITCH_INFO_EVENT;

            if (ev.data.control_switch_ != 0)
            {
                EnableWinControlBtn();
            }
            else
            {
                IsEnableWinControlBtn();
            }

            if (ev.data.special_switch_ != 0)
            {
                EnableFishControlBtn();
            }
            else
            {
                IsEnableFishControlBtn();
            }
        }

        void UpdateOnLineUser(IEvent e)
        {
            S_C_ON_LINE_UserEvent ev = e as S_C_ON_LINE_UserEvent;


            // A second event for an already-listed id is ignored, so its row keeps the first
            // nickname, desk and money it showed.
            if (userID_List.Contains(ev.data.userID))
            {
                return;
            }

            string nickname = Tools.HNNetToolKit.Instance.SbyteArrayToString(ev.data.nickName);
            GameObject demo = Instantiate(userInfoDemo.gameObject) as GameObject; ;
            demo.transform.FindChild("id").GetComponent<Text>().text = ev.data.userID + string.Empty;
            demo.transform.FindChild("name").GetComponent<Text>().text = nickname;
            demo.transform.FindChild("desk").GetComponent<Text>().text = ev.data.deskNo + string.Empty;
            demo.transform.FindChild("money").GetComponent<Text>().text = ev.data.i64UserMoney + string.Empty;
            // Setting transform.parent keeps the clone's world scale, so localScale is reset to
            // one afterwards to match the layout.
            demo.transform.parent = userInfoDemo.parent;
            demo.transform.localScale = Vector3.one;
            demo.SetActive(true);

            userID_List.Add(ev.data.userID);

        }

        /// <summary>
        /// 更新输赢控制数据
        /// </summary>
        void UpdateWinControl(IEvent e)
        {
            S_C_UPDATE_CONTROL_INFO_EVENT ev = e as S_C_UPDATE_CONTROL_INFO_EVENT;

            // An entry with user id 0 produces no row.
            if (ev.data.user_id_ == 0)
                return;

            GameObject demo = Instantiate(winControlDemo.gameObject) as GameObject; ;
            demo.transform.FindChild("id").GetComponent<Text>().text = ev.data.user_id_ + string.Empty;
            demo.transform.FindChild("score").GetComponent<Text>().text = ev.data.limit_score_ + string.Empty;
            demo.transform.FindChild("rate").GetComponent<Text>().text = ev.data.catch_rate_ + string.Empty;
            // A win_or_lose_ of 0 shows 输 and any other value shows 赢, which matches the dropdown
            // index that AddWinControl sends.
            string winlose = "赢";
            if (ev.data.win_or_lose_ == 0)
            {
                winlose = "输";
            }
            demo.transform.FindChild("win").GetComponent<Text>().text = winlose;
            demo.transform.parent = winControlDemo.parent;
            demo.transform.localScale = Vector3.one;
            demo.SetActive(true);
        }

        /// <summary>
        /// 特殊玩家展示
        /// </summary>
        /// <param name="e"></param>
        void UpdateSpecialInfo(IEvent e)
        {
            S_C_UPDATE_SPECIAL_INFO_SIG_EVENT ev = e as S_C_UPDATE_SPECIAL_INFO_SIG_EVENT;
            // Every id, including 0, is stored before the zero check below, so the map can hold an
            // entry that has no visible row.
            if (!specialUser.ContainsKey(ev.data.user_id_))
            {
                specialUser.Add(ev.data.user_id_, ev.data.special_infos_);
            }


            if (ev.data.user_id_ == 0)
            {
                return;
            }

            // The selected user is still present in this batch, so the end event will redraw that
            // user's fish list instead of dropping the selection.
            if (ev.data.user_id_ == iSelectUserID)
            {
                iSuserIDdel = false;
            }

            GameObject demo = Instantiate(specialUserDemo.gameObject) as GameObject; ;
            demo.transform.FindChild("id").GetComponent<Text>().text = ev.data.user_id_ + string.Empty;
            demo.transform.parent = specialUserDemo.parent;
            demo.transform.localScale = Vector3.one;
            demo.SetActive(true);

        }

        /// <summary>
        /// Closes a special-user batch. If the selected user was not seen, the selection is
        /// cleared; otherwise that user's fish rows are rebuilt, and the key is known to exist
        /// because the same batch stored it. The fish-kind selection is reset in both cases.
        /// </summary>
        void UpdateSpecialInfoEnd(IEvent obj)
        {
            if (iSuserIDdel)
            {
                iSelectUserID = -1;
            }
            else
            {
                specialFishListShow(iSelectUserID.ToString());
            }
            iSelectFishKindID = -1;
        }


        /// <summary>
        /// 查找特殊玩家下的鱼控制
        /// </summary>
        /// <param name="id"></param>
        public void FindUserFish(Transform t)
        {
            ClearFish();
            currentFishControlUserID = t;
            string id = t.parent.FindChild("id").GetComponent<Text>().text;
            iSelectUserID = int.Parse(id);
            specialFishListShow(id);
        }

        /// <summary>
        /// 特殊鱼控设置
        /// </summary>
        /// <param name="id"></param>
        private void specialFishListShow(string id)
        {
            // Adds one fish row per SpecialFish entry for the user. It does not clear old rows, so
            // callers run ClearFish first.
            SpecialFish[] sf = specialUser[int.Parse(id)];
            foreach (var item in sf)
            {
                GameObject demo = Instantiate(fishDemo.gameObject) as GameObject; ;
                demo.transform.FindChild("rate").GetComponent<Text>().text = item.catch_rate_ + string.Empty;
                demo.transform.FindChild("type").GetComponent<Text>().text = item.fish_kind_ + string.Empty;
                demo.transform.FindChild("num").GetComponent<Text>().text = item.left_num_ + string.Empty;
                demo.transform.parent = fishDemo.parent;
                demo.transform.localScale = Vector3.one;
                demo.SetActive(true);
            }
        }

        /// <summary>
        /// 查找选中鱼的种类
        /// </summary>
        /// <param name="id"></param>
        public void FindFishKind(Transform t)
        {
            if (currentFishSelect)
            {
                currentFishSelect.gameObject.SetActive(false);
            }
            currentFishSelect = t;
            currentFishSelect.gameObject.SetActive(true);
            string id = t.parent.FindChild("type").GetComponent<Text>().text;
            iSelectFishKindID = int.Parse(id);
        }

        /// <summary>
        /// 查看库存
        /// </summary>
        public void LookUpStock()
        {
            CMD_C_StockOperate stockOperate;
            stockOperate = new CMD_C_StockOperate();
            // Operation codes used by the three stock buttons: 0 to look up, 2 to add, 1 to
            // delete. The panel shows the result when UpdateStock fires.
            stockOperate.operate_code = 0;
            GameLogicTable.Instance.UpdateStock(stockOperate);
        }

        public void AddStock()
        {
            CMD_C_StockOperate stockOperate;
            stockOperate = new CMD_C_StockOperate();
            stockOperate.operate_code = 2;
            GameLogicTable.Instance.UpdateStock(stockOperate);
        }

        public void DelStock()
        {
            CMD_C_StockOperate stockOperate;
            stockOperate = new CMD_C_StockOperate();
            stockOperate.operate_code = 1;
            GameLogicTable.Instance.UpdateStock(stockOperate);

        }

        void OnEnable()
        {
            // Listeners are registered before the refresh request so that replies to it are not
            // missed.
            AddListener();
            GameLogicTable.Instance.UpdateSuperInfo();
        }

        void OnDisable()
        {

            Debug.LogError("dis");
            // Clear also removes the listeners, which balances the AddListener call in OnEnable.
            Clear();
        }



        /// <summary>
        /// 新增输赢控制
        /// </summary>
        public void AddWinControl()
        {
            // Each of the three fields must be non-empty or nothing is sent. Non-numeric text
            // still reaches int.Parse, which throws FormatException.
            if (rate.text == null || rate.text == string.Empty)
            {
                return;
            }
            if (Score.text == null || Score.text == string.Empty)
            {
                return;
            }
            if (ID.text == null || ID.text == string.Empty)
            {
                return;
            }
            // Existing win rows are destroyed before sending, so the list stays empty until the
            // next control-info events arrive.
            ClearWinControlData();
            ControlInfo control_info = new ControlInfo();
            control_info.catch_rate_ = int.Parse(rate.text);
            control_info.limit_score_ = int.Parse(Score.text);
            control_info.user_id_ = int.Parse(ID.text);
            control_info.win_or_lose_ = (byte)win.value;
            GameLogicTable.Instance.AddControlInfo(control_info);
        }

        /// <summary>
        /// 删除输赢控制
        /// </summary>
        public void DelWinControlItem()
        {
            if (selectWinControlId == 0)
            {
                return;
            }
            ClearWinControlData();
            C_S_DELETE_CONTROL_INFO control_info = new C_S_DELETE_CONTROL_INFO();
            control_info.user_id_ = selectWinControlId;
            GameLogicTable.Instance.DeleteControlInfo(control_info);
        }

        /// <summary>
        /// 选择当前修改的输赢控制数据的玩家
        /// </summary>
        /// <param name="t"></param>
        public void SelectWinControlItem(Transform t)
        {
            // Same single-selection pattern as FindFishKind; the chosen id is later used by
            // DelWinControlItem.
            if (currentWinSelect)
            {
                currentWinSelect.gameObject.SetActive(false);
            }
            currentWinSelect = t;
            currentWinSelect.gameObject.SetActive(true);
            string id = t.parent.FindChild("id").GetComponent<Text>().text;
            selectWinControlId = int.Parse(id);
        }

        /// <summary>
        /// 特殊玩家控制开关
        /// </summary>
        public void EnablefishControl()
        {
            // Sends 1 or 0 from the toggle, clears all control rows and cached special data, then
            // asks for a full refresh so the lists are rebuilt under the new switch state.
            if (SpecalFishActive.isOn)
            {
                GameLogicTable.Instance.SwitchSpecial(1);
            }
            else
                GameLogicTable.Instance.SwitchSpecial(0);
            UpdateClearItme();
            GameLogicTable.Instance.UpdateSuperInfo();
        }

        /// <summary>
        /// 新增特殊玩家
        /// </summary>
        public void AddFishControlItem()
        {
            // Same empty-field guard as AddWinControl. fishDrop.value must be 0 to 3 because it
            // indexes the four-element specialFishKind.
            if (fishRate.text == null || fishRate.text == string.Empty)
            {
                return;
            }
            if (fishNumber.text == null || fishNumber.text == string.Empty)
            {
                return;
            }
            if (fishID.text == null || fishID.text == string.Empty)
            {
                return;
            }
            ClearSpecialUser();
            ClearFish();
            // The cache is emptied because UpdateSpecialInfo keeps only the first record per id;
            // otherwise the refreshed arrays would be ignored.
            specialUser.Clear();
            C_S_ADD_SPECIAL special = new C_S_ADD_SPECIAL();
            special.catch_rate_ = int.Parse(fishRate.text);
            special.user_id_ = int.Parse(fishID.text);
            special.left_num_ = int.Parse(fishNumber.text);
            special.fish_kind_ = (byte)specialFishKind[fishDrop.value];
            GameLogicTable.Instance.AddSpecial(special);

        }

        /// <summary>
        /// 删除特殊玩家中的选定的鱼控制数据
        /// </summary>
        public void DelFishControlItem()
        {
            C_S_DELETE_SPECIAL special = new C_S_DELETE_SPECIAL();
            // Runs only when both a special user and a fish kind are selected. iSuserIDdel is
            // reset so the next batch decides again whether the user remains.
            if (iSelectFishKindID != -1 && iSelectUserID != -1)
            {
                ClearSpecialUser();
                ClearFish();
                specialUser.Clear();
                special.fish_kind_ = iSelectFishKindID;
                special.user_id_ = iSelectUserID;
                GameLogicTable.Instance.DeleteSpecial(special);
                iSuserIDdel = true;
            }
        }

        /// <summary>
        /// 设置鱼控是否可点击
        /// </summary>
        public void EnableFishControlBtn()
        {
            fishControlAddBtn.interactable = true;
            fishControlSubBtn.interactable = true;
            fishID.interactable = true;
            fishNumber.interactable = true;
            fishRate.interactable = true;
            fishDrop.interactable = true;

        }

        /// <summary>
        /// Disabling counterpart of EnableFishControlBtn, used when the special switch reports
        /// zero.
        /// </summary>
        public void IsEnableFishControlBtn()
        {
            fishControlAddBtn.interactable = false;
            fishControlSubBtn.interactable = false;
            fishID.interactable = false;
            fishNumber.interactable = false;
            fishRate.interactable = false;
            fishDrop.interactable = false;
        }

        /// <summary>
        /// 控制输赢开关
        /// </summary>
        public void EnableWinControl()
        {
            if (active.isOn)
            {
                GameLogicTable.Instance.SwitchControl(1);
            }
            else
                GameLogicTable.Instance.SwitchControl(0);
            UpdateClearItme();
            GameLogicTable.Instance.UpdateSuperInfo();
        }

        public void EnableWinControlBtn()
        {
            winControlAddBtn.interactable = true;
            winControlSubBtn.interactable = true;
            ID.interactable = true;
            Score.interactable = true;
            rate.interactable = true;
            win.interactable = true;
        }

        /// <summary>
        /// Disabling counterpart of EnableWinControlBtn, used when the control switch reports zero.
        /// </summary>
        public void IsEnableWinControlBtn()
        {
            winControlAddBtn.interactable = false;
            winControlSubBtn.interactable = false;
            ID.interactable = false;
            Score.interactable = false;
            rate.interactable = false;
            win.interactable = false;
        }

        public void FishControl()
        {
            // The three tab methods each leave exactly one of the fish, win and other panels
            // active.
            fishPanel.SetActive(true);
            winPanel.SetActive(false);
            otherPanel.SetActive(false);
        }

        public void WinControl()
        {
            fishPanel.SetActive(false);
            winPanel.SetActive(true);
            otherPanel.SetActive(false);
        }

        public void OtherControl()
        {
            fishPanel.SetActive(false);
            winPanel.SetActive(false);
            otherPanel.SetActive(true);
            // Leaving the stock text hidden means a fresh stock result has to arrive before a
            // value is shown again.
            if (stockText.gameObject.active)
            {
                stockText.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// 更新数据前先清理其他控制的信息
        /// </summary>
        void UpdateClearItme()
        {
            // Resets both control lists, the special-user cache and the presence flag before a
            // refresh, so rows from the earlier state cannot mix with the new ones.
            ClearWinControlData();
            ClearSpecialUser();
            ClearFish();
            specialUser.Clear();
            iSuserIDdel = true;
        }

        /// <summary>
        /// 清除输赢控制Demo产生的所有渲染数据
        /// </summary>
        void ClearWinControlData()
        {
            // Destroy takes effect at the end of the frame, so children can be destroyed while
            // their parent is being enumerated. The template is skipped so later events can still
            // clone it.
            foreach (Transform item in winControlDemo.parent)
            {
                if (item == winControlDemo)
                {
                    continue;
                }

                Destroy(item.gameObject);
            }
        }


        /// <summary>
        /// 清除特殊玩家Demo产生的所有渲染数据
        /// </summary>
        void ClearSpecialUser()
        {
            foreach (Transform item in specialUserDemo.parent)
            {
                if (item == specialUserDemo)
                {
                    continue;
                }

                Destroy(item.gameObject);
            }

        }


        /// <summary>
        /// 清除鱼控Demo产生的所有渲染数据
        /// </summary>
        void ClearFish()
        {
            foreach (Transform item in fishDemo.parent)
            {
                if (item == fishDemo)
                {
                    continue;
                }

                Destroy(item.gameObject);
            }

        }

        void Clear()
        {
            // Listeners are removed first so that no event can add rows while the existing ones
            // are being destroyed.
            RemoveListener();
            foreach (Transform item in userInfoDemo.parent)
            {
                if (item == userInfoDemo)
                {
                    continue;
                }

                Destroy(item.gameObject);
            }
            // Special-user and fish rows and the specialUser map are cleared here as well.
            UpdateClearItme();
            userID_List.Clear();
        }

        /// <summary>
        /// Deactivating the object triggers OnDisable, which unsubscribes and clears the panel.
        /// </summary>
        public void Close()
        {
            this.gameObject.SetActive(false);
        }
    }
}
