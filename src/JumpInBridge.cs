/*
 * Sends the character into a portal. 0.75 s after OnBegin, a lane-specific portal prefab is
 * instantiated under the lane's character anchor and opened, and a coroutine waits for the
 * character to reach the end of the portal path. Entering switches the character to a clip shader
 * and animates it for 0.5 s. After that, the character is deactivated, the previous character is
 * destroyed, and the portal is closed, unregistered and destroyed. Each step is chained from the
 * one before through coroutines and callbacks.
 */
using UnityEngine;
using System.Collections;

public class JumpInBridge : JumpingSubState
{
    private static readonly Vector3 TOP_PORTAL_POS = new Vector3(750f, 250f, 0f);
    private static readonly Vector3 BOTTOM_PORTAL_POS = new Vector3(750f, 0f, 0f);

    private const string TOP_PORTAL_PATH = "Prefabs/Game/Portals/TopLanePortal";
    private const string BOTTOM_PORTAL_PATH = "Prefabs/Game/Portals/BottomLanePortal";

    private const float JUMP_DURATION = 0.5f;

    private InGamePortal m_Portal;

    private float m_EnterStartTime;

    public override void OnBegin()
    {
        base.OnBegin();

        StartCoroutine(OpenGate());
    }

    /// <summary>
    /// Empty override, so no start animation plays while the character heads toward the portal.
    /// </summary>
    protected override void PlayStartAnimation()
    {
    }

    IEnumerator OpenGate()
    {
        yield return new WaitForSeconds(0.75f);

        GameEnums.eLane lane = GamePlayContext.Instance.CurrentLane.LaneType;
        
        // The bottom lane has its own prefab and position; any other lane uses the top-lane ones.
        m_Portal = GameObject.Instantiate(Resources.Load<InGamePortal>(lane == GameEnums.eLane.BOTTOM ? BOTTOM_PORTAL_PATH : TOP_PORTAL_PATH));
        m_Portal.transform.SetParent(GamePlayContext.Instance.CurrentLane.CharacterAnchor);
        m_Portal.transform.Reset();
        m_Portal.transform.localPosition = lane == GameEnums.eLane.BOTTOM ? BOTTOM_PORTAL_POS : TOP_PORTAL_POS;

        // Registered with SequenceController here and removed again in OnPortalCloseComplete
        // before the portal is destroyed.
        SequenceController.Instance.AddMovingObject(m_Portal.gameObject);

        m_Portal.Path.PreCalculatePoints();

        m_Portal.Open(false, null);

        StartCoroutine(WaitForPortalProximity());
    }

    IEnumerator WaitForPortalProximity()
    {
        // Polls each frame until the character's x reaches the x of the path's end point,
        // GetPointOnPath(1).
        while(Character.transform.position.x < m_Portal.Path.GetPointOnPath(1f).x)
        {
            yield return null;
        }

        EnterPortal();
    }

    void EnterPortal()
    {
        Character.BotShadowController.Hide();
        Character.ChangeToClipShader();
        // The clip range runs from 1500 units behind the portal to 20 past it; a portal at x = 750
        // gives -750 to 770.
        Character.SetClipValues(m_Portal.transform.position.x - 1500f, m_Portal.transform.position.x + 20f);

        PlayMiddleAnimation();

        StartSFX(m_StartAudioClip, false);

        StartCoroutine(AnimIntoPortal(JUMP_DURATION));
    }

    IEnumerator AnimIntoPortal(float duration)
    {
        m_EnterStartTime = Time.time;

        while((Time.time - m_EnterStartTime) / duration < 1.0f)
        {
            if (GamePlayContext.Instance.CurrentLane.LaneType == GameEnums.eLane.TOP)
            {
                // Only the top lane follows the path, which it runs backwards from t = 1 to 0; at
                // 0.25 s of 0.5 s, the character sits at t = 0.5.
                Character.transform.position = m_Portal.Path.GetPointOnPath(1.0f - (Time.time - m_EnterStartTime) / duration);
            }

            // Clip bounds are refreshed every frame because they are read from the portal's
            // current position.
            Character.SetClipValues(m_Portal.transform.position.x - 1500f, m_Portal.transform.position.x + 20f);
            yield return null;
        }

        OnPortalEnterComplete();
    }

    void OnPortalEnterComplete()
    {
        Character.OnJumpInBridgeCompleteDelegate.SafeInvoke();

        // The character is deactivated before the previous character is destroyed, and the portal
        // then closes with no delay.
        Character.gameObject.SetActive(false);
        GamePlayContext.Instance.DestroyPreviousCharacter();

        m_Portal.Close(0f, OnPortalCloseComplete);
    }

    void OnPortalCloseComplete()
    {
        SequenceController.Instance.RemoveMovingObject(m_Portal.gameObject);
        m_Portal.gameObject.SetActive(false);

        Destroy(m_Portal.gameObject);
    }
}
