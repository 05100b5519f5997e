/*
 * Opens the starting gate by hiding the door object in GameBegin and closes it by showing the door
 * again in GameEnd.
 */
using UnityEngine;

namespace HorseRace
{
    /// <summary>
    /// 马厩（起跑闸门）：开跑时打开，结束后关上
    /// </summary>
    public class MajiuControl : MonoBehaviour
    {
        public static MajiuControl instance;
        public GameObject door;//闸门

        void Awake()
        {
            instance = this;
        }

        public void GameBegin()
        {
            door.SetActive(false);
        }

        public void GameEnd()
        {
            door.SetActive(true);
        }
    }
}
