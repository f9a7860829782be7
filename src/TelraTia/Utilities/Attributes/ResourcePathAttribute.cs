using System;

namespace TelraTia.Utilities.Attributes
{
    /// <summary>
    /// The Resources path a ScriptableSingleton asset is loaded from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ResourcePathAttribute : Attribute
    {
        public readonly string Path;

        public ResourcePathAttribute(string path)
        {
            Path = path;
        }
    }
}
