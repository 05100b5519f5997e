/*
 * Super-user panel. ShowSuperUI fills the note from GameConfig.superToSet and shows BG;
 * GetSuperUserInfoData and GetSuperShield copy the toggle states into GameConfig.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 超端面板：四个区域各有赢、输两个勾选，另有屏蔽机器人下注
	/// </summary>
	public class SuperUserUI : SingletonMono<SuperUserUI>
	{
		private Transform SuperBG;
		private Text NoteText;
		private Toggle[] winToggles = new Toggle[4];
		private Toggle[] loseToggles = new Toggle[4];
		private Toggle ShieldToggle;
		void Awake()
		{
			SuperBG = transform.Find ("BG");
			NoteText = SuperBG.Find ("Note").GetComponent<Text> ();
			for (int i = 0; i < 4; i++) {
				winToggles [i] = SuperBG.Find ("Area" + i + "/Win").GetComponent<Toggle> ();
				loseToggles [i] = SuperBG.Find ("Area" + i + "/Lose").GetComponent<Toggle> ();
			}
			ShieldToggle = SuperBG.Find ("Shield").GetComponent<Toggle> ();
			SuperBG.gameObject.SetActive (false);
		}

		public void ShowSuperUI()
		{
			SetNoteText (Singleton<GameConfig>.GetInstance.superToSet);
			SuperBG.gameObject.SetActive (true);
		}

		public void HideSuperUI()
		{
			SuperBG.gameObject.SetActive (false);
		}

		public void SetNoteText(string note)
		{
			NoteText.text = note;
		}

		/// <summary>
		/// 各区域的控制：1赢 -1输 0不控制
		/// </summary>
		public void GetSuperUserInfoData()
		{
			for (int i = 0; i < 4; i++) {
				// Win is checked first, so an area with both boxes ticked reads as 1; with only
				// Lose ticked the area reads as -1.
				Singleton<GameConfig>.GetInstance.supersWin [i] = winToggles [i].isOn ? 1 : loseToggles [i].isOn ? -1 : 0;
			}
		}

		public void GetSuperShield()
		{
			// Copies the toggle's current state; GameConfig changes only when this is called
			// again.
			Singleton<GameConfig>.GetInstance.isShieldAiXiaZhu = ShieldToggle.isOn;
		}
	}
}
