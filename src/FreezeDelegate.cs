/// <summary>
/// Callback given an on or off flag and the FreezeTrigger that caused the change.
/// </summary>
public delegate void FreezeDelegate(bool flag, FreezeTrigger trigger);
