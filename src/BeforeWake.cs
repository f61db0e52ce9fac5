/// <summary>
/// Callback given a PoolObject of type T and whether this is its first time.
/// </summary>
public delegate void BeforeWake<T>(T target, bool firstTime) where T : PoolObject;
