public enum ControlScheme { VirtualGamePad, TouchSlide, Accelerometer, Undecided }
