/// <summary>
/// Real, game and fixed time; Normal, World, Cordy and TIME_GAME alias Game, and TIME_REAL aliases
/// Real.
/// </summary>
public enum TimeCategory { Real, Game, Fixed, Normal = Game, World = Game, Cordy = Game, TIME_GAME = Game, TIME_REAL = Real }
