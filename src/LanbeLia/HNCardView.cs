/*
 * Turns one card of the hand into a UI element that can be clicked or drag-selected. CardBind
 * stores the card data, sets its face from HNStaticView.BigPais and connects the pointer events to
 * private handlers. Pointer down stores the card id in HNGame.iMouseCardID. While that id is set,
 * entering another card toggles the entered card; pointer up toggles a card only if it is the
 * pressed one, then clears the id to -1. Each toggle updates the tint and offset through IsSelect,
 * records the card in HNGame.m_byUpCardList, and sends R_CardView_PlayingTurnView.
 */
using Tools;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace LanbeLia
{
    public class HNCardView : HNView, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler
    {

        public event Action<HNCard> OnPointDownAct;
        public event Action<HNCard> OnPointEnterAct;
        public event Action<HNCard> OnPointUpAct;

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (null != OnPointDownAct)
            {
                OnPointDownAct(m_card);
            }
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (null != OnPointUpAct)
            {
                OnPointUpAct(m_card);
            }
        }
        // 鼠标进入 
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            if (null != OnPointEnterAct)
            {
                OnPointEnterAct(m_card);
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isSelect = false;
        public bool IsSelect
        {
            get { return isSelect; }
            // Writes through to m_card, so CardBind must have run first. Selecting sets RGB to
            // 0.56 and raises the image by selectDistance; deselecting restores 1 and lowers it by
            // the same amount. With the default 30, an image at y 0 moves to 30 on select and back
            // to 0 on deselect. The offset is applied relative to the current position each time
            // the setter runs.
            set
            {
                isSelect = value;
                m_card.isSelect = isSelect;
                float f1 = 1;
                float f2 = 0;
                if (isSelect)
                {
                    f1 = 0.56f;
                    f2 = selectDistance;
                }
                else
                {
                    f1 = 1f;
                    f2 = -selectDistance;
                }
                // Alpha is copied unchanged; only the RGB channels change.
                Color color = cardImg.color;
                color.r = f1;
                color.g = f1;
                color.b = f1;
                cardImg.color = color;
                Vector3 vecLocalPos = cardImg.transform.localPosition;
                cardImg.transform.localPosition = new Vector3(vecLocalPos.x, vecLocalPos.y + f2, vecLocalPos.z);
            }
        }
        public HNCard M_Card
        {
            get { return m_card; }
        }
        private Image cardImg;
        private HNCard m_card;

        public override string Name
        {
            get { return "V_CardView"; }
        }
        public override void RegisterEvents()
        {
        }

        public override void Execute(string eventName, object data)
        {
        }

        private float selectDistance = 30;
        /// <summary>
        /// Finds the child named img; its Image shows the card face and receives the tint and
        /// offset.
        /// </summary>
        private void Awake()
        {
            Transform tempTF = null;
            tempTF = this.transform.Find("img");
            if (tempTF == null)
            {
                Debug.LogError("No Such Object");
            }
            cardImg = tempTF.GetComponent<Image>();
            if (cardImg == null)
            {
                Debug.LogError("No Such Component");
            }
        }

        private void OnDestroy()
        {
            while (null != OnPointUpAct)
            {
                // Removing the delegate from itself empties its invocation list, so the loop ends
                // with no up handlers left.
                OnPointUpAct -= OnPointUpAct;
            }
        }

        public void CardBind(HNCard card)
        {
            m_card = card;
            cardImg.sprite = HNStaticView.GetInstance.BigPais[card.cardID];
            // Each handler ignores its HNCard argument and uses the card captured here, which is
            // the same object the events pass as m_card.
            OnPointUpAct += (HNCard) =>
            {
                onCardPointUped(card);
            };
            OnPointEnterAct += (HNCard) =>
            {
                onCardPointEntered(card);
            };
            OnPointDownAct += (HNCard) =>
            {
                onCardPointDown(card);
            };
        }

        private void onCardPointEntered(HNCard info)
        {
            // Acts only while a press is held, since -1 means no card is pressed, and it skips the
            // pressed card itself; after pressing card 12, entering card 13 toggles 13.
            if (HNSingletonMono<HNGame>.GetInstance.iMouseCardID != info.cardID && HNSingletonMono<HNGame>.GetInstance.iMouseCardID != -1)
            {
                CardClicked(info);
            }
        }
        private void onCardPointDown(HNCard info)
        {
            HNSingletonMono<HNGame>.GetInstance.iMouseCardID = info.cardID;
        }
        private void onCardPointUped(HNCard info)
        {
            // A release toggles the card only when its id matches the pressed one; the id is reset
            // to -1 either way, which ends the drag.
            if (HNSingletonMono<HNGame>.GetInstance.iMouseCardID == info.cardID)
            {
                CardClicked(info);
            }
            HNSingletonMono<HNGame>.GetInstance.iMouseCardID = -1;
        }

        private void CardClicked(HNCard info)
        {
            // The card data is flipped first, then the setter copies it onto the view, so both
            // stay in step.
            info.isSelect = !info.isSelect;
            this.IsSelect = info.isSelect;
            if (info.isSelect)
            {
                AddUpCardList((Byte)info.cardID);
            }
            else
            {
                DeleteCardList((Byte)info.cardID);
            }
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_CardView_PlayingTurnView");

        }
        /// <summary>
        /// 向选中牌的列表里面添加一张牌
        /// </summary>
        /// <param name="cardIndex"></param>
        public void AddUpCardList(byte cardIndex)
        {
            // 255 marks an empty slot; the card is written into the first empty one, and when none
            // is left the card is not recorded.
            for (int i = 0; i < HNSingletonMono<HNGame>.GetInstance.m_byUpCardList.Length; i++)
            {
                if (HNSingletonMono<HNGame>.GetInstance.m_byUpCardList[i] == 255)
                {
                    HNSingletonMono<HNGame>.GetInstance.m_byUpCardList[i] = cardIndex;
                    break;
                }
            }
        }
        /// <summary>
        /// 向选中牌的列表里面删除一张牌
        /// </summary>
        /// <param name="cardIndex"></param>
        public void DeleteCardList(byte cardIndex)
        {
            // Clears only the first slot holding this card, then re-sorts the list with SortCard,
            // passing GetUpCardListCount() + 1 as the count.
            for (int i = 0; i < HNSingletonMono<HNGame>.GetInstance.m_byUpCardList.Length; i++)
            {
                if (HNSingletonMono<HNGame>.GetInstance.m_byUpCardList[i] == cardIndex)
                {
                    HNSingletonMono<HNGame>.GetInstance.m_byUpCardList[i] = 255;
                    break;
                }
            }
            HNSingletonMono<HNGame>.GetInstance.SortCard(HNSingletonMono<HNGame>.GetInstance.m_byUpCardList, null, (byte)(HNSingletonMono<HNGame>.GetInstance.GetUpCardListCount() + 1), true);
        }
    }
}
