/// <summary>
/// Game options. With replayOn, a won level is replayed before the next one.
/// </summary>
public static class Settings
{
    public static bool replayOn = true;
}
