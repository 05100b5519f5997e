/*
 * Download error codes. NONE is 0, so a zero-initialised field of this type reads as NONE.
 */
namespace AssetsManager
{
    /// <summary>
    /// 下载错误码
    /// </summary>
    public enum DownloadErrorCode
    {
        NONE = 0,
        CannotConnect,
        IOException,
        OverTime,
        NOTMATCH,
        Unknown,
        DiskFull,
        SystemException,
        WebException,
        NotFind,
        SizeLEqual,
        Abort,
    }
}
