// Stand-in for the Unity engine: Instantiate (clones objects field by field, remapping references inside the clone).
#pragma warning disable SYSLIB0050 // the serialised-field flags are what the engine goes by
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        #region Members

        private const BindingFlags k_Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();
        #endregion

        #region Public Methods

        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot == null && original is Component component)
            {
                sourceRoot = component.m_GameObject;
            }
            if (sourceRoot == null)
            {
                return CloneAsset(original);
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject cloneRoot;
            EngineLoop.BeginDeferring();
            try
            {
                cloneRoot = CloneTree(sourceRoot, map);
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component sourceComponent)
                    {
                        CopyFields(sourceComponent, pair.Value, map);
                    }
                }
                cloneRoot.name = sourceRoot.name + "(Clone)";
                Transform t = cloneRoot.m_Transform;
                if (parent != null)
                {
                    if (position.HasValue || worldSpace)
                    {
                        Vector3 worldPosition = position ?? sourceRoot.m_Transform.position;
                        Quaternion worldRotation = rotation ?? sourceRoot.m_Transform.rotation;
                        t.SetParent(parent, false);
                        t.position = worldPosition;
                        t.rotation = worldRotation;
                    }
                    else
                    {
                        t.SetParent(parent, false);
                    }
                }
                else
                {
                    t.localPosition = position ?? sourceRoot.m_Transform.position;
                    t.localRotation = rotation ?? sourceRoot.m_Transform.rotation;
                }
            }
            finally
            {
                EngineLoop.EndDeferring();
            }
            return (Object)map[original];
        }

        #endregion

        #region Private Methods

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, false, source.m_Transform.GetType());
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.m_Transform] = clone.m_Transform;
            foreach (Component component in source.m_Components)
            {
                if (component is Transform || !component.IsLiveObject)
                {
                    continue;
                }
                Component copy = Component.Create(component.GetType(), clone);
                clone.m_Components.Add(copy);
                EngineLoop.OnComponentAdded(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (!child.IsLiveObject)
                {
                    continue;
                }
                GameObject childClone = CloneTree(child.m_GameObject, map);
                childClone.m_Transform.m_Parent = clone.m_Transform;
                clone.m_Transform.m_Children.Add(childClone.m_Transform);
            }
            return clone;
        }

        private static Object CloneAsset(Object original)
        {
            Object clone;
            try
            {
                clone = (Object)Activator.CreateInstance(original.GetType(), true);
            }
            catch (MissingMethodException)
            {
                clone = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = clone;
            CopyFields(original, clone, map);
            clone.name = original.name + "(Clone)";
            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth = 0)
        {
            foreach (FieldInfo field in FieldsOf(source.GetType()))
            {
                object value = field.GetValue(source);
                if (TryCopyValue(value, map, depth, out object copy))
                {
                    field.SetValue(target, copy);
                }
            }
        }

        // The fields the engine serialises: public or [SerializeField] ones of scripts, all fields of engine types.
        private static List<FieldInfo> FieldsOf(Type type)
        {
            List<FieldInfo> fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            Assembly engine = typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(k_Flags))
                {
                    bool engineType = t.Assembly == engine;
                    if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || (field.IsInitOnly && !engineType) || field.IsLiteral || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    bool serialized = engineType || field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                    if (serialized)
                    {
                        fields.Add(field);
                    }
                }
            }
            s_Fields[type] = fields;
            return fields;
        }

        // Plain classes are copied by value down to the engine's depth limit of 10.
        private static bool TryCopyValue(object value, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null)
            {
                return true;
            }
            Type type = value.GetType();
            if (value is Object unityObject)
            {
                object mapped;
                copy = map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
                return true;
            }
            // Any struct is kept as one boxed copy, whether or not it is marked [Serializable],
            // and Object references inside it are not remapped; Unity serialises only
            // [Serializable] structs and remaps the references in their fields.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
            {
                return true;
            }
            if (value is Array array)
            {
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCopyValue(array.GetValue(i), map, depth, out object element))
                    {
                        newArray.SetValue(element, i);
                    }
                }
                copy = newArray;
                return true;
            }
            // Any List<T> is copied element by element here, nested lists included, as arrays of
            // arrays are above; Unity serialises neither a list of lists nor an array of arrays.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    TryCopyValue(item, map, depth, out object element);
                    list.Add(element);
                }
                copy = list;
                return true;
            }
            // Unity does not serialise dictionaries, so its clone keeps the field's initial value;
            // here the clone gets a new dictionary holding the same keys and values, with no
            // references remapped.
            if (value is IDictionary dictionary && type.Assembly == typeof(object).Assembly && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary newDictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    newDictionary[entry.Key] = entry.Value;
                }
                copy = newDictionary;
                return true;
            }
            // The copy takes the value's runtime type, so a derived instance in a base-typed or
            // interface-typed field keeps its type here, unlike Unity, which serialises plain
            // classes by the field's declared type and skips interface-typed fields.
            if (depth < 10 && (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsGenericType && type.Assembly != typeof(object).Assembly)
            {
                object nested;
                try
                {
                    nested = Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    nested = RuntimeHelpers.GetUninitializedObject(type);
                }
                CopyFields(value, nested, map, depth + 1);
                copy = nested;
                return true;
            }
            // Not serialised by the engine: the clone keeps its own initial value.
            return false;
        }

        #endregion
    }
}
