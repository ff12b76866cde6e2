// Stand-in for Unity's KeyCode (the keys the game listens to).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
