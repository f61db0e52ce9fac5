/// <summary>
/// Icons a dialog can show, with None as the zero value.
/// </summary>
public enum DialogIcon { None, Gear, Alert, Dead, Fire, Cook, Candle }
