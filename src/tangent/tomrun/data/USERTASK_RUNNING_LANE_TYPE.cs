/*
 * Running lanes ordered left to right as 0, 1 and 2.
 */
namespace tangent.tomrun.data
{
	public enum USERTASK_RUNNING_LANE_TYPE
	{
		AT_LANE_LEFT,
		AT_LANE_CENTER,
		AT_LANE_RIGHT
	}
}
