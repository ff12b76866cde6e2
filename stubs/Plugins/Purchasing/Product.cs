// Stand-in for Unity IAP's Product (UnityEngine.Purchasing): a declared product and the receipt of its last purchase.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        /// <summary>Null until the product is bought (or restored).</summary>
        public string receipt { get; internal set; }
    }
}
