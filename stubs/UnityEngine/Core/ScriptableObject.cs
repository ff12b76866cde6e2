// Stand-in for Unity's ScriptableObject (data asset object).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
