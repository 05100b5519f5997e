// Stands in for the social SDK's share entry (HNPlugin.HNSocialManager): no SDK here, so a share
// is recorded (Shares) and goes nowhere. Called members only.
using System.Collections.Generic;
using UnityEngine;

namespace HNPlugin
{
    public class HNSocialManager : MonoBehaviour
    {
        static HNSocialManager instance;

        /// <summary>Stand-in only: every share opened, as "content|url".</summary>
        public static readonly List<string> Shares = new List<string>();

        public static HNSocialManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("HNSocialManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<HNSocialManager>();
                }
                return instance;
            }
        }

        public void OpenShare(string content, string url)
        {
            Shares.Add(content + "|" + url);
        }
    }
}
