/*
 * Moves and scales one transform between scene anchors to place a morbot: an intro run and flight,
 * then placement driven by a ratio along a start-to-end path, with an extra trail-off leg. While
 * the intro flag is set, ratio updates are dropped; only the delayed callbacks from the intro
 * sequences clear it. Position and scale are always interpolated together from the same ratio.
 */
using UnityEngine;
using DG.Tweening;
using CoroutineUtils;

public class MorbotAnchor : MonoBehaviour
{
    /// <summary>
    /// The first 0.75 of the placement ratio spans start to end anchor; trail-off bots use the
    /// remaining 0.25 to go from end anchor to trail-off anchor.
    /// </summary>
    private const float GROUP_MAX_RATIO = 0.75f;
    private const float TRAIL_OFF_RATIO = 0.25f;

    [SerializeField] private Transform m_StartAnchor = null;
    [SerializeField] private Transform m_EndAnchor = null;
    [SerializeField] private Transform m_CurrentTransform = null;
    [SerializeField] private Transform m_TrailOffAnchor = null;
    [SerializeField] private Transform m_IntroStartAnchor = null;
    [SerializeField] private Transform m_IntroEndAnchor = null;
    private GameObject m_Morbot;
    private bool m_IntroSequenceStarted = false;
    private bool m_IsTransitioning;
    private float m_CurrentPlacementRatio = 0f;

    public Transform CurrentTransform { get { return m_CurrentTransform; } }
    public bool IsTransitioning
    {
        get
        {
            return m_IsTransitioning;
        }
        set
        {
            m_IsTransitioning = value;
        }
    }
    public GameObject Morbot
    {
        get
        {
            return m_Morbot;
        }
        set
        {
            m_Morbot = value;
        }
    }

    private void OnDestroy()
    {
        m_Morbot = null;
        m_StartAnchor = null;
        m_EndAnchor = null;
        m_CurrentTransform = null;
        m_TrailOffAnchor = null;
        m_IntroStartAnchor = null;
        m_IntroEndAnchor = null;
    }

    public void Initialize()
    {
        m_CurrentPlacementRatio = 0f;
        m_CurrentTransform.position = m_IntroStartAnchor.transform.position;
        m_CurrentTransform.localScale = m_IntroStartAnchor.transform.localScale;
        // Leaves the intro flag set, so ratio updates stay ignored until an intro sequence's
        // delayed reset clears it.
        m_IntroSequenceStarted = true;
    }

    /// <summary>
    /// Two linear legs: intro start to intro end over runningTime, then to the start anchor over
    /// flyingTime. The flag clears flyingTime times 1.1 after the second leg begins, e.g. 2.2 for a
    /// flyingTime of 2, so ratio placement resumes only after that leg's duration.
    /// </summary>
    public void StartIntroSequence(float runningTime, float flyingTime)
    {
        m_IntroSequenceStarted = true;
        m_CurrentTransform.position = m_IntroStartAnchor.transform.position;
        m_CurrentTransform.localScale = m_IntroStartAnchor.transform.localScale;
        m_CurrentTransform.DOMove(m_IntroEndAnchor.position, runningTime).SetEase(Ease.Linear).OnComplete(() => 
        {
            m_CurrentTransform.DOMove(m_StartAnchor.transform.position, flyingTime).SetEase(Ease.Linear);
            CoroutineRunner.DelayedInvokation(() => {
                m_IntroSequenceStarted = false;
            }, flyingTime * 1.1f);
        });
    }

    /// <summary>
    /// During an intro the call is dropped, not queued, so the ratio keeps its previous value.
    /// </summary>
    public void UpdateCurrentTransform(float newRatio, bool isTrailOffBot = false)
    {
        if (!m_IntroSequenceStarted)
        {
            m_CurrentPlacementRatio = newRatio;
            UpdateCurrentTransform(isTrailOffBot);
        }
    }

    public void GoBackToStartAnchor(float duration)
    {
        m_CurrentTransform.DOMove(m_StartAnchor.transform.position, duration).SetEase(Ease.Linear);
        // The ratio resets at once, not when the tween ends.
        m_CurrentPlacementRatio = 0f;
    }

    private void UpdateCurrentTransform(bool isTrailOffBot)
    {
        if (isTrailOffBot && m_CurrentPlacementRatio > GROUP_MAX_RATIO)
        {
            // Example: ratio 0.875 gives (0.875 - 0.75) / 0.25 = 0.5, halfway from end to
            // trail-off anchor; 1 reaches the trail-off anchor and larger values extrapolate past
            // it.
            float ratio = (m_CurrentPlacementRatio - GROUP_MAX_RATIO) / TRAIL_OFF_RATIO;

            m_CurrentTransform.position = m_EndAnchor.position + (m_TrailOffAnchor.position - m_EndAnchor.position) * ratio;
            m_CurrentTransform.localScale = m_EndAnchor.localScale + (m_TrailOffAnchor.localScale - m_EndAnchor.localScale) * ratio;
        }
        else
        {
            // Example: ratio 0.3 gives 0.4 of the way from start to end; 0.75 or more pins it at
            // the end anchor. Negative ratios are not clamped.
            float ratio = (m_CurrentPlacementRatio >= GROUP_MAX_RATIO) ? 1f : m_CurrentPlacementRatio / GROUP_MAX_RATIO;

            m_CurrentTransform.position = m_StartAnchor.position + (m_EndAnchor.position - m_StartAnchor.position) * ratio;
            m_CurrentTransform.localScale = m_StartAnchor.localScale + (m_EndAnchor.localScale - m_StartAnchor.localScale) * ratio;
        }
    }

    /// <summary>
    /// Performs the intro's second leg and delayed flag reset on their own, for a given duration.
    /// </summary>
    private void IntroSequencePart2(float time)
    {
        m_CurrentTransform.DOMove(m_StartAnchor.transform.position, time).SetEase(Ease.Linear);
        CoroutineRunner.DelayedInvokation(() => {
            m_IntroSequenceStarted = false;
        }, time * 1.1f);
    }
}
