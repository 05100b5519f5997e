/*
 * Draws the cards of a three-seat card game: the local player's hand as selectable large cards,
 * each seat's last played cards as small images, and the hands of the other seats when they are
 * shown face-up. RegisterEvents lists the event names it accepts, and Execute sends each one to
 * code that reads the hand and desk arrays held on the HNGame singleton, sometimes updates them
 * first, and then rebuilds the matching visuals. Every card is a clone of a template Transform
 * found in Awake, placed under the same parent as that template. Clearing destroys or deactivates
 * every sibling except the template. cardList tracks the large card views of the local hand and is
 * emptied whenever those views are cleared, so Awake must run before any event arrives.
 */
using UnityEngine;
using System.Collections;
using Tools;
using UnityEngine.UI;
using System.Collections.Generic;

namespace LanbeLia
{
    public class HNPaiShowView : HNView
    {
        /// <summary>
        /// Template for the local hand's large cards; its parent holds all clones, so the clear and
        /// hide methods skip only this one child.
        /// </summary>
        private Transform tfSelfBigCardDemo;
        /// <summary>
        /// Small-card templates, one per view seat (left, right, self); InitSmallPai and
        /// DeleteSmallPai pick one from GetViewSeat's result 0, 1 or 2.
        /// </summary>
        private Transform tfSelfSmallCardDemo;
        private Transform tfLeftSmallCardDemo;
        private Transform tfRightSmallCardDemo;
        /// <summary>
        /// Face-up hand templates exist only for the left and right view seats; view seat 2 has no
        /// template, so InitMingPai draws nothing for it.
        /// </summary>
        private Transform tfLeftMingCardDemo;
        private Transform tfRightMingCardDemo;
        /// <summary>
        /// Effect object that DidFaPai turns off and back on after the last dealt card.
        /// </summary>
        private Transform tfShaoGuang;
        private static Dictionary<string, int> lb;
        /// <summary>
        /// Card views for the local hand, in the order InitPai created them; button hints and back
        /// cards select entries from this list by card ID.
        /// </summary>
        private List<HNCardView> cardList = new List<HNCardView>();

        public override string Name
        {
            get
            {
                return "V_PaiShowView";
            }
        }

        /// <summary>
        /// Subscribes to every event that Execute handles; a name added here without a matching
        /// case falls to the default branch and does nothing.
        /// </summary>
        public override void RegisterEvents()
        {
            AttationEvents.Add("R_GameBegin_PaiShowView");
            AttationEvents.Add("R_SendAllCard_PaiShowView");
            AttationEvents.Add("R_SendAllCardFinish_PaiShowView");
            AttationEvents.Add("R_BackCard_PaiShowView");
            AttationEvents.Add("R_PlayingTurnCueBtn_PaiShowView");
            AttationEvents.Add("R_OutCardMsgResult_PaiShowView");
            AttationEvents.Add("R_OutCardMsg_PaiShowView");
            AttationEvents.Add("R_NewTurnView_PlayingTurnView");
            AttationEvents.Add("R_ResultPlaneHide_PaiShowView");
            AttationEvents.Add("R_GameStateFour_PaiShowView");
            AttationEvents.Add("R_GameStateThree_PaiShowView");
            AttationEvents.Add("R_ShowCardResult_PaiShowView");
        }

        /// <summary>
        /// The type of data depends on the event: SendCardFinishStruct, a byte seat, a byte[] hint,
        /// OutCardMsg, ShowCardStruct or GameStation_4; the other events ignore it.
        /// </summary>
        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_SendAllCard_PaiShowView":
                    {
                        AudioClip soundSendCard = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio("Sound/Special/sendcard");
                        HNBehaviourSingleton<HNAudioManager>.Instance.Play(soundSendCard, false, 0f);

                        // Started by name, so only the single count argument can be passed; the
                        // coroutine then adds one large card per step instead of the whole hand at
                        // once.
                        StartCoroutine("DidFaPai", HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat]);

