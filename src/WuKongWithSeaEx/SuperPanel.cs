/*
 * Operator panel for per-user win/lose control, special-fish control and the stock value. While
 * enabled, it listens for server events and shows each record as a row cloned from a hidden
 * template, placed under that template's parent. The events cover online users, win/lose entries,
 * per-user special-fish arrays, switch states and stock. Buttons build request packets from the
 * input fields and send them through GameLogicTable. They first clear the affected rows and
 * caches, so the server's replies rebuild them from empty. specialUser caches each user's
 * special-fish array, so clicking a user row can list that user's fish without another request.
 */
using UnityEngine;
using Protocol;
using EventHandleModel;
using Tools;
using System.Collections.Generic;
using UnityEngine.UI;
using BelveNia;

namespace WuKongWithSeaEx
{
    public class SuperPanel : MonoBehaviour
    {
        #region 用户需要
        public Transform userInfoDemo;
        #endregion

        public Transform winControlDemo;

        public GameObject winPanel;

        public GameObject fishPanel;

        public GameObject otherPanel;

        public Text stockText; // 库存

        #region 用户鱼的控制
        /// <summary>
        /// demo
        /// </summary>
        public Transform specialUserDemo;
        /// <summary>
        /// 当前选择的用户
        /// </summary>
        private Transform currentFishControlUserID;
        #endregion

        public Transform fishDemo;

        private Transform currentFishSelect;

        #region 控制
        public InputField ID;
        public InputField Score;
        public InputField rate;
        public Dropdown win;
        /// <summary>
        /// 当前选择的信息
        /// </summary>
        private int selectWinControlId;
        /// <summary>
        /// 当前选择的信息
        /// </summary>
        private Transform currentWinSelect;
        public Toggle SpecalFishActive;

        public Button fishControlAddBtn;

        public Button fishControlSubBtn;

        public InputField fishID;
        public InputField fishNumber;
        public InputField fishRate;
        public Dropdown fishDrop;

        public Toggle active;

        public Button winControlAddBtn;

        public Button winControlSubBtn;
        #endregion

        /// <summary>
        /// 鱼当前用户玩家ID
        /// </summary>
        private List<int> userID_List = new List<int>();
        /// <summary>
        /// 当前特殊鱼初始化的数据
        /// </summary>
        private int[] specialFishKind = new int[4];
        /// <summary>
        /// -1 means no user row is selected. This and the next field use the same convention.
        /// </summary>
        private int iSelectUserID = -1;
        private int iSelectFishKindID = -1;
        private Dictionary<int, SpecialFish[]> specialUser = new Dictionary<int, SpecialFish[]>();
        /// <summary>
        /// Stays true unless a special-info packet for the selected user arrives after the last
        /// reset. At the end event it decides whether that user's fish are shown again or the
        /// selection is dropped.
        /// </summary>
        private bool iSuserIDdel = true;
        void Start()
        {

        }

        #region 事件

