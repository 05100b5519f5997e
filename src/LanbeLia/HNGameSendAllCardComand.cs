/*
 * Splits one dealt card buffer into three hands on HNGame and sorts each hand.
 */
using System;

namespace LanbeLia
{
    /// <summary>
    /// 发牌：各家牌数和牌（按座位顺序连续存放），排序
    /// </summary>
    public class HNGameSendAllCardComand : HNController
    {
        public override void Execute(object data)
        {
            SendAllStruct cards = ((Send_All_Card_Event)data).data;
            HNGame game = HNSingletonMono<HNGame>.GetInstance;
            int j = 0;
            // Cards sit seat after seat, so j tracks the running offset: counts 17, 17 and 20 copy
            // from offsets 0, 17 and 34.
            for (int i = 0; i < 3; i++)
            {
                game.m_byHandCardCount[i] = cards.iUserCardCount[i];
                // A fresh array of byBigPaiCountMax per hand; a count above that size makes
                // ConstrainedCopy throw.
                game.m_byHandCardList[i] = new byte[game.byBigPaiCountMax];
                Array.ConstrainedCopy(cards.iUserCardList, j, game.m_byHandCardList[i], 0, game.m_byHandCardCount[i]);
                j += game.m_byHandCardCount[i];
                game.SortCard(game.m_byHandCardList[i], null, game.m_byHandCardCount[i]);
            }
        }
    }
}
