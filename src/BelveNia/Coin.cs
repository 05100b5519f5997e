/*
 * Spawns a coin that tweens to its parent's origin and then removes itself. GetInstance loads and
 * places the coin, runs TweenPosition from its local position to zero, and registers Fishish as
 * the finish callback. Fishish plays the silver coin sound only when isAudio was true, then
 * destroys the coin.
 */
using DG.Tweening;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace BelveNia
{
    public class Coin :  MonoBehaviour {
        private bool isSilverAudio = true;//是否为银币音频 true：银币 false：子弹金币
        public static Coin GetInstance(int id,Transform parent,Vector3 pos,bool isAudio)
        {
            GameObject coin = ResourcesLoader.instance.Load("coin_" + id, parent,true);
            coin.SetActive(true);
            coin.name = ("coin_" + id);
            coin.transform.position = pos;
            TweenPosition tween = coin.GetComponent<TweenPosition>();
            // Read after the position is set, so the tween starts where the coin was placed.
            tween.Form =coin.transform.localPosition;
            tween.To= Vector3.zero;
            tween.enabled= true;
            Coin Script = coin.GetComponent<Coin>();
            Script.isSilverAudio = isAudio;
            tween.AddOnFinished(Script.Fishish);
            return Script;
        }

        void Fishish()
        {
            if (isSilverAudio)
            {
                AudioClip clip = ResourcesLoader.instance.LoadAudioClip("SilverCoin");
                HNBehaviourSingleton<HNAudioManager>.Instance.Play(clip, false, 0.8f);
            }
            Destroy(this.gameObject);
        }
    }
}
