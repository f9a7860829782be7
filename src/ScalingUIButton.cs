/*
 * Shrinks a UI button while it is pressed and restores m_NormalScale on release or cancel. Press
 * and release scale the button only while IsEnabled is true; cancel always restores the normal
 * scale.
 */
using UnityEngine;

public class ScalingUIButton : UIButton
{        
    [SerializeField] private Vector3 m_NormalScale;

    /// <summary>
    /// This defaults to false, so no scaling happens until IsEnabled is set.
    /// </summary>
    private bool m_IsScalingEnabled;

    [SerializeField] private float m_PressedDownScaleFactor = 0.8f;
    
    // --------------------------------------------
    // IsEnabled
    // --------------------------------------------
    public bool IsEnabled
    {
        get{ return m_IsScalingEnabled; }
        set{ m_IsScalingEnabled = value; }
    }

    // --------------------------------------------
    // OnButtonDown
    // --------------------------------------------
    public override bool OnButtonDown() 
    {   
        if (IsEnabled)
        {
            if (GetComponent<PulseHint>())
            {
                GetComponent<PulseHint>().StopHint();
            }
            // With a normal scale of (1,1,1) and the default factor 0.8, the pressed scale is
            // (0.8,0.8,0.8); any PulseHint is stopped first.
            transform.localScale = m_NormalScale * m_PressedDownScaleFactor;
        }
         
        return base.OnButtonDown();
    }

    // --------------------------------------------
    // OnButtonCancel
    // --------------------------------------------
    public override void OnButtonCancel() 
    {
        // This runs whatever the value of IsEnabled, so a cancel always snaps the button to
        // m_NormalScale.
        transform.localScale = m_NormalScale;
        base.OnButtonCancel();
    }

    // --------------------------------------------
    // OnButtonUp
    // --------------------------------------------
    public override void OnButtonUp() 
    {
        if (IsEnabled)
        {
            transform.localScale = m_NormalScale;
        }
        base.OnButtonUp();
    }
}
