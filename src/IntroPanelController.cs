/*
 * Builds one or three intro panels, each paired with a viewer camera that renders a target
 * position into that panel's texture, and plays them as a timed sequence. CreateIntroPanels spawns
 * the fade controller once, then rebuilds or only repositions the panels depending on whether the
 * target count changed. StartIntro fades in, ShowNextPanel shows panels one per SHOW_PANEL_DELAY,
 * then after a wait HideNextPanel hides them in reverse. When panel 0 finishes hiding, the fade
 * goes out and the done callback runs once. The two chained callbacks share the panel index and
 * played flag.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;
using CoroutineUtils;

/// <summary>
/// Manages the spawn of Intro Panels and Viewers;
/// </summary>
public class IntroPanelController
{
    protected const string INTRO_CAMERA_PATH = "Prefabs/Game/IntroPanels/IntroViewer";
    protected const string INTRO_PANEL_SMALL_PATH = "Prefabs/Game/IntroPanels/IntroPanelSmall";
    protected const string INTRO_PANEL_LARGE_PATH = "Prefabs/Game/IntroPanels/IntroPanelLarge";
    protected const string INTRO_FADE_CONTROLLER_PATH = "Prefabs/Game/IntroPanels/IntroFadeController";
    protected const float SHOW_PANEL_DELAY = 0.25f;
    protected const float MIN_IN_BETWEEN_WAIT_TIME = 2f;

    protected class PanelData
    {
        public PanelData(Vector3 position, Vector3 offset)
        {
            m_Position = position;
            m_Offset = offset;
        }

        public Vector3 m_Position;
        public Vector3 m_Offset;
    }

    /// <summary>
    /// Each entry pairs a world position with the offset the panel uses when hidden, matched to
    /// targets by index; only counts 1 and 3 have layouts.
    /// </summary>
    protected static readonly List<PanelData> m_ThreePanelPositions = new List<PanelData>()
    {
        new PanelData(new Vector3(-350f, 0f, -200f), new Vector3(1550f, 0f, 0f)),
        new PanelData(new Vector3(0f, 0f, -200f), new Vector3(1250f, 0f, 0f)),
        new PanelData(new Vector3(350f, 0f, -200f), new Vector3(900f, 0f, 0f))
    };
    protected static readonly List<PanelData> m_OnePanelPosition = new List<PanelData>()
    {
        new PanelData(new Vector3(0f, 0f, -200f), new Vector3(2000f, 0f, 0f))
    };

    protected List<Vector3> m_Targets;
    protected List<IntroViewer> m_PanelViewers;
    protected List<IntroUIPanel> m_Panels;
    protected IntroFadeController m_FadeController;
    protected int m_CurrentPanelIndex = 0;
    protected float m_HidePanelDelay;
    protected System.Action m_OnPanelSequenceDone;
    /// <summary>
    /// Makes the in and out sounds play once per sequence: set on the first show step, cleared on
    /// the first hide step.
    /// </summary>
    private bool m_PanelPlayed = false;

    #region Properties
    public System.Action OnPanelSequenceDone
    {
        set
        {
            m_OnPanelSequenceDone = value;
        }
    }

    public List<Vector3> Targets
    {
        get
        {
            return m_Targets;
        }
    }
    #endregion

    #region MonoBehaviour Overrides
    void OnDestroy()
    {
        m_OnPanelSequenceDone = null;
    }
    #endregion

    #region Public Methods
    public void CreateIntroPanels(List<Vector3> targets, Transform parent)
    {
        if (m_FadeController == null)
        {
            // Created only once and kept across rebuilds; CleanUpPanelsAndViewers does not destroy
            // it.
            m_FadeController = GameObject.Instantiate(Resources.Load<IntroFadeController>(INTRO_FADE_CONTROLLER_PATH));
            m_FadeController.transform.parent = parent;
            m_FadeController.transform.localPosition = new Vector3(0, 0, -1);
            m_FadeController.Initialize();
        }

        // Destroy current panels and re-spawn if target count changed.
        if (m_Panels != null)
        {
            // Prefab and layout depend on the count, so a change rebuilds everything, while the
            // same count only moves the viewers to the new targets.
            if (m_Panels.Count != targets.Count)
            {
                CleanUpPanelsAndViewers();
                CreatePanelsAndViewers(targets, parent);
            }
            else
            {
                UpdateViewerPosition(targets);
            }
        }
        else
        {
            CreatePanelsAndViewers(targets, parent);
        }
    }

    public void StartIntro(System.Action onDone)
    {
        m_PanelPlayed = false;
        m_OnPanelSequenceDone = onDone;

        m_FadeController.FadeIn(0.65f);
        // Panels start 0.75 s after the 0.65 s fade-in begins, so the backdrop has finished fading
        // in first.
        CoroutineRunner.DelayedInvokation(ShowNextPanel, 0.75f);
    }

    public void CleanUp()
    {
        CleanUpPanelsAndViewers();
    }
    #endregion

    #region Helper Methods
    protected void CleanUpPanelsAndViewers()
    {
        // Panels and viewers are destroyed by a shared index, so both lists must have the same
        // length.
        for (int i = 0; i < m_Panels.Count; ++i)
        {
            GameObject.Destroy(m_Panels[i].gameObject);
            GameObject.Destroy(m_PanelViewers[i].gameObject);
        }
        m_Panels.Clear();
        m_PanelViewers.Clear();

        m_CurrentPanelIndex = 0;
    }

    protected void ShowNextPanel()
    {
        if (!m_PanelPlayed)
        {
            if (m_Panels.Count > 1)
            {
                AudioManager.Instance.PlaySFX("TRR_IG_PannelsIN");
            }
            else
            {
                AudioManager.Instance.PlaySFX("TRR_IG_SinglePannelIN");
            }
            m_PanelPlayed = true;
        }

        if (m_CurrentPanelIndex < m_Panels.Count)
        {
            // Clears any completion callback left from an earlier sequence, so only the hide of
            // panel 0 ends this one.
            m_Panels[m_CurrentPanelIndex].PanelAnimationComplete = null;
            m_Panels[m_CurrentPanelIndex].Show(true, true);
            ++m_CurrentPanelIndex;

            // Reschedules itself until every panel is shown; three panels appear 0, 0.25 and 0.5 s
            // after the first call.
            CoroutineRunner.DelayedInvokation(ShowNextPanel, SHOW_PANEL_DELAY);
        }
        else
        {
            // All shown: point back at the last panel and wait its animation time plus 2 s before
            // hiding in reverse.
            m_CurrentPanelIndex = m_Panels.Count - 1;
            CoroutineRunner.DelayedInvokation(HideNextPanel, m_Panels[m_CurrentPanelIndex].m_AnimationDuration + MIN_IN_BETWEEN_WAIT_TIME);
        }
    }

    protected void HideNextPanel()
    {
        if (m_PanelPlayed)
        {
            if (m_Panels.Count > 1)
            {
                AudioManager.Instance.PlaySFX("TRR_IG_PannelsOUT");
            }
            else
            {
                AudioManager.Instance.PlaySFX("TRR_IG_SinglePannelOUT");
            }
            m_PanelPlayed = false;
        }

        if (m_CurrentPanelIndex >= 0)
        {
            // Finish the sequence when the last panel animation is complete
            if (m_CurrentPanelIndex == 0)
            {
                // Panel 0 is hidden last, so its hide completion triggers
                // OnLastPanelAnimationDone.
                m_Panels[m_CurrentPanelIndex].PanelAnimationComplete = OnLastPanelAnimationDone;
            }

            m_Panels[m_CurrentPanelIndex].Hide(true, true);
            --m_CurrentPanelIndex;
            // After panel 0 the index is -1, so this last scheduled call does nothing and the
            // chain stops.
            CoroutineRunner.DelayedInvokation(HideNextPanel, SHOW_PANEL_DELAY);
        }
    }

    protected virtual void OnLastPanelAnimationDone(bool hidden)
    {
        m_FadeController.FadeOut(SHOW_PANEL_DELAY);

        if (m_OnPanelSequenceDone != null)
        {
            m_OnPanelSequenceDone();
            // Cleared after invoking so the callback fires at most once per StartIntro.
            m_OnPanelSequenceDone = null;
        }

        m_CurrentPanelIndex = 0;
    }

    protected void CreatePanelsAndViewers(List<Vector3> targets, Transform parent)
    {
        m_CurrentPanelIndex = 0;
        m_Targets = targets;

        string panelPath = string.Empty;
        List<PanelData> panelPositions = null;

        // Any count other than 1 or 3 logs an error and returns before building, leaving the panel
        // and viewer lists as they were.
        switch (m_Targets.Count)
        {
            case 3:
                panelPath = INTRO_PANEL_SMALL_PATH;
                panelPositions = m_ThreePanelPositions;
                break;
            case 1:
                panelPath = INTRO_PANEL_LARGE_PATH;
                panelPositions = m_OnePanelPosition;
                break;
            default:
                Debug.LogError("Target count unsupported");
                return;
        }

        m_Panels = new List<IntroUIPanel>();
        m_PanelViewers = new List<IntroViewer>();

        IntroUIPanel panelRef = Resources.Load<IntroUIPanel>(panelPath);
        IntroViewer viewerRef = Resources.Load<IntroViewer>(INTRO_CAMERA_PATH);

        for (int i = 0; i < m_Targets.Count; ++i)
        {
            IntroPanelController.PanelData panelToggers = panelPositions[i];

            IntroUIPanel panel = GameObject.Instantiate(panelRef);
            panel.transform.position = panelToggers.m_Position;
            // The offset is stored as the panel's hidden displacement, and HideImmediate then puts
            // it in that hidden state before the sequence shows it.
            panel.m_HiddenPositionDiff = panelToggers.m_Offset;
            panel.Init();
            panel.HideImmediate();
            m_Panels.Add(panel);
            panel.transform.parent = parent;

            IntroViewer viewer = GameObject.Instantiate(viewerRef);
            viewer.transform.parent = parent;
            // The viewer renders target i into this panel's own texture.
            viewer.Init(panel.RenderTexture, m_Targets[i]);
            m_PanelViewers.Add(viewer);
        }
    }

    protected void UpdateViewerPosition(List<Vector3> targets)
    {
        m_Targets = targets;
        for (int i = 0; i < m_Targets.Count; ++i)
        {
            m_PanelViewers[i].UpdatePosition(m_Targets[i]);
        }
    }
    #endregion
}
