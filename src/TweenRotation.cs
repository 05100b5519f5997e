/*
 * Rotates the local Euler angles to To, allowing turns past 360 degrees; ResetToBeginning restores
 * Form.
 */
using UnityEngine;
using DG.Tweening;
public class TweenRotation : UITweener {

	public Vector3 Form;
	public Vector3 To;
	protected override void CreatTween ()
	{
		tween = transform.DOLocalRotate(To,DuraTime,RotateMode.FastBeyond360);
	}

	public override void ResetToBeginning ()
	{
		transform.localEulerAngles = Form;
	}
}
