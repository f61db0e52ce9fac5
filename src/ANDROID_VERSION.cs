/// <summary>
/// Android release names with ascending numbers, plus negative values for unknown and
/// uninitialized.
/// </summary>
public enum ANDROID_VERSION {
    BASE = 1,
    BASE_1_1 = 2,
    CUPCAKE = 3,
    DONUT = 4,
    ECLAIR = 5,
    ECLAIR_0_1 = 6,
    ECLAIR_MR1 = 7,
    FROYO = 8,
    GINGERBREAD = 9,
    GINGERBREAD_MR1 = 10,
    HONEYCOMB = 11,
    UNKNOWN = -1,
    NOT_INITIALIZED = -2
}
