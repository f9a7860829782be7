/*
 * Drives a fixed list of light-spot buttons as one group. It forwards observer registration,
 * empties every slot, shows or hides the buttons, rolls out and removes their bots, and tweens
 * them off screen. GetNextFreeLightSpotButton also sets the display: it stops every glow, gives
 * only the first empty slot an active mission and turns the mission off on later empty slots.
 * TransitionOffscreen uses the same camera-relative targets as the bot payoff move, but with its
 * own off-screen limits, and it also doubles each button's scale.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CharacterLightSpotCollection : MonoBehaviour 
{
    private const float MIN_OFFSCREEN_X = 500f;
    private const float MAX_OFFSCREEN_X = 1000f;
    private const float MAX_OFFSCREEN_Y = -1100f;

    [SerializeField] private List<CharacterLightSpotButton> m_LightSpotButtons;
    public List<CharacterLightSpotButton> LightSpotButtons
    {
        get { return m_LightSpotButtons; }
    }

    public bool HasFreeButtons
    {
        get
        {
            // isFree is always true, so this reduces to "any button IsEmpty"; an empty list gives
            // false.
            return m_LightSpotButtons.Exists(btn => {
                bool isFree = true;
                return btn.IsEmpty == isFree;
            });
        }
    }

    public void RegisterObserverToButtons(IObserver observer)
    {
        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            m_LightSpotButtons[i].RegisterObserver(observer);
        }
    }

    public void UnregisterObserverFromButtons(IObserver observer)
    {
        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            m_LightSpotButtons[i].UnregisterObserver(observer);
        }
    }

    // Empty all character slots (for Edit Mode)
    public void Init()
    {
        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            // Each button is reset with true, which leaves every slot empty for edit mode.
            m_LightSpotButtons[i].Init(true);
        }
    }

    public CharacterLightSpotButton GetNextFreeLightSpotButton()
    {
        bool hasProcessedFirstEmpty = false;
        CharacterLightSpotButton currentLightButton = null;
        CharacterLightSpotButton firstEmptyButton = null;

        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            currentLightButton = m_LightSpotButtons[i];
            // Glow is stopped on every button, filled ones included, before the free slot is
            // chosen.
            currentLightButton.StopGlow();
            if (currentLightButton.IsEmpty)
            {
                if (hasProcessedFirstEmpty)
                {
                    // Only empty slots after the first lose their mission; filled slots keep their
                    // current mission state.
                    currentLightButton.DeactivateMission();
                }
                else
                {
                    hasProcessedFirstEmpty = true;
                    currentLightButton.ActivateMission();
                    firstEmptyButton = currentLightButton;
                }
            }
        }

        // For slots [filled, empty, empty], slot 1 is activated and returned and slot 2 is
        // deactivated; with no empty slot the result is null.
        return firstEmptyButton;
    }

    public void EnableAllSpotButtons()
    {
        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            m_LightSpotButtons[i].gameObject.SetActive(true);
        }
    }

    public void DisableAllSpotButtons()
    {
        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            m_LightSpotButtons[i].gameObject.SetActive(false);
        }
    }

    // --------------------------------------------
    // PlayRolloutAnimations
    // --------------------------------------------
    public void PlayRolloutAnimations(System.Action onComplete = null)
    {
        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            // Only the last button carries the callback, so onComplete is tied to that button's
            // roll-out; with an empty list it is never called.
            if (i == m_LightSpotButtons.Count - 1)
            {
                m_LightSpotButtons[i].BotRollout((() =>
                {
                    onComplete.SafeInvoke();
                }));
            }
            else
            {
                m_LightSpotButtons[i].BotRollout();
            }
        }
    }

    // --------------------------------------------
    // RemoveAllBots
    // --------------------------------------------
    public void RemoveAllBots()
    {
        for (int i = 0, max = m_LightSpotButtons.Count; i < max; i++)
        {
            m_LightSpotButtons[i].RemoveBot();
        }
    }

    // --------------------------------------------
    // TransitionOffscreen
    // --------------------------------------------
    public void TransitionOffscreen(float duration, float delay, Ease easeType)
    {
        float y = CameraManager.Instance.MainCamera.orthographicSize;
        float x = y * CameraManager.Instance.MainCamera.aspect;
        for (int i = 0, cachedCount = m_LightSpotButtons.Count; i < cachedCount; i++)
        {
            Vector3 botPosition = m_LightSpotButtons[i].transform.position;
            // With a half-width of 10 and x = 4, ratio is 0.4 and the right-side target is
            // Lerp(500, 1000, 0.4) = 700.
            float ratio = Mathf.Abs(botPosition.x) / x;
            float toX = 0f;
            if (m_LightSpotButtons[i].transform.position.x < 0)
            {
                toX = Mathf.Lerp(-MAX_OFFSCREEN_X, Mathf.Min(MIN_OFFSCREEN_X, m_LightSpotButtons[i].transform.position.x), 1f - ratio);
            }
            else
            {
                toX = Mathf.Lerp(Mathf.Max(MIN_OFFSCREEN_X, m_LightSpotButtons[i].transform.position.x), MAX_OFFSCREEN_X, ratio);
            }

            // Buttons near the centre sink towards -1100, while edge buttons keep their y.
            float toY = Mathf.Lerp(MAX_OFFSCREEN_Y, m_LightSpotButtons[i].transform.position.y, ratio);
            m_LightSpotButtons[i].transform.DOMoveX(toX, duration).SetDelay(delay).SetEase(easeType);
            m_LightSpotButtons[i].transform.DOMoveY(toY, duration).SetDelay(delay).SetEase(easeType);
            // The target scale is twice the localScale at the moment of the call, and it uses the
            // same delay and ease as the move.
            m_LightSpotButtons[i].transform.DOScale(m_LightSpotButtons[i].transform.localScale * 2f, duration).SetDelay(delay).SetEase(easeType);
        }
    }
}
