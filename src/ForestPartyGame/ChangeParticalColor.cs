/*
 * Sets the colour of the Partical child's material to red, green or yellow from a ColorType value.
 */
using UnityEngine;

namespace ForestPartyGame.HNT
{
    /// <summary>
    /// 大四喜：舞台粒子换成中奖颜色
    /// </summary>
    public class ChangeParticalColor : MonoBehaviour
    {
        public static ChangeParticalColor Instance;
        private Renderer Partical;

        void Awake()
        {
            Instance = this;
            Partical = transform.FindChild("Partical").GetComponent<Renderer>();
        }

        public void OveredChange(ColorType colortype)
        {
            // Any other ColorType leaves the colour unchanged.
            switch (colortype)
            {
                case ColorType.red:
                    // Renderer.material gives this renderer its own material copy, so other
                    // objects sharing the material keep their colour.
                    Partical.material.color = Color.red;
                    break;
                case ColorType.green:
                    Partical.material.color = Color.green;
                    break;
                case ColorType.yellow:
                    Partical.material.color = Color.yellow;
                    break;
            }
        }
    }
}
