/*
 * Passes GameConfig.iSendCardPosition as the first hand; SendCards wraps it modulo 5.
 */
namespace HundredBeef
{
    /// <summary>
    /// 开牌：从骰子选中的那一家开始发牌
    /// </summary>
    public class PaiModeMgr : Singleton<PaiModeMgr>
    {
        public void SetPaiModeData(KAI_PAI kaiPai)
        {
            SingletonMono<PaiMode>.GetInstance.SendPai(kaiPai, Singleton<GameConfig>.GetInstance.iSendCardPosition);
        }
    }
}
