// Stand-in for Unity IAP's ProductMetadata (UnityEngine.Purchasing): the store's price and text for a product.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        internal ProductMetadata(string priceString, string description)
        {
            localizedPriceString = priceString;
            localizedDescription = description;
        }

        public string localizedPriceString { get; private set; }

        public string localizedDescription { get; private set; }
    }
}
