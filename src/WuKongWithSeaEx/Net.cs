/*
 * Spawns a net effect at a hit point under the bullet list, scales it uniformly, plays the
 * animation state "net" + type and destroys it after 0.5 s through a coroutine run on its own
 * component.
 */
using UnityEngine;
using System.Collections;
using Common;

namespace WuKongWithSeaEx
{

	public class Net : MonoBehaviour
	{

		public Animator amimator;

		public static Net GetInstance(Fish fish, Vector3 hitPoint, int type, float scale)
		{
			GameObject net = ResourcesLoader.instance.Load("net", FishGameScene.instance.bulletList);
			net.SetActive(true);
			net.name = "net";
			net.transform.position = hitPoint;
			net.transform.localEulerAngles = new Vector3(0, 270, 0);
			// Keeps x and y from the hit point but flattens the local z to 0.
			net.transform.localPosition = new Vector3(net.transform.localPosition.x,net.transform.localPosition.y,0);
			net.transform.localScale = Vector3.one * scale;
            Net _net = net.GetComponent<Net>();
			_net.amimator.Play("net" + type + "");
			_net.StartCoroutine(_net.EndLife());
			return _net;
		}

		private IEnumerator EndLife()
		{
			yield return new WaitForSeconds(0.5f);
			Destroy(gameObject);
		}
	}
}
