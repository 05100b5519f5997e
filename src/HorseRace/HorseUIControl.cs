/*
 * Runs the six-horse race animation. Awake finds children Horse1 to Horse6 and records their start
 * positions. GameBegin tweens each horse along X by a distance taken from GameConfig speeds and
 * writes that horse's rank when its tween finishes. GameEnd snaps every horse back and clears the
 * ranks and the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;
using DG.Tweening;

namespace HorseRace
{
    /// <summary>
    /// 六匹马：按速度跑 15 秒，跑完显示名次和中奖的两匹马
    /// </summary>
    public class HorseUIControl : MonoBehaviour
    {
        public static HorseUIControl instance;
        public Text resultText;//中奖组合
        private Transform[] horses = new Transform[6];
        private Vector3[] startPositions = new Vector3[6];

        void Awake()
        {
            instance = this;
            for (int i = 0; i < horses.Length; i++)
            {
                // Child names are 1-based and array slots 0-based, so slot 0 holds Horse1.
                horses[i] = transform.FindChild("Horse" + (i + 1));
                startPositions[i] = horses[i].localPosition;
            }
        }

        /// <summary>
        /// 开跑：速度决定跑出的距离，和背景一样跑 15 秒
        /// </summary>
        public void GameBegin(int first, int second)
        {
            resultText.text = string.Empty;
            for (int i = 0; i < horses.Length; i++)
            {
                // Each callback needs its own copy of the index; using i inside the callback would
                // give it the loop's final value.
                int index = i;
                // Distance is speed times 10 over a fixed 15 seconds with linear ease, e.g. speed
                // 30 moves the horse 300 units right of its start at 20 units per second.
                horses[i].DOLocalMoveX(startPositions[i].x + HNSingleton<GameConfig>.Instance.speeds[i] * 10, 15f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    horses[index].FindChild("Rank").GetComponent<Text>().text = HNSingleton<GameConfig>.Instance.ranks[index].ToString();
                    // The winning pair appears when the sixth horse's tween completes; all six
                    // tweens share the same duration.
                    if (index == horses.Length - 1)
                    {
                        resultText.text = first + "-" + second;
                    }
                });
            }
        }

        /// <summary>
        /// 结束：马回到起点
        /// </summary>
        public void GameEnd()
        {
            for (int i = 0; i < horses.Length; i++)
            {
                horses[i].localPosition = startPositions[i];
                horses[i].FindChild("Rank").GetComponent<Text>().text = string.Empty;
            }
            resultText.text = string.Empty;
        }
    }
}
