/*
 * Registrations persist until overwritten, as no entry is ever removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// 事件中心：视图按名字，模型按类型，命令按事件名。
    /// 发送事件时先执行该事件的命令，再通知关注该事件的视图。
    /// </summary>
    public static class HNMVC
    {
        static Dictionary<string, HNView> views = new Dictionary<string, HNView>();
        static Dictionary<Type, HNModel> models = new Dictionary<Type, HNModel>();
        static Dictionary<string, Type> commands = new Dictionary<string, Type>();

        /// <summary>
        /// 同名视图以后注册的为准（重新进入游戏时替换旧的）
        /// </summary>
        public static void RegisterView(HNView view)
        {
            // A view with a null name is skipped entirely and never has RegisterEvents called.
            if (view.Name == null)
            {
                return;
            }
            view.RegisterEvents();
            views[view.Name] = view;
        }

        public static void RegisterModel(HNModel model)
        {
            // Keyed by runtime type, while GetModel looks up typeof(T) exactly, so a subclass
            // model is not found under its base type.
            models[model.GetType()] = model;
        }

        public static void RegisterController(string eventName, Type controllerType)
        {
            commands[eventName] = controllerType;
        }

        public static HNModel GetModel<T>() where T : HNModel
        {
            HNModel model;
            models.TryGetValue(typeof(T), out model);
            return model;
        }

        public static void SendEvent(string eventName, object data = null)
        {
            Type commandType;
            if (commands.TryGetValue(eventName, out commandType))
            {
                // A new command object per event, built through its public parameterless
                // constructor, so instance fields do not carry over between events.
                HNController command = (HNController)Activator.CreateInstance(commandType);
                command.Execute(data);
            }
            // Iterates a copy, so views registered by a handler during dispatch do not break the
            // loop; such views miss this event.
            foreach (HNView view in new List<HNView>(views.Values))
            {
                // The null check also skips views whose Unity objects were destroyed but are still
                // in the dictionary.
                if (view != null && view.AttationEvents.Contains(eventName))
                {
                    view.Execute(eventName, data);
                }
            }
        }
    }
}
