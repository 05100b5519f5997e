/*
 * A lazily created singleton that loads cached resources by bare name. Both methods drop
 * everything up to the last '/', then ask ResourceCacheManager for a prefab or an audio clip.
 */
using UnityEngine;
using System;
using Tools;

namespace Baccarat
{
    public class ResourcesLoader
    {
        static ResourcesLoader _instance;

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

        public GameObject Load(string path, Transform parent = null )
        {
            // With no '/', LastIndexOf gives -1, so index becomes 0 and the whole name is kept.
            // For "UI/GameUI", index becomes 3 and "GameUI" is kept.
            int index=path.LastIndexOf("/");
            index++;


            if (index <= path.Length)
            {
                path=path.Substring(index, path.Length - index);
            }

            UnityEngine.Object pre = Tools.HNSingleton<ResourceCacheManager>.Instance.GetGameObject(path);

            if (pre == null)
            {
                Debug.LogError("不存在的资源:" + path);
                return null;
            }

            // The clone takes the bare name and is reset to local origin and unit scale, either
            // under parent or at the root when parent is null.
            GameObject go = (UnityEngine.Object.Instantiate(pre) as GameObject);
            go.name = path;
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }


        public AudioClip LoadAudio(string name)
        {
            int index=name.LastIndexOf("/");
            index++;

            if (index <= name.Length)
            {
                name=name.Substring(index, name.Length - index);
            }


            AudioClip clip =Tools.HNSingleton<ResourceCacheManager>.Instance.GetAudio(name);

            return clip;
        }
    }

}
