/*
 * Tracks one asset bundle by name, with its loaded AssetBundle and a reference count that AddRef
 * raises and UnLoad resets to zero.
 */
using UnityEngine;

namespace AssetsManager
{
    /// <summary>
    /// 已加载（或正在加载）的资源包：包名、AssetBundle 对象和引用计数
    /// </summary>
    public class AssetInfo
    {
        public string AssetBundleName;
        public AssetBundle Bundle;
        private int ReferencedCount = 0;

        public AssetInfo(string AssetBundleName)
        {
            this.AssetBundleName = AssetBundleName;
        }

        public void AddRef()
        {
            ReferencedCount++;
        }

        /// <summary>
        /// 卸载资源包（已加载出来的资源保留）
        /// </summary>
        public void UnLoad()
        {
            if (Bundle != null)
            {
                Bundle.Unload(false);
                // Clearing the field makes a second UnLoad skip the Unity call.
                Bundle = null;
            }
            ReferencedCount = 0;
        }
    }
}
