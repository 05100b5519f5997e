/*
 * Counts down on the attached Text: StartTime shows the start value and schedules Tick every
 * second, which lowers and redraws it.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace Fisherman
{
    /// <summary>
    /// A countdown shown in seconds on its Text; onEnd runs when it reaches zero.
    /// </summary>
    public class UITimeText : MonoBehaviour
    {
        private int left;
        private CallBack onEnd;

        public void StartTime(int seconds, CallBack onEnd)
        {
            left = seconds;
            this.onEnd = onEnd;
            GetComponent<Text>().text = left.ToString();
            // Cancelling first lets a second StartTime restart the countdown rather than tick
            // twice a second.
            CancelInvoke("Tick");
            InvokeRepeating("Tick", 1f, 1f);
        }

        private void Tick()
        {
            left--;
            GetComponent<Text>().text = left.ToString();
            // Starting at 0 still runs one tick, showing -1, before ending.
            if (left <= 0)
            {
                CancelInvoke("Tick");
                if (onEnd != null)
                {
                    onEnd();
                }
            }
        }
    }
}
