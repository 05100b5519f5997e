/*
 * Plays the visual effects and voice clips shown at each seat when cards are played, when a
 * character enters, and when the PlayingTurnTimeDown event arrives. Awake looks up every effect
 * object once under three child roots: FX (1) serves view seat 0, FX (2) serves view seat 1, and
 * FX serves view seat 2. Execute unpacks the payload of each registered event and routes it to a
 * handler. The card handler runs as a coroutine: it classifies the cards through HNGame, picks an
 * effect and voice clip by shape and view seat, then updates HNGame's turn counter and stored base
 * cards. Every effect is started through PlayEffect, which restarts an effect that is already
 * showing.
 */
using System;
using UnityEngine;
using System.Collections;
using ShareData;
using System.Collections.Generic;

namespace LanbeLia
{
    /// <summary>
    /// Overrides Name, RegisterEvents and Execute from HNView and adds Unity's Awake. All of its
    /// own state is the set of Transform fields that Awake fills.
    /// </summary>
    public class HNShapeEffectView : HNView
    {
        public HNShapeEffectView()
            : base()
        {

        }

        public override string Name
        {
            get
            {
                return "V_ShapeEffectView";
            }
        }

        /// <summary>
        /// Each string added here must match a case label in Execute exactly, or the event is
        /// registered and then silently ignored by the default branch.
        /// </summary>
        public override void RegisterEvents()
        {
            AttationEvents.Add("R_OutCardMsgResult_ShapeEffectView");
            AttationEvents.Add("R_PlayingTurnTimeDown_ShapeEffectView");
            AttationEvents.Add("R_CharaterViewChuChang_ShapeEffectView");
        }

        /// <summary>
        /// Each case casts the payload to the type its handler needs. Only the card-result event is
        /// deferred through a coroutine; the other two play their effect before Execute returns.
        /// </summary>
        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_OutCardMsgResult_ShapeEffectView":
                    // The cast does no conversion, so this event's payload must already be an
                    // OutCardMsg.
                    OutCardMsg outCardResult = (OutCardMsg)data;
                    StartCoroutine(UserOutCardResult_Effect(outCardResult));
                    break;
                case "R_PlayingTurnTimeDown_ShapeEffectView":
                    // Unboxing requires a boxed int exactly: a boxed byte or long throws
                    // InvalidCastException, and a null payload throws NullReferenceException.
                    int seatNumChaozhuaKuang = (int)data;
                    OnCharaterViewShapeEffectView(seatNumChaozhuaKuang);
                    break;
                case "R_CharaterViewChuChang_ShapeEffectView":
                    int seatNumChuchang = (int)data;
                    OnCharaterViewChuChuang(seatNumChuchang);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Effects for view seat 2, found under the "FX" child. They are chosen whenever a handler
        /// resolves a seat to 2, or to any value other than 0 or 1 in the card handler.
        /// </summary>
        Transform tfShunziSelf;
        Transform tfFeijiSelf;
        Transform tfLianduiSelf;
        Transform tfXiaoWangSelf;
        Transform tfDaWangSelf;
        Transform tfZhadanSelf;
        Transform tfWangzhaSelf;
        Transform tfFeiji2Self;
        Transform tfSandai1Self;
        Transform tfSandai2Self;
        Transform tfTongyon0Self;
        Transform tfTongyon1Self;
        Transform tfTongyon2Self;
        Transform tfX2Self;
        Transform tfBoyChuChangSelf;
        Transform tfGirlChuChangSelf;
        Transform tfBoyZhuaKuangSelf;
        Transform tfGirlZhuaKuangSelf;

        /// <summary>
        /// Effects for view seat 0, found under the "FX (1)" child.
        /// </summary>
        Transform tfShunziLeft;
        Transform tfFeijiLeft;
        Transform tfLianduiLeft;
        Transform tfXiaoWangLeft;
        Transform tfDaWangLeft;
        Transform tfZhadanLeft;
        Transform tfWangzhaLeft;
        Transform tfFeiji2Left;
        Transform tfSandai1Left;
        Transform tfSandai2Left;
        Transform tfTongyon0Left;
        Transform tfTongyon1Left;
        Transform tfTongyon2Left;
        Transform tfX2Left;
        Transform tfBoyChuChangLeft;
        Transform tfGirlChuChangLeft;
        Transform tfBoyZhuaKuangLeft;
        Transform tfGirlZhuaKuangLeft;

