/// <summary>
/// Kinds of game event starting from Nothing at zero; Max equals their count.
/// </summary>
public enum GameEventType { Nothing, CollectedGear, HitBumper, EnteredLoop, ExitedLoop, MovedSideways, Achievement, RabbitHole, GearPurchased, Max }
