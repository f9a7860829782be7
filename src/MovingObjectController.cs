/*
 * Holds a serialized list of background moving objects and forwards the screen edges, speed
 * multiplier and later speed changes to each of them; subclasses add placement and recycling.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovingObjectController : MonoBehaviour 
{
    #region Members

    [SerializeField]
    protected List<BackgroundMovingObject> m_BackgroundMovingObjects = new List<BackgroundMovingObject>();

    #endregion

    #region Methods

    public virtual void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier)
    {
		for(int i = 0; i < m_BackgroundMovingObjects.Count; i++)
		{
            m_BackgroundMovingObjects[i].Init(rightScreenEdge, leftScreenEdge, speedMultiplier); 
		}	            
    }

    public virtual void OnSpeedChange(float speed)
    {
		for(int i = 0; i < m_BackgroundMovingObjects.Count; i++)
		{
		    // The new speed replaces each object's SpeedMultiplier directly.
		    m_BackgroundMovingObjects[i].SpeedMultiplier = speed;
		}	            
	}

    #endregion    
}
