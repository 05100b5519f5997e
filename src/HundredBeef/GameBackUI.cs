/*
 * Shows and hides the return panel by toggling its BG child, which Awake finds once; each call
 * changes the active state only when it differs.
 */
using UnityEngine;

namespace HundredBeef
{
	/// <summary>
	/// 返回界面
	/// </summary>
	public class GameBackUI : SingletonMono<GameBackUI> 
	{

		private Transform GameBackUIBG;
		void Awake()
		{
			GameBackUIBG = transform.Find ("BG");
			if (GameBackUIBG == null)
			{
				Debug.LogError ("No Such Object");
			}

		}
		public void ShowSelf()
		{
			if(!GameBackUIBG.gameObject.activeSelf)
			{
				GameBackUIBG.gameObject.SetActive(true);
			}
		}

		public void HideSelf()
		{
			if(GameBackUIBG.gameObject.activeSelf)
			{
				GameBackUIBG.gameObject.SetActive(false);
			}
		}
	}
}
