/*
 * Flashes a target marker whose colors and flash speed depend on a ratio from 0 to 1. Without a
 * duration, the ratio is the character's 2D distance from the marker, clamped and divided by 1250.
 * With a duration passed to PlayHint, it counts down from 1 to 0 over that time. PlayHint resets
 * state and scales the marker in, which starts a chain of flashes; each finished flash recomputes
 * the distance and colors and starts the next one. StopHint scales the marker out, and the Reset
 * that follows kills the chain. Initialize must run first, since it gives the sprite its own
 * material.
 */
using UnityEngine;
using DG.Tweening;

public class TargetHint : MonoBehaviour
{
    [System.Serializable]
    public struct sTargetColors
    {
        public Color InitialColor;
        public Color AlternateColor;
        public Color OutlineInitialColor;
        public Color OutlineAlternateColor;

    }

    private const float MIN_HINT_FLASH_DURATION = 0.2f;
    private const float MAX_HINT_FLASH_DURATION = 0.6f;
    private const float HINT_FLASH_STEP_INCREMENT = 0.1f;
    private readonly float TOTAL_DISTANCE = 1250f;
    private const float SCALE_UP_DURATION = 0.5f;
    private const float SCALE_DOWN_DURATION = 0.2f;

    private const float WALK_LANE_ZDEPTH = -121f;
    private const float ROAD_LANE_ZDEPTH = -201.2f;

    private const float MAX_DISTANCE_FROM_PLAYER = 1250f;
    private const float MIN_DISTANCE_FROM_PLAYER = 0f;

    //Parameters
    [SerializeField] [Header("Pieces")] protected Transform m_HintAnimationAnchor;
    [SerializeField] protected Renderer m_HintSprite;
    [SerializeField] protected Renderer m_OutLine;
    [SerializeField] [Header("Customization")] protected sTargetColors m_FarColors;
    [SerializeField] protected sTargetColors m_NearColors;

    //Fields
    protected float m_CurrentHintRatio;
    protected float m_CurrentStepIncrement;
    protected Tweener m_ColorTween;
    protected Tweener m_OutlineColorTween;

    private Vector3 m_CharacterPosition = Vector3.zero;
    private float m_Distance;
    private float m_HintDuration;
    private float m_CurrentTime;
    private float m_TimeRatio = 1;
    private bool m_NeedTime;

    public float Ratio
    {
        get
        {
            // m_HintDuration is never set back to zero, so once PlayHint gets a positive duration
            // this stays in time mode, even for later calls made without one.
            if (m_HintDuration != 0) { return m_TimeRatio; }
            else { return m_Distance / TOTAL_DISTANCE; }
        }
    }

    #region MonoBehaviour

    private void Update()
    {
        if (m_NeedTime)
        {
            UpdateTime();
        }
    }

    #endregion
  
    #region Public

    public void Initialize(GameEnums.eLane laneType)
    {
        m_HintAnimationAnchor.transform.localScale = Vector3.zero;
        m_HintAnimationAnchor.gameObject.SetActive(false);
        // A private copy, so color changes here don't reach other renderers that share the
        // material.
        m_HintSprite.material = new Material(m_HintSprite.material);
        m_HintSprite.material.color = m_FarColors.InitialColor;

        //Set Depth
        Vector3 newPosition = transform.position;
        // The TOP lane uses the walk depth, and every other lane gets the road depth.
        if (laneType == GameEnums.eLane.TOP)
        {
            newPosition.z = WALK_LANE_ZDEPTH;
        }
        else
        {
            newPosition.z = ROAD_LANE_ZDEPTH;
        }
        transform.position = newPosition;

    }

    public void PlayHint(float hintDuration = 0)
    {
        if (hintDuration > 0)
        {
            m_CurrentTime = 0;
            m_HintDuration = hintDuration;
            m_NeedTime = true;
        }

        Reset();
        m_HintAnimationAnchor.gameObject.SetActive(true);
       ScaleUp();
    }

    public void StopHint()
    {
        ScaleDown();
    }

    #endregion

    #region Animation and Coloration

    protected void ScaleUp()
    {
        m_HintAnimationAnchor.DOScale(Vector3.one, SCALE_UP_DURATION).SetEase(Ease.OutBounce);
        StartColoration();
    }

