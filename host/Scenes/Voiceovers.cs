using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TelraTia.Voiceovers.VoiceoverResources;
using UnityEngine;

// The voice-over assets the game loads by name from Resources/Voiceovers: one resource per line
// with a silent placeholder clip (the recordings are art); a "..._SEQUENCE" is a sequence of two.
public static partial class Scenes
{
    /// <summary>
    /// Length handed to CreateSilentClip for every placeholder clip, so every line lasts the same
    /// time.
    /// </summary>
    public const float VOICEOVER_LENGTH = 2f;

    // Names the scripts pass to VOController as literals or build from parts.
    private static readonly string[] VOICEOVER_NAMES =
    {
        "INTRO_MAIN_MENU", "INTRO_VIDEO_3", "INTRO_VIDEO_4", "START_INTRO_VIDEO", "CHOOSE_BOT_RANDOM",
        "CITY_NO_DANGER_YET", "DEFUSE_DECOY", "DEFUSE_DECOY_33", "DISASTER_MACHINE_SUCCESS",
        "INTRO_DEFUSE_DECOY", "INTRO_LEADER", "LOCKED_PROGRESSION_RANDOM", "MISSION_DONE_KING",
        "MISSION_HINT_DEFUSE", "MISSION_HINT_DEFUSE_REPAIR", "MISSION_HINT_KING_1", "MISSION_HINT_KING_2",
        "MISSION_HINT_KING_SEQUENCE_TAG_TEAM_1", "MISSION_HINT_KING_SEQUENCE_TAG_TEAM_2", "NEW_BANNER",
        "OUCH_RANDOM", "OUTRO_DEFUSE_DECOY", "CODY_DISASTER_02", "HINT_CIV_HELP_M_RANDOM",
        "HINT_CIV_HELP_F_RANDOM", "HINT_CIV_THANKS_M_RANDOM", "HINT_CIV_THANKS_F_RANDOM",
        "CHOOSE_BOT_MORBOT", "CHOOSE_BOT_KING_RANDOM", "CHOOSE_BOT_MACHINE", "GAME_OVER_2",
    };

    public static void RegisterVoiceovers()
    {
        // A set, so a name that is both in this list and in a table is registered only once.
        HashSet<string> names = new HashSet<string>(VOICEOVER_NAMES);
        // Every line named in VoiceOverDataUtils' tables.
        foreach (FieldInfo field in typeof(VoiceOverDataUtils).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Fields that are null or not dictionaries give null here and are skipped; only the
            // values are used, never the keys.
            IDictionary table = field.GetValue(null) as IDictionary;
            if (table != null)
            {
                foreach (object name in table.Values)
                {
                    // The cast requires every table value to be a string.
                    names.Add((string)name);
                }
            }
        }
        foreach (string name in names)
        {
            Resources.Register(VOController.VO_Path + name, CreateVoiceover(name));
        }
    }

    public static VoiceoverResource CreateVoiceover(string name)
    {
        VoiceoverResource resource;
        // A "_SEQUENCE" name gets two children, name + "_1" and name + "_2"; those names do not
        // end in "_SEQUENCE", so the recursion stops after one level. The children are held only
        // by the sequence and are not registered themselves.
        if (name.EndsWith("_SEQUENCE"))
        {
            resource = ScriptableObject.CreateInstance<VoiceoverSequence>();
            Set(resource, "m_Voiceovers", new List<VoiceoverResource> { CreateVoiceover(name + "_1"), CreateVoiceover(name + "_2") });
        }
        else
        {
            resource = ScriptableObject.CreateInstance<VoiceoverResource>();
            resource.AudioClip = CreateSilentClip(name, VOICEOVER_LENGTH);
        }
        // Both the Unity object name and the resource's own Name carry the line name.
        resource.name = name;
        resource.Name = name;
        return resource;
    }
}
