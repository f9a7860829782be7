/*
 * Base timeline panel. The transformer icon moves along a straight line from m_MeterBegin at
 * progress 0 to m_MeterEnd at progress 1, the rescue icon sits at the end, and the transformer
 * shows a face sprite for the current character. Subclasses can shake an icon through one shared
 * tween.
 */
using DG.Tweening;
using UnityEngine;

public class TimeLineMissionPanel : MissionUIPanel
{
    #region Class Variables

    protected const string FACE_ICON_PREFIX = "Face";
    protected const string ICON_SHAKING_KEY_SUFFIX = "ShakeIcons";

    #region Editor Fields

    [SerializeField]
    protected Transform m_MeterBegin, m_MeterEnd;

    [SerializeField]
    protected AlriLix m_TransformerIcon, m_RescueIcon;
    #endregion

    #region Tweeners

    protected Tweener m_Tweener;
    #endregion

    protected float m_LineLength;

    #endregion

    #region Class Methods
    public override void InitializeMission(GameEnums.eCharacters character, GameEnums.eLevel level)
    {
        base.InitializeMission(character, level);
        m_LineLength = Vector3.Distance(m_MeterBegin.position, m_MeterEnd.position);
        UpdateCharacterSprite(character);
        m_TransformerIcon.transform.position = m_MeterBegin.position;
        m_RescueIcon.transform.position = m_MeterEnd.position;
    }
    public override void UpdateMission(float progressionRatio, float livesLeft = 0, CivilianContext civilian = null)
    {
        base.UpdateMission(progressionRatio, livesLeft, civilian);
        m_CurrentProgressionRatio = progressionRatio;
        // Sets the position directly, without tweening; a ratio of 0.25 puts the icon a quarter of
        // the way along the line.
        Vector3 lerpedPosition = Vector3.Lerp(m_MeterBegin.position, m_MeterEnd.position, progressionRatio);
        m_TransformerIcon.transform.position = lerpedPosition;
    }
    public override void ResetMission(bool hardReset = false)
    {
        base.ResetMission(hardReset);
        UpdateCharacterSprite(GamePlayContext.Instance.CurrentCharacter.CharacterId);
    }
    protected virtual void UpdateCharacterSprite(GameEnums.eCharacters character)
    {
        // The sprite name is the prefix followed by the character's transformer name.
        m_TransformerIcon.SwitchSprite(FACE_ICON_PREFIX + GenericFunctions.GetTransformerNameFromEnum(character));
    }
    protected static readonly Vector3 DEFAULT_SHAKE_STRENGTH = new Vector3(8, 8, 0);
    /// <summary>
    /// Only one shake runs at a time: a new one kills the current shake, even if it is on another
    /// icon. The defaults give a 100 s shake with vibrato 10 and randomness 90, fading out and
    /// looping forever (-1); the id is the target's name plus the suffix.
    /// </summary>
    protected virtual void ShakeIcon(Transform target, Vector3 shakeStrength, float duration = 100f, int numberOfLoops = -1)
    {
        string tag = target.name + ICON_SHAKING_KEY_SUFFIX;
        if (m_Tweener != null)
        {
            m_Tweener.Kill(false);
        }
        m_Tweener = target.
            DOShakePosition(duration, shakeStrength, 10, 90, false, true)
            .SetId(tag)
            .SetLoops(numberOfLoops)
            .OnKill(() => { m_Tweener = null; });
    }
    /// <summary>
    /// Ignores target and kills whichever shake is current.
    /// </summary>
    protected virtual void StopIconShake(Transform target)
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill(false);
        }
    }
    #endregion
}
