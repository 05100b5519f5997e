/*
 * Serves game assets from lists kept on a scene component, found by exact asset name, and forwards
 * named clips to HNAudioManager. Awake publishes the component through the static Instance, so
 * callers reach whichever component woke most recently. Every lookup skips null list entries and
 * returns the first name match; when nothing matches it logs a message and returns null. The play
 * helpers then log an error and play nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Tools;

namespace Tools
{
    public class GameResource : MonoBehaviour
    {
        public static GameResource Instance;
        /// <summary>
        /// Public lists that this class only reads; nothing here adds to them.
        /// </summary>
        public List<AudioClip> AllMusic = new List<AudioClip>();
        public List<Sprite> AllSprites = new List<Sprite>();
        public List<Material> AllMaterial = new List<Material>();
        public List<ParticleSystem> AllParticles = new List<ParticleSystem>();


        void Awake()
        {
            global::HNLogger.Log("游戏资源初始化", "GameResource", null);
            // Assigned in Awake, so Instance stays null until a component has woken.
            Instance = this;
        }


        public AudioClip LoadSound(string name)
        {
            // A linear search on each call; when two entries share a name, the earlier one wins.
            AudioClip result = AllMusic.Find((AudioClip Item) =>
            {
                if (Item == null)
                {
                    return false;
                }
                return (Item.name == name);

            });

            if (result == null)
			{
				global::HNLogger.Log ("没有找到游戏音乐:" + name,"GameResource","LoadSound");
			}
            return result;
        }

        public ParticleSystem GetParticle(string particleName)
        {
            ParticleSystem result = AllParticles.Find((ParticleSystem Item) =>
            {
                if (Item == null)
                {
                    return false;
                }
                return (Item.name == particleName);
            });
            if (result == null)
			{
				global::HNLogger.Log ("没有找到粒子特效:" + particleName,"GameResource","GetParticle");
			}
            return result;
        }

        public Sprite GetSprite(string name)
        {
            Sprite result = AllSprites.Find((Sprite Item) =>
            {
                if (Item == null)
                {
                    return false;
                }
                return (Item.name == name);
            });
            if (result == null)
            {
				global::HNLogger.Log ("没有找到游戏图片:" + name,"GameResource","GetSprite");
			}

            return result;
        }

        public Material GetMaterial(string name)
        {
            Material result = AllMaterial.Find((Material ma) =>
            {
                if (ma == null)
                {
                    return false;
                }
                return (ma.name == name);
            });
            if (result == null)
			{
				global::HNLogger.Log ("没有找到游戏材质:" + name,"GameResource","GetMaterial");
			}
            return result;
        }

        public void PlayBackground(string clipname)
        {
            AudioClip cl = LoadSound(clipname);
            if (cl == null)
            {
                global::HNLogger.ErrorInfo("on find AudioClip:" + clipname);
                return;
            }
            HNBehaviourSingleton<global::HNAudioManager>.Instance.PlayBackground(cl);
        }

        public void Play(string clipname)
        {
            AudioClip cl = LoadSound(clipname);
            if (cl == null)
            {
                global::HNLogger.ErrorInfo("on find AudioClip:" + clipname);
                return;
            }
            // Plays as a one-shot effect at SoundVolume with no extra scaling.
            HNBehaviourSingleton<global::HNAudioManager>.Instance.Play(cl, false, 0);
        }

        public void PlayUISelect()
        {
            // Uses ui_btn_select, while HNAudioResource.PlayUISelect plays Button.
            Play("ui_btn_select");
        }

        public void PlayUIFail()
        {
            Play("ui_btn_select_fail");
        }
    }
}
