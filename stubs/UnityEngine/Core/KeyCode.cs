// Stand-in for Unity's KeyCode (the keys the game listens to).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
