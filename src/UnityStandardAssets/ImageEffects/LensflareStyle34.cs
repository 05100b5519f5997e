/*
 * Three lens flare styles, Ghosting through Combined, valued 0 to 2.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}
}
