/*
 * Drives the bottom bar of the horse race: the local player's name and money, the count and sum of
 * this round's own bets, a banker or player badge, and the apply and leave banker buttons. The bet
 * list is built by cloning the BetDetail child under content once for each area with a positive
 * own bet, filling each copy from the matching index of the GameConfig arrays. BetPanelUIControl
 * calls into this bar for banker changes, money refreshes and clearing in the free phase.
 */
using UnityEngine;
using EventHandleModel;
using Tools;
using Object = UnityEngine.Object;
using DG.Tweening;
using UnityEngine.UI;

namespace HorseRace
{
    public class BottomUIControl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; BetPanelUIControl and other controllers reach the bar through it.
        /// </summary>
        public static BottomUIControl instance;
        public Button bankBtn;//银行
        public Button getBankerBtn;//申请庄家
        public Button leaveNtBtn;//下庄

        private Image bankerOrNot;//是否庄家

        public Text myMoneyText;//我的钱
        public Text myNameText;//我的名字
        public Text mybetKindText;//下注种类
        public Text mybetNumText;//下注量

        public Text glasslandNumText;//小玻璃房次数

        /// <summary>
        /// Template cloned by AddChild. It is looked up in Awake, and only its copies are activated
        /// here.
        /// </summary>
        private GameObject betDetail;//下注详情
        public Transform content;


        void Awake()
        {
            instance = this;
            betDetail = transform.FindChild("BetDetail").gameObject;
            bankerOrNot = transform.FindChild("IsBanker").GetComponent<Image>();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            myNameText.text = HNSingleton<GameConfig>.Instance.myName;
            myMoneyText.text = HNSingleton<GameConfig>.Instance.iMoney.ToString();
            SetMyBetDaily();
        }

        /// <summary>
        /// 每局下注数
        /// </summary>
        public void SetMyBetDaily()
        {
            mybetKindText.text = BetPanelControl.instance.MyTotalBetKinds().ToString();//下注种类
            mybetNumText.text = BetPanelControl.instance.MyTotalBetNum().ToString();//下注量
            
        }

        /// <summary>
        /// 添加子物体
        /// </summary>
        public void AddChild(int i)
        {
            GameObject go = Object.Instantiate(betDetail);
            go.SetActive(true);
            // A zero-length tween sets the clone's scale to 1 before it is parented under content.
            go.transform.DOScale(new Vector3(1, 1, 1), 0);
            go.transform.SetParent(content);
            // The clone is named by its area index, and i must be a valid index into iBetKind,
            // iMultiplys and iMyBetNums.
            go.name = i.ToString();
            go.transform.FindChild("BetKind").GetComponent<Text>().text = HNSingleton<GameConfig>.Instance.iBetKind[i];
            go.transform.FindChild("BetMultiply").GetComponent<Text>().text = HNSingleton<GameConfig>.Instance.iMultiplys[i].ToString();
            go.transform.FindChild("BetMoney").GetComponent<Text>().text = HNSingleton<GameConfig>.Instance.iMyBetNums[i].ToString();
        }

        /// <summary>
        /// 删除子物体
        /// </summary>
        public void DestroyChild()
        {
            mybetKindText.text = "0";
            mybetNumText.text = "0";
            // Object.Destroy takes effect at the end of the frame, so childCount stays fixed while
            // the loop runs and every child is reached.
            for (int i = 0; i < content.childCount; i++)
            {
                if (null!=content.transform.GetChild(i))
                {
                    Object.Destroy(content.transform.GetChild(i).gameObject);
                }
            }
        }
        /// <summary>
        /// 成为庄家
        /// </summary>
        public void BeBanker()
        {
            // Swaps the badge to the cached banker sprite; LeaveBanker sets the other sprite.
            bankerOrNot.sprite = HNSingleton<ResourceCacheManager>.Instance.GetSprite("banker");
            bankerOrNot.transform.FindChild("Text").GetComponent<Text>().text = "庄";
        }

        /// <summary>
        /// 离开庄家
        /// </summary>
        public void LeaveBanker()
        {
            bankerOrNot.sprite = HNSingleton<ResourceCacheManager>.Instance.GetSprite("bankernot");
            bankerOrNot.transform.FindChild("Text").GetComponent<Text>().text = "闲";
        }

        /// <summary>
        /// 设置离开庄家是否可触摸
        /// </summary>
        public void SetLeaveNtBtn(bool canTouch)
        {
            leaveNtBtn.interactable = canTouch;
        }

        /// <summary>
        /// 是否申请按钮 下庄
        /// </summary>
        public void LeaveNT()
        {
            // Shows the apply button in place of the leave button and resets the badge. ApplyNT
            // swaps the buttons back but leaves the badge alone, which BeBanker sets.
            leaveNtBtn.gameObject.SetActive(false);
            getBankerBtn.gameObject.SetActive(true);
            LeaveBanker();
        }


        /// <summary>
        /// 上庄
        /// </summary>
        public void ApplyNT()
        {
            leaveNtBtn.gameObject.SetActive(true);
            getBankerBtn.gameObject.SetActive(false);
        }


        /// <summary>
        /// 刷新本方玩家 本局玩法
        /// </summary>
        public void RefreshMyBet()
        {
            // Clears the list and counts first, then adds one row per area with a positive own
            // bet: for own bets {0, 200, 50}, rows 1 and 2 are added.
            DestroyChild();
            SetMyBetDaily();
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iMyBetNums.Length;i++ )
            {
                if (HNSingleton<GameConfig>.Instance.iMyBetNums[i] > 0)
                {
                    AddChild(i);
                }
            }
        }

        void Update()
        {
        }

    }
}
