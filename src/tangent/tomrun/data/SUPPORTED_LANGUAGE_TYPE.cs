/*
 * Languages with explicit codes from 1 to 16, each set by hand so reordering members keeps their
 * values, and zero is not a member.
 */
namespace tangent.tomrun.data
{
	public enum SUPPORTED_LANGUAGE_TYPE
	{
		Korean = 1,
		English = 2,
		Japanese = 3,
		ChineseSimplified = 4,
		ChineseTraditional = 5,
		German = 6,
		Italian = 7,
		Spanish = 8,
		French = 9,
		Indonesian = 10,
		Portuguese = 11,
		Vietnamese = 12,
		Turkish = 13,
		Thai = 14,
		Russian = 15,
		Hindi = 16
	}
}
