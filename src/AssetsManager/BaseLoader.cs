/*
 * Maps a Unity RuntimePlatform to an asset folder name. The editor and the standalone player of
 * one desktop system share a name, so both resolve to the same folder.
 */
using UnityEngine;

namespace AssetsManager
{
    public class BaseLoader
    {
        /// <summary>
        /// 平台资源目录名，也是该平台 AssetBundleManifest 所在资源包的名字
        /// </summary>
        public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor:
                    return "OSX";
                case RuntimePlatform.LinuxPlayer:
                case RuntimePlatform.LinuxEditor:
                    return "Linux";
                default:
                    // Other platforms get null, which AssetBundleStr.Config returns unchanged.
                    return null;
            }
        }
    }
}
