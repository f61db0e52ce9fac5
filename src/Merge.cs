/// <summary>
/// Combines a local value and a server value into one merged object.
/// </summary>
public delegate object Merge(object local, object server);
