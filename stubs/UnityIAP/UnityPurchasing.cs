// Stand-in for Unity IAP's purchasing service (UnityEngine.Purchasing.UnityPurchasing and the app store behind it).
// No store answers here: product details never load and every purchase answers not paid, unless a test sets AnswerPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        private static readonly List<string> s_paid = new List<string>();

        // Set by tests only: the store answers that the purchase was paid.
        public static bool AnswerPaid { get; set; }

        // Asks the store for the products' details (prices); without a store they never come back.
        public static void Initialize(IEnumerable<string> productIds, Action<Product[]> onInitialized)
        {
            Debug.Log("UnityPurchasing: no store, product details not loaded");
        }

        public static void InitiatePurchase(string productId, Action<bool> onPaid)
        {
            if (AnswerPaid)
            {
                s_paid.Add(productId);
            }
            Debug.Log("UnityPurchasing: " + productId + (AnswerPaid ? " paid" : " not paid"));
            onPaid(AnswerPaid);
        }

        // Reports again each purchase the store has on record.
        public static void RestoreTransactions(Action<string> onRestored)
        {
            foreach (string productId in s_paid.ToArray())
            {
                onRestored(productId);
            }
        }
    }
}
