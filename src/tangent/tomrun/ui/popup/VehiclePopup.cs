/*
 * A purchasable popup for the T_USE_RIDE item. It builds on ProductItem and shows how many of that
 * item the inventory holds. Awake subscribes to inventory ADD events for T_USE_RIDE, so the count
 * label refreshes whenever one is added, even while the popup is hidden. Open registers with
 * BackButtonHandler and redraws the count and price; Close unregisters and then hides.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib;
using tangent.tomrun.item;
using tangent.tomrun.ui.lobby.store;
using tangent.tomrun.data;
namespace tangent.tomrun.ui.popup
{
  public class VehiclePopup : ProductItem, BackButtonHandler.IBackButtonReceiver
  {
    /// <summary>
    /// 가진 수 텍스트
    /// </summary>
    public Text i_txtCount;

    /// <summary>
    /// 오픈 여부
    /// </summary>
    private bool m_bOpened;

    /// <summary>
    /// 생성자
    /// </summary>
    public VehiclePopup()
    {
    }

    //=========================================================================
    // Unity Events...
    //=========================================================================

    /// <summary>
    /// 초기화
    /// </summary>
    private void Awake()
    {
      Inventory.Instance.EventManager.AddListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.T_USE_RIDE, OnAddRide);
      // Caches the product data for T_USE_RIDE once, in the inherited m_objProductData field.
      m_objProductData = ProductDataManager.Instance.GetByItemID(ITEM_PREDEFINED_ID.T_USE_RIDE);

      // The popup hides itself on its first Awake unless Open has already marked it opened.
      if (!m_bOpened)
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 소멸자
    /// </summary>
    private void OnDestroy()
    {
      Inventory.Instance.EventManager.RemoveListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.T_USE_RIDE, OnAddRide);
    }


    //=========================================================================
    // Public...
    //=========================================================================
    #region ---------------------- Event Handler ----------------------

    /// <summary>
    /// 탈것 아이템 추가 이벤트
    /// </summary>
    /// <param name="objItem">아이템</param>
    /// <param name="lUseCount">사용 개수</param>
    public void OnAddRide(Item objItem, long lUseCount)
    {
      // Only the count label changes when an item is added; the price is left as it is.
      UpdateUI_Count();
    }

    public void Open()
    {
      Debug.Log("VehiclePopup_Open===============");
      BackButtonHandler.Instance.Push(this, false);
      // The flag is set before SetActive(true) because that activation may fire the first Awake,
      // whose check would otherwise hide the popup again.
      m_bOpened = true;
      gameObject.SetActive(true);

      UpdateUI();

    }

    public void Close()
    {
      BackButtonHandler.Instance.Pop(this);

      // Close pairs the Pop with Open's Push; CloseForce alone hides the popup without touching
      // the back-button stack.
      CloseForce();
    }

    public void CloseForce()
    {
      m_bOpened = false;
      gameObject.SetActive(false);
    }

    /// <summary>
    /// 닫기 버튼 클릭
    /// </summary>
    public void OnClick_BackButton()
    {
      Close();
    }

    public void OnClick_Close()
    {
      Close();
    }
    #endregion -------------------- Event Handler ----------------------
    #region ---------------------- UI ----------------------

    /// <summary>
    /// UI 갱신하기
    /// </summary>
    private void UpdateUI()
    {
      UpdateUI_Count();
      SetPrice();
    }

    private void UpdateUI_Count()
    {
      // The count is read from Inventory each time, not taken from the event's lUseCount.
      i_txtCount.text = Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.T_USE_RIDE).ToString();
    }
    #endregion -------------------- UI ----------------------

  } // end of class VehiclePopup
} // end of namespace tangent.tomrun.ui.popup
