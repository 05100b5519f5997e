/*
 * Drives a two-way exchange panel between the user's money and jewels. Awake wires the buttons and
 * the input field once; OnEnable registers two handlers that rewrite the shown balances from a
 * reply event, and Close deactivates the window and removes them. The JewelToMoney flag, flipped
 * by the reverse button, decides both which balance InputLimit caps the typed amount by and which
 * request code RequestExch sends. In both directions the typed amount goes out in the i64Money
 * field of the same packet type.
 */
using UnityEngine;
using ClientPlat;
using UnityEngine.UI;
using EventHandleModel;
using ShareData;
using Tools;

namespace HallUI
{
    public class MnyExWindow : MonoBehaviour
    {
        Button reversalBtn;
        Button exchangeBtn;
        Button closeBtn;

        Text moneyCount;
        Text jewelCount;
        Image moneyImg;
        Image diaImg;

        Transform BG;
        InputField moneyInput;


        bool JewelToMoney = false;        //兑换方向：false->金币兑换钻石。。  true->钻石变金币
        /// <summary>
        /// Holds the last amount clamped by InputLimit; it is only used to rewrite the input text,
        /// because RequestExch parses the text again.
        /// </summary>
        long exchCount;

        void Awake()
        {
            FindChild();
        }

        /// <summary>
        /// The listeners are registered on every opening, since Close removes them; leaving this
        /// window some other way keeps them registered.
        /// </summary>
        void OnEnable()
        {
            AddListenterEvent();
        }

        void RemoveListenerEvent()
        {
            // Removal is skipped when no event center instance exists.
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.RemoveEventListener(HallEvent.HNHallEventID.JewelToMoney_Event, RefreshMoneyHandler);
                EventCenter.Instance.RemoveEventListener(HallEvent.HNHallEventID.MoneyToJewel_Event, RefreshJewelHandler);
            }
        }

        void Start()
        {
            // The balances come from the cached user info only on first start; later openings keep
            // whatever the last refresh handler wrote.
            moneyCount.text = PersonalData.Instance.UserInfo.Money.ToString();
            jewelCount.text = PersonalData.Instance.UserInfo.Jewels.ToString();
        }

        /// <summary>
        /// 监听钵钵兑换的回调事件
        /// </summary>
        void AddListenterEvent()
        {
            EventCenter.Instance.AddEventListener(HallEvent.HNHallEventID.JewelToMoney_Event, RefreshMoneyHandler, false);
            EventCenter.Instance.AddEventListener(HallEvent.HNHallEventID.MoneyToJewel_Event, RefreshJewelHandler, false);
        }

        /// <summary>
        /// 监听钵钵兑换的回调事件方法，刷新钵钵跟宝石的值
        /// </summary>
        void RefreshMoneyHandler(IEvent evt)
        {
            var received = evt as HallEvent.JewelToMoneyEvent;
            // The jewel-to-money reply gives the new money total in i64MoneyEx, while the other
            // reply below uses i64Money and iJewels.
            moneyCount.text = received.MoneyRes.i64MoneyEx.ToString();
            jewelCount.text = received.MoneyRes.i64Jewels.ToString();
            // Resets the amount field to zero after each refresh.
            moneyInput.text = 0.ToString();
        }

        /// <summary>
        /// 金币兑换钻石（136/6）的回调：同样以服务器的结果刷新金币和钻石
        /// </summary>
        void RefreshJewelHandler(IEvent evt)
        {
            var received = evt as HallEvent.MoneyToJewelEvent;
            moneyCount.text = received.MoneyRes.i64Money.ToString();
            jewelCount.text = received.MoneyRes.iJewels.ToString();
            moneyInput.text = 0.ToString();
        }

        void FindChild()
        {
            BG = transform.FindChild("BG");
            reversalBtn = BG.FindChild("Exchange/reverseBtn").GetComponent<Button>();
            reversalBtn.onClick.AddListener(ReversalEx);
            exchangeBtn = BG.FindChild("Exchange/exchBtn").GetComponent<Button>();
            exchangeBtn.onClick.AddListener(RequestExch);
            closeBtn = BG.FindChild("closeBtn").GetComponent<Button>();
            closeBtn.onClick.AddListener(Close);

            moneyCount = BG.FindChild("MoneyAndJewel/Money/Count").GetComponent<Text>();
            jewelCount = BG.FindChild("MoneyAndJewel/Jewel/Count").GetComponent<Text>();

            moneyImg = BG.FindChild("Exchange/Money").GetComponent<Image>();
            diaImg = BG.FindChild("Exchange/Jewels").GetComponent<Image>();
            moneyInput = BG.FindChild("Exchange/MoneyInput/InputField").GetComponent<InputField>();
            moneyInput.onEndEdit.AddListener(InputLimit);
        }

        void InputLimit(string arg0)
        {
            // Empty or non-numeric text counts as zero. Example: with 500 money and JewelToMoney
            // false, typing 800 becomes 500 and typing -3 becomes 0; with the flag true, the cap
            // is the jewel count instead.
            if (!long.TryParse(moneyInput.text, out exchCount))
            {
                exchCount = 0;
            }
            if (!JewelToMoney)
            {
                if (exchCount > PersonalData.Instance.UserInfo.Money)
                {
                    exchCount = PersonalData.Instance.UserInfo.Money;
                }
                if (exchCount < 0)
                {
                    exchCount = 0;
                }
            }
            else
            {
                if (exchCount > PersonalData.Instance.UserInfo.Jewels)
                {
                    exchCount = PersonalData.Instance.UserInfo.Jewels;
                }
                if (exchCount < 0)
                {
                    exchCount = 0;
                }
            }
            // Writes the clamped value back so the field shows the amount that will be sent.
            moneyInput.text = exchCount.ToString();
        }

        /// <summary>
        /// 请求兑换
        /// </summary>
        void RequestExch()
        {
            MSG_GP_S_MONEY_TO_JEWEL exchCountPack = new MSG_GP_S_MONEY_TO_JEWEL();
            exchCountPack.iUserID = PersonalData.Instance.UserInfo.UserID;
            // Reads the field text rather than exchCount.
            exchCountPack.i64Money = long.Parse(moneyInput.text);
            if (!JewelToMoney)
            {
                // Only the second code differs between the two directions.
                PlatFormSocket.Instance.SendData(136u, 6u, exchCountPack);
            }
            else
            {
                PlatFormSocket.Instance.SendData(136u, 7u, exchCountPack);
            }
        }

        void ReversalEx()
        {
            JewelToMoney = !JewelToMoney;
            // Swapping the two icon sprites keeps the icons in step with the direction flag.
            var temp = moneyImg.sprite;
            moneyImg.sprite = diaImg.sprite;
            diaImg.sprite = temp;
        }
        /// <summary>
        /// 关闭兑换界面
        /// </summary>
        void Close()
        {
            // Handlers are removed after deactivation; OnEnable adds them back on the next
            // opening.
            gameObject.SetActive(false);
            RemoveListenerEvent();
        }
    }
}
