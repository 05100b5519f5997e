/*
 * Shows auto-play markers for each seat, a cancel-auto button for the local player, and a warning
 * lamp for any player left with one or two cards. Execute turns each registered event into a call
 * to ShowUserAutoFlag, a lamp update, or a full reset through InitStateUI. ShowUserAutoFlag writes
 * the flag into HNGame's shared m_bAutoFlag array first, then redraws all three seats from that
 * array, so state snapshots and single live updates take the same path. Logical desk stations are
 * mapped to view seats with GetViewSeat: view seat 0 is left, 1 is right and 2 is the local
 * player.
 */
using UnityEngine;
using UnityEngine.UI;
using Table;
namespace LanbeLia
{
    public class HNAutoView : HNView
    {

        /// <summary>
        /// Auto-play markers, one per view seat. Awake finds them under the tuGuan child and
        /// ShowUserAutoFlag turns them on or off.
        /// </summary>
        private Transform tfAutoSelf;
        private Transform tfAutoLeft;
        private Transform tfAutoRight;
        //按钮
        private Button btnCancleAuto;

        /// <summary>
        /// Low-hand warning lamps, one per view seat, found under the baoDeng child. Only the
        /// out-card handler turns one on, and InitStateUI turns all of them off.
        /// </summary>
        private Transform tfBaoDengSelf;
        private Transform tfBaoDengLeft;
        private Transform tfBaoDengRight;

        public override string Name
        {
            get
            {
                return "V_AutoView";
            }
        }

        /// <summary>
        /// Each name added here needs a matching case in Execute. A name without one falls to the
        /// default branch and is ignored.
        /// </summary>
        public override void RegisterEvents()
        {
            AttationEvents.Add("R_Auto_AutoView");
            AttationEvents.Add("R_GameStateFour_AutoView");
            AttationEvents.Add("R_GameStateThree_AutoView");
            AttationEvents.Add("R_OutCardResult_StateView");
            AttationEvents.Add("R_GameContinueEndStruct_StateUIView");
            AttationEvents.Add("R_GameNoContinueEndStruct_StateUIView");
        }

        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_Auto_AutoView":
                    // The payload must be a boxed AutoStruct; any other type makes this cast throw
                    // InvalidCastException.
                    AutoStruct ack = (AutoStruct)data;
                    ShowUserAutoFlag(ack);
                    break;
                case "R_GameStateFour_AutoView":
                    // A play-state snapshot carries one auto flag per logical seat. Each flag is
                    // wrapped in a fresh AutoStruct whose desk station is its array index, so the
                    // snapshot updates the shared flags just as live messages do. For example,
                    // bAuto {0,1,0} marks only desk station 1 as auto-playing, though every seat
                    // is redrawn on each call.
                    GameStation_4 gsf = (GameStation_4)data;
                    AutoStruct autoFour ;
                    for (int i = 0; i < gsf.bAuto.Length; i++)
                    {
                        autoFour = new AutoStruct();
                        autoFour.bAuto = gsf.bAuto[i];
                        autoFour.bDeskStation = (byte)i;
                        ShowUserAutoFlag(autoFour);
                    }
                    break;
                case "R_GameStateThree_AutoView":
                    // Same per-seat unpacking as the play-state case, applied to this snapshot's
                    // bAuto array.
                    GameStation_3 gst = (GameStation_3)data;
                    AutoStruct autoThree;
                    for (int i = 0; i < gst.bAuto.Length; i++)
                    {
                        autoThree = new AutoStruct();
                        autoThree.bAuto = gst.bAuto[i];
                        autoThree.bDeskStation = (byte)i;
                        ShowUserAutoFlag(autoThree);
                    }
                    break;

                case "R_OutCardResult_StateView":

                    OutCardMsg ocm = (OutCardMsg)data;

                    // A play with no cards leaves the lamps as they are, so a pass never turns a
                    // warning on or off.
                    if (ocm.iCardCount > 0)
                    {
                        int viewStation = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(ocm.bDeskStation);

                        // The hand count (by logical seat) is read before the hand view removes the
                        // cards just played, so they are taken off here.
                        int handCardCount = HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[ocm.bDeskStation] - ocm.iCardCount;
                        // Only the seat that played is updated; lamps for other seats keep their
                        // last state. The lamp shows when 1 or 2 cards remain: holding 4 and
                        // playing 2 leaves 2 and lights it, while playing all 4 leaves 0 and
                        // clears it.
                        switch (viewStation)
                        {
                            case 0:
                                if (handCardCount < 3 && handCardCount > 0)
                                {
                                    this.tfBaoDengLeft.gameObject.SetActive(true);
                                }
                                else
                                {
                                    this.tfBaoDengLeft.gameObject.SetActive(false);
                                }
                                break;
                            case 1:
                                if (handCardCount < 3 && handCardCount > 0)
                                {
                                    this.tfBaoDengRight.gameObject.SetActive(true);
                                }
                                else
                                {
                                    this.tfBaoDengRight.gameObject.SetActive(false);
                                }
                                break;
                            case 2:
                                if (handCardCount < 3 && handCardCount > 0)
                                {
                                    this.tfBaoDengSelf.gameObject.SetActive(true);
                                }
                                else
                                {
                                    this.tfBaoDengSelf.gameObject.SetActive(false);
                                }
                                break;
                            default:
                                break;
                        }

                    }

                    break;
                    
