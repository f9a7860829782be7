using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the game between views. Each action of the flow table (text asset "Data/Flow") opens a view
/// in place of the current one (OPEN), stacks one over it (STACK) or closes the top one (CLOSE). A
/// view's scene is named after its view key. Closing a stacked view gives the view below focus with
/// the closing parameters; closing a view that replaced another loads that one again with them. The
/// loading screen covers the change where the table asks, and again when that view closes. Actions
/// asked for during a change wait their turn.
/// </summary>
public class FlowManager : SingletonComponent<FlowManager>
{
    public delegate void OnViewDisplayed();

    #region Members

    private const string FLOW_TABLE_PATH = "Data/Flow";
    private const string STACK_TYPE = "STACK";
    private const string CLOSE_TYPE = "CLOSE";

    private class FlowAction
    {
        public string Type;
        public string ViewKey;
        public bool UseLoadingScreen;
        public Dictionary<string, object> Parameters = new Dictionary<string, object>();
    }

    private class OpenedView
    {
        public string Key;
        public View View;
        public bool UseLoadingScreen;
        public OpenedView Replaced;
    }

    private class Request
    {
        public string ActionKey;
        public FlowAction Action;
        public Dictionary<string, object> Parameters;
        public OnViewDisplayed OnViewDisplayed;
        public LoadSceneMode Mode;
    }

    [SerializeField]
    private string m_StartViewKey;

    public Action OnBackButtonPressed;
    public Action OnLoadingScreenShown;

    private LoadingScreen m_LoadingScreen;
    private Dictionary<string, FlowAction> m_Actions = new Dictionary<string, FlowAction>();
    private readonly List<OpenedView> m_Views = new List<OpenedView>();
    private readonly Queue<Request> m_Requests = new Queue<Request>();
    private bool m_IsBusy;
    private string m_FromViewKey;
    private string m_PreviousActionKey;

    #endregion

    #region Properties

    public View CurrentView
    {
        get { return Top != null ? Top.View : null; }
    }

    /// <summary>
    /// Key of the view the last change came from (the view closed, replaced or stacked over).
    /// </summary>
    public string FromViewKey
    {
        get { return m_FromViewKey; }
    }

    /// <summary>
    /// Key of the action being run, or the last one run.
    /// </summary>
    public string PreviousActionKey
    {
        get { return m_PreviousActionKey; }
    }

    /// <summary>
    /// The loading screen is a child of the flow manager's object.
    /// </summary>
    public LoadingScreen LoadingScreen
    {
        get
        {
            if (m_LoadingScreen == null)
            {
                m_LoadingScreen = GetComponentInChildren<LoadingScreen>(true);
            }
            return m_LoadingScreen;
        }
    }

    private OpenedView Top
    {
        get { return m_Views.Count > 0 ? m_Views[m_Views.Count - 1] : null; }
    }

    /// <summary>
    /// No change running and none waiting.
    /// </summary>
    public bool IsIdle
    {
        get { return !m_IsBusy; }
    }

    #endregion

    #region Unity Life Cycle

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void Start()
    {
        // Found before any view can move it elsewhere.
        m_LoadingScreen = LoadingScreen;

        if (!string.IsNullOrEmpty(m_StartViewKey))
        {
            FlowAction startAction = new FlowAction();
            startAction.Type = STACK_TYPE;
            startAction.ViewKey = m_StartViewKey;
            Enqueue(new Request { Action = startAction, Parameters = new Dictionary<string, object>(), Mode = LoadSceneMode.Additive });
        }
    }

