/*
 * Loads the AssetBundleManifest through the full asset-load operation and publishes it to
 * AssetBundleManager.AssetBundleManifestObject once the request completes.
 */
using UnityEngine;

/// <summary>
/// 主要是执行加载AssetBundleManifest
/// </summary>
public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
    public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
        : base(bundleName, assetName, type)
    {
    }

    public override bool Update()
    {
        base.Update();

        // Update returns true while the request is missing or still pending, and false once the
        // manifest has been stored.
        if (m_Request != null && m_Request.isDone)
        {
            AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
            return false;
        }
        else
        {
            return true;
        }
    }
}
