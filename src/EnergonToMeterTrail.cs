using DG.Tweening;
using ObjectPool;
using UnityEngine;

/// <summary>
/// A spark flying from a collected energon to the power meter; it goes back to its pool when it
/// arrives.
/// </summary>
public class EnergonToMeterTrail : MonoBehaviour
{
    #region Members

    protected Tweener m_XTweener;
    protected Tweener m_YTweener;

    #endregion

    #region Public Methods

    /// <summary>
    /// x and y ease separately, which curves the path.
    /// </summary>
    public void Initialize(Vector3 camPoint, Vector3 position, float movementDuration, Ease xEaseType, Ease yEaseType, float energonValue)
    {
        transform.position = camPoint;

        KillTweens();
        m_XTweener = transform.DOMoveX(position.x, movementDuration).SetEase(xEaseType).OnKill(() => { m_XTweener = null; });
        m_YTweener = transform.DOMoveY(position.y, movementDuration).SetEase(yEaseType).OnComplete(OnArrived).OnKill(() => { m_YTweener = null; });
    }

    #endregion

    #region Protected Methods

    protected void OnArrived()
    {
        PoolableObject poolable = GetComponentInParent<PoolableObject>();
        if (poolable != null)
        {
            poolable.Recycle();
        }
    }

    protected void KillTweens()
    {
        if (m_XTweener != null)
        {
            m_XTweener.Kill();
        }
        if (m_YTweener != null)
        {
            m_YTweener.Kill();
        }
    }

    protected void OnDisable()
    {
        KillTweens();
    }

    #endregion
}
