// Stand-in only (no Unity counterpart): calls a method by name on every MonoBehaviour of a GameObject, the way
// the engine delivers SendMessage calls and animation events, and the way iTween calls its callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class StandInMessages
    {
        #region Members

        private static readonly Dictionary<(Type, string, Type), MethodInfo> s_Found = new Dictionary<(Type, string, Type), MethodInfo>();

        #endregion

        /// <summary>
        /// Calls methodName (public or not, no parameter or one) on each MonoBehaviour of target. A one-parameter
        /// method gets value (converted for numbers), or the parameter type's default when there is none.
        /// Returns true if some component had the method.
        /// </summary>
        internal static bool Send(GameObject target, string methodName, object value)
        {
            return Deliver(target, methodName, value, null);
        }

        /// <summary>As Send, but argumentFor picks the argument for the receiving method's parameter type.</summary>
        internal static bool SendWith(GameObject target, string methodName, Func<Type, object> argumentFor)
        {
            return Deliver(target, methodName, null, argumentFor);
        }

        private static bool Deliver(GameObject target, string methodName, object value, Func<Type, object> argumentFor)
        {
            if (target == null || string.IsNullOrEmpty(methodName))
            {
                return false;
            }

            bool found = false;
            MonoBehaviour[] behaviours = target.GetComponents<MonoBehaviour>();
            for (int i = 0; i < behaviours.Length; i++)
            {
                MonoBehaviour behaviour = behaviours[i];
                if (behaviour == null)
                {
                    continue;
                }

                MethodInfo method = Find(behaviour.GetType(), methodName, value);
                if (method == null)
                {
                    continue;
                }

                found = true;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    args = new object[] { Convert(argumentFor != null ? argumentFor(type) : value, type) };
                }
                LifeCycle.InvokeLogged(method, behaviour, args);
            }
            return found;
        }

        // Cached: iTween's onupdate sends a message every frame. The choice depends only on the value's type.
        private static MethodInfo Find(Type type, string methodName, object value)
        {
            (Type, string, Type) key = (type, methodName, value == null ? null : value.GetType());
            MethodInfo method;
            if (!s_Found.TryGetValue(key, out method))
            {
                method = Search(type, methodName, value);
                s_Found[key] = method;
            }
            return method;
        }

        private static MethodInfo Search(Type type, string methodName, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo fallback = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name != methodName || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }

                    int count = method.GetParameters().Length;
                    if (count == 1 && value != null && Accepts(method.GetParameters()[0].ParameterType, value))
                    {
                        return method;
                    }

                    if (count <= 1 && fallback == null)
                    {
                        fallback = method;
                    }
                }
            }
            return fallback;
        }

        private static bool Accepts(Type parameterType, object value)
        {
            return parameterType.IsInstanceOfType(value) || (parameterType.IsPrimitive && value is IConvertible);
        }

        private static object Convert(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            if (type.IsPrimitive && value is IConvertible)
            {
                return System.Convert.ChangeType(value, type);
            }

            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
