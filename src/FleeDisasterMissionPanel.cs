/*
 * Keeps a filler shader's right edge at the character icon's x position, so the filled span grows
 * with progression. InitializeMission destroys any disaster icon left from an earlier mission and
 * anchors the filler to the transformer icon. Each update and reset then writes the anchor's x
 * into the shader.
 */
using UnityEngine;

/// <summary>
/// Time line with a filler behind the character icon, coloured like the disaster the bots flee.
/// </summary>
public class FleeDisasterMissionPanel : TimeLineMissionPanel
{
    #region Members

    protected const string FILLER_RIGHT_PROPERTY = "_PositionRight";

    [SerializeField]
    protected Renderer m_Filler;
    [SerializeField]
    protected Renderer m_StartFiller;
    [SerializeField]
    protected Transform m_DisasterIconAnchor;

    protected GameObject m_DisasterIcon;
    protected Transform m_FillerRightAnchor;

    #endregion

    #region Public Methods

    public override void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
    {
        base.InitializeMission(character, level);

        if (m_DisasterIcon != null)
        {
            Destroy(m_DisasterIcon);
            m_DisasterIcon = null;
        }
        // Until this runs, UpdateFiller does nothing.
        m_FillerRightAnchor = m_TransformerIcon.transform;
    }

    public override void UpdateMission(float progressionRatio, float livesLeft = 0, CivilianContext civilian = null)
    {
        base.UpdateMission(progressionRatio, livesLeft, civilian);
        UpdateFiller();
    }

    public override void ResetMission(bool hardReset = false)
    {
        base.ResetMission(hardReset);

        m_CurrentProgressionRatio = 0f;
        // The icon goes back to the meter's start before UpdateFiller, so the filler shrinks with
        // it.
        m_TransformerIcon.transform.position = m_MeterBegin.position;
        UpdateFiller();
    }

    #endregion

    #region Protected Methods

    protected void UpdateFiller()
    {
        if (m_Filler != null && m_FillerRightAnchor != null)
        {
            // This is a world-space x value, not a ratio.
            m_Filler.material.SetFloat(FILLER_RIGHT_PROPERTY, m_FillerRightAnchor.position.x);
        }
    }

    #endregion
}
