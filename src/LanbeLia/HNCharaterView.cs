/*
 * Drives the three animated seated characters of a three-seat card table (left, right and the
 * local player), plus the cards shown in their hands and on the table, in response to named game
 * events. Awake resolves every needed child by hierarchy path once. Execute then receives each
 * event name registered in RegisterEvents, casts the payload to the matching message type and
 * routes it to a handler. Handlers turn a logical desk seat into view seat 0, 1 or 2 through
 * HNGame, then pick the boy or girl model by which one is active before playing an Animator state
 * or showing hand cards. Played cards are instantiated beside slot markers on the table and later
 * removed by name.
 */
using LanbeLia;
using ShareData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tools;

namespace LanbeLia
{
    /// <summary>
    /// View component whose fields are all filled in Awake, except the three serialized tfQianBao
    /// transforms, which must be assigned in the inspector.
    /// </summary>
    public class HNCharaterView : HNView
    {
        /// <summary>
        /// Fixed identifier of this view, returned unchanged on every call.
        /// </summary>
        public override string Name
        {
            get
            {
                return "V_CharaterView";
            }

        }

        /// <summary>
        /// Root of the left seat, shown by HandelRoomUserSit when a user sits there and hidden by
        /// HandleUserUp when one stands up.
        /// </summary>
        private Transform tfCharaterLeft;
        /// <summary>
        /// Girl and boy model containers of the left seat. The sit and state handlers switch on
        /// exactly one of them per seated user, and the activeSelf of tfboyLeft later decides which
        /// animator and which hand-card arrays are used.
        /// </summary>
        private Transform tfgirlLeft;
        private Transform tfboyLeft;
        /// <summary>
        /// Animators found on the girl and boy children of those containers; LeftCharaterHandle
        /// plays states on whichever belongs to the active model.
        /// </summary>
        private Animator aniCharaterGirlLeft;
        private Animator aniCharaterBoyLeft;

        /// <summary>
        /// Same roles as the left-seat fields, for the right seat.
        /// </summary>
        private Transform tfCharaterRight;
        private Transform tfgirlRight;
        private Transform tfboyRight;
        private Animator aniCharaterGirlRight;
        private Animator aniCharaterBoyRight;

        /// <summary>
        /// The self seat has model containers and animators but no root field, so HandleUserUp
        /// leaves this seat as it is.
        /// </summary>
        private Transform tfgirlSelf;
        private Transform tfboySelf;
        private Animator aniCharaterGirlSelf;
        private Animator aniCharaterBoySelf;


        /// <summary>
        /// Slot markers card_0 to card_19 laid out on the table for each seat. InitDeskPai copies a
        /// slot's pose onto each played card and parents the card next to it, and DeleteDeskPai
        /// uses slot 0 only to reach their shared parent.
        /// </summary>
        private Transform[] tfCardLeftDemos = new Transform[20];
        private Transform[] tfCardRightDemos = new Transform[20];
        private Transform[] tfCardSelfDemos = new Transform[20];


        /// <summary>
        /// Hand-card objects L_0 to L_19 and R_0 to R_19 held by each model, one array per seat,
        /// model and hand; the HandHandle methods switch on a prefix of them to show how many cards
        /// each hand holds.
        /// </summary>
        private Transform[] tfBoyLeftLCards = new Transform[20];
        private Transform[] tfGirlLeftRCards = new Transform[20];
        private Transform[] tfBoyLeftRCards = new Transform[20];
        private Transform[] tfGirlLeftLCards = new Transform[20];

        /// <summary>
        /// Right-seat counterparts of the left-seat hand-card arrays, one per model and hand.
        /// </summary>
        private Transform[] tfBoyRightLCards = new Transform[20];
        private Transform[] tfGirlRightRCards = new Transform[20];
        private Transform[] tfBoyRightRCards = new Transform[20];
        private Transform[] tfGirlRightLCards = new Transform[20];

        /// <summary>
        /// Self-seat counterparts of the hand-card arrays, one per model and hand.
        /// </summary>
        private Transform[] tfBoySelfLCards = new Transform[20];
        private Transform[] tfGirlSelfRCards = new Transform[20];
        private Transform[] tfBoySelfRCards = new Transform[20];
        private Transform[] tfGirlSelfLCards = new Transform[20];


        /// <summary>
        /// Object under fapai that handleSendAllCard activates afresh at the start of each deal.
        /// </summary>
        private Transform tfDeskFaPai;

        /// <summary>
        /// Objects assigned in the inspector and switched on by OnPlayingTurnTimeDownCharaterView;
        /// nothing in this class switches them off again.
        /// </summary>
        [SerializeField]
        private Transform tfQianBaoLeft;
        [SerializeField]
        private Transform tfQianBaoRight;
        [SerializeField]
        private Transform tfQianBaoSelf;

