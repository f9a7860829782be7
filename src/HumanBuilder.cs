using System;
using UnityEngine;
using TelraTia.BudgeAnimations;

/// <summary>
/// Puppet of a civilian: holds a male and a female body and shows the one of its theme.
/// </summary>
public class HumanBuilder : MonoBehaviour
{
    #region Enums
    public enum eThemeKeys
    {
        Male,
        Female
    }
    #endregion

    #region Members
    [SerializeField]
    protected BudgeAnimator m_Animator = null;
    [SerializeField]
    protected GameObject m_MaleBody = null;
    [SerializeField]
    protected GameObject m_FemaleBody = null;
    [SerializeField]
    protected HumanCustomizations m_Customizations = null;

    protected eThemeKeys m_Theme = eThemeKeys.Male;
    #endregion

    #region Properties
    public BudgeAnimator Animator { get { return m_Animator; } }
    public eThemeKeys Theme { get { return m_Theme; } }
    #endregion

    #region Unity Life Cycle
    /// <summary>
    /// The anchors of the puppet's parts are indexed once per puppet.
    /// </summary>
    protected void Awake()
    {
        m_Customizations.Init();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// An empty theme picks a gender at random, so the crowd of civilians is mixed.
    /// </summary>
    public void SetupHuman(string theme)
    {
        if (string.IsNullOrEmpty(theme))
        {
            m_Theme = (UnityEngine.Random.Range(0, 2) == 0) ? eThemeKeys.Male : eThemeKeys.Female;
        }
        else
        {
            m_Theme = (eThemeKeys)Enum.Parse(typeof(eThemeKeys), theme, true);
        }

        if (m_MaleBody != null)
        {
            m_MaleBody.SetActive(m_Theme == eThemeKeys.Male);
        }
        if (m_FemaleBody != null)
        {
            m_FemaleBody.SetActive(m_Theme == eThemeKeys.Female);
        }
    }
    #endregion
}
