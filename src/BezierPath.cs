using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path through its child anchors: cubic Bezier segments (anchor, handle, handle, anchor, ...),
/// straight lines when the anchors do not make a full segment.
/// </summary>
public class BezierPath : MonoBehaviour
{
    #region Members
    [SerializeField]
    protected List<Transform> m_ControlPoints = new List<Transform>();
    [SerializeField]
    protected int m_PointsPerSegment = 10;

    protected List<Vector3> m_PathWorldPoints = new List<Vector3>();
    #endregion

    #region Properties
    /// <summary>
    /// Filled by PreCalculatePoints; callers may reorder the list they get.
    /// </summary>
    public List<Vector3> PathWorldPoints { get { return m_PathWorldPoints; } }
    #endregion

    #region Public Methods
    public void PreCalculatePoints()
    {
        m_PathWorldPoints = new List<Vector3>();
        int count = Mathf.Max(1, m_PointsPerSegment * Mathf.Max(1, SegmentCount(ControlPoints())));
        for (int i = 0; i <= count; i++)
        {
            m_PathWorldPoints.Add(GetPointOnPath(i / (float)count));
        }
    }

    public Vector3 GetPointOnPath(float ratio)
    {
        return GetPointOnPath(ratio, Space.World);
    }

    /// <summary>
    /// Ratio 0 is the first anchor and 1 the last; Space.Self gives the point in this path's local
    /// space.
    /// </summary>
    public Vector3 GetPointOnPath(float ratio, Space space)
    {
        List<Transform> points = ControlPoints();
        Vector3 point;
        if (points.Count == 0)
        {
            point = transform.position;
        }
        else if (points.Count == 1)
        {
            point = points[0].position;
        }
        else
        {
            ratio = Mathf.Clamp01(ratio);
            int segments = SegmentCount(points);
            if (segments > 0)
            {
                float scaled = ratio * segments;
                int segment = Mathf.Min(Mathf.FloorToInt(scaled), segments - 1);
                float t = scaled - segment;
                int first = segment * 3;
                point = Cubic(points[first].position, points[first + 1].position, points[first + 2].position, points[first + 3].position, t);
            }
            else
            {
                float scaled = ratio * (points.Count - 1);
                int segment = Mathf.Min(Mathf.FloorToInt(scaled), points.Count - 2);
                point = Vector3.Lerp(points[segment].position, points[segment + 1].position, scaled - segment);
            }
        }

        if (space == Space.Self)
        {
            return transform.InverseTransformPoint(point);
        }
        return point;
    }
    #endregion

    #region Private Methods
    private List<Transform> ControlPoints()
    {
        if (m_ControlPoints != null && m_ControlPoints.Count > 0)
        {
            return m_ControlPoints;
        }

        // Without inspector anchors, the children in their order are the anchors.
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }
        return children;
    }

    private static int SegmentCount(List<Transform> points)
    {
        int count = points.Count;
        return (count >= 4 && (count - 1) % 3 == 0) ? (count - 1) / 3 : 0;
    }

    private static Vector3 Cubic(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float u = 1f - t;
        return (u * u * u) * p0 + (3f * u * u * t) * p1 + (3f * u * t * t) * p2 + (t * t * t) * p3;
    }
    #endregion
}
