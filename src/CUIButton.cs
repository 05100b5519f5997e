/*
 * The EventSystem calls OnPointerClick through IPointerClickHandler. param can be any object,
 * including null, and is passed through unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 带参数的按钮：点击时以 param 调用 callback
/// </summary>
public class CUIButton : MonoBehaviour, IPointerClickHandler
{
    public object param;
    public EVENT_ELEMENT callback;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (callback != null) callback(param);
    }
}