    protected virtual void Update()
    {
        // The Android back button arrives as Escape. A handler that clears or changes the handlers
        // has taken the press, so the ones after it do not get it.
        if (Input.GetKeyDown(KeyCode.Escape) && OnBackButtonPressed != null)
        {
            Action pressed = OnBackButtonPressed;
            foreach (Action handler in pressed.GetInvocationList())
            {
                if (OnBackButtonPressed != pressed)
                {
                    break;
                }
                handler();
            }
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Runs the table's action with these parameters (added over the table's own) and calls
    /// onViewDisplayed once the view is shown. An action the table does not hold is refused.
    /// </summary>
    public bool TriggerAction(string actionKey, Dictionary<string, object> parameters = null, OnViewDisplayed onViewDisplayed = null, LoadSceneMode loadingMode = LoadSceneMode.Additive)
    {
        FlowAction action;
        if (actionKey == null || !m_Actions.TryGetValue(actionKey, out action))
        {
            Debug.LogError(string.Format("FlowManager: unknown action '{0}' refused", actionKey));
            return false;
        }

        Dictionary<string, object> actionParameters = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> parameter in action.Parameters)
        {
            actionParameters[parameter.Key] = ReadParameter(parameter.Value);
        }
        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                actionParameters[parameter.Key] = parameter.Value;
            }
        }

        Enqueue(new Request { ActionKey = actionKey, Action = action, Parameters = actionParameters, OnViewDisplayed = onViewDisplayed, Mode = loadingMode });
        return true;
    }

    #endregion

    #region Protected Methods

    protected override void Initialize()
    {
        base.Initialize();
        LoadTable();
    }

    #endregion

    #region Private Methods

    private void LoadTable()
    {
        TextAsset tableAsset = Resources.Load<TextAsset>(FLOW_TABLE_PATH);
        Hashtable table = MiniJSON.jsonDecode(tableAsset.text) as Hashtable;
        Hashtable actions = table["Actions"] as Hashtable;
        foreach (DictionaryEntry entry in actions)
        {
            Hashtable actionEntry = (Hashtable)entry.Value;
            FlowAction action = new FlowAction();
            action.Type = (string)actionEntry["Type"];
            action.ViewKey = actionEntry["View"] as string;
            action.UseLoadingScreen = actionEntry.ContainsKey("LoadingScreen") && (bool)actionEntry["LoadingScreen"];

            Hashtable parameters = actionEntry["Parameters"] as Hashtable;
            if (parameters != null)
            {
                foreach (DictionaryEntry parameter in parameters)
                {
                    action.Parameters[(string)parameter.Key] = parameter.Value;
                }
            }
            m_Actions[(string)entry.Key] = action;
        }
    }

    /// <summary>
    /// A parameter written as { "Enum": type name, "Value": value name } is handed on as that enum
    /// value, since the views cast it back; any other value is handed on as read.
    /// </summary>
    private static object ReadParameter(object value)
    {
        Hashtable enumValue = value as Hashtable;
        if (enumValue != null && enumValue.ContainsKey("Enum"))
        {
            Type enumType = Type.GetType((string)enumValue["Enum"], true);
            return Enum.Parse(enumType, (string)enumValue["Value"]);
        }
        return value;
    }

    private void Enqueue(Request request)
    {
        m_Requests.Enqueue(request);
        if (!m_IsBusy)
        {
            m_IsBusy = true;
            StartCoroutine(RunRequests());
        }
    }

    private IEnumerator RunRequests()
    {
        while (m_Requests.Count > 0)
        {
            IEnumerator run = RunRequest(m_Requests.Dequeue());
            while (true)
            {
                // An exception ends only the request that threw it; the flow goes on with the next.
                try
                {
                    if (!run.MoveNext())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    break;
                }
                yield return run.Current;
            }
        }
        m_IsBusy = false;
    }

    private IEnumerator RunRequest(Request request)
    {
        if (request.ActionKey != null)
        {
            m_PreviousActionKey = request.ActionKey;
            Debug.Log(string.Format("FlowManager: action {0}", request.ActionKey));
        }

        IEnumerator run = request.Action.Type == CLOSE_TYPE ? RunClose(request) : RunOpen(request);
        while (run.MoveNext())
        {
            yield return run.Current;
        }

        if (request.OnViewDisplayed != null)
        {
            request.OnViewDisplayed();
        }
    }

    private IEnumerator RunOpen(Request request)
    {
        FlowAction action = request.Action;
        OpenedView current = Top;
        bool isStacking = action.Type == STACK_TYPE;

        if (current != null && isStacking && current.View != null)
        {
            current.View.LoseFocus(request.Parameters);
        }

        if (action.UseLoadingScreen)
        {
            IEnumerator show = ShowLoadingScreen(request.Parameters);
            while (show.MoveNext())
            {
                yield return show.Current;
            }
        }

        m_FromViewKey = current != null ? current.Key : null;

        OpenedView replaced = null;
        if (current != null && !isStacking)
        {
            IEnumerator close = CloseView(current);
            while (close.MoveNext())
            {
                yield return close.Current;
            }
            replaced = current;
        }

        OpenedView opened = new OpenedView();
        opened.Key = action.ViewKey;
        opened.UseLoadingScreen = action.UseLoadingScreen;
        opened.Replaced = replaced;

        IEnumerator display = DisplayView(opened, request.Parameters, request.Mode, action.UseLoadingScreen);
        while (display.MoveNext())
        {
            yield return display.Current;
        }
    }

    private IEnumerator RunClose(Request request)
    {
        OpenedView closing = Top;
        if (closing == null || (closing.Replaced == null && m_Views.Count < 2))
        {
            Debug.LogError("FlowManager: CLOSE refused, no view under the current one");
            yield break;
        }

        if (closing.UseLoadingScreen)
        {
            IEnumerator show = ShowLoadingScreen(request.Parameters);
            while (show.MoveNext())
            {
                yield return show.Current;
            }
        }

        m_FromViewKey = closing.Key;

        IEnumerator close = CloseView(closing);
        while (close.MoveNext())
        {
            yield return close.Current;
        }

        if (closing.Replaced != null)
        {
            // The view it replaced is loaded again, as it was opened.
            OpenedView reopened = new OpenedView();
            reopened.Key = closing.Replaced.Key;
            reopened.UseLoadingScreen = closing.Replaced.UseLoadingScreen;
            reopened.Replaced = closing.Replaced.Replaced;

            IEnumerator display = DisplayView(reopened, request.Parameters, request.Mode, closing.UseLoadingScreen);
            while (display.MoveNext())
            {
                yield return display.Current;
            }
        }
        else
        {
            Debug.Log(string.Format("FlowManager: view {0} gains focus", Top.Key));
            Top.View.GainFocus(request.Parameters);

            if (closing.UseLoadingScreen)
            {
                IEnumerator hide = HideLoadingScreen();
                while (hide.MoveNext())
                {
                    yield return hide.Current;
                }
            }
        }
    }

    /// <summary>
    /// Loads the view's scene, hands it the parameters, uncovers it and opens it.
    /// </summary>
    private IEnumerator DisplayView(OpenedView opened, Dictionary<string, object> parameters, LoadSceneMode mode, bool hideLoadingScreen)
    {
        if (mode == LoadSceneMode.Single)
        {
            // The engine unloads every other scene, and the views with them.
            m_Views.Clear();
        }

        // The engine loads the scene on a later frame; the view gets its parameters as soon as its
        // scene is loaded, before its objects start.
        bool isLoaded = false;
        AsyncOperation loading = SceneManager.LoadSceneAsync(opened.Key, mode);
        if (loading != null)
        {
            loading.completed += operation =>
            {
                OnSceneLoaded(opened, parameters);
                isLoaded = true;
            };
            while (!isLoaded)
            {
                yield return null;
            }
        }

        if (opened.View == null)
        {
            Debug.LogError(string.Format("FlowManager: scene {0} holds no view", opened.Key));
        }

        if (hideLoadingScreen)
        {
            IEnumerator hide = HideLoadingScreen();
            while (hide.MoveNext())
            {
                yield return hide.Current;
            }
        }

        // One frame so the scene's objects start before the view opens.
        yield return null;

        if (opened.View != null)
        {
            Debug.Log(string.Format("FlowManager: view {0} opened", opened.Key));
            opened.View.Open();
        }
    }

    private void OnSceneLoaded(OpenedView opened, Dictionary<string, object> parameters)
    {
        GameObject[] roots = SceneManager.GetSceneByName(opened.Key).GetRootGameObjects();
        for (int i = 0; i < roots.Length && opened.View == null; i++)
        {
            opened.View = roots[i].GetComponent<View>();
        }

        if (opened.View != null)
        {
            opened.View.Key = opened.Key;
            m_Views.Add(opened);
            Debug.Log(string.Format("FlowManager: view {0} loaded", opened.Key));
            opened.View.OnViewLoaded(parameters);
        }
    }

    private IEnumerator CloseView(OpenedView opened)
    {
        if (opened.View != null)
        {
            bool isClosed = false;
            opened.View.Close(() => isClosed = true);
            while (!isClosed)
            {
                yield return null;
            }
        }

        m_Views.Remove(opened);
        SceneManager.UnloadSceneAsync(opened.Key);
        Debug.Log(string.Format("FlowManager: view {0} closed", opened.Key));

        // The scene's objects are destroyed at the end of the frame.
        yield return null;
    }

    private IEnumerator ShowLoadingScreen(Dictionary<string, object> parameters)
    {
        LoadingScreen loadingScreen = LoadingScreen;
        if (loadingScreen == null)
        {
            yield break;
        }

        bool isShown = false;
        loadingScreen.Show(() => isShown = true, parameters);
        while (!isShown)
        {
            yield return null;
        }

        OnLoadingScreenShown.SafeInvoke();
    }

    private IEnumerator HideLoadingScreen()
    {
        LoadingScreen loadingScreen = LoadingScreen;
        if (loadingScreen == null)
        {
            yield break;
        }

        bool isHidden = false;
        loadingScreen.Hide(() => isHidden = true);
        while (!isHidden)
        {
            yield return null;
        }
    }

    #endregion
}
