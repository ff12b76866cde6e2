// Not a Unity type: the host program's handle on the engine stand-in (scenes, frames, input).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Registers a scene: each inner array is the component types on one root object.</summary>
        public static void RegisterScene(string name, params Type[][] objects)
        {
            EngineCore.RegisteredScenes[name] = objects;
        }

        /// <summary>Registers objects of a scene that carry values: each is a copy of the prefab asset of that name.</summary>
        public static void RegisterScenePrefabs(string name, params string[] prefabs)
        {
            EngineCore.ScenePrefabs[name] = prefabs;
        }

        /// <summary>Leaves these "Type.Field" fields of a scene's objects empty, as the scene does.</summary>
        public static void RegisterSceneEmptyFields(string name, params string[] fields)
        {
            EngineCore.SceneEmptyFields[name] = fields;
        }

        /// <summary>Adds to a scene an object with these components under the object in the "Type.Field" holder (one such object a scene).</summary>
        public static void RegisterSceneChild(string name, string holder, params Type[] components)
        {
            EngineCore.SceneChildren[name] = new KeyValuePair<string, Type[]>(holder, components);
        }

        /// <summary>Wires a scene's buttons to methods: "Type.Method" is a button of its own under Type's object, "Type.Field.Method" the button on the object in that field.</summary>
        public static void RegisterSceneButtons(string name, params string[] wirings)
        {
            EngineCore.SceneButtons[name] = wirings;
        }

        /// <summary>Whether a tap on the event's owner calls that method on target (wired by the scene, a prefab or the code).</summary>
        public static bool Calls(Events.UnityEventBase e, Object target, string methodName)
        {
            return e != null && e.Calls(target, methodName);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            EngineCore.Step();
        }

        /// <summary>Runs frames until that much simulated (unscaled) time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.FrameSeconds - 0.0001);
            for (int i = 0; i < frames; i++)
            {
                EngineCore.Step();
            }
        }

        /// <summary>Destroys every object, clears loaded scenes, time and queued work (registrations stay), and Facebook's session, as the app's process ending does.</summary>
        public static void Reset()
        {
            EngineCore.Reset();
            Facebook.Unity.FB.Reset();
        }

        /// <summary>Live (not destroyed) components of t or its subclasses, in creation order.</summary>
        public static IEnumerable<Component> LiveComponents(Type t)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in EngineCore.Components)
            {
                if (!c.Destroyed && t.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            return list;
        }

        /// <summary>Called once a frame in the tweens slot.</summary>
        public static void AddFrameHook(Action hook)
        {
            EngineCore.FrameHooks.Add(hook);
        }

        /// <summary>Runs action at the start of the next frame.</summary>
        public static void NextFrame(Action action)
        {
            EngineCore.NextFrame(action);
        }

        /// <summary>Input.GetKeyUp(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }
    }
}
