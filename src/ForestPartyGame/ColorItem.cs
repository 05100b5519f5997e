/*
 * Stores one lamp's colour as a raw byte that GetColorType casts to ColorType.
 */
using UnityEngine;

namespace ForestPartyGame
{
    /// <summary>
    /// 转盘外圈的一盏灯
    /// </summary>
    public class ColorItem : MonoBehaviour
    {
        public byte colortype;

        public ColorType GetColorType()
        {
            return (ColorType)colortype;
        }
    }
}
