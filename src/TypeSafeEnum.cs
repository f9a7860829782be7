/*
 * Gives each subclass a fixed set of named instances that convert to and from strings. Each
 * constructed instance registers itself under its runtime type in a shared static table. Its
 * string form is found lazily by reflection: it is the name of the public static field that holds
 * it. String-to-instance lookups search that table, either across all types or under one exact
 * type. A per-type list with duplicate names removed is built on the first read of Values and then
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using UnityEngine;

///<Description>
/// Typesafe Enum.
/// Used as a substitute for C# Enums.
/// Type-Safe to compare with the Type you are using.
/// String equivalent is the name of the field name.
///
/// To use:
/// public class EnumType : TypeSafeEnum
/// {
///     public static readonly EnumType EnumTypeA = new EnumType();
///     public static readonly EnumType EnumTypeB = new EnumType();
/// }
///
/// Code: EnumType typeSafEnum = EnumType.EnumTypeA;
///       if (typeSafEnum == EnumType.EnumTypeA) // Type Safe : True, Display: "EnumTypeA"
///       if (typeSafEnum == EnumType.EnumTypeB) // Type Safe : False, Display: "EnumTypeA"
///       if ((string)typeSafEnum == "EnumTypeA") -> True
///</Description>
///<Date>2014/2/24</Date>
public class TypeSafeEnum
{
    #region Statics
    /// <summary>
    /// Holds every constructed instance, keyed by runtime type; the constructor fills it and no
    /// shown code removes entries.
    /// </summary>
    static Dictionary<Type, List<TypeSafeEnum>> m_Values = new Dictionary<Type, List<TypeSafeEnum>>();
    /// <summary>
    /// Caches the deduplicated lists. Once a type has an entry here, instances created later never
    /// appear in it.
    /// </summary>
    static Dictionary<Type, List<TypeSafeEnum>> m_DistinctValues = new Dictionary<Type, List<TypeSafeEnum>>();
    #endregion

    #region Members
    private string m_Value;
    #endregion

    #region Constructor
    protected TypeSafeEnum()
    {
        if (!m_Values.ContainsKey(this.GetType()))
        {
            m_Values.Add(this.GetType(), new List<TypeSafeEnum>());
        }

        // Instances are keyed by runtime type, so a subclass of a subclass gets its own list
        // instead of joining its parent's.
        m_Values[this.GetType()].Add(this);
    }
    #endregion

    #region Properties

    public List<TypeSafeEnum> Values
    {
        get
        {
            InitializeDistinctValues();
            return m_DistinctValues[this.GetType()];
        }
    }

    public string Value
    {
        get
        {
            // An instance that no matching field holds resolves to an empty string, which is not
            // cached, so reflection runs again on each read.
            if (string.IsNullOrEmpty(m_Value))
            {
                m_Value = this.GetValue();
            }
            return m_Value;
        }
    }
    #endregion

    #region Methods
    public override string ToString()
    {
        return this.Value;
    }

    public static implicit operator string(TypeSafeEnum typeSafeEnum)
    {
        return typeSafeEnum.Value;
    }

    public static implicit operator TypeSafeEnum(string value)
    {
        return ImplicitOperator(value);
    }

    public static TypeSafeEnum ImplicitOperator(string value)
    {
        TypeSafeEnum casteEnumValue;
        if (TryGetValue(value, out casteEnumValue))
        {
            return casteEnumValue;
        }
        else
        {
            throw new InvalidCastException();
        }

    }

    public static T CastedImplicitOperator<T>(string value) where T : TypeSafeEnum
    {
        T casteEnumValue;
        if (TryGetCastedValue(value, out casteEnumValue))
        {
            return casteEnumValue;
        }
        else
        {
            throw new InvalidCastException();
        }

    }
    #endregion

    #region Protected
    protected string GetValue()
    {
        string stringValue = string.Empty;

        // Without FlattenHierarchy, only public static fields declared on the runtime type itself
        // are searched.
        FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Static | BindingFlags.Public);

        for (int i = 0; i < fields.Length; i++)
        {

            if (fields[i].FieldType.IsSubclassOf(typeof(TypeSafeEnum)) || fields[i].FieldType == typeof(TypeSafeEnum))
            {

                // Equals is not overridden here, so a field matches only when it holds this exact
                // instance.
                if (fields[i].GetValue(null) != null && fields[i].GetValue(null).Equals(this))
                {
                    stringValue = fields[i].Name;
                    break;
                }
            }
        }

        return stringValue;
    }

    protected static bool TryGetValue(string value, out TypeSafeEnum typeSafeEnum)
    {
        bool containsValue = false;
        typeSafeEnum = null;

        for (int i = 0; i < m_Values.Values.Count; i++)
        {
            for (int j = 0; j < m_Values.Values.ElementAt(i).Count; j++)
            {
                // There is no break, so the search continues past a match and the last instance
                // found wins.
                if (m_Values.Values.ElementAt(i)[j].Value == value)
                {
                    typeSafeEnum = m_Values.Values.ElementAt(i)[j];
                    containsValue = true;
                }
            }
        }

        return containsValue;
    }

    protected static bool TryGetCastedValue<T>(string value, out T typeSafeEnum) where T : TypeSafeEnum
    {
        typeSafeEnum = null;

        Type type = typeof(T);
        // Only the list for exactly T is searched, and the first instance with the name is
        // returned. Instances of a subclass of T sit under their own key and are not found.
        if (m_Values.ContainsKey(type))
        {
            List<TypeSafeEnum> list = m_Values[type];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Value == value)
                {
                    typeSafeEnum = (T)list[i];
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region Private
    void InitializeDistinctValues()
    {
        if (!m_DistinctValues.ContainsKey(this.GetType()))
        {
            List<TypeSafeEnum> typeSafeEnumList = new List<TypeSafeEnum>(m_Values[this.GetType()]);

            for (int i = 0; i < m_Values[this.GetType()].Count - 1; i++)
            {
                for (int j = i + 1; j < m_Values[this.GetType()].Count; j++)
                {
                    if (m_Values[this.GetType()][i].ToString() == m_Values[this.GetType()][j].ToString())
                    {
                        // The earlier of two same-named entries is dropped, so the last one
                        // survives: A, B, A becomes B and the second A. Remove does nothing if the
                        // entry is already gone.
                        typeSafeEnumList.Remove(m_Values[this.GetType()][i]);
                    }
                }
            }
            m_DistinctValues.Add(this.GetType(), typeSafeEnumList);
        }
    }
    #endregion
}
