/*
 * Tweens a renderer's material colour between two inspector colours and runs at most one stored
 * callback when a transition ends.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base class that can be used to change the color of a certain renderer
/// </summary>
public class ColourChanger : MonoBehaviour
{
    #region Variables
    [SerializeField] protected Color m_BaseColour;
    [SerializeField] protected Color m_SecondaryColour;

    [SerializeField] private Renderer m_Renderer;

    protected System.Action m_OnTransitionDone;
    #endregion

    #region Methods

    // Use this for initialization
    void Start()
    {
        // Gives the renderer its own material copy before any tween changes its colour.
        m_Renderer.material = new Material(m_Renderer.material);
    }

    void OnDestroy()
    {
        m_OnTransitionDone = null;
    }

    public void SwitchColor(bool toBase, float duration, System.Action onDone = null)
    {
        // A null onDone keeps the stored callback, so an earlier caller's callback can fire when
        // this transition ends; CheckOnDone clears it after one call.
        if ( onDone != null )
        {
            m_OnTransitionDone = onDone;
        }

        if (m_Renderer.material != null)
        {
			if (toBase)
			{
				m_Renderer.material.DOColor( m_BaseColour, duration).OnComplete(delegate() 
				{
					CheckOnDone();
				});
			}
			else
			{
				m_Renderer.material.DOColor( m_SecondaryColour, duration).OnComplete(delegate() 
					{
						CheckOnDone();
					});
			}
        }
    }

    protected void CheckOnDone()
    {
        if (m_OnTransitionDone != null)
        {
            m_OnTransitionDone();
            m_OnTransitionDone = null;
        }
    }
    #endregion
}
