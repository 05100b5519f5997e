/*
 * Shows one note at a time; a new note replaces the text and restarts the 2-second timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 提示信息，显示2秒
	/// </summary>
	public class NoteUI : SingletonMono<NoteUI>
	{
		private Text NoteText;
		void Awake()
		{
			NoteText = transform.Find ("NoteText").GetComponent<Text> ();
		}

		public void Note(string note)
		{
			NoteText.text = note;
			// Cancels the pending hide so an earlier note's timer cannot clear this one early.
			CancelInvoke ("HideNote");
			Invoke ("HideNote", 2f);
		}

		void HideNote()
		{
			NoteText.text = string.Empty;
		}
	}
}
