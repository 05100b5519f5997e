/*
 * Runs one HTTP request through a shared HttpClient. A caller builds it with DoGet or DoPost, adds
 * form fields, then calls StartDown. In the callback it reads data, HaveError and Error, while Tag
 * and extParam carry the caller's own context back.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Tools
{
	/// <summary>
	/// One HTTP GET or POST (form fields); the callback runs on a worker thread when it ends.
	/// </summary>
	public class HNHttpDwon
	{
		/// <summary>
		/// One client is shared by every request, with a 30-second limit on each.
		/// </summary>
		private static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

		private readonly string url;
		private readonly bool isPost;
		private readonly string contentType;
		private readonly CallBackArg<HNHttpDwon> callback;
		private readonly List<KeyValuePair<string, string>> postParams = new List<KeyValuePair<string, string>>();

		public string Tag;
		public object extParam;
		public byte[] data;
		public bool HaveError { get; private set; }
		public string Error { get; private set; }

		private HNHttpDwon(string url, bool isPost, CallBackArg<HNHttpDwon> callback, string contentType)
		{
			this.url = url;
			this.isPost = isPost;
			this.callback = callback;
			this.contentType = contentType;
		}

		public static HNHttpDwon DoGet(string url, CallBackArg<HNHttpDwon> callback, string contentType = null)
		{
			return new HNHttpDwon(url, false, callback, contentType);
		}

		public static HNHttpDwon DoPost(string url, CallBackArg<HNHttpDwon> callback)
		{
			return new HNHttpDwon(url, true, callback, null);
		}

		public void AddPostParam(string key, string value)
		{
			// A null value is sent as an empty field. Fields belong before StartDown, since the
			// request reads this list when it is built.
			postParams.Add(new KeyValuePair<string, string>(key, value ?? string.Empty));
		}

		public void StartDown()
		{
			Task.Run(async () =>
			{
				try
				{
					HttpRequestMessage request = new HttpRequestMessage(isPost ? HttpMethod.Post : HttpMethod.Get, url);
					if (isPost)
					{
						request.Content = new FormUrlEncodedContent(postParams);
					}
					if (contentType != null)
					{
						// The contentType given to DoGet is sent as the Accept header.
						request.Headers.TryAddWithoutValidation("Accept", contentType);
					}
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						// The body is kept even for an error status, and Error then holds just the
						// status number, such as "404".
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
						{
							HaveError = true;
							Error = ((int)response.StatusCode).ToString();
						}
					}
				}
				catch (Exception e)
				{
					// A failure during the request, including the 30-second timeout, leaves data
					// null and puts the exception's message in Error.
					HaveError = true;
					Error = e.Message;
					HNLogger.Log("http error:" + url + " " + e.Message, "HNHttpDwon", "StartDown");
				}
				if (callback != null)
				{
					try
					{
						callback(this);
					}
					catch (Exception e)
					{
						// A worker thread's exception would otherwise vanish with its Task.
						HNLogger.LogException(e);
					}
				}
			});
		}

		public string GetResponseText()
		{
			// Decodes the body as UTF-8, giving an empty string when no body was read.
			return data == null ? string.Empty : System.Text.Encoding.UTF8.GetString(data);
		}
	}
}
