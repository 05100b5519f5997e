/*
 * Keeps three player panels (left, right and the local player's own) in step with table events.
 * RegisterEvents subscribes to named events, and Execute sends each one on to
 * AddPlayer/RemovePlayer, the turn-marker switch, the chat bubble handler or HideTurnTags. Awake
 * must run first, because it caches every Text, Image and Transform by hierarchy path, and all
 * later methods write through those fields. Logical seat numbers from HNGameLogicTable are turned
 * into view seats by GetViewSeat: 0 is the left panel, 1 the right and 2 the local player. Any
 * other view seat changes nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// 玩家信息界面
/// </summary>

namespace LanbeLia
{
	public class HNPlayersInfoView : HNView
	{
		#region 自己的信息

		//自己的名称
		private Text textUserSelfName;

		//自己的金币
		private Text textUserSelfMoney;

		private Button btnUserSelfAdd;

		/// <summary>
		/// Turn marker on the local player's panel. PlayerInfoHandleBeginPlayMsg shows it when view
		/// seat 2 is to act, and HideTurnTags clears it.
		/// </summary>
		private Transform tfTurnTagSelf;

		#endregion

		#region 左边用户的信息
		/// <summary>
		/// 左边用户的信息界面
		/// </summary>
		private Transform leftUserInfo;
		//左边用户的名字
		private Text textUserLeftName;

		//左边用户金币
		private Text textUserLeftMoney;

		/// <summary>
		/// Turn marker for the left panel. At most one of the three markers is left active after
		/// each turn change.
		/// </summary>
		private Transform tfTurnTagLeft;
		//防作弊
		private Transform tfFangZuoBiLeft;

		//说话的信息框
		private Transform tfSayLeft;
		/// <summary>
		/// Text and Face below share one bubble. OnHandleChatMsg activates exactly one of them for
		/// each message.
		/// </summary>
		private Text textSayLeft;
		private Image ImgSayLeft;
		#endregion

		#region 右边用户的信息
		/// <summary>
		/// 右边用户的信息界面
		/// </summary>
		private Transform rightUserInfo;
		//右边用户的名字
		private Text textUserRightName;
		//右边用户的金币
		private Text textUserRigtMoney;

		private Transform tfTurnTagRight;

		//防作弊
		private Transform tfFangZuoBiRight;

		//说话的信息框
		private Transform tfSayRight;
		private Text textSayRight;
		private Image ImgSayRight;
		#endregion


		//左边用户的头像
		private Image imgLeftUserHead;

		//右边用户的头像
		private Image imgRightUserHead;

		//自己的头像
		private Image imgSelfUserHead;

		public HNPlayersInfoView()
		{
		}

		public override string Name
		{
			get
			{
				return ("V_" + "PlayersInfoView");
			}
		}

		/// <summary>
		/// A name added here only has an effect if Execute has a matching case. E_Test reads a
		/// model there and does nothing else.
		/// </summary>
		public override void RegisterEvents()
		{
			this.AttationEvents.Add("E_Test");

			this.AttationEvents.Add("R_GameStateTwo_PlayersInfo");

			this.AttationEvents.Add("R_UserSit_PlayersInfo");

			this.AttationEvents.Add("R_UserUp_PlayersInfo");

			this.AttationEvents.Add("R_BeginPlay_PlayerInfoView");

			this.AttationEvents.Add("R_OutCardMsg_PlayerInfoView");

			this.AttationEvents.Add("R_NewTurn_PlayerInfoView");

			this.AttationEvents.Add("R_GameStateFour_PlayerInfoView");

			this.AttationEvents.Add("R_Chat_PlayerInfoView");

			this.AttationEvents.Add("R_ResultPlaneShow_PlayerUIView");
		}



		/// <summary>
		/// Each event name fixes the type of data, and a payload of another type makes the cast
		/// throw. Four events move the turn marker, each taking the seat from a different field:
		/// the starting seat, the next seat, the new turn's seat and the current out-card seat.
		/// </summary>
		public override void Execute(string eventName, object data)
		{
			switch (eventName)
			{
				case "E_Test":
					HNtestModel model = (this.GetModel<HNtestModel>()) as HNtestModel;
					break;
				case "R_GameStateTwo_PlayersInfo":
					{
						// Index i is a logical seat. Occupied seats are filled in, and empty seats
						// are skipped rather than cleared, so a panel keeps whatever it showed
						// before.
						List<bool> playStates = HNGameLogicTable.Instance.GetExistPlayer();
						for (int i = 0; i < playStates.Count; i++)
						{
							if (playStates[i])
							{
								AddPlayer(i);
							}
						}
					}
					break;
				case "R_UserSit_PlayersInfo":
					{
						HallEvent.HNRoomUserSitEvent info = (HallEvent.HNRoomUserSitEvent)data;

						// Only a sit at the local player's desk updates a panel. A user that
						// cannot be found by ID is ignored as well.
						ShareData.IUserInfo user = HNGameLogicTable.Instance.GetUserByUserID(info.UserID);
						//如果是当前房间的人
						if (info.DeskNo == HNGameLogicTable.Instance.myInfo.DeskNo && user != null)
						{
							AddPlayer(info.LogicSeat);
						}
					}
					break;
				case "R_UserUp_PlayersInfo":
					{
						HallEvent.HNRoomUserUpEvent info = (HallEvent.HNRoomUserUpEvent)data;
						// Stand-ups at other desks are ignored. RemovePlayer blanks the seat's
						// panel.
						if (HNGameLogicTable.Instance.myInfo.DeskNo == info.DeskNo)
						{
							RemovePlayer(info.LogicSeat);
						}
					}
					break;
				case "R_BeginPlay_PlayerInfoView":
					{
						BeginPlayStruct OutPlayer = (BeginPlayStruct)data;
						PlayerInfoHandleBeginPlayMsg(OutPlayer.iOutDeskStation);
					}
					break;
				case "R_OutCardMsg_PlayerInfoView":
					{
						OutCardMsg OutPlayer = (OutCardMsg)data;
						PlayerInfoHandleBeginPlayMsg(OutPlayer.iNextDeskStation);
					}
					break;
				case "R_NewTurn_PlayerInfoView":
					{
						NewTurnStruct OutPlayer = (NewTurnStruct)data;
						PlayerInfoHandleBeginPlayMsg(OutPlayer.bDeskStation);

					}
					break;
				case "R_GameStateFour_PlayerInfoView":
					{
						GameStation_4 OutPlayer = (GameStation_4)data;
						PlayerInfoHandleBeginPlayMsg(OutPlayer.iOutCardPeople);
					}
					break;
				case "R_Chat_PlayerInfoView":
					{
						//处理聊天
						HallEvent.HNRoomChatEvent chatInfo = (HallEvent.HNRoomChatEvent)data;
						this.OnHandleChatMsg(chatInfo);
					}
					break;
				case "R_ResultPlaneShow_PlayerUIView":
					// When the result panel appears, no seat is shown as acting.
					HideTurnTags();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Every path below must exist in the prefab. A missing path is only logged, and the next
		/// GetComponent call on the null Transform then throws, which ends Awake.
		/// </summary>
		private void Awake()
		{
			Transform temp = null;


			//得到自己的姓名
			temp = this.transform.Find("UserSelfInfo/Name/NameText");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textUserSelfName = temp.GetComponent<Text>();
			if (this.textUserSelfName == null)
			{
				Debug.LogError("No Such Component");
			}

			//得到自己的金币
			temp = this.transform.Find("UserSelfInfo/Money/MoneyText");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textUserSelfMoney = temp.GetComponent<Text>();
			if (this.textUserSelfMoney == null)
			{
				Debug.LogError("No Such Component");
			}

			// Each side keeps its turn marker at the same relative path, so the three lookups
			// differ only in the panel root.
			this.tfTurnTagSelf = this.transform.Find("UserSelfInfo/touxiangSG");
			if (this.tfTurnTagSelf == null)
			{
				Debug.LogError("No Such Object");
			}

			//-----------------------左边----------------
			//得到左边用户的名字
			temp = this.transform.Find("UserLeftInfo/Name/NameText");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textUserLeftName = temp.GetComponent<Text>();
			if (this.textUserLeftName == null)
			{
				Debug.LogError("No Such Component");
			}

			//得到左边用户的金币
			temp = this.transform.Find("UserLeftInfo/Money/MoneyText");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textUserLeftMoney = temp.GetComponent<Text>();
			if (this.textUserLeftMoney == null)
			{
				Debug.LogError("No Such Component");
			}

			this.tfTurnTagLeft = this.transform.Find("UserLeftInfo/touxiangSG");
			if (this.tfTurnTagLeft == null)
			{
				Debug.LogError("No Such Object");
			}

			this.tfFangZuoBiLeft = this.transform.Find("UserLeftInfo/FangZuoBi");
			if (this.tfFangZuoBiLeft == null)
			{
				Debug.LogError("No Such Object");
			}

			this.tfSayLeft = this.transform.Find("UserLeftInfo/Say");
			if (this.tfSayLeft == null)
			{
				Debug.LogError("No Such Object");
			}

			// The bubble's children are searched under tfSayLeft, so the Say lookup above must
			// succeed first.
			temp = this.tfSayLeft.Find("Text");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textSayLeft = temp.GetComponent<Text>();
			if (this.textSayLeft == null)
			{
				Debug.LogError("No Such Component");
			}

			temp = this.tfSayLeft.Find("Face");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.ImgSayLeft = temp.GetComponent<Image>();
			if (this.ImgSayLeft == null)
			{
				Debug.LogError("No Such Component");
			}
			//-----------------右边----------------

			//得到右边用户的名字
			temp = this.transform.Find("UserRightInfo/Name/NameText");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textUserRightName = temp.GetComponent<Text>();
			if (this.textUserRightName == null)
			{
				Debug.LogError("No Such Component");
			}

			//得到右边用户的金币
			temp = this.transform.Find("UserRightInfo/Money/MoneyText");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textUserRigtMoney = temp.GetComponent<Text>();
			if (this.textUserRigtMoney == null)
			{
				Debug.LogError("No Such Component");
			}

			this.tfTurnTagRight = this.transform.Find("UserRightInfo/touxiangSG");
			if (this.tfTurnTagRight == null)
			{
				Debug.LogError("No Such Object");
			}

			this.tfFangZuoBiRight = this.transform.Find("UserRightInfo/FangZuoBi");
			if (this.tfFangZuoBiRight == null)
			{
				Debug.LogError("No Such Object");
			}

			this.tfSayRight = this.transform.Find("UserRightInfo/Say");
			if (this.tfSayRight == null)
			{
				Debug.LogError("No Such Object");
			}

			temp = this.tfSayRight.Find("Text");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textSayRight = temp.GetComponent<Text>();
			if (this.textSayRight == null)
			{
				Debug.LogError("No Such Component");
			}

			temp = this.tfSayRight.Find("Face");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.ImgSayRight = temp.GetComponent<Image>();
			if (this.ImgSayRight == null)
			{
				Debug.LogError("No Such Component");
			}

			// The whole left and right panels are cached so ShowPlayerInfo can hide them when a
			// seat is empty. No root is cached for the self panel, so that panel is never hidden.
			this.leftUserInfo = this.transform.Find("UserLeftInfo");
			if (this.leftUserInfo == null)
			{
				Debug.LogError("No Such Object");
			}

			this.rightUserInfo = this.transform.Find("UserRightInfo");
			if (this.rightUserInfo == null)
			{
				Debug.LogError("No Such Object");
			}


			temp = this.transform.Find("UserLeftInfo/HeadImg");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.imgLeftUserHead = temp.GetComponent<Image>();
			if (this.imgLeftUserHead == null)
			{
				Debug.LogError("No Such Component");
			}

			temp = this.transform.Find("UserRightInfo/HeadImg");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.imgRightUserHead = temp.GetComponent<Image>();
			if (this.imgRightUserHead == null)
			{
				Debug.LogError("No Such Component");
			}


			temp = this.transform.Find("UserSelfInfo/HeadImg");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.imgSelfUserHead = temp.GetComponent<Image>();
			if (this.imgSelfUserHead == null)
			{
				Debug.LogError("No Such Component");
			}
		}

		/// <summary>
		/// 添加玩家
		/// </summary>
		/// <param name="seatIndex">Seat index.</param>
		void AddPlayer(int seatIndex)
		{
			// The user is dereferenced without a null check. Callers reach this only after
			// GetExistPlayer reports the seat occupied, or after the sitting user was found by ID.
			ShareData.IUserInfo info = HNGameLogicTable.Instance.GetUserByDeskStation(seatIndex);

			// Stores 1 if IsBoy and 0 otherwise in HNGame's m_byXingBie at the logical seat index,
			// so seatIndex must lie within that array.
			HNSingletonMono<HNGame>.GetInstance.m_byXingBie[seatIndex] = (byte)(info.IsBoy ? 1 : 0);
			ShowPlayerInfo(seatIndex, info);
		}

		/// <summary>
		/// 移除玩家
		/// </summary>
		/// <param name="seatIndex">Seat index.</param>
		public void RemovePlayer(int seatIndex)
		{
			// A null user clears the texts and hides a side panel. The head sprite is still
			// reloaded.
			ShowPlayerInfo(seatIndex, null);
		}

		/// <summary>
		/// 显示玩家的信息
		/// </summary>
		/// <param name="SeatIndex">Seat index.</param>
		/// <param name="info">Info.</param>
		void ShowPlayerInfo(int SeatIndex, ShareData.IUserInfo info = null)
		{
			// The switch uses the view seat, but GetAudioStr below is still given the logical
			// seat.
			int viewSeat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(SeatIndex);
			switch (viewSeat)
			{
				case 0:
					{
						// A side seat is masked when it is empty or IsNoCheat is true. The money
						// is blanked and the anti-cheat marker is shown in both cases.
						if (info == null || HNGameLogicTable.Instance.IsNoCheat)
						{
							textUserLeftMoney.text = string.Empty;
							if (info != null)
							{
								if (info.IsBoy)
								{
									// The int overload of Random.Range excludes its upper bound,
									// so the index is 0 to 3 and boyName and girlName need at
									// least four entries. Each AddPlayer picks a name again, so a
									// masked player's shown name can change.
									textUserLeftName.text = HNConsts.boyName[Random.Range(0, 4)];
								}
								else
								{
									textUserLeftName.text = HNConsts.girlName[Random.Range(0, 4)];
								}
							}
							else
							{
								textUserLeftName.text = string.Empty;
							}

							//防作弊
							tfFangZuoBiLeft.gameObject.SetActive(true);
						}
						else
						{
							// Real money and nickname appear only when the seat is occupied and
							// IsNoCheat is false.
							tfFangZuoBiLeft.gameObject.SetActive(false);
							textUserLeftMoney.text = info.Money.ToString();
							textUserLeftName.text = info.NickName;
						}

						//添加玩家左边头像
                        Sprite spliteLeftUserHead = Tools.HNSingleton<ResourceCacheManager>.
                            Instance.GetSprite(HNSingletonMono<HNGame>.GetInstance.GetAudioStr(SeatIndex) + "zuo", 0);
						// The sprite name is GetAudioStr(SeatIndex) followed by "zuo". It is set
						// even for an empty seat, just before the panel is hidden.
						imgLeftUserHead.sprite = spliteLeftUserHead;

						// The panel is visible exactly when a user is present.
						leftUserInfo.gameObject.SetActive(info != null);
					}
					break;
				case 1:
					{

						if (info == null || HNGameLogicTable.Instance.IsNoCheat)
						{
							textUserRigtMoney.text = string.Empty;
							if (info != null)
							{
								if (info.IsBoy)
								{
									textUserRightName.text = HNConsts.boyName[Random.Range(0, 4)];
								}
								else
								{
									textUserRightName.text = HNConsts.girlName[Random.Range(0, 4)];
								}
							}
							else
							{
								textUserRightName.text = string.Empty;
							}

							tfFangZuoBiRight.gameObject.SetActive(true);
						}
						else
						{
							// Mirrors the left side: real data appears only when cheating
							// protection is off.
							tfFangZuoBiRight.gameObject.SetActive(false);
							textUserRigtMoney.text = info.Money.ToString();
							textUserRightName.text = info.NickName;
						}

						//添加玩家右边头像
						Sprite splitRightUserHead = Tools.HNSingleton<ResourceCacheManager>.
                            Instance.GetSprite(HNSingletonMono<HNGame>.GetInstance.GetAudioStr(SeatIndex) + "you", 0);
						// The right side uses the suffix "you".
						imgRightUserHead.sprite = splitRightUserHead;


						rightUserInfo.gameObject.SetActive(info != null);
					}
					break;
				case 2:
					{
						// The local panel is never masked by IsNoCheat and stays visible with
						// empty texts when info is null.
						if (info == null)
						{
							textUserSelfMoney.text = string.Empty;
							textUserSelfName.text = string.Empty;
						}
						else
						{
							textUserSelfMoney.text = info.Money.ToString();
							textUserSelfName.text = info.NickName;
						}

						// The self head uses the same "you" suffix as the right panel.
						Sprite splitSelfUserHead = Tools.HNSingleton<ResourceCacheManager>.
                            Instance.GetSprite(HNSingletonMono<HNGame>.GetInstance.GetAudioStr(SeatIndex) + "you", 0);
						imgSelfUserHead.sprite = splitSelfUserHead;
					}

					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Finds the sender's logical seat by scanning every seat and comparing user IDs with the
		/// user looked up by SendUid, then shows a two-second bubble on that side. Messages from
		/// view seat 2, the local player, show nothing.
		/// </summary>
		private void OnHandleChatMsg(HallEvent.HNRoomChatEvent data)
		{
			//找到消息的发送方
			ShareData.IUserInfo info = HNGameLogicTable.Instance.GetUserByUserID(data.SendUid);
			if (info == null)
			{
				return;
			}
			bool isFace = false;
			string faceSpriteName = string.Empty;
			//判断是否为表情
			if (data.msg.Contains("<face="))
			{
				// Example: "<face=12>" becomes "12>" and then "12", and the sprite name is
				// "face_12". Replace removes every occurrence, so any text around the tag stays in
				// the name: "hi<face=3>" gives "face_hi3".
				string tempName = data.msg.Replace("<face=", string.Empty);
				tempName = tempName.Replace(">", string.Empty);
				faceSpriteName = "face_" + tempName;
				isFace = true;
			}
			// The length of the occupancy list is used as the seat count. Seats with no user are
			// skipped inside the loop.
			List<bool> playStates = HNGameLogicTable.Instance.GetExistPlayer();
			for (int i = 0; i < playStates.Count; i++)
			{
				ShareData.IUserInfo playInfo = HNGameLogicTable.Instance.GetUserByDeskStation(i);
				if (playInfo != null)//查找玩家
				{
					// info is the sender looked up by user ID. A sender that cannot be found
					// was skipped above.
					if (playInfo.UserID == info.UserID)
					{
						//找的，就显示
						int viewSeat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(i);
						switch (viewSeat)
						{
							case 0:
								// Each message starts its own two-second coroutine without
								// stopping earlier ones, so an earlier message's coroutine can
								// hide the bubble before the later message's two seconds end.
								StartCoroutine(SayShow(this.tfSayLeft));
								if (isFace)
								{
									this.ImgSayLeft.gameObject.SetActive(true);
									this.textSayLeft.gameObject.SetActive(false);
									this.ImgSayLeft.sprite = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(faceSpriteName, 0);
								}
								else
								{
									this.ImgSayLeft.gameObject.SetActive(false);
									this.textSayLeft.gameObject.SetActive(true);
									this.textSayLeft.text = data.msg;
								}
								break;
							case 1:
								StartCoroutine(SayShow(this.tfSayRight));
								if (isFace)
								{
									this.ImgSayRight.gameObject.SetActive(true);
									this.textSayRight.gameObject.SetActive(false);
									this.ImgSayRight.sprite = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(faceSpriteName, 0);
								}
								else
								{
									this.ImgSayRight.gameObject.SetActive(false);
									this.textSayRight.gameObject.SetActive(true);
									this.textSayRight.text = data.msg;
								}
								break;
							case 2:
								break;
							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the given object and hides it again after two seconds of scaled game time.
		/// </summary>
		IEnumerator SayShow(UnityEngine.Transform go)
		{
			go.gameObject.SetActive(true);
			yield return new WaitForSeconds(2);
			go.gameObject.SetActive(false);
		}

		private void HideTurnTags()
		{
			this.tfTurnTagRight.gameObject.SetActive(false);
			this.tfTurnTagLeft.gameObject.SetActive(false);
			this.tfTurnTagSelf.gameObject.SetActive(false);
		}


		/// <summary>
		/// All markers are cleared first, so afterwards only the acting seat's marker is on, or
		/// none if its view seat is not 0, 1 or 2.
		/// </summary>
		private void PlayerInfoHandleBeginPlayMsg(int seatIndex)
		{
			this.HideTurnTags();
			int viewSeat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(seatIndex);
			switch (viewSeat)
			{
				case 0:
					tfTurnTagLeft.gameObject.SetActive(true);
					break;
				case 1:
					tfTurnTagRight.gameObject.SetActive(true);
					break;
				case 2:
					tfTurnTagSelf.gameObject.SetActive(true);
					break;
				default:
					break;
			}
		}

		private void AddMoney()
		{
		}
	}
}
