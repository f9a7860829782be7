using UnityEngine;

/// <summary>
/// One touch as handlers see it: which finger and where on the screen, in pixels.
/// </summary>
public class TouchEvent
{
    public int fingerId;
    public Vector3 position;

    public TouchEvent(int fingerId, Vector3 position)
    {
        this.fingerId = fingerId;
        this.position = position;
    }
}
