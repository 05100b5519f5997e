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
}
