/*
 * A lazily created singleton that wraps PlayerPrefs with typed Save and Load. Save picks an int,
 * float or string slot from the runtime type of the value and writes to disk after every call.
 * Load picks its reader from the requested type T, so a key must be read back as the same kind it
 * was written as.
 */
using System;
using UnityEngine;

/// <summary>
/// Saves the player's progress and flags under string keys in the engine's PlayerPrefs. Bools are
/// stored as ints 0/1, enums by name, other values as text.
/// </summary>
public class SaveManager
{
    #region Members

    private const string FREE_LOOP_COMPLETED_KEY = "FreeLoopCompleted";

    private static SaveManager s_Instance;

    #endregion

    #region Properties

    public static SaveManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new SaveManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Set once the free part of the game (the tutorial loop) has been played through.
    /// </summary>
    public bool IsFreeLoopCompleted
    {
        get { return Load(FREE_LOOP_COMPLETED_KEY, false); }
        set { Save(FREE_LOOP_COMPLETED_KEY, value); }
    }

    #endregion

    #region Public Methods

    public void Save<T>(string key, T value)
    {
        // Boxing lets one generic method test the runtime type; a bool is written as 1 or 0.
        object boxed = value;
        if (boxed is bool)
        {
            PlayerPrefs.SetInt(key, (bool)boxed ? 1 : 0);
        }
        else if (boxed is int)
        {
            PlayerPrefs.SetInt(key, (int)boxed);
        }
        else if (boxed is float)
        {
            PlayerPrefs.SetFloat(key, (float)boxed);
        }
        else
        {
            // A null value is stored as an empty string; an enum falls here and is written by its
            // name.
            PlayerPrefs.SetString(key, boxed == null ? string.Empty : Convert.ToString(boxed, System.Globalization.CultureInfo.InvariantCulture));
        }
        // Every Save flushes to disk at once.
        PlayerPrefs.Save();
    }

    public T Load<T>(string key)
    {
        return Load(key, default(T));
    }

    public T Load<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            // A missing key returns the given default; IsFreeLoopCompleted reads false until it is
            // first set.
            return defaultValue;
        }

        Type type = typeof(T);
        object value;
        if (type == typeof(bool))
        {
            // Any nonzero stored int reads as true.
            value = PlayerPrefs.GetInt(key) != 0;
        }
        else if (type == typeof(int))
        {
            value = PlayerPrefs.GetInt(key);
        }
        else if (type == typeof(float))
        {
            value = PlayerPrefs.GetFloat(key);
        }
        else if (type.IsEnum)
        {
            // Enum.Parse throws if the stored text matches no member name, for example an empty
            // string saved from null.
            value = Enum.Parse(type, PlayerPrefs.GetString(key));
        }
        else
        {
            // Other types are parsed from the stored text with the invariant culture, so "2.5"
            // reads back as 2.5 on any locale.
            value = Convert.ChangeType(PlayerPrefs.GetString(key), type, System.Globalization.CultureInfo.InvariantCulture);
        }
        return (T)value;
    }

    #endregion
}
