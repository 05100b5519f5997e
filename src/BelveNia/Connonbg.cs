/*
 * Lets the parent cannon fire again when ShootButtel is called; ShootOver does nothing.
 */
using UnityEngine;

namespace BelveNia
{
	public class Connonbg : MonoBehaviour {
		public void ShootButtel(){
			Connon script = transform.parent.GetComponent<Connon>();
			script.isCanShoot = true;
		}
		public void ShootOver(){
		}
    }
}
