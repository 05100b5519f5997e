/*
 * Platform helper reached through a lazily created singleton. Init and GetInviteInfo act only on
 * Android and do nothing elsewhere, while the picture calls go to the Android plugin directly.
 */
using UnityEngine;

/// <summary>
/// 移动平台功能入口，Android 上经 HNPlugin.AndroidPlatformUtil 调用
/// </summary>
public class MobileUtil
{
    private static MobileUtil _instance;

    public static MobileUtil instance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access, without locking.
                _instance = new MobileUtil();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化平台插件（接收平台回调的 AndroidPlatformUtil 对象）
    /// </summary>
    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            HNPlugin.AndroidPlatformUtil.instance.Init();
        }
    }

    /// <summary>
    /// 拍照或从相册选图（写到 persistentDataPath/image.png），完成后回调
    /// </summary>
    public void ShowPictureSheetWindow(EVENT_ELEMENT callback, bool isCrop, int width, int height)
    {
        // Same call as ChoosePicture; the callback, crop flag and size pass through unchanged.
        ChoosePicture(callback, isCrop, width, height);
    }

    public void ChoosePicture(EVENT_ELEMENT callback, bool isCrop, int width, int height)
    {
        // 与支付、客服一样经设备插件
        HNPlugin.AndroidPlatformUtil.instance.OpenPhotoCallAndroid(callback, isCrop, width, height);
    }

    /// <summary>
    /// 启动时带来的邀请（"游戏NameID,房间密码"）；没有邀请时 nameId 为 -1
    /// </summary>
    public void GetInviteInfo(out int nameId, out string password)
    {
        // Defaults are set first, so every early return leaves no invite: nameId -1 and password
        // null.
        nameId = -1;
        password = null;
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        string info = HNPlugin.AndroidPlatformUtil.instance.GetInviteInfo();
        if (string.IsNullOrEmpty(info))
        {
            return;
        }
        // "1001,abc" gives nameId 1001 and password "abc"; "1,2,3" or "x,abc" give -1 and a null
        // password.
        string[] parts = info.Split(',');
        if (parts.Length == 2 && int.TryParse(parts[0], out nameId))
        {
            password = parts[1];
        }
        else
        {
            // Needed because a failed TryParse leaves 0 in nameId.
            nameId = -1;
        }
    }
}
