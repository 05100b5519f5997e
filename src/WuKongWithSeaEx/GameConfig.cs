using UnityEngine;
using Tools;

namespace WuKongWithSeaEx
{
    /// <summary>
    /// Settings shared across the table. iViewSeatBase stays -1 until GameLogicTable is created,
    /// and the fish multiple arrays stay null until the wait-set-game station is read.
    /// </summary>
    public class GameConfig : HNSingleton<GameConfig>
    {
        public int iShotSpeed = 10;
        public int iBulletMulriple = 10;
        /// <summary>  是否自动攻击 </summary>
        public bool IsAutoAttack;
        /// <summary> 自已的ID对应的座位   </summary>
        public int iViewSeatBase = -1;
        /// <summary> 购买筹码 </summary>
        public int iShopMoney;
        /// <summary> 子弹种类 1,2  </summary>
        public int buttelType = 1;
        /// <summary> 自己话费的子弹总数  </summary>
        public long totalCount;
        /// <summary>  桌子数量   </summary>
        public int iMaxPlayers;
        /// <summary>  炮塔数量     </summary>
        public int pillarNumber;
        /// <summary> 子弹ID </summary>
        public int bulletID = 1;
        /// <summary> 鱼种最小倍数 </summary>
        public int[] fish_multiple_min;
        /// <summary> 鱼种最大倍数 </summary>
        public int[] fish_multiple_max;
    }
}
