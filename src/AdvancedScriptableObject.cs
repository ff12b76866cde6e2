/* AdvancedScriptableObject.cs
 * 
 * A generic template class used for subclasses. Implementing subclasses will automatically have access to simple static functionality.
 * 
 * Knowing the basics of coding and development, the best way to utilize this template is to simply wrap a subclass around it with the name of your subclass as the generic argument.
 * For example: "public class MyClass : AdvancedScriptableObject<MyClass>" will give "MyClass" access to all of the functions/capabilities below.
 * The instance is loaded from the Resources folder the first time it is requested.
 */

using UnityEngine;


public class AdvancedScriptableObject<T> : ScriptableObject
where T : AdvancedScriptableObject<T>
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // Loads every T under any Resources folder and keeps the first; with none,
                // indexing [0] throws IndexOutOfRangeException.
                _instance = Resources.LoadAll<T>(string.Empty)[0];
            }
            return _instance;
        }
    }
}
