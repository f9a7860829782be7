/*
 * Keeps one instantiated special-power effect and one double-jump effect per character, loaded
 * from Resources prefabs and parented under this component's transform. Initialize must be called
 * with the level's characters before either getter is used. For a character that has no entry, the
 * getters return null. Other code reaches the pool through the static Instance, which finds the
 * scene object lazily. Repeated Initialize calls add only characters that are not already stored.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class SpecialPoolController : MonoBehaviour
{
    #region Variables

    protected const string BASE_PATH = "Prefabs/Game/CharacterSpecialEffects/";

    protected const string SPECIAL_POWER_PATH = "SpecialPowers/";

    /// <summary>
    /// Maps each character to the full Resources path of its special-power prefab, so BLADES
    /// becomes "Prefabs/Game/CharacterSpecialEffects/SpecialPowers/BladeTornadoSpecial"; characters
    /// absent here never get a special.
    /// </summary>
    protected readonly Dictionary<GameEnums.eCharacters, string> SPECIAL_DICTIONARY = new Dictionary<GameEnums.eCharacters, string>()
    {
        {GameEnums.eCharacters.HEATWAVE, BASE_PATH + SPECIAL_POWER_PATH + "WaterJetSpecial"},
        {GameEnums.eCharacters.BUMBLEBEE, BASE_PATH + SPECIAL_POWER_PATH + "PrimalLeapLandingSpecial"},
        {GameEnums.eCharacters.OPTIMUS_PRIME, BASE_PATH + SPECIAL_POWER_PATH + "PrimalRageSpecial"},
        {GameEnums.eCharacters.QUICKSHADOW, BASE_PATH + SPECIAL_POWER_PATH + "QuickShadowDashSpecial"},
        {GameEnums.eCharacters.BLADES, BASE_PATH + SPECIAL_POWER_PATH + "BladeTornadoSpecial"},
    };

    protected const string DOUBLE_JUMP_PATH = "DoubleJumps/";

    /// <summary>
    /// Several characters share one jump prefab path, yet each still gets its own instance because
    /// Initialize instantiates per character key; CHASE and BOULDER appear here but not in the
    /// special map.
    /// </summary>
    protected readonly Dictionary<GameEnums.eCharacters, string> JUMP_DICTIONARY = new Dictionary<GameEnums.eCharacters, string>()
    {
        {GameEnums.eCharacters.HEATWAVE, BASE_PATH + DOUBLE_JUMP_PATH + "WaterJetJumpSpecial"},
        {GameEnums.eCharacters.BLADES, BASE_PATH + DOUBLE_JUMP_PATH + "BladeHelicopterJumpSpecial"},
        {GameEnums.eCharacters.BUMBLEBEE, BASE_PATH + DOUBLE_JUMP_PATH + "OptimusWingBladeSpecial"},
        {GameEnums.eCharacters.OPTIMUS_PRIME, BASE_PATH + DOUBLE_JUMP_PATH + "OptimusWingBladeSpecial"},
        {GameEnums.eCharacters.CHASE, BASE_PATH + DOUBLE_JUMP_PATH + "ChaseLightJumpSpecial"},
        {GameEnums.eCharacters.QUICKSHADOW, BASE_PATH + DOUBLE_JUMP_PATH + "OptimusWingBladeSpecial"},
        {GameEnums.eCharacters.BOULDER, BASE_PATH + DOUBLE_JUMP_PATH + "BoulderJumpSpecial"}
    };
    
    /// <summary>
    /// Holds the created instances keyed by character; an entry exists only after Initialize has
    /// loaded that character's prefab.
    /// </summary>
    protected Dictionary<GameEnums.eCharacters, BaseSpecial> m_SpecialPowers = new Dictionary<GameEnums.eCharacters, BaseSpecial>();
    protected Dictionary<GameEnums.eCharacters, BaseSpecial> m_JumpPowers = new Dictionary<GameEnums.eCharacters, BaseSpecial>();

    protected static SpecialPoolController m_Instance = null;

    #endregion

    #region Properties

    /// <summary>
    /// Static instance accessor
    /// </summary>
    public static SpecialPoolController Instance
    {
        get
        {
            // The found object is cached, and Unity's overloaded null check treats a destroyed
            // object as null, so the scene search runs again after it is destroyed.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<SpecialPoolController>();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Reads the cached field without searching the scene, so it stays true until Instance has been
    /// read once and found an object.
    /// </summary>
    public static bool IsInstanceNull
    {
        get { return (m_Instance == null); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Configures the special pool to store instances of special used in the level
    /// </summary>
    /// <param name="characters">The characters in the level</param>
    public void Initialize(List<GameEnums.eCharacters> characters)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            // Skips characters already stored, so duplicates in the list or repeated Initialize
            // calls create no extra instances.
            if (!m_SpecialPowers.ContainsKey(characters[i]))
            {
                if (SPECIAL_DICTIONARY.ContainsKey(characters[i]))
                {
                    BaseSpecial temp = Instantiate(Resources.Load<BaseSpecial>(SPECIAL_DICTIONARY[characters[i]]));
                    // Parenting under this object means the effect is destroyed along with the
                    // pool's GameObject.
                    temp.transform.parent = this.transform;
                    m_SpecialPowers.Add(characters[i], temp);
                }
            }

            if (!m_JumpPowers.ContainsKey(characters[i]))
            {
                if (JUMP_DICTIONARY.ContainsKey(characters[i]))
                {
                    BaseSpecial temp = Instantiate(Resources.Load<BaseSpecial>(JUMP_DICTIONARY[characters[i]]));
                    temp.transform.parent = this.transform;
                    m_JumpPowers.Add(characters[i], temp);
                }
            }
        }
    }

    /// <summary>
    /// Gets the special being used for the specified character
    /// </summary>
    /// <param name="character">The character</param>
    /// <returns>The special</returns>
    public BaseSpecial GetSpecialForCharacter(GameEnums.eCharacters character)
    {
        // Returns null rather than throwing when a character has no special or was never
        // initialized, so callers must check the result.
        if (m_SpecialPowers.ContainsKey(character))
        {
            return m_SpecialPowers[character];
        }

        return null;
    }

    /// <summary>
    /// Gets the double jump being used for the specified character
    /// </summary>
    /// <param name="character">The character</param>
    /// <returns>The jump</returns>
    public BaseSpecial GetJumpForCharacter(GameEnums.eCharacters character)
    {
        if (m_JumpPowers.ContainsKey(character))
        {
            return m_JumpPowers[character];
        }

        return null;
    }

    #endregion
}
