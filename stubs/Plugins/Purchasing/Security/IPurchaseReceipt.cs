// Stand-in for Unity IAP's IPurchaseReceipt (UnityEngine.Purchasing.Security): one validated purchase.
namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
    }
}
