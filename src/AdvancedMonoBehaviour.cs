/* AdvancedMonoBehaviour.cs
 * 
 * A generic template class used for subclasses. Implementing subclasses will automatically have access to various special functions based upon their behaviors, as well as simple static functionality.
 * 
 * Knowing the basics of coding and development, the best way to utilize this template is to simply wrap a subclass around it with the name of your subclass as the generic argument.
 * For example: "public class MyClass : AdvancedMonoBehaviour<MyClass>" will give "MyClass" access to all of the functions/capabilities below.
 * The subclass will automatically be added to the scene as a GameObject, if it doesn't already exist and you request its instance.
 */

using UnityEngine;

public class AdvancedMonoBehaviour<T> : MonoBehaviour where T : AdvancedMonoBehaviour<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed component as null, so a destroyed instance
            // is looked up again or recreated.
            if (_instance == null)
            {
                // Our instance is null -- let's try to find it.
                _instance = FindObjectOfType(typeof(T)) as T;

                if (_instance != null)
                    // Our script was already created. Return it for use.
                    return _instance;

                else if (_instance == null)
                {
                    // Our instance is still null. We have to create a GameObject to hold this script and make its the instance. 
                    GameObject go = new GameObject();
                    _instance = go.AddComponent<T>();
                    go.name = string.Format("(singleton) {0}", typeof(T));
                }

            }
            return _instance;
        }
    }

    /// <summary>
    /// Checks only the cached field and never searches or creates, so it is false until Instance or
    /// MockupInstance has run.
    /// </summary>
    public static bool HasInstance()
    {
        return _instance != null;
    }

    /// <summary>
    /// Later Instance calls return this object without searching the scene.
    /// </summary>
    public static void MockupInstance(T mock)
    {
        _instance = mock;
    }

    public static void ResetInstance()
    {
        _instance = null;
    }

    /// <summary>
    /// Subclasses overriding this must call base, or the stale reference stays cached.
    /// </summary>
    protected virtual void OnDestroy()
    {
        ResetInstance();
    }
}
