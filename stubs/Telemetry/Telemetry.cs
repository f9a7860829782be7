// Stand-in for the analytics service (Telemetry events sent through Swrve): each event is written to
// the log instead of being sent.
using UnityEngine;

public static class Telemetry
{
    #region Public Methods

    public static void Bot_Selected(string bot)
    {
        Send("Bot_Selected", bot);
    }

    public static void Dino_Transformation(string bot)
    {
        Send("Dino_Transformation", bot);
    }

    public static void Disaster_Selected(string city)
    {
        Send("Disaster_Selected", city);
    }

    public static void Disaster_Completed(string city)
    {
        Send("Disaster_Completed", city);
    }

    public static void Entire_Game_Completed(string mode)
    {
        Send("Entire_Game_Completed", mode);
    }

    public static void Entire_Game_Completed_NewGamePlus()
    {
        Send("Entire_Game_Completed_NewGamePlus", null);
    }

    public static void Free_Disasters_Completed()
    {
        Send("Free_Disasters_Completed", null);
    }

    public static void PauseButton_Tapped(string button)
    {
        Send("PauseButton_Tapped", button);
    }

    public static void Paywall_Reached()
    {
        Send("Paywall_Reached", null);
    }

    public static void Settings_PrivacyPolicy()
    {
        Send("Settings_PrivacyPolicy", null);
    }

    public static void StartCheckmark_Tapped()
    {
        Send("StartCheckmark_Tapped", null);
    }

    #endregion

    #region Private Methods

    private static void Send(string eventName, string value)
    {
        Debug.Log(value == null ? "Telemetry: " + eventName : string.Format("Telemetry: {0} ({1})", eventName, value));
    }

    #endregion
}
