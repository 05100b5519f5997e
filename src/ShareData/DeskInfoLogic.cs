/*
 * Builds a fresh per-desk snapshot from UserInfoModule's desk users on each call; later changes to
 * the online list do not update a DeskInfo already returned.
 */
using System.Collections.Generic;
using Tools;

namespace ShareData
{
	/// <summary>
	/// 一张桌子上已坐下的玩家，按座位号
	/// </summary>
	public class DeskInfo
	{
		public int DeskNo;
		public Dictionary<int, IUserInfo> ExistPlayers = new Dictionary<int, IUserInfo>();
	}

	/// <summary>
	/// 由房间在线玩家表得出每张桌子的玩家
	/// </summary>
	public class DeskInfoLogic : HNSingleton<DeskInfoLogic>
	{
		public DeskInfo GetDeskData(int deskNo)
		{
			DeskInfo desk = new DeskInfo();
			desk.DeskNo = deskNo;
			foreach (IUserInfo user in HNSingleton<UserInfoModule>.Instance.FindDeskUser(deskNo))
			{
				// Keyed by logic seat, so if two users report one seat only the later is kept.
				desk.ExistPlayers[user.LogicSeat] = user;
			}
			return desk;
		}
	}
}
