/*
 * Serializable record of one bet (seat, amount and cell type), with an empty constructor for
 * serializers and a formatted string for logs.
 */
using System;
using Classes;
namespace Zalnevel
{

    [Serializable]
    public class PlayerBetInfo
    {
        public int LogicSeat;

        public long Amount;

        public CellType Cell;

        public PlayerBetInfo() { }

        public PlayerBetInfo(int LogicSeat, long Amout, CellType Cell)
        {
            this.LogicSeat = LogicSeat;
            this.Amount = Amout;
            this.Cell = Cell;
        }

        public string toString()
        {
            string value = string.Format("LogicSeat:{0},CellType:{1},Amount:{2}", LogicSeat, Cell, Amount);
            return value;
        }
    }
}
