// Stand-in for Unity IAP's ProductDefinition (UnityEngine.Purchasing).
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Carries only id and type, lacking storeSpecificId.
    /// </summary>
    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }
}
