/*
 * Event wrapping a stock operation result. GameLogicTable pushes it after the payload passes its
 * size check, and listeners identify it by DataEventID.UpdateStock.
 */
using UnityEngine;
using System;

namespace WuKongWithSeaEx
{
    public class SUB_S_STOCK_OPERATE_resultEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        public CMD_S_StockOperateResult data;

        public SUB_S_STOCK_OPERATE_resultEvent(CMD_S_StockOperateResult config)
        {
            data = config;
        }

        public Enum EventType
        {
            get { return DataEventID.UpdateStock; }
        }

        public string ToSring()
        {
            return DataEventID.UpdateStock.ToString();
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void DestroySelf()
        {
        }
    }
}
