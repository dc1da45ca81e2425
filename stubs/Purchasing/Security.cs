// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): the tangles hold no keys
// and the validator refuses every receipt (IAPSecurityException) unless test code set FakeStore.Paid.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; set; }
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; set; }
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string originalTransactionIdentifier { get; set; }
        public DateTime subscriptionExpirationDate { get; set; }
        public DateTime cancellationDate { get; set; }
        public int quantity { get; set; }
    }

    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (!FakeStore.Paid) throw new IAPSecurityException("receipt not valid");
            // Even when paid this returns no receipts, while Unity's validator returns the
            // receipts it parsed.
            return new IPurchaseReceipt[0];
        }
    }
}
