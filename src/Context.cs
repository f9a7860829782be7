using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state machine: its states are the State components on its GameObject and children (not those
/// of a nested context). The current state is updated every frame; when it is done and names a next
/// state, the context moves to that state. Observers may register to the context.
/// </summary>
public class Context : MonoBehaviour, ISubject
{
    #region Members

    protected State m_CurrentState;
    protected TypeSafeEnum m_PreviousStateId;
    protected List<State> m_States;

    private readonly ObserverList m_Observers = new ObserverList();

    #endregion

    #region Properties

    public State CurrentState
    {
        get { return m_CurrentState; }
    }

    public TypeSafeEnum PreviousStateId
    {
        get { return m_PreviousStateId; }
    }

    #endregion

    #region Unity Life Cycle

    protected virtual void Awake()
    {
        FindStates();
    }

    protected virtual void Update()
    {
        UpdateState();
    }

    protected virtual void LateUpdate()
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.LateUpdateState();
        }
    }

    protected virtual void OnDestroy()
    {
        m_Observers.Clear();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Leaves the current state (OnEnd) and enters the state with the given id (OnBegin). An id that
    /// matches no state leaves the context with no current state.
    /// </summary>
    public virtual void SetCurrentState(string stateId)
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.OnEnd();
            m_PreviousStateId = string.IsNullOrEmpty(m_CurrentState.StateId) ? null : (TypeSafeEnum)m_CurrentState.StateId;
        }

        m_CurrentState = GetState(stateId);

        if (m_CurrentState != null)
        {
            m_CurrentState.AssignContext(this);
            m_CurrentState.OnBegin();
        }
    }

    /// <summary>
    /// Looked up among the context's current states, so states added after Awake are found too.
    /// </summary>
    public State GetState(string stateId)
    {
        FindStates();

        for (int i = 0; i < m_States.Count; i++)
        {
            if (m_States[i].StateId == stateId)
            {
                return m_States[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Moves on from a finished state, then updates the current one.
    /// </summary>
    public virtual void UpdateState()
    {
        if (m_CurrentState == null)
        {
            return;
        }

        if (m_CurrentState.IsDone && !string.IsNullOrEmpty(m_CurrentState.GetNextStateId()))
        {
            SetCurrentState(m_CurrentState.GetNextStateId());
        }

        if (m_CurrentState != null)
        {
            m_CurrentState.UpdateState();
        }
    }

    public void RegisterObserver(IObserver observer)
    {
        m_Observers.Register(observer);
    }

    public void UnregisterObserver(IObserver observer)
    {
        m_Observers.Unregister(observer);
    }

    public void NotifyObservers(sNotification notification)
    {
        m_Observers.Notify(this, notification);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Collects the states that belong to this context and gives them the context.
    /// </summary>
    protected virtual void FindStates()
    {
        m_States = new List<State>();
        State[] states = GetComponentsInChildren<State>(true);
        for (int i = 0; i < states.Length; i++)
        {
            if (OwnerOf(states[i]) == this)
            {
                m_States.Add(states[i]);
                states[i].AssignContext(this);
            }
        }
    }

    #endregion

    #region Private Methods

    private static Context OwnerOf(State state)
    {
        Transform current = state.transform;
        while (current != null)
        {
            Context context = current.GetComponent<Context>();
            if (context != null)
            {
                return context;
            }
            current = current.parent;
        }
        return null;
    }

    #endregion
}
