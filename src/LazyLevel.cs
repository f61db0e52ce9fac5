/*
 * Marks a part of the level that switches its own children on and off: switching the level
 * (DemoRecorder.ActivateRoot) switches this object and leaves what is under it as it is.
 */
public class LazyLevel : ReloadableMonoBehaviour
{
}
