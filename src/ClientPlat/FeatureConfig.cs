/*
 * Holds customer-service contact details, share settings and per-feature on/off flags, with
 * defaults that server responses can override. Each public Request method posts to the same
 * service-info URL with a different action value and an empty key. Its callback drops failed
 * downloads, logs the response text and hands it to a parser. The service and share responses both
 * go through ParseServiceInfo and overwrite the same contact and share fields, while the feature
 * response fills IconDic, which FeatureIsOpen reads. Callers see the defaults until the matching
 * request has completed.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using Tools;

namespace ClientPlat
{
    public class FeatureConfig : HNSingleton<FeatureConfig>
    {
        /// <summary>
        /// Defaults used until ParseServiceInfo replaces them with a non-empty value from the
        /// server.
        /// </summary>
        public string CustomTel = "400000000";
        public string CustomSms = "400000";
        public string CustomEmail = "service@support.example";
        public string ShareUrl = "http://www.baidu.com";
        /// <summary>
        /// Evaluated when the instance is constructed, so share text defaults to the application's
        /// product name.
        /// </summary>
        public string ShareContent = UnityEngine.Application.productName;
        /// <summary>
        /// Has no default and stays null unless a response carries a non-empty ShareBgPic.
        /// </summary>
        public string ShareBgPic;
        /// <summary>
        /// Feature flags filled by ParseFeatureConfig; a type missing from this map counts as open.
        /// </summary>
        private Dictionary<FeatureType, bool> IconDic = new Dictionary<FeatureType, bool>();

        public FeatureConfig()
        {
        }

        public bool FeatureIsOpen(FeatureType type)
        {
            // Unknown features default to open, so before a feature response arrives every feature
            // reports true.
            return IconDic.ContainsKey(type) ? IconDic[type] : true;
        }

        public void RequestServiceInfo()
        {
            // The same URL serves all three requests; only the action parameter differs.
            var geturl = HNSingleton<WebConfig>.Instance.GetServiceInfoUrl();
            var http = HNHttpDwon.DoPost(geturl, ServiceInfoCallback);
            http.Tag = "GetServiceInfo";
            http.AddPostParam("action", "GetServiceInfo");
            http.AddPostParam("key", string.Empty);
            http.StartDown();
        }

        private void ServiceInfoCallback(HNHttpDwon down)
        {
            // Failed downloads are dropped silently, leaving the current values in place.
            if (down.HaveError)
            {
                return;
            }

            var rec = down.GetResponseText();
            HNLogger.Log(rec);
            ParseServiceInfo(rec);
        }
        /// <summary>
        /// Collects values into locals and commits them only after the whole list has parsed. An
        /// exception on any record leaves every field unchanged. Within one response the last
        /// non-empty value for a name wins, and values that are empty after trimming are ignored.
        /// </summary>
        private void ParseServiceInfo(string jsonstr)
        {
            string tel = null;
            string sms = null;
            string email = null;
            string url = null;
            string content = null;
            string bg = null;

            try
            {
                // Anything other than a JSON object gives null here, and the ContainsKey call then
                // throws into the catch.
                var dic = HNJson.Deserialize(jsonstr) as Dictionary<string, object>;
                if (dic.ContainsKey("content"))
                {
                    var contents = dic["content"] as List<object>;
                    for (int i = 0; i < contents.Count; i++)
                    {
                        var feastrecord = contents[i] as Dictionary<string, object>;
                        // A missing key or a non-string value throws, which abandons the whole
                        // response.
                        var paraname = (string)feastrecord["ParaName"];
                        var paravalue = (string)feastrecord["ParaValue"];
                        paraname = paraname.Trim();
                        paravalue = paravalue.Trim();
                        if (paraname == "CustomTel" && !string.IsNullOrEmpty(paravalue))
                        {
                            tel = paravalue;
                        }
                        if (paraname == "CustomSms" && !string.IsNullOrEmpty(paravalue))
                        {
                            sms = paravalue;
                        }
                        if (paraname == "CustomEmail" && !string.IsNullOrEmpty(paravalue))
                        {
                            email = paravalue;
                        }
                        if (paraname == "ShareUrl" && !string.IsNullOrEmpty(paravalue))
                        {
                            url = paravalue;
                        }
                        if (paraname == "ShareContent" && !string.IsNullOrEmpty(paravalue))
                        {
                            content = paravalue;
                        }
                        if (paraname == "ShareBgPic" && !string.IsNullOrEmpty(paravalue))
                        {
                            bg = paravalue;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HNLogger.Log(e.Message + "/n/n" + e.StackTrace);
                return;
            }

            // Only non-empty values replace the current settings, so a name the response omits
            // keeps its previous value.
            if (!string.IsNullOrEmpty(tel))
            {
                CustomTel = tel;
                HNLogger.Log("CustomTel:" + tel);
            }
            if (!string.IsNullOrEmpty(sms))
            {
                CustomSms = sms;
                HNLogger.Log("CustomSms:" + sms);
            }
            if (!string.IsNullOrEmpty(email))
            {
                CustomEmail = email;
                HNLogger.Log("CustomEmail:" + email);
            }
            if (!string.IsNullOrEmpty(url))
            {
                ShareUrl = url;
                HNLogger.Log("ShareUrl:" + url);
            }
            if (!string.IsNullOrEmpty(content))
            {
                ShareContent = content;
                HNLogger.Log("ShareContent:" + content);
            }
            if (!string.IsNullOrEmpty(bg))
            {
                ShareBgPic = bg;
                HNLogger.Log("ShareBgPic:" + bg);
            }
        }

        public void RequestFeatureConfig()
        {
            var geturl = HNSingleton<WebConfig>.Instance.GetServiceInfoUrl();
            var http = HNHttpDwon.DoPost(geturl, FeatureConfigCallback);
            http.AddPostParam("action", "GetConfigByKey");
            http.Tag = "GetConfigByKey";
            http.AddPostParam("key", string.Empty);
            http.StartDown();
        }

        private void FeatureConfigCallback(HNHttpDwon down)
        {
            if (down.HaveError)
            {
                return;
            }

            var rec = down.GetResponseText();
            HNLogger.Log(rec);
            ParseFeatureConfig(rec);
        }
        /// <summary>
        /// Unlike ParseServiceInfo, this method writes each entry into IconDic as it goes. If a
        /// later record throws, the earlier records stay applied and the rest are skipped.
        /// </summary>
        private void ParseFeatureConfig(string jsonstr)
        {
            try
            {
                var dic = HNJson.Deserialize(jsonstr) as Dictionary<string, object>;
                if (dic.ContainsKey("content"))
                {
                    var contents = dic["content"] as List<object>;
                    for (int i = 0; i < contents.Count; i++)
                    {
                        var feastrecord = contents[i] as Dictionary<string, object>;
                        // After trimming, AttrKey must match a FeatureType member name exactly,
                        // because this Enum.Parse overload is case-sensitive; an unknown name
                        // throws and ends the loop.
                        var name = (feastrecord["AttrKey"] as string).Trim();

                        var value = false;
                        // AdrOpen must deserialize as a JSON boolean; any other type makes the
                        // cast throw.
                        value = (bool)feastrecord["AdrOpen"];

                        var paranames = (FeatureType)Enum.Parse(typeof(FeatureType), name);
                        string nodechi = string.Format("add {0}:{1}", paranames.ToString(), value);
                        HNLogger.Log(nodechi, "FeatureConfig", "ParseFeatureConfig");

                        // A repeated key overwrites the earlier flag, so the last record for a
                        // feature wins.
                        if (IconDic.ContainsKey(paranames))
                        {
                            IconDic[paranames] = value;
                        }
                        else
                        {
                            IconDic.Add(paranames, value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HNLogger.Log(e.Message + "/n/n" + e.StackTrace);
            }
        }


        public void RequestShareInfo()
        {
            var geturl = HNSingleton<WebConfig>.Instance.GetServiceInfoUrl();
            var http = HNHttpDwon.DoPost(geturl, GetShareInfoCallback);
            http.Tag = "GetShareInfo";
            http.AddPostParam("action", "GetShareInfo");
            http.AddPostParam("key", string.Empty);
            http.StartDown();
        }

        /// <summary>
        /// Share info arrives in the same ParaName/ParaValue shape, so it reuses ParseServiceInfo
        /// and can update contact fields as well as share fields.
        /// </summary>
        private void GetShareInfoCallback(HNHttpDwon down)
        {
            if (down.HaveError)
            {
                return;
            }

            var rec = down.GetResponseText();
            HNLogger.Log(rec);
            ParseServiceInfo(rec);
        }
    }
}
