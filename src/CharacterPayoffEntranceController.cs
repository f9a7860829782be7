/*
 * Plays an entrance in which a set of characters jump from a shared container to a row of
 * destinations, then reports back through a callback. Play stores the characters and the callback
 * and starts a coroutine. After m_StartDelay, that coroutine parents and resets each character and
 * hides its collider objects. Destinations are then built from one primary point plus a fixed
 * offset per character, and every character jumps using the animation data built in Awake. A
 * frame-end coroutine then switches each character to a clip shader bounded by the portal anchor.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class CharacterPayoffEntranceController : MonoBehaviour {
    [SerializeField]
    private Transform m_PortalAnchor;
    [SerializeField]
    private Transform m_CharacterContainer;
    [SerializeField]
    private Transform m_PrimaryDestination;
    [SerializeField]
    [Tooltip("Adjusts each character after the firsts destination")]
    private Vector3 m_DestinationOffset;
    [SerializeField]
    private float m_StartDelay = 1;

    private Character[] m_Characters;
    private Vector3[] m_CharacterDestinations;
    private AnimationDataController.PlayerAnimationData m_JumpAnimData;
    private System.Action m_OnComplete;
    protected Tweener m_Tweener;

    private const string CHARACTER_JUMP_ANIM = "BotJump";
    
    /// <summary>
    /// The jump animation is described once here and reused for every character and every Play.
    /// </summary>
    private void Awake() {
        m_JumpAnimData = new AnimationDataController.PlayerAnimationData();
        m_JumpAnimData.m_AnimationName = CHARACTER_JUMP_ANIM;
        m_JumpAnimData.m_Loop = false;
        m_JumpAnimData.m_Queued = false;
    }

    public void Play(Character[] characters, System.Action onComplete) {
        m_Characters = characters;
        m_OnComplete = onComplete;
        StartCoroutine(InternalPlay());
    }

    private IEnumerator InternalPlay() {
        yield return new WaitForSeconds(m_StartDelay);

        for (int i = 0, count = m_Characters.Length; i < count; i++) {
            // Resetting local position and scale under the container gives every jump the same
            // starting point.
            m_Characters[i].transform.SetParent(m_CharacterContainer);
            m_Characters[i].transform.localPosition = Vector3.zero;
            m_Characters[i].transform.localScale = Vector3.one;
            
            m_Characters[i].gameObject.SetActive(true);

            // Deactivates every GameObject that holds a collider, including those in inactive
            // children.
            m_Characters[i].GetComponentsInChildren<Collider>(true).ForEach(col => { col.gameObject.SetActive(false); });
        }

        GenerateCharacterJumpDestinations();
        PlayJump();
    }

    /// <summary>
    /// Runs after the jumps have started and a frame has ended; the clip range spans from the
    /// portal anchor's x to 1500 units beyond it.
    /// </summary>
    private IEnumerator SetShadersOnCharacter() {
        yield return new WaitForEndOfFrame();
        for (int i = 0, count = m_Characters.Length; i < count; i++) {
            m_Characters[i].ChangeToClipShader();
            m_Characters[i].SetClipValues(m_PortalAnchor.position.x, m_PortalAnchor.position.x + 1500);
        }
    }

    /// <summary>
    /// Each destination is the previous one plus m_DestinationOffset; for example, a primary of
    /// (0,0,0) and an offset of (10,0,0) give (0,0,0), (10,0,0), (20,0,0). An empty character array
    /// fails at index 0.
    /// </summary>
    private void GenerateCharacterJumpDestinations() {
        m_CharacterDestinations = new Vector3[m_Characters.Length];
        
        m_CharacterDestinations[0] = m_PrimaryDestination.localPosition;
        for (int i = 1, count = m_CharacterDestinations.Length; i < count; i++) {
            m_CharacterDestinations[i] = m_CharacterDestinations[i - 1] + m_DestinationOffset;
        }
    }

    private void PlayJump() {
        for (int i = 0, count = m_Characters.Length; i < count; i++) {
            m_Characters[i].AnimationController.PlayAnimation(m_JumpAnimData, null, true);
            // The tween lasts as long as this character's jump animation.
            m_Tweener = m_Characters[i].transform.DOLocalMove(m_CharacterDestinations[i], m_Characters[i].AnimationController.GetAnimationLength(m_JumpAnimData));

            // Only the first character's tween reports completion; others may still be moving if
            // their jump lengths differ, and m_Tweener ends up holding the last character's tween.
            if (i == 0) {
                m_Tweener.OnComplete(JumpComplete);
            }
        }
        StartCoroutine(SetShadersOnCharacter());
    }

    private void JumpComplete() {
        m_OnComplete.SafeInvoke();
    }
}
