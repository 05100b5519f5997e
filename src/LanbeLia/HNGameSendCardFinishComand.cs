/*
 * When dealing ends, hands the event data unchanged to the call-landlord view and the card-show
 * view through HNGame relations.
 */
namespace LanbeLia
{
    /// <summary>
    /// 发牌完成：叫地主界面、超级用户看牌
    /// </summary>
    public class HNGameSendCardFinishComand : HNController
    {
        public override void Execute(object data)
        {
            HNGame game = HNSingletonMono<HNGame>.GetInstance;
            game.SendRelation("R_SendAllCardFinish_CallZhuangView", data);
            game.SendRelation("R_SendAllCardFinish_PaiShowView", data);
        }
    }
}
