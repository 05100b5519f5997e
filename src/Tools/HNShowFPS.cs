/*
 * Counts frames in Update and, once at least a second of real time has passed, divides the count
 * by the elapsed time; OnGUI draws the latest value.
 */
using UnityEngine;

namespace Tools
{
	/// <summary>
	/// 调试用：每秒统计一次帧率，显示在屏幕左上角
	/// </summary>
	public class HNShowFPS : MonoBehaviour
	{
		public float fps;
		private int frames;
		private float lastTime;

		void Start()
		{
			lastTime = Time.realtimeSinceStartup;
		}

		void Update()
		{
			frames++;
			float now = Time.realtimeSinceStartup;
			if (now - lastTime >= 1f)
			{
				fps = frames / (now - lastTime);
				frames = 0;
				lastTime = now;
			}
		}

		void OnGUI()
		{
			GUI.Label(new Rect(10, 10, 200, 30), "FPS:" + fps.ToString("F1"));
		}
	}
}
