/*
 * Bobs the object's local y between its height at the call and 99 forever, 2 s each way, killing
 * any previous tween first. Stop eases back over 1 s to the y captured in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class FloatItemComponent : MonoBehaviour
{
    const float END_POS_Y = 99.0f;

    private Tweener m_Tweener;
    private float m_StartingY;

    protected void Awake()
    {
       m_StartingY = transform.localPosition.y;
    }

    public void StartFloating()
    {
        if (m_Tweener != null)
            m_Tweener.Kill();

        m_Tweener = transform.DOLocalMoveY(END_POS_Y, 2)
                             .SetLoops(-1, LoopType.Yoyo)
                             .SetEase(Ease.InOutQuad);
    }

    public void Stop()
    {
        if (m_Tweener != null)
            m_Tweener.Kill();

        m_Tweener = transform.DOLocalMoveY(m_StartingY, 1)
                             .SetEase(Ease.InOutQuad);

    }
}
