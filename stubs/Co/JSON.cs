// Stand-in for the coroutine JSON reader the game's config download uses: only DeserializeObject,
// which yields the parsed value last, or null for text that is no JSON. The JSON stand-in
// (stubs/JSON) does the parsing.
using System.Collections;
using System.IO;

namespace Co
{
    public static class JSON
    {
        public static IEnumerator DeserializeObject(string text)
        {
            object value;
            try
            {
                value = global::JSON.Input.Json.fromJson(new StringReader(text));
            }
            catch (System.Text.Json.JsonException)
            {
                value = null;
            }
            yield return value;
        }
    }
}
