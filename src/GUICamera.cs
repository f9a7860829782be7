/*
 * Shakes this object's position on x and y only, keeping at most one shake tween alive: each call
 * kills the previous one, and OnKill clears the field.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// GUI camera.
/// </summary>
public class GUICamera : MonoBehaviour
{
    #region Members
    private const float CAMERA_SHAKE_AMOUNT = 8.0f;
	
	protected Tweener m_Tweener;
    #endregion

    #region Methods
    public void ShakeCamera(float duration)
    {
        Transform camTransform = transform;
		if( m_Tweener != null )
		{
			m_Tweener.Kill();
		}
		m_Tweener = camTransform.DOShakePosition(duration, new Vector3(CAMERA_SHAKE_AMOUNT, CAMERA_SHAKE_AMOUNT, 0)).
			OnKill(delegate() { m_Tweener = null; });
    }

    /// <summary>
    /// Unlike the fixed 8-unit overload, the amount here is chosen by the caller, with 10
    /// vibrations, 90 randomness and no snapping, repeated for the given loops with the given ease.
    /// </summary>
    public void ShakeCamera(float duration, float amount, int loops, Ease ease)
    {
        Transform camTransform = transform;
		if( m_Tweener != null )
		{
			m_Tweener.Kill();
		}
        m_Tweener = camTransform.DOShakePosition(duration, new Vector3(amount, amount, 0), 10, 90, false).
			OnKill(delegate() { m_Tweener = null; }).
			SetLoops(loops).SetEase(ease);

    }

	public virtual void StopShakeCamera()
	{
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }
	}
	
    #endregion
}
