/*
 * Shows one share-reward entry. Awake caches the ShareType and ShareNum child texts, and Init
 * fills them, so Init must run after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    /// <summary>
    /// 分享奖励的进度：分享到哪里、已分享次数 / 需要次数
    /// </summary>
    public class AwardDetail : MonoBehaviour
    {
        private Text ShareTypeText;
        private Text ShareNumText;

        void Awake()
        {
            ShareTypeText = transform.FindChild("ShareType").GetComponent<Text>();
            ShareNumText = transform.FindChild("ShareNum").GetComponent<Text>();
        }

        public void Init(ShareType shareType, int shareNum, int shareNeed)
        {
            // Every ShareType other than WeChat_Friend falls through to the second text.
            ShareTypeText.text = shareType == ShareType.WeChat_Friend ? "分享到微信好友" : "分享到朋友圈";
            // For example, shareNum 2 and shareNeed 5 show "2/5".
            ShareNumText.text = shareNum + "/" + shareNeed;
        }
    }
}
