/*
 * Detects a vertical swipe from touch input and fires OnSwip once per touch. On Awake it registers
 * as a medium-priority touchable that does not swallow touches, and on destroy it unregisters and
 * drops the callback.
 */
using System;
using UnityEngine;

public class TransformationMotion : MonoBehaviour, ITouchable
{
    public Action OnSwip;
    
    protected Vector3 m_TouchBegin;
    protected Vector3 m_touchEnd; 
    protected bool IsSwipping = false;
    private TouchableComponent touchComponent;

#region MonoBehavior Virtual Methods
    protected virtual void Awake()
    {
        RegisterTouchComponent();
    }
    
    protected virtual void OnDestroy()
    {
        UnregisterTouchComponent();
        OnSwip = null;
    }
#endregion

#region TouchHandler Control
    protected void RegisterTouchComponent()
    {
        touchComponent = new TouchableComponent(this, true);
        touchComponent.RegisterTouchComponent (TouchHandler.Priority.Medium);
        // Not swallowing the touch lets other handlers receive the same touch as well.
        touchComponent.getTouchHandler().m_swallowsTouches = false;
    }
    
    protected void UnregisterTouchComponent() 
    {
        if (touchComponent != null) 
        {
            touchComponent.UnregisterTouchComponent();
            touchComponent = null;
        }
    }
#endregion
#region ITouch Virtual Methods
    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        m_TouchBegin = evt.position;
        return true;
    }
    
    public virtual void OnTouchMoved(TouchEvent evt)
    {
        float deltaY = m_TouchBegin.y - evt.position.y;
        // Fires when the vertical distance from the touch start exceeds 35 in either direction;
        // for example, a start y of 100 and a current y of 60 give 40. IsSwipping blocks repeats
        // until OnTouchEnded clears it.
        if(Mathf.Abs(deltaY) > 35.0f && OnSwip != null && !IsSwipping)
        {
            IsSwipping = true;
            OnSwip();
        }        
    }
    
    public virtual void OnTouchEnded(TouchEvent evt)
    {
        IsSwipping = false;       
    }
#endregion    
}
