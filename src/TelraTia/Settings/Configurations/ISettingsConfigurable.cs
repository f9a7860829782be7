namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// A part of the settings that takes the settings' configuration.
    /// </summary>
    public interface ISettingsConfigurable
    {
        SettingsConfiguration Configuration { set; }
    }
}