        /// <summary>
        /// Resolves every child by a fixed path under this transform once, so the hierarchy must
        /// contain CharaterLeft, CharaterRight and SelfMode, each with Character_girl/girl and
        /// Character_boy/boy, plus fapai/pai and the cards_ontable groups. A missing object is
        /// reported through Debug.LogError and the lookups carry on. The methods below rely on
        /// every one of these fields being set.
        /// </summary>
        private void Awake()
        {
            // Reused scratch variable for the nested girl and boy objects whose Animator is read.
            Transform tf = null;
            tfCharaterLeft = this.transform.Find("CharaterLeft");
            if (tfCharaterLeft == null)
            {
                Debug.LogError("No Such Object");
            }

            tf = this.transform.Find("CharaterLeft/Character_girl/girl");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            // The Animator sits on the inner girl object, not on the Character_girl container that
            // is toggled for visibility.
            aniCharaterGirlLeft = tf.GetComponent<Animator>();
            if (aniCharaterGirlLeft == null)
            {
                Debug.LogError("No Such Component");
            }
            tf = this.transform.Find("CharaterLeft/Character_boy/boy");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            aniCharaterBoyLeft = tf.GetComponent<Animator>();
            if (aniCharaterBoyLeft == null)
            {
                Debug.LogError("No Such Component");
            }
            // The container is looked up relative to the left root, which is the same object the
            // path above reaches.
            tfgirlLeft = tfCharaterLeft.Find("Character_girl");
            if (tfgirlLeft == null)
            {
                Debug.LogError("No Such Object");
            }
            tfboyLeft = tfCharaterLeft.Find("Character_boy");
            if (tfboyLeft == null)
            {
                Debug.LogError("No Such Object");
            }

            tfCharaterRight = this.transform.Find("CharaterRight");
            if (tfCharaterRight == null)
            {
                Debug.LogError("No Such Object");
            }
            tf = this.transform.Find("CharaterRight/Character_girl/girl"); ;
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            aniCharaterGirlRight = tf.GetComponent<Animator>();
            if (aniCharaterGirlRight == null)
            {
                Debug.LogError("No Such Component");
            }
            tf = this.transform.Find("CharaterRight/Character_boy/boy"); ;
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            aniCharaterBoyRight = tf.GetComponent<Animator>();
            if (aniCharaterBoyRight == null)
            {
                Debug.LogError("No Such Component");
            }
            tfgirlRight = tfCharaterRight.Find("Character_girl");
            if (tfgirlRight == null)
            {
                Debug.LogError("No Such Object");
            }
            tfboyRight = tfCharaterRight.Find("Character_boy");
            if (tfboyRight == null)
            {
                Debug.LogError("No Such Object");
            }

            // SelfMode has no separate root field, so its containers are found directly from this
            // transform.
            tfgirlSelf = this.transform.Find("SelfMode/Character_girl");
            if (tfgirlSelf == null)
            {
                Debug.LogError("No Such Object");
            }
            tfboySelf = this.transform.Find("SelfMode/Character_boy");
            if (tfboySelf == null)
            {
                Debug.LogError("No Such Object");
            }
            tf = this.transform.Find("SelfMode/Character_girl/girl");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            aniCharaterGirlSelf = tf.GetComponent<Animator>();
            if (aniCharaterGirlSelf == null)
            {
                Debug.LogError("No Such Component");
            }
            tf = this.transform.Find("SelfMode/Character_boy/boy");
            if (tf == null)
            {
                Debug.LogError("No Such Object");
            }
            aniCharaterBoySelf = tf.GetComponent<Animator>();
            if (aniCharaterBoySelf == null)
            {
                Debug.LogError("No Such Component");
            }
            tfDeskFaPai = this.transform.Find("fapai/pai");
            if (tfDeskFaPai == null)
            {
                Debug.LogError("No Such Object");
            }

            // Fills slot i of all fifteen arrays in one pass. The bound 20 matches the array
            // lengths and the child names card_0 to card_19, L_0 to L_19 and R_0 to R_19.
            for (int i = 0; i < 20; i++)
            {
                tfCardLeftDemos[i] = this.transform.Find("cards_ontable/cards_ontable_Left/card_" + i);
                if (tfCardLeftDemos[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfCardRightDemos[i] = this.transform.Find("cards_ontable/cards_ontable_Right/card_" + i);
                if (tfCardRightDemos[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfCardSelfDemos[i] = this.transform.Find("cards_ontable/cards_ontable_self/card_" + i);
                if (tfCardSelfDemos[i] == null)
                {
                    Debug.LogError("No Such Object");
                }

                tfGirlLeftLCards[i] = this.transform.Find("CharaterLeft/Character_girl/girl/L_cards/L_" + i);
                if (tfGirlLeftLCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfGirlLeftRCards[i] = this.transform.Find("CharaterLeft/Character_girl/girl/R_cards/R_" + i);
                if (tfGirlLeftRCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfBoyLeftLCards[i] = this.transform.Find("CharaterLeft/Character_boy/boy/L_cards/L_" + i);
                if (tfBoyLeftLCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfBoyLeftRCards[i] = this.transform.Find("CharaterLeft/Character_boy/boy/R_cards/R_" + i);
                if (tfBoyLeftRCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfGirlRightLCards[i] = this.transform.Find("CharaterRight/Character_girl/girl/L_cards/L_" + i);
                if (tfGirlRightLCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfGirlRightRCards[i] = this.transform.Find("CharaterRight/Character_girl/girl/R_cards/R_" + i);
                if (tfGirlRightRCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfBoyRightLCards[i] = this.transform.Find("CharaterRight/Character_boy/boy/L_cards/L_" + i);
                if (tfBoyRightLCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfBoyRightRCards[i] = this.transform.Find("CharaterRight/Character_boy/boy/R_cards/R_" + i);
                if (tfBoyRightRCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfGirlSelfLCards[i] = this.transform.Find("SelfMode/Character_girl/girl/L_cards/L_" + i);
                if (tfGirlSelfLCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfGirlSelfRCards[i] = this.transform.Find("SelfMode/Character_girl/girl/R_cards/R_" + i);
                if (tfGirlSelfRCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfBoySelfLCards[i] = this.transform.Find("SelfMode/Character_boy/boy/L_cards/L_" + i);
                if (tfBoySelfLCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
                tfBoySelfRCards[i] = this.transform.Find("SelfMode/Character_boy/boy/R_cards/R_" + i);
                if (tfBoySelfRCards[i] == null)
                {
                    Debug.LogError("No Such Object");
                }
            }
        }
        /// <summary>
        /// 注册要侦听的事件
        /// </summary>
        public override void RegisterEvents()
        {
            // Each of these fifteen names has a matching case in Execute. A name added here also
            // needs a case there, or its events fall to the default branch and are ignored.
            AttationEvents.Add("R_OutCardMsgResult_CharaterView");//玩家出牌
            AttationEvents.Add("R_UserSit_CharaterView");//玩家坐下
            AttationEvents.Add("R_UserUp_CharaterView");//玩家站起
            AttationEvents.Add("R_SendAllCard_CharaterView");//开始发牌
            AttationEvents.Add("R_OutCardMsg_CharaterView");//桌面洗牌
            AttationEvents.Add("R_NewTurnView_CharaterView");//新一轮游戏开始
            AttationEvents.Add("R_GameStateTwo_CharaterView");//场景2
            AttationEvents.Add("R_ResultPlaneHide_CharaterView");//结果面板隐藏
            AttationEvents.Add("R_GameStateThree_CharaterView");//场景3
            AttationEvents.Add("R_GameStateFour_CharaterView");//场景4
            AttationEvents.Add("R_GameBegin_CharaterView");//开始游戏
            AttationEvents.Add("R_RobNtResult_CharaterView");//抢地主
            AttationEvents.Add("R_AddDoubleResult_CharaterView"); //加倍
            AttationEvents.Add("R_ChatUIView_CharaterView"); //聊天UI
            AttationEvents.Add("R_PlayingTurnTimeDown_CharaterView");//出牌时间
        }
        /// <summary>
        /// 事件的处理函数
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="data"></param>
        public override void Execute(string eventName, object data)
        {


            // Dispatches on the event name. Each payload is cast explicitly, so a payload of
            // another type throws InvalidCastException, and a name with no case is ignored.
            switch (eventName)
            {
                // State two shows every occupied seat idle with empty hands.
                case "R_GameStateTwo_CharaterView"://场景2
                    {
                        // GetExistPlayer is indexed by logical seat. Only seats flagged true are
                        // shown, and the list's length sets how many seats are visited.
                        List<bool> existPlay = HNGameLogicTable.Instance.GetExistPlayer();
                        for (int i = 0; i < existPlay.Count; i++)
                        {
                            if (existPlay[i])
                            {
                                ShowPlay(i);
                            }
                        }
                    }
                    break;
                // States three and four show occupied seats holding their current number of cards;
                // the GameStation payload is passed on to the per-seat method.
                case "R_GameStateThree_CharaterView":
                    {
                        GameStation_3 pGameStation = (GameStation_3)data;
                        List<bool> existPlay = HNGameLogicTable.Instance.GetExistPlayer();
                        for (int i = 0; i < existPlay.Count; i++)
                        {
                            if (existPlay[i])
                            {
                                ShowPlayFromThreeState(i, pGameStation);
                            }
                        }
                    }
                    break;
                case "R_GameStateFour_CharaterView":
                    {
                        GameStation_4 pGameStation = (GameStation_4)data;
                        List<bool> existPlay = HNGameLogicTable.Instance.GetExistPlayer();
                        for (int i = 0; i < existPlay.Count; i++)
                        {
                            if (existPlay[i])
                            {
                                ShowPlayFromFourState(i, pGameStation);
                            }
                        }
                    }
                    break;
                // The pose and hand update happen at once, while the played cards are laid on the
                // table by a coroutine that yields first.
                case "R_OutCardMsgResult_CharaterView": //玩家出牌
                    {
                        OutCardMsg pOutCardResult = (OutCardMsg)data;
                        HandleOutCardForCharater(pOutCardResult);

                        StartCoroutine(ShowDeskPai(pOutCardResult));
                    }
                    break;
                // Clears the table cards of the seat in iNextDeskStation, so the seat about to act
                // no longer shows the cards it placed earlier.
                case "R_OutCardMsg_CharaterView":
                    {
                        OutCardMsg pOutCardResult = (OutCardMsg)data;
                        DeleteDeskPai(pOutCardResult.iNextDeskStation);
                    }
                    break;
                // A new round clears the table cards of all three logical seats, 0 to 2.
                case "R_NewTurnView_CharaterView": //新一轮开始
                    for (int i = 0; i < 3; i++)
                    {
                        DeleteDeskPai(i);
                    }
                    break;
                // Sit and stand events are handled only when their desk number matches the local
                // player's desk, so events from other tables are dropped.
                case "R_UserSit_CharaterView"://玩家入座
                    {

                        HallEvent.HNRoomUserSitEvent pRoomUserSit = (HallEvent.HNRoomUserSitEvent)data;
                        if (pRoomUserSit.DeskNo == HNGameLogicTable.Instance.myInfo.DeskNo)
                        {
                            HandelRoomUserSit(pRoomUserSit);
                        }
                    }
                    break;
                case "R_UserUp_CharaterView"://玩家起立
                    {

                        HallEvent.HNRoomUserUpEvent pRoomUserUp = (HallEvent.HNRoomUserUpEvent)data;
                        if (HNGameLogicTable.Instance.myInfo.DeskNo == pRoomUserUp.DeskNo)
                        {
                            HandleUserUp(pRoomUserUp);
                        }
                    }
                    break;
                // The payload is unboxed straight to float, so it must be a boxed float; a boxed
                // double or int would throw. The value is the delay in seconds before the
                // characters take their cards.
                case "R_SendAllCard_CharaterView"://开始发牌
                    {
                        float s = (float)data;
                        StartCoroutine(handleSendAllCard(s));
                    }
                    break;
                // Clears all table cards and then returns occupied seats to idle with empty hands;
                // game begin does only the second part.
                case "R_ResultPlaneHide_CharaterView": //结果面板隐藏
                    for (int i = 0; i < 3; i++)
                    {
                        DeleteDeskPai(i);
                    }
                    OnCharaterResultPlaneHide();
                    break;
                case "R_GameBegin_CharaterView":
                    OnCharaterResultPlaneHide();
                    break;
                case "R_RobNtResult_CharaterView"://抢地主
                    {
                        RobNTStruct robNt = (RobNTStruct)data;
                        OnRobNtCharaterView(robNt);
                    }
                    break;
                case "R_AddDoubleResult_CharaterView"://增倍
                    {
                        AddDoubleStruct addDouble = (AddDoubleStruct)data;
                        OnAddDoubleCharaterView(addDouble);
                    }
                    break;
                case "R_ChatUIView_CharaterView": //聊天UI
                    {
                        chatStruct userChat = (chatStruct)data;
                        OnChatUIToCharater(userChat);
                    }
                    break;
                case "R_PlayingTurnTimeDown_CharaterView"://出牌时间
                    {
                        TimeDownStruct pTimeDown = (TimeDownStruct)data;
                        OnPlayingTurnTimeDownCharaterView(pTimeDown);
                    }
                    break;
                default:
                    break;
            }
        }
        #region 逻辑处理
        /// <summary>
        /// Reacts to a turn countdown by having one of the two seats other than data.seat act. At
        /// time 15 it plays CuiPai and at 7 KuaiDianChu. At any other time it plays ZhuaKuang,
        /// forwards the chosen seat to the shape effect view, and switches on that seat's tfQianBao
        /// object when the boy model there is not active.
        /// </summary>
        private void OnPlayingTurnTimeDownCharaterView(TimeDownStruct data)
        {
            // Random.Range with int bounds excludes the maximum, so this adds 1 or 2, and after
            // the modulo the seat is one of the other two. For example, seat 2 becomes 3 % 3 = 0
            // or 4 % 3 = 1.
            int nextseat = data.seat + UnityEngine.Random.Range(1, 3);
            nextseat = nextseat % 3;
            // View seats 0, 1 and 2 are the left, right and local characters throughout this
            // class; any other value matches no case and nothing plays.
            int nextViewSeat = HNGame.GetInstance.GetViewSeat(nextseat);

            switch (nextViewSeat)
            {
                case 0:
                    if (data.time == 15)
                    {
                        LeftCharaterHandle("CuiPai");
                    }
                    else if (data.time == 7)
                    {
                        LeftCharaterHandle("KuaiDianChu");
                    }
                    else
                    {
                        // The object is turned on only while both it and the boy model are
                        // inactive, so later ticks do not call SetActive on it again.
                        if (!tfboyLeft.gameObject.activeSelf && !tfQianBaoLeft.gameObject.activeSelf)
                        {
                            tfQianBaoLeft.gameObject.SetActive(true);
                        }
                        LeftCharaterHandle("ZhuaKuang");
                        HNGame.GetInstance.SendRelation("R_PlayingTurnTimeDown_ShapeEffectView", nextseat);
                    }
                    break;
                case 1:
                    if (data.time == 15)
                    {
                        RightCharaterHandle("CuiPai");
                    }
                    else if (data.time == 7)
                    {
                        RightCharaterHandle("KuaiDianChu");
                    }
                    else
                    {
                        if (!tfboyRight.gameObject.activeSelf && !tfQianBaoRight.gameObject.activeSelf)
                        {
                            tfQianBaoRight.gameObject.SetActive(true);
                        }
                        RightCharaterHandle("ZhuaKuang");
                        HNGame.GetInstance.SendRelation("R_PlayingTurnTimeDown_ShapeEffectView", nextseat);
                    }
                    break;
                case 2:
                    if (data.time == 15)
                    {
                        SelfCharaterHandle("CuiPai");
                    }
                    else if (data.time == 7)
                    {
                        SelfCharaterHandle("KuaiDianChu");
                    }
                    else
                    {
                        if (!tfboySelf.gameObject.activeSelf && !tfQianBaoSelf.gameObject.activeSelf)
                        {
                            tfQianBaoSelf.gameObject.SetActive(true);
                        }
                        SelfCharaterHandle("ZhuaKuang");
                        HNGame.GetInstance.SendRelation("R_PlayingTurnTimeDown_ShapeEffectView", nextseat);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Maps a chat index to an animation state and plays it on the speaker's seat. Indexes 0,
        /// 3, 8, 9 and 10 all map to WuYu, and 6 and 7 map to HaoLiHai. Any index outside 0 to 10
        /// leaves type empty, and the method returns without animating.
        /// </summary>
        private void OnChatUIToCharater(chatStruct data)
        {
            int viewseat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(data.seat);
            string type = string.Empty;

            switch (data.chatIndex)
            {
                case 0:
                    type = "WuYu";
                    break;
                case 1:
                    type = "HuiWanBu";
                    break;
                case 2:
                    type = "CuiPai";
                    break;
                case 3:
                    type = "WuYu";
                    break;
                case 4:
                    type = "XiaoJingYa";
                    break;
                case 5:
                    type = "KuaiDianChu";
                    break;
                case 6:
                    type = "HaoLiHai";
                    break;
                case 7:
                    type = "HaoLiHai";
                    break;
                case 8:
                    type = "WuYu";
                    break;
                case 9:
                    type = "WuYu";
                    break;
                case 10:
                    type = "WuYu";
                    break;
                default:
                    break;
            }

            // An empty type here means no case in the switch above matched.
            if (type == string.Empty)
            {
                return;
            }

            switch (viewseat)
            {
                case 0:
                    LeftCharaterHandle(type);
                    break;
                case 1:
                    RightCharaterHandle(type);
                    break;
                case 2:
                    SelfCharaterHandle(type);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Any positive iValue plays QiangDiZhu on the seat that doubled; zero or a negative value
        /// plays BuYao.
        /// </summary>
        private void OnAddDoubleCharaterView(AddDoubleStruct data)
        {
            int viewseat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(data.bDeskStation);
            switch (viewseat)
            {
                case 0:
                    if (data.iValue > 0)
                    {
                        LeftCharaterHandle("QiangDiZhu");
                    }
                    else
                    {
                        LeftCharaterHandle("BuYao");
                    }
                    break;
                case 1:
                    if (data.iValue > 0)
                    {
                        RightCharaterHandle("QiangDiZhu");
                    }
                    else
                    {
                        RightCharaterHandle("BuYao");
                    }

                    break;
                case 2:
                    if (data.iValue > 0)
                    {
                        SelfCharaterHandle("QiangDiZhu");
                    }
                    else
                    {
                        SelfCharaterHandle("BuYao");
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// iValue 3 and 2 both play QiangDiZhu, and 1 plays JiaoDiZhu. Every other value, including
        /// 0 and anything above 3, falls to BuYao.
        /// </summary>
        private void OnRobNtCharaterView(RobNTStruct data)
        {
            int viewseat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(data.byDeskStation);
            switch (viewseat)
            {
                case 0:
                    if (data.iValue == 3)
                    {
                        LeftCharaterHandle("QiangDiZhu");
                    }
                    else if (data.iValue == 2)
                    {
                        LeftCharaterHandle("QiangDiZhu");
                    }
                    else if (data.iValue == 1)
                    {
                        LeftCharaterHandle("JiaoDiZhu");
                    }
                    else
                    {
                        LeftCharaterHandle("BuYao");
                    }
                    break;
                case 1:
                    if (data.iValue == 3)
                    {
                        RightCharaterHandle("QiangDiZhu");
                    }
                    else if (data.iValue == 2)
                    {
                        RightCharaterHandle("QiangDiZhu");
                    }
                    else if (data.iValue == 1)
                    {
                        RightCharaterHandle("JiaoDiZhu");
                    }
                    else
                    {
                        RightCharaterHandle("BuYao");
                    }
                    break;
                case 2:
                    if (data.iValue == 3)
                    {
                        SelfCharaterHandle("QiangDiZhu");
                    }
                    else if (data.iValue == 2)
                    {
                        SelfCharaterHandle("QiangDiZhu");
                    }
                    else if (data.iValue == 1)
                    {
                        SelfCharaterHandle("JiaoDiZhu");
                    }
                    else
                    {
                        SelfCharaterHandle("BuYao");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Restores a seat when the game is entered in state four. It shows the model matching the
        /// user's IsBoy flag, plays NaPai and puts all of the seat's current m_byHandCardCount
        /// cards in the left hand with none in the right. Seats for which no user info is found are
        /// skipped.
        /// </summary>
        private void ShowPlayFromFourState(int seatIndex, GameStation_4 data)
        {
            int viewseat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seatIndex);
            IUserInfo userinfo = HNGameLogicTable.Instance.GetUserByDeskStation(seatIndex);
            if (userinfo != null)
            {
                switch (viewseat)
                {
                    case 0:
                        // Visibility must be set before LeftCharaterHandle runs, because that
                        // method picks the animator from tfboyLeft.activeSelf; in the other order
                        // the previously shown model would be animated.
                        tfgirlLeft.gameObject.SetActive(!userinfo.IsBoy);
                        tfboyLeft.gameObject.SetActive(userinfo.IsBoy);
                        LeftCharaterHandle("NaPai");
                        LeftCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[seatIndex]);
                        break;
                    case 1:
                        tfboyRight.gameObject.SetActive(userinfo.IsBoy);
                        tfgirlRight.gameObject.SetActive(!userinfo.IsBoy);
                        RightCharaterHandle("NaPai");
                        RightCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[seatIndex]);
                        break;
                    case 2:
                        tfgirlSelf.gameObject.SetActive(!userinfo.IsBoy);
                        tfboySelf.gameObject.SetActive(userinfo.IsBoy);
                        SelfCharaterHandle("NaPai");
                        SelfCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[seatIndex]);
                        break;
                    default:
                        break;
                }
            }

        }
        /// <summary>
        /// Same steps as ShowPlayFromFourState, for a game entered in state three.
        /// </summary>
        private void ShowPlayFromThreeState(int seatIndex, GameStation_3 data)
        {
            int viewseat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seatIndex);
            IUserInfo userinfo = HNGameLogicTable.Instance.GetUserByDeskStation(seatIndex);
            if (userinfo != null)
            {
                switch (viewseat)
                {
                    case 0:
                        tfgirlLeft.gameObject.SetActive(!userinfo.IsBoy);
                        tfboyLeft.gameObject.SetActive(userinfo.IsBoy);
                        LeftCharaterHandle("NaPai");
                        LeftCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[seatIndex]);
                        break;
                    case 1:
                        tfboyRight.gameObject.SetActive(userinfo.IsBoy);
                        tfgirlRight.gameObject.SetActive(!userinfo.IsBoy);
                        RightCharaterHandle("NaPai");
                        RightCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[seatIndex]);
                        break;
                    case 2:
                        tfgirlSelf.gameObject.SetActive(!userinfo.IsBoy);
                        tfboySelf.gameObject.SetActive(userinfo.IsBoy);
                        SelfCharaterHandle("NaPai");
                        SelfCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[seatIndex]);
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Shows a seated user idle with both hands empty. Each seat uses its own idle state name:
        /// Idle_R on the left, Idle_L on the right and Idle_S for self.
        /// </summary>
        private void ShowPlay(int seatIndex)
        {
            int viewseat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seatIndex);
            IUserInfo userinfo = HNGameLogicTable.Instance.GetUserByDeskStation(seatIndex);
            if (userinfo != null)
            {
                switch (viewseat)
                {
                    case 0:
                        tfgirlLeft.gameObject.SetActive(!userinfo.IsBoy);
                        tfboyLeft.gameObject.SetActive(userinfo.IsBoy);
                        LeftCharaterHandle("Idle_R");

                        LeftCharaterHandHandle(0, 0);
                        break;
                    case 1:
                        tfboyRight.gameObject.SetActive(userinfo.IsBoy);
                        tfgirlRight.gameObject.SetActive(!userinfo.IsBoy);
                        RightCharaterHandle("Idle_L");
                        RightCharaterHandHandle(0, 0);
                        break;
                    case 2:
                        tfgirlSelf.gameObject.SetActive(!userinfo.IsBoy);
                        tfboySelf.gameObject.SetActive(userinfo.IsBoy);
                        SelfCharaterHandle("Idle_S");
                        SelfCharaterHandHandle(0, 0);
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Coroutine for the deal. It activates the deal object afresh, waits s seconds, has every
        /// occupied seat take its cards, and then sends R_SendAllCard_PaiShowView.
        /// </summary>
        private IEnumerator handleSendAllCard(float s)
        {
            // Switching the object off first when it is already on makes each deal activate it
            // again, so its enable callbacks run even if a previous deal left it on.
            if (tfDeskFaPai.gameObject.activeSelf)
            {
                tfDeskFaPai.gameObject.SetActive(false);
            }
            tfDeskFaPai.gameObject.SetActive(true);

            // The relation event is sent only after the characters have taken their cards, not at
            // the start of the deal.
            yield return new WaitForSeconds(s);
            OnCharaterNaPai();
            HNGame.GetInstance.SendRelation("R_SendAllCard_PaiShowView", null);
        }
        /// <summary>
        /// For each occupied logical seat, plays NaPai and fills the left hand with that seat's
        /// m_byHandCardCount, leaving the right hand empty.
        /// </summary>
        private void OnCharaterNaPai()
        {
            List<bool> existPlay = HNGameLogicTable.Instance.GetExistPlayer();
            for (int i = 0; i < existPlay.Count; i++)
            {
                if (existPlay[i])
                {
                    int viewseat = HNGame.GetInstance.GetViewSeat(i);
                    switch (viewseat)
                    {
                        case 0:
                            LeftCharaterHandle("NaPai");
                            LeftCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[i]);
                            break;
                        case 1:
                            RightCharaterHandle("NaPai");
                            RightCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[i]);
                            break;
                        case 2:
                            SelfCharaterHandle("NaPai");
                            SelfCharaterHandHandle(0, HNGame.GetInstance.m_byHandCardCount[i]);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Puts every occupied seat back to its idle state with both hands empty; table cards are
        /// not touched here.
        /// </summary>
        private void OnCharaterResultPlaneHide()
        {
            List<bool> existPlay = HNGameLogicTable.Instance.GetExistPlayer();
            for (int i = 0; i < existPlay.Count; i++)
            {
                if (existPlay[i])
                {
                    int viewseat = HNGame.GetInstance.GetViewSeat(i);
                    switch (viewseat)
                    {
                        case 0:
                            LeftCharaterHandle("Idle_R");
                            LeftCharaterHandHandle(0, 0);
                            break;
                        case 1:
                            RightCharaterHandle("Idle_L");
                            RightCharaterHandHandle(0, 0);
                            break;
                        case 2:
                            SelfCharaterHandle("Idle_S");
                            SelfCharaterHandHandle(0, 0);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the left or right root when that seat's user stands up. View seat 2 is left
        /// unchanged, so the local character stays on screen.
        /// </summary>
        private void HandleUserUp(HallEvent.HNRoomUserUpEvent data)
        {
            int viewseat = HNGame.GetInstance.GetViewSeat(data.LogicSeat);
            switch (viewseat)
            {
                case 0:
                    tfCharaterLeft.gameObject.SetActive(false);
                    break;
                case 1:
                    tfCharaterRight.gameObject.SetActive(false);
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Requests the entrance effect before the user lookup, so the effect is sent even when no
        /// user with that ID is found; in that case only the character setup is skipped. Otherwise
        /// the seat root is shown first, then the model matching IsBoy, then the seat's ChuChang
        /// state with empty hands.
        /// </summary>
        private void HandelRoomUserSit( HallEvent.HNRoomUserSitEvent data)
        {
            IUserInfo userinfo = HNGameLogicTable.Instance.GetUserByUserID(data.UserID);
            int viewseat = HNGame.GetInstance.GetViewSeat(data.LogicSeat);

            HNGame.GetInstance.SendRelation("R_CharaterViewChuChang_ShapeEffectView", data.LogicSeat);
            if (userinfo == null) return;

            switch (viewseat)
            {
                case 0:
                    tfCharaterLeft.gameObject.SetActive(true);

                    tfgirlLeft.gameObject.SetActive(!userinfo.IsBoy);
                    tfboyLeft.gameObject.SetActive(userinfo.IsBoy);
                    LeftCharaterHandle("ChuChang_R");
                    LeftCharaterHandHandle(0, 0);
                    break;
                case 1:
                    tfCharaterRight.gameObject.SetActive(true);
                    tfboyRight.gameObject.SetActive(userinfo.IsBoy);
                    tfgirlRight.gameObject.SetActive(!userinfo.IsBoy);
                    RightCharaterHandle("ChuChang_L");
                    RightCharaterHandHandle(0, 0);
                    break;
                case 2:
                    tfgirlSelf.gameObject.SetActive(!userinfo.IsBoy);
                    tfboySelf.gameObject.SetActive(userinfo.IsBoy);
                    SelfCharaterHandle("ChuChang_S");
                    SelfCharaterHandHandle(0, 0);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Animates the player who acted and a random other player's reaction. With cards, shape
        /// codes 41 and 39 play ChuZhaDan, more than five cards play ChuLianDui and anything else
        /// plays ChuDanZhangPai, and the hands are updated. With no cards only BuYao plays. For
        /// example, 6 cards of another shape give ChuLianDui and 5 give ChuDanZhangPai.
        /// </summary>
        void HandleOutCardForCharater(OutCardMsg pOutCardResult)
        {
            int viewseat = HNGame.GetInstance.GetViewSeat(pOutCardResult.bDeskStation);
            // The shape is computed before the count check, so the reaction step below also uses
            // it when the count is zero.
            byte shape = HNGame.GetInstance.GetCardShape(pOutCardResult.iCardList, pOutCardResult.iCardCount, false);
            if (pOutCardResult.iCardCount > 0)
            {
                switch (viewseat)
                {
                    case 0:
                        if (shape == 41 || shape == 39)
                        {
                            LeftCharaterHandle("ChuZhaDan");
                        }
                        else if (pOutCardResult.iCardCount > 5)
                        {
                            LeftCharaterHandle("ChuLianDui");
                        }
                        else
                        {
                            LeftCharaterHandle("ChuDanZhangPai");
                        }
                        // The right hand shows the cards just played and the left hand shows the
                        // stored hand count minus them. With 17 stored and 4 played, 4 appear in
                        // the right hand and 13 in the left.
                        LeftCharaterHandHandle(pOutCardResult.iCardCount, HNGame.GetInstance.m_byHandCardCount[pOutCardResult.bDeskStation] - pOutCardResult.iCardCount);
                        break;
                    case 1:
                        if (shape == 41 || shape == 39)
                        {
                            RightCharaterHandle("ChuZhaDan");
                        }
                        else if (pOutCardResult.iCardCount > 5)
                        {
                            RightCharaterHandle("ChuLianDui");
                        }
                        else
                        {
                            RightCharaterHandle("ChuDanZhangPai");
                        }
                        RightCharaterHandHandle(pOutCardResult.iCardCount, HNGame.GetInstance.m_byHandCardCount[pOutCardResult.bDeskStation] - pOutCardResult.iCardCount);
                        break;
                    case 2:
                        if (shape == 41 || shape == 39)
                        {
                            SelfCharaterHandle("ChuZhaDan");
                        }
                        else if (pOutCardResult.iCardCount > 5)
                        {
                            SelfCharaterHandle("ChuLianDui");
                        }
                        else
                        {
                            SelfCharaterHandle("ChuDanZhangPai");
                        }
                        SelfCharaterHandHandle(pOutCardResult.iCardCount, HNGame.GetInstance.m_byHandCardCount[pOutCardResult.bDeskStation] - pOutCardResult.iCardCount);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // A count of zero or below is handled as a pass: the acting seat plays BuYao and
                // its hand-card display is not changed.
                switch (viewseat)
                {
                    case 0:
                        LeftCharaterHandle("BuYao");
                        break;
                    case 1:
                        RightCharaterHandle("BuYao");
                        break;
                    case 2:
                        SelfCharaterHandle("BuYao");
                        break;
                    default:
                        break;
                }

            }


            // Same random choice of one of the other two seats as in the countdown handler:
            // bDeskStation plus 1 or 2, modulo 3.
            int nextseat = pOutCardResult.bDeskStation + UnityEngine.Random.Range(1, 3);
            nextseat = nextseat % 3;
            int nextViewSeat = HNGame.GetInstance.GetViewSeat(nextseat);

            // Order matters. Shape 41 wins over 39, and both win over the count tests. More than
            // five cards gives HaoLiHai and exactly 4 gives HuiWanBu, while any other count, such
            // as 1, 2, 3 or 5, plays no reaction.
            switch (nextViewSeat)
            {
                case 0:
                    if (shape == 41)
                    {
                        LeftCharaterHandle("DaJingYa");
                    }
                    else if (shape == 39)
                    {
                        LeftCharaterHandle("XiaoJingYa");
                    }
                    else if (pOutCardResult.iCardCount > 5)
                    {
                        LeftCharaterHandle("HaoLiHai");
                    }
                    else if (pOutCardResult.iCardCount == 4)
                    {
                        LeftCharaterHandle("HuiWanBu");
                    }
                    break;
                case 1:
                    if (shape == 41)
                    {
                        RightCharaterHandle("DaJingYa");
                    }
                    else if (shape == 39)
                    {
                        RightCharaterHandle("XiaoJingYa");
                    }
                    else if (pOutCardResult.iCardCount > 5)
                    {
                        RightCharaterHandle("HaoLiHai");
                    }
                    else if (pOutCardResult.iCardCount == 4)
                    {
                        RightCharaterHandle("HuiWanBu");
                    }
                    break;
                case 2:
                    if (shape == 41)
                    {
                        SelfCharaterHandle("DaJingYa");
                    }
                    else if (shape == 39)
                    {
                        SelfCharaterHandle("XiaoJingYa");
                    }
                    else if (pOutCardResult.iCardCount > 5)
                    {
                        SelfCharaterHandle("HaoLiHai");
                    }
                    else if (pOutCardResult.iCardCount == 4)
                    {
                        SelfCharaterHandle("HuiWanBu");
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 处理角色手牌
        /// </summary>
        /// <param name="iRightHandCards">右手手牌数量</param>
        /// <param name="iLeftHandCards">左手手牌数量</param>
        void LeftCharaterHandHandle(int iRightHandCards, int iLeftHandCards)
        {
            // All 80 hand-card objects of the seat are switched off first. Then the first
            // iRightHandCards of R and the first iLeftHandCards of L are switched on, for the
            // active model only. Counts above 20 run past the arrays and throw
            // IndexOutOfRangeException, and zero or negative counts leave that hand empty.
            for (int i = 0; i < 20; i++)
            {
                tfBoyLeftLCards[i].gameObject.SetActive(false);
                tfBoyLeftRCards[i].gameObject.SetActive(false);
                tfGirlLeftLCards[i].gameObject.SetActive(false);
                tfGirlLeftRCards[i].gameObject.SetActive(false);
            }
            // The model is chosen by the same tfboyLeft.activeSelf test as LeftCharaterHandle, so
            // visibility must be set before this is called.
            if (tfboyLeft.gameObject.activeSelf)
            {
                for (int i = 0; i < iRightHandCards; i++)
                {
                    tfBoyLeftRCards[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < iLeftHandCards; i++)
                {
                    tfBoyLeftLCards[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < iRightHandCards; i++)
                {
                    tfGirlLeftRCards[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < iLeftHandCards; i++)
                {
                    tfGirlLeftLCards[i].gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 右侧玩家手牌
        /// </summary>
        /// <param name="iRightHandCards"></param>
        /// <param name="iLeftHandCards"></param>

        void RightCharaterHandHandle(int iRightHandCards, int iLeftHandCards)
        {
            // Same steps as the left-seat method, using the right seat's four arrays and
            // tfboyRight.
            for (int i = 0; i < 20; i++)
            {
                tfBoyRightLCards[i].gameObject.SetActive(false);
                tfBoyRightRCards[i].gameObject.SetActive(false);
                tfGirlRightLCards[i].gameObject.SetActive(false);
                tfGirlRightRCards[i].gameObject.SetActive(false);
            }

            if (tfboyRight.gameObject.activeSelf)
            {
                for (int i = 0; i < iRightHandCards; i++)
                {
                    tfBoyRightRCards[i].gameObject.SetActive(true);

                }
                for (int i = 0; i < iLeftHandCards; i++)
                {

                    tfBoyRightLCards[i].gameObject.SetActive(true);

                }
            }
            else
            {
                for (int i = 0; i < iRightHandCards; i++)
                {
                    tfGirlRightRCards[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < iLeftHandCards; i++)
                {
                    tfGirlRightLCards[i].gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 自己玩家手牌
        /// </summary>
        /// <param name="iRightHandCards"></param>
        /// <param name="iLeftHandCards"></param>
        void SelfCharaterHandHandle(int iRightHandCards, int iLeftHandCards)
        {
            // Same steps as the left-seat method, using the self seat's four arrays and tfboySelf.
            for (int i = 0; i < 20; i++)
            {
                tfBoySelfLCards[i].gameObject.SetActive(false);
                tfBoySelfRCards[i].gameObject.SetActive(false);
                tfGirlSelfLCards[i].gameObject.SetActive(false);
                tfGirlSelfRCards[i].gameObject.SetActive(false);
            }
            if (tfboySelf.gameObject.activeSelf)
            {
                for (int i = 0; i < iRightHandCards; i++)
                {
                    tfBoySelfRCards[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < iLeftHandCards; i++)
                {
                    tfBoySelfLCards[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < iRightHandCards; i++)
                {
                    tfGirlSelfRCards[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < iLeftHandCards; i++)
                {
                    tfGirlSelfLCards[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        ///  左侧玩家操作
        /// </summary>
        /// <param name="aniName"></param>
        void LeftCharaterHandle(string aniName)
        {
            // Picks the boy animator when the boy container is active and the girl's otherwise,
            // which also covers the case where neither is active. Animator.Play switches that
            // animator to the named state, so aniName must be a state in its controller.
            Animator pAni = null;
            if (tfboyLeft.gameObject.activeSelf)
            {
                pAni = aniCharaterBoyLeft;
            }
            else
            {
                pAni = aniCharaterGirlLeft;
            }
            if (pAni == null)
            {
                Debug.LogError("Ani is Null");
            }
            pAni.Play(aniName);
        }
        /// <summary>
        /// Same selection as LeftCharaterHandle, for the right seat.
        /// </summary>
        void RightCharaterHandle(string aniName)
        {
            Animator pAni = null;
            if (tfboyRight.gameObject.activeSelf)
            {
                pAni = aniCharaterBoyRight;
            }
            else
            {
                pAni = aniCharaterGirlRight;
            }
            if (pAni == null)
            {
                Debug.LogError("Ani is Null");
            }
            pAni.Play(aniName);
        }
        /// <summary>
        /// Same selection as LeftCharaterHandle, for the self seat.
        /// </summary>
        void SelfCharaterHandle(string aniName)
        {
            Animator pAni = null;
            if (tfboySelf.gameObject.activeSelf)
            {
                pAni = aniCharaterBoySelf;
            }
            else
            {
                pAni = aniCharaterGirlSelf;
            }
            if (pAni == null)
            {
                Debug.LogError("Ani is Null");
            }
            pAni.Play(aniName);
        }

        #endregion


        /// <summary>
        /// Next free table slot for the play being laid out. ShowDeskPai resets it to 0 and each
        /// InitDeskPai call advances it by one, so a single play fills slots 0, 1, 2 and onward, up
        /// to slot 19.
        /// </summary>
        int paiXuIndex = 0;
        /// <summary>
        /// 玩家展示出牌
        /// </summary>
        /// <param name="node"></param>
        IEnumerator ShowDeskPai(OutCardMsg node)
        {
            // Yielding once moves the placement out of the Execute call and into a later frame.
            yield return new WaitForSeconds(0);
            // The index is shared, so it is reset after the yield and each play starts again from
            // slot 0.
            paiXuIndex = 0;

            // Cards are placed in iCardList order; a play of 3 cards uses slots 0, 1 and 2 of the
            // acting seat's table group.
            for (int i = 0; i < node.iCardCount; i++)
            {
                InitDeskPai(node.bDeskStation, node.iCardList[i]);
            }
        }


        /// <summary>
        /// 桌子图片
        /// </summary>
        static Dictionary<string, int> kp;

        /// <summary>
        /// Loads the prefab named by the card value and places it at the current slot's pose under
        /// the slot's parent. It then renames the card DeskPai so DeleteDeskPai can find it. The
        /// slot markers themselves serve only for their pose and parent.
        /// </summary>
        void InitDeskPai(int seat, int paiIndex)
        {
            int viewseat = HNGame.GetInstance.GetViewSeat(seat);
            Transform tfParent = null;
            switch (viewseat)
            {
                case 0:
                    // A play of more than 20 cards would push paiXuIndex to 20 and index past the
                    // slot arrays.
                    tfParent = tfCardLeftDemos[paiXuIndex];
                    break;
                case 1:
                    tfParent = tfCardRightDemos[paiXuIndex];
                    break;
                case 2:
                    tfParent = tfCardSelfDemos[paiXuIndex];
                    break;
                default:
                    break;
            }

            // The prefab path is built from the card value itself, so every value that can appear
            // in iCardList needs a matching pai_ prefab under cards__.
            Transform pCard = HNSingleton<HNResoucesLoader>.GetInstance.LoadScenePrefab("cards__/pai_"+paiIndex, tfParent.parent).transform;              
            pCard.name = "DeskPai";
            // Position is copied in world space but rotation and scale locally; these match the
            // slot only because the card shares the slot's parent.
            pCard.transform.parent = tfParent.parent;
            pCard.transform.position = tfParent.position;
            pCard.transform.localRotation = tfParent.localRotation;
            pCard.transform.localScale = tfParent.localScale;
            pCard.gameObject.SetActive(true); 

            paiXuIndex++;
        }

        /// <summary>
        /// Removes every child named DeskPai under the parent of the seat's slot 0, which is where
        /// InitDeskPai parents the cards. The card_ slot markers keep their own names and stay.
        /// </summary>
        void DeleteDeskPai(int seat)
        {
            int viewseat = HNGame.GetInstance.GetViewSeat(seat);

            Transform pPai = null;
            switch (viewseat)
            {
                case 0:
                    pPai = tfCardLeftDemos[0];
                    break;
                case 1:
                    pPai = tfCardRightDemos[0];
                    break;
                case 2:
                    pPai = tfCardSelfDemos[0];
                    break;
                default:
                    break;
            }
            // A view seat outside 0 to 2 leaves pPai null, and nothing is removed.
            if (pPai == null)
            {
                return;
            }
            foreach (Transform item in pPai.parent)
            {
                if (item.name == "DeskPai")
                {
                    // Destroy takes effect at the end of the frame, so removing children here does
                    // not disturb the foreach over the parent.
                    GameObject.Destroy(item.gameObject);
                }
            }
        }
    }
}
