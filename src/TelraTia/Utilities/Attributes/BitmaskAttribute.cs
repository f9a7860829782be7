using System;
using UnityEngine;

namespace TelraTia.Utilities.Attributes
{
    /// <summary>
    /// Shows a [Flags] enum field in the inspector as a mask of its values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BitmaskAttribute : PropertyAttribute
    {
        public readonly Type PropertyType;

        public BitmaskAttribute(Type propertyType)
        {
            PropertyType = propertyType;
        }
    }
}
