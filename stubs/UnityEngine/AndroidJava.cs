// Stand-in for the Unity engine: the Android Java bridge (AndroidJavaObject, AndroidJavaClass); there is no Java VM, calls are logged.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        #region Members

        private readonly string m_ClassName;

        #endregion

        #region Constructors

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        #endregion

        #region Properties

        #endregion

        #region Public Methods

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            // Gives the type's default (null, 0, false), where Unity returns the Java method's
            // result.
            return default(ReturnType);
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(FieldType)))
            {
                return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            }
            return default(FieldType);
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, which frees the Java reference here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Private Methods

        private void Record(string methodName, object[] args)
        {
            Debug.Log(string.Format("AndroidJavaObject call (no Java VM): {0}.{1}({2})", m_ClassName, methodName, string.Join(", ", args ?? new object[0])));
        }

        #endregion
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
