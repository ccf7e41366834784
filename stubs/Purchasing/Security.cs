// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): it reads the
// receipts the stand-in store writes (Purchasing.cs) and checks them against this app's id. No key
// is held or used.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }

        DateTime purchaseDate { get; }

        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public static class GooglePlayTangle
    {
        /// <summary>Stand-in key data: empty.</summary>
        public static byte[] Data() => Array.Empty<byte>();
    }

    public static class AppleTangle
    {
        /// <summary>Stand-in certificate data: empty.</summary>
        public static byte[] Data() => Array.Empty<byte>();
    }

    public class CrossPlatformValidator
    {
        readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) => this.appBundleId = appBundleId;

        /// <summary>Throws IAPSecurityException unless this is a stand-in store receipt for appBundleId.</summary>
        public IPurchaseReceipt[] Validate(string receipt)
        {
            StandInReceipt r = StandInReceipt.Read(receipt);
            if (r == null)
                throw new IAPSecurityException("Not a receipt of the stand-in store");
            if (r.AppId != appBundleId)
                throw new IAPSecurityException("Receipt is for app '" + r.AppId + "', not '" + appBundleId + "'");
            return new IPurchaseReceipt[] { new Receipt(r.ProductId, r.PurchaseDate, r.TransactionId) };
        }

        sealed class Receipt : IPurchaseReceipt
        {
            public string productID { get; }

            public DateTime purchaseDate { get; }

            public string transactionID { get; }

            internal Receipt(string productID, DateTime purchaseDate, string transactionID)
            {
                this.productID = productID;
                this.purchaseDate = purchaseDate;
                this.transactionID = transactionID;
            }
        }
    }
}
