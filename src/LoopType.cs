/// <summary>
/// How playback past the end behaves: clamp, wrap round, or reverse direction.
/// </summary>
public enum LoopType { Clamp, Loop, PingPong }
