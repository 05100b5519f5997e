/*
 * Base for tween components: subclasses build the tween in CreatTween, and Init creates it once
 * and applies delay, ease, loops, auto-kill and the finished callback. With OnEnablePlay, enabling
 * plays the tween or restarts it. Disabling kills the tween and clears the reference, so the next
 * play rebuilds it from the current settings.
 */
using UnityEngine;
using DG.Tweening;
public class UITweener : MonoBehaviour {

	public bool Isloop;
	public int loops;
	public LoopType loopType;

	public Ease easeType = Ease.Linear;
	public float DuraTime = 1;
	public float Delay;

	public TweenPlayType playType;

	protected Tweener tween;

	protected Tools.CallBack Finished;
	void OnEnable()
	{
		if (playType == TweenPlayType.OnEnablePlay) {
						if (tween == null) {
						PlayForward ();
				} else {
						if(!tween.IsPlaying())
						tween.Restart (true);
				}
		}
	}

	void OnDisable()
	{
		if (tween != null) {
						tween.Kill (false);
		}
		tween = null;
	}

	public void PlayForward()
	{
		Init ();
		tween.PlayForward ();
	}
	protected virtual void CreatTween()
	{
	}

	void Init()
	{
		if (tween == null) {
						CreatTween ();
						SetTween ();
		}
	}

	protected virtual void SetTween()
	{
		tween.SetDelay (Delay);
		tween.SetEase (easeType);
		tween.OnComplete (OnFinished);
		if (Isloop) {
						// In DOTween, a loops value of -1 repeats forever.
						tween.SetLoops (this.loops, loopType);
		}
		tween.SetAutoKill ();
	}

	public virtual void PlayReverse()
	{
		Init ();
		tween.PlayBackwards ();
	}

	public virtual void ResetToBeginning()
	{

	}

	public bool isPlaying{
		get{
			if (tween != null) {
				return tween.IsPlaying();
			}
			return false;
		}
	}
	
	/// <summary>
	/// Sets the finish callback function.
	/// </summary>
	public void AddOnFinished(Tools.CallBack call)
	{
		// Replaces any earlier callback; only one is kept.
		Finished = call;
	}

	public void ClearOnFinished()
	{
		Finished = null;
	}

	protected void OnFinished()
	{
		if (Finished != null) {
			Finished ();
		}
		if (!Isloop) {
			// A finished non-looping tween is dropped so that the next play creates a fresh one.
			tween = null;
		}
	}

	public void SetTimeScale(int time)
	{
		// Needs an existing tween, so call this after PlayForward or PlayReverse.
		this.tween.timeScale = time;
	}
}
