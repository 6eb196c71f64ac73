/*
 * Places an item may be consumed, with NULL at zero as default.
 */
namespace tangent.tomrun.item
{
	public enum ITEM_CONSUME_PLACE_TYPE
	{
		NULL,
		IN_GAME,
		GAME_START_UP,
		LOBBY
	}
}
