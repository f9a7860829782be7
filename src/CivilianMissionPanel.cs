/*
 * Counts the civilians reported through UpdateMission and lights that many icons. The count is
 * reset on initialization and on a hard reset only. Bounce plays a scale punch, separate from the
 * count.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Evacuate-city panel: one icon lights up for each civilian saved.
/// </summary>
public class CivilianMissionPanel : MissionUIPanel
{
    #region Members

    [SerializeField]
    protected List<GameObject> m_CivilianIcons = new List<GameObject>();
    [SerializeField]
    protected Transform m_BounceTarget;

    protected int m_CurrentCivilianCount;
    protected Tweener m_BounceTweener;

    #endregion

    #region Properties / Accessors

    public override GameEnums.eGameType GameType
    {
        get { return GameEnums.eGameType.EVACUATE_CITY; }
    }

    public int CurrentCivilianCount
    {
        get { return m_CurrentCivilianCount; }
    }

    #endregion

    #region Public Methods

    public override void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
    {
        base.InitializeMission(character, level);
        SetCount(0);
    }

    public override void ResetMission(bool hardReset = false)
    {
        base.ResetMission(hardReset);
        // A soft reset keeps the civilians already saved.
        if (hardReset)
        {
            SetCount(0);
        }
    }

    public override void UpdateMission(float progressionRatio, float livesLeft = 0, CivilianContext civilian = null)
    {
        base.UpdateMission(progressionRatio, livesLeft, civilian);
        m_CurrentProgressionRatio = progressionRatio;

        // Each call with a civilian adds exactly one; calls without one only record progression.
        if (civilian != null)
        {
            SetCount(m_CurrentCivilianCount + 1);
        }
    }

    /// <summary>
    /// Punches the panel after the delay to show the new count.
    /// </summary>
    public void Bounce(float delay)
    {
        Transform target = m_BounceTarget != null ? m_BounceTarget : transform;
        if (m_BounceTweener != null)
        {
            // Completing the running punch first returns the scale to its rest value before the
            // new punch starts; OnKill then clears the field.
            m_BounceTweener.Kill(true);
        }
        m_BounceTweener = target.DOPunchScale(new Vector3(0.2f, 0.2f, 0f), 0.3f, 10, 1).SetDelay(delay).OnKill(() => { m_BounceTweener = null; });
    }

    #endregion

    #region Protected Methods

    protected void SetCount(int count)
    {
        m_CurrentCivilianCount = count;
        // Icons are lit in list order, for example count 3 with five icons shows icons 0 to 2; a
        // count above the icon count lights them all but is still kept.
        for (int i = 0; i < m_CivilianIcons.Count; i++)
        {
            if (m_CivilianIcons[i] != null)
            {
                m_CivilianIcons[i].SetActive(i < count);
            }
        }
    }

    #endregion
}
