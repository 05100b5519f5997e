/*
 * Runs the doubling step for the three seats, reacting to relayed events in Execute. An
 * R_AddDouble event with a non-positive value starts all three countdowns and shows the double and
 * no-double buttons. A button click, or the local seat's countdown running out, sends the local
 * choice through HNGameLogicTable.ToAddDouble. Each R_AddDoubleResult writes the seat's value into
 * the shared HNGame multiple gather, replaces that seat's countdown with a result image, plays a
 * voice clip and asks the bottom menu to recompute the multiple. The finish event hides the view,
 * and the result-panel event hides the result images.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace LanbeLia
{
    /// <summary>
    /// 加倍View
    /// </summary>
    public class HNDoubleTurnView : HNView
    {
        //【自己】的计时
        private HNDoubleCountDown comSelfCountDown;
        //【左手】的计时
        private HNDoubleCountDown comLeftCountDown;
        //【右手】的计时
        private HNDoubleCountDown comRightCountDown;
        //【自己】是否加倍的Image（不加倍，加一倍，加两倍）
        private Image imgSelfIsAddDouble;
        //【左手】的
        private Image imgLeftIsAddDouble;
        //【右手】的
        private Image imgRightIsAddDouble;

        //加倍的按钮
        private Button btnAddDouble;
        //不加倍的按钮
        private Button btnNoAddDouble;

        public override string Name
        {
            get { return "V_DoubleTurnView"; }
        }

        /// <summary>
        /// 注册关注的事件
        /// </summary>
        public override void RegisterEvents()
        {
            // The view's own name is registered, so V_DoubleTurnView shows the view;
            // E_DoubleCountDownTimeOver is the event each HNDoubleCountDown raises when it hides.
            AttationEvents.Add("V_DoubleTurnView");
            AttationEvents.Add("R_AddDouble_DoubleTurnView");
            AttationEvents.Add("R_AddDoubleResult_DoubleTurnView");
            AttationEvents.Add("R_AddDoubleFinish_DoubleTurnView");
            AttationEvents.Add("E_DoubleCountDownTimeOver");
            AttationEvents.Add("R_ResultPlaneHide_DoubleTurnView");
        }

        /// <summary>
        /// 事件回调
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="data"></param>
        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "V_DoubleTurnView":
                    Show();
                    break;
                case "R_AddDouble_DoubleTurnView":
                    AddDoubleStruct addDoubleStruct = (AddDoubleStruct)data;
                    // Only a value of zero or less starts the countdowns; the station in the event
                    // decides which seat the self countdown reports when it times out.
                    if (addDoubleStruct.iValue <= 0)
                    {
                        StartAddDouble(addDoubleStruct.bDeskStation);
                    }

                    break;
                case "R_AddDoubleResult_DoubleTurnView":
                    AddDoubleStruct result = (AddDoubleStruct)data;
                    // Stored per logic seat; HNDownMenuView.ShowGameMutiple treats any value above
                    // zero as that seat having doubled.
                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[result.bDeskStation]
                        = (byte)result.iValue;
                    // The byte value is also the index into jiaBeiSprites, so it must lie within
                    // that array.
                    AddDoubleResult(result.bDeskStation, (byte)result.iValue);

                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[result.bDeskStation]
                    = (byte)result.iValue;
                    // The clip name is the seat's audio prefix plus "jiabei" when the value is
                    // positive and "bujiabei" otherwise.
                    if (result.iValue > 0)
                    {
                        AudioClip teamwork = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(result.bDeskStation) + "jiabei");
                        HNAudioManager.Instance.Play(teamwork, false);
                    }
                    else
                    {
                        AudioClip teamwork = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(result.bDeskStation) + "bujiabei");
                        HNAudioManager.Instance.Play(teamwork, false);
                    }
                    // Sent after the gather is updated, so the bottom menu's recomputation sees
                    // the new value.
                    HNSingletonMono<HNGame>.GetInstance.SendRelation("R_CallDouble_DownMenuView", null);
                    break;
                case "R_AddDoubleFinish_DoubleTurnView":
                    AddDoubleStruct finish = (AddDoubleStruct)data;
                    //玩家加倍完成事件的反馈
                    Hide();
                    break;
                case "E_DoubleCountDownTimeOver":
                    // Only the timeout of a countdown started with the local logic seat submits a
                    // choice; the left and right countdowns carry -1.
                    if ((int)data == HNGameLogicTable.Instance.myInfo.LogicSeat)
                    {
                        // Called with its default of 0, the same value the no-double button sends,
                        // so running out of time submits that choice.
                        OnAddDoubleClick();
                    }
                    break;
                case "R_ResultPlaneHide_DoubleTurnView":
                    HideIsAddDoubleImgs();
                    break;
                default:
                    break;
            }
        }

        //寻找相应的Components
        private void Awake()
        {
            // Paths are relative to this view; each countdown child must carry an
            // HNDoubleCountDown component.
            Transform ts = null;
            ts = transform.Find("UserSelfDouble/CountDown");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            comSelfCountDown = ts.GetComponent<HNDoubleCountDown>();


            ts = transform.Find("UserRightDouble/CountDown");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            comRightCountDown = ts.GetComponent<HNDoubleCountDown>();


            ts = transform.Find("UserLeftDouble/CountDown");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            comLeftCountDown = ts.GetComponent<HNDoubleCountDown>();


            ts = transform.Find("UserSelfDouble/IsDouble/IsDoubleImg");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgSelfIsAddDouble = ts.GetComponent<Image>();

            ts = transform.Find("UserRightDouble/IsDouble/IsDoubleImg");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgRightIsAddDouble = ts.GetComponent<Image>();

            ts = transform.Find("UserLeftDouble/IsDouble/IsDoubleImg");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgLeftIsAddDouble = ts.GetComponent<Image>();

            ts = transform.Find("UserSelfDouble/DoubleBtn/DoubleBtn");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            btnAddDouble = ts.GetComponent<Button>();
            // The double button submits 1 and the no-double button below submits 0; these are the
            // only values the local seat can choose here.
            btnAddDouble.onClick.AddListener(() =>
            {
                OnAddDoubleClick(1);
            });

            ts = transform.Find("UserSelfDouble/NoDoubleBtn/NoDoubleBtn");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            btnNoAddDouble = ts.GetComponent<Button>();
            btnNoAddDouble.onClick.AddListener(() =>
            {
                OnAddDoubleClick(0);
            });
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        #region 分界线
        /// <summary>
        /// 点击了加倍或不加倍的按钮
        /// </summary>
        /// <param name="byAddDouble"></param>
        private void OnAddDoubleClick(byte byAddDouble = 0)
        {
            AddDoubleStruct d = new AddDoubleStruct();
            d.bDeskStation = (byte)HNGameLogicTable.Instance.myInfo.LogicSeat;
            d.iValue = byAddDouble;
            HNGameLogicTable.Instance.ToAddDouble(d);
        }
        #endregion

        #region 显示加倍状态
        /// <summary>
        /// 开始加倍
        /// </summary>
        /// <param name="seatIndex"></param>
        private void StartAddDouble(int seatIndex)
        {
            // All three countdowns share m_byAddDoubleTime seconds; left and right get -1 as their
            // seat, so their timeout events carry -1 instead of a seat.
            comLeftCountDown.StartCountDown(HNGame.GetInstance.m_byAddDoubleTime, -1);
            comSelfCountDown.StartCountDown(HNGame.GetInstance.m_byAddDoubleTime, seatIndex);
            comRightCountDown.StartCountDown(HNGame.GetInstance.m_byAddDoubleTime, -1);
            // The buttons are toggled through their parent objects, which AddDoubleResult hides
            // again once the local seat's result arrives.
            btnAddDouble.transform.parent.gameObject.SetActive(true);
            btnNoAddDouble.transform.parent.gameObject.SetActive(true);
        }

        private void HideIsAddDoubleImgs()
        {
            imgLeftIsAddDouble.gameObject.SetActive(false);
            imgRightIsAddDouble.gameObject.SetActive(false);
            imgSelfIsAddDouble.gameObject.SetActive(false);
        }

        /// <summary>
        /// 完成加倍
        /// </summary>
        /// <param name="seatIndex"></param>
        /// <param name="byValue">0为不加倍，1为加一倍，2为加两倍</param>
        private void AddDoubleResult(int seatIndex, byte byValue)
        {
            // GetViewSeat maps the logic seat to a screen position; the cases use 0 for left, 1
            // for right and 2 for the local seat, and any other value changes nothing.
            int vision = HNGame.GetInstance.GetViewSeat(seatIndex);
            switch (vision)
            {
                case 0:
                    // StopCountDown hides through HNDoubleCountDown.Hide, so it also raises the
                    // timeout event, carrying -1.
                    comLeftCountDown.StopCountDown();
                    imgLeftIsAddDouble.sprite =
                        HNStaticView.GetInstance.jiaBeiSprites[byValue];
                    imgLeftIsAddDouble.gameObject.SetActive(true);
                    break;
                case 1:
                    comRightCountDown.StopCountDown();
                    imgRightIsAddDouble.sprite =
                        HNStaticView.GetInstance.jiaBeiSprites[byValue];
                    imgRightIsAddDouble.gameObject.SetActive(true);
                    break;
                case 2:
                    // The local countdown is deactivated directly instead of through
                    // StopCountDown, so no timeout event is raised and no automatic choice follows
                    // the one already made.
                    comSelfCountDown.gameObject.SetActive(false);
                    imgSelfIsAddDouble.sprite = HNStaticView.GetInstance.jiaBeiSprites[byValue];
                    imgSelfIsAddDouble.gameObject.SetActive(true);
                    btnAddDouble.transform.parent.gameObject.SetActive(false);
                    btnNoAddDouble.transform.parent.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
