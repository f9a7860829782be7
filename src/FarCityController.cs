/*
 * Lays background objects end to end and moves any that leaves the screen to the end of the chain,
 * with m_CurrentLastObjectIndex marking the current tail.
 */
using UnityEngine;

public class FarCityController : MovingObjectController 
{
    #region Members

    protected int m_CurrentLastObjectIndex = 0;

    #endregion
    
    #region Methods

    public override void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier)
    {
        base.Init(rightScreenEdge, leftScreenEdge, speedMultiplier);

		m_CurrentLastObjectIndex = 0;

		for(int i = 0; i < m_BackgroundMovingObjects.Count; i++)
		{
		    if(i > 0)
		    {
		        MoveObjectAfterLastCityObject(m_BackgroundMovingObjects[i]);
		    }

		    m_BackgroundMovingObjects[i].m_OnOutOfScreen += MoveObjectAfterLastCityObject;
		}
    }

    protected virtual void MoveObjectAfterLastCityObject(MovingObject movingObject)
	{
	    float lastCityObjectPosition = m_BackgroundMovingObjects[m_CurrentLastObjectIndex].EndAnchor.position.x;
	    // Places the object's x half its width past the tail's end anchor, e.g. end 1000 and width
	    // 400 give 1200; object 0 keeps its authored spot.
	    float newCityObjectPosition = lastCityObjectPosition + movingObject.Width/2f;
	    movingObject.transform.position = new Vector3(newCityObjectPosition, movingObject.transform.position.y, movingObject.transform.position.z);

		m_CurrentLastObjectIndex++;

		// The tail index wraps, so the chain follows list order.
		if(m_CurrentLastObjectIndex == m_BackgroundMovingObjects.Count)
		{
		    m_CurrentLastObjectIndex = 0;
		}
	}

    #endregion
}
