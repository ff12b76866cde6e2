// Stand-in for Unity's Resources: assets are JSON files in the folder Resources beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Only LoadAll is public in this stub; Unity's Resources also offers Load, LoadAsync and
    /// UnloadUnusedAssets.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> TypeCache = new Dictionary<string, Type>();
        private static Dictionary<string, string> _index;

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string dir = string.IsNullOrEmpty(path) ? Root : Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return result.ToArray();
            }
            IEnumerable<string> files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories)
                .OrderBy(f => Path.GetFileNameWithoutExtension(f), StringComparer.Ordinal);
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                Type assetType = AssetType(name, file);
                if (assetType != null && typeof(T).IsAssignableFrom(assetType))
                {
                    T asset = LoadAsset(name) as T;
                    if (asset != null)
                    {
                        result.Add(asset);
                    }
                }
            }
            return result.ToArray();
        }

        internal static void ClearCache()
        {
            Cache.Clear();
            _index = null;
        }

        private static Dictionary<string, string> Index
        {
            get
            {
                if (_index == null)
                {
                    _index = new Dictionary<string, string>();
                    if (Directory.Exists(Root))
                    {
                        foreach (string f in Directory.GetFiles(Root, "*.json", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
                        {
                            string name = Path.GetFileNameWithoutExtension(f);
                            if (!_index.ContainsKey(name))
                            {
                                // Assets are keyed by bare file name, and where two files share a
                                // name the one first in ordinal path order wins; Unity addresses a
                                // Resources asset by its path under the Resources folder.
                                _index[name] = f;
                            }
                        }
                    }
                }
                return _index;
            }
        }

        private static Type AssetType(string name, string file)
        {
            Object cached;
            if (Cache.TryGetValue(name, out cached))
            {
                return cached.GetType();
            }
            JToken token = JToken.Parse(File.ReadAllText(file));
            if (token is JArray)
            {
                return typeof(GameObject);
            }
            JToken script = token["m_Script"];
            return script == null ? null : FindType((string)script);
        }

        internal static Type FindType(string typeName)
        {
            Type found;
            if (TypeCache.TryGetValue(typeName, out found))
            {
                return found;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if ((t.Name == typeName || t.FullName == typeName) && typeof(Object).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found != null)
            {
                TypeCache[typeName] = found;
            }
            return found;
        }

        private static JsonSerializer Serializer()
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ContractResolver = UnityContractResolver.Instance,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
            settings.Converters.Add(new AssetReferenceConverter());
            return JsonSerializer.Create(settings);
        }

        /// <summary>Loads (once) the asset of that name: a data object, or a prefab from a list of component types.</summary>
        internal static Object LoadAsset(string name)
        {
            Object cached;
            if (Cache.TryGetValue(name, out cached))
            {
                return cached;
            }
            string file;
            if (!Index.TryGetValue(name, out file))
            {
                return null;
            }
            JToken token = JToken.Parse(File.ReadAllText(file));
            JArray list = token as JArray;
            if (list != null)
            {
                GameObject prefab = new GameObject(name, true, true, 0);
                Cache[name] = prefab;
                HashSet<Type> named = new HashSet<Type>();
                foreach (JToken item in list)
                {
                    // An item is a component type's name, or an object whose "m_Script" names it and
                    // whose other keys are that component's serialized field values.
                    JObject values = item as JObject;
                    Type componentType = FindType(values != null ? (string)values["m_Script"] : (string)item);
                    if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
                    {
                        Debug.LogError("Resources: prefab '" + name + "' names an unknown component " + item);
                        continue;
                    }
                    // A type named again is another component of it (several buttons on one object).
                    Component component = named.Contains(componentType) ? prefab.AddComponent(componentType) : prefab.GetComponent(componentType);
                    named.Add(componentType);
                    if (values != null)
                    {
                        Apply(component, values, prefab);
                    }
                }
                return prefab;
            }
            JObject jo = (JObject)token;
            string typeName = (string)jo["m_Script"];
            Type type = typeName == null ? null : FindType(typeName);
            if (type == null)
            {
                Debug.LogError("Resources: asset '" + name + "' has an unknown m_Script " + typeName);
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            Cache[name] = asset;
            jo.Remove("m_Script");
            using (JsonReader reader = jo.CreateReader())
            {
                Serializer().Populate(reader, asset);
            }
            ScriptableObject so = asset as ScriptableObject;
            if (so != null)
            {
                SceneSerializer.FillAsset(so);
            }
            ISerializationCallbackReceiver receiver = asset as ISerializationCallbackReceiver;
            if (receiver != null)
            {
                receiver.OnAfterDeserialize();
            }
            Lifecycle.Call(asset, "Awake");
            Lifecycle.Call(asset, "OnEnable");
            return asset;
        }

        /// <summary>
        /// Sets a prefab component's serialized fields: an object given for a GameObject or
        /// component field holds the values of the placeholder there (for a GameObject, of its
        /// component that "m_Script" names; "m_IsActive" false hides it), a list of objects for a list of them makes one child
        /// each, "Type.Field" the object held in that field of the prefab's component of Type,
        /// and a list of "Type.Method" for an event wires it to that method of the nearest
        /// component of Type at or above the holder.
        /// </summary>
        private static void Apply(object target, JObject values, GameObject holder)
        {
            if (target is GameObject && values["m_Script"] != null)
            {
                target = SceneSerializer.Holding(holder, FindType((string)values["m_Script"]));
            }
            if (values["m_IsActive"] != null)
            {
                holder.SetActiveSilently((bool)values["m_IsActive"]);
            }
            foreach (JProperty property in values.Properties())
            {
                FieldInfo field = SerializedFields.Of(target.GetType()).FirstOrDefault(f => f.Name == property.Name);
                if (field == null)
                {
                    continue;
                }
                Type fieldType = field.FieldType;
                Type element = SerializedFields.IsList(fieldType) ? fieldType.GetGenericArguments()[0] : null;
                if (SerializedFields.IsUnityEvent(fieldType))
                {
                    foreach (string call in property.Value.ToObject<string[]>())
                    {
                        EngineCore.Wire((UnityEventBase)field.GetValue(target), holder, call);
                    }
                }
                else if (property.Value.Type == JTokenType.String && ((string)property.Value).Contains('.') && IsSceneReference(fieldType))
                {
                    // "Type.Field": the object that field of the prefab's component of Type holds.
                    string[] parts = ((string)property.Value).Split('.');
                    Component other = holder.ComponentList.Find(c => c.GetType().Name == parts[0]);
                    Object placeholder = (Object)field.GetValue(target);
                    field.SetValue(target, other.GetType().GetField(parts[1]).GetValue(other));
                    EngineCore.DestroyNow(EngineCore.ObjectOf(placeholder));
                }
                else if (property.Value is JObject && IsSceneReference(fieldType))
                {
                    object placeholder = field.GetValue(target);
                    Apply(placeholder, (JObject)property.Value, placeholder is GameObject ? (GameObject)placeholder : ((Component)placeholder).gameObject);
                }
                else if (property.Value is JArray && element != null && IsSceneReference(element))
                {
                    IList items = (IList)field.GetValue(target);
                    foreach (JToken item in (JArray)property.Value)
                    {
                        GameObject child = new GameObject(property.Name, true, true, holder.PlaceholderDepth + 1);
                        child.transform.SetParentRaw(holder.transform);
                        object held = SceneSerializer.Holding(child, element);
                        Apply(held, (JObject)item, child);
                        items.Add(held);
                    }
                }
                else
                {
                    field.SetValue(target, property.Value.ToObject(fieldType, Serializer()));
                }
            }
        }

        private static bool IsSceneReference(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        /// <summary>A reference by name from an asset's field of type fieldType.</summary>
        internal static object Resolve(string name, Type fieldType)
        {
            // A name with no asset behind it gives a new blank GameObject, or a blank sprite, clip
            // or texture, instead of the null that a broken reference gives in Unity.
            Object asset = LoadAsset(name);
            if (asset == null)
            {
                string key = fieldType.FullName + ":" + name;
                if (Cache.TryGetValue(key, out asset))
                {
                    return asset;
                }
                if (fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType))
                {
                    asset = new GameObject(name, true, true, 0);
                    Cache[name] = asset;
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(fieldType) || fieldType.IsAbstract)
                {
                    Debug.LogError("Resources: no asset named '" + name + "' for a " + fieldType.Name);
                    return null;
                }
                else
                {
                    // A blank sprite, audio clip, texture...
                    asset = (Object)RuntimeHelpers.GetUninitializedObject(fieldType);
                    try
                    {
                        asset = (Object)Activator.CreateInstance(fieldType, true);
                    }
                    catch (Exception)
                    {
                    }
                    asset.name = name;
                    Cache[key] = asset;
                    return asset;
                }
            }
            if (fieldType.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && SceneSerializer.CanAdd(fieldType))
            {
                return SceneSerializer.Holding(go, fieldType);
            }
            Debug.LogError("Resources: asset '" + name + "' is a " + asset.GetType().Name + ", not a " + fieldType.Name);
            return null;
        }

        private sealed class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String)
                {
                    return Resolve((string)reader.Value, objectType);
                }
                if (reader.TokenType != JsonToken.Null)
                {
                    JToken.Load(reader);
                    Debug.LogError("Resources: a reference to a " + objectType.Name + " must be an asset name");
                }
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Object)value).name);
            }
        }
    }
}
