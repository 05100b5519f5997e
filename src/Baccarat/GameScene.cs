/*
 * Listens on EventCenter for three events, from Init until OnDestroy. NoticeXiaZhu empties the
 * table through Pai.ClearAll, while the send-card and show-win stations pass their six-card array
 * to ShowCards. Listeners are added only in Init, so a GameScene that is never initialised reacts
 * to nothing.
 */
using UnityEngine;
using EventHandleModel;
using Tools;

namespace Baccarat
{
    /// <summary>
    /// The 3D table: the camera (CameraMgr) and the card slots (PaiPathScene). Clears the cards at
    /// each new round and lays out the dealt cards of a station joined mid-round.
    /// </summary>
    public class GameScene : MonoBehaviour
    {
        public static GameScene Instance;

        public void Init()
        {
            transform.FindChild("Main Camera").GetComponent<CameraMgr>();
            transform.FindChild("PaiPath").GetComponent<PaiPathScene>();
            AddListener();
        }

        void AddListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.NoticeXiaZhu, NoticeXiaZhuFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
        }

        void RemoveListener()
        {
            // When EventCenter's instance is null there is nothing to unsubscribe from, so removal
            // is skipped.
            if (HNBehaviourSingleton<EventCenter>.Instance == null)
                return;
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.NoticeXiaZhu, NoticeXiaZhuFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
        }

        void OnDestroy()
        {
            RemoveListener();
        }

        //新的一局，清除上局的牌
        void NoticeXiaZhuFun(IEvent e)
        {
            Pai.ClearAll();
        }

        void GameStationSendCardFun(IEvent e)
        {
            ShowCards((e as GameStationSendCard_Event).data.byUserCard);
        }

        void GameStationShowWinFun(IEvent e)
        {
            ShowCards((e as GameStationShowWin_Event).data.byUserCard);
        }

        /// <summary>
        /// 断线重回：直接摆出已发的牌
        /// </summary>
        void ShowCards(byte[] cards)
        {
            for (int i = 0; i < cards.Length; i++)
            {
                // Zero bytes are empty slots.
                if (cards[i] > 0)
                {
                    // The name is the group digit followed by the slot digit: index 4 gives name
                    // 11 and group 1, and indices 0 to 2 form group 0.
                    Pai.GetInstance(cards[i], (i / 3).ToString() + (i % 3), 0f, i / 3);
                }
            }
        }
    }
}
