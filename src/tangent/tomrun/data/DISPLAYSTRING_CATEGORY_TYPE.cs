/*
 * Display string categories numbered from one, so zero names no member.
 */
namespace tangent.tomrun.data
{
	public enum DISPLAYSTRING_CATEGORY_TYPE
	{
		EARLY_UI = 1,
		TIP,
		UI
	}
}
