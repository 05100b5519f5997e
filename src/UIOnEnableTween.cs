/*
 * Each enable grows the object linearly to EnableScale; disabling resets the scale to zero so the
 * next grow starts from nothing.
 */
using UnityEngine;
using DG.Tweening;

public class UIOnEnableTween : MonoBehaviour {
	public Vector3 EnableScale = Vector3.one;
	public float time = 0.5f;
	public void OnEnable()
	{
		transform.DOScale(EnableScale,time).SetEase(Ease.Linear);
	}

	void OnDisable()
	{
		transform.localScale = Vector3.zero;
	}
}
