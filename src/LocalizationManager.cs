using UnityEngine;

/// <summary>
/// The language the game speaks: the device's language, as a language code for the voice-overs.
/// </summary>
public class LocalizationManager
{
    #region Members

    private const string DEFAULT_LANGUAGE_CODE = "en";

    private static LocalizationManager s_Instance;

    #endregion

    #region Properties

    public static LocalizationManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new LocalizationManager();
            }
            return s_Instance;
        }
    }

    public SystemLanguage CurrentSystemLanguage
    {
        get { return Application.systemLanguage; }
    }

    /// <summary>
    /// Code of the current language; languages the game has no voice for fall back to English.
    /// </summary>
    public string Language
    {
        get { return GetLanguageCodeFromSystemLanguage(CurrentSystemLanguage, DEFAULT_LANGUAGE_CODE); }
    }

    #endregion

    #region Public Methods

    public string GetLanguageCodeFromSystemLanguage(SystemLanguage language, string defaultCode)
    {
        switch (language)
        {
            case SystemLanguage.English:
                return "en";
            case SystemLanguage.French:
                return "fr";
            default:
                return defaultCode;
        }
    }

    #endregion
}
