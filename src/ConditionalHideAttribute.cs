using System;
using UnityEngine;

/// <summary>
/// Hides a field in the inspector while the named bool field is true.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ConditionalHideAttribute : PropertyAttribute
{
    public readonly string ConditionalSourceField;

    public ConditionalHideAttribute(string conditionalSourceField)
    {
        ConditionalSourceField = conditionalSourceField;
    }
}
