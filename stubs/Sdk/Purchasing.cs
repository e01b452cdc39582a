// Stand-in for the app store reached through Unity IAP (UnityEngine.Purchasing): it sells the
// products it was set up with and answers every purchase unpaid (payment declined), unless a test
// has called AppStore.PayNextPurchase, which makes the next purchase paid with that receipt.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class Product
    {
        public string id;
        public string receipt;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, IEnumerable<string> productIds)
        {
            listener.OnInitialized(new AppStore(listener, productIds));
        }
    }

    public class AppStore : IStoreController
    {
        static string nextReceipt;
        readonly IStoreListener listener;
        readonly HashSet<string> products;

        internal AppStore(IStoreListener listener, IEnumerable<string> productIds)
        {
            this.listener = listener;
            products = new HashSet<string>(productIds);
        }

        /// <summary>Test only: the next purchase is paid and hands this receipt.</summary>
        public static void PayNextPurchase(string receipt)
        {
            nextReceipt = receipt;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = new Product { id = productId };
            if (!products.Contains(productId))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            product.receipt = nextReceipt;
            nextReceipt = null;
            if (product.receipt == null)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            listener.ProcessPurchase(product);
        }
    }
}
