// Stand-in for Unity's player loop: object registry, lifecycle, scenes and the frame order.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class EngineCore
    {
        internal const int DontDestroyScene = -1;

        internal sealed class SceneRecord
        {
            internal int Handle;
            internal string Name;
            internal bool Loaded;
        }

        private sealed class SceneOp
        {
            internal bool Load;
            internal string Name;
            internal LoadSceneMode Mode;
            internal AsyncOperation Operation;
        }

        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly Dictionary<string, Type[][]> RegisteredScenes = new Dictionary<string, Type[][]>();
        internal static readonly Dictionary<string, string[]> ScenePrefabs = new Dictionary<string, string[]>();
        internal static readonly Dictionary<string, string[]> SceneEmptyFields = new Dictionary<string, string[]>();
        internal static readonly Dictionary<string, KeyValuePair<string, Type[]>> SceneChildren = new Dictionary<string, KeyValuePair<string, Type[]>>();
        internal static readonly Dictionary<string, string[]> SceneButtons = new Dictionary<string, string[]>();
        internal static readonly List<SceneRecord> Scenes = new List<SceneRecord>();
        internal static readonly List<Action> FrameHooks = new List<Action>();
        internal static int ActiveSceneHandle;
        internal static int FrameCount;

        private static readonly List<SceneOp> SceneOps = new List<SceneOp>();
        private static readonly List<Action> NextFrameActions = new List<Action>();
        private static readonly List<Component> PendingStart = new List<Component>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static readonly List<Component> Deferred = new List<Component>();
        private static int _buildDepth;
        private static int _nextSceneHandle;

        // ---- building (scene entries, prefabs, clones): lifecycle waits until the whole hierarchy exists ----

        internal static void BeginBuild()
        {
            _buildDepth++;
        }

        internal static void EndBuild()
        {
            _buildDepth--;
            if (_buildDepth > 0)
            {
                return;
            }
            List<Component> list = new List<Component>(Deferred);
            Deferred.Clear();
            foreach (Component c in list)
            {
                if (!c.Destroyed && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy)
                {
                    Wake(c);
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go.IsSceneObject)
            {
                SceneSerializer.Fill(c);
            }
            if (go.IsAsset)
            {
                return;
            }
            Components.Add(c);
            if (_buildDepth > 0)
            {
                Deferred.Add(c);
                return;
            }
            if (go.activeInHierarchy)
            {
                Wake(c);
            }
        }

        internal static void ComponentRegisteredForClone(Component c)
        {
            Components.Add(c);
            Deferred.Add(c);
        }

        private static void Wake(Component c)
        {
            if (!c.AwakeCalled)
            {
                c.AwakeCalled = true;
                Lifecycle.Call(c, "Awake");
            }
            if (!c.Destroyed && c.IsEnabledForLifecycle && !c.EnableCalled && c.gameObject.activeInHierarchy)
            {
                c.EnableCalled = true;
                Lifecycle.Call(c, "OnEnable");
                QueueStart(c);
            }
        }

        private static void QueueStart(Component c)
        {
            if (!c.StartCalled && !c.StartQueued)
            {
                c.StartQueued = true;
                PendingStart.Add(c);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (go.IsAsset)
            {
                return;
            }
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (!c.Destroyed && go.activeInHierarchy)
                {
                    Wake(c);
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (go.IsAsset)
            {
                return;
            }
            foreach (Component c in go.ComponentList.ToArray())
            {
                Disable(c);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        private static void Disable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
            }
            if (c.EnableCalled)
            {
                c.EnableCalled = false;
                Lifecycle.Call(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (go == null || go.IsAsset || !b.AwakeCalled || !go.activeInHierarchy)
            {
                return;
            }
            if (b.enabled && !b.EnableCalled)
            {
                b.EnableCalled = true;
                Lifecycle.Call(b, "OnEnable");
                QueueStart(b);
            }
            else if (!b.enabled && b.EnableCalled)
            {
                b.EnableCalled = false;
                Lifecycle.Call(b, "OnDisable");
            }
        }

        // ---- destruction ----

        internal static void MarkForDestroy(Object obj)
        {
            if (!ToDestroy.Contains(obj))
            {
                ToDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go, true);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                bool active = c.gameObject.activeInHierarchy;
                if (active)
                {
                    Disable(c);
                }
                if (c.AwakeCalled)
                {
                    Lifecycle.Call(c, "OnDestroy");
                }
                c.Destroyed = true;
                c.gameObject.ComponentList.Remove(c);
                Coroutines.Forget(c);
                return;
            }
            if (obj is ScriptableObject)
            {
                Lifecycle.Call(obj, "OnDisable");
                Lifecycle.Call(obj, "OnDestroy");
            }
            obj.Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go, bool detach)
        {
            if (go.Destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                DestroyGameObject(child.gameObject, false);
            }
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c.AwakeCalled)
                {
                    Lifecycle.Call(c, "OnDestroy");
                }
                c.Destroyed = true;
                Coroutines.Forget(c);
            }
            go.Destroyed = true;
            if (detach)
            {
                go.transform.DetachQuietly();
            }
        }

        private static void RunDestruction()
        {
            for (int i = 0; i < ToDestroy.Count; i++)
            {
                try
                {
                    DestroyNow(ToDestroy[i]);
                }
                catch (Exception e)
                {
                    Lifecycle.LogException(e);
                }
            }
            ToDestroy.Clear();
            Components.RemoveAll(c => c.Destroyed);
            GameObjects.RemoveAll(g => g.Destroyed);
        }

        // ---- scenes ----

        internal static Scene SceneFromHandle(int handle)
        {
            if (handle == DontDestroyScene)
            {
                return new Scene(handle, "DontDestroyOnLoad", true);
            }
            foreach (SceneRecord r in Scenes)
            {
                if (r.Handle == handle)
                {
                    return new Scene(r.Handle, r.Name, r.Loaded);
                }
            }
            return new Scene(0, null, false);
        }

        internal static SceneRecord FindLoaded(string sceneName)
        {
            foreach (SceneRecord r in Scenes)
            {
                if (r.Loaded && r.Name == sceneName)
                {
                    return r;
                }
            }
            return null;
        }

        internal static bool IsLoadPending(string sceneName)
        {
            foreach (SceneOp op in SceneOps)
            {
                if (op.Load && op.Name == sceneName)
                {
                    return true;
                }
            }
            return false;
        }

        internal static AsyncOperation QueueLoad(string sceneName, LoadSceneMode mode)
        {
            if (!RegisteredScenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            SceneOp op = new SceneOp { Load = true, Name = sceneName, Mode = mode, Operation = new AsyncOperation() };
            SceneOps.Add(op);
            return op.Operation;
        }

        internal static AsyncOperation QueueUnload(string sceneName)
        {
            if (FindLoaded(sceneName) == null && !IsLoadPending(sceneName))
            {
                Debug.LogError("Scene to unload is invalid: " + sceneName);
                return null;
            }
            SceneOp op = new SceneOp { Load = false, Name = sceneName, Operation = new AsyncOperation() };
            SceneOps.Add(op);
            return op.Operation;
        }

        private static void RunSceneOps()
        {
            List<SceneOp> ops = new List<SceneOp>(SceneOps);
            SceneOps.Clear();
            foreach (SceneOp op in ops)
            {
                try
                {
                    if (op.Load)
                    {
                        LoadNow(op.Name, op.Mode);
                    }
                    else
                    {
                        UnloadNow(op.Name);
                    }
                }
                catch (Exception e)
                {
                    Lifecycle.LogException(e);
                }
                op.Operation.Complete();
            }
        }

        private static void LoadNow(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObjects.ToArray())
                {
                    if (!go.Destroyed && go.SceneHandle != DontDestroyScene && go.transform.parent == null)
                    {
                        DestroyNow(go);
                    }
                }
                foreach (SceneRecord r in Scenes)
                {
                    r.Loaded = false;
                }
                Scenes.Clear();
                Components.RemoveAll(c => c.Destroyed);
                GameObjects.RemoveAll(g => g.Destroyed);
            }
            SceneRecord rec = new SceneRecord { Handle = ++_nextSceneHandle, Name = sceneName, Loaded = true };
            Scenes.Add(rec);
            if (mode == LoadSceneMode.Single || FindRecord(ActiveSceneHandle) == null)
            {
                ActiveSceneHandle = rec.Handle;
            }
            BeginBuild();
            try
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (Type[] entry in RegisteredScenes[sceneName])
                {
                    // Scene root objects are built from the registered type lists and named after
                    // their first component type, or "GameObject" for an empty list, rather than
                    // read with their saved names from scene data as Unity does.
                    string objectName = entry.Length > 0 ? entry[0].Name : "GameObject";
                    GameObject go = new GameObject(objectName, false, true, 0);
                    go.SceneHandle = rec.Handle;
                    roots.Add(go);
                    foreach (Type t in entry)
                    {
                        go.AddComponent(t);
                    }
                }
                string[] prefabs;
                if (ScenePrefabs.TryGetValue(sceneName, out prefabs))
                {
                    foreach (string prefab in prefabs)
                    {
                        GameObject go = (GameObject)Object.Instantiate(Resources.LoadAsset(prefab));
                        go.name = prefab;
                        go.SetSceneRecursive(rec.Handle);
                    }
                }
                WireToRoots(roots);
                ApplySceneWiring(sceneName, rec.Handle);
            }
            finally
            {
                EndBuild();
            }
            SceneManager.RaiseSceneLoaded(new Scene(rec.Handle, rec.Name, true), mode);
        }

        /// <summary>
        /// As the scene wires it: a GameObject or Component field named after another root object of
        /// the same scene refers to that object, not to a blank placeholder.
        /// </summary>
        private static void WireToRoots(List<GameObject> roots)
        {
            // Scene references are resolved by matching a field's name to another root object's
            // name, rather than restored from saved references as in a Unity scene.
            foreach (GameObject go in roots)
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    foreach (System.Reflection.FieldInfo f in SerializedFields.Of(c.GetType()))
                    {
                        GameObject target = roots.Find(r => r != go && r.name == f.Name);
                        Object held = f.GetValue(c) as Object;
                        GameObject placeholder = ObjectOf(held);
                        if (target == null || placeholder == null || placeholder.transform.parent != go.transform || placeholder.name != f.Name)
                        {
                            continue;
                        }
                        f.SetValue(c, SceneSerializer.Holding(target, f.FieldType));
                        DestroyNow(placeholder);
                    }
                }
            }
        }

        /// <summary>
        /// What the scene sets beyond its root objects: fields it leaves empty, an object under the
        /// object in a "Type.Field", and its buttons ("Type.Method" a button of its own under
        /// Type's object, "Type.Field.Method" the button on the object in that field).
        /// </summary>
        private static void ApplySceneWiring(string sceneName, int handle)
        {
            string[] fields;
            if (SceneEmptyFields.TryGetValue(sceneName, out fields))
            {
                foreach (string field in fields)
                {
                    string[] parts = field.Split('.');
                    Component holder = FindInScene(handle, parts[0]);
                    DestroyNow(HeldObject(holder, parts[1]));
                    holder.GetType().GetField(parts[1]).SetValue(holder, null);
                }
            }
            KeyValuePair<string, Type[]> child;
            if (SceneChildren.TryGetValue(sceneName, out child))
            {
                string[] parts = child.Key.Split('.');
                GameObject parent = HeldObject(FindInScene(handle, parts[0]), parts[1]);
                GameObject go = new GameObject(child.Value[0].Name, false, true, parent.PlaceholderDepth + 1);
                go.transform.SetParentRaw(parent.transform);
                foreach (Type t in child.Value)
                {
                    go.AddComponent(t);
                }
            }
            string[] buttons;
            if (SceneButtons.TryGetValue(sceneName, out buttons))
            {
                foreach (string wiring in buttons)
                {
                    string[] parts = wiring.Split('.');
                    Component holder = FindInScene(handle, parts[0]);
                    GameObject go = parts.Length == 3 ? HeldObject(holder, parts[1]) : new GameObject(parts[1], false, true, holder.gameObject.PlaceholderDepth + 1);
                    if (parts.Length == 2)
                    {
                        go.transform.SetParentRaw(holder.transform);
                    }
                    go.GetComponent<UI.Button>().onClick.PersistentCalls.Add(new KeyValuePair<Object, string>(holder, parts[parts.Length - 1]));
                }
            }
        }

        private static Component FindInScene(int handle, string typeName)
        {
            return Components.Find(c => !c.Destroyed && c.gameObject.SceneHandle == handle && c.GetType().Name == typeName);
        }

        private static GameObject HeldObject(Component holder, string field)
        {
            return ObjectOf((Object)holder.GetType().GetField(field).GetValue(holder));
        }

        /// <summary>The object a GameObject or Component reference stands for.</summary>
        internal static GameObject ObjectOf(Object held)
        {
            return held is Component ? ((Component)held).gameObject : held as GameObject;
        }

        /// <summary>Wires an event, as a prefab does, to "Type.Method" of the nearest component of Type at or above holder.</summary>
        internal static void Wire(Events.UnityEventBase e, GameObject holder, string call)
        {
            string[] parts = call.Split('.');
            for (Transform t = holder.transform; t != null; t = t.parent)
            {
                Component target = t.gameObject.ComponentList.Find(c => c.GetType().Name == parts[0]);
                if (target != null)
                {
                    e.PersistentCalls.Add(new KeyValuePair<Object, string>(target, parts[1]));
                    return;
                }
            }
            Debug.LogError("Resources: no " + parts[0] + " at or above " + holder.name + " for " + call);
        }

        private static SceneRecord FindRecord(int handle)
        {
            foreach (SceneRecord r in Scenes)
            {
                if (r.Handle == handle && r.Loaded)
                {
                    return r;
                }
            }
            return null;
        }

        private static void UnloadNow(string sceneName)
        {
            SceneRecord rec = FindLoaded(sceneName);
            if (rec == null)
            {
                return;
            }
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (!go.Destroyed && go.SceneHandle == rec.Handle && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            rec.Loaded = false;
            Scenes.Remove(rec);
            if (ActiveSceneHandle == rec.Handle)
            {
                // Unity refuses to unload the last loaded scene, but here it is unloaded and the
                // active handle falls to 0, which gives a scene that is not valid.
                ActiveSceneHandle = Scenes.Count > 0 ? Scenes[0].Handle : 0;
            }
            Components.RemoveAll(c => c.Destroyed);
            GameObjects.RemoveAll(g => g.Destroyed);
        }

        // ---- frames ----

        internal static void NextFrame(Action action)
        {
            NextFrameActions.Add(action);
        }

        internal static void Step()
        {
            FrameCount++;
            Time.Advance();
            Input.BeginFrame();

            RunSceneOps();

            List<Action> actions = new List<Action>(NextFrameActions);
            NextFrameActions.Clear();
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Lifecycle.LogException(e);
                }
            }

            RunStarts();

            // Update is the only per-frame message that this loop calls, whereas Unity also calls
            // FixedUpdate, LateUpdate and OnGUI each frame.
            foreach (Component c in Components.ToArray())
            {
                if (c.StartCalled && !c.Destroyed && c.EnableCalled && c.gameObject.activeInHierarchy && Lifecycle.Has(c, "Update"))
                {
                    Lifecycle.Call(c, "Update");
                }
            }

            Coroutines.RunFrame();

            foreach (Action hook in FrameHooks.ToArray())
            {
                try
                {
                    hook();
                }
                catch (Exception e)
                {
                    Lifecycle.LogException(e);
                }
            }

            // Every active grid is arranged once per Step, after the hooks, while Unity rebuilds a
            // layout only when it has been marked dirty, just before the canvas renders.
            foreach (Component c in Components.ToArray())
            {
                UI.GridLayoutGroup grid = c as UI.GridLayoutGroup;
                if (grid != null && !grid.Destroyed && grid.gameObject.activeInHierarchy)
                {
                    grid.Arrange();
                }
            }

            RunDestruction();
        }

        private static void RunStarts()
        {
            while (PendingStart.Count > 0)
            {
                List<Component> list = new List<Component>(PendingStart);
                PendingStart.Clear();
                foreach (Component c in list)
                {
                    c.StartQueued = false;
                    if (c.StartCalled || c.Destroyed)
                    {
                        continue;
                    }
                    if (!c.EnableCalled || !c.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    c.StartCalled = true;
                    Lifecycle.CallStart(c);
                }
            }
        }

        internal static void Reset()
        {
            SceneOps.Clear();
            NextFrameActions.Clear();
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (!go.Destroyed && go.transform.parent == null)
                {
                    try
                    {
                        DestroyNow(go);
                    }
                    catch (Exception e)
                    {
                        Lifecycle.LogException(e);
                    }
                }
            }
            foreach (Component c in Components)
            {
                c.Destroyed = true;
            }
            foreach (GameObject go in GameObjects)
            {
                go.Destroyed = true;
            }
            Components.Clear();
            GameObjects.Clear();
            ToDestroy.Clear();
            PendingStart.Clear();
            Deferred.Clear();
            _buildDepth = 0;
            Scenes.Clear();
            ActiveSceneHandle = 0;
            Coroutines.Clear();
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            FrameCount = 0;
        }
    }
}
