// Stand-in for Unity's TextureFormat enum.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }
}
