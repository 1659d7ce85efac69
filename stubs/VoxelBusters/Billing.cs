// Stand-in for VoxelBusters' native billing plug-in (the app store, not rebuilt): it answers
// every request at once, and a purchase as not paid. Only a test's own call to paidInTests makes
// it answer that a product is bought.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED
    }

    public enum eBillingTransactionVerificationState
    {
        NOT_CHECKED,
        SUCCESS
    }

    public class BillingProduct
    {
        public BillingProduct(string productIdentifier)
        {
            ProductIdentifier = productIdentifier;
        }

        public string ProductIdentifier { get; private set; }
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
        public eBillingTransactionVerificationState VerificationState { get; internal set; }
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        // Product ids that the store answers as paid: for tests only.
        public readonly HashSet<string> paidInTests = new HashSet<string>();

        public void RequestForBillingProducts(BillingProduct[] products)
        {
            Console.WriteLine("Store: " + products.Length + " products requested");
            // The requested products come straight back as the store's list with a null error,
            // whereas the plug-in reports what the store returned.
            DidFinishRequestForBillingProductsEvent?.Invoke(products, null);
        }

        public void BuyProduct(BillingProduct product)
        {
            bool paid = paidInTests.Contains(product.ProductIdentifier);
            Console.WriteLine("Store: purchase of " + product.ProductIdentifier + (paid ? ": paid" : ": not paid"));
            DidFinishProductPurchaseEvent?.Invoke(Transaction(product.ProductIdentifier, paid));
        }

        public void RestorePurchases()
        {
            Console.WriteLine("Store: restore purchases: " + paidInTests.Count + " bought");
            DidFinishRestoringPurchasesEvent?.Invoke(paidInTests.Select(id => Transaction(id, true)).ToArray(), null);
        }

        static BillingTransaction Transaction(string id, bool paid)
        {
            return new BillingTransaction
            {
                ProductIdentifier = id,
                TransactionState = paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
                VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.NOT_CHECKED
            };
        }
    }

    public class BillingSettings
    {
        public BillingProduct[] Products;
    }

    public static class NPBinding
    {
        public static Billing Billing { get; } = new Billing();
    }

    public static class NPSettings
    {
        public static BillingSettings Billing { get; } = new BillingSettings();
    }
}

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string value)
        {
            return value ?? "NULL";
        }
    }
}
