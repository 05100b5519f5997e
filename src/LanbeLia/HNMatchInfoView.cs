/*
 * Runs the match-mode overlay: a round and rank header plus win and lose panels, driven by hall
 * events from the EventCenter. Awake caches the UI parts and wires both panel buttons to return to
 * the hall. Start shows the stored rank and then subscribes, and OnDestroy unsubscribes. Between
 * games the handlers show or hide a waiting tip. When this player agrees, they refresh seats and
 * send game info. They also update the round and rank texts. On match over they credit the reward,
 * or refund the entry fee, in PersonalData before showing the result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Tools;
using ShareData;
using EventHandleModel;
using HallEvent;

namespace LanbeLia
{
	public class HNMatchInfoView : MonoBehaviour
	{
		private Text CurrentPlayText;       //当前比赛第几局
		private Text CurrentRankText;		//当前排名
		
		private Transform LosePanel;		//比赛失败界面
		private Transform WinPanel; 		//比赛胜利界面
		private Text RankText;				//第几名
		private Text AwardText;				//奖励
		
		private bool WaitOverEnd;//玩家进入等待其他玩家打完界面时设为true
		private bool MatchOver;// 是否比赛结束
		
		void Awake()
		{
			FindChild();
		}
		
		void Start()
		{
			// The rank and remaining count come from HNGameLogicTable's player info, while
			// ShowWinPanel reads the rank from PersonalData.
			int selfRank = HNGameLogicTable.Instance.myInfo.MatchRankNum;
			int peopleCount = HNGameLogicTable.Instance.myInfo.MatchRemainpeople;
			ShowCurrentRank(selfRank, peopleCount);
			// Listeners are added in Start, after the texts are found in Awake, so no handler runs
			// before its fields exist. They are removed in OnDestroy.
			AddListen();
		}

		void OnDestroy()
		{
			RemoveListen();
		}

		#region Private Function
		private void FindChild()
		{
			// A missing child path makes FindChild return null, and the chained GetComponent then
			// throws NullReferenceException in Awake.
			CurrentPlayText = transform.FindChild("MatchInfo/CurrentPlayText").GetComponent<Text>();
			CurrentRankText = transform.FindChild("MatchInfo/CurrentRankText").GetComponent<Text>();
			LosePanel = transform.FindChild("LosePanel");

			var lightButton = LosePanel.FindChild("Button").GetComponent<Button>();
			// Both buttons call the same return-to-hall action. These button listeners are not
			// part of AddListen/RemoveListen and stay attached to the buttons.
			lightButton.onClick.AddListener(UIQuitGameControl.Instance.gameReturnHall);

			WinPanel = transform.FindChild("WinPanel");
			RankText = WinPanel.FindChild("Content/RankText").GetComponent<Text>();
			AwardText = WinPanel.FindChild("Content/AwardText").GetComponent<Text>();
			var lightWinButton = WinPanel.FindChild("Button").GetComponent<Button>();
			lightWinButton.onClick.AddListener(UIQuitGameControl.Instance.gameReturnHall);

			UGUITools.ResetRectTransform(transform as RectTransform);
		}

		/// <summary>
		/// 显示当前进度(第几局)
		/// </summary>
		/// <param name="currentPlay">Current play.</param>
		private void ShowCurrentPlay(int currentPlay)
		{
			// For example, currentPlay 3 shows "第 3 局".
			string value = string.Format("第 {0} 局", currentPlay);
			CurrentPlayText.text = value;
		}
		/// <summary>
		/// 显示当前排名
		/// </summary>
		/// <param name="currentRank">Current rank.</param>
		private void ShowCurrentRank(int currentRank, int PeopleCount)
		{
			// For example, rank 2 with 9 people left shows "排名:2/9".
			string value = string.Format("排名:{0}/{1}", currentRank, PeopleCount);
			CurrentRankText.text = value;
		}
		/// <summary>
		/// 显示比赛失败界面
		/// </summary>
		public void ShowLosePanel()
		{
			// The win panel is hidden here, but ShowWinPanel does not hide the lose panel.
			WinPanel.gameObject.SetActive(false);
			LosePanel.gameObject.SetActive(true);
		}
		/// <summary>
		/// 显示比赛胜利界面
		/// </summary>
		/// <param name="award">奖励</param>
		/// <param name="awardType">奖励类型</param>
		public void ShowWinPanel(int award, int awardType)
		{
			// The rank is read from PersonalData when the panel is shown, not taken from the
			// match-over event.
			var myRank = PersonalData.Instance.UserInfo.MatchRankNum;
			var rankStr = string.Format("恭喜您在本次比赛中获取获取第 {0} 名!", myRank);
			RankText.text = rankStr;
			string awardStr = null;
			// Award type 0 is coins and any other value is tickets, the same split
			// HandlerMatchOver uses when crediting.
			if (awardType == 0)//金币
			{
				awardStr = string.Format("奖励:{0} {1}", award, "金币");
			}
			else
			{//奖券
				awardStr = string.Format("奖励:{0} {1}", award, "奖券");
			}
			AwardText.text = awardStr;
			WinPanel.gameObject.SetActive(true);
		}


		/// <summary>
		/// 显示正在匹配文字
		/// </summary>
		private void PlayContestAnimate()
		{
			// This waiting tip is shared: RemoveContestAnimate, HandlerMatchKickEvent and
			// HandlerMatchOver all hide it through TextTip.
			TextTip.Instance.ShowTip("正在等待配桌,请稍候...", true, false, 3.0f, true);
		}

		/// <summary>
		/// 关闭正在匹配文字
		/// </summary>
		private void RemoveContestAnimate()
		{
			TextTip.Instance.StartHide();
		}

		/// <summary>
		/// 添加事件监听
		/// </summary>
		private void AddListen()
		{
			// Each subscription must have a matching removal in RemoveListen with the same
			// handler. Delegates built from the same instance method compare equal, which is what
			// lets removal find the entry.
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_User_Agree_Event, HandlerUserAggree);
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_MatchUserInfo_Event, HandlerMatchUserInfoEvent);
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_MatchWaitOver_Event, HandlerMatchWaitOverEvent);
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_MatchKick_Event, HandlerMatchKickEvent);
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_MatchOver_Event, HandlerMatchOver);
			EventCenter.Instance.AddEventListener(HNHallEventID.Game_End_Event, HandlerGameEndEvent);
			EventCenter.Instance.AddEventListener(HNHallEventID.Game_Start_Event, HandlerGameStartEvent);
		}

		private void RemoveListen()
		{
			// The event center is gone once the game is quitting.
			if (EventCenter.Instance == null)
				return;
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Room_User_Agree_Event, HandlerUserAggree);
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Room_MatchUserInfo_Event, HandlerMatchUserInfoEvent);
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Room_MatchWaitOver_Event, HandlerMatchWaitOverEvent);
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Room_MatchKick_Event, HandlerMatchKickEvent);
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Room_MatchOver_Event, HandlerMatchOver);
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Game_End_Event, HandlerGameEndEvent);
			EventCenter.Instance.RemoveEventListener(HNHallEventID.Game_Start_Event, HandlerGameStartEvent);
		}

		private void HandlerUserUpEvent(IEvent evt)
		{
			// Only messages for this player's own desk, and only in match rooms, produce the
			// elimination tip.
			HNRoomUserUpEvent message = evt as HNRoomUserUpEvent;
			if (message.DeskNo != HNGameLogicTable.Instance.deskNo)
			{
				return;
			}
			if (!HNGameLogicTable.Instance.IsMatchRoom)
			{
				return;
			}
			var str = string.Format("用户 {0} 被淘汰", message.UserID);
			TextTip.Instance.ShowTip(str, false, true, 3.0f, false);
			// The elimination notice is followed by the waiting-for-table tip.
			PlayContestAnimate();
		}

		private void HandlerUserAggree(IEvent evt)
		{
			if (!HNGameLogicTable.Instance.IsMatchRoom)
			{
				return;
			}
			// Seats are refreshed on every agree event in a match room, before the check for this
			// player's own seat.
			HNGameLogicTable.Instance.UpdateDeskSeat();
			HNRoomUserAgreeEvent message = evt as HNRoomUserAgreeEvent;
			// Game info is sent only when this player, at their own desk and seat, has agreed.
			if (message.DeskNo == HNGameLogicTable.Instance.deskNo && message.LogicSeat == HNGameLogicTable.Instance.GetMySeatNo() && message.IsAgree)
			{
				HNGameLogicTable.Instance.SendGameInfo();
			}

		}

		private void HandlerMatchKickEvent(IEvent evt)
		{
			// The waiting tip is hidden first so it does not stay over the elimination box.
			TextTip.Instance.StartHide();
			UIShowBox.Instance.ShowBoxMsg("很遗憾,您已经被淘汰出局了...", UIQuitGameControl.Instance.gameReturnHall);
		}
		/// <summary>
		/// 比赛完成 等待其他玩家打完界面
		/// </summary>
		/// <param name="evt">Evt.</param>
		private void HandlerMatchWaitOverEvent(IEvent evt)
		{
			// Marks that this player has finished and is waiting for the others to end the round.
			WaitOverEnd = true;
			TextTip.Instance.ShowTip("正在排名,等待其他玩家打完本局...", false, false, 3.0f, false);
		}

		/// <summary>
		/// 比赛结束
		/// </summary>
		/// <param name="evt">Evt.</param>
		private void HandlerMatchOver(IEvent evt)
		{
			TextTip.Instance.StartHide();
			WaitOverEnd = false;
			MatchOver = true;
			HNRoomMatchOverEvent message = evt as HNRoomMatchOverEvent;
			// An award of -1 means a refund. The entry fee saved under "iEntryFee" is added back
			// to Money, and the handler returns without showing the win panel.
			if (message.Award == -1)//退费
			{
				int entryValue = HNDataSave.Instance.GetInt("iEntryFee");
				PersonalData.Instance.UserInfo.Money += entryValue;
				UIShowBox.Instance.ShowBoxMsg("有人退出比赛,游戏结束", UIQuitGameControl.Instance.gameReturnHall);
				return;
			}
			// The reward is credited to the local user data before the panel is shown.
			if (message.AwardType == 0)
			{//金币
				PersonalData.Instance.UserInfo.Money += message.Award;
			}
			else
			{//奖券
				PersonalData.Instance.UserInfo.Tickets += message.Award;
			}
			ShowWinPanel(message.Award,message.AwardType);
		}

		/// <summary>
		/// 用户桌子状态改变
		/// </summary>
		/// <param name="evt">Evt.</param>
		private void HandlerMatchUserInfoEvent(IEvent evt)
		{
			HNRoomMatchUserInfoEvent message = evt as HNRoomMatchUserInfoEvent;
			// The round number updates for every user's message, but the rank changes only when
			// the message is about this player.
			ShowCurrentPlay(message.MatchCount);
			int UserID = message.UserId;
			if (UserID == HNGameLogicTable.Instance.myInfo.UserID)
			{
				ShowCurrentRank(message.MatchRankNum, message.MatchRemainPeople);
			}
		}
		/// <summary>
		/// 玩家开始游戏
		/// </summary>
		/// <param name="evt">Evt.</param>
		private void HandlerGameStartEvent(IEvent evt)
		{
			// A starting game ends the waiting tip that HandlerGameEndEvent shows.
			RemoveContestAnimate();
		}
		
		/// <summary>
		/// 玩家完成游戏
		/// </summary>
		/// <param name="evt">Evt.</param>
		private void HandlerGameEndEvent(IEvent evt)
		{
			PlayContestAnimate();
		}
		#endregion
	}
}