    protected void ScaleDown()
    {
        m_HintAnimationAnchor.DOScale(Vector3.zero, SCALE_DOWN_DURATION)
                            .SetEase(Ease.OutBounce)
                            .OnComplete(Reset);
    }

    protected void StartColoration()
    {
        UpdateColoration(MAX_HINT_FLASH_DURATION);
    }

    protected void UpdateColoration(float duration)
    {
        CalculateDistanceToPlayer();
        SetInitialColors();

        // Half the duration moves to the alternate color and, through the two yoyo loops, half
        // moves back, so one flash takes the whole duration. Its completion starts the next flash.
        m_ColorTween = m_HintSprite.material.DOColor(Color.Lerp(m_NearColors.AlternateColor, m_FarColors.AlternateColor, Ratio), duration/2).SetLoops(2, LoopType.Yoyo)
                                       .SetEase(Ease.Linear)
                                       .OnComplete(OnColorationDone);
    }

    private void SetInitialColors()
    {
        // Ratio 1 gives the far initial color and ratio 0 the near one.
        m_HintSprite.material.SetColor("_Color", Color.Lerp(m_NearColors.InitialColor, m_FarColors.InitialColor, Ratio));
    }

    protected void OnColorationDone() {
        m_OutlineColorTween = null;
        m_ColorTween = null;

        IncrementCurrentFlashStep();

        // Ratio 1 gives 0.2 s flashes and ratio 0 gives 0.6 s. For example, ratio 0.75 gives 0.6 -
        // 0.4 * 0.75 = 0.3 s.
        float flashDuration = Mathf.Lerp(MAX_HINT_FLASH_DURATION, MIN_HINT_FLASH_DURATION, Ratio);
        UpdateColoration(flashDuration);
    }

    #endregion

    #region Reset

    protected void IncrementCurrentFlashStep()
    {
        m_CurrentStepIncrement += HINT_FLASH_STEP_INCREMENT;
        m_CurrentStepIncrement = Mathf.Clamp(m_CurrentStepIncrement, 0, 1);
    }

    protected void Reset()
    {
        // Restarts the countdown only when a duration was set, so each replay starts again from
        // ratio 1.
        if (m_HintDuration > 0)
        {
            m_CurrentTime = 0;
            m_NeedTime = true;
        }
        m_HintAnimationAnchor.transform.localScale = Vector3.zero;
        m_CurrentStepIncrement = 0;

        CalculateDistanceToPlayer();
        m_HintSprite.material.SetColor("_Color", Color.Lerp(m_NearColors.InitialColor, m_FarColors.InitialColor, Ratio));

        if (m_OutlineColorTween != null)
        {
            m_OutlineColorTween.Kill(false);
            m_OutlineColorTween = null;
        }

        if (m_ColorTween != null)
        {
            // Kill here does not complete the tween, so OnColorationDone isn't called and the
            // flash chain ends.
            m_ColorTween.Kill();
            m_ColorTween = null;
        }

        m_HintAnimationAnchor.gameObject.SetActive(false);
    }

    #endregion

    #region Utils

    private void CalculateDistanceToPlayer()
    {
        // If there is no character or shadow controller, m_Distance keeps its previous value.
        if (GamePlayContext.Instance.CurrentCharacter != null && GamePlayContext.Instance.CurrentCharacter.BotShadowController != null)
        {
            m_CharacterPosition = GamePlayContext.Instance.CurrentCharacter.BotShadowController.transform.position;
            // The character point is shifted 400 units along x before the distance is taken, and z
            // is ignored.
            m_CharacterPosition.x += 400;

            m_Distance = Vector3.Distance(new Vector2(m_CharacterPosition.x, m_CharacterPosition.y), new Vector2(transform.position.x, transform.transform.position.y));
            m_Distance = Mathf.Clamp(m_Distance, MIN_DISTANCE_FROM_PLAYER, MAX_DISTANCE_FROM_PLAYER);
        }
    }

    private void UpdateTime()
    {
        m_CurrentTime += Time.deltaTime;
        if (m_HintDuration != 0)
        {
            // Example: with a 2 s duration, after 0.5 s the ratio is 1 - 0.25 = 0.75, and from 2 s
            // on it stays 0.
            m_TimeRatio = Mathf.Clamp01(1 - (m_CurrentTime / m_HintDuration));
        }
    }

    #endregion
}
