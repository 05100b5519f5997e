/*
 * Runs a horizontal scrolling notice banner. At start it fetches system notices over HTTP, parses
 * them into the public notices list sorted by SortID, and queues the first one's content. Notices
 * pushed by the platform socket are queued as well. Each finished scroll pass takes the next
 * queued string, and when the queue is empty the current text scrolls again.
 */
using ClientPlat;
using DG.Tweening;
using MiniJSON;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

namespace HallUI
{
	public class RealSysNoticeControl : MonoBehaviour
	{
		/// <summary>
		/// Seconds a pass takes when Width equals 800; longer texts get proportionally longer
		/// passes.
		/// </summary>
		private const int MoveTime = 30;
		private Text NoticeText;
		public HNSafeQueue<string> message = new HNSafeQueue<string>();
		private Tweener tween;
		private float moveTime;
		private float Width;
		public List<SysNoticeItem> notices = new List<SysNoticeItem>();

		/// <summary>
		/// True until the first pass starts; while it is true, StoreNotice starts playback itself
		/// instead of waiting for a pass to end.
		/// </summary>
		private bool isStop = true;

		private void Awake()
		{
			FindChild();
		}
		void FindChild()
		{
			NoticeText = transform.FindChild("notice").GetComponent<Text>();
		}
		void Start()
		{
			RequestNotice();
			// 服务器推送的系统公告进入滚动队列
			PlatFormSocket.Instance.AddSysNoticeEvent(StoreNotice);
		}

		void OnDestroy()
		{
			// The socket singleton may already be gone during teardown, so the handler is only
			// removed while it still exists.
			if (PlatFormSocket.Instance != null)
			{
				PlatFormSocket.Instance.RemoveSysNoticeEvent(StoreNotice);
			}
		}
		/// <summary>
		/// 播放公告动画
		/// </summary>
		void PlayTween()
		{
			//设置公告UItext的相关属性
			Width = 800 + NoticeText.preferredWidth * 0.5f;
			// The text starts Width to the right and ends Width to the left. Example:
			// preferredWidth 400 gives Width 1000, a 2000-unit trip over 30*1000/800 = 37.5 s, so
			// the speed stays 1600/30 ≈ 53.3 units/s for any text length.
			NoticeText.rectTransform.localPosition = new Vector3(Width, 0, 0);
			moveTime = MoveTime * Width / 800;
			tween = NoticeText.rectTransform.DOLocalMoveX(-Width, moveTime);
			tween.OnComplete(OneTweenComplet);
			isStop = false;
		}
		void OneTweenComplet()
		{
			//一次播放完成时，如果有剩余消息则继续播放
			if (message.Count > 0)
			{
				SetNoticeMessage();
				HNLogger.Log("开始播放公告动画");
			}
			// Runs whether or not a new message was taken, so with an empty queue the same text
			// loops.
			PlayTween();
		}
		void SetNoticeMessage()
		{
			string msg = message.Dequeue();
			NoticeText.text = msg;
			NoticeText.rectTransform.SetNativeSize();
			var tempSize = NoticeText.rectTransform.sizeDelta;
			//设置后，真实的文本宽度
			Width = NoticeText.preferredWidth;
			// Widens the rect to the laid-out text width but never narrows it below the native
			// size just applied; PlayTween later recomputes Width for the motion.
			if (Width <= tempSize.x)
			{
				Width = tempSize.x;
			}
			NoticeText.rectTransform.sizeDelta = new Vector2(Width, tempSize.y);
		}

		/// <summary>
		/// 存储公告
		/// </summary>
		/// <param name="notice"></param>
		public void StoreNotice(string notice)
		{
			message.Enqueue(notice);
			// Once a pass is running, a new message waits in the queue until OneTweenComplet
			// dequeues it at the end of that pass.
			if (isStop)
			{
				//Tween开启的状态下切换Notice，会导致卡顿
				Loom.DispatchToMainThread(OneTweenComplet, false, true);
			}
		}

		/// <summary>
		/// 从服务器请求系统公告
		/// </summary>
		void RequestNotice()
		{
			string url = WebConfig.Instance.getNoticeUrl();
			StringBuilder sb = new StringBuilder(url);
			// No separator is added here, so the parameters follow the configured URL text
			// directly.
			sb.Append("Type=GetSystemMsg");
			sb.Append("&pageSize=-1");
			sb.Append("&pageindex=1");
			sb.Append("&platformType=1");
			string urlWithPara = sb.ToString();
			HNLogger.Log("正在请求公告:" + urlWithPara);
			HNHttpDwon Request = HNHttpDwon.DoGet(urlWithPara, RequestNoticeCallback);
			Request.StartDown();
		}

		private void RequestNoticeCallback(HNHttpDwon down)
		{
			// On a failed download nothing is parsed or queued, and the banner waits for socket
			// notices.
			if (down.HaveError)
			{
				return;
			}
			string notices = down.GetResponseText();
			PaserNoticeJson(notices);
		}

		void PaserNoticeJson(string noticeJson)
		{
			HNLogger.Log(noticeJson);
			if (!string.IsNullOrEmpty(noticeJson))
			{
				var jsonDic = HNJson.Deserialize(noticeJson) as Dictionary<string, object>;
				var jsonList = jsonDic["list"] as List<object>;
				for (int i = 0; i < jsonList.Count; i++)
				{
					var item = jsonList[i] as Dictionary<string, object>;
					SysNoticeItem noticeItem = new SysNoticeItem();
					// These casts require ID and SortID to arrive boxed as long and the text
					// fields as string.
					noticeItem.ID = (long)item["ID"];
					noticeItem.Title = (string)item["MTitle"];
					noticeItem.Content = (string)item["MContent"];
					noticeItem.AddTime = (string)item["AddTime"];
					noticeItem.SortID = (long)item["SortID"];
					notices.Add(noticeItem);
				}
			}
			//排序
			SortNotice();
			//第一个公告是最重要的，马上开始显示
			if (notices.Count>0)
			{
				// After the ascending sort, this is the notice with the smallest SortID.
				var notice = notices[0];
				StoreNotice(notice.Content);
			}
			
		}
		void SortNotice()
		{
			// Orders ascending by SortID; for example, SortIDs 5, 1, 3 end up as 1, 3, 5, and
			// equal SortIDs compare as 0.
			notices.Sort((SysNoticeItem item1, SysNoticeItem item2) =>
			{
				if (item1.SortID > item2.SortID)
				{
					return 1;
				}
				else if (item1.SortID == item2.SortID)
				{
					return 0;
				}
				else if (item1.SortID < item2.SortID)
				{
					return -1;
				}
				return 1;
			});
		}
	}

	[Serializable]
	public class SysNoticeItem
	{
		public long ID;
		public string Title;
		public string Content;
		public string AddTime;
		public long SortID;

	}
}
