// Stands in for the social SDK's sign-in (HNPlugin.Social, UI.Platform): no sign-in service here, so
// Authorize answers at once with success (200) and an identity made from the request: the platform
// and this machine's device id. Called members only.
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public enum Platform { WEIXIN, QQ }
}

namespace HNPlugin
{
    public static class Social
    {
        public delegate void AuthDelegate(UI.Platform platform, int stCode, Dictionary<string, string> message);

        public static void Authorize(UI.Platform platform, AuthDelegate callback)
        {
            string openId = platform + "_" + SystemInfo.deviceUniqueIdentifier;
            Dictionary<string, string> message = new Dictionary<string, string>
            {
                { "openid", openId },
                { "screen_name", platform + "User" },
                { "gender", "1" },
                { "profile_image_url", "" },
            };
            callback(platform, 200, message);
        }
    }
}
