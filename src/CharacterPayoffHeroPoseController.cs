/*
 * Runs the victory pose for the current level's party, using one prebuilt bot controller per party
 * size and choosing the one at index count minus one. Play reorders the character list, loads each
 * character into that controller, plays its victory animation and fires the caller's callback
 * after a fixed two seconds. MoveOutsideScreen depends on the count set by Play. It starts the
 * exit and passes the controller's outside-screen event on to m_OnCharacterOutsideScreen before
 * hiding the container.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterPayoffHeroPoseController : MonoBehaviour {
    public System.Action m_OnCharacterOutsideScreen;
    [SerializeField]
    private Transform m_CharacterContainer;
    private System.Action m_OnComplete;

    [Space]
    [SerializeField]
    private Vector3 m_TransitionOutZoom;

    private int m_NumberOfBot;
    private const string CHARACTER_ANIM = "Play";
    private const float STARTING_Y = 0;
    private const float SCALE_STEP = 0.14f;
    [SerializeField]
    private List<BotPayoffController> m_BotControllers = new List<BotPayoffController>();

    protected void Awake() {
 
    }


    private void OnDestroy() {
        m_OnCharacterOutsideScreen = null; 
        m_BotControllers = null;
    }

    public void Play(System.Action onComplete) {
        // A party of three uses m_BotControllers[2], so the list needs at least as many entries as
        // the largest party.
        m_NumberOfBot = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters.Count;
        ActiveCharacterAnchorSetup();

        m_CharacterContainer.gameObject.SetActive(true);
        m_OnComplete = onComplete;

        m_BotControllers[m_NumberOfBot -1].PlayVictoryAnimation();

        // Completion is timed at a fixed 2 seconds rather than tied to the end of the animation.
        CoroutineUtils.CoroutineRunner.DelayedInvokation(OnVictoryAnimationDone, 2.0f);
    }

    public void MoveOutsideScreen() {
        // Subscribing before starting the move means an event raised during the call is still
        // caught.
        m_BotControllers[m_NumberOfBot - 1].m_OnCharacterOutsideScreen += OnCharacterOutsideScreen;
        m_BotControllers[m_NumberOfBot - 1].MoveOutsideScreen();
    }

    protected void OnVictoryAnimationDone()
    {
        // Cleared after invoking, so the callback fires at most once per Play.
        m_OnComplete.SafeInvoke();
        m_OnComplete = null;
    }

    protected void OnCharacterOutsideScreen() {
        // Unsubscribes first so that repeated exits do not stack handlers on the shared
        // controller.
        m_BotControllers[m_NumberOfBot -1].m_OnCharacterOutsideScreen -= OnCharacterOutsideScreen;
        m_OnCharacterOutsideScreen.SafeInvoke();
        m_CharacterContainer.gameObject.SetActive(false);
    }

    #region Character Setup
    private void ActiveCharacterAnchorSetup() {
        ReorganizeCharacters();
        
        List<GameEnums.eCharacters> tempCharacters = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters;
        
        m_BotControllers[m_NumberOfBot -1].gameObject.SetActive(true);
        
        for (int i = 0; i < m_NumberOfBot; i++){
            // Slot i receives the i-th character after the reordering.
            m_BotControllers[m_NumberOfBot - 1].LoadCharacter(i, tempCharacters[i]);
        }
    }
        
    /// <summary>
    /// Moves OPTIMUS_PRIME to index count/2 of the full list: with five characters it is removed
    /// and reinserted at index 2, the middle; with four it lands at index 2, the third slot.
    /// </summary>
    private void ReorganizeCharacters() {
        List<GameEnums.eCharacters> tempCharacters = SingletonComponent<DisasterManager>.Instance.CurrentLevelData.Characters;

        if (tempCharacters.Contains(GameEnums.eCharacters.OPTIMUS_PRIME)) {
            int tempCount = tempCharacters.Count;
            tempCharacters.Remove(GameEnums.eCharacters.OPTIMUS_PRIME);
            tempCharacters.Insert(tempCount / 2, GameEnums.eCharacters.OPTIMUS_PRIME);
        }
    }
    #endregion
}
