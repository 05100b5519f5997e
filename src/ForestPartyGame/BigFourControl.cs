/*
 * Shows or hides the child named BigFour; Instance points to the component that woke last.
 */
using UnityEngine;

namespace ForestPartyGame
{
    /// <summary>
    /// 大四喜特效
    /// </summary>
    public class BigFourControl : MonoBehaviour
    {
        public static BigFourControl Instance;
        private GameObject BigFour;

        void Awake()
        {
            Instance = this;
            // Found once in Awake, so the child must exist by then.
            BigFour = transform.FindChild("BigFour").gameObject;
        }

        public void ShowBigFour()
        {
            BigFour.SetActive(true);
        }

        public void HideBigFour()
        {
            BigFour.SetActive(false);
        }
    }
}
