// Stand-in for the app store's billing: it would report each paid purchase by its product id
// through PurchaseCompleted. No payment can be made here, so every purchase stays unpaid and the
// event is never raised.
using System;

namespace Stores
{
    public static class Store
    {
        public static event Action<string> PurchaseCompleted = delegate { };
    }
}
