using UnityEngine;

/// <summary>
/// One component of type T for the whole game: Instance finds the one in the scene or creates it on a
/// new GameObject, and Initialize runs once for it.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
    #region Members

    private static T s_Instance;
    private bool m_IsInitialized;

    #endregion

    #region Properties

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
                if (s_Instance == null)
                {
                    // Made on demand, so it belongs to no scene and outlives scene changes.
                    GameObject singletonObject = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(singletonObject);
                    s_Instance = singletonObject.AddComponent<T>();
                }
                s_Instance.InitializeOnce();
            }
            return s_Instance;
        }
    }

    public static bool IsInstanceNull
    {
        get { return s_Instance == null; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = (T)this;
            InitializeOnce();
        }
    }

    protected virtual void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    #endregion

    #region Protected Methods

    protected virtual void Initialize()
    {
    }

    #endregion

    #region Private Methods

    private void InitializeOnce()
    {
        if (!m_IsInitialized)
        {
            m_IsInitialized = true;
            Initialize();
        }
    }

    #endregion
}
