/// <summary>
/// What spending is for: gears, a hint, or nothing.
/// </summary>
public enum SpendTargetType { SpendGears, GetHint, None }
