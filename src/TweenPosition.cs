/*
 * Moves the object's local position to To over DuraTime, relative to its start when Rtran is set;
 * ResetToBeginning puts it back at Form.
 */
using UnityEngine;
using DG.Tweening;
public class TweenPosition : UITweener  {

	RectTransform Rtran;
	public Vector3 Form;
	public Vector3 To;
	void Awake()
	{
		RectTransform rect = GetComponent<RectTransform> ();
	}

	protected override void CreatTween ()
	{
		if (Rtran != null) {
			tween = Rtran.DOLocalMove(To,DuraTime).SetRelative(true);
		}else
		{
			tween = transform.DOLocalMove(To,DuraTime);
		}
	}

	public override void ResetToBeginning ()
	{
		transform.localPosition = Form;
	}
}
