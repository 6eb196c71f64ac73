/*
 * Store entry for a currency pack that shows a product icon, a name, the amount granted and the
 * price.
 */
using tangent.gamelib.localization;
using tangent.tomrun.resource;
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.item;


namespace tangent.tomrun.ui.lobby.store
{
    public class StoreProductItem : ProductItem,IRegularProductItem
    {
        public Image i_imgIcon;        //아이콘
        public Text i_txtName;         //이름
        public Text i_txtValue;        //지급되는 물건에 대한 가치
        
        public void SetData(ProductData objData)
        {
            m_objProductData = objData;
            string strValue; 
            // The amount is base plus bonus with group separators, so Count 1000 and BonusCount
            // 200 give "1,200" followed by the item's display name.
            strValue = string.Format("{0:N0} {1}", objData.Count + objData.BonusCount, objData.ItemData.DisplayString);    //string formating
            SetData(objData.ID, objData.DisplayString, strValue);
        }

        private void SetData(int nProductID, string strName, string strValue)
        {
            // The sprite is looked up by product id, not item id, under a Resources folder.
            i_imgIcon.sprite = Resources.Load<Sprite>("Sprite/StoreProductIcon/" + nProductID);
            i_txtName.text = strName;
            i_txtValue.text = strValue;
            SetPrice();
        }

       
    }
}
