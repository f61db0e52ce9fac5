/*
 * Small string helpers for type and shader names.
 */
public static class TypeUtils
{
    // Whether the name begins with the prefix, compared character by character.
    public static bool StartsWith(string name, string prefix)
    {
        return name != null && name.StartsWith(prefix, System.StringComparison.Ordinal);
    }
}
