/*
 * Applies theme accessories to a morbot through a Customizer, driven by notices from the
 * MorbotContext on the same object. Awake fills any unset reference with GetComponent and
 * registers this builder as an observer, and OnDestroy unregisters it. On "PuppetLoaded" it stores
 * the level and type, initializes the customizer the first time, then builds. "PuppetReskin"
 * updates only the type and rebuilds with the last stored level.
 */
using UnityEngine;



public class MorbotsBuilder : Observer
{
    [SerializeField]
    private CharacterCustomization.Customizer m_Customizer;
    [SerializeField]
    private MorbotContext m_MorbotContext;
    
    private GameEnums.eLevel m_LevelType;
    private MorbotContext.eMorbotType m_MorbotType;
    /// <summary>
    /// Makes sure Customizer.Initialize runs only on the first "PuppetLoaded" notice, even if the
    /// notice comes again.
    /// </summary>
    private bool m_Customized;

    #region Monobehaviour methods

    void Awake()
    {
        if (m_Customizer == null)
        {
            m_Customizer = GetComponent<CharacterCustomization.Customizer>();
        }

        if (m_MorbotContext == null)
        {
            m_MorbotContext = GetComponent<MorbotContext>();
        }

        m_MorbotContext.RegisterObserver(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_MorbotContext.UnregisterObserver(this);
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Only the leader gets a theme named after the level type.
    /// </summary>
    private void DoBuild()
    {
        // No personalization for common Morbot
        if (m_MorbotType == MorbotContext.eMorbotType.LEADER)
        {
            m_Customizer.EnableAllAccessoriesForTheme(m_LevelType.ToString());
        }
        else
        {
            // Set all to default theme
            m_Customizer.EnableAllAccessoriesForTheme(string.Empty);
        }
    }

    #endregion

    #region Observer implementation

    public override void OnNotify(ISubject aSubject, object aArgs)
    {
        base.OnNotify(aSubject, aArgs);

        if (aSubject is MorbotContext)
        {
            sNotification notification = (sNotification)aArgs;

            if (string.Equals(notification.Key, "PuppetLoaded"))
            {                
                // Get data
                m_LevelType = (GameEnums.eLevel)notification.args[1];
                // Argument 1 holds the level and argument 2 the bot type.
                m_MorbotType = (MorbotContext.eMorbotType)notification.args[2];

                if (!m_Customized)
                {
                    m_Customizer.Initialize();

                    m_Customized = true;
                }

                DoBuild();
            }
            else if (string.Equals(notification.Key, "PuppetReskin"))
            {
                // Get data
                m_MorbotType = (MorbotContext.eMorbotType)notification.args[0];

                // m_LevelType keeps its value from the last "PuppetLoaded" notice, or its default
                // if none has arrived yet.
                DoBuild();
            }

        }
    }

    #endregion
}
