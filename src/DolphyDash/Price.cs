/*
 * Holds a cost in hard currency, soft currency, or an in-app store code.
 */
namespace Zalvevex.DolphyDash
{
    public class Price
    {
        public int HardCurrency;
        public int SoftCurrency;
        public string InappStoreCode;

        public bool IsInApp
        {
            get { return string.Empty != InappStoreCode; }
        }
    }
}
