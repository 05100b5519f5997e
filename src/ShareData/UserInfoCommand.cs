/*
 * Operations on a user list; Unknow is 0, the default value.
 */
namespace ShareData
{
	public enum UserInfoCommand
	{
		Unknow,
		Add,
		Remove,
		Update,
		Clear
	}
}
