// Stand-in for Unity IAP's StandardPurchasingModule (UnityEngine.Purchasing): it selects the stand-in store.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return Module;
        }
    }
}
