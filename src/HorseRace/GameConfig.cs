/*
 * Keeps the horse race's shared client state in one singleton: phase and timers, horse speeds and
 * ranks, banker data, the player's money, chip values and per-area bets. BetPanelControl writes it
 * from server results and the UI reads it. InitData puts the main fields back to their defaults
 * before returning to the hall.
 */
using System.Linq;
using Tools;

namespace HorseRace
{
    /// <summary>
    /// 游戏配置信息：station, round and own bet data the panels read.
    /// </summary>
    public class GameConfig : HNSingleton<GameConfig>
    {
        public bool isSuper;
        //赔率
        public int[] iMultiplys = new int[15];
        //倒计时、发牌、下注、空闲时间
        public int iRemaindTime;
        public int iSendTime;
        public int iBetTime;
        public int iFreeTime;
        //0 空闲 1 下注 2 开奖
        public int GameState;
        //马的速度和名次
        public int[] speeds = new int[6];
        public int[] ranks = new int[6];
        //庄家信息
        public int iNtPlayCount;
        public int iNtStation = 255;
        //255 为空位
        public byte[] iNtWaitList = Enumerable.Repeat((byte)255, GameConst.PlayerCount).ToArray();
        public long iNtGrade;
        public bool iIsNT;
        //我的钱、当前筹码、总下注
        public long iMoney;
        public long BetBaseNum = 100;
        public long iTotalBetNum;
        //筹码
        public long[] BetBaseNums = { 100, 1000, 10000, 100000, 1000000 };
        /// <summary>
        /// Both arrays have 15 entries, one per pair in iBetKind, indexed the same way as the area
        /// sent in a bet.
        /// </summary>
        public long[] iMyBetNums = new long[15];
        public long[] iTotalBetNums = new long[15];
        public string myName;
        //下注区域：两匹马的组合
        public string[] iBetKind = { "1-2", "1-3", "1-4", "1-5", "1-6", "2-3", "2-4", "2-5", "2-6", "3-4", "3-5", "3-6", "4-5", "4-6", "5-6" };

        /// <summary>
        /// 返回大厅前重置
        /// </summary>
        public void InitData()
        {
            // Arrays are replaced with fresh ones rather than cleared in place, and BetBaseNum
            // goes back to the first chip, 100.
            isSuper = false;
            myName = null;
            iMoney = 0;
            iMultiplys = new int[15];
            GameState = 0;
            iRemaindTime = 0;
            iNtStation = 255;
            iNtWaitList = Enumerable.Repeat((byte)255, GameConst.PlayerCount).ToArray();
            iIsNT = false;
            BetBaseNum = BetBaseNums[0];
            iTotalBetNum = 0;
            iMyBetNums = new long[15];
            iTotalBetNums = new long[15];
        }
    }
}
