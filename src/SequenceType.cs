/// <summary>
/// Normal or RealTime sequences; Max equals the number of kinds before it.
/// </summary>
public enum SequenceType { Normal, RealTime, Max }
