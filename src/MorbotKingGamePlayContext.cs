/*
 * Sets up the king battle context. On screens with a ratio under 1.5 (4:3 is about 1.33, 16:9
 * about 1.78), the base camera size becomes 720 before base initialisation runs, and the king's
 * life bar is refreshed afterwards. Lane anchors are replaced with scene overrides, which keep
 * their own x and y but take the old anchor's parent, scale and z. The custom init hook hands the
 * king the number of characters and the current index.
 */
using UnityEngine;

public class MorbotKingGamePlayContext : GamePlayContext
{
    protected const float IPAD_CAMERA_SIZE = 720f;

    [SerializeField]
    protected MorbotKing m_MorbotKing;

    [SerializeField]
    protected Transform m_TopLaneAnchorOverride;

    [SerializeField]
    protected Transform m_BottomLaneAnchorOVerride;

    public override void Init()
    {
        //idevice pro and ipad pro have screen ratio of 4:3, set cam size accordingly
        if(HardwareManager.Instance.ScreenRatio < 1.5f)
        {
            Debug.Log("Resolution changed");
            MiniGameCameraHandler.Instance.BaseCameraSize = IPAD_CAMERA_SIZE;
        }
        
        base.Init();
        // The life bar is refreshed only after base.Init has finished.
        m_MorbotKing.UpdateMorbotKingLifeBar();
    }

    protected override void SetLanes()
    {
        base.SetLanes();

        Transform topChar = m_TopLane.CharacterAnchor;
        Transform bottomChar = m_BottomLane.CharacterAnchor;

        float zPosTop = topChar.position.z;
        float zPosBottom = bottomChar.position.z;

        // The override is reparented before its scale is copied, so the scale matches the old
        // anchor relative to the same parent.
        m_TopLaneAnchorOverride.transform.parent = topChar.parent;
        m_BottomLaneAnchorOVerride.transform.parent = bottomChar.parent;

        m_TopLaneAnchorOverride.transform.localScale = topChar.localScale;
        m_BottomLaneAnchorOVerride.transform.localScale = bottomChar.localScale;

        m_TopLaneAnchorOverride.transform.position = new Vector3(m_TopLaneAnchorOverride.transform.position.x, m_TopLaneAnchorOverride.transform.position.y, zPosTop);
        m_BottomLaneAnchorOVerride.transform.position = new Vector3(m_BottomLaneAnchorOVerride.transform.position.x, m_BottomLaneAnchorOVerride.transform.position.y, zPosBottom);

        // Later lookups of CharacterAnchor on either lane now return the override transforms.
        m_TopLane.CharacterAnchor = m_TopLaneAnchorOverride;
        m_BottomLane.CharacterAnchor = m_BottomLaneAnchorOVerride;

    }

    protected override void DoCustomInit()
    {
        // Passes m_Characters.Count and CurrentCharacterIndex, e.g. 3 and 0 when the first of
        // three characters is active.
        m_MorbotKing.Initialize(m_Characters.Count, CurrentCharacterIndex);
    }
}
