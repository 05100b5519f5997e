/*
 * Calls the spread web endpoint with POST forms. RequestSpreadInfo asks for the user's application
 * (action GetSpreaderInfo), and RequestBeSpreader submits one (action BeSpreader). Each reply is
 * parsed as a JSON object. On an HTTP error or a body that is not an object, the ISpreadMessage
 * given to Init gets a failure with a network text; otherwise it gets rs == 1 as success, plus
 * msg. Fetched info is copied into SpreaderInfo before the callback fires.
 */
using System.Collections.Generic;
using Tools;

namespace ClientPlat
{
	/// <summary>
	/// 推广员申请资料
	/// </summary>
	public class SpreaderInfo
	{
		public int userId;
		public string reallName;
		public string personNum;
		public string phoneNum;
		public string bankName;
		public string bankNum;
		public string address;
		public string IDCardImgUrlMain;
		public string IDCardImgUrlVice;
		/// <summary>
		/// Status before any reply has filled it.
		/// </summary>
		public Spreader_Staus applyStatus = Spreader_Staus.Spreader_Status_NO;
	}

	/// <summary>
	/// 推广员接口（WebConfig.GetSpreadUrl）：查询申请资料（action=GetSpreaderInfo），提交申请（action=BeSpreader）；
	/// 结果在网络线程上回调 ISpreadMessage
	/// </summary>
	public class SpreadLogic
	{
		/// <summary>
		/// Init must run before a reply arrives, since the callbacks call this without a null
		/// check.
		/// </summary>
		private ISpreadMessage message;

		/// <summary>
		/// Updated in place by SpreadInfoCallback, so a held reference sees new values.
		/// </summary>
		public SpreaderInfo SpreaderInfo = new SpreaderInfo();

		public void Init(ISpreadMessage message)
		{
			this.message = message;
		}

		public void RequestSpreadInfo(int userId)
		{
			HNHttpDwon dw = HNHttpDwon.DoPost(HNSingleton<WebConfig>.Instance.GetSpreadUrl(), SpreadInfoCallback);
			dw.AddPostParam("action", "GetSpreaderInfo");
			dw.AddPostParam("userid", userId.ToString());
			dw.StartDown();
		}

		public void RequestBeSpreader(int userId, string realName, string idCardNo, string phoneNum, string bankName,
			string bankNo, string address, string frontImg, string reverseImg)
		{
			HNHttpDwon dw = HNHttpDwon.DoPost(HNSingleton<WebConfig>.Instance.GetSpreadUrl(), BeSpreaderCallback);
			dw.AddPostParam("action", "BeSpreader");
			dw.AddPostParam("userid", userId.ToString());
			dw.AddPostParam("realname", realName);
			dw.AddPostParam("idcard", idCardNo);
			dw.AddPostParam("phone", phoneNum);
			dw.AddPostParam("bankname", bankName);
			dw.AddPostParam("bankno", bankNo);
			dw.AddPostParam("address", address);
			dw.AddPostParam("frontimg", frontImg);
			dw.AddPostParam("backimg", reverseImg);
			dw.StartDown();
		}

		private void SpreadInfoCallback(HNHttpDwon down)
		{
			Dictionary<string, object> rs = Parse(down);
			if (rs == null)
			{
				message.onSpreadInfo(false, false, "网络异常，请稍后重试");
				return;
			}
			// A missing or non-object info keeps the earlier SpreaderInfo values and passes false
			// as the second argument.
			Dictionary<string, object> info = rs.ContainsKey("info") ? rs["info"] as Dictionary<string, object> : null;
			if (info != null)
			{
				// JSON integers arrive as long, so they are unboxed to long before narrowing to
				// int or the enum.
				SpreaderInfo.userId = (int)(long)info["userId"];
				SpreaderInfo.reallName = (string)info["reallName"];
				SpreaderInfo.personNum = (string)info["personNum"];
				SpreaderInfo.phoneNum = (string)info["phoneNum"];
				SpreaderInfo.bankName = (string)info["bankName"];
				SpreaderInfo.bankNum = (string)info["bankNum"];
				SpreaderInfo.address = (string)info["address"];
				SpreaderInfo.IDCardImgUrlMain = (string)info["IDCardImgUrlMain"];
				SpreaderInfo.IDCardImgUrlVice = (string)info["IDCardImgUrlVice"];
				SpreaderInfo.applyStatus = (Spreader_Staus)(long)info["applyStatus"];
			}
			// rs and msg are read even when info is absent; success means rs equals 1.
			message.onSpreadInfo((long)rs["rs"] == 1, info != null, (string)rs["msg"]);
		}

		private void BeSpreaderCallback(HNHttpDwon down)
		{
			Dictionary<string, object> rs = Parse(down);
			if (rs == null)
			{
				message.onBeSpreader(false, "网络异常，请稍后重试");
				return;
			}
			message.onBeSpreader((long)rs["rs"] == 1, (string)rs["msg"]);
		}

		/// <summary>
		/// Returns null on an HTTP error or when the body is not a JSON object, and both callbacks
		/// treat null as a network failure.
		/// </summary>
		private static Dictionary<string, object> Parse(HNHttpDwon down)
		{
			if (down.HaveError)
			{
				return null;
			}
			return MiniJSON.HNJson.Deserialize(down.GetResponseText()) as Dictionary<string, object>;
		}
	}
}
