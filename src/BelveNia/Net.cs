/*
 * Shows a net at a hit point: the net prefab is loaded under the bullet list, flattened to local z
 * 0, plays the animation named "net" plus the type, and is destroyed after half a second.
 */
using UnityEngine;
using System.Collections;

namespace BelveNia {
	public class Net : MonoBehaviour {
		public Animator amimator;

		public static Net GetInstance (Fish fish, Vector3 hitPoint, int type) {
			GameObject go = ResourcesLoader.instance.Load ("net", FishGameScene.instance.bulletList,true);
			go.SetActive (true);
			go.name = "net";
			go.transform.position = hitPoint;
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, 0);
			Net data = go.GetComponent<Net> (); 
			data.amimator.Play ("net" + type + "");
			data.StartCoroutine (data.EndLife ());
			return data;
		}

		private IEnumerator EndLife () {
			yield return new WaitForSeconds (0.5f);
			Destroy (gameObject);
		}
	}
}
