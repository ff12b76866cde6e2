// Stand-in for Unity's AndroidJavaClass (a Java class on the device, for its static members).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
