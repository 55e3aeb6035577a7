// The start: runs the game from its first scene on the stand-in (see GameHost).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
