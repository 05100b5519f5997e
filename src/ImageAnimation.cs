/*
 * Plays a frame-by-frame sprite animation on a UI Image, moving one sprite each time more than
 * m_sep seconds of frame time have built up. Enabling the component restarts it from just before
 * the first frame, or just past the last frame when IsClockwise is false. Update steps the index
 * through ChangeFrame and shows the new sprite. A non-looping run stops at the end, clears
 * isEnable and fires the callback set through SetFinishedCallBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimation : MonoBehaviour
{
		public float m_sep = 0.05f;
		private Tools.CallBack FinishedCallback;
		public Sprite[] m_sprites;
		private Image m_Image;
		/// <summary>
		/// -1 sits one step before frame 0, so the first forward step shows frame 0.
		/// </summary>
		private int m_curFrame = -1;
		float m_delta;
		public bool IsLoop;
		/// <summary>
		/// 是否顺时针播放
		/// </summary>
		public bool IsClockwise = true;

		public bool isEnable;

		public int FrameCount {
			get {
				return this.m_sprites.Length;
			}
		}

		void Awake ()
		{
				if (m_Image == null) {
						m_Image = gameObject.GetComponent <Image> ();
				}
		}

		void Start ()
		{
				if (m_Image == null) {
						m_Image = gameObject.AddComponent <Image> ();
				}
				if (IsLoop) {
						isEnable = true;
				}
		}

		void OnEnable ()
		{
				isEnable = true;
				if (!IsClockwise) {
						m_curFrame = FrameCount;
				} else {
						m_curFrame = -1;
				}
		}

		public void SetFinishedCallBack (Tools.CallBack callback)
		{
				FinishedCallback = callback;
		}

		public void show ()
		{
				// Relies on m_curFrame already being in range, which ChangeFrame ensures whenever
				// it returns true.
				m_Image.sprite = m_sprites [m_curFrame];
				m_Image.SetNativeSize ();
		}

		void Update ()
		{
				if (!isEnable) {
						return;
				}
				m_delta += Time.deltaTime;
				if (m_delta > m_sep) {
						// Leftover time is dropped rather than carried over, so with m_sep 0.05
						// and 0.03 s frames the sprite changes every second frame (0.06 s).
						m_delta = 0;
						//修改为顺反都能用
						if (ChangeFrame ()) {
								show ();
						}
				}
		}


		bool ChangeFrame ()
		{
				
				if (IsClockwise) {
						m_curFrame++;
						if (m_curFrame >= FrameCount) {
								if (IsLoop) {
										m_curFrame = 0;
								} else {
										isEnable = false;
										if (FinishedCallback != null) {
												FinishedCallback ();
										}
										m_curFrame = -1;
										return false;
								}
						}
				} else {
						m_curFrame--;
						if (m_curFrame < 0) {
								if (IsLoop) {
										m_curFrame = FrameCount - 1;
								} else {
										isEnable = false;
										if (FinishedCallback != null) {
												FinishedCallback ();
										}
										return false;
								}
						}
				}
				return true;
		}
}
