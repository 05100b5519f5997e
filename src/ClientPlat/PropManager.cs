/*
 * Caches the props the server reports, one record per PropType, and answers count, price, VIP
 * price and name queries from that cache. PropLogic feeds it through AddOrUpdateProp and adjusts
 * counts through AddPropCount. Every query returns 0 or null for a type not yet cached.
 */
using System.Collections.Generic;
using Common;
using Tools;

namespace ClientPlat
{
    public class PropManager : HNSingleton<PropManager>
    {
        /// <summary>
        /// The values are structs, so each change is made on a copy and then written back into the
        /// map.
        /// </summary>
        private Dictionary<PropType, MSG_PROP_S_GETPROP> allProp = new Dictionary<PropType, MSG_PROP_S_GETPROP>(); 

        public PropManager()
        {
        }

        public void AddOrUpdateProp(MSG_PROP_S_GETPROP prop)
        {
            int byType = prop.byPropID;
            PropType type = (PropType)byType;
            string nodechi = string.Format("添加道具PropType:{0},拥有个数:{1}", type, prop.iHoldCount);
            HNLogger.Log(nodechi, "PropManager", "AddOrUpdateProp");

            // An update copies only the hold count and cost; price, VIP price and name keep the
            // values from the first record for that type.
            if (allProp.ContainsKey(type))
            {
                var oldProp = allProp[type];
                oldProp.iHoldCount = prop.iHoldCount;
                oldProp.dwCost = prop.dwCost;
                allProp[type] = oldProp;
            }
            else
            {
                allProp.Add(type, prop);
            }
        }

        public int GetPropCount(PropType type = PropType.BigTrumpet)
        {
            if (allProp.ContainsKey(type))
            {
                var prop = allProp[type];
                int count = prop.iHoldCount;
                return count;
            }

            return 0;
        }

        /// <summary>
        /// Does nothing for an uncached type. The count is clamped at zero: holding 1 and adding -3
        /// leaves 0, not -2.
        /// </summary>
        public void AddPropCount(PropType type = PropType.BigTrumpet,int count = -1)
        {
            if (allProp.ContainsKey(type))
            {
                var prop = allProp[type];
                prop.iHoldCount += count;
                if (prop.iHoldCount < 0) {
                    prop.iHoldCount = 0;
                }
                allProp[type] = prop;
            }
        }

        public int GetPropPrice(PropType type = PropType.BigTrumpet)
        {
            if (allProp.ContainsKey(type))
            {
                return allProp[type].iPrice;
            }

            return 0;
        }

        public int GetPropVipPrice(PropType type = PropType.BigTrumpet)
        {
            if (allProp.ContainsKey(type))
            {
                return allProp[type].iVipPrice;
            }

            return 0;
        }

        public string GetPropName(PropType type = PropType.BigTrumpet)
        {
            if (allProp.ContainsKey(type))
            {
                var prop = allProp[type];
                string propName = HNNetToolKit.Instance.SbyteArrayToString(prop.szPropName);
                return propName;
            }

            return null;
        }
    }
}
