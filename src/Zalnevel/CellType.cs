/*
 * Defines the bet areas as an enum whose underlying values are the wheel numbers followed by the
 * outside-bet indices. Alongside it, BetInfo is a serializable pair of area and amount that
 * describes one bet, or its withdrawal when the amount is negative.
 */
namespace Zalnevel
{
    /// <summary>
    /// 下注区域（也是轮盘上的号码）。NumberN 的值就是 N，00 是 37；38..49 是 12 种外围押注，
    /// 与服务端的 50 个区域一一对应。名字即 Tablo/Cells 下格子的名字。
    /// </summary>
    public enum CellType
    {
        Number0, Number1, Number2, Number3, Number4, Number5, Number6, Number7, Number8, Number9,
        Number10, Number11, Number12, Number13, Number14, Number15, Number16, Number17, Number18,
        Number19, Number20, Number21, Number22, Number23, Number24, Number25, Number26, Number27,
        Number28, Number29, Number30, Number31, Number32, Number33, Number34, Number35, Number36,
        Number00,
        RED,
        BLACK,
        ODD,
        EVEN,
        FROM_1_TO_18,
        FROM_19_TO_36,
        FIRST_TWELEVE,
        SECOND_TWELEVE,
        THIRD_TWELEVE,
        LINE_1,
        LINE_2,
        LINE_3,
        /// <summary>区域个数，也表示“没有区域”</summary>
        CellCount,
        /// <summary>
        /// ZERO is only an alias with value 0. Because it is given an explicit value after
        /// CellCount, it does not shift CellCount, which stays at 50.
        /// </summary>
        ZERO = Number0,
    }

    /// <summary>
    /// 一笔下注：区域和金额，金额为负表示撤销
    /// </summary>
    [System.Serializable]
    public class BetInfo
    {
        public long Amount;

        public CellType Cell;

        public BetInfo() { }

        public BetInfo(long Amount, CellType Cell)
        {
            this.Amount = Amount;
            this.Cell = Cell;
        }
    }
}
