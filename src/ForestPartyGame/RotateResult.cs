/*
 * Copies a T_SC_Result into an object the state machine keeps for the whole round. It holds the
 * step type, the multiple, the stop and pointer positions for each turn, and a history list of at
 * most ten entries. The list is kept newest first and grows through AddHistory after each turn.
 */
using System;

namespace ForestPartyGame
{
    /// <summary>
    /// 本局开奖结果（T_SC_Result）：每次转动的转盘停止位置和指针位置，以及之前的开奖记录
    /// </summary>
    public class RotateResult
    {
        public byte byBankerEquAndFreeHome;
        public byte bySetpType;
        public byte byResultNum;
        public byte bySelectNum;
        public byte byMultiple;
        public byte[] byStopRunAinamalNum = new byte[12];
        public byte[] byFinger = new byte[12];
        public ResultHistory[] history = new ResultHistory[10];
        public int historyLength;

        public RotateResult(T_SC_Result result)
        {
            byBankerEquAndFreeHome = result.byBankerEquAndFreeHome;
            bySetpType = result.bySetpType;
            byResultNum = result.byResultNum;
            bySelectNum = result.bySelectNum;
            byMultiple = result.byMultiple;
            Array.Copy(result.byStopRunAinamalNum, byStopRunAinamalNum, byStopRunAinamalNum.Length);
            Array.Copy(result.byFinger, byFinger, byFinger.Length);
            // Only byHistoryLen entries are copied; the other slots of the ten stay null, and
            // historyLength marks where the valid entries end.
            for (int i = 0; i < result.byHistoryLen; i++)
            {
                history[i] = new ResultHistory(result.tHistory[i]);
            }
            historyLength = result.byHistoryLen;
        }

        /// <summary>
        /// 转动次数：送灯转 bySelectNum 次，其余一次
        /// </summary>
        public int RotateCount()
        {
            // Example: a send-lamp round with bySelectNum 3 turns three times; any other step
            // turns once.
            return bySetpType == (byte)GameType.GS_CHILD_SEND_LAMP ? bySelectNum : 1;
        }

        public void SetThistory(ResultHistory[] h, int length)
        {
            Array.Copy(h, history, length);
            historyLength = length;
        }

        /// <summary>
        /// 本次转动的结果放在记录最前面，最多10条
        /// </summary>
        public void AddHistory(ResultHistory h)
        {
            // Shifts every entry one slot later and drops the one in the last slot, so the newest
            // always sits at index 0.
            Array.Copy(history, 0, history, 1, history.Length - 1);
            history[0] = h;
            // Example: a length of 3 becomes 4; a length of 10 stays 10.
            historyLength = Math.Min(historyLength + 1, history.Length);
        }
    }
}
