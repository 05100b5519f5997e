/*
 * Drives a single message box with a confirm button and an optional close button. ShowBoxMsg
 * stores the callbacks, sets the text, activates the box and plays an elastic scale-in. Either
 * button runs its stored callback, if there is one, then deactivates the box, and OnDisable drops
 * the scale to zero so the next show grows from nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
public class UIShowBox : MonoBehaviour {
		private Text UILbl_NoteMsg;
		private Button UIBtn_Close;
		private Button UIBtn_OK;
		Tools.CallBack okPress;
		Tools.CallBack canclePress;
		public static UIShowBox Instance = null;
		public bool isShowing;
		protected virtual void Awake()
		{
			Instance = this;
			FindChild ();
		}

		void Start()
		{
			// Listeners are added once, and the stored callbacks are read at click time, so each
			// ShowBoxMsg can swap them.
			UIBtn_OK.onClick.AddListener(OnBtnOKPress);
			UIBtn_Close.onClick.AddListener(OnBtnClosePress);
		}

		/// <summary>
	/// 查找子类显示控件
	/// </summary>
		protected virtual void FindChild()
		{
				UILbl_NoteMsg = transform.FindChild ("Content").GetComponent<Text> ();
				UIBtn_Close = transform.FindChild ("CloseButton").GetComponent<Button> ();
				UIBtn_OK = transform.FindChild ("SureButton").GetComponent<Button> ();
		}

		void OnDisable()
		{
			ResetTween ();
			isShowing = false;
		}

		/// <summary>
	/// 显示功能
	/// </summary>
	/// <param name="msg">信息</param>
	/// <param name="confirmEvent">确认事件</param>
	/// <param name="CancelEvent">取消事件</param>
		public void ShowBoxMsg(string msg,Tools.CallBack confirmEvent = null,Tools.CallBack CancelEvent =null,bool isOnlyConfirm = false)
		{
			HNLogger.Log(msg,"UIShowBox","ShowBoxMsg");
			isShowing = true;
			PlayTween ();
			// Clearing first stops a callback from an earlier message from running for this one
			// when null is passed.
			okPress = null;
			canclePress = null;
				if (confirmEvent != null) {
					okPress =confirmEvent;
				}
				if (CancelEvent != null) {
					
					canclePress = CancelEvent;
				}

			UILbl_NoteMsg.text = Tools.HNNetToolKit.Instance.SliptString(msg);
			if (isOnlyConfirm) {
				UIBtn_Close.gameObject.SetActive (false);
			} else {
				// The close button must be reactivated on each call, because an earlier
				// confirm-only message may have hidden it.
				UIBtn_Close.gameObject.SetActive(true);
			}
			gameObject.SetActive(true);
		}

	void PlayTween()
	{
		// OutElastic overshoots and settles at scale 1 over one second.
		transform.DOScale (new Vector3 (1, 1, 1), 1).SetEase (Ease.OutElastic);
	}

	void ResetTween()
	{
		transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// 按取消或关闭按钮
	/// </summary>
		public void OnBtnClosePress ()
		{
				if (canclePress != null) {
					canclePress();
				}
				Hide ();
		}

		protected virtual void Hide()
		{
				gameObject.SetActive (false);
		}

	/// <summary>
	/// 按确认按钮
	/// </summary>
		public void OnBtnOKPress ()
		{
				if (okPress != null) {
						okPress ();
				}
				Hide ();
		}
}
