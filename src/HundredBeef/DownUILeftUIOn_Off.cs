/*
 * Swaps the open and close buttons of the lower left panel. Each method shows one button and hides
 * the other, so either call leaves exactly one visible.
 */
using UnityEngine;

namespace HundredBeef
{
	/// <summary>
	/// 左下面板的开、关按钮，同时只显示一个
	/// </summary>
	public class DownUILeftUIOn_Off : SingletonMono<DownUILeftUIOn_Off>
	{
		private Transform KaiBtn;
		private Transform GuanBtn;
		void Awake()
		{
			KaiBtn = transform.Find ("KaiBtn");
			GuanBtn = transform.Find ("GuanBtn");
		}

		public void ShowKaiBtn()
		{
			KaiBtn.gameObject.SetActive (true);
			GuanBtn.gameObject.SetActive (false);
		}

		public void ShowGuanBtn()
		{
			KaiBtn.gameObject.SetActive (false);
			GuanBtn.gameObject.SetActive (true);
		}
	}
}
