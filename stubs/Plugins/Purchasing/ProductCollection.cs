// Stand-in for Unity IAP's ProductCollection (UnityEngine.Purchasing).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
        }

        internal IEnumerable<Product> All
        {
            get { return _products; }
        }
    }
}
