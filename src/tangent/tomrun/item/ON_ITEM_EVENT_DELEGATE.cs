/*
 * Callback signature for item events, passing the item and a long count delta.
 */
namespace tangent.tomrun.item
{
	public delegate void ON_ITEM_EVENT_DELEGATE(Item item, long deltaCount);
}
