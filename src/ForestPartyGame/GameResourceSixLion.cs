/*
 * Builds the game scene on Awake and gives other scripts lookups for cached sounds, sprites and
 * materials. Awake publishes the static Instance and clones the scene, UI and control prefabs held
 * by ResourceCacheManager. The lookup methods log and return null when an asset is missing. The
 * playback methods log and return, so no null clip reaches HNAudioManager.
 */
using UnityEngine;
using Tools;
namespace ForestPartyGame
{
    public class GameResourceSixLion : MonoBehaviour
    {
        public static GameResourceSixLion Instance;

        void Awake()
        {
            HNLogger.Log("游戏资源初始化", "GameResourceSixLion");

            Instance = this;
            InitSence();
        }


        /// <summary>
        /// Each prefab is cloned, renamed to drop the "(Clone)" suffix Unity adds, and has its
        /// transform reset. The order is scene, then UI, then control.
        /// </summary>
        void InitSence()
        {
            GameObject senceobj = HNSingleton<ResourceCacheManager>.Instance.GetGameObject("GameSences");
            GameObject senceobject = UnityEngine.Object.Instantiate<GameObject>(senceobj);
            senceobject.name = "senceObject";
            UtilsTool.ResetTransform(senceobject.transform);


            GameObject gameuiobj = HNSingleton<ResourceCacheManager>.Instance.GetGameObject("GameUI");
            GameObject gameUIobject = UnityEngine.Object.Instantiate<GameObject>(gameuiobj);
            gameUIobject.name = "GameUI";
            UtilsTool.ResetTransform(gameUIobject.transform);

            GameObject gamecontrolobj = HNSingleton<ResourceCacheManager>.Instance.GetGameObject("GameControl");
            GameObject gameControlobject = UnityEngine.Object.Instantiate<GameObject>(gamecontrolobj);
            gameControlobject.name = "GameControl";
            UtilsTool.ResetTransform(gameControlobject.transform);
        }

        /// <summary>
        /// When the cache has no clip of that name, this logs and returns null, so callers must
        /// check the result.
        /// </summary>
        public AudioClip LoadSound(string name)
        {
            AudioClip c = HNSingleton<ResourceCacheManager>.Instance.GetAudio(name);
            if (c == null)
            {
                HNLogger.Log("没有找到游戏音乐:" + name, "GameResource", "LoadSound");
            }
            return c;
        }

        public Sprite GetSprite(string name)
        {
            Sprite c = HNSingleton<ResourceCacheManager>.Instance.GetSprite(name);
            if (c == null)
            {
                HNLogger.Log("没有找到游戏图片:" + name, "GameResource", "GetSprite");
            }
            return c;
        }

        public Material GetMaterial(string name)
        {
            Material m = HNSingleton<ResourceCacheManager>.Instance.GetMaterial(name);
            if (m == null)
            {
                HNLogger.Log("没有找到游戏材质:" + name, "GameResource", "GetMaterial");
            }
            return m;
        }

        /// <summary>
        /// A missing clip is logged twice, once by LoadSound and once here, and nothing plays.
        /// </summary>
        public void PlayBackground(string clipname)
        {
            AudioClip a = LoadSound(clipname);
            if (a == null)
            {
                HNLogger.ErrorInfo("on find AudioClip:" + clipname);
                return;
            }
            HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(a);
        }

        public void Play(string clipname)
        {
            AudioClip a = LoadSound(clipname);
            if (a == null)
            {
                HNLogger.ErrorInfo("on find AudioClip:" + clipname);
                return;
            }
            HNBehaviourSingleton<HNAudioManager>.Instance.Play(a);
        }

        /// <summary>
        /// Both UI sounds go through Play, so a missing clip only produces log messages.
        /// </summary>
        public void PlayUISelect()
        {
            Play("ui_btn_select");
        }

        public void PlayUIFail()
        {
            Play("ui_btn_select_fail");
        }
    }
}
