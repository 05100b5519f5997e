/*
 * At Start, gives the object a Canvas, reusing one already there, and turns on its own sorting
 * with order as its sorting order.
 */
using UnityEngine;

/// <summary>
/// UI 对象的绘制层级：给对象加一个单独排序的 Canvas，order 越大越靠前
/// </summary>
public class UIDepth : MonoBehaviour
{
    public int order;

    void Start()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
        }
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;
    }
}
