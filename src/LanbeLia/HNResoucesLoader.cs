/*
 * Instantiates prefabs and fetches audio clips from ResourceCacheManager by bare asset name,
 * cutting any folder prefix off the given path first.
 */
using UnityEngine;
using Tools;

namespace LanbeLia
{
    /// <summary>
    /// 游戏资源加载：路径只取最后一段作资源名，从游戏资源包缓存取
    /// </summary>
    public class HNResoucesLoader : HNSingleton<HNResoucesLoader>
    {
        public GameObject LoadScenePrefab(string path, Transform parent = null)
        {
            // Keeps the text after the last slash: "UI/GameUI" gives index 3 and "GameUI"; with no
            // slash index is 0 and the whole path stays.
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
                // Missing assets are logged and yield null instead of throwing.
                return null;
            }

            GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
            // Renamed to the short name, dropping Unity's "(Clone)" suffix, so lookups by name see
            // the asset name.
            go.name = path;
            go.transform.parent = parent;
            if (parent != null)
            {
                // Only when parented: local position and scale are reset so the copy sits at its
                // parent's origin at unit scale.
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
            return HNSingleton<ResourceCacheManager>.Instance.GetAudio(name, 0);
        }
    }
}
