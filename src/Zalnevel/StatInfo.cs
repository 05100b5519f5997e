/*
 * Plain holder for result statistics: an array of cell results plus counts per colour, parity,
 * range and zero kind, with no behaviour.
 */
namespace Zalnevel
{
    public class StatInfo
    {
        public CellType[] LastTypes;
        public int BlacksQty;
        public int RedsQty;
        public int EvensQty;
        public int OddsQty;
        public int LowQty;
        public int HighQty;
        public int ZerosQty;
        public int DZerosQty;
    }
}
