/*
 * Loads one named asset of a given type from an asset bundle asynchronously, once that bundle is
 * loaded. Update is polled: each call asks AssetBundleManager for the bundle until it is there,
 * then starts LoadAssetAsync once; IsDone ends on a finished request or a reported error, and
 * GetAsset returns null until the request finishes.
 */
using UnityEngine;

/// <summary>
/// 资源加载操作：等资源包加载后异步加载其中的资源
/// </summary>
public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
    protected string m_AssetBundleName;
    protected string m_AssetName;
    protected string m_DownloadingError;
    protected System.Type m_Type;
    protected AssetBundleRequest m_Request = null;

    public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
    {
        m_AssetBundleName = bundleName;
        m_AssetName = assetName;
        m_Type = type;
    }

    public override T GetAsset<T>()
    {
        if (m_Request != null && m_Request.isDone)
        {
            return m_Request.asset as T;
        }
        return null;
    }

    /// <summary>
    /// 返回 true 表示还在等资源包
    /// </summary>
    public override bool Update()
    {
        if (m_Request != null)
        {
            // The request has started, so nothing is left to wait for and it is not started again.
            return false;
        }
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
        if (bundle != null)
        {
            m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
            return false;
        }
        return true;
    }

    public override bool IsDone()
    {
        // An error only ends the operation before a request starts; the asset then stays null.
        if (m_Request == null && m_DownloadingError != null)
        {
            Debug.LogError(m_DownloadingError);
            return true;
        }
        return m_Request != null && m_Request.isDone;
    }
}
