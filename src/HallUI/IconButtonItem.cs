/*
 * Shows or hides its GameObject once, in Start, depending on whether FeatureConfig reports any of
 * its listed features as open.
 */
using System.Collections.Generic;
using ClientPlat;
using UnityEngine.UI;
using UnityEngine;
using Tools;

namespace HallUI
{
    public class IconButtonItem : MonoBehaviour
    {
        /// <summary>
        /// 对应的按钮功能
        /// </summary>
        public List<FeatureType> Features = new List<FeatureType>();

        /// <summary>
        /// Runs once, so features added after Start do not change visibility.
        /// </summary>
        void Start()
        {
            if (Check())
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void AddFeature(FeatureType type)
        {
            // Duplicates are ignored.
            if (!Features.Contains(type))
                Features.Add(type);
        }

        /// <summary>
        /// 检测是否显示
        /// </summary>
        /// <returns></returns>
        bool Check()
        {
            // One open feature is enough; an empty list keeps the object hidden.
            for (int i = 0; i < Features.Count; i++)
            {
                FeatureType type = Features[i];
                if (FeatureConfig.Instance.FeatureIsOpen(type))
                    return true;
            }
            return false;
        }
    }
}
