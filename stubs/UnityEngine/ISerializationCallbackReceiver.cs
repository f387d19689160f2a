// Stand-in for the Unity engine (UnityEngine): ISerializationCallbackReceiver, told when the view loader has set an object's fields.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
