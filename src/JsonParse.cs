/*
 * Converts between objects and JSON with System.Text.Json. Reading builds plain Dictionary<string,
 * object>, List<object> and primitive values rather than typed objects. DeserializeObject returns
 * that tree only if it is a T, else default(T).
 */
using System.Collections.Generic;
using System.Text.Json;

public static class JsonParse
{
    public static string SerializeObject(object obj)
    {
        return JsonSerializer.Serialize(obj);
    }

    public static T DeserializeObject<T>(string json)
    {
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                // For example, DeserializeObject<Dictionary<string, object>>("[1]") gives null,
                // because the root becomes a List<object>.
                return toValue(document.RootElement) is T value ? value : default(T);
            }
        }
        catch (JsonException)
        {
            // Malformed JSON yields default(T); other exceptions, such as ArgumentNullException
            // for a null string, still propagate.
            return default(T);
        }
    }

    private static object toValue(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                var dict = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    // A repeated key keeps its last value.
                    dict[property.Name] = toValue(property.Value);
                }
                return dict;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(toValue(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                long l;
                // Numbers that fit in a long come back as long, others as double: 3 gives 3L, and
                // 3.5 gives 3.5d.
                return element.TryGetInt64(out l) ? l : (object)element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                // JSON null and any other kind map to null.
                return null;
        }
    }
}
