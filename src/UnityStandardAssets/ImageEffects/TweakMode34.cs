/*
 * Basic (0, the default) or Complex (1) tweak mode.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum TweakMode34
	{
		Basic,
		Complex
	}
}
