// Stand-in for Unity IAP's UnityPurchasing (UnityEngine.Purchasing): initialises the stand-in store.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>OnInitialized follows a frame later with the declared products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.Initialize(listener, builder);
        }
    }
}
