/*
 * Carries the same data as SelectResultItem, an animal and a colour, on a separate component type.
 */
using UnityEngine;

namespace ForestPartyGame
{
    /// <summary>
    /// 超端面板各环节选项开关上的开奖结果（动物和颜色）
    /// </summary>
    public class SelectResultItem1 : MonoBehaviour
    {
        public Animal animal;
        public ColorType colortype;
    }
}
