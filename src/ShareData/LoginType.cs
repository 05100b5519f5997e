/*
 * Login routes, valued 0 to 4 in declaration order.
 */
namespace ShareData
{
	public enum LoginType
	{
		Visitor,
		FastRegister,
		Normal,
		QQ,
		WeiXin
	}
}
