/*
 * Drives an operator panel that lists online users, per-user win/lose control entries,
 * special-fish entries and a stock figure, and sends changes to the server through GameLogicTable.
 * OnEnable registers six EventCenter handlers and then asks for fresh data. Each server event
 * rebuilds one list by cloning a hidden template row under that template's parent. Button handlers
 * read input fields, build command structs and send them. Lists are never edited locally: they
 * change only when the server's next update arrives. The special-user array, the four special fish
 * kinds and the selected user and fish ids are shared between handlers. OnDisable removes the
 * handlers and destroys the user and win-control rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EventHandleModel;
using DataModel;
using System;
namespace Fisherman
{
    public class SuperPanel : MonoBehaviour
    {

        /// <summary>
        /// 指定玩家信息显示demo
        /// </summary>
        public Transform userInfoDemo;
        /// <summary>
        /// 普通玩家中奖/输控制demo
        /// </summary>
        public Transform winControlDemo;
        /// <summary>
        /// Exactly one of these three sub-panels is shown at a time, switched by FishControl,
        /// WinControl and OtherControl.
        /// </summary>
        public GameObject winPanel;
        public GameObject fishPanel;
        public GameObject otherPanel;
        /// <summary>
        /// These two toggles only display the server's switch state set in UpdateSwitchInfo; the
        /// toggles that send a new state are `active` and SpecalFishActive.
        /// </summary>
        public Toggle winControlActive;
        public Toggle fishControlActive;


        /// <summary>
        /// Filled and shown by UpdateStockShow, and hidden again by OtherControl, so it reappears
        /// only after a new stock result arrives.
        /// </summary>
        public Text stockText;

        /// <summary>
        /// Template row for the special-user list; clones are added under its parent, and the
        /// clearing loops skip the template itself.
        /// </summary>
        public Transform specialUserDemo;
        /// <summary>
        /// Array from the most recent special-info event, searched by specialFishListShow; it is
        /// null until the first such event has arrived.
        /// </summary>
        private SpecialUser[] specialUser;

        private Transform currentFishControlUserID;
        /// <summary>
        /// 指定玩家列表demo
        /// </summary>
        public Transform fishDemo;
        /// <summary>
        /// Highlight object of the chosen fish row; the previous highlight is hidden when a new row
        /// is picked.
        /// </summary>
        private Transform currentFishSelect;

        /// <summary>
        /// 输赢ID
        /// </summary>
        public InputField ID;
        /// <summary>
        /// 输赢分数
        /// </summary>
        public InputField Score;
        /// <summary>
        /// 输赢概率
        /// </summary>
        public InputField rate;
        /// <summary>
        /// 输赢赢控制
        /// </summary>
        public Dropdown win;

        /// <summary>
        /// User id of the chosen win-control row; 0 means nothing is chosen, and DelWinControlItem
        /// then sends nothing.
        /// </summary>
        private int selectWinControlId;
        private Transform currentWinSelect;

        /// <summary>
        /// 特殊鱼控制开关
        /// </summary>
        public Toggle SpecalFishActive;
        /// <summary>
        /// The fish-control buttons and inputs are switched on or off together by
        /// EnableFishControlBtn and IsEnableFishControlBtn.
        /// </summary>
        public Button fishControlAddBtn;
        public Button fishControlSubBtn;
        public InputField fishID;
        public InputField fishNumber;
        public InputField fishRate;
        public Dropdown fishDrop;
        /// <summary>
        /// Read by EnableWinControl to decide whether to send 1 or 0 to SwitchControl.
        /// </summary>
        public Toggle active;
        /// <summary>
        /// The win-control buttons and inputs are switched on or off together by
        /// EnableWinControlBtn and IsEnableWinControlBtn.
        /// </summary>
        public Button winControlAddBtn;
        public Button winControlSubBtn;


        /// <summary>
        /// Ids of users already shown in the online list, so a repeated event for the same user
        /// adds no second row; emptied in Clear.
        /// </summary>
        List<int> userID_List = new List<int>();

        /// <summary>
        /// Four consecutive fish kinds starting at the server's byFishKind, indexed by
        /// fishDrop.value in AddFishControlItem, so that dropdown's value must stay within 0 to 3.
        /// </summary>
        int[] specialFishKind = new int[4];

        /// <summary>
        /// -1 means no user is chosen; DelFishControlItem needs both this and iSelectFishKindID to
        /// be set.
        /// </summary>
        int iSelectUserID      = -1;
        int iSelectFishKindID  = -1;

        /// <summary>
        /// When true, the next special-info event drops the chosen user unless the new list still
        /// contains it. It is set back to true only after a delete request.
        /// </summary>
        bool iSuserIDdel        = true;

        void Start()
        {
        }
        /// <summary>
        /// Called from OnEnable, so each handler is registered once per enable and paired with
        /// RemoveListener on disable.
        /// </summary>
        private void AddListener()
        {
            EventCenter.Instance.AddEventListener(DataEventID.UpdateOnLineUserInfo, UpdateOnLineUser);
            EventCenter.Instance.AddEventListener(DataEventID.S_C_FISH_NAME_EVENT, UpdateFishName);
            EventCenter.Instance.AddEventListener(DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT, UpdateWinControl);
            EventCenter.Instance.AddEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT, UpdateSpecialInfo);
            EventCenter.Instance.AddEventListener(DataEventID.S_C_SWITCH_INFO_EVENT, UpdateSwitchInfo); 
            EventCenter.Instance.AddEventListener(DataEventID.UpdateStock, UpdateStockShow);
            
        }

        /// <summary>
        /// Every handler added in AddListener is removed here, so none stays registered after the
        /// panel is disabled and each is added only once on the next OnEnable.
        /// </summary>
        private void RemoveListener()
        {
            // With no EventCenter instance there is nothing to unregister from.
            if (EventCenter.Instance == null)
            {
                return;
            }
            EventCenter.Instance.RemoveEventListener(DataEventID.UpdateOnLineUserInfo, UpdateOnLineUser);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_FISH_NAME_EVENT, UpdateFishName);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT, UpdateWinControl);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT, UpdateSpecialInfo);
            EventCenter.Instance.RemoveEventListener(DataEventID.S_C_SWITCH_INFO_EVENT, UpdateSwitchInfo);
            EventCenter.Instance.RemoveEventListener(DataEventID.UpdateStock, UpdateStockShow);
            
        }

        /// <summary>
        /// Result of a stock query, add or delete sent by the three stock buttons.
        /// </summary>
        private void UpdateStockShow(IEvent e)
        {
            SUB_S_STOCK_OPERATE_resultEvent stock = e as SUB_S_STOCK_OPERATE_resultEvent;

            stockText.text = "当前库存：" + stock.data.stock_score;

            if (!stockText.gameObject.active)
            {
                stockText.gameObject.SetActive(true);
            }
        }
        private void UpdateFishName(IEvent e)
        {
            S_C_FISH_NAME_EVENT BET_EventData = e as S_C_FISH_NAME_EVENT;
            // The received kind is the first of four; for example byFishKind 20 gives the choices
            // 20, 21, 22 and 23.
            int fishKind = (int)BET_EventData.data.byFishKind;
            for (int i = 0; i < 4; i++)
            {
                specialFishKind[i] = fishKind + i;
            }
        }

        private void UpdateSwitchInfo(IEvent e)
        {
            S_C_SWITCH_INFO_EVENT switchInfo = e as S_C_SWITCH_INFO_EVENT;

            // A nonzero control switch unlocks the win-control inputs; zero locks them. The
            // special switch below works the same way.
            if (switchInfo.data.control_switch_ != 0)
            {
                EnableWinControlBtn();
            }
            else
            {
                IsEnableWinControlBtn();
            }

            if (switchInfo.data.special_switch_ != 0)
            {
                EnableFishControlBtn();
            }
            else
            {
                IsEnableFishControlBtn();
            }
            // Sets the display toggles to match the server after the inputs are locked or
            // unlocked.
            winControlActive.isOn = switchInfo.data.control_switch_ != 0 ? true : false;
            fishControlActive.isOn = switchInfo.data.special_switch_ != 0 ? true : false;

        }

        /// <summary>
        /// Adds one row per newly seen user. Rows are only removed in Clear, so the list grows
        /// until the panel is disabled.
        /// </summary>
        private void UpdateOnLineUser(IEvent e)
        {
            S_C_ON_LINE_UserEvent OnLine_Data = e as S_C_ON_LINE_UserEvent;

            // Skips users already listed so repeated updates do not duplicate rows.
            if (userID_List.Contains(OnLine_Data.data.user_info_.userID))
            {
                return;
            }

            // The nickname arrives as an sbyte array and is converted to a string before display.
            string nickName = Tools.HNNetToolKit.Instance.SbyteArrayToString(OnLine_Data.data.user_info_.nickName);
            GameObject item = (GameObject)GameObject.Instantiate(userInfoDemo.gameObject);

            item.transform.FindChild("id").GetComponent<Text>().text = OnLine_Data.data.user_info_.userID + string.Empty;
            item.transform.FindChild("name").GetComponent<Text>().text = nickName;
            item.transform.FindChild("desk").GetComponent<Text>().text = OnLine_Data.data.user_info_.deskNo + string.Empty;
            item.transform.FindChild("money").GetComponent<Text>().text = OnLine_Data.data.user_info_.i64UserMoney + string.Empty;
            // Reparenting through transform.parent keeps the world scale, so localScale is reset
            // afterwards to match the template's siblings.
            item.transform.parent = userInfoDemo.parent;
            item.transform.localScale = Vector3.one;
            // The clone copies the template's active state, so it is activated explicitly to make
            // it visible.
            item.SetActive(true);
            userID_List.Add(OnLine_Data.data.user_info_.userID);
        }

        private void UpdateWinControl(IEvent e)
        {
            // The whole list is rebuilt from the event, so rows from an earlier update never
            // linger.
            ClearWinControlData();
            S_C_UPDATE_CONTROL_INFO_EVENT WinControl = e as S_C_UPDATE_CONTROL_INFO_EVENT;
            foreach (var item in WinControl.data.control_infos_)
            {
                // Entries with user id 0 are empty slots and get no row.
                if (item.user_id_ == 0) continue;
                GameObject go = (GameObject)GameObject.Instantiate(winControlDemo.gameObject);
                go.transform.FindChild("id").GetComponent<Text>().text = item.user_id_ + string.Empty;
                go.transform.FindChild("score").GetComponent<Text>().text = item.limit_score_ + string.Empty;
                go.transform.FindChild("rate").GetComponent<Text>().text = item.catch_rate_ + string.Empty;

                string win_lose = "赢";
                // Only the value 0 is shown as 输; any other value is shown as 赢. This matches
                // AddWinControl, which sends the dropdown index.
                if (item.win_or_lose_ == 0)
                {
                    win_lose = "输";
                }

                go.transform.FindChild("win").GetComponent<Text>().text = win_lose;
                go.transform.parent = winControlDemo.parent;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }

        }

        private void UpdateSpecialInfo(IEvent e)
        {
            // Rebuilds the special-user list from scratch, while trying to keep the user that was
            // chosen before.
            ClearSpecialUser();
            S_C_UPDATE_SPECIAL_INFO_SIG_EVENT spInfo = e as S_C_UPDATE_SPECIAL_INFO_SIG_EVENT;

            // Kept so that FindUserFish and the refresh below can look up a user's fish without a
            // new request.
            specialUser = spInfo.data.special_infos_;

            foreach (var item in spInfo.data.special_infos_)
            {
                if (item.user_id_ == 0) continue;

                // The chosen user is still listed, so the selection is kept.
                if (item.user_id_ == iSelectUserID)
                {
                    iSuserIDdel = false;
                }
                GameObject go = (GameObject)GameObject.Instantiate(specialUserDemo.gameObject);
                go.transform.FindChild("id").GetComponent<Text>().text = item.user_id_ + string.Empty;
                go.transform.parent = specialUserDemo.parent;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }

            // Example: user 1005 is chosen and a fish is deleted, so the flag becomes true. If
            // this update still lists 1005, the flag turns false and 1005's fish are redrawn.
            // Otherwise the selection becomes -1 and the fish list stays empty.
            if (iSuserIDdel)
            {
                iSelectUserID = -1;
                ClearFish();
            }
            else
            {
                ClearFish();
                specialFishListShow(iSelectUserID.ToString());
            }

            // Fish rows are recreated, so any fish selection from before no longer refers to a
            // row.
            iSelectFishKindID = -1;
        }

        /// <summary>
        /// 显示特殊玩家专属鱼
        /// </summary>
        public void FindUserFish(Transform t)
        {
            ClearFish();
            currentFishControlUserID = t;

            // t is a child of the clicked row; the id is read back from the row's "id" text, and
            // Int32.Parse throws if that text is not a number.
            string id = t.parent.FindChild("id").GetComponent<Text>().text;
            iSelectUserID = Int32.Parse(id);

            specialFishListShow(id);
        }

        /// <summary>
        /// Looks up the user in specialUser by comparing ids as text, the same form written into
        /// the row. It needs a special-info event to have arrived first, because specialUser is
        /// null until then.
        /// </summary>
        private void specialFishListShow(string id)
        {
            SpecialUser su = new SpecialUser();
            foreach (var item in specialUser)
            {
                if (item.user_id_ + string.Empty == id)
                {
                    su = item;
                    break;
                }
            }

            // Creates one row per special fish of the matched user, showing catch rate, kind and
            // remaining count.
            foreach (var item in su.special_fish_)
            {
                GameObject go = (GameObject)GameObject.Instantiate(fishDemo.gameObject);
                go.transform.FindChild("rate").GetComponent<Text>().text = item.catch_rate_ + string.Empty;
                go.transform.FindChild("type").GetComponent<Text>().text = item.fish_kind_ + string.Empty;
                go.transform.FindChild("num").GetComponent<Text>().text = item.left_num_ + string.Empty;
                go.transform.parent = fishDemo.parent;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }
        }

        /// <summary>
        /// 选择鱼
        /// </summary>
        public void FindFishKind(Transform t)
        {
            // Only one fish row is highlighted: the previous highlight is hidden before the new
            // one is shown.
            if (currentFishSelect)
            {
                currentFishSelect.gameObject.SetActive(false);
            }
            currentFishSelect = t;
            currentFishSelect.gameObject.SetActive(true);

            // The kind comes from the row's "type" text, which specialFishListShow filled from
            // fish_kind_.
            string fishKind = t.parent.FindChild("type").GetComponent<Text>().text;
            iSelectFishKindID = Int32.Parse(fishKind);
        

        }

        public void LookUpStock()
        {
            // 库存操作 查询
            CMD_C_StockOperate Stock_data = new CMD_C_StockOperate();
            Stock_data.operate_code = 0;
            // The reply comes back as the UpdateStock event and is shown by UpdateStockShow.
            GameLogicTable.Instance.UpdateStock(Stock_data);
        }
        public void AddStock()
        {
            // 库存操作 添加
            CMD_C_StockOperate Stock_data = new CMD_C_StockOperate();
            Stock_data.operate_code = 2;
            GameLogicTable.Instance.UpdateStock(Stock_data);
        }

        public void DelStock()
        {
            // 库存操作 删除
            CMD_C_StockOperate Stock_data = new CMD_C_StockOperate();
            Stock_data.operate_code = 1;
            GameLogicTable.Instance.UpdateStock(Stock_data);
        }
        /// <summary>
        /// Listeners are added before the info request, so the replies to that request find their
        /// handlers registered.
        /// </summary>
        private void OnEnable()
        {
            AddListener();
            GameLogicTable.Instance.UpdateSuperInfo();
        }

        /// <summary>
        /// Clear removes the listeners and the user and win-control rows. Special-user and fish
        /// rows remain until the next special-info event rebuilds them.
        /// </summary>
        private void OnDisable()
        {
            Debug.LogError("dis");
            Clear();
        }

        /// <summary>
        /// 控制输赢
        /// </summary>
        public void AddWinControl()
        {
            // Any empty field aborts without a message. Non-numeric text passes this check but
            // makes int.Parse throw below.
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

            ControlInfo control_info = new ControlInfo();
            control_info.catch_rate_ = int.Parse(rate.text);
            control_info.limit_score_ = int.Parse(Score.text);
            control_info.user_id_ = int.Parse(ID.text);
            // The dropdown index becomes the flag, so index 0 is shown as 输 when the list comes
            // back.
            control_info.win_or_lose_ = (byte)win.value;
            // Nothing is added locally; the row appears only when the server's control-info update
            // rebuilds the list.
            GameLogicTable.Instance.AddControlInfo(control_info);
        }

        public void DelWinControlItem()
        {
            if (selectWinControlId == 0)
            {
                return;
            }
            //删除控制列表
            C_S_DELETE_CONTROL_INFO control = new C_S_DELETE_CONTROL_INFO();
            control.user_id_ = selectWinControlId;
            GameLogicTable.Instance.DeleteControlInfo(control);
        }
        public void SelectWinControlItem(Transform t)
        {
            if (currentWinSelect)
            {
                currentWinSelect.gameObject.SetActive(false);
            }
            currentWinSelect = t;
            currentWinSelect.gameObject.SetActive(true);

            string winID = t.parent.FindChild("id").GetComponent<Text>().text;
            selectWinControlId = Int32.Parse(winID);

        }

        /// <summary>
        /// 激活鱼控制
        /// </summary>
        public void EnablefishControl()
        {
            //激活特殊鱼控制
            if (SpecalFishActive.isOn)
            {
                // The switch is sent and fresh info is requested, so UpdateSwitchInfo sets the
                // inputs and toggles from the server's answer.
                GameLogicTable.Instance.SwitchSpecial(1);
            }
            else
            {
                GameLogicTable.Instance.SwitchSpecial(0);
            }
            GameLogicTable.Instance.UpdateSuperInfo();
        }

        public void AddFishControlItem()
        {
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

            C_S_ADD_SPECIAL kind_info = new C_S_ADD_SPECIAL();
            kind_info.catch_rate_ = int.Parse(fishRate.text);
            kind_info.user_id_ = int.Parse(fishID.text);
            kind_info.left_num_ = int.Parse(fishNumber.text);
            // The dropdown index picks one of the four kinds filled by UpdateFishName; if no
            // fish-name event has arrived, all four are still 0.
            kind_info.fish_kind_ = (byte)specialFishKind[fishDrop.value];
            GameLogicTable.Instance.AddSpecial(kind_info);
        }

        public void DelFishControlItem()
        {
            C_S_DELETE_SPECIAL kind_info = new C_S_DELETE_SPECIAL();

            // Does nothing unless both a user and one of that user's fish are chosen.
            if (iSelectFishKindID != -1 && iSelectUserID != -1)
            {
                kind_info.fish_kind_ = iSelectFishKindID;
                kind_info.user_id_ = iSelectUserID;
                GameLogicTable.Instance.DeleteSpecial(kind_info);


                // Lets the next special-info event decide whether the chosen user is still listed.
                iSuserIDdel = true;
            }

        }


        public void EnableFishControlBtn()
        {
            fishControlAddBtn.interactable = true;
            fishControlSubBtn.interactable = true;
            fishID.interactable = true;
            fishNumber.interactable = true;
            fishRate.interactable = true;
            fishDrop.interactable = true;
        }
        public void IsEnableFishControlBtn()
        {
            fishControlAddBtn.interactable = false;
            fishControlSubBtn.interactable = false;
            fishID.interactable = false;
            fishNumber.interactable = false;
            fishRate.interactable = false;
            fishDrop.interactable = false;
        }

        public void EnableWinControl()
        {
            if (active.isOn)
            {
                GameLogicTable.Instance.SwitchControl(1);
            }
            else
            {
                GameLogicTable.Instance.SwitchControl(0);
            }
            // Requests fresh info so the switch state shown comes from the server, as in
            // EnablefishControl.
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
            // Hides the stock text when the tab is opened, so a value is only shown after a new
            // query.
            if (stockText.gameObject.active)
            {
                stockText.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Destroys every row except the template. Destroy takes effect at the end of the frame, so
        /// new clones can be added right after this call.
        /// </summary>
        private void ClearWinControlData()
        {
            foreach (Transform item in winControlDemo.parent)
            {
                if (item == winControlDemo)
                {
                    continue;
                }
                Destroy(item.gameObject);
            }
        }
        private void ClearSpecialUser()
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

        private void ClearFish()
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

        /// <summary>
        /// Runs on disable: it unregisters handlers and empties the user list, including
        /// userID_List, so every user is added again on the next enable.
        /// </summary>
        private void Clear()
        {

            RemoveListener();
            foreach (Transform item in userInfoDemo.parent)
            {
                if (item == userInfoDemo)
                {
                    continue;
                }
                Destroy(item.gameObject);
            }
            ClearWinControlData();
            userID_List.Clear();
        }

        public void Close()
        {
            // Deactivating the object triggers OnDisable, which does the cleanup.
            this.gameObject.SetActive(false);
        }
    }

}
