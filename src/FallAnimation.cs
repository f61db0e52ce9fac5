/// <summary>
/// A fall's clip state: level is how hard the fall plays; Stop ends it, as when a jump begins.
/// </summary>
public class FallAnimation : ClipState
{
    public int level;

    public void Stop()
    {
        SetEnable(false);
    }
}
