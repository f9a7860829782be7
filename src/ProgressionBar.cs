/*
 * Shows progress over a fixed count of segments (10) by setting a filler material's right edge and
 * moving one bot icon along a Bezier path. UpdateCompletedSegment counts finished segments, and
 * UpdateProgressionBar adds the current segment's partial ratio on top of them. Instance returns
 * the first awakened bar and creates a new GameObject when none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressionBar : MonoBehaviour 
{
    protected int m_NumbreSegmentToComplet = 10;
    [SerializeField]
    protected Renderer m_Filler = null;
    [SerializeField]
    protected List<AlriLix> m_BotIcons = new List<AlriLix>();
    [SerializeField]
    protected BezierPath m_Bezier = null;
    
    protected int m_NumbreSegmentCompleted = 0;
    protected float m_TotalRatio = 0.0f;

    private static ProgressionBar m_Instance = null;
    public static ProgressionBar Instance
    {
        get 
        {
            if (m_Instance == null)
            {        
                GameObject manager = new GameObject("ProgressionBar");
                // AddComponent runs Awake, which stores the new bar in m_Instance before the
                // getter returns it.
                manager.AddComponent<ProgressionBar>();
            }
            return m_Instance;
        }
    }
    
    public static bool IsInstanceNull
    {
        get
        {
            return m_Instance == null;
        }
    }
        
    protected virtual void Awake()
    {
        // Only the first bar to wake becomes the instance; later ones keep working but are not
        // returned by Instance.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        m_Bezier.PreCalculatePoints();
    }

    public virtual void UpdateProgressionBar(float ratio)
    {
        // For example, 3 completed segments and a ratio of 0.5 give (3 + 0.5) / 10 = 0.35.
        m_TotalRatio = ((float)m_NumbreSegmentCompleted + Mathf.Clamp01(ratio)) / (float)m_NumbreSegmentToComplet;

        m_Filler.material.SetFloat("_PositionRight", Mathf.Clamp01(m_TotalRatio));

        // With 4 icons, 0.35 × 4 = 1.4 picks icon 1; a total of 1 or more is clamped to the last
        // icon.
        int botIconIndex = Mathf.FloorToInt(m_TotalRatio * m_BotIcons.Count);
        if (m_TotalRatio >= 1.0f)
        {
            botIconIndex = m_BotIcons.Count - 1;
        }

        // The icon's position comes from the unclamped total ratio.
        m_BotIcons[botIconIndex].transform.position = m_Bezier.GetPointOnPath(m_TotalRatio, Space.World);
    }

    public virtual void UpdateCompletedSegment()
    {
        m_NumbreSegmentCompleted++;
    }
}
