//=============================================================================================================
/*  Module containing most Roulette Utilities
 * 
 * 
 * 
 * */
//=============================================================================================================
using System;
using System.Linq;
using System.Collections.Generic;


using UnityEngine;


namespace Zalnevel
{

    /// <summary>
    /// Static helpers for the 38-cell double-zero wheel: slot layouts, cell colours and texts, chip
    /// ordering, result lookup and a random draw.
    /// </summary>
    public class ZalnevelUtils
    {
        //Numero fisso dei posti della game
        static private CellType[] WheelType38_Normal = new CellType[] { 
            CellType.Number1,
            CellType.Number13,
            CellType.Number36,
            CellType.Number24,
            CellType.Number3,
            CellType.Number15,
            CellType.Number34,
            CellType.Number22,
            CellType.Number5,
            CellType.Number17,
            CellType.Number32,
            CellType.Number20,
            CellType.Number7,
            CellType.Number11,
            CellType.Number30,
            CellType.Number26,
            CellType.Number9,
            CellType.Number28,
            CellType.Number0,
            CellType.Number2,
            CellType.Number14,
            CellType.Number35,
            CellType.Number23,
            CellType.Number4,
            CellType.Number16,
            CellType.Number33,
            CellType.Number21,
            CellType.Number6,
            CellType.Number18,
            CellType.Number31,
            CellType.Number19,
            CellType.Number8,
            CellType.Number12,
            CellType.Number29,
            CellType.Number25,
            CellType.Number10,
            CellType.Number27, 
            CellType.Number00 
        };

        /// <summary>
        /// Each layout lists all 38 cells, 0–36 and 00, once. This one is Normal turned half a
        /// wheel: Reverse[i] equals Normal[(i + 19) % 38], e.g. Reverse[0] is Number2, which is
        /// Normal[19].
        /// </summary>
        static private CellType[] WheelType38_Reverse = new CellType[] { 
            CellType.Number2,
            CellType.Number14,
            CellType.Number35,
            CellType.Number23,
            CellType.Number4,
            CellType.Number16,
            CellType.Number33,
            CellType.Number21,
            CellType.Number6,
            CellType.Number18,
            CellType.Number31,
            CellType.Number19,
            CellType.Number8,
            CellType.Number12,
            CellType.Number29,
            CellType.Number25,
            CellType.Number10,
            CellType.Number27, 
            CellType.Number00,
            CellType.Number1,
            CellType.Number13,
            CellType.Number36,
            CellType.Number24,
            CellType.Number3,
            CellType.Number15,
            CellType.Number34,
            CellType.Number22,
            CellType.Number5,
            CellType.Number17,
            CellType.Number32,
            CellType.Number20,
            CellType.Number7,
            CellType.Number11,
            CellType.Number30,
            CellType.Number26,
            CellType.Number9,
            CellType.Number28,
            CellType.Number0
        };

        /// <summary>
        /// Normal turned by nine slots: Other[i] equals Normal[(i + 9) % 38], e.g. Other[0] is
        /// Number17, which is Normal[9].
        /// </summary>
        static private CellType[] WheelType38_Other = new CellType[] { 
            CellType.Number17,
            CellType.Number32,
            CellType.Number20,
            CellType.Number7,
            CellType.Number11,
            CellType.Number30,
            CellType.Number26,
            CellType.Number9,
            CellType.Number28,
            CellType.Number0,
            CellType.Number2,
            CellType.Number14,
            CellType.Number35,
            CellType.Number23,
            CellType.Number4,
            CellType.Number16,
            CellType.Number33,
            CellType.Number21,
            CellType.Number6,
            CellType.Number18,
            CellType.Number31,
            CellType.Number19,
            CellType.Number8,
            CellType.Number12,
            CellType.Number29,
            CellType.Number25,
            CellType.Number10,
            CellType.Number27, 
            CellType.Number00,
            CellType.Number1,
            CellType.Number13,
            CellType.Number36,
            CellType.Number24,
            CellType.Number3,
            CellType.Number15,
            CellType.Number34,
            CellType.Number22,
            CellType.Number5
        };
        /// <summary>
        /// Unknown layout values fall back to Normal. The stored array itself is returned, so
        /// writing into it changes the layout for every caller.
        /// </summary>
        public static CellType[] GetCells(CellArrayTypeInWheel _type)
        {
            switch (_type)
            {
                case CellArrayTypeInWheel.Normal:
                    return WheelType38_Normal;
                case CellArrayTypeInWheel.Reverse:
                    return WheelType38_Reverse;
                case CellArrayTypeInWheel.Other:
                    return WheelType38_Other;
                default:
                    return WheelType38_Normal;
            }
        }
        /// <summary>
        /// 0 and 00 are green, the 18 listed numbers are red, and every other value is black,
        /// including non-number CellTypes.
        /// </summary>
        public static CellColor GetCellColor(CellType _Type)
        {
            switch (_Type)
            {
                case CellType.Number0:
                case CellType.Number00:
                    return CellColor.Green;
                case CellType.Number1:
                case CellType.Number3:
                case CellType.Number5:
                case CellType.Number7:
                case CellType.Number9:
                case CellType.Number12:
                case CellType.Number14:
                case CellType.Number16:
                case CellType.Number18:
                case CellType.Number19:
                case CellType.Number21:
                case CellType.Number23:
                case CellType.Number25:
                case CellType.Number27:
                case CellType.Number30:
                case CellType.Number32:
                case CellType.Number34:
                case CellType.Number36:
                    return CellColor.Red;
                default:
                    return CellColor.Black;
            }
        }
        public static string GetCellColorText(CellType Result)
        {
            var color = ZalnevelUtils.GetCellColor(Result);
            return GetCellColorText( color );
        }
        /// <summary>
        /// Unknown colours fall back to the enum name.
        /// </summary>
        public static string GetCellColorText(CellColor cellcolor)
        {
            switch (cellcolor)
            {
                case CellColor.Black:
                    return "黑色";
                case CellColor.Red:
                    return "红色";
                case CellColor.Green:
                    return "绿色";
                default:
                    return cellcolor.ToString();
            }
        }
        /// <summary>
        /// Builds a new array on each read, ordered Red, Green, Blue, Yellow, Purple, so changing
        /// it does not affect later reads.
        /// </summary>
        public static ChipType[] ChipTypes
        {
            get
            {
                return new ChipType[] { ChipType.Red, ChipType.Green, ChipType.Blue, ChipType.Yellow, ChipType.Purple };
            }
        }

