// Stand-in for Unity IAP's store name holders AppleAppStore, GooglePlay and WinRT (UnityEngine.Purchasing).
namespace UnityEngine.Purchasing
{
    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class WinRT
    {
        public const string Name = "WinRT";
    }
}
