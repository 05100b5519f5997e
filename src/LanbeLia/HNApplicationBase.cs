/*
 * Base for an application singleton that passes command registration and event sending straight to
 * the static HNMVC hub, so subclasses need no HNMVC reference.
 */
using System;
using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// 应用入口：注册命令，发送事件
    /// </summary>
    public class HNApplicationBase<T> : HNSingletonMono<T> where T : Component
    {
        protected void RegisterContoller(string eventName, Type controllerType)
        {
            HNMVC.RegisterController(eventName, controllerType);
        }

        protected void SendEvent(string eventName, object data = null)
        {
            HNMVC.SendEvent(eventName, data);
        }
    }
}
