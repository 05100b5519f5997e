/*
 * Reports the end of one server asset-bundle download, whether it succeeded or failed. It carries
 * the bundle name, the file path, an error flag, tip text and an AssetsManager error code, and is
 * dispatched under Hall_SeverAssetDownComplete_Event.
 */
using System;
using EventHandleModel;

namespace HallEvent
{
    /// <summary>
    /// 服务器资源包下载完成（成功或失败）
    /// </summary>
    public class HNDownAssetComplete : IEvent
    {
        public string AssetBundleName;
        public bool isHaveError;
        public bool isSuccess;
        public string ErrorTip;
        public string FilePath;
        public AssetsManager.DownloadErrorCode ErrorCode;

        public Enum EventType
        {
            get { return HNHallEventID.Hall_SeverAssetDownComplete_Event; }
        }

        public string ToSring()
        {
            return "HNDownAssetComplete";
        }

        public void DestroySelf()
        {
        }
    }
}
