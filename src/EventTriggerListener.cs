/*
 * A MonoBehaviour that forwards Unity EventSystem pointer callbacks to assignable delegates,
 * passing the GameObject it sits on. Get reuses the component if it is already there, so several
 * callers share the same delegate fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 给任意 UI 对象挂上点击、按下、抬起、进入、离开回调（参数为对象本身）
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;

    /// <summary>
    /// Because the component is shared, assigning a field with = replaces earlier handlers, while
    /// += adds to them.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Unset delegates are skipped, and the PointerEventData is not passed on.
        if (onClick != null) onClick(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }
}