        public static List<ChipType> GetChipTypesFromLow()
        {
            return new List<ChipType>(ChipTypes);
        }
        /// <summary>
        /// Reverses a fresh copy, giving Purple, Yellow, Blue, Green, Red.
        /// </summary>
        public static List<ChipType> GetChipTypesFromHigh()
        {
            List<ChipType> val = GetChipTypesFromLow();
            val.Reverse();
            return val;
        }

        //只是为了显示，不够准确
        public static string GetResultText(CellType Result)
        {
            // 00 needs its own text. Every other cell prints its enum integer, which equals the
            // label only while the enum values match the numbers.
            if (Result == CellType.Number00)
            {
                return "00";
            }
            else
            {
                return ((int)Result).ToString();
            }
        }

        /// <summary>
        /// Returns true when the integer value is odd. Number7 gives 7 % 2 = 1, which is not even,
        /// so true; Number0 gives false.
        /// </summary>
        public static bool isOdd(CellType Result)
        {
            //是偶数
            bool isOdd = ((int)Result) % 2 == 0;
            if (!isOdd)
            {
                return true;
            }
            return false;
        }

        //只是为了显示，不够准确
        public static string GetOddText(CellType Result)
        {
            bool val = isOdd(Result);
            if (val)
            {
                return "奇数";
            }
            return "偶数";
        }

        /// <summary>
        /// 计算在轮盘上的编号
        /// </summary>
        /// <param name="_Result"></param>
        /// <param name="WheelType"></param>
        /// <returns></returns>
        public static int ComputeResult(CellType _Result, CellArrayTypeInWheel WheelType)
        {
            // Linear search for the cell's slot; e.g. Number00 in the Reverse layout is at 18. A
            // cell absent from the layout leaves index at arr.Length, which is 38 and not a valid
            // slot.
            CellType[] arr = GetCells(WheelType);
            int index = 0;
            for(; index < arr.Length; index++) {
                if(arr[index] == _Result) {
                    break;
                }
            }
            return index;
        }
        /// <summary>
        /// Same search and not-found result as ComputeResult, plus a log line with the cell and
        /// index.
        /// </summary>
        public static int ComputeResultZoneIndex(CellType _Result,CellArrayTypeInWheel WheelType)
        {
            var _cell = GetCells(WheelType);
            int i = 0;
            for ( ; i < _cell.Length; ++i)
                if (_cell[i] == _Result)
                    break;
            HNLogger.Log( string.Format ("_Result:{0},ZoneIndex:{1}", _Result, i), "Roulette", "ComputeResultZoneIndex");
            return i;
        }

        /// <summary>
        /// Pays at 1:1, so the win equals the stake: 500 returns 500.
        /// </summary>
        public static long CountWin(long _Cost, CellType _Type)
        {
            int scale = 1; //1赔率
            long win = _Cost * scale;
            return win;
        }

        public static CellType RandResult()
        {
            CellType[] arr = GetCells(CellArrayTypeInWheel.Normal);
            // The int overload of Random.Range excludes its upper bound, so indices 0–37 are drawn
            // uniformly and every cell, 00 included, has a 1 in 38 chance.
            int index = UnityEngine.Random.Range(0, arr.Length);
            CellType val = arr[index];
            return val;
        }

    }


}
