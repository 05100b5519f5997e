using System.Collections.Generic;
using UnityEngine;

namespace ForestPartyGame
{
	/// <summary>
	/// 延迟激活物体，按各自设定的时间依次激活。
	/// </summary>
	public class DelayActive : MonoBehaviour {
		float t;
		public List<GameObject> DelayObjects = new List<GameObject> ();
		public List<float> DelaySetttings = new List<float> ();
		List<bool> DelayRecords = new List<bool> ();
		void Start () {
			t = 0.0f;
			for (int i = 0; i < DelaySetttings.Count; i++) {
				DelayRecords.Add (false);
			}
		}

		void Update () {
			t += Time.deltaTime;
			for (int i = 0; i < DelaySetttings.Count; i++) {
				if (t >= DelaySetttings [i] && !DelayRecords [i]) {
					DelayObjects [i].SetActive (true);
					DelayRecords [i] = true;
				}
			}
			if (IsOver()) {
				this.enabled = false;
			}
		}

		bool IsOver(){
			for (int i = 0; i < DelayRecords.Count; i++) {
				if (DelayRecords [i]==false) {
					return false;
				}
			}
			return true;
		}
	}
}
