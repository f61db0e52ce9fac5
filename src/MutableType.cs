/// <summary>
/// Two variants: Default, the zero value, and EnemyIntro.
/// </summary>
public enum MutableType { Default, EnemyIntro }
