/*
 * Plays the catch sound and scatters a ring of coin pickups around a catch position, parented to
 * the shooting platform's money label. InitCoins turns the score into a per-bullet multiple, picks
 * 2 to 10 coins from it and starts one delayed GetCoin coroutine per coin on the scene object. All
 * coroutines share one guide transform whose rotation accumulates, so each coin lands one angle
 * step further round the circle.
 */
using UnityEngine;
using System.Collections;
namespace Fisherman
{
    public class CoinManager
    {
        static CoinManager _instance;
        /// <summary>
        /// Shared pivot reused by every GetCoin call; it is created once and its rotation is never
        /// reset.
        /// </summary>
        Transform guide;

        public static CoinManager instance
        {
            get
            {

                if (_instance == null)
                {
                    _instance = new CoinManager();
                }
                return _instance;
              
            }
        }


        public void InitCoins(int id, ShootPlatform plat, Vector3 pos, long score)
        {
         
           //接收鱼币动画
            AudioClip click = ResourcesLoader.instance.LoadAudioClip("catch");
            HNAudioManager.Instance.Play(click, false, 0.8f);
            int step = 2;
            // Example: score 600 with bullet_mulriple 100 gives 6, so step becomes 6, the angle 60
            // degrees and the radius 0.6.
            score = score / plat.bullet_mulriple;
            if (score > 2 && score <= 5)
            {
                step = 4;
            }
            if (score > 5 && score <= 8)
            {
                step = 6;
            }
            if (score > 8 && score <= 12)
            {
                step = 8;
            }
            if (score > 12)
            {
                step = 10;
            }
            for (int i = 0; i < step; i++)
            {
                float angle = 360 / step;
                FishGameScene.instance.StartCoroutine(GetCoin(plat.moneyLabel.transform, pos, plat, angle, step / 10f, i / 20f));
            }

        }

        private IEnumerator GetCoin(Transform parent, Vector3 pos, ShootPlatform plat, float angle, float raido, float delay = 0)
        {
            yield return new WaitForSeconds(delay);
            if (guide == null)
            {
                guide = new GameObject("gide").transform;
            }

            guide.position = pos;
            guide.parent = plat.moneyLabel.transform;
            guide.Rotate(Vector3.forward, angle);
            pos = guide.up * raido + guide.position;
            Coin.GetInstance(1, parent, pos);

        }
    }
}
