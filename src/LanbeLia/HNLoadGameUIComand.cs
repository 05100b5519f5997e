/*
 * Instantiates the game UI prefab, records it on HNGame, nests the VIP and match info prefabs
 * under it when those flags hold, then registers every view beneath it.
 */
using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// 加载游戏界面（vip桌子、比赛场各加载自己的信息界面），注册其中的视图
    /// </summary>
    public class HNLoadGameUIComand : HNController
    {
        public override void Execute(object data)
        {
            GameObject ui = HNResoucesLoader.GetInstance.LoadScenePrefab("GameUI");
            HNSingletonMono<HNGame>.GetInstance.GameUI_GameObject = ui;
            if (HNGameLogicTable.Instance.IsVipDesk)
            {
                HNResoucesLoader.GetInstance.LoadScenePrefab("VipDeskInfo", ui.transform);
            }
            if (HNGameLogicTable.Instance.IsMatchRoom)
            {
                HNResoucesLoader.GetInstance.LoadScenePrefab("MatchInfo", ui.transform);
            }
            // Runs after the nested prefabs load and includes inactive objects, so their hidden
            // views are registered too.
            foreach (HNView view in ui.GetComponentsInChildren<HNView>(true))
            {
                HNMVC.RegisterView(view);
            }
        }
    }
}
