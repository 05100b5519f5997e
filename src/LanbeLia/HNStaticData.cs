using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// 游戏静态数据（HNGame 所在物体上的组件）
    /// </summary>
    public class HNStaticData : HNSingletonMono<HNStaticData>
    {
    }
}
