using System;
using tangent.tomrun.data;
using tangent.tomrun.item;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
    /// <summary>
    /// Told when a price cannot be paid: the missing currency's icon and name and the price. Cancel
    /// (or back) closes it; Buy closes it and opens the store's in-app tab. PopupManager relabels
    /// and hides its buttons at start, and callers may overwrite Text_Description after Open.
    /// </summary>
    public class NotEnoughAsset : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
    {
        public enum RESULT
        {
            CANCEL,
            BUY,
        }

        // Store tab of the coin and peanut packs (TabSelectWing.OnClick_InApp opens the same).
        private const int STORE_TAB_INAPP = 1;

        public Image i_imgIcon;
        public Text i_txtDescription;
        public Text i_txtPrice;

        private Action<RESULT> m_fnOnResult;
        private bool m_bOpened;

        void Awake()
        {
            if (!m_bOpened) gameObject.SetActive(false);
        }

        public void Open(ProductData product)
        {
            Open(product.PaymentType, product.Price, null);
        }

        public void Open(ITEM_PREDEFINED_ID itemID, long price)
        {
            Open(itemID, price, null);
        }

        public void Open(ITEM_PREDEFINED_ID itemID, long price, Action<RESULT> onResult)
        {
            m_fnOnResult = onResult;
            m_bOpened = true;
            gameObject.SetActive(true);
            BackButtonHandler.Instance.Push(this, false);

            ItemData item = ItemDataManager.Instance.GetById(itemID);
            i_imgIcon.sprite = item.IconSprite;
            i_txtDescription.text = item.DisplayString;
            i_txtPrice.text = price.ToString();
        }

        private void Close(RESULT eResult)
        {
            m_bOpened = false;
            BackButtonHandler.Instance.Pop(this);
            gameObject.SetActive(false);

            Action<RESULT> fnOnResult = m_fnOnResult;
            m_fnOnResult = null;
            if (fnOnResult != null)
                fnOnResult(eResult);
        }

        public void OnClick_Cancel()
        {
            Close(RESULT.CANCEL);
        }

        public void OnClick_Buy()
        {
            Close(RESULT.BUY);
            PopupManager.Instance.i_objStore.Open(STORE_TAB_INAPP, true);
        }

        public void OnClick_BackButton()
        {
            OnClick_Cancel();
        }
    }
}
