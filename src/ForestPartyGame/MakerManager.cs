/*
 * Shows the banker, tie or player marker: while isChange is set, Update steps the text through the
 * three labels every 0.1 seconds, and Maker writes the round's result through the static Instance
 * set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ForestPartyGame.HNT
{
    /// <summary>
    /// 庄、和、闲标志：转动时来回变换，停下后显示本局结果
    /// </summary>
    public class MakerManager : MonoBehaviour
    {
        public static MakerManager Instance;
        public bool isChange;
        private Text MakerText;
        private static readonly string[] Makers = { "庄", "和", "闲" };
        private int index;
        private float t;

        void Awake()
        {
            Instance = this;
            MakerText = transform.FindChild("Maker").GetComponent<Text>();
        }

        void Update()
        {
            if (isChange)
            {
                t += Time.deltaTime;
                if (t >= 0.1f)
                {
                    t = 0;
                    // Wraps after the last label, so the labels run 0, 1, 2, 0 and so on.
                    index = (index + 1) % Makers.Length;
                    MakerText.text = Makers[index];
                }
            }
        }

        /// <summary>
        /// 0 庄，1 和，2 闲
        /// </summary>
        public void Maker(int bankerEquAndFreeHome)
        {
            // Update keeps overwriting this text while isChange is true, so isChange must be
            // cleared for the result to stay shown.
            MakerText.text = Makers[bankerEquAndFreeHome];
        }
    }
}
