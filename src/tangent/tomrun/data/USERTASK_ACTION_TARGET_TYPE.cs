/*
 * Targets a user task action can refer to, numbered from zero.
 */
namespace tangent.tomrun.data
{
	public enum USERTASK_ACTION_TARGET_TYPE
	{
		AT_BUS,
		AT_HURDLE
	}
}
