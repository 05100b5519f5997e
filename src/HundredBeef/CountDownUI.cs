/*
 * Counts down from a value in seconds on its Time text, once per frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 倒计时：每秒减一，到0为止
	/// </summary>
	public class CountDownUI : SingletonMono<CountDownUI>
	{
		private Text TimeText;
		private float remainTime;
		void Awake()
		{
			TimeText = transform.Find ("Time").GetComponent<Text> ();
		}

		public void SetCountDownUI(int time)
		{
			remainTime = time;
			TimeText.text = time.ToString ();
		}

		void Update()
		{
			// A start at or below zero leaves the text as it was set.
			if (remainTime <= 0) {
				return;
			}
			remainTime -= Time.deltaTime;
			// The display rounds up, e.g. 9.2 seconds left shows 10; reaching zero shows 0, and
			// later frames stop counting.
			TimeText.text = Mathf.CeilToInt (Mathf.Max (remainTime, 0)).ToString ();
		}
	}
}
