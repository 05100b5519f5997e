/*
 * Holds the animal and colour that one selectable result stands for, set on the component.
 */
using UnityEngine;

namespace ForestPartyGame
{
    /// <summary>
    /// 超端面板上一个可选的开奖结果（动物和颜色）
    /// </summary>
    public class SelectResultItem : MonoBehaviour
    {
        public Animal animal;
        public ColorType colortype;
    }
}
