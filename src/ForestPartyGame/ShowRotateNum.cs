/*
 * Shows a number in the "RotateNum" text and plays its "show" animation, reached through the
 * static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ForestPartyGame
{
    /// <summary>
    /// 送灯还剩几次
    /// </summary>
    public class ShowRotateNum : MonoBehaviour
    {
        public static ShowRotateNum Instance;
        private Text NumText;

        void Awake()
        {
            Instance = this;
            NumText = transform.FindChild("RotateNum").GetComponent<Text>();
        }

        public void Play(int num)
        {
            NumText.text = num.ToString();
            NumText.GetComponent<Animation>().Play("show");
        }
    }
}
