/*
 * Deactivates its own GameObject a fixed 0.65 seconds after every enable, restarting the wait each
 * time it is re-enabled.
 */
using UnityEngine;
using System.Collections;

namespace LanbeLia
{
    public class HNHideRightHandPaiView : MonoBehaviour
    {
        private void OnEnable()
        {
            StartCoroutine(ToHide(0.65f));
        }

        private IEnumerator ToHide(float s)
        {
            yield return new WaitForSeconds(s);
            gameObject.SetActive(false);
        }
    }
}
