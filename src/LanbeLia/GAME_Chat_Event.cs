/*
 * Wraps a received MSG_GR_RS_NormalTalk chat message as an event object whose EventType reports
 * DataEventID.GameChat; ToSring returns only that type name, and DestroySelf has an empty body.
 */
using LanbeLia.DataDef;
using System;
using Common;
using EventHandleModel;
using ClientPlat;

namespace LanbeLia
{
    /// <summary>
    /// 聊天事件
    /// </summary>
    public class GAME_Chat_Event : IDestroy, IEvent
    {
        public MSG_GR_RS_NormalTalk data;

        public GAME_Chat_Event(MSG_GR_RS_NormalTalk _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.GameChat; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameChat.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }
}
