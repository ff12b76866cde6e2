// Stand-in for Unity IAP's IAppleExtensions (UnityEngine.Purchasing): restoring transactions.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
