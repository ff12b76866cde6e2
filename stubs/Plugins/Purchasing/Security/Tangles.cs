// Stand-in for Unity IAP's generated GooglePlayTangle and AppleTangle (UnityEngine.Purchasing.Security): they hold no keys.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
