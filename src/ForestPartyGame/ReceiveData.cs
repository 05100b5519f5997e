/*
 * Holds what the server sends for the current game: timings, exchange rate, chip values, the limit
 * per area, multipliers, the wheel's animal and light-colour layouts, and two queues of draw and
 * settlement results. Setters copy incoming arrays into fixed-size arrays owned here. Multipliers
 * go into a private buffer and reach CurruntMulply only when ReadMulply runs. The buffer and both
 * queues are guarded by locks, so results can be added while the main thread reads them.
 */
using System;
using System.Collections.Generic;
using Tools;

namespace ForestPartyGame
{
    /// <summary>
    /// 服务器下发的数据：时间、倍率、筹码面值、转盘排列，以及开奖和结算结果队列。
    /// 结果由网络线程放入队列，状态机在主线程取出。
    /// </summary>
    public class ReceiveData : HNSingleton<ReceiveData>
    {
        //客户端各环节时间（秒）
        public float RotationTime = 10f;
        public float MoveToCenterTime = 2f;
        public float LookAtAnimalTime = 3f;
        public float ShowGameTypeTime = 2f;
        public float ShowSendLightNumTime = 2f;
        //服务器下发的时间（秒）
        public float ShowAinimation;
        public float ShowResultUITime;
        public int BetTimeCount;

        public int ExchangeRate;
        public int[] iNoteValue = new int[5];
        /// <summary>
        /// 单个区域的下注上限
        /// </summary>
        public int TheUerLineInBet;
        /// <summary>
        /// 本局显示的倍率（下注开始时从收到的倍率读取）
        /// </summary>
        public int[] CurruntMulply = new int[15];
        /// <summary>
        /// Receiving buffer for multipliers, locked on itself and read only through ReadMulply.
        /// </summary>
        private int[] mulplying = new int[15];

        /// <summary>
        /// 本局开始时转盘各位置上的动物
        /// </summary>
        public byte[] BaseAnimalOrder = new byte[24];
        /// <summary>
        /// 转盘当前各位置上的动物
        /// </summary>
        public byte[] CurruntAnimalOrder = new byte[24];
        /// <summary>
        /// 各位置的灯的颜色
        /// </summary>
        public byte[] ColorOrder = new byte[24];

        //超端
        public bool IsSuperClient;
        public long[] OtherBet = new long[15];
        public long StoreValue;
        public int DampingValue;

        private readonly Queue<T_SC_Result> resultQueue = new Queue<T_SC_Result>();
        /// <summary>
        /// Settlement results, locked the same way as resultQueue.
        /// </summary>
        private readonly Queue<T_SC_GameFinishResult> finishedQueue = new Queue<T_SC_GameFinishResult>();

        public void SetBetTime(byte time)
        {
            BetTimeCount = time;
        }

        public void SetExchangeRate(int rate)
        {
            ExchangeRate = rate;
        }

        public void SetNoteValue(int[] values)
        {
            // Copies exactly iNoteValue.Length values, five; a shorter source makes Array.Copy
            // throw.
            Array.Copy(values, iNoteValue, iNoteValue.Length);
        }

        public void SetMulplying(int[] values)
        {
            // Locked against a ReadMulply copy running at the same time.
            lock (mulplying)
            {
                Array.Copy(values, mulplying, mulplying.Length);
            }
        }

        /// <summary>
        /// 收到的倍率在下一次下注开始时才显示
        /// </summary>
        public void ReadMulply()
        {
            lock (mulplying)
            {
                Array.Copy(mulplying, CurruntMulply, CurruntMulply.Length);
            }
        }

        public void SetTheUerLineInBet(int limit)
        {
            TheUerLineInBet = limit;
        }

        public void SetBaseAnimalOrder(byte[] order)
        {
            Array.Copy(order, BaseAnimalOrder, BaseAnimalOrder.Length);
            // Both layouts start equal, so the starting and current layouts match until the wheel
            // turns.
            Array.Copy(order, CurruntAnimalOrder, CurruntAnimalOrder.Length);
        }

        public void SetColorOrder(byte[] order)
        {
            Array.Copy(order, ColorOrder, ColorOrder.Length);
        }

        /// <summary>
        /// 转盘停下时的排列作为下一局开始的排列
        /// </summary>
        public void RecordAnimalOrder()
        {
            Array.Copy(CurruntAnimalOrder, BaseAnimalOrder, BaseAnimalOrder.Length);
        }

        public GameType GetGameType(byte bySetpType)
        {
            // A plain cast, so a byte with no matching enum member passes through unchanged.
            return (GameType)bySetpType;
        }

        #region 开奖结果
        public void ReadGameResult(T_SC_Result result)
        {
            lock (resultQueue)
            {
                resultQueue.Enqueue(result);
            }
        }

        /// <summary>
        /// Check this before GetGameResult, because Dequeue on an empty queue throws
        /// InvalidOperationException.
        /// </summary>
        public bool haveGameResult()
        {
            lock (resultQueue)
            {
                return resultQueue.Count > 0;
            }
        }

        public T_SC_Result GetGameResult()
        {
            lock (resultQueue)
            {
                return resultQueue.Dequeue();
            }
        }

        /// <summary>
        /// Drops every queued draw result not yet taken.
        /// </summary>
        public void ClearResultQueue()
        {
            lock (resultQueue)
            {
                resultQueue.Clear();
            }
        }
        #endregion

        #region 结算结果
        public void ReadFinishedResult(T_SC_GameFinishResult result)
        {
            lock (finishedQueue)
            {
                finishedQueue.Enqueue(result);
            }
        }

        /// <summary>
        /// Pairs with GetFinishedResult in the same way as the draw-result check.
        /// </summary>
        public bool haveFinishedResult()
        {
            lock (finishedQueue)
            {
                return finishedQueue.Count > 0;
            }
        }

        public T_SC_GameFinishResult GetFinishedResult()
        {
            lock (finishedQueue)
            {
                return finishedQueue.Dequeue();
            }
        }

        public void ClearFishedResultQueue()
        {
            lock (finishedQueue)
            {
                finishedQueue.Clear();
            }
        }
        #endregion
    }
}
