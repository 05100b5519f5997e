/*
 * Describes a per-user record that callers read and write: identity, desk placement, currencies,
 * game tallies and match standings. It also carries the VIP members it inherits from VipUserInfo.
 */
namespace ShareData
{
	public interface IUserInfo : VipUserInfo
	{
		int UserID { get; set; }

		string NickName { get; set; }

		string LoginName { get; set; }

		string RanksName { get; set; }

		int RankGrade { get; set; }

		int LogoID { get; set; }

		bool IsBoy { get; set; }

		int Fascination { get; set; }

		int VipGrade { get; set; }

		int VipRemainTime { get; set; }

		long GamePoint { get; set; }

		string MD5PassWord { get; set; }

		int DeskNo { get; set; }

		int LogicSeat { get; set; }

		UserState UserState { get; set; }

		long Money { get; set; }

		long BankMoney { get; set; }

		int Tickets { get; set; }

		long RMBmoney { get; set; }

		/// <summary>
		/// IsRealUser has no setter here, so callers cannot assign it through this interface and
		/// each implementer decides how it is derived.
		/// </summary>
		bool IsRealUser { get; }

		int DrawCount { get; set; }

		int ForcedCutCount { get; set; }

		int LostCount { get; set; }

		int WinCount { get; set; }

		bool isSigned { get; set; }

		/// <summary>
		/// Unlike the other match fields, MatchID is read-only through this interface.
		/// </summary>
		int MatchID { get; }

		int MatchRankNum { get; set; }

		int MatchRemainpeople { get; set; }

		int MatchWinChampionshipCount { get; set; }

		int MatchEnterCompetitionCount { get; set; }

		int MatchBestRank { get; set; }

		long MatchScore { get; set; }

		int MatchCount { get; set; }

		int MatchAward { get; set; }

		int MatchAwardType { get; set; }
	}
}
