/*
 * Keeps the local player's chips and bets for each area. AddBet and UseLastBet move chips into
 * bets, CleanBet refunds them, and ResetBetData starts a new round. SetChip reconciles the
 * server's chip count with bets not yet submitted while betting is open.
 */
using System;
using Tools;

namespace ForestPartyGame
{
    /// <summary>
    /// 自己的数据：昵称、金币、筹码，本局和上一局各区域的下注（0-11 动物颜色，12 庄，13 和，14 闲）
    /// </summary>
    public class PlayerData : HNSingleton<PlayerData>
    {
        public string nickname;
        public long Gold;
        public long Chip;
        public int[] BetData = new int[16];
        public int[] LastBetData = new int[16];

        public void SetGold(long gold)
        {
            Gold = gold;
        }

        /// <summary>
        /// 服务器的筹码总数；下注时间里还没提交的下注不在其中扣除，这里扣掉
        /// </summary>
        public void SetChip(long chip)
        {
            // Example: the server sends 1000 while 300 is bet locally during betting time, so Chip
            // becomes 700; outside betting time the server value is used as sent.
            Chip = SystemControl.Instance != null && SystemControl.Instance.BetAllowable ? chip - BetTotal() : chip;
        }

        /// <summary>
        /// 中途进入时服务器记录的本局下注
        /// </summary>
        public void SetBetData(int[] bets)
        {
            Array.Copy(bets, BetData, BetData.Length);
        }

        public long BetTotal()
        {
            long total = 0;
            for (int i = 0; i < BetData.Length; i++)
            {
                total += BetData[i];
            }
            return total;
        }

        /// <summary>
        /// 新的一局：上一局有下注时记为上局下注，本局下注清空（已提交的筹码不退回）
        /// </summary>
        public void ResetBetData()
        {
            // A round with no bets keeps the previous LastBetData, so repeating the last bet still
            // works after a skipped round.
            if (BetTotal() > 0)
            {
                LastBetData = BetData;
            }
            // A fresh array is needed because LastBetData may now refer to the old one.
            BetData = new int[16];
        }

        /// <summary>
        /// 撤销本局下注，筹码退回
        /// </summary>
        public void CleanBet()
        {
            Chip += BetTotal();
            BetData = new int[16];
        }

        /// <summary>
        /// 在区域下注：筹码要够，区域下注不能超过区域上限
        /// </summary>
        public bool AddBet(int area, int value)
        {
            // Example: with a limit of 500 and 400 already in the area, adding 200 gives 600 and
            // is refused; a refused bet changes nothing.
            if (value <= 0 || Chip < value || BetData[area] + value > ReceiveData.Instance.TheUerLineInBet)
            {
                return false;
            }
            BetData[area] += value;
            Chip -= value;
            return true;
        }

        /// <summary>
        /// 重复上一局的下注：本局还没有下注，且筹码够时
        /// </summary>
        public bool UseLastBet()
        {
            long total = 0;
            for (int i = 0; i < LastBetData.Length; i++)
            {
                total += LastBetData[i];
            }
            // Refused when there was no last bet, when this round already has bets, or when the
            // chips cannot cover the whole last total.
            if (total == 0 || BetTotal() > 0 || Chip < total)
            {
                return false;
            }
            Array.Copy(LastBetData, BetData, BetData.Length);
            Chip -= total;
            return true;
        }
    }
}
