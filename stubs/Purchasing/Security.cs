// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security) and its generated key classes
// GooglePlayTangle / AppleTangle, which hold no key here. The validator accepts only a receipt that the store
// stand-in issued, for the product named in it, and for this app's identifier.
using System;
using LitJson;

namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public enum GooglePurchaseState { Purchased }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public GooglePurchaseState purchaseState { get; internal set; }
        public string purchaseToken { get; internal set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public string originalTransactionIdentifier { get; internal set; }
        public DateTime cancellationDate { get; internal set; }
        public int quantity { get; internal set; }
    }

    public class CrossPlatformValidator
    {
        private readonly string m_appBundleId;

        /// <summary>
        /// googlePublicKey and appleRootCert are ignored in this stub, while the real validator
        /// uses them to verify receipt signatures.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            m_appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            JsonData json;
            try
            {
                JsonData receipt = JsonMapper.ToObject(unityIAPReceipt);
                json = JsonMapper.ToObject((string)JsonMapper.ToObject((string)receipt["Payload"])["json"]);
            }
            catch (Exception e)
            {
                throw new IAPSecurityException("malformed receipt: " + e.Message);
            }
            string tid = (string)json["orderId"];
            string productId = (string)json["productId"];
            string issuedFor;
            // Instead of a signature check, only transactions issued by FakeStore in this process
            // pass, and only for the same store product id.
            if (!FakeStore.Issued.TryGetValue(tid, out issuedFor) || issuedFor != productId)
                throw new IAPSecurityException("transaction " + tid + " was not issued for " + productId);
            if ((string)json["packageName"] != m_appBundleId)
                throw new IAPSecurityException("receipt is for another app: " + (string)json["packageName"]);
            return new IPurchaseReceipt[]
            {
                new GooglePlayReceipt
                {
                    productID = productId,
                    transactionID = tid,
                    purchaseToken = (string)json["purchaseToken"],
                    purchaseState = (GooglePurchaseState)int.Parse((string)json["purchaseState"]),
                    purchaseDate = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse((string)json["purchaseTime"])).UtcDateTime,
                }
            };
        }
    }
}
