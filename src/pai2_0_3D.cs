/*
 * Records the card's parent and its local position, rotation and scale in Awake; back_game puts
 * the card back under that parent with those values, undoing any enlargement or reparenting since.
 */
using UnityEngine;

/// <summary>
/// 可放大查看的牌：放大前记下在牌桌上的位置，back_game 放回原处
/// </summary>
public class pai2_0_3D : MonoBehaviour
{
    private Transform gameParent;
    private Vector3 gamePosition;
    private Quaternion gameRotation;
    private Vector3 gameScale;

    void Awake()
    {
        gameParent = transform.parent;
        gamePosition = transform.localPosition;
        gameRotation = transform.localRotation;
        gameScale = transform.localScale;
    }

    public void back_game()
    {
        transform.SetParent(gameParent);
        transform.localPosition = gamePosition;
        transform.localRotation = gameRotation;
        transform.localScale = gameScale;
    }
}
