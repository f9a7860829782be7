/// <summary>
/// Receives the touches its TouchableComponent's handler is given. Returning true from
/// OnTouchBegan takes the touch: its moves and end then come to this touchable.
/// </summary>
public interface ITouchable
{
    bool OnTouchBegan(TouchEvent evt);
    void OnTouchMoved(TouchEvent evt);
    void OnTouchEnded(TouchEvent evt);
}
