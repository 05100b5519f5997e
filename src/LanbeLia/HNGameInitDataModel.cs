/*
 * Model registered under the name M_GameInitDataModel that holds one byte, RobntTime, which starts
 * at 0 and accepts any value 0–255 without checks.
 */
using UnityEngine;
using LinksKernel.Network;

namespace LanbeLia
{
    /// <summary>
    /// 游戏初始化数据模型
    /// </summary>
    public class HNGameInitDataModel : HNModel
    {
        private byte m_byRobNTTime = 0;

        public override string Name
        {
            get { return "M_GameInitDataModel"; }
        }

        public byte RobntTime
        {
            get
            {
                return m_byRobNTTime;
            }

            set
            {
                m_byRobNTTime = value;
            }
        }
    }
    
}
