/*
 * Inventory event kinds starting at 1, so zero matches neither member.
 */
namespace tangent.tomrun.item
{
	public enum InventoryEventType
	{
		ADD = 1,
		CONSUME
	}
}
