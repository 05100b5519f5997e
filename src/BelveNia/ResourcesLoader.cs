/*
 * Loads prefabs and audio clips by path from the shared ResourceCacheManager cache through one
 * lazily created instance. Load either hands back the cached object itself or makes a copy and
 * attaches it under a parent with its transform reset.
 */
using UnityEngine;
using Tools;
using System;
namespace BelveNia
{
    public class ResourcesLoader
    {
        static ResourcesLoader _instance;
        /// <summary>
        /// The instance is built on the first access to this property and reused on every access
        /// after that.
        /// </summary>
        public static ResourcesLoader instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResourcesLoader();
                }
                return _instance;
            }
        }
        public GameObject Load(string path, Transform parent, bool clone = true)
        {
            UnityEngine.Object obj = HNSingleton<ResourceCacheManager>.Instance.GetGameObject(path, 0);
            if (obj == null)
            {
                Debug.LogError("不存在的资源:" + path);
                return null;
            }
            // With clone false, the cached object itself is returned and parent is ignored.
            if (!clone) { return obj as GameObject; }
            GameObject child = UnityEngine.Object.Instantiate(obj) as GameObject;
            // The copy is renamed to its path, which replaces the "(Clone)" suffix that Unity adds
            // on instantiation.
            child.name = path;
            // Setting parent this way keeps the world transform, so the local position, scale and
            // rotation are reset afterwards to put the child at the parent's origin.
            child.transform.parent = parent;
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            child.transform.localEulerAngles = Vector3.zero;
            return child;
        }

        /// <summary>
        /// Returns whatever the cache gives, including null, and does not log a missing clip the
        /// way Load does.
        /// </summary>
        public AudioClip LoadAudioClip(string name)
        {
            AudioClip clip = HNSingleton<ResourceCacheManager>.Instance.GetAudio(name, 0);
            return clip;
        }
    }
}
