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

        // Stand-in only: the last Java method called through the bridge, as "class.method(args)".
        public static string LastCall { get; private set; }

        #endregion

        #region Public Methods

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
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

        public FieldType Get<FieldType>(string fieldName) { return GetStatic<FieldType>(fieldName); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public void Dispose()
        {
        }

        #endregion

        #region Internal Methods

        internal static void ResetState() { LastCall = null; }

        #endregion

        #region Private Methods

        private void Record(string methodName, object[] args)
        {
            LastCall = string.Format("{0}.{1}({2})", m_ClassName, methodName, string.Join(", ", args ?? new object[0]));
            Debug.Log("AndroidJavaObject call (no Java VM): " + LastCall);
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
