/// <summary>
/// Eight languages, with English first at value zero.
/// </summary>
public enum Language { English, Japanese, Korean, Chinese, French, German, Italian, Spanish }
