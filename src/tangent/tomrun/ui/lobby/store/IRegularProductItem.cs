/*
 * Contract for store entries that take a ProductData object through SetData.
 */
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.store
{
    public interface IRegularProductItem
    {
        void SetData(ProductData objData);
    }
}
