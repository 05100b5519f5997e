/*
 * Eight bullet kinds valued 0 to 7; BULLET_KIND_COUNT equals 8, the number of kinds before it.
 */
namespace WuKongWithSeaEx
{
	public enum BulletKind
	{
		BULLET_KIND_1_NORMAL,
		BULLET_KIND_2_NORMAL,
		BULLET_KIND_3_NORMAL,
		BULLET_KIND_4_NORMAL,
		BULLET_KIND_1_ION,
		BULLET_KIND_2_ION,
		BULLET_KIND_3_ION,
		BULLET_KIND_4_ION,
		BULLET_KIND_COUNT
	}
}
