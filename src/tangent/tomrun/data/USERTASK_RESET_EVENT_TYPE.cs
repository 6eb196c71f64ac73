/*
 * Reset events as bit flags, where OBTAIN_COIN_OR_GEM combines 2 and 4 into 6.
 */
namespace tangent.tomrun.data
{
	public enum USERTASK_RESET_EVENT_TYPE
	{
		NONE,
		START_RUNNING,
		OBTAIN_COIN,
		OBTAIN_ITEM = 4,
		MAX = 8,
		OBTAIN_COIN_OR_GEM = OBTAIN_COIN | OBTAIN_ITEM
	}
}