        /// <summary>
        /// Effects for view seat 1, found under the "FX (2)" child.
        /// </summary>
        Transform tfShunziRight;
        Transform tfFeijiRight;
        Transform tfLianduiRight;
        Transform tfXiaoWangRight;
        Transform tfDaWangRight;
        Transform tfZhadanRight;
        Transform tfWangzhaRight;
        Transform tfFeiji2Right;
        Transform tfSandai1Right;
        Transform tfSandai2Right;
        Transform tfTongyon0Right;
        Transform tfTongyon1Right;
        Transform tfTongyon2Right;
        Transform tfX2Right;
        Transform tfBoyChuChangRight;
        Transform tfGirlChuChangRight;
        Transform tfBoyZhuaKuangRight;
        Transform tfGirlZhuaKuangRight;
        /// <summary>
        /// Resolves every effect by a path relative to this object. A missing child only logs an
        /// error and leaves its field null, so the game keeps running until a handler selects that
        /// effect and PlayEffect dereferences the null. Awake must have run before any handler
        /// plays an effect.
        /// </summary>
        void Awake()
        {
            // A slash in Transform.Find walks one level per segment. Names must match the
            // hierarchy exactly, including the space and parentheses in "FX (1)".
            tfShunziLeft = transform.Find("FX (1)/shunzi");
            if (tfShunziLeft == null)
                Debug.LogError("No Such Object");
            tfFeijiLeft = transform.Find("FX (1)/feiji");
            if (tfFeijiLeft == null)
                Debug.LogError("No Such Object");
            tfLianduiLeft = transform.Find("FX (1)/liandui");
            if (tfLianduiLeft == null)
                Debug.LogError("No Such Object");
            tfXiaoWangLeft = transform.Find("FX (1)/xiaowang");
            if (tfXiaoWangLeft == null)
                Debug.LogError("No Such Object");
            tfDaWangLeft = transform.Find("FX (1)/dawang");
            if (tfDaWangLeft == null)
                Debug.LogError("No Such Object");
            tfZhadanLeft = transform.Find("FX (1)/zhadan");
            if (tfZhadanLeft == null)
                Debug.LogError("No Such Object");
            tfWangzhaLeft = transform.Find("FX (1)/wangzha");
            if (tfWangzhaLeft == null)
                Debug.LogError("No Such Object");
            tfFeiji2Left = transform.Find("FX (1)/feiji2");
            if (tfFeiji2Left == null)
                Debug.LogError("No Such Object");
            tfSandai1Left = transform.Find("FX (1)/sandai1");
            if (tfSandai1Left == null)
                Debug.LogError("No Such Object");
            tfSandai2Left = transform.Find("FX (1)/sandai2");
            if (tfSandai2Left == null)
                Debug.LogError("No Such Object");
            // The three tongyon objects are the three tiers PlayDefaultEffect picks between by
            // turn count. Their child names differ only by the " (1)" and " (2)" suffixes.
            tfTongyon0Left = transform.Find("FX (1)/tongyon");
            if (tfTongyon0Left == null)
                Debug.LogError("No Such Object");
            tfTongyon1Left = transform.Find("FX (1)/tongyon (1)");
            if (tfTongyon1Left == null)
                Debug.LogError("No Such Object");
            tfTongyon2Left = transform.Find("FX (1)/tongyon (2)");
            if (tfTongyon2Left == null)
                Debug.LogError("No Such Object");
            tfX2Left = transform.Find("FX (1)/x2");
            if (tfX2Left == null)
                Debug.LogError("No Such Object");
            // The chuchang and zhuakuang objects come as boy and girl pairs, chosen at play time
            // by the player's IsBoy flag.
            tfBoyChuChangLeft = transform.Find("FX (1)/chuchang_boy");
            if(tfBoyChuChangLeft ==null)
                Debug.LogError("No Such Object");
            tfGirlChuChangLeft = transform.Find("FX (1)/chuchang_girl");
            if (tfGirlChuChangLeft == null)
                Debug.LogError("No Such Object");
            tfBoyZhuaKuangLeft = transform.Find("FX (1)/zhuakuang_boy");
            if (tfBoyZhuaKuangLeft == null)
                Debug.LogError("No Such Object");
            tfGirlZhuaKuangLeft = transform.Find("FX (1)/zhuakuang_girl");
            if (tfGirlZhuaKuangLeft == null)
                Debug.LogError("No Such Object");

            // Same eighteen names as the block above, now under the "FX (2)" root.
            tfShunziRight = transform.Find("FX (2)/shunzi");
            if (tfShunziRight == null)
                Debug.LogError("No Such Object");
            tfFeijiRight = transform.Find("FX (2)/feiji");
            if (tfFeijiRight == null)
                Debug.LogError("No Such Object");
            tfLianduiRight = transform.Find("FX (2)/liandui");
            if (tfLianduiRight == null)
                Debug.LogError("No Such Object");
            tfXiaoWangRight = transform.Find("FX (2)/xiaowang");
            if (tfXiaoWangRight == null)
                Debug.LogError("No Such Object");
            tfDaWangRight = transform.Find("FX (2)/dawang");
            if (tfDaWangRight == null)
                Debug.LogError("No Such Object");
            tfZhadanRight = transform.Find("FX (2)/zhadan");
            if (tfZhadanRight == null)
                Debug.LogError("No Such Object");
            tfWangzhaRight = transform.Find("FX (2)/wangzha");
            if (tfWangzhaRight == null)
                Debug.LogError("No Such Object");
            tfFeiji2Right = transform.Find("FX (2)/feiji2");
            if (tfFeiji2Right == null)
                Debug.LogError("No Such Object");
            tfSandai1Right = transform.Find("FX (2)/sandai1");
            if (tfSandai1Right == null)
                Debug.LogError("No Such Object");
            tfSandai2Right = transform.Find("FX (2)/sandai2");
            if (tfSandai2Right == null)
                Debug.LogError("No Such Object");
            tfTongyon0Right = transform.Find("FX (2)/tongyon");
            if (tfTongyon0Right == null)
                Debug.LogError("No Such Object");
            tfTongyon1Right = transform.Find("FX (2)/tongyon (1)");
            if (tfTongyon1Right == null)
                Debug.LogError("No Such Object");
            tfTongyon2Right = transform.Find("FX (2)/tongyon (2)");
            if (tfTongyon2Right == null)
                Debug.LogError("No Such Object");
            tfX2Right = transform.Find("FX (2)/x2");
            if (tfX2Right == null)
                Debug.LogError("No Such Object");
            tfBoyChuChangRight = transform.Find("FX (2)/chuchang_boy");
            if (tfBoyChuChangRight == null)
                Debug.LogError("No Such Object");
            tfGirlChuChangRight = transform.Find("FX (2)/chuchang_girl");
            if (tfGirlChuChangRight == null)
                Debug.LogError("No Such Object");
            tfBoyZhuaKuangRight = transform.Find("FX (2)/zhuakuang_boy");
            if (tfBoyZhuaKuangRight == null)
                Debug.LogError("No Such Object");
            tfGirlZhuaKuangRight = transform.Find("FX (2)/zhuakuang_girl");
            if (tfGirlZhuaKuangRight == null)
                Debug.LogError("No Such Object");

            // Same eighteen names again, now under the "FX" root without a suffix.
            tfShunziSelf = transform.Find("FX/shunzi");
            if (tfShunziSelf == null)
                Debug.LogError("No Such Object");
            tfFeijiSelf = transform.Find("FX/feiji");
            if (tfFeijiSelf == null)
                Debug.LogError("No Such Object");
            tfLianduiSelf = transform.Find("FX/liandui");
            if (tfLianduiSelf == null)
                Debug.LogError("No Such Object");
            tfXiaoWangSelf = transform.Find("FX/xiaowang");
            if (tfXiaoWangSelf == null)
                Debug.LogError("No Such Object");
            tfDaWangSelf = transform.Find("FX/dawang");
            if (tfDaWangSelf == null)
                Debug.LogError("No Such Object");
            tfZhadanSelf = transform.Find("FX/zhadan");
            if (tfZhadanSelf == null)
                Debug.LogError("No Such Object");
            tfWangzhaSelf = transform.Find("FX/wangzha");
            if (tfWangzhaSelf == null)
                Debug.LogError("No Such Object");        
            tfFeiji2Self = transform.Find("FX/feiji2");
            if (tfFeiji2Self == null)
                Debug.LogError("No Such Object");
            tfSandai1Self = transform.Find("FX/sandai1");
            if (tfSandai1Self == null)
                Debug.LogError("No Such Object");
            tfSandai2Self = transform.Find("FX/sandai2");
            if (tfSandai2Self == null)
                Debug.LogError("No Such Object");
            tfTongyon0Self = transform.Find("FX/tongyon");
            if (tfTongyon0Self == null)
                Debug.LogError("No Such Object");
            tfTongyon1Self = transform.Find("FX/tongyon (1)");
            if (tfTongyon1Self == null)
                Debug.LogError("No Such Object");
            tfTongyon2Self = transform.Find("FX/tongyon (2)");
            if (tfTongyon2Self == null)
                Debug.LogError("No Such Object");
            tfX2Self = transform.Find("FX/x2");
            if (tfX2Self == null)
                Debug.LogError("No Such Object");

            tfBoyChuChangSelf = transform.Find("FX/chuchang_boy");
            if (tfBoyChuChangSelf == null)
                Debug.LogError("No Such Object");
            tfGirlChuChangSelf = transform.Find("FX/chuchang_girl");
            if (tfGirlChuChangSelf == null)
                Debug.LogError("No Such Object");
            tfBoyZhuaKuangSelf = transform.Find("FX/zhuakuang_boy");
            if (tfBoyZhuaKuangSelf == null)
                Debug.LogError("No Such Object");
            tfGirlZhuaKuangSelf = transform.Find("FX/zhuakuang_girl");
            if (tfGirlZhuaKuangSelf == null)
                Debug.LogError("No Such Object");
        }


