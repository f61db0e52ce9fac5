/// <summary>
/// Stick directions used as extra key codes; Max equals the number of entries before it.
/// </summary>
internal enum CustomKeyCode
{
    LeftStickLeft,
    LeftStickRight,
    LeftStickUp,
    LeftStickDown,
    RightStickAnywhere,
    Max
}
