/*
 * Lazily created singleton that hands out prefabs and audio clips from ResourceCacheManager. Load
 * logs and returns null for an unknown path, returns the cached object itself when clone is false,
 * and otherwise returns a renamed copy placed at its parent's origin.
 */
using UnityEngine;
using System;
using Tools;
///从C#中方便地动态加载资源。
namespace Fisherman
{
    public class ResourcesLoader
    {
        private static ResourcesLoader _instance;
        public ResourcesLoader()
        {

        }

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
            var obj = HNSingleton<ResourceCacheManager>.Instance.GetGameObject(path, 0);
            if (obj == null)
            {
                Debug.LogError("不存在的资源:" + path);
                return null;
            }
            else
            {
                if (!clone)
                {
                    return obj as GameObject;
                }
                GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
                // Naming the copy after the path replaces the "(Clone)" suffix that Unity adds on
                // Instantiate.
                go.name = path;
                // Setting transform.parent keeps the world pose, so local position, scale and
                // rotation are reset afterwards to sit at the parent's origin.
                go.transform.parent = parent;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                return go;
            }
        }
        public AudioClip LoadAudioClip(string  name)
        {
            var obj = HNSingleton<ResourceCacheManager>.Instance.GetAudio(name, 0);
            return obj;
        }
    }
}
