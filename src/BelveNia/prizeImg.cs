/*
 * Hides the parent object of this component whenever that parent is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BelveNia {
	public class prizeImg : MonoBehaviour {

		public void HidePrizeUI ()
		{
			if (transform.parent.gameObject.activeSelf) { 
				transform.parent.gameObject.SetActive (false);
			}
		}

	} 
}	
