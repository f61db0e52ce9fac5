/// <summary>
/// Receives a game event's type and its data string, plus a separate listener data string.
/// </summary>
public delegate void GameEventCallback(GameEventType type, string data, string listenerData);
