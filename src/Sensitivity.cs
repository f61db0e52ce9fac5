/// <summary>
/// Three sensitivity levels plus Unset; Normal is an alias for Medium.
/// </summary>
public enum Sensitivity { Low, Medium, High, Unset, Normal = Medium }
