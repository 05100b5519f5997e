/*
 * Instantiates the game scene prefab, records it on HNGame and registers every view under it,
 * inactive ones included, with HNMVC.
 */
using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// 加载游戏场景（3D桌子、人物），注册其中的视图
    /// </summary>
    public class HNLoadSecenComand : HNController
    {
        public override void Execute(object data)
        {
            GameObject scene = HNResoucesLoader.GetInstance.LoadScenePrefab("GameScene");
            HNSingletonMono<HNGame>.GetInstance.GameScene_GameObject = scene;
            foreach (HNView view in scene.GetComponentsInChildren<HNView>(true))
            {
                HNMVC.RegisterView(view);
            }
        }
    }
}
