/*
 * One row of the saved item CSV: an item ID and its count.
 */
using tangent.tomrun.data;

namespace tangent.tomrun.item
{
    public class InventoryItemCSVData : CSV2ClassBase
    {
        public int id { get; private set; }
        public int cnt { get; private set; }
    }
}
