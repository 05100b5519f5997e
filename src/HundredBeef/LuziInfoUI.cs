/*
 * Grid of result labels, ColumnCount columns by maxNoteCount areas, found as
 * Luzi{column}/Area{area}; LuziInfoUIMgr decides what each cell shows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 路子面板：ColumnCount 列，每列4个区域
	/// </summary>
	public class LuziInfoUI : SingletonMono<LuziInfoUI>
	{
		public const int ColumnCount = 10;
		private Text[,] luziTexts = new Text[ColumnCount, GameConst.maxNoteCount];
		void Awake()
		{
			for (int column = 0; column < ColumnCount; column++) {
				for (int area = 0; area < GameConst.maxNoteCount; area++) {
					luziTexts [column, area] = transform.Find ("Luzi" + column + "/Area" + area).GetComponent<Text> ();
				}
			}
		}

		/// <summary>
		/// 1显示胜，-1显示负，0不显示
		/// </summary>
		public void SetLuziUI(int column, int area, int result)
		{
			// Only the sign of result matters: 2 shows 胜 just as 1 does, and 0 clears the cell.
			luziTexts [column, area].text = result > 0 ? "胜" : result < 0 ? "负" : string.Empty;
		}
	}
}
