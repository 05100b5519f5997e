using UnityEngine;

/// <summary>
/// 过渡场景的更新提示框：与 UIShowBox 相同，但不占用 UIShowBox.Instance
/// </summary>
public class UIUpdateTip : UIShowBox
{
    protected override void Awake()
    {
        FindChild();
    }
}
