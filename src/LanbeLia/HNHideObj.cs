/*
 * Deactivates its own GameObject ToHideTime seconds after each enable; disabling it earlier stops
 * the pending wait, and re-enabling restarts it.
 */
using UnityEngine;
using System.Collections;

namespace LanbeLia
{
    public class HNHideObj : MonoBehaviour
    {
        public float ToHideTime = 1f;

        private void OnEnable()
        {
            StartCoroutine(ToHide(ToHideTime));
        }

        private IEnumerator ToHide(float s)
        {
            yield return new WaitForSeconds(s);
            gameObject.SetActive(false);
        }
    }
}
