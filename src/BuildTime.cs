/// <summary>
/// Holds a fixed build timestamp string as a compile-time constant.
/// </summary>
public static class BuildTime
{
    public const string BUILD_TIME = "2019/03/18 12:45:22";
}
