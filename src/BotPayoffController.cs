/*
 * Loads characters into a fixed list of selection bots, plays their roll-out, then slides every
 * bot off screen and destroys it. MoveOutsideScreen works out each bot's target from its place
 * relative to the camera's half-width and starts DOTween moves. It then starts WaitAndDestroyBots,
 * which waits out the tween time, destroys the bots and raises m_OnCharacterOutsideScreen. The bot
 * list is shared by all three steps, so LoadCharacter indices refer to the same slots that are
 * later moved and destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BotPayoffController : MonoBehaviour
{
    private const float MIN_OFFSCREEN_X = 500f;
    private const float MAX_OFFSCREEN_X = 1200f;
    private const float MAX_OFFSCREEN_Y = -1700f;
    private const float TIME_TO_MOVE_OUT_OF_SCREEN = 1.5f;

    public System.Action m_OnCharacterOutsideScreen;
    [SerializeField] private List<CharacterSelectionBot> m_Bots = new List<CharacterSelectionBot>();

    // --------------------------------------------
    // OnDestroy
    // --------------------------------------------
    private void OnDestroy()
    {
        // Dropping the delegate on destroy releases every subscriber held by this component.
        m_OnCharacterOutsideScreen = null;
    }

    public void LoadCharacter(int index, GameEnums.eCharacters characterName)
    {
        // index must be a valid slot in m_Bots, or the list indexer throws.
        m_Bots[index].Load(characterName);

        if (characterName == GameEnums.eCharacters.OPTIMUS_PRIME)
        {
            // This multiplies the current scale rather than setting it, so the result depends on
            // the scale before the call; every other character resets to Vector3.one.
            m_Bots[index].transform.localScale = m_Bots[index].transform.localScale * 1.3f;
        }
        else
        {
            m_Bots[index].transform.localScale = Vector3.one;
        }
    }

    // --------------------------------------------
    // PlayVictoryAnimation
    // --------------------------------------------
    public void PlayVictoryAnimation()
    {
        for (int i = 0; i < m_Bots.Count; i++)
        {
            m_Bots[i].RollOut();
        }
    }

    // --------------------------------------------
    // MoveOutsideScreen
    // --------------------------------------------
    public void MoveOutsideScreen()
    {
        // For an orthographic camera these are the half-height and half-width of the view in world
        // units.
        float y = CameraManager.Instance.MainCamera.orthographicSize;
        float x = y * CameraManager.Instance.MainCamera.aspect;

        for (int i = 0, cachedCount = m_Bots.Count; i < cachedCount; i++)
        {
            Vector3 botPosition = m_Bots[i].transform.position;
            // ratio is 0 at screen centre and 1 at either edge; for example, with a half-width of
            // 10 and x = 5, ratio is 0.5.
            float ratio = Mathf.Abs(botPosition.x) / x;
            float toX = 0f;

            if (m_Bots[i].transform.position.x < 0)
            {
                // Left-side bots use 1 - ratio, so an edge bot gets -1200 and a bot near centre
                // stays near its own x; with x = -5 and ratio 0.5, Lerp(-1200, -5, 0.5) gives
                // -602.5.
                toX = Mathf.Lerp(-MAX_OFFSCREEN_X, Mathf.Min(MIN_OFFSCREEN_X, m_Bots[i].transform.position.x), 1f - ratio);
            }
            else
            {
                // Right-side bots lerp from at least 500 up to 1200; with x = 5 and ratio 0.5 the
                // target is 850.
                toX = Mathf.Lerp(Mathf.Max(MIN_OFFSCREEN_X, m_Bots[i].transform.position.x), MAX_OFFSCREEN_X, ratio);
            }

            // Bots near the centre drop towards -1700, while bots at the edge keep their y and
            // leave sideways.
            float toY = Mathf.Lerp(MAX_OFFSCREEN_Y, m_Bots[i].transform.position.y, ratio);
            // X and Y tweens share the same duration and ease, so both finish at the same moment.
            m_Bots[i].transform.DOMoveX(toX, TIME_TO_MOVE_OUT_OF_SCREEN).SetEase(Ease.InOutQuad);
            m_Bots[i].transform.DOMoveY(toY, TIME_TO_MOVE_OUT_OF_SCREEN).SetEase(Ease.InOutQuad);
        }

        StartCoroutine(WaitAndDestroyBots());
    }

    // --------------------------------------------
    // WaitAndDestroyBots
    // --------------------------------------------
    private IEnumerator WaitAndDestroyBots()
    {
        // The extra 0.05 seconds lets the move tweens complete before their targets are destroyed.
        yield return new WaitForSeconds(TIME_TO_MOVE_OUT_OF_SCREEN + 0.05f);

        for (int i = 0, max = m_Bots.Count; i < max; i++)
        {
            Destroy(m_Bots[i].gameObject);
        }

        // The callback runs only after every bot has been destroyed.
        m_OnCharacterOutsideScreen.SafeInvoke();
    }
}
