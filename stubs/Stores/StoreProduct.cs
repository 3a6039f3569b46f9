// Stand-in for the app store SDK's product: its store id and the name of the item it buys
// (for a skin, the skin's name).
namespace Stores
{
    [System.Serializable]
    public class StoreProduct
    {
        public string productId;
        public string name;
    }
}
