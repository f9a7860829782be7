using UnityEngine;

/// <summary>
/// Axis rotator.
/// Used to animate things that spin by themselves base on an axis.
/// </summary>
public class AxisRotator : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Set to 0 to disable rotation on an axis
    /// </summary>
    [Tooltip("Set to 0 to disable rotation on an axis")]
    [SerializeField] private Vector3 m_RotationRate;
    /// <summary>
    /// Reused each frame to avoid allocating a new vector.
    /// </summary>
    private Vector3 m_Angles;

    #endregion

    #region Methods

    void Update()
    {
        // Reads the current angles back each frame, so the rate is applied per frame, not per
        // second, and speed depends on frame rate.
        m_Angles = transform.localRotation.eulerAngles;
        m_Angles += m_RotationRate;
        transform.localRotation = Quaternion.Euler(m_Angles);
    }
    #endregion
}
