// Stand-in for the Unity engine: UnityEngine.ScriptableObject.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in LifeCycle.SafeTypes(assembly))
                {
                    if (type.Name == className && typeof(ScriptableObject).IsAssignableFrom(type))
                    {
                        return CreateInstance(type);
                    }
                }
            }
            return null;
        }

        // The engine calls Awake and OnEnable of a new scriptable object at once.
        public static ScriptableObject CreateInstance(Type type)
        {
            // An abstract type makes Activator throw here, whereas the engine logs an error and
            // returns null.
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            LifeCycle.CallByName(instance, "Awake");
            LifeCycle.CallByName(instance, "OnEnable");
            return instance;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
