// Stand-in for Unity IAP's InitializationFailureReason (UnityEngine.Purchasing); the stand-in store never fails to initialise.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }
}
