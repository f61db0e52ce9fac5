/// <summary>
/// Implemented by anything with an OnBreak handler to call when it breaks.
/// </summary>
public interface IBreaker {
    void OnBreak();
}
