// Stand-in for the app store's billing: it would report each paid purchase by its product id
// through PurchaseCompleted. No payment can be made here: Purchase answers every request unpaid,
// so the event is never raised.
using System;

namespace Stores
{
    public static class Store
    {
        public static event Action<string> PurchaseCompleted = delegate { };

        public static void Purchase(string productId)
        {
            UnityEngine.Debug.Log("Store: purchase of " + productId + " not paid");
        }
    }
}
