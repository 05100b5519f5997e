/*
 * Holds one history entry as four bytes, copied field by field from a THistory; the constructor
 * and clone share the same copy.
 */
namespace ForestPartyGame
{
    /// <summary>
    /// 一条开奖记录（THistory）：图片为开奖区域（动物颜色），倍数，环节，庄和闲
    /// </summary>
    public class ResultHistory
    {
        public byte byHistoryPic;
        public byte byMultiple;
        public byte byChildStep;
        public byte byBankerEquAndFreeHome;

        public ResultHistory(THistory t)
        {
            clone(t);
        }

        public void clone(THistory t)
        {
            byHistoryPic = t.byHistoryPic;
            byMultiple = t.byMultiple;
            byChildStep = t.byChildStep;
            byBankerEquAndFreeHome = t.byBankerEquAndFreeHome;
        }
    }
}
