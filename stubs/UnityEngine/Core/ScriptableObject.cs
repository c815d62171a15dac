// Stand-in for UnityEngine.ScriptableObject (Unity engine, not rebuilt here): a data asset; the host makes one with
// CreateInstance and fills its [SerializeField] fields with Host.Set.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
