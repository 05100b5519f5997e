/*
 * Turns the child object "Fire" on and off through Play and Hide, reached through the static
 * Instance set in Awake.
 */
using UnityEngine;

namespace ForestPartyGame
{
    /// <summary>
    /// 舞台两边的火焰，中奖动物上台时点燃
    /// </summary>
    public class SenceFireControl : MonoBehaviour
    {
        public static SenceFireControl Instance;
        private GameObject Fire;

        void Awake()
        {
            Instance = this;
            Fire = transform.FindChild("Fire").gameObject;
        }

        public void Play()
        {
            Fire.SetActive(true);
        }

        public void Hide()
        {
            Fire.SetActive(false);
        }
    }
}