        /// <summary>
        /// Handles the CharaterViewChuChang event. The absolute seat goes through two lookups:
        /// GetViewSeat picks the screen position, and GetUserByDeskStation supplies the player
        /// whose IsBoy flag picks the boy or girl variant.
        /// </summary>
        private void OnCharaterViewChuChuang(int seatIndex)
        {
            int viewSeat = HNGame.GetInstance.GetViewSeat(seatIndex);
            var player = HNGameLogicTable.Instance.GetUserByDeskStation(seatIndex);
            // With no user at that desk station, nothing plays. This also skips the view-seat
            // switch entirely.
            if (player != null)
            {
                // Only view seats 0, 1 and 2 play anything. Any other value falls to default and
                // is ignored, unlike the card handler, which sends every other value to the seat-2
                // effects.
                switch (viewSeat)
                {
                    case 0:
                        if (player.IsBoy)
                        {
                            PlayEffect(tfBoyChuChangLeft);
                        }
                        else
                        {
                            PlayEffect(tfGirlChuChangLeft);
                        }
                        break;
                    case 1:
                        if (player.IsBoy)
                        {
                            PlayEffect(tfBoyChuChangRight);
                        }
                        else
                        {
                            PlayEffect(tfGirlChuChangRight);
                        }
                        break;
                    case 2:
                        if (player.IsBoy)
                        {
                            PlayEffect(tfBoyChuChangSelf);
                        }
                        else
                        {
                            PlayEffect(tfGirlChuChangSelf);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the PlayingTurnTimeDown event with the same seat-to-player logic as the entry
        /// handler, but plays the zhuakuang objects instead of the chuchang ones.
        /// </summary>
        private void OnCharaterViewShapeEffectView(int seatIndex)
        {
            int viewSeat = HNGame.GetInstance.GetViewSeat(seatIndex);
            var player = HNGameLogicTable.Instance.GetUserByDeskStation(seatIndex);
            if (player != null)
            {
                switch (viewSeat)
                {
                    case 0:
                        if (player.IsBoy)
                        {
                            PlayEffect(tfBoyZhuaKuangLeft);
                        }
                        else
                        {
                            PlayEffect(tfGirlZhuaKuangLeft);
                        }
                        break;
                    case 1:
                        if (player.IsBoy)
                        {
                            PlayEffect(tfBoyZhuaKuangRight);
                        }
                        else
                        {
                            PlayEffect(tfGirlZhuaKuangRight);
                        }
                        break;
                    case 2:
                        if (player.IsBoy)
                        {
                            PlayEffect(tfBoyZhuaKuangSelf);
                        }
                        else
                        {
                            PlayEffect(tfGirlZhuaKuangSelf);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// For a non-empty play, it starts the generic out-card sound, then branches on the shape
        /// code from GetCardShape. Most branches play an effect at the player's view seat and a
        /// voice clip whose key is the seat's GetAudioStr prefix plus a fixed suffix. Afterwards it
        /// records the play in HNGame's shared state. An empty play is treated as a pass and only
        /// plays a voice clip.
        /// </summary>
        IEnumerator UserOutCardResult_Effect(OutCardMsg pOutCardResult)
        {
            // StartCoroutine runs the body up to the first yield at once. Yielding here makes all
            // effect, sound and state work happen after Execute has returned.
            yield return new WaitForSeconds(0f);

            // A count of zero takes the pass branch. That branch neither increments iNewTurnNum
            // nor touches the stored base cards.
            if (pOutCardResult.iCardCount > 0)
            {
                // The returned byte is matched against the case labels below. Any code without a
                // label goes to default, which plays only the turn-count-based default effect.
                byte cardtype = HNGame.GetInstance.GetCardShape(pOutCardResult.iCardList, pOutCardResult.iCardCount, false);
                // Taken from the first card only. It is used solely to build voice keys for pairs
                // and single cards.
                int cardNum = HNGame.GetInstance.GetCardNum(pOutCardResult.iCardList[0]);
                // In every branch of the switch below, 0 selects the Left effect, 1 selects Right,
                // and any other value selects Self.
                int seatView = HNGame.GetInstance.GetViewSeat(pOutCardResult.bDeskStation);
                AudioClip clipOutCard = HNResoucesLoader.GetInstance.LoadAudio("OutCardSound");
                // Started for every non-empty play, before any shape-specific clip. A bomb
                // therefore starts three clips in order: this one, "bomb", then the seat-voiced
                // clip.
                HNAudioManager.Instance.Play(clipOutCard, false, 0);
                switch (cardtype)
                {


                    case 39://炸弹

                        AudioClip clipZha = HNResoucesLoader.GetInstance.LoadAudio("bomb");
                        HNAudioManager.Instance.Play(clipZha, false, 0);

                        if (seatView == 0)
                        {
                            PlayEffect(tfZhadanLeft);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfZhadanRight);
                        }
                        else
                        {
                            PlayEffect(tfZhadanSelf);
                        }
                        // Voice keys are the seat's audio prefix with a suffix appended. For
                        // example, a prefix of "P" gives "Pzhadan", which is then loaded by name.
                        AudioClip clipdz = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "zhadan");
                        HNAudioManager.Instance.Play(clipdz, false, 0);

                        break;
                    // Uses the same sound and voice pattern as the bomb case, with the wangzha
                    // effect objects and the "wangzha" voice suffix.
                    case 41://王炸
                        AudioClip clipZhaWang = HNResoucesLoader.GetInstance.LoadAudio("bomb");
                        HNAudioManager.Instance.Play(clipZhaWang, false, 0);

                        if (seatView == 0)
                        {
                            PlayEffect(tfWangzhaLeft);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfWangzhaRight);
                        }
                        else
                        {
                            PlayEffect(tfWangzhaSelf);
                        }
                        AudioClip clipwz = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "wangzha");
                        HNAudioManager.Instance.Play(clipwz, false, 0);

                        break;
                    // Shape and pair-sequence plays use only the visual effect and the voice clip,
                    // with no extra generic sound besides the out-card one.
                    case 4://顺子
                        if (seatView == 0)
                        {
                            PlayEffect(tfShunziLeft);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfShunziRight);
                        }
                        else
                        {
                            PlayEffect(tfShunziSelf);
                        }
                        AudioClip clip = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "shunzi");
                        HNAudioManager.Instance.Play(clip, false, 0);
                        break;
                    case 12://连对
                        if (seatView == 0)
                        {
                            PlayEffect(tfLianduiLeft);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfLianduiRight);
                        }
                        else
                        {
                            PlayEffect(tfLianduiSelf);
                        }
                        AudioClip cliplld = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "liandui");
                        HNAudioManager.Instance.Play(cliplld, false, 0);
                        break;
                    // Shape 14 plays the feiji effect with the "feiji" voice suffix. Shapes 16 and
                    // 20 below share the same effect but use a different voice suffix.
                    case 14:
                        AudioClip clipFeiji = HNResoucesLoader.GetInstance.LoadAudio("feiji");
                        HNAudioManager.Instance.Play(clipFeiji, false, 0);

                        if (seatView == 0)
                        {
                            PlayEffect(tfFeijiLeft);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfFeijiRight);
                        }
                        else
                        {
                            PlayEffect(tfFeijiSelf);
                        }

                        AudioClip cliplld1 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "feiji");
                        HNAudioManager.Instance.Play(cliplld1, false, 0);
                        break;

                    // Both labels fall into one body, so shapes 16 and 20 are indistinguishable on
                    // screen and in sound.
                    case 16:
                    case 20://飞机带两张
                        AudioClip clipFeiji1 = HNResoucesLoader.GetInstance.LoadAudio("feiji");
                        HNAudioManager.Instance.Play(clipFeiji1, false, 0);

                        if (seatView == 0)
                        {
                            PlayEffect(tfFeijiLeft);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfFeijiRight);
                        }
                        else
                        {
                            PlayEffect(tfFeijiSelf);
                        }
                        AudioClip clipFeiji11 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "feijidaichibang");
                        HNAudioManager.Instance.Play(clipFeiji11, false, 0);
                        break;
                    // Shape 26 and shapes 24 and 25 below all use the feiji2 objects and the
                    // generic "feiji" sound. They differ only in the voice suffix: "sidailiangdui"
                    // here and "sidaier" below.
                    case 26:
                        AudioClip clipFeiji2 = HNResoucesLoader.GetInstance.LoadAudio("feiji");
                        HNAudioManager.Instance.Play(clipFeiji2, false, 0);

