/*
 * Keeps one common UI window alive across scene loads and exposes it through a static Instance.
 * CheckLoad instantiates the prefab only while no instance is registered, Awake registers it, and
 * Start marks it ready.
 */
using UnityEngine;

/// <summary>
/// 全局公共界面（Resources/GloblePropWindow 预设）：提示、提示框、退出框等常驻界面，切换场景不销毁
/// </summary>
public class GloblePropWindow : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; CheckLoad checks it to decide whether the prefab still needs loading.
    /// </summary>
    public static GloblePropWindow Instance;

    /// <summary>
    /// 公共界面加载完成（子界面都已初始化）
    /// </summary>
    public bool LoadOver = false;

    public TextTip TextTip;
    public UIShowBox ShowBox;
    public UIQuitGameControl QuitGameControl;

    /// <summary>
    /// 检查公共界面，没有则加载
    /// </summary>
    public static void CheckLoad()
    {
        if (Instance != null)
        {
            return;
        }
        GameObject window = Instantiate(Resources.Load<GameObject>("GloblePropWindow"));
        window.name = "GloblePropWindow";
        DontDestroyOnLoad(window);
        window.GetComponent<GloblePropWindow>();
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Start runs after Awake, so Instance can already be set while LoadOver is still false.
        LoadOver = true;
    }
}
