using System;

/// <summary>
/// Data set for <c cref="MoveState" />'s and <c cref="ClipState" />'s.
/// </summary>
[Serializable]
public class BlendData
{
    public string from;
    public float duration;
}
