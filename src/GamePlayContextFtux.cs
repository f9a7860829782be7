using System.Collections.Generic;
using UnityEngine;
using GameEnums;

/// <summary>
/// The tutorial game: its steps come one after another with a hint voice-over; a jump step stops
/// time until the player jumps; each step done collects its objective on the tutorial panel. At the
/// end (or on skip) the menu's tutorial state closes the game scene and saves the tutorial as done.
/// </summary>
public class GamePlayContextFtux : GamePlayContext
{
    #region Members
    [Header("Tutorial")]
    [SerializeField]
    protected List<eFtuxStep> m_Steps = new List<eFtuxStep>()
    {
        eFtuxStep.SEND_OBSTACLE,
        eFtuxStep.SINGLE_JUMP,
        eFtuxStep.DOUBLE_JUMP,
        eFtuxStep.COLLECT_HEARTS,
        eFtuxStep.TAKE_DAMAGE
    };
    [SerializeField]
    protected float m_DelayBetweenSteps = 3f;

    protected int m_CurrentStepIndex = -1;
    protected bool m_IsWaitingForPlayerInput;
    protected bool m_IsTutorialOver;
    protected Timer m_StepTimer = new Timer(0f);
    // The tutorial panel's objectives, one for each step.
    protected FtuxObjective[] m_Objectives;
    #endregion

    #region Properties / Accessors
    public bool IsWaitingForPlayerInput { get { return m_IsWaitingForPlayerInput; } }

    public eFtuxStep CurrentStep
    {
        get { return m_Steps[Mathf.Clamp(m_CurrentStepIndex, 0, m_Steps.Count - 1)]; }
    }
    #endregion

    #region Unity Life Cycle
    protected override void Update()
    {
        base.Update();
        m_StepTimer.Update();
    }

    protected override void OnDestroy()
    {
        UnhookCharacter();
        base.OnDestroy();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Back from the info menu: a step that waits for the player keeps the time stopped.
    /// </summary>
    public void OnFocusGain()
    {
        if (m_IsWaitingForPlayerInput)
        {
            SingletonComponent<TimeScaleController>.Instance.SetTimeScale(0f, 0f);
        }
    }

    public void OnSkipTutorial()
    {
        EndTutorial();
    }
    #endregion

    #region Protected Methods
    protected override void DoCustomInit()
    {
        base.DoCustomInit();

        m_CurrentStepIndex = -1;
        m_IsWaitingForPlayerInput = false;
        m_IsTutorialOver = false;
        m_Objectives = GameUI.Instance.MissionUIPanel.GetComponentsInChildren<FtuxObjective>(true);
        for (int i = 0; i < m_Objectives.Length; i++)
        {
            m_Objectives[i].Reset();
        }

        // The tutorial bot shows hits but never runs out of lives.
        CurrentCharacter.FtuxInvincible = true;
        CurrentCharacter.OnCharacterSubStateBeginDelegate += OnCharacterSubStateBegin;

        m_StepTimer.m_OnDone = NextStep;
        m_StepTimer.Start(m_DelayBetweenSteps);
    }

    protected virtual void NextStep()
    {
        m_CurrentStepIndex++;
        if (m_CurrentStepIndex >= m_Steps.Count)
        {
            EndTutorial();
            return;
        }

        PlayStepVoiceOver(VoiceOverDataUtils.GetFTUXStepHintVO(CurrentStep));

        if (CurrentStep == eFtuxStep.SINGLE_JUMP || CurrentStep == eFtuxStep.DOUBLE_JUMP)
        {
            m_IsWaitingForPlayerInput = true;
            SingletonComponent<TimeScaleController>.Instance.SetTimeScale(0f, 0.15f);
        }
        else
        {
            m_StepTimer.m_OnDone = CompleteStep;
            m_StepTimer.Start(m_DelayBetweenSteps);
        }
    }

    protected virtual void CompleteStep()
    {
        if (m_IsWaitingForPlayerInput)
        {
            m_IsWaitingForPlayerInput = false;
            SingletonComponent<TimeScaleController>.Instance.SetTimeScale(1f, 0.15f);
        }

        PlayStepVoiceOver(VoiceOverDataUtils.GetFTUXCompletedStepHintVO(CurrentStep));
        if (m_CurrentStepIndex < m_Objectives.Length)
        {
            m_Objectives[m_CurrentStepIndex].Collect();
        }

        m_StepTimer.m_OnDone = NextStep;
        m_StepTimer.Start(m_DelayBetweenSteps);
    }

    /// <summary>
    /// The step's move done by the player completes it.
    /// </summary>
    protected void OnCharacterSubStateBegin(string subStateId)
    {
        if (m_IsTutorialOver || m_CurrentStepIndex < 0 || m_CurrentStepIndex >= m_Steps.Count)
        {
            return;
        }

        bool done = false;
        switch (CurrentStep)
        {
            case eFtuxStep.SINGLE_JUMP:
                done = m_IsWaitingForPlayerInput && subStateId == (string)eCharacterSubStateId.JUMPING;
                break;
            case eFtuxStep.DOUBLE_JUMP:
                done = m_IsWaitingForPlayerInput && subStateId == (string)eCharacterSubStateId.DOUBLE_JUMPING;
                break;
        }

        if (done)
        {
            CompleteStep();
        }
    }

    /// <summary>
    /// The menu's tutorial state (loaded under the game scene) saves the tutorial as done and closes
    /// the game scene.
    /// </summary>
    protected virtual void EndTutorial()
    {
        if (m_IsTutorialOver)
        {
            return;
        }
        m_IsTutorialOver = true;
        m_IsWaitingForPlayerInput = false;
        m_StepTimer.Stop();
        UnhookCharacter();

        FTUXDisasterMenuState ftuxMenuState = FindObjectOfType<FTUXDisasterMenuState>();
        if (ftuxMenuState != null)
        {
            ftuxMenuState.ExitTutorial();
        }
        else
        {
            SingletonComponent<TimeScaleController>.Instance.SetTimeScale(1f, 0f);
            Debug.LogError("No tutorial menu state to return to");
        }
    }

    /// <summary>
    /// Some steps have no line (an empty name).
    /// </summary>
    protected void PlayStepVoiceOver(string voName)
    {
        if (!string.IsNullOrEmpty(voName))
        {
            VOController.PlayVoiceOver(voName);
        }
    }

    protected void UnhookCharacter()
    {
        for (int i = 0; i < m_Characters.Count; i++)
        {
            if (m_Characters[i] != null)
            {
                m_Characters[i].OnCharacterSubStateBeginDelegate -= OnCharacterSubStateBegin;
            }
        }
    }
    #endregion
}
