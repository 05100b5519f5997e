/*
 * PlayerCount is a const, so each use compiles its value in.
 */
namespace WaterMargin
{
	public struct GameConst
	{
		public const int PlayerCount = 180;
	}
}