        /// <summary>
        /// 添加监听
        /// </summary>
        void AddListener()
        {
            // OnEnable calls this on every activation and OnDisable removes the same seven
            // listeners, so there is one registration per active period.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.UpdateOnLineUserInfo, UpdateOnLineUser, false);
            // 玩家ID和名字
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.S_C_FISH_NAME_EVENT, UpdateFishName, false);
            // 服务端配置过来的控制信息——答应控制
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT, UpdateWinControl, false);
            // 服务端配置过来的特殊鱼,单个玩家
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT, UpdateSpecialInfo, false);
            // 控制器的开关——答应
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.S_C_SWITCH_INFO_EVENT, UpdateSwitchInfo, false);
            // 玩家库存
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.UpdateStock, UpdateStockShow, false);
            // 特殊鱼信息发送结束
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END, UpdateSpecialInfoEnd, false);
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        void RemoveListener()
        {
            // All seven listeners added in AddListener are removed here.
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.UpdateOnLineUserInfo, UpdateOnLineUser);// 玩家用户信息
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.S_C_FISH_NAME_EVENT, UpdateFishName);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT, UpdateWinControl);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT, UpdateSpecialInfo);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.S_C_SWITCH_INFO_EVENT, UpdateSwitchInfo);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.UpdateStock, UpdateStockShow);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END, UpdateSpecialInfoEnd);
        }

        /// <summary>
        /// 更新库存
        /// </summary>
        /// <param name="e"></param>
        private void UpdateStockShow(IEvent e)
        {
            SUB_S_STOCK_OPERATE_resultEvent se = e as SUB_S_STOCK_OPERATE_resultEvent;
            // The text is made visible on each update and is hidden again by OtherControl.
            stockText.text = "当前库存：" + se.data.stock_score.ToString();
            if (!stockText.gameObject.active)
            {
                stockText.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 鱼的名字
        /// </summary>
        /// <param name="e"></param>
        void UpdateFishName(IEvent e)
        {
            S_C_FISH_NAME_EVENT data = e as S_C_FISH_NAME_EVENT;
            // The event payload is not read; the four kinds are fixed at 18 to 21.
            for (int i = 0; i < 4; i++)
            {
                specialFishKind[i] = (18 + i);
            }
        }

        /// <summary>
        /// 控制器开关
        /// </summary>
        /// <param name="e"></param>
        void UpdateSwitchInfo(IEvent e)
        {
            S_C_SWITCH_INFO_EVENT data = e as S_C_SWITCH_INFO_EVENT;
            // The two switches are independent. A nonzero value makes that section's buttons and
            // inputs interactable, and zero locks them.
            if (data.data.control_switch_ != 0)
            {
                EnableWinControlBtn();
            }
            else
            {
                IsEnableWinControlBtn();
            }
            if (data.data.special_switch_ != 0)
            {
                EnableFishControlBtn();
            }
            else
            {
                IsEnableFishControlBtn();
            }
        }

        /// <summary>
        /// 更新在线玩家信息
        /// </summary>
        /// <param name="e"></param>
        void UpdateOnLineUser(IEvent e)
        {
            S_C_ON_LINE_UserEvent data = e as S_C_ON_LINE_UserEvent;
            // 不知道为什么会发送两遍
            if (userID_List.Contains(data.data.userID))
                return;
            // The nickname arrives as an sbyte array and is converted through the network toolkit.
            string name = HNNetToolKit.Instance.SbyteArrayToString(data.data.nickName);

            GameObject go = GameObject.Instantiate(userInfoDemo.gameObject) as GameObject;
            go.transform.FindChild("id").GetComponent<Text>().text = (data.data.userID) + "";
            go.transform.FindChild("name").GetComponent<Text>().text = name;
            go.transform.FindChild("desk").GetComponent<Text>().text = (data.data.deskNo) + "";
            go.transform.FindChild("money").GetComponent<Text>().text = (data.data.i64UserMoney) + "";
            // Assigning parent keeps the world scale, so the local scale is reset to one to match
            // the list's layout.
            go.transform.parent = userInfoDemo.parent;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            userID_List.Add(data.data.userID);

        }

        void UpdateWinControl(IEvent e)
        {
            S_C_UPDATE_CONTROL_INFO_EVENT data = e as S_C_UPDATE_CONTROL_INFO_EVENT;
            // Entries with user id 0 get no row.
            if (data.data.user_id_ == 0)
                return;
            GameObject go = GameObject.Instantiate(winControlDemo.gameObject) as GameObject;
            go.transform.FindChild("id").GetComponent<Text>().text = (data.data.user_id_) + "";
            go.transform.FindChild("score").GetComponent<Text>().text = (data.data.limit_score_) + "";
            go.transform.FindChild("rate").GetComponent<Text>().text = (data.data.catch_rate_) + "";
            string win = "赢";
            // 0 shows lose and any other value shows win. AddWinControl sends the dropdown index,
            // so option 0 means lose.
            if (data.data.win_or_lose_ == 0)
            {
                win = "输";
            }
            go.transform.FindChild("win").GetComponent<Text>().text = win;
            go.transform.parent = winControlDemo.parent;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

        }

        /// <summary>
        /// 单个用户特殊鱼的处理
        /// </summary>
        /// <param name="e"></param>
        void UpdateSpecialInfo(IEvent e)
        {
            S_C_UPDATE_SPECIAL_INFO_SIG_EVENT data = e as S_C_UPDATE_SPECIAL_INFO_SIG_EVENT;
            // 避免退出时，停服清理数据
            if (!specialUser.ContainsKey(data.data.user_id_))
            {
                // Only the first array per user is kept until specialUser is cleared. Clearing
                // happens in UpdateClearItme, AddFishControlItem and DelFishControlItem. An entry
                // for user 0 is cached even though it gets no row.
                specialUser.Add(data.data.user_id_, data.data.special_infos_);
            }

            if (data.data.user_id_ == 0)
                return;
            // 当前用户UD与选中的用户ID是否相同
            if (data.data.user_id_ == iSelectUserID)
            {
                // Marks that the selected user is still present in this batch of records.
                iSuserIDdel = false;
            }
            GameObject go = GameObject.Instantiate(specialUserDemo.gameObject) as GameObject;
            go.transform.FindChild("id").GetComponent<Text>().text = (data.data.user_id_) + "";
            go.transform.parent = specialUserDemo.parent;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
        }

        /// <summary>
        /// 特殊鱼信息
        /// </summary>
        /// <param name="e"></param>
        void UpdateSpecialInfoEnd(IEvent e)
        {
            // If the selected user was not in the batch, the selection is dropped. Otherwise that
            // user's fish rows are rebuilt from the new cache. The fish-kind selection is always
            // reset, because its rows have been recreated.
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
        /// 确定其中一个用户，然后找一个这个用户的所有鱼
        /// </summary>
        /// <param name="t"></param>
        public void FindUserFish(Transform t)
        {
            ClearFish();
            currentFishControlUserID = t;
            // The id is read from the "id" text next to the clicked element. int.Parse throws if
            // that text is not a number.
            string id = currentFishControlUserID.parent.FindChild("id").GetComponent<Text>().text;
            iSelectUserID = int.Parse(id);
            specialFishListShow(id);
        }

        private void specialFishListShow(string id)
        {
            // The dictionary indexer throws if the user has no cached entry, for example after the
            // cache was cleared and before the server has replied.
            SpecialFish[] fishArray = specialUser[int.Parse(id)];
            for (int i = 0; i < fishArray.Length; i++)
            {
                GameObject go = GameObject.Instantiate(fishDemo.gameObject) as GameObject;
                go.transform.FindChild("rate").GetComponent<Text>().text = fishArray[i].catch_rate_ + "";
                go.transform.FindChild("type").GetComponent<Text>().text = fishArray[i].fish_kind_ + "";
                go.transform.FindChild("num").GetComponent<Text>().text = fishArray[i].left_num_ + "";
                go.transform.parent = fishDemo.parent;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }
        }

        /// <summary>
        /// 选择一条鱼
        /// </summary>
        /// <param name="t"></param>
        public void FindFishKind(Transform t)
        {
            // Only one fish row is highlighted at a time: the old marker is hidden before the new
            // one is shown.
            if (currentFishSelect)
                currentFishSelect.gameObject.SetActive(false);
            currentFishSelect = t;
            currentFishSelect.gameObject.SetActive(true);
            string type = currentFishSelect.parent.FindChild("type").GetComponent<Text>().text;
            iSelectFishKindID = int.Parse(type);
        }
        /// <summary>
        /// 查询库存
        /// </summary>
        public void LookUpStock()
        {
            CMD_C_StockOperate data = new CMD_C_StockOperate();
            // The three stock methods differ only in operate_code: 0 queries, 2 adds and 1
            // deletes.
            data.operate_code = 0;
            GameLogicTable.Instance.UpdateStock(data);
        }
        /// <summary>
        /// 增加库存
        /// </summary>
        public void AddStock()
        {
            CMD_C_StockOperate data = new CMD_C_StockOperate();
            data.operate_code = 2;
            GameLogicTable.Instance.UpdateStock(data);
        }
        /// <summary>
        /// 删除
        /// </summary>
        public void DelStock()
        {
            CMD_C_StockOperate data = new CMD_C_StockOperate();
            data.operate_code = 1;
            GameLogicTable.Instance.UpdateStock(data);
        }
        void OnEnable()
        {
            // 添加监听
            AddListener();
            // 初始化
            UpdateClearItme();
            // Rows are cleared before the full refresh is requested, so the replies fill empty
            // lists.
            GameLogicTable.Instance.UpdateSuperInfo();
        }

        void OnDisable()
        {
            Debug.LogError("dis");
            // Special-user and fish rows are not cleared here; UpdateClearItme clears them on the
            // next enable.
            Clear();
        }

        /// <summary>
        /// 赢钱控制的添加
        /// </summary>
        public void AddWinControl()
        {
            // 为空
            if (rate.text == null || rate.text == string.Empty)
                return;
            if (Score.text == null || Score.text == string.Empty)
                return;
            if (ID.text == null || ID.text == string.Empty)
                return;
            ClearWinControlData();
            ControlInfo data = new ControlInfo();
            // The fields are checked only for being empty, so int.Parse still throws on
            // non-numeric or out-of-range text. The dropdown index becomes win_or_lose_.
            data.catch_rate_ = int.Parse(rate.text);
            data.limit_score_ = int.Parse(Score.text);
            data.user_id_ = int.Parse(ID.text);
            data.win_or_lose_ = (byte)win.value;
            GameLogicTable.Instance.AddControlInfo(data);
        }
        /// <summary>
        /// 赢钱控制的删除
        /// </summary>
        public void DelWinControlItem()
        {
            // 0 is the field's default and means no win row has been selected yet.
            if (selectWinControlId == 0)
                return;
            ClearWinControlData();
            C_S_DELETE_CONTROL_INFO data = new C_S_DELETE_CONTROL_INFO();
            data.user_id_ = selectWinControlId;
            GameLogicTable.Instance.DeleteControlInfo(data);
        }

        /// <summary>
        /// 赢控制的选择
        /// </summary>
        /// <param name="t"></param>
        public void SelectWinControlItem(Transform t)
        {
            if (currentWinSelect)
                currentWinSelect.gameObject.SetActive(false);
            currentWinSelect = t;
            currentWinSelect.gameObject.SetActive(true);
            string water = currentWinSelect.parent.FindChild("id").GetComponent<Text>().text;
            // The id comes from the "id" text beside the clicked row, which UpdateWinControl
            // filled from user_id_.
            selectWinControlId = int.Parse(water);
        }

        public void EnablefishControl()
        {
            // After the special-fish switch is toggled, all lists are cleared and a full refresh
            // is requested, the same sequence OnEnable runs.
            if (SpecalFishActive.isOn)
            {
                GameLogicTable.Instance.SwitchSpecial(1);
            }
            else
            {
                GameLogicTable.Instance.SwitchSpecial(0);
            }
            UpdateClearItme();
            GameLogicTable.Instance.UpdateSuperInfo();
        }
        /// <summary>
        /// 特殊鱼击杀的控制
        /// </summary>
        public void AddFishControlItem()
        {
            // 为空
            if (fishRate.text == null || fishRate.text == string.Empty)
                return;
            if (fishNumber.text == null || fishNumber.text == string.Empty)
                return;
            if (fishID.text == null || fishID.text == string.Empty)
                return;
            // Rows and the cache are emptied before sending so the server's reply rebuilds them.
            // As above, int.Parse throws on non-numeric text.
            ClearSpecialUser();
            ClearFish();
            specialUser.Clear();
            C_S_ADD_SPECIAL data = new C_S_ADD_SPECIAL();
            data.catch_rate_ = int.Parse(fishRate.text);
            data.user_id_ = int.Parse(fishID.text);
            data.left_num_ = int.Parse(fishNumber.text);
            data.fish_kind_ = (byte)specialFishKind[fishDrop.value];
            GameLogicTable.Instance.AddSpecial(data);
        }
        /// <summary>
        /// 一条鱼的特殊控制
        /// </summary>
        public void DelFishControlItem()
        {
            C_S_DELETE_SPECIAL data = new C_S_DELETE_SPECIAL();
            // Both a user and a fish kind must be selected. Setting iSuserIDdel afterwards means
            // the selection is dropped at the end event unless the reply still lists that user.
            if (iSelectFishKindID != -1 && iSelectUserID != -1)
            {
                ClearSpecialUser();
                ClearFish();
                specialUser.Clear();
                data.fish_kind_ = iSelectFishKindID;
                data.user_id_ = iSelectUserID;
                GameLogicTable.Instance.DeleteSpecial(data);
                // 表示点击的ID是否被删除
                iSuserIDdel = true;
            }
        }

        /// <summary>
        /// 鱼的控制启用
        /// </summary>
        public void EnableFishControlBtn()
        {
            // EnableFishControlBtn and IsEnableFishControlBtn toggle the same six controls, driven
            // by the special switch in UpdateSwitchInfo.
            fishControlAddBtn.interactable = true;
            fishControlSubBtn.interactable = true;
            fishID.interactable = true;
            fishNumber.interactable = true;
            fishRate.interactable = true;
            fishDrop.interactable = true;
        }
        /// <summary>
        /// 鱼的控制禁用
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
        /// 赢钱的控制启用
        /// </summary>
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
            // 初始化数据
            UpdateClearItme();
            GameLogicTable.Instance.UpdateSuperInfo();
        }
        /// <summary>
        /// 启用按钮
        /// </summary>
        public void EnableWinControlBtn()
        {
            // These six win controls follow control_switch_ in UpdateSwitchInfo.
            winControlAddBtn.interactable = true;
            winControlSubBtn.interactable = true;
            ID.interactable = true;
            Score.interactable = true;
            rate.interactable = true;
            win.interactable = true;
        }
        /// <summary>
        /// 如果不允许的话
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
        /// <summary>
        /// 更新数据前先清理其他控制的信息
        /// </summary>
        void UpdateClearItme()
        {
            // Clears every control list and the cache, and resets the presence flag, so that a
            // following UpdateSuperInfo starts from empty state.
            ClearSpecialUser();
            ClearWinControlData();
            ClearFish();
            specialUser.Clear();
            iSuserIDdel = true;
        }

        public void FishControl()
        {
            // The three section panels are mutually exclusive; each method shows one and hides the
            // other two.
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
            // The stock text is hidden when entering this panel and appears again on the next
            // stock update.
            if (stockText.gameObject.active)
            {
                stockText.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 清理数据
        /// </summary>
        void ClearWinControlData()
        {
            // Every sibling except the template itself is destroyed. Destroy takes effect at the
            // end of the frame, so the child iteration is not disturbed.
            foreach (Transform t in winControlDemo.parent)
            {
                if (t == winControlDemo)
                    continue;
                GameObject.Destroy(t.gameObject);
            }
        }

        /// <summary>
        /// 清理数据
        /// </summary>
        void ClearSpecialUser()
        {
            foreach (Transform t in specialUserDemo.parent)
            {
                if (t == specialUserDemo)
                    continue;
                GameObject.Destroy(t.gameObject);
            }
        }
        /// <summary>
        /// 清理数据
        /// </summary>
        void ClearFish()
        {
            foreach (Transform t in fishDemo.parent)
            {
                if (t == fishDemo)
                    continue;
                GameObject.Destroy(t.gameObject);
            }
        }
        void Clear()
        {
            // Removes the listeners, destroys the online-user rows and the win rows, and empties
            // the duplicate guard, so the next enable lists every user again.
            RemoveListener();
            foreach (Transform t in userInfoDemo.parent)
            {
                if (t == userInfoDemo)
                    continue;
                GameObject.Destroy(t.gameObject);
            }

            ClearWinControlData();
            userID_List.Clear();
        }
        public void Close()
        {
            // Deactivating the panel triggers OnDisable, which runs Clear.
            gameObject.SetActive(false);
        }
        #endregion
    }
}
