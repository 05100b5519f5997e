/*
 * Runs a single on-screen tip box: ShowTip sets the text, sizes the background to fit it and
 * scales it up from zero, and Update counts the time shown so an auto-hiding tip closes after
 * ShowTime seconds. Awake publishes the component through the static Instance field and finds the
 * child controls by path, and every other method relies on those controls. A loading tip adds a
 * spinning icon, and an optional collision panel blocks clicks while a tip is up. HideInit resets
 * the timer, scale, spinner and panel before each fresh show and on hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
public class TextTip : MonoBehaviour {
	
	public static TextTip Instance;
	float TweenTime = 0.1f;
	Image dynamic;
	Image Background;
	Text Tip;
	public float ShowTime = 3;
	public bool isAutoHide = true;
	public bool isLoadingTip;
	public bool isShowing;
	Transform Collission;
	public bool IsEnable;
	public float Duration;
	Tweener tween;
	public virtual void Awake ()
	{
		Instance = this;
		FindChild();
	}

	void Start()
	{
		ShowDynamic (false);
		isShowing = false;
	}

	/// <summary>
	/// 查找控件
	/// </summary>
	public virtual void FindChild()
	{
			
		// Expects a Content child holding an Image plus Text and dynamic children; collisionPanel
		// may be absent, because later code null-checks it.
		Transform content = transform.FindChild ("Content");
		Background = content.GetComponent<Image> ();
		Tip = content.FindChild ("Text").GetComponent<Text> ();
		dynamic = content.FindChild ("dynamic").GetComponent<Image> ();
		Collission = transform.FindChild ("collisionPanel");
	}

	void Update()
	{
		if(IsEnable)
		{
			if(isShowing)
			{
				if(isAutoHide)
				{
					// Each ShowTip call resets Duration, so a new message restarts the countdown.
					Duration += Time.deltaTime;
					if(Duration>ShowTime)
					{
						// isShowing is cleared right after, so StartHide runs once per tip.
						StartHide();
						isShowing = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// 显示提示是否使用动态提示
	/// </summary>
	/// <param name="isShow">True表示显示</param>
	void ShowDynamic(bool isShow)
	{
		dynamic.gameObject.SetActive (isShow);
		if (isShow) {
			// A relative 360-degree turn per second with -1 loops keeps the spinner turning until
			// DOKill stops it.
			dynamic.transform.DOLocalRotate (new Vector3(0,0,360),1).SetLoops(-1).SetRelative ().SetEase (Ease.Linear);
		}else
		{
			dynamic.transform.DOKill();
		}
	}

	/// <summary>
	/// 直接显示提示
	/// </summary>
	/// <param name="tip">Tip.</param>
	/// <param name="ShowTime">Show time.</param>
	public void ShowTip(string tip,float ShowTime)
	{
		this.ShowTime = ShowTime;
		ShowTip (tip, false, true, ShowTime, false);
	}

	/// <summary>
	/// 显示提示
	/// </summary>
	/// <param name="tip">提示内容</param>
	/// <param name="isLoadingTip">如果为true显示小圈转动的动态载入提示</param>
	/// <param name="isAutoHide">是否自动隐藏 false表示需要自己手动隐藏提示</param>
	/// <param name="ShowTime">自动隐藏前的停留时间</param>
	/// <param name="canClick">True表示提示状态时是否可以响应点击 </param>
	public void ShowTip(string tip,bool isLoadingTip =false ,bool isAutoHide = true,float ShowTime = 3,bool canClick=false)
	{
		this.isLoadingTip = isLoadingTip;
		this.isAutoHide = isAutoHide;
		this.ShowTime = ShowTime;
		Duration = 0;
		IsEnable = true;
		// An open tip only swaps its text and keeps its click-blocking state; only a closed tip is
		// reset, scaled in and given the canClick setting.
		if (isShowing) {
						ShowTipContent (tip);
				} else {
						HideInit ();
						ShowTipContent (tip);
						ShowAnimation ();
						if (Collission != null) {
								// The panel is active when clicks should be blocked.
								Collission.gameObject.SetActive (!canClick);
						}
						isShowing = true;
				}
	}

	/// <summary>
	/// 没有动画方式显示
	/// </summary>
	/// <param name="tip">Tip.</param>
	public void ShowTipWithoutTween(string tip)
	{
		isShowing = true;
		Duration = 0;
		isAutoHide = false;
		isLoadingTip = false;
		ShowTime = 3;
		// With IsEnable false, Update counts nothing, so this tip stays until StartHide is called.
		IsEnable = false;
		ShowObject ();
		ShowDynamic (isLoadingTip);
		Background.transform.DOKill ();
		ShowTipContent (tip);
		Background.transform.localScale = Vector3.one;
		if (Collission != null) {
			Collission.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// 显示提示的内容
	/// </summary>
	/// <param name="tip">Tip.</param>
	void ShowTipContent(string tip)
	{
			ShowDynamic(isLoadingTip);
			Tip.text = tip;
			//计算出来需要的宽度，然后改变
			float lastWidth = UGUITools.GetFontSize(Tip) + Tip.preferredWidth + 100;
			float lastHight = 100;
			if(isLoadingTip)
			{
					lastHight+=this.dynamic.rectTransform.sizeDelta.y+50;
					lastHight+=100;
			}
			//宽度不超过高度时，强制让宽度为高度的1.618倍
			if(lastWidth<=lastHight)
			{
					// For example, a 250 by 310 request becomes about 501.6 by 310, so the box
					// never ends up taller than it is wide.
					lastWidth = lastHight*1.618f;
			}
			//计算出来需要的宽度，然后改变
			Background.rectTransform.sizeDelta = new Vector2(lastWidth,lastHight);
			HNLogger.Log(tip,"TextTip","ShowTipWithoutTween");
	}

	void ShowAnimation()
	{
			IsEnable = true;
			// OnStart reactivates the GameObject as the scale-up begins.
			tween = Background.rectTransform.DOScale(new Vector3(1,1,1),TweenTime);
			tween.OnStart (ShowObject);
	}

	IEnumerator HideTween()
	{
			while (Duration < ShowTime) {
						yield return new WaitForEndOfFrame ();
						Duration+=Time.deltaTime;
			}
			Hide ();
	}

	void Hide()
	{
			tween =Background.rectTransform.DOScale(Vector3.zero,TweenTime);
			tween.OnComplete (HideObject);
			IsEnable = false;
			HideInit ();
	}

	void HideObject()
	{
			gameObject.SetActive (false);
	}

	void ShowObject()
	{
			gameObject.SetActive (true);
	}
	
	/// <summary>
	/// 隐藏前初始化
	/// </summary>
	void HideInit()
	{
		Duration = 0;
		isShowing = false;
		Background.rectTransform.DOKill ();
		// Scale zero is the starting point for the ShowAnimation scale-up.
		Background.transform.localScale = Vector3.zero;
		HNLogger.Log("隐藏 ","TextTip","HideInit");
		if (dynamic.gameObject.activeSelf) {
			ShowDynamic (false);
		}
		if (Collission != null) {
			Collission.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// 开始提示关闭
	/// </summary>
	public void StartHide()
	{
		Hide ();
	}
}
