/// <summary>
/// Difficulty levels; their numeric values don't follow difficulty order, since Medium is 3.
/// </summary>
public enum Difficulty {
	Normal = 0,
	Easy = 1,
	Hard = 2,
	Medium = 3
}