                        // For each of the three seats, shows the dealt hand face-up only when that
                        // seat's sAddGameMutiple entry is nonzero or the local user is a super
                        // user.
                        for (int i = 0; i < 3; i++)
                        {
                            if (HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[i] != 0 || HNSingletonMono<HNGame>.GetInstance.isSuperUser)
                            {
                                for (int j = 0; j < HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[i]; j++)
                                {
                                    InitMingPai(i, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[i][j]);
                                }
                            }
                        }
                        break;
                    }
                case "R_SendAllCardFinish_PaiShowView":
                    {
                        // Only super users act on this message: every present seat's hand is
                        // replaced by the server's copy and redrawn face-up.
                        SendCardFinishStruct m = (SendCardFinishStruct)data;
                        
                        //超级用户， 更新所有玩家牌
                        if (HNSingletonMono<HNGame>.GetInstance.isSuperUser)
                        {
                            List<bool> existPlayers = HNGameLogicTable.Instance.GetExistPlayer();
                            // Read offset into byUserCard; it moves 45 places only after a present
                            // seat, so with seats 0 and 2 present, seat 0 reads from index 0 and
                            // seat 2 from index 45.
                            int nStart = 0;
                            for (int i = 0; i < existPlayers.Count; i++)
                            {
                                if (existPlayers[i])
                                {
                                    DeleteMingPai(i);
                                    HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[i] = m.byUserCardCount[i];
                                    // ConstrainedCopy leaves the target unchanged and throws if
                                    // the source or target range is too short for
                                    // byUserCardCount[i] bytes.
                                    System.Array.ConstrainedCopy(m.byUserCard, nStart, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[i], 0, m.byUserCardCount[i]);
                                    // The array is sorted before drawing, so the face-up cards
                                    // appear in SortCard's order rather than the message's order.
                                    HNSingletonMono<HNGame>.GetInstance.SortCard(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[i], null, m.byUserCardCount[i], false);
                                    for (int j = 0; j < m.byUserCardCount[i]; j++)
                                    {
                                        InitMingPai(i, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[i][j]);
                                    }
                                    nStart += 45;
                                }
                            }
                        }
                        break;
                    }
                case "R_GameBegin_PaiShowView":
                    // A new game removes the local hand clones and the face-up cards of every
                    // present seat; small played cards are left to the other clear events.
                    DeleteBigPai();
                    List<bool> existPlayers2 = HNGameLogicTable.Instance.GetExistPlayer();
                    for (int i = 0; i < existPlayers2.Count; i++)
                    {
                        if (existPlayers2[i])
                        {
                            DeleteMingPai(i);
                        }
                    }
                    break;
                case "R_BackCard_PaiShowView":
                    {
                        // data is the seat that received the back cards.
                        byte deskStation = (byte)data;
                        if (deskStation == HNGameLogicTable.Instance.myInfo.LogicSeat)
                        {
                            // Rebuilds the whole local hand from the shared arrays, then empties
                            // the up-card list before any back card is added to it.
                            DeleteBigPai();
                            HNSingletonMono<HNGame>.GetInstance.ClearUpCardList();
                            for (int j = 0; j < HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[deskStation]; j++)
                            {
                                InitPai(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat][j]);
                            }

                            // Every back card is compared with every hand view; each view whose ID
                            // matches is marked selected and added to the up-card list, so a
                            // duplicated ID selects every copy.
                            for (int k = 0; k < HNSingletonMono<HNGame>.GetInstance.m_byBackCard.Length; k++)
                            {
                                for (int i = 0; i < cardList.Count; i++)
                                {
                                    {
                                        if (HNSingletonMono<HNGame>.GetInstance.m_byBackCard[k] == cardList[i].M_Card.cardID)
                                        {
                                            cardList[i].IsSelect = true;
                                            cardList[i].AddUpCardList((byte)cardList[i].M_Card.cardID);
                                        }
                                    }
                                }
                            }
                            // Runs only after the hand is rebuilt and the back cards are raised.
                            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_CardView_PlayingTurnView", null);
                        }
                        else
                        {
                            // Another seat's hand is redrawn only if that seat raised its multiple
                            // or the local user is a super user.
                            if (HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[deskStation] != 0 || HNSingletonMono<HNGame>.GetInstance.isSuperUser)
                            {
                                DeleteMingPai(deskStation);
                                // Loops over the full array length rather than the hand count;
                                // InitMingPai skips entries of 0 or less.
                                for (int j = 0; j < HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[deskStation].Length; j++)
                                {
                                    InitMingPai(deskStation, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[deskStation][j]);
                                }
                            }
                        }
                        break;

                    }
                case "R_PlayingTurnCueBtn_PaiShowView":
                    // data is the hinted card list.
                    byte[] cardList1 = (byte[])data;
                    // First clears every current selection and removes those cards from the
                    // up-card list, so the hint replaces any earlier choice instead of adding to
                    // it.
                    for (int i = 0; i < cardList.Count; i++)
                    {
                        if (cardList[i].M_Card.isSelect)
                        {
                            cardList[i].IsSelect = false;
                            cardList[i].M_Card.isSelect = false;
                            cardList[i].DeleteCardList((byte)cardList[i].M_Card.cardID);
                        }
                    }
                    for (int i = 0; i < cardList.Count; i++)
                    {
                        for (int j = 0; j < cardList1.Length; j++)
                        {
                            // Entries of 0 or 255 are skipped, so they never match a hand card.
                            if (cardList1[j] == 0 || cardList1[j] == 255)
                            {
                                continue;
                            }
                            // AddUpCardList runs once for each hint entry that matches, so a view
                            // whose ID appears twice in the hint is added twice.
                            if (cardList[i].M_Card.cardID == cardList1[j])
                            {
                                cardList[i].IsSelect = true;
                                cardList[i].M_Card.isSelect = true;
                                cardList[i].AddUpCardList((byte)cardList[i].M_Card.cardID);
                            }
                        }
                    }
                    break;
                case "R_OutCardMsgResult_PaiShowView":
                    {
                        OutCardMsg outData = (OutCardMsg)data;
                        // The play is handled in a coroutine because UserOutCard waits a frame
                        // before drawing the played cards.
                        StartCoroutine(UserOutCard(outData));
                        break;
                    }
                case "R_OutCardMsg_PaiShowView":
                    {
                        OutCardMsg outData = (OutCardMsg)data;
                        // Clears only the seat that plays next, so its previous played cards
                        // disappear while the other seats' cards stay visible.
                        DeleteSmallPai(outData.iNextDeskStation);
                        break;
                    }
                case "R_NewTurnView_PlayingTurnView":
                    // Clears the played cards of all three seats at the start of a new round.
                    for (int i = 0; i < 3; i++)
                    {
                        DeleteSmallPai(i);
                    }
                    break;
                case "R_ResultPlaneHide_PaiShowView":
                    // Hiding the result panel clears the local hand and every seat's played and
                    // face-up cards; DeleteMingPai does nothing for the local seat.
                    DeleteBigPai();
                    for (int i = 0; i < 3; i++)
                    {
                        DeleteSmallPai(i);
                        DeleteMingPai(i);
                    }
                    break;
                case "R_ShowCardResult_PaiShowView":
                    
                    ShowCardStruct showCardStruct = (ShowCardStruct)data;
                    // A seat's cards are shown face-up only when iValue is positive or the local
                    // user is a super user; otherwise the shared arrays are left as they were.
                    if (showCardStruct.iValue > 0 || HNSingletonMono<HNGame>.GetInstance.isSuperUser)
                    {
                        // The copy, the count and the sort must happen in this order so SortCard
                        // sorts the new cards over the new count.
                        System.Array.ConstrainedCopy(showCardStruct.iCardList, 0, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[showCardStruct.bDeskStation], 0, showCardStruct.iCardCount);
                        HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[showCardStruct.bDeskStation] = showCardStruct.iCardCount;
                        // Stored as a byte, so a value above 255 wraps; UserOutCard later reads
                        // this entry to decide whether to redraw the seat's face-up hand after
                        // each play.
                        HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sMingPaiMutiple[showCardStruct.bDeskStation] = (byte)showCardStruct.iValue;
                        HNSingletonMono<HNGame>.GetInstance.SortCard(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[showCardStruct.bDeskStation], null, showCardStruct.iCardCount, false);
                        DeleteMingPai(showCardStruct.bDeskStation);
                        for (int j = 0; j < showCardStruct.iCardCount; j++)
                        {
                            InitMingPai(showCardStruct.bDeskStation, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[showCardStruct.bDeskStation][j]);
                        }
                    }
                    break;
                case "R_GameStateFour_PaiShowView":
                    // Rebuilds a game in progress: the local hand, then every seat's desk cards
                    // from m_byDeskCardList and m_byDeskCardCount.
                    GameStation_4 gs = (GameStation_4)data;
                    DeleteBigPai();
                    for (int p = 0; p < HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat]; p++)
                    {
                        InitPai(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat][p]);
                    }

                    for (int j = 0; j < 3; j++)
                    {
                        // Every seat's small cards are destroyed before any is redrawn, so clones
                        // are not doubled when this state arrives twice.
                        DeleteSmallPai(j);
                    }
                    for (int j = 0; j < 3; j++)
                    {
                        for (int p = 0; p < HNSingletonMono<HNGame>.GetInstance.m_byDeskCardCount[j]; p++)
                        {
                            InitSmallPai(j, HNSingletonMono<HNGame>.GetInstance.m_byDeskCardList[j][p]);
                        }
                    }
                    // The up-card list is cleared after the rebuild, so the restored hand starts
                    // with nothing raised.
                    HNSingletonMono<HNGame>.GetInstance.ClearUpCardList();
                    break;
                case "R_GameStateThree_PaiShowView":
                    // Restores only the local hand; desk cards and face-up hands are left as they
                    // are.
                    DeleteBigPai();
                    for (int p = 0; p < HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat]; p++)
                    {
                        InitPai(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat][p]);
                    }
                    HNSingletonMono<HNGame>.GetInstance.ClearUpCardList();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Looks up every template by its path under this view; a missing object is logged but not
        /// stopped, so its field stays null.
        /// </summary>
        void Awake()
        {
            tfSelfBigCardDemo = transform.Find("UserSelfShow/PaiSelfShow/PaiSelfPlane/Demo");
            if (tfSelfBigCardDemo == null)
            {
                Debug.LogError("No Such Object");
            }

            tfSelfSmallCardDemo = transform.Find("UserSelfShow/PaiOutShow/paiPlane/Demo");
            if (tfSelfSmallCardDemo == null)
            {
                Debug.LogError("No Such Object");
            }
            tfLeftSmallCardDemo = transform.Find("UserLeftShow/PaiOutShow/paiPlane/Demo");
            if (tfLeftSmallCardDemo == null)
            {
                Debug.LogError("No Such Object");
            }
            tfRightSmallCardDemo = transform.Find("UserRightShow/PaiOutShow/paiPlane/Demo");
            if (tfRightSmallCardDemo == null)
            {
                Debug.LogError("No Such Object");
            }
            tfLeftMingCardDemo = transform.Find("UserLeftShow/PaiMingShow/paiPlane/Demo");
            if (tfLeftMingCardDemo == null)
            {
                Debug.LogError("No Such Object");
            }
            tfRightMingCardDemo = transform.Find("UserRightShow/PaiMingShow/paiPlane/Demo");
            if (tfRightMingCardDemo == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShaoGuang = transform.Find("UserSelfShow/PaiSelfShow/saoguang");
            if (tfShaoGuang == null)
            {
                Debug.LogError("No Such Object");
            }

        }

        /// <summary>
        /// 发牌
        /// </summary>
        /// <returns></returns>
        IEnumerator DidFaPai(int count)
        {
            // Adds one card to the local hand every 0.24 seconds and counts it in
            // m_iSendCardCount; with a count of 3, the cards appear at 0, 0.24 and 0.48 seconds
            // and the effect starts at 0.72 seconds.
            int countTime = 0;
            while (countTime < count)
            {
                InitPai(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat][countTime]);
                HNSingletonMono<HNGame>.GetInstance.m_iSendCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat]++;
                countTime++;
                // The wait comes after each card, so the effect starts one full interval after the
                // last card; with a count of 0 the loop is skipped and it starts at once.
                yield return new WaitForSeconds(0.24f);
                if (countTime >= count)
                {
                    break;
                }

            }
            // Turning the object off first makes it active again from off, which runs its OnEnable
            // again; setting an active object active does nothing.
            if (tfShaoGuang.gameObject.activeSelf)
            {
                tfShaoGuang.gameObject.SetActive(false);
            }
            tfShaoGuang.gameObject.SetActive(true);
        }
        /// <summary>
        /// Inits the pai.
        /// </summary>
        /// <param name="paiIndex">The pai index.</param>
        private void InitPai(int paiIndex)
        {

            // Card values 255 and 0 make no view, so cardList can hold fewer entries than the hand
            // count.
            if (paiIndex == 255 || paiIndex == 0)
            {
                return;
            }
            GameObject obj = UnityEngine.Object.Instantiate(tfSelfBigCardDemo.gameObject) as GameObject;
            obj.name = "DemoIns";
            // Assigning transform.parent keeps the world transform, so the local scale is reset to
            // one afterwards.
            obj.transform.parent = tfSelfBigCardDemo.parent;
            obj.transform.localScale = Vector3.one;
            obj.gameObject.SetActive(true);
            // Each view gets a new HNCard that starts unselected, so earlier selections are lost
            // on every rebuild.
            HNCard cardData = new HNCard() { cardID = paiIndex, isSelect = false };

            HNCardView cardView = obj.transform.GetComponent<HNCardView>();
            cardView.CardBind(cardData);
            cardList.Add(cardView);
        }

        /// <summary>
        /// 克隆出一个预设体删除原预设体临时克隆 物体
        /// </summary>
        private void DeleteBigPai()
        {
            // Destroy takes effect only after the current frame's updates, so the loop can walk
            // the parent's children while removing them; the template is kept for later clones.
            Transform _trans = tfSelfBigCardDemo;
            foreach (Transform tran in _trans.parent)
            {
                if (tran == _trans)
                {
                    continue;
                }
                Destroy(tran.gameObject);

            }
            // The list is emptied here because the views it points to are being destroyed.
            cardList.Clear();
        }

        /// <summary>
        /// Deactivates the clones but keeps them as children, so they stay under the parent until a
        /// later DeleteBigPai destroys them; cardList is emptied just as in DeleteBigPai.
        /// </summary>
        private void HideBigPai()
        {
            Transform _trans = tfSelfBigCardDemo;
            foreach (Transform tran in _trans.parent)
            {
                if (tran == _trans)
                {
                    continue;
                }
                tran.gameObject.SetActive(false);
            }
            cardList.Clear();
        }

        /// <summary>
        /// 初始化左侧和右侧的牌显示
        /// </summary>
        /// <param name="paiIndex"></param>
        private void InitSmallPai(int seat, int paiIndex)
        {
            // View seat 0 is left, 1 is right and 2 is the local player's area.
            int viewStation = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seat);
            Transform _trans = null;
            switch (viewStation)
            {
                case 0: _trans = tfLeftSmallCardDemo; break;
                case 1: _trans = tfRightSmallCardDemo; break;
                case 2: _trans = tfSelfSmallCardDemo; break;
                default: break;
            }
            GameObject obj = UnityEngine.Object.Instantiate(_trans.gameObject) as GameObject;
            obj.name = "DemoIns";
            obj.transform.parent = _trans.parent;
            obj.transform.localScale = Vector3.one;
            obj.gameObject.SetActive(true);
            Image uiPaiOutUserSelf = obj.transform.GetComponent<Image>();

            // A null sprite still produces a clone, which is made inactive; the sprite is assigned
            // afterwards either way.
            if (HNStaticView.GetInstance.SmallPais[paiIndex] == null)
            {
                obj.gameObject.SetActive(false);
            }
            uiPaiOutUserSelf.sprite = HNStaticView.GetInstance.SmallPais[paiIndex];
        }
        /// <summary>
        /// 克隆出一个预设体删除原预设体临时克隆 物体
        /// </summary>
        private void DeleteSmallPai(int seat)
        {
            // Removes every played-card clone from that seat's area, again keeping only the
            // template.
            int viewStation = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seat);
            Transform _trans = null;
            switch (viewStation)
            {
                case 0: _trans = tfLeftSmallCardDemo; break;
                case 1: _trans = tfRightSmallCardDemo; break;
                case 2: _trans = tfSelfSmallCardDemo; break;
                default: break;
            }
            foreach (Transform tran in _trans.parent)
            {
                if (tran == _trans)
                {
                    continue;
                }
                Destroy(tran.gameObject);
            }
        }
        /// <summary>
        /// 初始化左侧和右侧的明牌显示
        /// </summary>
        /// <param name="seat">座位，0， 左侧， 1， 右侧</param>
        /// <param name="paiIndex">图片索引</param>
        private void InitMingPai(int seat, int paiIndex)
        {
            // Values of 0 or less are skipped; clones are named "DemoMing", unlike the "DemoIns"
            // of the other kinds.
            if (paiIndex <= 0)
            {
                return;
            }
            int viewStation = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seat);
            Transform _trans = null;
            switch (viewStation)
            {
                case 0: _trans = tfLeftMingCardDemo; break;
                case 1: _trans = tfRightMingCardDemo; break;
                case 2: break;
                default: break;
            }
            // A seat that maps to view seat 2 has no face-up template and returns here without a
            // clone.
            if (_trans == null)
            {
                return;
            }
            GameObject obj = UnityEngine.Object.Instantiate(_trans.gameObject) as GameObject;
            obj.name = "DemoMing";
            obj.transform.parent = _trans.parent;
            obj.transform.localScale = Vector3.one;
            obj.gameObject.SetActive(true);
            Image uiPaiOutUserSelf = obj.transform.GetComponent<Image>();
            uiPaiOutUserSelf.sprite = HNStaticView.GetInstance.SmallPais[paiIndex];
        }
        /// <summary>
        /// 克隆出一个预设体删除原预设体临时克隆 物体
        /// </summary>
        private void DeleteMingPai(int seat)
        {
            // The local seat is skipped, so callers can loop over all seats without clearing the
            // local player's area.
            if (seat == HNGameLogicTable.Instance.myInfo.LogicSeat)
            {
                return;
            }
            int viewStation = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seat);
            Transform _trans = null;
            switch (viewStation)
            {
                case 0: _trans = tfLeftMingCardDemo; break;
                case 1: _trans = tfRightMingCardDemo; break;
                case 2: break;
                default: break;
            }
            foreach (Transform tran in _trans.parent)
            {
                if (tran == _trans)
                {
                    continue;
                }
                Destroy(tran.gameObject);
            }
        }

        /// <summary>
        /// Like DeleteMingPai but deactivates the clones; they remain children of the template's
        /// parent.
        /// </summary>
        private void HideMingPai(int seat)
        {
            if (seat == HNGameLogicTable.Instance.myInfo.LogicSeat)
            {
                return;
            }
            int viewStation = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seat);
            Transform _trans = null;
            switch (viewStation)
            {
                case 0: _trans = tfLeftMingCardDemo; break;
                case 1: _trans = tfRightMingCardDemo; break;
                case 2: break;
                default: break;
            }
            foreach (Transform tran in _trans.parent)
            {
                if (tran == _trans)
                {
                    continue;
                }
                tran.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 用户出牌
        /// </summary>
        /// <param name="data">出牌数据</param>
        /// <returns></returns>
        private IEnumerator UserOutCard(OutCardMsg data)
        {
            //处理出牌数据
            //对于每个人，都有牌， 要以最新的牌为准
            if (data.iCardCount > 0)
            {
                // On a play, the cards are removed from the seat's hand, the count drops by the
                // number played and the rest are sorted; with 17 cards and a pair played, 15
                // remain.
                HNSingletonMono<HNGame>.GetInstance.RemoveCard(data.iCardList, data.iCardCount, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[data.bDeskStation], HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[data.bDeskStation]);
                HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[data.bDeskStation] -= data.iCardCount;
                HNSingletonMono<HNGame>.GetInstance.SortCard(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[data.bDeskStation], null, HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[data.bDeskStation], false);
                byte cardtype = HNSingletonMono<HNGame>.GetInstance.GetCardShape(data.iCardList, data.iCardCount, false);
                var cardNum = HNSingletonMono<HNGame>.GetInstance.GetCardNum(data.iCardList[0]);
            }
            if (data.bDeskStation == HNGameLogicTable.Instance.myInfo.LogicSeat)
            {
                if (data.iCardCount > 0)
                {
                    // The local hand is rebuilt from the updated array; on a pass the hand stays
                    // and only its selections are cleared.
                    HideBigPai();
                    for (int i = 0; i < HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat]; i++)
                    {
                        InitPai(HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat][i]);
                    }
                }
                else
                {
                    for (int i = 0; i < cardList.Count; i++)
                    {
                        if (cardList[i].IsSelect)
                        {
                            cardList[i].IsSelect = false;
                        }
                    }
                }
                // The up-card list is emptied whether the local player played or passed.
                HNSingletonMono<HNGame>.GetInstance.ClearUpCardList();

            }
            else
            {
                // Other seats are redrawn only when their face-up multiple is set or the local
                // user is a super user, using the shortened hand from above.
                if (HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sMingPaiMutiple[data.bDeskStation] != 0 || HNSingletonMono<HNGame>.GetInstance.isSuperUser)
                {
                    HideMingPai(data.bDeskStation);
                    for (int i = 0; i < HNSingletonMono<HNGame>.GetInstance.m_byHandCardCount[data.bDeskStation]; i++)
                    {
                        InitMingPai(data.bDeskStation, HNSingletonMono<HNGame>.GetInstance.m_byHandCardList[data.bDeskStation][i]);
                    }

                }
            }

            // WaitForSeconds(0) resumes on the next frame, so the played cards are drawn one frame
            // after the hand update.
            yield return new WaitForSeconds(0);
            // Draws one small card per played card in iCardList order, in the area of the seat
            // that played.
            for (int i = 0; i < data.iCardCount; i++)
            {
                InitSmallPai(data.bDeskStation, data.iCardList[i]);
            }
        }
    }
}
