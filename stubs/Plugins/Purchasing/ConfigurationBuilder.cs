// Stand-in for Unity IAP's ConfigurationBuilder (UnityEngine.Purchasing): the products declared before initialisation.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// AddProduct ignores storeIDs and Instance its module, unlike Unity IAP.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }
}
