/*
 * Gives the bundle-load operations a view of AssetsManager.AssetManager's cache: the manifest
 * property reads and writes the instance's field, and each lookup wraps a cached bundle.
 */
using UnityEngine;

/// <summary>
/// 资源包管理（AssetBundleLoad*Operation 使用）：清单与已加载的资源包都取自 AssetsManager.AssetManager
/// </summary>
public class AssetBundleManager
{
    public static AssetBundleManifest AssetBundleManifestObject
    {
        get
        {
            return AssetsManager.AssetManager.Instance.AssetBundleManifestObject;
        }
        set
        {
            AssetsManager.AssetManager.Instance.AssetBundleManifestObject = value;
        }
    }

    /// <summary>
    /// 已加载的资源包，未加载时返回 null
    /// </summary>
    public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
    {
        error = null;
        AssetsManager.AssetInfo info = AssetsManager.AssetManager.Instance.GetAssetFromCache(assetBundleName);
        // A missing entry or one without a bundle yields null, which keeps the caller waiting.
        if (info == null || info.Bundle == null)
        {
            return null;
        }
        // Each call builds a new wrapper around the cached bundle.
        return new LoadedAssetBundle(info.Bundle);
    }
}
