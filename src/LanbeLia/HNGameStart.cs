/*
 * Start registers HNGame's scene and UI events, loads the scene and UI, then requests game info
 * and sends a relation.
 */
using UnityEngine;

namespace LanbeLia
{
    public class HNGameStart : HNApplicationBase<HNGameStart>
    {
        void Start()
        {
            //游戏场景初始化
            HNSingletonMono<HNGame>.GetInstance.RegisterGameSceneEvents();
            //游戏UI初始化
            HNSingletonMono<HNGame>.GetInstance.RegisterGameUIEvents();

            // Loading follows registration, so handlers are already registered when loading runs.
            HNSingletonMono<HNGame>.GetInstance.LoadGameScene();
            //加载游戏UI
            HNSingletonMono<HNGame>.GetInstance.LoadGameUI();

            //发送获取游戏信息
            HNGameLogicTable.Instance.SendGameInfo();
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_GameBegin_yinfuView", null);
        }
        
    }
}
