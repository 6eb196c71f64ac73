/*
 * Loads the shop catalogue from CSV text and runs purchases against it through one lazily created
 * shared instance. SetData splits rows into plain products and set products, each keyed by ID, and
 * also collects cash-paid rows for store pricing. Localized display strings are applied at once
 * when plain products are loaded, or held until the next SetData. Buy settles coin and peanut
 * prices at once, but cash purchases go to BillingManager and finish later in OnResult_Billing
 * through the stored callback. Every grant flows through AddProductToInventory, and costume and
 * vehicle purchases raise static events after granting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using tangent.gamelib.localization;
using tangent.tomrun.billing;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using Object=System.Object;

namespace tangent.tomrun.data
{
	public class ProductDataManager : DataLoader
	{
        private static ProductDataManager s_objSingleton = null;

		public static ProductDataManager Instance
		{
			get
			{
                if (s_objSingleton == null)
                {
                    s_objSingleton = new ProductDataManager();
                }
				return s_objSingleton;
			}
		}

        public delegate void ON_BUY_COSTUME(int nCharacterID, int nCostumeID);
        /// <summary>
        /// Raised by BuyCostume after the currency is spent and the costume is added, with the
        /// character and costume IDs.
        /// </summary>
        public static event ON_BUY_COSTUME Event_OnBuyCostume;

        public delegate void ON_BUY_VEHICLE(int nVehicleID, int nOptionIndex);
        /// <summary>
        /// Raised by BuyVehicle after payment and grant; an option index of 0 means the vehicle
        /// itself was bought.
        /// </summary>
        public static event ON_BUY_VEHICLE Event_OnBuyVehicle;
        
		/// <summary>
		/// Holds plain products only; set products live in m_setProductById, so lists and lookups
		/// over this map never return set products.
		/// </summary>
		private Dictionary< int, ProductData > m_productById;
        private Dictionary<int, SetProductData> m_setProductById;

        /// <summary>
        /// Display strings that arrived before any plain product was loaded; kept until SetData
        /// applies them, then set to null.
        /// </summary>
        private List<DisplayStringCSV> m_displayStringCSVList;

        /// <summary>
        /// Cash-paid products gathered by SetData, set products included; SetData appends without
        /// clearing, so DataClear has to run before a reload or the previous load's entries stay in
        /// the list.
        /// </summary>
        private List<ProductData> m_InAppProductList = new List<ProductData>();

        /// <summary>
        /// Callback from the most recent Buy call; a later Buy overwrites it, so a cash purchase
        /// still waiting on billing reports through whichever callback was stored last.
        /// </summary>
        private Action<BUY_RESULT_TYPE> m_BuyResultCallBack;

        /// <summary>
        /// Returns plain products of the given category, or of every category for NULL, that pass
        /// the prerequisite test; the order follows dictionary enumeration.
        /// </summary>
        public ProductData[] GetList(ITEM_CATEGORY_TYPE _itemCategoryType)
		{
			List< ProductData > returnList = new List<ProductData>();
			foreach(var product in m_productById.Values)
			{
                if (_itemCategoryType == ITEM_CATEGORY_TYPE.NULL || product.ItemData.CategoryType == _itemCategoryType)
                {
                    // 선행 아이템의 조건을 충족시키는지 체크
                    if (product.PrerequisiteItemID > 0)
                    {
                        Item item = Inventory.Instance.GetItem(product.PrerequisiteItemID);
                        if ((item != null && item.Count == product.PrerequisiteItemCount) || (item == null && product.PrerequisiteItemCount == 0))
                        {
                            returnList.Add(product);
                        }
                    }
                    else
                    {
                        returnList.Add(product);
                    }
                }
            }
            return returnList.ToArray();
		}

        public ProductData[] GetList()
        {
            return GetList(ITEM_CATEGORY_TYPE.NULL);
        }

        /// <summary>
        /// Returns a fresh array of the set products; the product objects themselves are shared
        /// with the map.
        /// </summary>
        public SetProductData[] GetEventProductList()
        {
            var eventProductList = new List<SetProductData>(m_setProductById.Values);
            return eventProductList.ToArray();
        }

        /// <summary>
        /// Scans every plain product and keeps those whose item is one of the five in-run boosters
        /// below; several products for the same item are all returned.
        /// </summary>
        public ProductData[] GetRunningProductList()
        {
            ITEM_PREDEFINED_ID[] arrPredefinedID = {
                ITEM_PREDEFINED_ID.T_USE_RIDE,
                ITEM_PREDEFINED_ID.T_2X_OBTAIN_START,
                ITEM_PREDEFINED_ID.T_MEGA_HEAD_START,
                ITEM_PREDEFINED_ID.T_RIDE_COOLTIME_REDUCER,
                ITEM_PREDEFINED_ID.T_RIDE_TIME_BOOSTER
            };

            List<ProductData> receiveList = new List<ProductData>();
            foreach(ProductData objEach in m_productById.Values)
            {
                if (Array.Exists(arrPredefinedID, eID => (int)eID == objEach.ItemData.ID))
                {
                    receiveList.Add(objEach);
                }
            }

            return receiveList.ToArray();
        }

		/// <summary>
		/// Returns null for an unknown ID.
		/// </summary>
		public ProductData GetById( int _idProduct )
		{
			ProductData foundProduct = null;
			m_productById.TryGetValue( _idProduct, out foundProduct );

			return foundProduct;
		}

        /// <summary>
        /// Returns the first plain product for the item whose ItemCount is 1; with several matches
        /// the winner depends on dictionary enumeration, and null means none matched.
        /// </summary>
        public ProductData GetByItemID(ITEM_PREDEFINED_ID eItemID)
        {
            foreach (var data in m_productById.Values)
            {
                if (data.ItemData.ID == (int)eItemID && data.ItemCount == 1)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike GetById, the indexer throws KeyNotFoundException for an unknown ID.
        /// </summary>
        public SetProductData GetSetProductDataByID(int nID)
        {
            return m_setProductById[nID];
        }

        /// <summary>
        /// Finds the next upgrade by consecutive ID: for UPGRADE product 301 it returns product 302
        /// only if that exists and is also UPGRADE; products of any other category yield null.
        /// </summary>
        public ProductData GetSuccessional(ProductData _productData)
        {
            ProductData foundProduct = null;
            if (_productData.ItemData.CategoryType == ITEM_CATEGORY_TYPE.UPGRADE)
            {
                foundProduct = GetById(_productData.ID + 1);

                if (foundProduct != null && foundProduct.ItemData.CategoryType != _productData.ItemData.CategoryType)
                {
                    foundProduct = null;
                }
            }

            return foundProduct;
        }

        /// <summary>
        /// Empties the collections but keeps the objects, so a following SetData starts from an
        /// empty in-app list.
        /// </summary>
        public void DataClear()
        {
            if (m_productById != null)
            {
                m_productById.Clear();
            }

            if (m_setProductById != null)
            {
                m_setProductById.Clear();
            }

            if (m_displayStringCSVList != null)
            {
                m_displayStringCSVList.Clear();
            }

            if (m_InAppProductList != null)
            {
                m_InAppProductList.Clear();
            }
        }

		/// <summary>
		/// Rebuilds both product maps from scratch; a repeated ID overwrites the earlier row in its
		/// map.
		/// </summary>
		public void SetData( string strCSV)
		{
			m_productById = new Dictionary< int, ProductData>();
            m_setProductById = new Dictionary<int, SetProductData>();

			UnityEngine.Debug.Log( "Product Data Loaded : " + strCSV );

			// ProductData.Create picks the concrete type per row, and that type decides which map
			// the row goes into.
			var loader = new CSV2Class< ProductDataCSVRow >();
			loader.Load(strCSV);

			foreach( var rowData in loader.All )
			{
                ProductData productData = ProductData.Create(rowData);

                if (productData is SetProductData)
                {
                    m_setProductById[productData.ID] = productData as SetProductData;
                }
                else
                {
                    m_productById[productData.ID] = productData;
                }

                // Cash products are listed here whichever map they went into.
                if (productData.PaymentType == ITEM_PREDEFINED_ID.CASH)
                {
                    m_InAppProductList.Add(productData);
                }
            }

            // Applies strings that arrived before this load; ApplyDisplayString then drops the
            // cached list.
            if (m_displayStringCSVList != null)
            {
                ApplyDisplayString(m_displayStringCSVList);
            }
        }

        /// <summary>
        /// Replaces the store price of each cash product with the label BUY and an empty currency
        /// code; SetInAppPrice then writes the same object back under its ID.
        /// </summary>
        public void OfflineInAppProduct()
        {
            for(int i = 0; i < m_InAppProductList.Count; ++i)
            {
                m_InAppProductList[i].CashPrice = "BUY";
                m_InAppProductList[i].CurrencyCode = string.Empty;

                SetInAppPrice(m_InAppProductList[i].ID, m_InAppProductList[i]);
            }
        }

        /// <summary>
        /// Replaces only entries that already exist, so unknown IDs are ignored; set products are
        /// matched by their own ID and plain products by the id argument.
        /// </summary>
        public void SetInAppPrice(int id, ProductData productData)
        {
            if (productData is SetProductData)
            {
                if (m_setProductById.ContainsKey(productData.ID))
                {
                    m_setProductById[productData.ID] = productData as SetProductData;
                }
            }
            else if(m_productById.ContainsKey(id))
            {
                m_productById[id] = productData;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<ProductData> GetInAppProductList()
        {
            return m_InAppProductList;
        }

        /// <summary>
        /// Reports through fnOnBuyResult at once for coin, peanut and unknown payment types, and
        /// later through OnResult_Billing or the offline popup for cash.
        /// </summary>
        public void Buy(ProductData _productToBuy, Action<BUY_RESULT_TYPE> fnOnBuyResult)
        {
            m_BuyResultCallBack = fnOnBuyResult;
            BUY_RESULT_TYPE eResult = BUY_RESULT_TYPE.WAIT_CALLBACK;
            switch (_productToBuy.PaymentType)
            {
                case ITEM_PREDEFINED_ID.CASH:
                    // Offline, the failure is reported only if the player presses OK; any other
                    // popup result leaves the callback uncalled.
                    if (!SharedData.Instance.isOnline)
                    {
                        ConfirmPopup.Instance.Open(string.Empty, LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_NETWORK_CONNECT").Text, (result) =>
                        {
                            if (result == ConfirmPopup.RESULT.OK)
                            {
                                m_BuyResultCallBack(BUY_RESULT_TYPE.FAIL_BILLING_PROCESS_FAIL);
                            }
                        });
                    }
                    else
                    {
                        // Billing replies to OnResult_Billing, which reads the m_BuyResultCallBack
                        // stored above.
                        BillingManager.Instance.PurchaseProduct(_productToBuy.ID, OnResult_Billing);
                    }
                    break;

                case ITEM_PREDEFINED_ID.COIN:
                    // ConsumeItem gates the grant: goods are added only after the price is taken.
                    if (Inventory.Instance.ConsumeItem(ITEM_PREDEFINED_ID.COIN, _productToBuy.Price))
                    {
                        AddProductToInventory(_productToBuy);
                        eResult = BUY_RESULT_TYPE.SUCCESS;
                    }
                    else
                    {
                        eResult = BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN;
                    }
                    break;

                case ITEM_PREDEFINED_ID.PEANUT:
                    if (Inventory.Instance.ConsumeItem(ITEM_PREDEFINED_ID.PEANUT, _productToBuy.Price))
                    {
                        AddProductToInventory(_productToBuy);
                        eResult = BUY_RESULT_TYPE.SUCCESS;
                    }
                    else
                    {
                        // A peanut shortage is reported as FAIL_NOT_ENOUGH_KEY.
                        eResult = BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY;
                    }
                    break;

                default:
                    eResult = BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
                    break;
            }

            // Only the cash branch leaves WAIT_CALLBACK, because its result arrives later.
            if (eResult != BUY_RESULT_TYPE.WAIT_CALLBACK)
            {
                fnOnBuyResult(eResult);
            }
        }

        /// <summary>
        /// Maps the billing result to a purchase result; anything other than Success, Fail or
        /// Cancel is reported as FAIL_INVALID_ARGUMENT.
        /// </summary>
        public void OnResult_Billing(ProductData objProductData, BillingManager.BILLING_RESULT eResult)
        {
            TLog.LogError("OnResult_Billing : " + eResult.ToString());

            BUY_RESULT_TYPE receiveResult = BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
            switch (eResult)
            {                    
                case BillingManager.BILLING_RESULT.Success:
                    // Records the purchase as product ID and 1, e.g. "1005;1" for product 1005,
                    // before granting.
                    SharedData.Instance.inAppPurchaseState = string.Format("{0};{1}", objProductData.ID, 1);                    
                    AddProductToInventory(objProductData);
                    receiveResult = BUY_RESULT_TYPE.SUCCESS;
                    break;

                case BillingManager.BILLING_RESULT.Fail:
                    {
                        receiveResult = BUY_RESULT_TYPE.FAIL_BILLING_PROCESS_FAIL;
                    }
                    break;
                case BillingManager.BILLING_RESULT.Cancel:
                    {
                        receiveResult = BUY_RESULT_TYPE.FAIL_BILLING_CANCELED;
                    }
                    break;
            }

            m_BuyResultCallBack(receiveResult);
        }

        /// <summary>
        /// A set product is registered as an event purchase and then each of its items is granted;
        /// a plain product grants its single item.
        /// </summary>
        public void AddProductToInventory(ProductData _productToBuy)
        {
            if (_productToBuy is SetProductData)
            {
                var setProduct = _productToBuy as SetProductData;
                Inventory.Instance.AddEventProduct(setProduct.ID);

                for (int i = 0; i < setProduct.ItemCount; ++i)
                {
                    var itemData = setProduct.ItemDataList[i];
                    // Bonus counts add on top: a count of 3 with a bonus of 1 grants 4.
                    int count = setProduct.CountList[i] + setProduct.BonusCountList[i];

                    AddProductToInventory(itemData.ID, count); 
                }

            }
            else
            {
                int count = _productToBuy.Count + _productToBuy.BonusCount;
                AddProductToInventory(_productToBuy.ItemData.ID, count);
            }
        }

        /// <summary>
        /// Single path for granting an item: inventory first, then the mystery box queue, then user
        /// task progress.
        /// </summary>
        private void AddProductToInventory(int nItemID, int nCount)
        {
            Inventory.Instance.AddItem(nItemID, nCount);

            //common종 뽑기는 개별 구매로도 충전되어야 함.
            if (nItemID == (int)ITEM_PREDEFINED_ID.T_RANDOM_BOX)
            { 
                // Pushes one COMMON box per call, whatever nCount is.
                MysteryBoxManager.Instance.PushMysteryBox(MysteryBoxManager.MysteryBoxType.COMMON);
            }

            UserTaskManager.Instance.OnBuyItem(nItemID, nCount);
        }

        /// <summary>
        /// Checks run in the order costume exists, base costume owned, currency taken; any failure
        /// returns before the costume is granted.
        /// </summary>
        public BUY_RESULT_TYPE BuyCostume(int _idCharacter, int _idCostume)
        {
            CostumeData costumeData = CostumeDataManager.Instance.GetCostumeData(_idCharacter, _idCostume);
            if (costumeData == null)
            {
                return BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
            }

            // 선수의상을 가지고 있는지 검사
            if (costumeData.NeedBaseCostume)
            {
                // Costume ID 0 is the one tested as the base costume.
                if (!CharacterInventory.Instance.HasCostume(_idCharacter, 0))
                {
                    return BUY_RESULT_TYPE.FAIL_NEED_BASE_COSTUME;
                }
            }

            // PaymentType is an int here, so the enum values are cast for the cases.
            switch (costumeData.PaymentType)
            {
                case (int)ITEM_PREDEFINED_ID.PEANUT:
                    if (!Inventory.Instance.ConsumeItem(costumeData.PaymentType, costumeData.Price))
                    {
                        return BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY;
                    }
                    break;

                case (int)ITEM_PREDEFINED_ID.COIN:
                    if (!Inventory.Instance.ConsumeItem(costumeData.PaymentType, costumeData.Price))
                    {
                        return BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN;
                    }
                    break;

                default:
                    return BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
            }


            // Granted only after payment succeeded; the event follows the grant.
            CharacterInventory.Instance.AddCostume(_idCharacter, _idCostume, true);

            if (Event_OnBuyCostume != null)
            {
                Event_OnBuyCostume(_idCharacter, _idCostume);
            }


            return BUY_RESULT_TYPE.SUCCESS;
        }

        /// <summary>
        /// Option index 0 buys the vehicle itself and is refused if it is already owned; a positive
        /// index buys an option and requires owning the vehicle.
        /// </summary>
        public BUY_RESULT_TYPE BuyVehicle(int _vehicleID, int _optionIndex)
        {
            VehicleData vehicleData = VehicleDataManager.Instance.GetVehicleData(_vehicleID);
            if(vehicleData == null || (_optionIndex == 0 && VehicleInventory.Instance.HasVehicle(_vehicleID)) || (_optionIndex > 0 && !VehicleInventory.Instance.HasVehicle(_vehicleID)))
            {
                return BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
            }

            // The price comes from GetOption(), which takes no option index.
            VehicleOptionData optionData = vehicleData.GetOption();
            if(optionData == null)
            {
                return BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
            }

            // 페이먼트
            switch (optionData.PaymentType)
            {
                case ITEM_PREDEFINED_ID.PEANUT:
                    if (!Inventory.Instance.ConsumeItem(optionData.PaymentType, optionData.Price))
                    {
                        return BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY;
                    }
                    break;

                case ITEM_PREDEFINED_ID.COIN:
                    if (!Inventory.Instance.ConsumeItem(optionData.PaymentType, optionData.Price))
                    {
                        return BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN;
                    }
                    break;

                default:
                    return BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
            }


            // 셋팅 + 인벤토리
            if (_optionIndex == 0)
            {
                VehicleInventory.Instance.AddVehicle(_vehicleID, true);
            }
            else
            {
                VehicleInventory.Instance.AddVehicleOption(_vehicleID, _optionIndex);
            }

            
            // 이벤트
            if (Event_OnBuyVehicle!= null)
            {
                Event_OnBuyVehicle(_vehicleID, _optionIndex);
            }

            return BUY_RESULT_TYPE.SUCCESS;
        }

        /// <summary>
        /// Applies the strings now when plain products are loaded, otherwise caches the list for
        /// SetData; an empty plain-product map also defers.
        /// </summary>
        public void ApplyDisplayString(List<DisplayStringCSV> _displayStringCSVList)
        {
            if (_displayStringCSVList == null)
            {
                return;
            }

            if (m_productById != null && m_productById.Count > 0)
            {
                // Enum.Parse with case matching throws when the current language name has no
                // matching member, and this call sits outside the try.
                SUPPORTED_LANGUAGE_TYPE language = (SUPPORTED_LANGUAGE_TYPE)Enum.Parse(typeof(SUPPORTED_LANGUAGE_TYPE), LocalizationManager.Instance.Language, false);
                foreach (var display in _displayStringCSVList)
                {
                    try
                    {
                        // Entries whose ID doesn't parse, or whose string lookup throws, are
                        // skipped by the catch; IDs matching no product are ignored.
                        int id = Convert.ToInt32(display.ID);
                        ProductData productData = null;
                        SetProductData setProductData = null;
                        // The plain map is checked first, so an ID present in both maps labels
                        // only the plain product.
                        if (m_productById.TryGetValue(id, out productData))
                        {
                            productData.DisplayString = display.GetStringByLanguage(language);
                        }
                        else if (m_setProductById.TryGetValue(id, out setProductData))
                        {
                            setProductData.DisplayString = display.GetStringByLanguage(language);
                        }
                    }
                    catch
                    { 
                        // 파싱에 실패했다면... 무시 ^^
                    }
                }

                // Drops the cache so a later SetData won't apply these strings again.
                m_displayStringCSVList = null;
            }
            else
            {
                m_displayStringCSVList = _displayStringCSVList;
            }
        }
    }
}
