/*
 * Spawns the coin effect for a catch. InitCoins divides the score by the platform's bullet
 * multiple and picks a coin count from that per-bullet value. It plays a pickup sound when that
 * value is positive, then starts one delayed GetCoin coroutine per coin on the game scene. Each
 * coroutine places one coin near the catch point and creates it under the platform's money label.
 * All coroutines share a single guide transform, created by the first coroutine that runs and kept
 * for every later one.
 */
using UnityEngine;
using System.Collections;
using Tools;

namespace BelveNia
{
    /// <summary>
    /// 金币管理器
    /// </summary>
    public class CoinManager
    {
        private static CoinManager _instance;

        private Transform guide;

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

        /// <summary>
        /// 根据得分生成金币
        /// </summary>
        public void InitCoins(int id, ShootPlatform plat, Vector3 pos, long score, bool isBigFishEffect)
        {
            // The count comes from the per-bullet score: up to 2 gives 2 coins, 3–5 gives 4, 6–8
            // gives 6, 9–12 gives 8, and above 12 gives 10. Both values are integers, so for
            // example 700 with a multiple of 100 gives 7 and 6 coins. The big-fish effect adds 8
            // more.
            int coinCount = 2;
            score /= plat.bullet_mulriple;
            if (score > 2 && score <= 5)
            {
                coinCount = 4;
            }
            if (score > 5 && score <= 8)
            {
                coinCount = 6;
            }
            if (score > 8 && score <= 12)
            {
                coinCount = 8;
            }
            if (score > 12)
            {
                coinCount = 10;
            }
            if (isBigFishEffect)
            {
                coinCount += 8;
            }
            if (score > 0)
            {
                AudioClip clip = ResourcesLoader.instance.LoadAudioClip("getCoin");
                HNBehaviourSingleton<HNAudioManager>.Instance.Play(clip, false, 0.8f);
            }
            for (int i = 0; i < coinCount; i++)
            {
                // 360 / coinCount is integer division done before the float assignment, so 6 coins
                // give 60 and 14 coins give 25 rather than 25.7. Each coin also gets a radius of
                // coinCount / 10 (0.6 for 6 coins) and a start delay of i / 20, which spaces the
                // coins 0.05 s apart.
                float angle = 360 / coinCount;
                FishGameScene.instance.StartCoroutine(GetCoin(plat.moneyLabel.transform, pos, plat, angle, i, coinCount / 10f, isBigFishEffect, i / 20f, coinCount));
            }
        }

        private IEnumerator GetCoin(Transform parent, Vector3 pos, ShootPlatform plat, float angle, int index, float raido, bool isbigEffect, float delay = 0, int count = 0)
        {
            yield return new WaitForSeconds(delay);
            // The guide is shared by every coin coroutine. Rotate adds to its orientation on each
            // call and nothing resets it. The offsets below read only guide.position, not its
            // orientation.
            if (guide == null)
            {
                guide = new GameObject("gide").transform;
            }
            guide.position = pos;
            guide.parent = plat.moneyLabel.transform;
            guide.Rotate(Vector3.forward, angle);
            if (isbigEffect)
            {
                // Random.Range with int arguments returns -3 to 3, scaled by half the radius. With
                // 18 coins (radius 1.8), each axis therefore moves in steps of 0.9, up to ±2.7.
                pos = guide.position + new Vector3(Random.Range(-3, 4) * raido / 2f, Random.Range(-3, 4) * raido / 2f, 0);
            }
            else
            {
                // count / 2 is integer division, so coins are laid in a row one unit apart. For
                // example, 6 coins get x offsets -3 to 2.
                pos = guide.position + new Vector3(index - count / 2, 0, 0);
            }
            Coin.GetInstance(1, parent, pos, false);
        }
    }
}
