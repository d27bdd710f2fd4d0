// Stand-in for UnityEngine.ScriptableObject (not the engine's code): a data asset outside the scene.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
