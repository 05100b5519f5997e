/*
 * Shows the current game multiple in the bottom menu as up to three digit sprites, and offers a
 * button that calls SetAutoPlayer. Every registered event ends in ShowGameMutiple, which reads the
 * shared multiple gather and m_byNtPeople from the HNGame singleton and recomputes the number from
 * scratch. Some events change that shared state first. The back-card event sets the back-card
 * multiple, each award-point event increments the bomb count, and both game-end events replace the
 * whole gather with the one in the GameEndStruct.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace LanbeLia
{
    /// <summary>
    /// 底部菜单的View
    /// </summary>
    public class HNDownMenuView : HNView
    {
        //右下角倍数的Text
        Text textBeiShu;
        //右下角倍数的图片
        Transform tfbeishuImg;
        /// <summary>
        /// Digit images filled by ShowBeiShuNumber: imgBai shows beishuN / 100, imgShi the next
        /// digit and imgGe the last.
        /// </summary>
        Image imgBai;
        Image imgShi;
        Image imgGe;
        //尚一轮的Button
        Button btnShangYiLun;
        //托管的Button
        Button btnTuoGuan;
        //冻桌的Button
        Button btnDongZhuo;

        public override string Name
        {
            get { return "V_DownMenuView"; }
        }

        /// <summary>
        /// 注册关注的事件
        /// </summary>
        public override void RegisterEvents()
        {
            // Every event in this list leads to a fresh ShowGameMutiple call, so a new event that
            // should refresh the multiple needs adding here and in Execute.
            AttationEvents.Add("R_GameBegin_DownMenuView");
            AttationEvents.Add("R_RobNtResult_DownMenuView");
            AttationEvents.Add("R_BackCard_DownMenuView");
            AttationEvents.Add("R_ShowCardResult_DownMenuView");
            AttationEvents.Add("R_AwardPointStruct_DownMenuView");
            AttationEvents.Add("R_GameStateFour_DownMenuView");
            AttationEvents.Add("R_GameStateThree_DownMenuView");
            AttationEvents.Add("R_CallZhuang_DownMenuView");
            AttationEvents.Add("R_CallDouble_DownMenuView");
            AttationEvents.Add("R_ClearData_DownMenuView");
            AttationEvents.Add("R_AddDouble_DownMenuView");
            AttationEvents.Add("R_GameContinueEndStruct_DownMenuView");
            AttationEvents.Add("R_GameNoContinueEndStruct_DownMenuView");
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
                case "R_GameBegin_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_RobNtResult_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_BackCard_DownMenuView":
                    BackCardExStruct backCard = (BackCardExStruct)data;
                    // Written to the shared gather before the redraw; this is the only event here
                    // that sets sBackCardMutiple.
                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sBackCardMutiple
                        = backCard.gameTask.byBackCardMutiple;
                    ShowGameMutiple(true);
                    break;
                case "R_AddDouble_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_ShowCardResult_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_AwardPointStruct_DownMenuView":
                    // Incremented once per event, so a duplicated event counts twice.
                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sBombCount++;
                    ShowGameMutiple(true);
                    break;
                case "R_GameContinueEndStruct_DownMenuView":
                    GameEndStruct gceStruct = (GameEndStruct)data;
                    // The whole gather is replaced, overwriting the back-card value, bomb count
                    // and per-seat doubling stored locally during the round.
                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather = gceStruct.gameMutiple;
                    ShowGameMutiple(true);
                    break;
                case "R_GameNoContinueEndStruct_DownMenuView":
                    GameEndStruct gnceStruct = (GameEndStruct)data;
                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather = gnceStruct.gameMutiple;
                    ShowGameMutiple(true);
                    break;
                case "R_GameStateFour_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_GameStateThree_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_CallZhuang_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_CallDouble_DownMenuView":
                    ShowGameMutiple(true);
                    break;
                case "R_ClearData_DownMenuView":
                    ShowGameMutiple(true);
                    break;

                default:
                    break;
            }
        }

        //寻找相应的Components
        private void Awake()
        {
            Transform ts = null;

            // Each lookup logs an error when the child or component is missing; all paths are
            // relative to this view.
            ts = transform.Find("BeiShu/Text");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            textBeiShu = ts.GetComponent<Text>();
            if (textBeiShu == null)
            {
                Debug.LogError("No Such Component");
            }


            tfbeishuImg = transform.Find("BeiShu/beishuImg");
            if (tfbeishuImg == null)
            {
                Debug.LogError("No Such Object");
            }

            ts = transform.Find("BeiShu/Text/BaiImg");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgBai = ts.GetComponent<Image>();
            if (imgBai == null)
            {
                Debug.LogError("No Such Component");
            }

            ts = transform.Find("BeiShu/Text/ShiImg");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgShi = ts.GetComponent<Image>();
            if (imgShi == null)
            {
                Debug.LogError("No Such Component");
            }

            ts = transform.Find("BeiShu/Text/GeImg");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            imgGe = ts.GetComponent<Image>();
            if (imgGe == null)
            {
                Debug.LogError("No Such Component");
            }

            ts = transform.Find("BtnSYL");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            btnShangYiLun = ts.GetComponent<Button>();
            if (btnShangYiLun == null)
            {
                Debug.LogError("No Such Component");
            }
            // Listeners are added in Awake, so each is registered once for the life of the object.
            btnShangYiLun.onClick.AddListener(() =>
            {
                OnShangYiLunClick();
            });

            ts = transform.Find("BtnTG/Click");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            btnTuoGuan = ts.GetComponent<Button>();
            if (btnTuoGuan == null)
            {
                Debug.LogError("No Such Component");
            }
            btnTuoGuan.onClick.AddListener(() =>
            {
                OnTuoGuanClick();
            });

            ts = transform.Find("BtnDZ/Click");
            if (ts == null)
            {
                Debug.LogError("No Such Object");
            }
            btnDongZhuo = ts.GetComponent<Button>();
            if (btnDongZhuo == null)
            {
                Debug.LogError("No Such Component");
            }
            btnDongZhuo.onClick.AddListener(() =>
            {
                OnDongZhuoClick();
            });
        }
        #region 倍数相关
        /// <summary>
        /// 显示倍数
        /// </summary>
        private void ShowGameMutiple(bool bShow)
        {
            int mutiple;
            int publicMutiple;
            // Factor 2 when the local seat's entry in sAddGameMutiple is above zero, otherwise 1;
            // used when the local seat is not m_byNtPeople or when m_byNtPeople is 255.
            int isZhuJiaBaoTongPai =
                HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[HNGameLogicTable.Instance.myInfo.LogicSeat] > 0 ? 2 : 1;
            // With m_byNtPeople at 255 the public factor is fixed at 1 and only the local seat's
            // own doubling applies.
            if (HNSingletonMono<HNGame>.GetInstance.m_byNtPeople == 255)
            {
                publicMutiple = 1;
                mutiple = HNSingletonMono<HNGame>.GetInstance.GetPublicMutiple()
                * publicMutiple * isZhuJiaBaoTongPai;
            }
            else
            {
                // Because ?: binds looser than * and >, this is 2 when sBaseMutiple times the
                // m_byNtPeople seat's added value is above zero and 1 otherwise, so publicMutiple
                // is only ever 1 or 2.
                publicMutiple = HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sBaseMutiple
                    * HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[HNSingletonMono<HNGame>.GetInstance.m_byNtPeople] > 0 ? 2 : 1;
                // The m_byNtPeople seat itself takes the larger factor of the other two seats,
                // found with +1 and +2 modulo 3; for seat 0 with seat 1 doubled and seat 2 not,
                // series is max(2, 1) = 2.
                if (HNGameLogicTable.Instance.myInfo.LogicSeat == HNSingletonMono<HNGame>.GetInstance.m_byNtPeople)
                {
                    int series = System.Math.Max(
                                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[
                                    (HNSingletonMono<HNGame>.GetInstance.m_byNtPeople + 1) % 3] > 0 ? 2 : 1,
                                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[
                                    (HNSingletonMono<HNGame>.GetInstance.m_byNtPeople + 2) % 3] > 0 ? 2 : 1);
                    mutiple = HNSingletonMono<HNGame>.GetInstance.GetPublicMutiple()
                * publicMutiple * series;
                }
                else
                {
                    // Worked example: GetPublicMutiple returning 6, publicMutiple 2 and the local
                    // seat doubled gives 6 * 2 * 2 = 24.
                    mutiple = HNSingletonMono<HNGame>.GetInstance.GetPublicMutiple()
                * publicMutiple * isZhuJiaBaoTongPai;
                }
            }
            // Every caller in Execute passes true, so both the text and the image are shown on
            // each redraw.
            textBeiShu.gameObject.SetActive(bShow);
            tfbeishuImg.gameObject.SetActive(bShow);
            ShowBeiShuNumber(mutiple);
        }
        #endregion
        #region 按钮相应事件
        /// <summary>
        /// 尚一轮的点击事件
        /// </summary>
        private void OnShangYiLunClick()
        {
        }

        /// <summary>
        /// 托管的点击事件
        /// </summary>
        private void OnTuoGuanClick()
        {
            // Only ever sends bAuto = 1 for the local logic seat; nothing in this view sends a
            // request to turn it off.
            AutoStruct auto = new AutoStruct();
            auto.bAuto = 1;
            auto.bDeskStation =
                (byte)HNGameLogicTable.Instance.myInfo.LogicSeat;
            HNGameLogicTable.Instance.SetAutoPlayer(auto);
        }

        /// <summary>
        /// 冻桌的点击事件
        /// </summary>
        private void OnDongZhuoClick()
        {
        }

        #endregion

        private void ShowBeiShuNumber(int beishuN)
        {
            // For 24: bai 0, shi 2, ge 4, so the hundreds image is hidden and the tens and ones
            // images show beishu_2 and beishu_4.
            int bai = beishuN / 100;
            int shi = (beishuN % 100) / 10;
            int ge = (beishuN % 100) % 10;
            imgBai.gameObject.SetActive(bai != 0);
            // The tens image stays visible when the hundreds digit is non-zero, so 105 shows three
            // digits instead of dropping the middle zero.
            imgShi.gameObject.SetActive(shi != 0 || bai != 0);
            // The ones image is always shown, so a multiple of 0 still draws beishu_0.
            imgGe.gameObject.SetActive(true);
            if (bai > 0)
                imgBai.sprite = ResourceCacheManager.Instance.GetSprite("beishu_" + bai);
            if (shi > 0)
                imgShi.sprite = ResourceCacheManager.Instance.GetSprite("beishu_" + shi);
            else if (bai > 0)
                imgShi.sprite = ResourceCacheManager.Instance.GetSprite("beishu_" + shi);
            imgGe.sprite = ResourceCacheManager.Instance.GetSprite("beishu_" + ge);
        }
    }
}
