/*
 * Resets round state on the shared HNGame when a round begins, then fires the begin relations; the
 * state is reset first so views reacting to them read the new values.
 */
namespace LanbeLia
{
    /// <summary>
    /// 游戏开始：清本局数据，通知各界面
    /// </summary>
    public class HNGameBeginComand : HNController
    {
        public override void Execute(object data)
        {
            HNGame game = HNSingletonMono<HNGame>.GetInstance;
            for (int i = 0; i < 3; i++)
            {
                game.m_iSendCardCount[i] = 0;
                game.m_byHandCardCount[i] = 0;
                game.m_byDeskCardCount[i] = 0;
                // A seat with no user gets a null name, so a name left from the last round never
                // lingers.
                game.m_strPlayerName[i] = HNGameLogicTable.Instance.GetUserByDeskStation(i) == null ? null : HNGameLogicTable.Instance.GetNickNamebyLogicSeat(i);
            }
            game.m_byOutCardPeople = 255;
            game.IniMutipleData();

            // Only the start view receives the event data; the later relations are sent without
            // any.
            game.SendRelation("R_StartUIView_GameBegin", data);
            game.SendRelation("R_GameBegin_CallZhuangTurnView");
            game.SendRelation("R_GameBegin_CharaterView");
            game.SendRelation("R_GameBegin_DownMenuView");
            game.SendRelation("R_GameBegin_IsLandLordView");
            game.SendRelation("R_GameBegin_LandLordView");
            game.SendRelation("R_GameBegin_PaiNumberView");
            game.SendRelation("R_GameBegin_PaiShowView");
        }
    }
}
