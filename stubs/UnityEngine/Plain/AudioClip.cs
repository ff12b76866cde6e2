// Stand-in for Unity's AudioClip (a blank placeholder sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
