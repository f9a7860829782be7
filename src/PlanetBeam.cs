/*
 * Beam tied to one level whose visibility is persisted under a per-level save key. Show first
 * restores the saved state with no animation. If the level was just completed while the beam is
 * shown, or just unlocked while it is hidden, Show flips the saved flag and schedules the opposite
 * transition through CoroutineRunner delays. Animated transitions call m_OnAnimationDone after the
 * animation length plus a fixed wait, and Planet uses that call to end the beam sequence.
 */
using System;
using System.Collections;
using UnityEngine;
using CoroutineUtils;

public class PlanetBeam : MonoBehaviour
{
    /// <summary>
    /// The key is this prefix followed by m_Level.ToString(), so each level keeps its own shown
    /// flag.
    /// </summary>
    protected const string PLANET_BEAM_SAVE_KEY = "PlanetBeamStatus";
    /// <summary>
    /// In seconds: this delays the appearance and pads each animated transition before the callback
    /// fires.
    /// </summary>
    protected const float ANIMATION_WAIT_TIME = 1.5f;

    // Public variables
    public Action m_OnAnimationDone;

    // Protected variables    
    [SerializeField]
    protected GameEnums.eLevel m_Level;
    [SerializeField]
    protected AnimationDataController m_Animation;    
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_AppearanceAnimationData;
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_ShowLoopAnimationData;
    [SerializeField]
    protected AnimationDataController.PlayerAnimationData m_DisappearanceAnimationData;
    protected bool m_ShownStatus;

    // Coroutines
    private IEnumerator m_Coroutine;

    protected void OnDestroy()
    {
        m_OnAnimationDone = null;
    }

    public void Show()
    {
        LoadShownStatus();
        if (m_ShownStatus)
        {
            ShowBeam(false);
            if (IsCurrentLevelGotCompleted())
            {
                // The hidden state is saved before the hide animation plays. The hide starts after
                // one length of the loop animation.
                SaveManager.Instance.Save(PLANET_BEAM_SAVE_KEY + m_Level.ToString(), false);
                CoroutineRunner.DelayedInvokation(AnimateHideBeam, m_Animation.GetAnimationLength(m_ShowLoopAnimationData));
            }
        }
        else
        {
            HideBeam(false);
            if (IsCurrentLevelGotUnlocked())
            {
                // Saved as shown immediately; the appearance animation starts 1.5 seconds later.
                SaveManager.Instance.Save(PLANET_BEAM_SAVE_KEY + m_Level.ToString(), true);
                CoroutineRunner.DelayedInvokation(AnimateShowBeam, ANIMATION_WAIT_TIME);
            }
        }
    }

    public void Stop()
    {
        m_Animation.StopAnimation();
    }

    protected void LoadShownStatus()
    {
        m_ShownStatus = SaveManager.Instance.Load(PLANET_BEAM_SAVE_KEY + m_Level.ToString(), false);
    }

    protected bool IsCurrentLevelGotUnlocked()
    {
        // True only when the level the manager reports as unlocked is this beam's level.
        return DisasterManager.Instance.CheckUnlockedStatus() == m_Level;
    }

    protected bool IsCurrentLevelGotCompleted()
    {
        // Needs both conditions: the session's current city must be this level, and the manager
        // must report it completed.
        return DisasterManager.Instance.CurrentLevelData.CityType == m_Level &&
               DisasterManager.Instance.IsCurrentLevelCompleted();
    }

    protected void AnimateShowBeam()
    {
        ShowBeam(true);
        AudioManager.Instance.PlaySFX("TRR_MM_MachineLaser", false, 0f, 1f);
    }

    protected void ShowBeam(bool animate)
    {
        m_Animation.gameObject.SetActive(true);
        if (animate)
        {
            m_Animation.PlayAnimation(m_AppearanceAnimationData, null, true);
            // The callback fires after the clip length plus 1.5 s; for example, a 2 s appearance
            // calls back at 3.5 s.
            CoroutineRunner.DelayedInvokation(OnAnimationDone, m_Animation.GetAnimationLength(m_AppearanceAnimationData) + ANIMATION_WAIT_TIME);
        }
        else
        {
            // Instant path: the loop plays with no callback, so Planet is not notified.
            m_Animation.PlayAnimation(m_ShowLoopAnimationData, null, true);
        }
    }

    protected void AnimateHideBeam()
    {
        HideBeam(true);
    }

    protected void HideBeam(bool animate)
    {
        if (animate)
        {
            m_Animation.PlayAnimation(m_DisappearanceAnimationData, null, true);
            CoroutineRunner.DelayedInvokation(OnAnimationDone, m_Animation.GetAnimationLength(m_DisappearanceAnimationData) + ANIMATION_WAIT_TIME);
        }
        else
        {
            // Instant hide only deactivates the object, with no animation and no callback.
            m_Animation.gameObject.SetActive(false);
        }
    }

    protected void OnAnimationDone()
    {
        m_OnAnimationDone.SafeInvoke();
    }
}
