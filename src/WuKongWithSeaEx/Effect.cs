/*
 * Loads the effect prefab for an id under a parent, places it at a world position, and destroys it
 * 4 seconds later through Invoke.
 */
using UnityEngine;

namespace WuKongWithSeaEx
{
	public class Effect : MonoBehaviour
	{
		static public Effect GetInstance (int id, Transform parent, Vector3 pos)
		{
			GameObject obj = ResourcesLoader.instance.Load ("effect" + id, parent, true);
			obj.SetActive (true);
			obj.name = "effect" + id;
			obj.transform.position = pos;

			Effect e = obj.GetComponent<Effect> ();
			e.SetDestory ();
			return e;
		}

		private void SetDestory ()
		{
			Invoke ("DestoryEffect", 4f);
		}


		private void DestoryEffect ()
		{
			Destroy (gameObject);
		}

	}
}
