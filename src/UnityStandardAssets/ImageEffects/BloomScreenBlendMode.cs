/*
 * Two blend choices; Screen is 0 and so the default.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum BloomScreenBlendMode
	{
		Screen,
		Add
	}
}
