/*
 * VIP-related members that IUserInfo inherits, so every IUserInfo implementer must also supply
 * these.
 */
namespace ShareData
{
	public interface VipUserInfo
	{
		int Jewels { get; set; }

		int RoomCards { get; set; }

		long VipExperiences { get; set; }

		long VipPoints { get; set; }

		long VipChip { get; set; }

		string HeadUrl { get; set; }

		string VipPassWord { get; set; }
	}
}
