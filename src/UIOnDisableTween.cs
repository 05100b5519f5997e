/*
 * Shrinks the object to zero scale over Time seconds, then deactivates it.
 */
using UnityEngine;
using DG.Tweening;

public class UIOnDisableTween : MonoBehaviour {

	public float Time = 0.2f;

	public void PlayDisableTween()
	{
			transform.DOScale(Vector3.zero,Time).OnComplete(()=>{
				gameObject.SetActive(false);
			});
	}
}
