using UnityEngine;

/// <summary>
/// 已加载资源包
/// </summary>
public class LoadedAssetBundle
{
    /// <summary>
    /// 资源包对象
    /// </summary>
    public AssetBundle m_AssetBundle;
    /// <summary>
    /// 引用计数
    /// </summary>
    public int m_ReferencedCount;

    /// <summary>
    /// 构造  主要是注册对象，引用计数设置为1
    /// </summary>
    public LoadedAssetBundle(AssetBundle assetBundle)
    {
        m_AssetBundle = assetBundle;
        // Starts at 1 because creating the entry counts as the first reference.
        m_ReferencedCount = 1;
    }
}
