// Stand-in for Unity's ISerializationCallbackReceiver (hooks around (de)serialization).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
