/*
 * Item categories, with NULL at zero as the enum's default value.
 */
namespace tangent.tomrun.item
{
	public enum ITEM_CATEGORY_TYPE
	{
		NULL,
		GAME_CASH,
		STAT,
		TICKET,
		INSTANT_ITEM,
		UPGRADE,
		REAL_MONEY,
		WEEKLY_EVENT,
		DOGTOY
	}
}
