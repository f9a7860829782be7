/*
 * Loads this mission from a text asset under Resources and, after the base lane setup, swaps each
 * lane's character anchor for a transform placed in the scene. Each override is moved under the
 * parent of the anchor it replaces, given that anchor's local scale and depth, and then assigned
 * to the lane. Anything that later places characters on a lane therefore uses the override's x and
 * y with the original anchor's z.
 */
using UnityEngine;

public class GamePlayContextMoroccoEscape : GamePlayContext
{
    [SerializeField]
    protected Transform m_TopLaneAnchorOverride;

    [SerializeField]
    protected Transform m_BottomLaneAnchorOVerride;

    protected override void LoadMission()
    {
        string missionFile = Resources.Load<TextAsset>("Data/SequenceData/MoroccoEscapeMission").text;
        m_ActiveMission = MissionLoader.LoadMission<Mission>(missionFile);
    }

    protected override void SetLanes()
    {
        base.SetLanes();

        Transform topChar = m_TopLane.CharacterAnchor;
        Transform bottomChar = m_BottomLane.CharacterAnchor;

        float zPosTop = topChar.position.z;
        float zPosBottom = bottomChar.position.z;

        m_TopLaneAnchorOverride.transform.parent = topChar.parent;
        m_BottomLaneAnchorOVerride.transform.parent = bottomChar.parent;

        // Scale is copied after reparenting, so the override has the same scale as the old anchor
        // relative to their shared parent.
        m_TopLaneAnchorOverride.transform.localScale = topChar.localScale;
        m_BottomLaneAnchorOVerride.transform.localScale = bottomChar.localScale;

        // Only z is taken from the old anchor; x and y stay where the override was placed in the
        // scene.
        m_TopLaneAnchorOverride.transform.position = new Vector3(m_TopLaneAnchorOverride.transform.position.x, m_TopLaneAnchorOverride.transform.position.y, zPosTop);
        m_BottomLaneAnchorOVerride.transform.position = new Vector3(m_BottomLaneAnchorOVerride.transform.position.x, m_BottomLaneAnchorOVerride.transform.position.y, zPosBottom);

        // From here on the lane's CharacterAnchor property returns the override, not the anchor
        // set by base.SetLanes.
        m_TopLane.CharacterAnchor = m_TopLaneAnchorOverride;
        m_BottomLane.CharacterAnchor = m_BottomLaneAnchorOVerride;
    }
}
