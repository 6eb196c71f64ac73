/*
 * Wraps Unity IAP for consumable products on Google Play and the Apple App Store. InitBilling
 * registers every product from ProductDataManager under its numeric ID, with the same SKU for both
 * stores, and starts Unity IAP with this object as listener. OnInitialized copies local prices
 * into the product data, or OnInitializeFailed switches products to offline; either answers
 * through the stored init callback. PurchaseProduct stores a result callback, initializing first
 * when needed, and ProcessPurchase or OnPurchaseFailed answer through it. The store controller,
 * the Apple extension and the result callback are static, so every instance shares them.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using tangent.tomrun.data;
using tangent.tomrun.ui.lobby.store;
using tangent.tomrun.ui.popup;
using UnityEngine.Purchasing.Security;
using System.Collections.Generic;

namespace tangent.tomrun.billing
{
	/// <summary>
	/// 인터넷 인앱 - IOS, Android
	/// </summary>
	public class BillingManager : MonoBehaviour, IStoreListener
    {
        #region sigleton
        private static BillingManager s_objSingleton;
        /// <summary>
        /// Returns the cached object and creates one with new on first access; only this getter
        /// assigns s_objSingleton.
        /// </summary>
        public static BillingManager Instance
        {
            get
            {
                if (s_objSingleton == null) { s_objSingleton = new BillingManager(); }
                return s_objSingleton;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set only in OnInitialized; IsInitialized is just a null check on this field.
        /// </summary>
        private static IStoreController m_controller;
        private static IAppleExtensions m_appleExtensins;
		/// <summary>
		/// Built in InitBilling only on the online path, from both stores' tangle data and
		/// Application.identifier, and used by ProcessPurchase to validate receipts.
		/// </summary>
		private CrossPlatformValidator validator;
		/// <summary>
		/// Replaced on every PurchaseProduct call, so only the most recent caller's callback
		/// receives purchase results.
		/// </summary>
		private static Result_Buy m_fnOnResultBuy;
		#endregion


		/// <summary>
		/// 스토어 초기화.
		/// </summary>
		public void InitBilling(Action<bool> callBack)
        {
            TLog.Log("Start BilingManager");

            List<ProductData> setAllProduct = ProductDataManager.Instance.GetInAppProductList();

            #region no network // inapp...
            // When offline, products are switched to their offline state and the callback gets
            // false at once. m_InitCallBack is not stored and Unity IAP is never started.
            if (SharedData.Instance.isOnline == false)
            {
                ProductDataManager.Instance.OfflineInAppProduct();
                if (callBack != null)
                {
                    callBack(false);
                }
                return;
            }
            #endregion

            // Stored so the asynchronous OnInitialized or OnInitializeFailed can answer later; a
            // later InitBilling call overwrites it.
            m_InitCallBack = callBack;
            var module = StandardPurchasingModule.Instance();
            // This setting only takes effect when Unity IAP falls back to its fake store.
            module.useFakeStoreUIMode = FakeStoreUIMode.DeveloperUser;
            var builder = ConfigurationBuilder.Instance(module);


            foreach (var item in setAllProduct)
            {
                TLog.Log("Add ProductItem Id : " + item.ID);
                // Each product is registered under its numeric ID as a string, so ID 3 becomes
                // product "3" with the same SKU on both stores. OnInitialized matches on
                // ID.ToString() and ProcessPurchase uses int.Parse, so product IDs must stay
                // numeric.
                builder.AddProduct(item.ID.ToString(), ProductType.Consumable, new IDs { { item.SKU, GooglePlay.Name }, { item.SKU, AppleAppStore.Name } });
            }

            // The validator compares receipts with Application.identifier, so receipts issued for
            // another bundle identifier fail validation.
            validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            // Initialization is asynchronous; the result arrives later through OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        public void DataClear()
        {


        }


		/// <summary>
		/// 초기화 완료.
		/// </summary>
		/// <param name="controller">Controller.</param>
		/// <param name="extensions">Extensions.</param>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // isInApp is set true here and false in OnInitializeFailed, so it reflects the latest
            // initialization outcome.
            SharedData.Instance.isInApp = true;
            m_controller = controller;
            m_appleExtensins = extensions.GetExtension<IAppleExtensions>();
            // Deferred Apple purchases are only logged, through OnDeferred.
            m_appleExtensins.RegisterPurchaseDeferredListener(OnDeferred);

            // Product Data 입력
            List<ProductData> setAllProduct = ProductDataManager.Instance.GetInAppProductList();

            foreach (var item in m_controller.products.all)
            {
                // Unavailable products are skipped and keep whatever price data they already had.
                if (item.availableToPurchase == false) { continue; }

                // Matches on the same string form used in InitBilling, so product "3" finds the
                // ProductData whose ID is 3.
                ProductData setProduct = setAllProduct.Find(x => x.ID.ToString().Equals(item.definition.id));
                // The store's formatted local price text and ISO currency code replace the stored
                // price before it is written back under the product's ID.
                setProduct.CashPrice = item.metadata.localizedPriceString;
                setProduct.CurrencyCode = item.metadata.isoCurrencyCode;
                TLog.Log("metadata.localizedPrice: " + item.metadata.localizedPrice);
                TLog.Log("metadata.localizedPriceString: " + item.metadata.localizedPriceString);

                ProductDataManager.Instance.SetInAppPrice(setProduct.ID, setProduct);
            }


            TLog.Log("success init");

            if (m_InitCallBack != null)
            {
                // Only a null product collection reports failure; an empty collection still
                // reports true.
                if (m_controller.products.all == null)
                {
                    ProductDataManager.Instance.OfflineInAppProduct();
                    m_InitCallBack(false);
                }
                else
                    m_InitCallBack(true);
            }
        }


		/// <summary>
		/// 초기화 실패.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			SharedData.Instance.isInApp = false;

			TLog.Log("Billing failed to initialize!");

			// The failure reason is only logged; every reason leads to the same offline handling
			// below.
			switch (error)
			{
			case InitializationFailureReason.AppNotKnown:
                TLog.LogError("Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
                TLog.Log("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
                TLog.Log("No products available for purchase!");
				break;
			}

            // The callback fires only if the online path of InitBilling stored one. Products are
            // then switched offline, as in the no-network path.
            if(m_InitCallBack != null)
            {
                ProductDataManager.Instance.OfflineInAppProduct();
                m_InitCallBack(false);
            }
        }

        /// <summary>
        /// Mirrors the unified receipt JSON from Unity IAP, whose Payload string is parsed again in
        /// ProcessPurchase.
        /// </summary>
        public class IAPReceipt
        {
            public string Store;
            public string TransactionID;
            public string Payload;
            public string json;
        }

        /// <summary>
        /// Shape of the Google Play payload: json holds the purchase record as a JSON string, and
        /// signature holds its signature.
        /// </summary>
        public class IAPReceiptJsonData
        {
            public string json;
            public string signature;
        }

        /// <summary>
        /// Fields of the Google Play purchase record, filled from IAPReceiptJsonData.json.
        /// </summary>
        public class IAPPayLoad
        {
            public string orderId;
            public string packageName;
            public string productId;
            public string purchaseTime;
            public string purchaseState;
            public string developerPayload;
            public string purchaseToken;
        }

        /// <summary>
        /// 구매시 처리.
        /// </summary>
        /// <returns>The purchase.</returns>
        /// <param name="e">The void to process.</param>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			TLog.Log("Purchase OK: " + e.purchasedProduct.definition.id);
			TLog.Log("Receipt: " + e.purchasedProduct.receipt);
			TLog.Log("localizedPrice: " + e.purchasedProduct.metadata.localizedPrice);
			TLog.Log("transactionID: " + e.purchasedProduct.transactionID);

            // validate

            #region receipt
            if (e.purchasedProduct.receipt != null)
            {
                #region set inappstate
                // Records "<productId>;0" in shared state, so a purchase of product "3" stores
                // "3;0".
                SharedData.Instance.inAppPurchaseState = string.Format("{0};{1}", e.purchasedProduct.definition.id, 0);
                #endregion

                #region // Android는 receipt에 데이타가 변환이 필요해서 // IOS는 없음
                // Three parses run in sequence: the receipt to IAPReceipt, its Payload to
                // IAPReceiptJsonData, then that object's json field to IAPPayLoad. This follows
                // the Google Play layout described in the region's own comment.
                IAPReceipt receiptdata = JsonUtility.FromJson<IAPReceipt>(e.purchasedProduct.receipt);
                IAPReceiptJsonData receiptJsonData = new IAPReceiptJsonData(); ;
                IAPPayLoad payLoadData = new IAPPayLoad();

                string transactionID = receiptdata.TransactionID;
                string newReceipt = string.Empty;
                string signature = string.Empty;

                receiptJsonData = JsonUtility.FromJson<IAPReceiptJsonData>(receiptdata.Payload);
                TLog.Log("IAP_Helper::ProcessPurchase() / json : " + receiptJsonData.json);
                payLoadData = JsonUtility.FromJson<IAPPayLoad>(receiptJsonData.json);


                signature = receiptJsonData.signature;
                newReceipt = receiptJsonData.json;

                TLog.LogError("receiptdata !!!!!!!!!!!!!!! : " + receiptJsonData.json + " / " + receiptdata.Payload);

                // The parsed purchase fields are only logged here; nothing below reads
                // payLoadData, newReceipt or signature.
                if (payLoadData != null)
                {
                    TLog.Log("payload : " + payLoadData.developerPayload);
                    TLog.Log("oderid : " + payLoadData.orderId);
                    TLog.Log("packagename : " + payLoadData.packageName);
                    TLog.Log("purchasestate : " + payLoadData.purchaseState);
                    TLog.Log("signature : " + receiptJsonData.signature);
                    TLog.Log("productid : " + payLoadData.productId);
                    TLog.Log("purchasetime : " + payLoadData.purchaseTime);
                    TLog.Log("token : " + payLoadData.purchaseToken);

                }
                #endregion


                // Validate throws IAPSecurityException on an invalid receipt. That skips the
                // success callback, but the method still returns Complete, so Unity IAP finishes
                // the transaction either way.
                try
                {
                    // On Google Play, result has a single product ID.
                    // On Apple stores, receipts contain multiple products.
                    var result = validator.Validate(e.purchasedProduct.receipt);
                    // For informational purposes, we list the receipt(s)
                    TLog.Log("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt productReceipt in result)
                    {
                        TLog.Log(productReceipt.productID);
                        TLog.Log(productReceipt.purchaseDate);
                        TLog.Log(productReceipt.transactionID);

                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        if (null != google)
                        {
                            TLog.Log(google.purchaseState);
                            TLog.Log(google.purchaseToken);
                        }

                        AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                        if (null != apple)
                        {
                            TLog.Log(apple.originalTransactionIdentifier);
                            TLog.Log(apple.cancellationDate);
                            TLog.Log(apple.quantity);
                        }
                    }
                    TLog.LogError("m_fnOnResultBuy : " + (m_fnOnResultBuy == null));

                    if (m_fnOnResultBuy != null)
                    {
                        // Turns the string product ID back into its ProductData through int.Parse,
                        // which relies on the numeric IDs registered in InitBilling.
                        ProductData pData = ProductDataManager.Instance.GetById(int.Parse(e.purchasedProduct.definition.id));
                        m_fnOnResultBuy(pData, BILLING_RESULT.Success);
                    }
                }
                catch (IAPSecurityException)
                {
                    TLog.Log("Invalid receipt, not unlocking content");
                }

                #region no reciept
                // Complete tells Unity IAP the consumable is fully processed, so this transaction
                // is not delivered to ProcessPurchase again.
                return PurchaseProcessingResult.Complete;

                #endregion
                #endregion
            }
            // A null receipt also returns Complete, without calling the result callback.
            return PurchaseProcessingResult.Complete;
        }


		/// <summary>
		/// 구매 실패시.
		/// </summary>
		/// <param name="i">The void to process.</param>
		/// <param name="p">P.</param>
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
		{
			TLog.Log("Purchase failed Reason : " + p);
			TLog.Log("Purchase failed:: " + i.definition.id);
			TLog.Log("Receipt failed:: " + i.receipt);
			TLog.Log("localizedPrice failed:: " + i.metadata.localizedPrice);
			TLog.Log("transactionID failed:: " + i.transactionID);

            // With no stored callback, a failure is only logged.
            if (m_fnOnResultBuy == null)
                return;

            // UserCancelled maps to Cancel and every other reason maps to Fail; both pass
            // m_buyProduct as the product.
            if(p == PurchaseFailureReason.UserCancelled)
            {
                m_fnOnResultBuy(m_buyProduct, BILLING_RESULT.Cancel);
            }
            else
            {
                m_fnOnResultBuy(m_buyProduct, BILLING_RESULT.Fail);
            }
		}


		/// <summary>
		/// Raises the deferred event.
		/// </summary>
		/// <param name="item">Item.</param>
		private void OnDeferred(Product item)
		{
			TLog.Log("Purchase deferred: " + item.definition.id);
		}



        #region Declarations
        /// <summary>
        /// The single callback shape for every purchase outcome: Success from ProcessPurchase, Fail
        /// or Cancel from OnPurchaseFailed.
        /// </summary>
        public delegate void Result_Buy(ProductData objProductData, BILLING_RESULT eResult);
        public enum BILLING_RESULT
        {
            Success,
            Fail,
            Cancel
        }

        #endregion

        #region Methods
        /// <summary>
        /// The callback is stored before the initialization check, so results still reach it when
        /// initialization has to run first.
        /// </summary>
        public void PurchaseProduct(int Id, Result_Buy resultBuyCallBack)
        {
            m_fnOnResultBuy = null;
			m_fnOnResultBuy = resultBuyCallBack;

            // When not initialized, it shows the loading indicator and runs InitBilling. Inside
            // that callback it resets the TabAsset and StorePopup data, closes the indicator and
            // then starts the purchase.
            if (!IsInitialized())
            {
                PopupManager.Instance.i_objLoadingIndicator.Open();
                InitBilling((isSuccess) => 
                    {
                        if(TabAsset.OnResetData != null)
                        {
                            TabAsset.OnResetData();
                        }

                        if(StorePopup.OnResetData != null)
                        {
                            StorePopup.OnResetData();
                        }
                        
                        PopupManager.Instance.i_objLoadingIndicator.Close();
                        // Buy the consumable product using its general identifier. Expect a response either
                        // through ProcessPurchase or OnPurchaseFailed asynchronously.
                        m_controller.InitiatePurchase(Id.ToString(), SharedData.Instance.payLoad);
                    }
                );
                return;
            }

            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            m_controller.InitiatePurchase(Id.ToString(), SharedData.Instance.payLoad);
        }

        private bool IsInitialized()
        {
            return m_controller != null;
        }


		#endregion

		#region Fileds

		private static string kProductIDConsumable = "consumable";
		private static string kProductIDNonConsumable = "nonconsumable";
		private static string kProductIDSubscription = "subscription";

		/// <summary>
		/// Assigned only on the online path of InitBilling and read by both initialization
		/// callbacks.
		/// </summary>
		private Action<bool> m_InitCallBack;
        private Action<bool> m_RestoreCallBack;

        /// <summary>
        /// Passed to the result callback by OnPurchaseFailed for Cancel and Fail results.
        /// </summary>
        private ProductData m_buyProduct;
        #endregion


        #region RestorePurchase

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestoreTransaction(Action<bool> callBack)
		{
            // The callback is stored first. If the Apple extension is missing or the store isn't
            // initialized, no restore starts and the callback is never invoked.
            m_RestoreCallBack = callBack;

            // Fetch the Apple store-specific subsystem.
            if (m_appleExtensins != null && IsInitialized())
            {
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                m_appleExtensins.RestoreTransactions(OnTransactionsRestored);
            }
		}

		/// <summary>
		/// Forwards the platform's success flag to the callback stored by the last
		/// RestoreTransaction call.
		/// </summary>
		private void OnTransactionsRestored(bool success)
		{
            if (m_RestoreCallBack != null)
                m_RestoreCallBack(success);
		}
		#endregion
	}
}
