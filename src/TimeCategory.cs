public enum TimeCategory { Real, Game, Fixed }
