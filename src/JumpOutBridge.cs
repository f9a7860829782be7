/*
 * Brings the character out of a portal. OnBegin hides the shadow and zooms the camera by screen
 * ratio; 0.75 s later, a lane-specific portal is instantiated and opened. When the portal opens,
 * the exit starts at once if IsAutoJumpOutOfPortal is set; otherwise UpdateState waits for it. The
 * 0.4 s exit slides a bottom-lane vehicle in from x = -350, or moves the character along the
 * portal path on other lanes, under a clip shader tied to the portal's position. Completion
 * restores the shadow and shader, fires OnJumpOutBridgeCompleteDelegate, marks the state done and
 * closes the portal. After closing, the portal object and its path are destroyed.
 */
using UnityEngine;
using System.Collections;

public class JumpOutBridge : CharacterSubState
{
    private static readonly Vector3 TOP_PORTAL_POS = new Vector3(-250f, 250f, 0f);
    private static readonly Vector3 BOTTOM_PORTAL_POS = new Vector3(-250f, 0f, 0f);
    /// <summary>
    /// Local start offset for the bottom-lane vehicle, lerped to the anchor origin during the exit.
    /// </summary>
    private static readonly Vector3 VEHICLE_START_POS = new Vector3(-350f, 0f, 0f);

    private const string TOP_PORTAL_PATH = "Prefabs/Game/Portals/TopLanePortal";
    private const string BOTTOM_PORTAL_PATH = "Prefabs/Game/Portals/BottomLanePortal";

    private const float GATE_OPEN_DELAY = 0.75f;
    private const float JUMP_DURATION = 0.4f;

    private InGamePortal m_Portal;

    private float m_ExitStartTime;

    /// <summary>
    /// Set when the portal has opened while IsAutoJumpOutOfPortal was still false; UpdateState then
    /// polls until the flag turns true.
    /// </summary>
    private bool m_WaitingForJumpOutOfBridge;

    public override void OnBegin()
    {
        // When the character has no shadow controller, one found in the scene is initialized
        // before Hide is called on the character's controller.
        if (Character.BotShadowController == null)
        {
            BotShadowController botShadowController = GameObject.FindObjectOfType<BotShadowController>();
            botShadowController.Init();
        }

        Character.BotShadowController.Hide();

        // A ScreenRatio of 1.5 or less, with FTUX_Completed saved, gets the 900 zoom at the iPad
        // position; for example 1.33 qualifies and 1.78 does not.
        if (HardwareManager.Instance.ScreenRatio <= 1.5f && SaveManager.Instance.Load("FTUX_Completed", false))
        {
            MiniGameCameraHandler.Instance.Zoom(900, GameConstants.IPAD_ZOOM_POSITION);
        }
        else
        {
            MiniGameCameraHandler.Instance.Zoom(700, GameConstants.NORMAL_ZOOM_POSITION);
        }

        StartCoroutine(OpenGate());

        // Clearing the flag after the coroutine starts is still in time, because OpenGate waits
        // 0.75 s before it can open the portal.
        m_WaitingForJumpOutOfBridge = false;

        base.OnBegin();
	}

    public override void UpdateState()
    {
        base.UpdateState();

        // The flag is cleared first so that ExitPortal runs only once from here.
        if(m_WaitingForJumpOutOfBridge && Character.IsAutoJumpOutOfPortal)
        {
            m_WaitingForJumpOutOfBridge = false;
            ExitPortal();
        }
    }

    protected override void OnEndAnimationFinished()
    {
    }

    IEnumerator OpenGate()
    {
        yield return new WaitForSeconds(GATE_OPEN_DELAY);

        GameEnums.eLane lane = GamePlayContext.Instance.CurrentLane.LaneType;

        m_Portal = GameObject.Instantiate(Resources.Load<InGamePortal>(lane == GameEnums.eLane.BOTTOM ? BOTTOM_PORTAL_PATH : TOP_PORTAL_PATH));
        m_Portal.transform.SetParent(GamePlayContext.Instance.CurrentLane.CharacterAnchor);
        m_Portal.transform.Reset();
        m_Portal.transform.localPosition = lane == GameEnums.eLane.BOTTOM ? BOTTOM_PORTAL_POS : TOP_PORTAL_POS;

        // DelayExitPortal is passed as the open callback, so the exit is triggered by the portal
        // finishing its opening.
        m_Portal.Open(true, DelayExitPortal);

        // Reparenting the path to the lane anchor detaches it from the portal object.
        m_Portal.Path.transform.SetParent(GamePlayContext.Instance.CurrentLane.CharacterAnchor);
        m_Portal.Path.PreCalculatePoints();

        SequenceController.Instance.AddMovingObject(m_Portal.gameObject);
    }