                        if (seatView == 0)
                        {
                            PlayEffect(tfFeiji2Left);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfFeiji2Right);
                        }
                        else
                        {
                            PlayEffect(tfFeiji2Self);
                        }
                        AudioClip clipFeiji21 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "sidailiangdui");
                        HNAudioManager.Instance.Play(clipFeiji21, false, 0);
                        break;
                    case 24:
                    case 25:
                        AudioClip clipFeiji3 = HNResoucesLoader.GetInstance.LoadAudio("feiji");
                        HNAudioManager.Instance.Play(clipFeiji3, false, 0);

                        if (seatView == 0)
                        {
                            PlayEffect(tfFeiji2Left);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfFeiji2Right);
                        }
                        else
                        {
                            PlayEffect(tfFeiji2Self);
                        }
                        AudioClip clipFeiji31 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "sidaier");
                        HNAudioManager.Instance.Play(clipFeiji31, false, 0);
                        break;
                    // Three-with-one plays the sandai1 effect, while shapes 9 and 10 share the
                    // sandai2 effect and the "sandaiyidui" voice.
                    case 8://三张带一张
                        if (seatView == 0)
                        {
                            PlayEffect(tfSandai1Left);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfSandai1Right);
                        }
                        else
                        {
                            PlayEffect(tfSandai1Self);
                        }
                        AudioClip clipSan = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "sandaiyi");
                        HNAudioManager.Instance.Play(clipSan, false, 0);
                        break;
                    case 9:
                    case 10://三张带一对
                        if (seatView == 0)
                        {
                            PlayEffect(tfSandai2Left);
                        }
                        else if (seatView == 1)
                        {
                            PlayEffect(tfSandai2Right);
                        }
                        else
                        {
                            PlayEffect(tfSandai2Self);
                        }
                        AudioClip clipSan1 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "sandaiyidui");
                        HNAudioManager.Instance.Play(clipSan1, false, 0);
                        break;

                    // A pair shows no effect. Only the voice plays, keyed by prefix + "dui" +
                    // cardNum; for example, a cardNum of 7 gives the prefix followed by "dui7".
                    case 2://对牌
                        AudioClip clip1 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "dui" + cardNum);
                        HNAudioManager.Instance.Play(clip1, false, 0);
                        break;
                    // A single card is first checked against specifier 78, then against 79,
                    // through TackOutBySpecifyCard. A nonzero count selects the xiaowang or dawang
                    // effect respectively; otherwise the default effect plays. Every path then
                    // plays the voice keyed by prefix + cardNum.
                    case 1://单牌
                        int kingcount = 0;
                        // The 8-byte buffer and kingcount are shared by both TackOutBySpecifyCard
                        // calls. kingcount is passed by reference and is not reset between them.
                        byte[] bCardBuf = new byte[8];
                        byte count = HNGame.GetInstance.TackOutBySpecifyCard(pOutCardResult.iCardList, pOutCardResult.iCardCount, bCardBuf, ref kingcount, 78);

                        // The 79 check runs only when the 78 check returned zero, so at most one
                        // of the two effects plays for a single card.
                        if( count != 0)
                        {
                            if (seatView == 0)
                            {
                                PlayEffect(tfXiaoWangLeft);
                            }
                            else if (seatView == 1)
                            {
                                PlayEffect(tfXiaoWangRight);
                            }
                            else
                            {
                                PlayEffect(tfXiaoWangSelf);
                            }
                            AudioClip cliplsp1111 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + cardNum);
                            HNAudioManager.Instance.Play(cliplsp1111, false, 0);
                        }
                        else
                        {
                            count = HNGame.GetInstance.TackOutBySpecifyCard(pOutCardResult.iCardList , pOutCardResult.iCardCount , bCardBuf , ref kingcount, 79);
                            if( count != 0 )
                            {
                                if (seatView == 0)
                                {
                                    PlayEffect(tfDaWangLeft);
                                }
                                else if (seatView == 1)
                                {
                                    PlayEffect(tfDaWangRight);
                                }
                                else
                                {
                                    PlayEffect(tfDaWangSelf);
                                }
                                AudioClip cliplsp1111 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + cardNum);
                                HNAudioManager.Instance.Play(cliplsp1111, false, 0);
                            }
                            else
                            {
                                // PlayDefaultEffect can start its own "dani" clip. When
                                // iNewTurnNum is above zero, a plain single card therefore starts
                                // two voice clips, that one followed by the card-number clip.
                                PlayDefaultEffect(pOutCardResult.bDeskStation);
                                AudioClip cliplsp1111 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + cardNum);
                                HNAudioManager.Instance.Play(cliplsp1111, false, 0);
                            }
                        }
                        break;
                    // No shape voice is played here. The only voice comes from PlayDefaultEffect,
                    // and only when iNewTurnNum is not zero.
                    default:

                        PlayDefaultEffect(pOutCardResult.bDeskStation);
                        break;
                }
                // Incremented after the switch, so any PlayDefaultEffect call above saw the count
                // from before this play. Only non-empty plays advance it.
                HNGame.GetInstance.iNewTurnNum++;

                // Replaces HNGame's stored play with this one. The count field, not the array
                // length, marks how much of m_byBaseCardList is current.
                HNGame.GetInstance.m_byBaseCardCount = (byte)pOutCardResult.iCardCount;
                // Copies only the first iCardCount entries, so entries left from an earlier,
                // longer play stay in the array past that count. ConstrainedCopy throws
                // ArgumentException instead of copying if iCardCount exceeds either array's
                // length.
                Array.ConstrainedCopy(pOutCardResult.iCardList, 0, HNGame.GetInstance.m_byBaseCardList, 0, pOutCardResult.iCardCount);
            }
            else
            {
                // The int overload of Random.Range excludes its upper bound, so the suffix is 1,
                // 2, 3 or 4. For example, a draw of 3 loads the prefix followed by "buyao3".
                AudioClip clip = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(pOutCardResult.bDeskStation) + "buyao" + UnityEngine.Random.Range(1, 5));
                HNAudioManager.Instance.Play(clip, false, 0);
            }
        }

        /// <summary>
        /// Starts or restarts an effect by switching its GameObject on. The object is never
        /// switched off here, so it stays active until something else disables it.
        /// </summary>
        private void PlayEffect(Transform tfEff)
        {
            // Turning an already-active object off first makes the following SetActive(true) a
            // real activation. Unity then runs the object's enable callbacks again, so a repeat
            // play restarts the effect rather than doing nothing.
            if (tfEff.gameObject.activeSelf)
            {
                tfEff.gameObject.SetActive(false);
            }
            tfEff.gameObject.SetActive(true);
        }

        /// <summary>
        /// Chooses among the three tongyon tiers using HNGame's iNewTurnNum, read before the card
        /// handler increments it. The seat is converted to a view seat the same way the card
        /// handler does it, with any value other than 0 or 1 using the Self objects.
        /// </summary>
        private void PlayDefaultEffect(int seat)
        {
            int seatView = HNGame.GetInstance.GetViewSeat(seat);
            // A count of exactly zero plays the first tier with no voice clip.
            if (HNGame.GetInstance.iNewTurnNum == 0)
            {
                if (seatView == 0)
                {
                    PlayEffect(tfTongyon0Left);
                }
                else if (seatView == 1)
                {
                    PlayEffect(tfTongyon0Right);
                }
                else
                {
                    PlayEffect(tfTongyon0Self);
                }
            }
            else if (HNGame.GetInstance.iNewTurnNum < 3 && HNGame.GetInstance.iNewTurnNum > 0)
            {
                // A count of 1 or 2 lands here and plays the second tier.
                if (seatView == 0)
                {
                    PlayEffect(tfTongyon1Left);
                }
                else if (seatView == 1)
                {
                    PlayEffect(tfTongyon1Right);
                }
                else
                {
                    PlayEffect(tfTongyon1Self);
                }
                // Random.Range(1, 4) yields 1, 2 or 3. For example, a draw of 2 loads the seat
                // prefix followed by "dani2".
                AudioClip cliplsp1111 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(seat) + "dani" + UnityEngine.Random.Range(1, 4));
                HNAudioManager.Instance.Play(cliplsp1111, false, 0);
            }
            else
            {
                // Reached for a count of 3 or more, and also for any negative count, since neither
                // earlier test accepts one.
                if (seatView == 0)
                {
                    PlayEffect(tfTongyon2Left);
                }
                else if (seatView == 1)
                {
                    PlayEffect(tfTongyon2Right);
                }
                else
                {
                    PlayEffect(tfTongyon2Self);
                }
                // Uses the same "dani" key and the same 1–3 range as the second tier; only the
                // effect object differs.
                AudioClip cliplsp1111 = HNResoucesLoader.GetInstance.LoadAudio(HNGame.GetInstance.GetAudioStr(seat) + "dani" + UnityEngine.Random.Range(1, 4));
                HNAudioManager.Instance.Play(cliplsp1111, false, 0);
            }
        }
    }
  
}
