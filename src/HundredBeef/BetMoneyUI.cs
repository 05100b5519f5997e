/*
 * Shows the bet totals on four betting areas: for each area, the local player's own stake and the
 * stake on that area, each in a Text whose parent is hidden when the amount is not positive. Awake
 * caches the texts and area roots by path. SetBetMoneyUI shows all areas and refreshes them from
 * arrays indexed by area, and BetMoneyQingKongInfo blanks and hides everything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 下注筹码信息面板
	/// </summary>
	public class BetMoneyUI : SingletonMono<BetMoneyUI>
	{
		/// <summary>
		/// Index i in these arrays refers to child BetArea{i}, and the count of 4 is fixed
		/// throughout.
		/// </summary>
		private Text[] selfNoteTexts = new Text[4];
		private Text[] quyuNoteTexts = new Text[4];

		private Transform[] noteAreas = new Transform[4];
		private void Awake ()
		{
			Transform tf = null;
			for(int i=0;i<4;i++){
				tf = transform.Find ("BetArea" + i + "/OtherUI/Other");
				if (tf == null) {
					Debug.LogError ("No Such Object");
				}
				quyuNoteTexts[i] = tf.GetComponent<Text> ();
				if (quyuNoteTexts[i] == null) {
					Debug.LogError ("No Such Component");
				}

				tf = transform.Find ("BetArea" + i + "/SelfUI/Self");
				if (tf == null) {
					Debug.LogError ("No Such Object");
				}
				selfNoteTexts[i] = tf.GetComponent<Text> ();
				if (selfNoteTexts[i] == null) {
					Debug.LogError ("No Such Component");
				}
				noteAreas [i] = transform.Find ("BetArea" + i);
				if (noteAreas [i] == null) {
					Debug.LogError ("No Such Object");
				}
			}
		}

		/// <summary>
		/// isSelf decides whether the player's own amounts are refreshed; with false, the self
		/// labels keep their earlier values, and userXiaZhu is not read.
		/// </summary>
		public void SetBetMoneyUI(long[] userXiaZhu,long[] quyuXiaZhu, bool isSelf)
		{
			for(int i=0;i<4;i++){
				noteAreas[i].gameObject.SetActive(true);
			}
			if (isSelf) {
				SetBetMoneyUI_Self (userXiaZhu);
			}

			SetBetMoneyUI_Other (quyuXiaZhu);
		}
		private void SetBetMoneyUI_Self(long[] quYuXiaZhu)
		{
			for (int i = 0; i < 4; i++) {
				// A positive amount sets the text and shows its parent. Zero or a negative amount
				// clears the text and hides the parent, so {0, 500, 0, 0} shows only area 1.
				if (quYuXiaZhu [i] > 0) {

					selfNoteTexts [i].text = quYuXiaZhu [i].ToString ();
					if (!selfNoteTexts [i].transform.parent.gameObject.activeSelf) {
						selfNoteTexts [i].transform.parent.gameObject.SetActive (true);
					}
				} else {
					selfNoteTexts [i].text = string.Empty;
					selfNoteTexts [i].transform.parent.gameObject.SetActive (false);
				}
			}
		}
		private void SetBetMoneyUI_Other(long[] quYuXiaZhu)
		{
			for (int i = 0; i < quYuXiaZhu.Length; i++) {
				if (quYuXiaZhu[i] > 0) {
					quyuNoteTexts[i].text = quYuXiaZhu[i].ToString ();
					if (!quyuNoteTexts[i].transform.parent.gameObject.activeSelf) {
						quyuNoteTexts[i].transform.parent.gameObject.SetActive (true);
					}
				} else {
					quyuNoteTexts[i].text = string.Empty;
					quyuNoteTexts[i].transform.parent.gameObject.SetActive (false);
				}
			}
		}
		/// <summary>
		/// 清空下注信息
		/// </summary>
		public void BetMoneyQingKongInfo()
		{
			
			// This also hides the area roots, and the next SetBetMoneyUI call makes them active
			// again.
			for(int i=0;i<4;i++){

				selfNoteTexts[i].text = string.Empty;
				quyuNoteTexts[i].text = string.Empty;
				selfNoteTexts[i].transform.parent.gameObject.SetActive(false);
				quyuNoteTexts[i].transform.parent.gameObject.SetActive(false);
				noteAreas [i].gameObject.SetActive (false);

			}

		}
	}
}
