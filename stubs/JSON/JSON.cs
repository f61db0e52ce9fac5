// Stand-in for the JSON library the game writes its saves with: only the calls the game makes.
// System.Text.Json does the reading and writing; objects are read back as Hashtables, arrays as
// ArrayLists, and turned into typed objects by their public fields.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace JSON
{
    public static class Output
    {
        internal static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };

        public static void toJson(Type type, object value, TextWriter writer)
        {
            writer.Write(JsonSerializer.Serialize(value, type, sOptions));
        }

        public static void toJson(Hashtable table, TextWriter writer)
        {
            toJson(typeof(Hashtable), table, writer);
        }
    }
}

namespace JSON.Input
{
    public static class Json
    {
        public static object fromJson(TextReader reader)
        {
            using (JsonDocument doc = JsonDocument.Parse(reader.ReadToEnd()))
            {
                return FromElement(doc.RootElement);
            }
        }

        static object FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        table[p.Name] = FromElement(p.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    return new ArrayList(e.EnumerateArray().Select(FromElement).ToArray());
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long whole;
                    return e.TryGetInt64(out whole) ? (object)whole : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        // A value read by fromJson, as an object of the type.
        public static object toObject(Type type, object value)
        {
            return JsonSerializer.Deserialize(JsonSerializer.Serialize(value, Output.sOptions), type, Output.sOptions);
        }

        // An enum from its name or its number.
        public static object enumFromJson(Type type, object value)
        {
            string name = value as string;
            return name != null ? Enum.Parse(type, name) : Enum.ToObject(type, Convert.ToInt64(value));
        }
    }
}
