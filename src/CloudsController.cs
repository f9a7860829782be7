/*
 * Scatters clouds over the screen in Init and, each time one leaves the screen, respawns it past
 * the right edge; both place it at a random height, derive its depth from that height and give it
 * a random base speed between 10 and 50.
 */
using UnityEngine;

public class CloudsController : MovingObjectController 
{
    #region Members

    [SerializeField]
    protected float FARTHEST_Z_POSITION = -0.1f;
    [SerializeField]
    protected float NEAREST_Z_POSITION = -1.9f;

    protected float MAX_Y_POSITION = 250f;
    protected float MIN_Y_POSITION = 650f;

    protected float m_RightScreenEdge = 0f;
    protected float m_LeftScreenEdge = 0f;

    protected float MIN_BASE_SPEED = 10f;
    protected float MAX_BASE_SPEED = 50f;

    #endregion
    
    #region Methods

    public override void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier)
    {
        base.Init(rightScreenEdge, leftScreenEdge, speedMultiplier);

        m_RightScreenEdge = rightScreenEdge;
        m_LeftScreenEdge = leftScreenEdge;

		for(int i=0; i < m_BackgroundMovingObjects.Count; i++)
		{
		    InitCloud(m_BackgroundMovingObjects[i]);
		    m_BackgroundMovingObjects[i].m_OnOutOfScreen += ResetCloud;
		}
    }

    protected virtual void InitCloud(BackgroundMovingObject movingObject)
    {
        float xPos = Random.Range(m_LeftScreenEdge, m_RightScreenEdge);
        float yPos = Random.Range(MIN_Y_POSITION, MAX_Y_POSITION);

        float yPosRange = yPos - MIN_Y_POSITION;
        float yPosMax = MAX_Y_POSITION - MIN_Y_POSITION;
        // Normalizes y between 650 (0) and 250 (1); depth then runs from FARTHEST to NEAREST, e.g.
        // with the defaults y 650 gives -0.1, y 450 gives -1.0 and y 250 gives -1.9.
        float baseZPosition = yPosRange / yPosMax;

        float zPos = (baseZPosition * (FARTHEST_Z_POSITION - NEAREST_Z_POSITION)) * (-1f) + FARTHEST_Z_POSITION;

        movingObject.transform.position = new Vector3(xPos, yPos, zPos);
        movingObject.BaseSpeed = Random.Range(MIN_BASE_SPEED, MAX_BASE_SPEED);
    }

    protected virtual void ResetCloud(MovingObject movingObject)
    {
        // Offsetting by half the width puts the cloud beyond the right edge before it moves left
        // into view.
        float xPos = m_RightScreenEdge + movingObject.Width/2f;
        float yPos = Random.Range(MIN_Y_POSITION, MAX_Y_POSITION);

        float yPosRange = yPos - MIN_Y_POSITION;
        float yPosMax = MAX_Y_POSITION - MIN_Y_POSITION;
        float baseZPosition = yPosRange / yPosMax;

        float zPos = (baseZPosition * (FARTHEST_Z_POSITION - NEAREST_Z_POSITION)) * (-1f) + FARTHEST_Z_POSITION;

        movingObject.transform.position = new Vector3(xPos, yPos, zPos);
        movingObject.BaseSpeed = Random.Range(MIN_BASE_SPEED, MAX_BASE_SPEED);
    }

    #endregion
}