    void DelayExitPortal()
    {
        if (Character.IsAutoJumpOutOfPortal)
        {
            ExitPortal();
        }
        else
        {
            //Signal that we're waiting for jump out of bridge
            m_WaitingForJumpOutOfBridge = true;
        }
    }

    void ExitPortal()
    {
        m_ExitStartTime = Time.time;

        float baseScale = Character.CharacterState.BaseScale;
        // Scale is reset to the state's base scale, with z kept at 1, before the character
        // appears.
        Character.transform.localScale = new Vector3(baseScale, baseScale, 1f);

        Character.ChangeToClipShader();
        // This clip window runs from 20 units behind the portal to 1500 past it, the reverse of
        // JumpInBridge's window.
        Character.SetClipValues(m_Portal.transform.position.x - 20f, m_Portal.transform.position.x + 1500f);

        Character.transform.parent = GamePlayContext.Instance.CurrentLane.CharacterAnchor;
        
        AnimationDataController.PlayerAnimationData clip = new AnimationDataController.PlayerAnimationData();
        // The bottom lane plays TruckCycle; every other lane plays BotJump.
        clip.m_AnimationName = (GamePlayContext.Instance.CurrentLane.LaneType == GameEnums.eLane.BOTTOM) ? "TruckCycle" : "BotJump";
        clip.m_Loop = false;
        clip.m_Queued = false;
        Character.AnimationController.PlayAnimation(clip);

        StartCoroutine(AnimOutOfPortal(JUMP_DURATION));
    }

    IEnumerator AnimOutOfPortal(float duration)
    {
        AudioManager.Instance.PlaySFX("TRR_IG_BotPortalOUT");

        while ((Time.time - m_ExitStartTime) / duration < 1.0f)
        {
            if (GamePlayContext.Instance.CurrentLane.LaneType == GameEnums.eLane.BOTTOM)
            {
                // The bottom lane slides from x = -350 to the anchor; at 0.2 s of 0.4 s, it is at
                // x = -175.
                Character.transform.localPosition = Vector3.Lerp(VEHICLE_START_POS, Vector3.zero, (Time.time - m_ExitStartTime) / duration);
            }
            else
            {
                // Other lanes follow the portal path forward from t = 0 to 1.
                Character.transform.position = m_Portal.Path.GetPointOnPath((Time.time - m_ExitStartTime) / duration);
            }

            Character.SetClipValues(m_Portal.transform.position.x - 20f, m_Portal.transform.position.x + 1500f);
            yield return null;
        }

        // Snaps to the anchor origin, because the loop exits before the interpolation factor
        // reaches 1.
        Character.transform.localPosition = Vector3.zero;

        if (GamePlayContext.Instance.CurrentLane.LaneType != GameEnums.eLane.BOTTOM)
        {
            AnimationDataController.PlayerAnimationData clip = new AnimationDataController.PlayerAnimationData();
            clip.m_AnimationName = "BotJumpEnd";
            clip.m_Loop = false;
            clip.m_Queued = false;
            Character.AnimationController.PlayAnimation(clip);
        }

        OnPortalExitComplete();
    }

    void OnPortalExitComplete()
    {
        Character.BotShadowController.Show();
        // Switches from the clip shader to the regular shader once the character is out.
        Character.ChangeShader("AlriLix/UnlitBlendColor", false);

        m_Portal.Close(0.3f, OnPortalCloseComplete);

        Character.OnJumpOutBridgeCompleteDelegate.SafeInvoke();
        // This line, not OnEndAnimationFinished, marks the state done, before the 0.3 s portal
        // close has finished.
        m_IsDone = true;
    }

    void OnPortalCloseComplete()
    {
        SequenceController.Instance.RemoveMovingObject(m_Portal.gameObject);
        m_Portal.gameObject.SetActive(false);

        // Because OpenGate reparented the path, it has to be destroyed separately from the portal.
        Destroy(m_Portal.Path.gameObject);
        Destroy(m_Portal.gameObject);
    }
}
