/*
 * Creates one copy of the cached GameUI prefab from ResourceCacheManager on Awake.
 */
using UnityEngine;
using Tools;
using Object = UnityEngine.Object;

namespace HorseRace
{
    public class GameStart : MonoBehaviour
    {
        void Awake()
        {
            GameObject go = Object.Instantiate(HNSingleton<ResourceCacheManager>.Instance.GetGameObject("GameUI"));
        }
        
    }
}
