/*
 * The arcade build's settings; in this build they keep their defaults (no extra debris).
 */
public class ArcadeConfig
{
  public static ArcadeConfig Inst = new ArcadeConfig();

  // Shared emitters keep emitting heavily instead of stopping after their burst.
  public bool emitManyDebris = false;
}