                // Both end-of-game events share one reset that hides every marker, every lamp and
                // the cancel button.
                case "R_GameContinueEndStruct_StateUIView":
                    InitStateUI();
                    break;
                case "R_GameNoContinueEndStruct_StateUIView":
                    InitStateUI();
                    break;
                default:
                    break;
            }
        }

      
        /// <summary>
        /// Child paths are resolved relative to this view's transform once, and the results are
        /// cached in the fields above. A missing child is reported with LogError.
        /// </summary>
        void Awake()
        {

            //左边玩家托管标志
            tfAutoLeft = transform.Find("tuGuan/tuoguanLeft");
            if (tfAutoLeft == null)
            {
                Debug.LogError("No Such Object");
            }

            //右边玩家托管标志
            tfAutoRight = transform.Find("tuGuan/tuoguanRight");
            if (tfAutoRight == null)
            {
                Debug.LogError("No Such Object");
            }

            //自己托管标志
            tfAutoSelf = transform.Find("tuGuan/tuoguanSelf");
            if (tfAutoSelf == null)
            {
                Debug.LogError("No Such Object");
            }

            //轮流报牌动画
            //宝灯左边
            tfBaoDengLeft = transform.Find("baoDeng/baopaishanguangLeft");
            if (tfBaoDengLeft == null)
            {
                Debug.LogError("No Such Object");
            }
            //宝灯右边
            tfBaoDengRight = transform.Find("baoDeng/baopaishanguangRight");
            if (tfBaoDengRight == null)
            {
                Debug.LogError("No Such Object");
            }
            //宝灯自己
            tfBaoDengSelf = transform.Find("baoDeng/baopaishanguangSelf");
            if (tfBaoDengSelf == null)
            {
                Debug.LogError("No Such Object");
            }

            //按钮初始化
            Transform tfCancleAuto = transform.Find("CancleAutoBtn");
            if (tfCancleAuto == null)
            {
                Debug.LogError("No Such Object");
            }
            btnCancleAuto = tfCancleAuto.GetComponent<Button>();
            // Clicks are forwarded to CancleAutoClicked.
            btnCancleAuto.onClick.AddListener(() =>
            {
                CancleAutoClicked();
            });
           
        }


        /// <summary>
        /// 显示玩家的自动图片
        /// </summary>
        /// <param name="data">玩家的数据结构</param>
        private void ShowUserAutoFlag(AutoStruct data)
        {
            // The incoming flag is stored before the redraw loop reads it, so the loop sees the
            // new value. The desk station indexes the shared array directly and must be within its
            // bounds.
            HNSingletonMono<HNGame>.GetInstance.m_bAutoFlag[data.bDeskStation] = data.bAuto;
            //记录自已是否已经托管
            if (data.bDeskStation == HNGameLogicTable.Instance.myInfo.LogicSeat)
            {
                // Only the local player's own entry updates m_bAutoCard. Any non-zero bAuto counts
                // as true.
                HNSingletonMono<HNGame>.GetInstance.m_bAutoCard = (data.bAuto == 0) ? false : true;
            }

            // Every seat is redrawn from the shared array, not just the seat in data, so the
            // markers always match m_bAutoFlag. The loop is fixed at three desk stations.
            for (int i = 0; i < 3; i++)
            {
                int viewStation = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(i);

                
				bool flag;
                switch (viewStation)
                {
                    case 0:
                            flag = HNSingletonMono<HNGame>.GetInstance.m_bAutoFlag[i] != 0;
						tfAutoLeft.gameObject.SetActive (flag);
                        break;
                    case 1:
							flag = HNSingletonMono<HNGame>.GetInstance.m_bAutoFlag[i] != 0;
						tfAutoRight.gameObject.SetActive (flag);
                        break;
                    case 2:
						flag = (HNSingletonMono<HNGame>.GetInstance.m_bAutoFlag[i] != 0);
                            tfAutoSelf.gameObject.SetActive(flag);

						// The cancel button follows the local player's marker and appears only
						// while the local seat's flag is non-zero.
						btnCancleAuto.gameObject.SetActive(flag);
                        break;
                    default:
                        break;
                }
                
            }
        }
        /// <summary>
        /// 取消托管点击函数
        /// </summary>
        public void CancleAutoClicked()
        {
            // Sends a request with bAuto 0 for the local logical seat and hides only the button.
            // The self marker, m_bAutoFlag and m_bAutoCard are not touched here; they change only
            // when a new auto state reaches ShowUserAutoFlag.
            AutoStruct aus = new AutoStruct();
            aus.bAuto = 0;
            aus.bDeskStation = (byte)HNGameLogicTable.Instance.myInfo.LogicSeat;
            HNGameLogicTable.Instance.SetAutoPlayer(aus);
            btnCancleAuto.gameObject.SetActive(false);
        }

        //初始化状态
        public void InitStateUI()
        {
            // Only display objects are hidden. The shared flags in HNGame are not reset, so the
            // next ShowUserAutoFlag call redraws the markers from whatever values those flags
            // still hold.
            tfBaoDengSelf.gameObject.SetActive(false);
            tfBaoDengRight.gameObject.SetActive(false);
            tfBaoDengLeft.gameObject.SetActive(false);
            tfAutoLeft.gameObject.SetActive(false);
            tfAutoRight.gameObject.SetActive(false);
            tfAutoSelf.gameObject.SetActive(false);

            btnCancleAuto.gameObject.SetActive(false);
        }

    }
}
