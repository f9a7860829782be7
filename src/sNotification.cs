/// <summary>
/// What a subject sends: a key naming the event and its arguments. Observers receive it boxed as
/// the args of OnNotify.
/// </summary>
public struct sNotification
{
    public string Key;
    public object[] args;

    public sNotification(string key, params object[] arguments)
    {
        Key = key;
        args = arguments;
    }
}
