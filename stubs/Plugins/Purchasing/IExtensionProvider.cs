// Stand-in for Unity IAP's IExtensionProvider (UnityEngine.Purchasing).
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
