/*
 * Loads a prefab or audio clip from ResourceCacheManager by its bare file name, dropping any
 * folder part of the path first. A prefab is then cloned, named after that bare name and attached
 * under an optional parent.
 */
using System;
using UnityEngine;
using Tools;


namespace HundredBeef {
    public class ResoucesLoader : Singleton<ResoucesLoader>
    {

        public GameObject Load(string path, Transform parent = null)
        {
            // A path with no slash gives -1, so index becomes 0 and the whole path is kept.
            // "ui/card" gives 2, leaving "card", and a trailing slash leaves an empty name.
            int index = path.LastIndexOf("/");
            index++;
            if (index <= path.Length)
            {
                path = path.Substring(index, path.Length - index);
            }

            UnityEngine.Object obj = HNSingleton<ResourceCacheManager>.Instance.GetGameObject(path, 0);


            if (obj == null)
            {
                Debug.LogError("不存在的资源:" + path);
                return null;
            }

            GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
            go.name = path;
            // A null parent leaves the clone at scene root, and only a real parent resets local
            // position and scale.
            go.transform.parent = parent;

            if (parent != null)
            {
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }

            return go;
        }

        public AudioClip LoadAudio(string name)
        {
            int index = name.LastIndexOf("/");
            index++;
            if (index <= name.Length)
            {
                name = name.Substring(index, name.Length - index);
            }

            AudioClip aduio = HNSingleton<ResourceCacheManager>.Instance.GetAudio(name, 0);
            return aduio;
        }
    }
}
