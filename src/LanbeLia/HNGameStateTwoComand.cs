/*
 * Applies a waiting-state snapshot to HNGame: timers, base multiple and card shape, then seat
 * names, then builds a start-view model carrying the ready flags and fires the relations.
 */
using System;

namespace LanbeLia
{
    /// <summary>
    /// 等待开始状态：时间、牌型、倍数，准备标识，玩家信息
    /// </summary>
    public class HNGameStateTwoComand : HNController
    {
        public override void Execute(object data)
        {
            GameStation_2 station = (GameStation_2)data;
            HNGame game = HNSingletonMono<HNGame>.GetInstance;
            game.m_byBeginTime = station.iBeginTime;
            game.m_byThinkTime = station.iThinkTime;
            game.m_byRobNTTime = station.iRobNTTime;
            game.m_byAddDoubleTime = station.iAddDoubleTime;
            game.m_iGameBaseMutiple = station.iGameMutiple;
            game.SetCardShape(station.iCardShape);
            game.IniMutipleData();
            for (int i = 0; i < 3; i++)
            {
                // Seats without a user get a null name.
                game.m_strPlayerName[i] = HNGameLogicTable.Instance.GetUserByDeskStation(i) == null ? null : HNGameLogicTable.Instance.GetNickNamebyLogicSeat(i);
            }

            HNStartUIModel model = new HNStartUIModel();
            // Copies exactly isReadys.Length flags, so bUserReady must hold at least that many or
            // Array.Copy throws.
            Array.Copy(station.bUserReady, model.isReadys, model.isReadys.Length);
            game.SendRelation("V_StartUIView", model);
            game.SendRelation("R_GameStateTwo_PlayersInfo");
            game.SendRelation("R_GameStateTwo_CharaterView");
        }
    }
}
