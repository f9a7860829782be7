using System;
using UnityEngine;

/// <summary>
/// Marks a string field that holds a value name of the given TypeSafeEnum type, so the inspector
/// offers those names.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : PropertyAttribute
{
    public readonly Type EnumType;

    public TypeSafeEnumAttribute(Type enumType)
    {
        EnumType = enumType;
    }
}
