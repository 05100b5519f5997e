/*
 * Shows and hides the child "BetPanel" through show and Hide, reached through the static instance
 * field set in Awake.
 */
using UnityEngine;

namespace ForestPartyGame
{
    /// <summary>
    /// 下注面板：下注时显示，开奖时收起
    /// </summary>
    public class UIShowAndHideManager : MonoBehaviour
    {
        public static UIShowAndHideManager instance;
        private GameObject BetPanel;

        void Awake()
        {
            instance = this;
            BetPanel = transform.FindChild("BetPanel").gameObject;
        }

        public void show()
        {
            BetPanel.SetActive(true);
        }

        public void Hide()
        {
            BetPanel.SetActive(false);
        }
    }
}
