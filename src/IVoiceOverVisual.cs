/// <summary>
/// A character that animates talking while VOController plays a voice-over.
/// </summary>
public interface IVoiceOverVisual
{
    void PlayTalk();
    void StopTalk();
}
