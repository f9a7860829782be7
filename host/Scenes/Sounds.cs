using System.Reflection;
using TelraTia.Extensions;
using UnityEngine;

// The sound effect clips the game loads by name from Resources/Audio/SFX (AudioManager.PlaySFX,
// PlayLoopingSFX, FindSFX): each a silent placeholder clip of one second (the sounds are art), as are
// the clips the builders' components hold in their fields.
public static partial class Scenes
{
    public const float SFX_LENGTH = 1f;
    // The one-shot clips a few builders set by hand (specials, the King's steps, the menu's fires).
    public const float SHORT_SFX_LENGTH = 0.1f;

    // Names the scripts pass as literals or through AudioLibrary.
    private static readonly string[] SFX_NAMES =
    {
        "TRR_Amb_MM_START", "TRR_Amb_MM_LOOP", "TRR_Amb_MM_END", "TRR_FB_MorebotsShoot", "TRR_IG_BigGem",
        "TRR_IG_BotPortalOUT", "TRR_IG_GemCluster", "TRR_IG_PannelsIN", "TRR_IG_PannelsOUT",
        "TRR_IG_PortalOpen", "TRR_IG_SinglePannelIN", "TRR_IG_SinglePannelOUT", "TRR_IG_SpecialRoar",
        "TRR_Loading_DoorCLOSE", "TRR_Loading_DoorOPEN", "TRR_Loading_GlowOFF", "TRR_Loading_GlowON",
        "TRR_MB_Flamethrower_START", "TRR_MB_Flamethrower_LOOP", "TRR_MB_Flamethrower_END",
        "TRR_MB_GreyFlying_START", "TRR_MB_GreyFlying_LOOP", "TRR_MB_GreyFlying_END", "TRR_MB_GunJam",
        "TRR_MB_JumpOnMorebot", "TRR_MB_KingExplodesFinal", "TRR_MB_OrangeFlying_START",
        "TRR_MB_OrangeFlying_LOOP", "TRR_MB_OrangeFlying_END", "TRR_MB_RunOutWMachine", "TRR_MB_Shoots",
        "TRR_MB_WMZoom", "TRR_MM_AlarmIN", "TRR_MM_MBKExplosion", "TRR_MM_MBKingTaunt_1", "TRR_MM_MBKingTaunt_2",
        "TRR_MM_MachineLaser", "TRR_MM_ScreenOUT", "TRR_MM_WMActivate", "TRR_MM_WMExplosion", "TRR_MM_ZoomIN",
        "TRR_PayOff_AlertFadeIN", "TRR_PayOff_AlertFadeOut", "TRR_PayOff_ArrowMove", "TRR_PayOff_GoldBadge",
        "TRR_PayOff_HazardPicDown", "TRR_PayOff_SilverBadge", "TRR_SEL_Timer", "TRR_SWT_Lightning",
        "TRR_UI_GenericButton", "TRR_WMG_Alarm_LOOP", "TRR_WMG_ButtonUP", "TRR_WMG_Explosion",
        "TRR_WMG_HatchClose", "TRR_WMG_HatchOpen", "TRR_WMG_HatchLOOP_START", "TRR_WMG_HatchLOOP",
        "TRR_WMG_HatchLOOP_END",
    };

    // Names built from parts: the city ambiences (DisasterScene), the small gems' ten variants
    // (EnergonPattern) and the Simon buttons' four sparks (SimonButton).
    private static readonly string[] SFX_CITY_AMBIENCES = { "GR", "SWT", "FB", "TEC" };
    private const int SFX_GEM_VARIANTS = 10;
    private const int SFX_ELECTRICITY_VARIANTS = 4;

    public static void RegisterSounds()
    {
        foreach (string name in SFX_NAMES)
        {
            RegisterSound(name);
        }
        foreach (string city in SFX_CITY_AMBIENCES)
        {
            RegisterSound("TRR_Amb_" + city + "_START");
            RegisterSound("TRR_Amb_" + city + "_LOOP");
            RegisterSound("TRR_Amb_" + city + "_END");
        }
        for (int i = 1; i <= SFX_GEM_VARIANTS; i++)
        {
            RegisterSound("TRR_IG_Gem_" + i);
        }
        for (int i = 1; i <= SFX_ELECTRICITY_VARIANTS; i++)
        {
            RegisterSound("TRR_WMG_Electricity_" + i);
        }
    }

    // The music loaded by name from Resources/Audio/Music: GameConstants' menu, machine and stinger
    // music, and each city's game music (GenericFunctions.PlayGameMusic). Silent placeholders too.
    private const string MUSIC_FOLDER = "Audio/Music/";
    private static readonly string[] MUSIC_NAMES = { "MainMenuMusic", "DisasterMachineMusic", "BackToBaseStinger", "RollOutStinger" };

    public static void RegisterMusic()
    {
        foreach (string name in MUSIC_NAMES)
        {
            Resources.Register(MUSIC_FOLDER + name, CreateSilentClip(name));
        }
        foreach (GameEnums.eLevel city in GAME_CITIES)
        {
            string name = "GameMusic" + city.ToString().EnumToAssetName();
            Resources.Register(MUSIC_FOLDER + name, CreateSilentClip(name));
        }
    }

    private static void RegisterSound(string name)
    {
        Resources.Register(AudioManager.SFX_RESOURCE_PATH + name, CreateSilentClip(name));
    }

    public static AudioClip CreateSilentClip(string name, float length = SFX_LENGTH)
    {
        return AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);
    }

    /// <summary>
    /// Gives each clip field the builder left empty a silent clip named after its class and field
    /// (e.g. "SettingsButtonPanel.m_ShowSFX"), as the inspector would hold the sound.
    /// </summary>
    public static T AddSilentClips<T>(T component) where T : Component
    {
        for (System.Type type = component.GetType(); type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.FieldType == typeof(AudioClip) && field.GetValue(component) == null)
                {
                    field.SetValue(component, CreateSilentClip(component.GetType().Name + "." + field.Name));
                }
            }
        }
        return component;
    }
}
