// Stand-in for Unity's SystemLanguage enum (Player.Language is declared with it; no member is used).
namespace UnityEngine
{
    public enum SystemLanguage
    {
    }
}
