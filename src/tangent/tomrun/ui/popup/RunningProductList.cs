/*
 * Fills a holder transform with one product item per running product. SetData must run first,
 * because AddItem parents each new instance under the stored holder.
 */
using UnityEngine;
using tangent.tomrun.data;
using tangent.tomrun.ui.lobby.store;

namespace tangent.tomrun.ui.popup
{
	public class RunningProductList : MonoBehaviour
	{
		public GameObject		i_objSource_ProductItem;

		protected Transform		m_tfmHolder			= null;
		
		public void				SetData(Transform tfmHolder)
		{
			m_tfmHolder			= tfmHolder;
			
			SetItemList();
		}

		private void			SetItemList()
		{
			ProductData[]	productDatas	= ProductDataManager.Instance.GetRunningProductList();
			foreach (ProductData productData in productDatas)
			{
				// Each item is created from i_objSource_ProductItem and must carry an
				// IRegularProductItem component to receive its product data.
				GameObject	objItem			= AddItem();
				objItem.GetComponent<IRegularProductItem>().SetData(productData);
			}
		}
		
		public GameObject		AddItem()
		{
			return gamelib.GameObjectTool.CreateAndAttach(i_objSource_ProductItem, m_tfmHolder, true);
		}
	}
}
