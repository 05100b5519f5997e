/*
 * Base for views HNMVC dispatches to by event name; subclasses fill AttationEvents in
 * RegisterEvents and handle matches in Execute.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// 视图：注册后收到 AttationEvents 里列出的事件
    /// </summary>
    public abstract class HNView : MonoBehaviour
    {
        public abstract string Name { get; }

        /// <summary>
        /// HNMVC delivers an event only when its name is in this list, compared by exact string.
        /// </summary>
        public List<string> AttationEvents = new List<string>();

        public abstract void RegisterEvents();

        public abstract void Execute(string eventName, object data);

        protected HNModel GetModel<T>() where T : HNModel
        {
            return HNMVC.GetModel<T>();
        }

        protected void SendEvent(string eventName, object data = null)
        {
            HNMVC.SendEvent(eventName, data);
        }
    }
}
