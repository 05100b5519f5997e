using System.Collections.Generic;
using MiniJSON;
using Tools;
using UnityEngine;

namespace ClientPlat
{
	/// <summary>
	/// The platform's settings, read from Resources/PlatFormConfig: the center server, the key of
	/// the check code, the signature sent at login and the download root.
	/// </summary>
	public class PlatFormConfig : HNSingleton<PlatFormConfig>
	{
		public string CenterAddress;
		public int CenterPort;
		public long SecretKey;
		public string DigitalSignature;
		public bool IsUserServerUpdateAddress;
		public string BaseWebDownloadingURL;

		private PlatFormConfig()
		{
			TextAsset asset = Resources.Load<TextAsset>("PlatFormConfig");
			Dictionary<string, object> dic = HNJson.Deserialize(asset.text) as Dictionary<string, object>;
			CenterAddress = (string)dic["CenterAddress"];
			CenterPort = (int)(long)dic["CenterPort"];
			SecretKey = (long)dic["SecretKey"];
			DigitalSignature = (string)dic["DigitalSignature"];
			IsUserServerUpdateAddress = (bool)dic["IsUserServerUpdateAddress"];
			BaseWebDownloadingURL = (string)dic["BaseWebDownloadingURL"];
		}
	}
}
