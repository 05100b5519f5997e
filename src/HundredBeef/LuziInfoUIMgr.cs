/*
 * Keeps the history array and a window start, first. SetLuziInfoUIData(sbyte[]) loads new history
 * and resets to the latest page, SetLuziInfoUIData(int) pages by one game, and both redraw through
 * ShowLuzi.
 */
namespace HundredBeef
{
    /// <summary>
    /// 路子：每局4个区域的输赢（1赢 -1输，全0为没有记录），第一局是最近的一局。
    /// 一页显示最近的 LuziInfoUI.ColumnCount 局，左右按钮每次移动一局。
    /// </summary>
    public class LuziInfoUIMgr : Singleton<LuziInfoUIMgr>
    {
        /// <summary>
        /// Flat array with maxNoteCount entries per game: game g, area a sits at g * maxNoteCount +
        /// a. It is replaced, not copied, when new history arrives.
        /// </summary>
        private sbyte[] resultInfo = new sbyte[GameConst.gameSaveCount * GameConst.maxNoteCount];
        private int count;
        private int first;

        public void SetLuziInfoUIData(sbyte[] info)
        {
            resultInfo = info;
            count = 0;
            // count stops at the first all-zero game, so games after such a gap are never shown.
            while (count < GameConst.gameSaveCount && !IsEmpty(count))
            {
                count++;
            }
            first = 0;
            ShowLuzi();
        }

        /// <summary>
        /// -1往前翻一局，1往后翻一局
        /// </summary>
        public void SetLuziInfoUIData(int step)
        {
            first -= step;
            // Example with count 15 and 10 columns: first can range from 0 to 5. With fewer than
            // 10 games the upper bound is negative, and the next check pins first to 0.
            if (first > count - LuziInfoUI.ColumnCount)
            {
                first = count - LuziInfoUI.ColumnCount;
            }
            if (first < 0)
            {
                first = 0;
            }
            ShowLuzi();
        }

        private bool IsEmpty(int game)
        {
            for (int i = 0; i < GameConst.maxNoteCount; i++)
            {
                if (resultInfo[game * GameConst.maxNoteCount + i] != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 最右一列是 first 那一局，往左越来越早
        /// </summary>
        private void ShowLuzi()
        {
            for (int column = 0; column < LuziInfoUI.ColumnCount; column++)
            {
                // With first at 5, column 9 shows game 5 and column 0 shows game 14; games at or
                // past count show blank.
                int game = first + LuziInfoUI.ColumnCount - 1 - column;
                for (int area = 0; area < GameConst.maxNoteCount; area++)
                {
                    int result = game < count ? resultInfo[game * GameConst.maxNoteCount + area] : 0;
                    SingletonMono<LuziInfoUI>.GetInstance.SetLuziUI(column, area, result);
                }
            }
        }
    }
}
