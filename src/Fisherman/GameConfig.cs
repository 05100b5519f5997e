/*
 * Game settings shared through HNSingleton. GameLogicTable fills the seat counts, and shot and
 * bullet defaults sit beside two six-slot arrays: scores read by logical seat, and kill messages.
 * Init resets only the kill array.
 */
using UnityEngine;
using ShareData;
using Tools;
///游戏配置信息
namespace Fisherman
{
	public class GameConfig:HNSingleton<GameConfig>
    {
		//是否启动自动锁定技能
		public bool IsAutoAttack;                 
        public int iMaxPlayers;           
        public int iShopMoney;//每条鱼的费用上限
        public long totalCount;
        public int iShotSpeed = 10; //子弹的速度
        public int iBulletMulriple = 10;
		public int iViewSeatBase = -1;
		//按钮类型
		public int buttelType = 1;
		public int bulletID = 1;

		public int pillarNumber;
		public long[] fish_score = new long[6];
		public int[] killFishMessage = new int[6];
		public void Init()
        {
            killFishMessage = new int[6];
        }
    }
}
