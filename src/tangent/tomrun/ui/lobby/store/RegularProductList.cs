/*
 * Fills a holder with one entry per product of a category. SetData stores the holder and category.
 * Then, for each ProductData that ProductDataManager returns, it instantiates the source prefab
 * under the holder and passes the data through IRegularProductItem, so the prefab must carry a
 * component that implements it. Several lists can append to the same holder.
 */
using tangent.gamelib;
using tangent.tomrun.item;
using tangent.tomrun.data;
using UnityEngine;
using tangent.gamelib.localization;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    public class RegularProductList : MonoBehaviour
    {
        public GameObject i_objSource_ProductItem;                  //RegularProductProducrItem의 원형

        protected Transform m_tfmHolder;                                     //아이템들이 들어가는 곳
        protected ITEM_CATEGORY_TYPE m_eType;                                 //상품 종류

        public void SetData(Transform tfmHolder, ITEM_CATEGORY_TYPE eType, string strTitle)
        {
            m_tfmHolder = tfmHolder;
            m_eType = eType;
            SetItemList();
        }

        //윈형를 찍은 뒤 데이터값 넣어줌
        private void SetItemList()
        {
            ProductData[] tItemSet = ProductDataManager.Instance.GetList(m_eType);

            foreach (ProductData tData in tItemSet)
            {
                GameObject tObj = AddItem();
                tObj.GetComponent<IRegularProductItem>().SetData(tData);
            }
        }

        //원형 만들기!
        public GameObject AddItem()
        {
            return GameObjectTool.CreateAndAttach(i_objSource_ProductItem, m_tfmHolder, true);
        }

    }
}
