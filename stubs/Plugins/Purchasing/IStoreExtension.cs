// Stand-in for Unity IAP's IStoreExtension (UnityEngine.Purchasing): the base of the store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }
}
