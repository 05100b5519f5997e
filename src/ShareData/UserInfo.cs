/*
 * Holds one user's profile with its game, VIP and match statistics. One constructor makes an empty
 * profile to be filled in. The other copies a UserInfoStruct record, decoding its GBK name arrays
 * through HNNetToolKit and turning its numeric flags into bools.
 */
using Tools;

namespace ShareData
{
	/// <summary>
	/// A user's profile: the own user from the login result, others from the room's records.
	/// </summary>
	public class UserInfo : IUserInfo
	{
		public int UserID { get; set; }
		public string NickName { get; set; }
		public string LoginName { get; set; }
		public string RanksName { get; set; }
		public int RankGrade { get; set; }
		public int LogoID { get; set; }
		public bool IsBoy { get; set; }
		public int Fascination { get; set; }
		public int VipGrade { get; set; }
		public int VipRemainTime { get; set; }
		public long GamePoint { get; set; }
		public string MD5PassWord { get; set; }
		public int DeskNo { get; set; }
		public int LogicSeat { get; set; }
		public UserState UserState { get; set; }
		public long Money { get; set; }
		public long BankMoney { get; set; }
		public int Tickets { get; set; }
		public long RMBmoney { get; set; }
		/// <summary>
		/// Set only by the constructors: true for an empty profile, and taken from the record's
		/// isRobot flag otherwise.
		/// </summary>
		public bool IsRealUser { get; private set; }
		public int DrawCount { get; set; }
		public int ForcedCutCount { get; set; }
		public int LostCount { get; set; }
		public int WinCount { get; set; }
		public bool isSigned { get; set; }
		/// <summary>
		/// Set only by the record constructor; an empty profile keeps 0.
		/// </summary>
		public int MatchID { get; private set; }
		public int MatchRankNum { get; set; }
		public int MatchRemainpeople { get; set; }
		public int MatchWinChampionshipCount { get; set; }
		public int MatchEnterCompetitionCount { get; set; }
		public int MatchBestRank { get; set; }
		public long MatchScore { get; set; }
		public int MatchCount { get; set; }
		public int MatchAward { get; set; }
		public int MatchAwardType { get; set; }
		public int Jewels { get; set; }
		public int RoomCards { get; set; }
		public long VipExperiences { get; set; }
		public long VipPoints { get; set; }
		public long VipChip { get; set; }
		public string HeadUrl { get; set; }
		public string VipPassWord { get; set; }

		public UserInfo()
		{
			IsRealUser = true;
		}

		/// <summary>
		/// Properties the record has no field for, such as Tickets, Jewels, RoomCards, HeadUrl and
		/// both passwords, keep their defaults of 0 or null.
		/// </summary>
		public UserInfo(UserInfoStruct info)
		{
			HNNetToolKit kit = HNNetToolKit.Instance;
			// Each name array is read up to its first zero byte and decoded as GBK, so a name that
			// fills all 22 bytes is taken whole.
			LoginName = kit.SbyteArrayToString(info.szName);
			NickName = kit.SbyteArrayToString(info.nickName);
			RanksName = kit.SbyteArrayToString(info.szRanksName);
			UserID = info.dwUserID;
			GamePoint = info.i64GamePoint;
			WinCount = (int)info.uWinCount;
			LostCount = (int)info.uLostCount;
			ForcedCutCount = (int)info.uCutCount;
			DrawCount = (int)info.uMidCount;
			LogoID = (int)info.bLogoID;
			DeskNo = info.bDeskNO;
			LogicSeat = info.bDeskStation;
			// The byte is cast straight to the enum, so a value with no named member is kept as a
			// bare number.
			UserState = (UserState)info.bUserState;
			// Flags map by exact value: only bBoy 1 means boy, only isRobot 0 means real, and any
			// nonzero iSigned means signed; bBoy 2, for example, gives IsBoy false.
			IsBoy = info.bBoy == 1;
			Fascination = info.dwFascination;
			VipRemainTime = info.iVipTime;
			VipGrade = info.iVipGrade;
			RankGrade = info.iRanks;
			IsRealUser = info.isRobot == 0;
			Money = info.i64Money;
			BankMoney = info.i64Bank;
			isSigned = info.iSigned != 0;
			MatchID = info.iMatchID;
			MatchScore = info.i64ContestScore;
			MatchCount = info.iContestCount;
			MatchRankNum = info.iRankNum;
			MatchRemainpeople = info.iRemainPeople;
			MatchWinChampionshipCount = info.iChanpionCount;
			MatchEnterCompetitionCount = info.iContestTimes;
			MatchBestRank = info.iBestNum;
		}
	}
}
