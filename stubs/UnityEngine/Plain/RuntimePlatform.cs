// Stand-in for Unity's RuntimePlatform enum (the game runs as on Android).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }
}
