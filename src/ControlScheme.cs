/// <summary>
/// Three input schemes plus Undecided; two aliases reuse the Accelerometer and Undecided values.
/// </summary>
public enum ControlScheme { VirtualGamePad, TouchSlide, Accelerometer, Undecided, ScreenTiltsSteers = Accelerometer, Unset = Undecided }
