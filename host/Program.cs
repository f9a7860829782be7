// The start: does the engine's part and no more (see README).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
