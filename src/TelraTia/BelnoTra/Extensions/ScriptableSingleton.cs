using System;
using TelraTia.Utilities.Attributes;
using UnityEngine;

namespace TelraTia.BelnoTra.Extensions
{
    /// <summary>
    /// One shared asset of type T: loaded from Resources at the path its ResourcePathAttribute names,
    /// or made empty when there is no such asset.
    /// </summary>
    public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableSingleton<T>
    {
        #region Members

        private static T s_Instance;

        #endregion

        #region Properties

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    ResourcePathAttribute pathAttribute = (ResourcePathAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ResourcePathAttribute));
                    if (pathAttribute != null)
                    {
                        s_Instance = Resources.Load<T>(pathAttribute.Path);
                    }
                    if (s_Instance == null)
                    {
                        s_Instance = CreateInstance<T>();
                    }
                }
                return s_Instance;
            }
        }

        #endregion
    }
}
