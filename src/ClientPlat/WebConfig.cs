/*
 * Builds absolute web addresses by appending relative page paths to the mutable WebRootAddress
 * field, so changing that root redirects every address returned here. No separator is inserted, so
 * the result depends on how the root and each path are joined. The class derives from HNSingleton
 * and holds no other shared state except the static payCallBack path.
 */
using Tools;

namespace ClientPlat
{
    public class WebConfig : HNSingleton<WebConfig>
    {
        #region 域名相关
        /// <summary>
        /// WEB站点入口地址
        /// </summary>
        public string WebRootAddress = "http://www.games.example/";

        /// <summary>
        /// 首页地址
        /// </summary>
        public string HomeWebAddress = null;

        /// <summary>
        /// 欢迎界面的公告地址
        /// </summary>
        public string WelcomeNotice = null;

        /// <summary>
        /// 升级包下载地址
        /// </summary>
        public string DownLoadUpdateAddress = null;

        /// <summary>
        /// 找回密码地址
        /// </summary>
        public string RetrievePassword = "Manage/GetPass.aspx";

        /// <summary>
        /// 充值地址
        /// </summary>
        public string RechargeWeb = "public/xmlhttpuser.aspx";

        /// <summary>
        /// 获取找回密码的地址
        /// </summary>
        /// <returns>返回找回密码的完整URL</returns>
        public string GetRetrievePasswordURL()
        {
            string link = WebRootAddress + RetrievePassword;
            return link;
        }

        /// <summary>
        /// 获取充值地址
        /// </summary>
        /// <returns></returns>
        public string GetRechargeURL()
        {
            string link = WebRootAddress + RechargeWeb;
            return link;
        }

        //增加获取商品列表URL配置
        /// <summary>
        /// 获取商品列表URL
        /// </summary>
        /// <returns></returns>
        public string getGoodsListUrl()
        {
            // The result is "mixproject-android", which is placed in the GameType query parameter
            // below.
            string gameType = "mixproject";
            gameType += "-android";
            string link = string.Format("public/xmlhttpuser.aspx?type=GetMobilePayConfig&GameType={0}", gameType);
            // The root is prepended after formatting, so the query string is already complete in
            // the returned URL.
            link = WebRootAddress + link;

            return link;
        }

        public string getNoticeUrl()
        {
            // The trailing "?" leaves the query for the caller to append.
            return WebRootAddress + "/Public/XmlHttpUser.aspx?";
        }

        public string GetPrizeUrl()
        {
            return WebRootAddress + "/public/prizedata.ashx?";
        }

        public string GetServiceInfoUrl()
        {
            return WebRootAddress + "/public/auditconfig.ashx?";
        }

        public string GetSpreadUrl()
        {
            return WebRootAddress + "/api/tuiguang/Tuigung.ashx?";
        }
        #endregion

        #region 支付相关地址
        /// <summary>
        /// Static, so it is shared by all instances, and a change affects every later
        /// GetPayCallBackUrl call.
        /// </summary>
        public static string payCallBack = "manage/pay/zhifu/MobileReceive.aspx";

        /// <summary>
        /// 获取支付回调地址
        /// </summary>
        /// <returns></returns>
        public string GetPayCallBackUrl()
        {
            string create = WebRootAddress + payCallBack;
            return create;
        }

        /// <summary>
        /// 渠道支付
        /// </summary>
        /// <returns></returns>
        public string GetCardPayUrl()
        {
            // The same page as the default RechargeWeb, but ending in "?" so parameters can be
            // appended.
            return WebRootAddress + "public/xmlhttpuser.aspx?";
        }

        #endregion

        #region 头像相关网址
        public string GetUpLoadImageURL()
        {
            return WebRootAddress + "/public/BaseInfo.ashx";
        }

        public string GetDownLoadImageURL()
        {
            // The result is a format string, and the caller must fill {0}, for example via
            // string.Format, before using it.
            return WebRootAddress + "/Image/users/{0}";
        }

        /// <summary>
        /// 获取个人信息上传
        /// </summary>
        /// <returns></returns>
        public string GetBaseInfoURL()
        {
            return WebRootAddress + "/public/BaseInfo.ashx";
        }

        #endregion
    }
}
