// Stand-in for Unity's JsonUtility (public and [SerializeField] fields, no properties or dictionaries), through Newtonsoft.
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static JsonSerializerSettings Settings()
        {
            return new JsonSerializerSettings
            {
                ContractResolver = UnityContractResolver.Instance,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            };
        }

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            ISerializationCallbackReceiver receiver = obj as ISerializationCallbackReceiver;
            if (receiver != null)
            {
                receiver.OnBeforeSerialize();
            }
            return JsonConvert.SerializeObject(obj, Settings());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            // Newtonsoft also reads a top-level array or a plain value, which Unity's FromJson
            // rejects with an ArgumentException.
            T result = JsonConvert.DeserializeObject<T>(json, Settings());
            ISerializationCallbackReceiver receiver = result as ISerializationCallbackReceiver;
            if (receiver != null)
            {
                receiver.OnAfterDeserialize();
            }
            return result;
        }
    }
}
