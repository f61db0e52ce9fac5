public enum Sensitivity { Low, Medium, High }
