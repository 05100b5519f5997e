/*
 * Scales the object to To over DuraTime; ResetToBeginning restores the scale to Form.
 */
using UnityEngine;
using DG.Tweening;
public class TweenScale : UITweener {
	public Vector3 Form;
	public Vector3 To;
	protected override void CreatTween ()
	{
		tween = transform.DOScale (To, DuraTime);
	}

	public override void ResetToBeginning ()
	{
		transform.localScale = Form;
	}
}
