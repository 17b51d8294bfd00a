/*
 * Extension readers that look up a key in any dictionary and convert the value through
 * ObjectConvert, falling back to the given default when the dictionary or key is null or the key
 * is missing. The private value helper boxes the found entry, so every typed reader shares one
 * lookup path; objectValue keeps the value's own type instead.
 */
using System.Collections.Generic;

public static class DictionaryConvert
{
    private static object value<K, V>(IDictionary<K, V> dict, K key)
    {
        V v;
        // The null key check comes before TryGetValue, which would otherwise throw on a null key.
        if (dict == null || key == null || !dict.TryGetValue(key, out v))
        {
            return null;
        }
        return v;
    }

    public static int intValue<K, V>(this IDictionary<K, V> dict, K key, int def = 0)
    {
        return ObjectConvert.toInt(value(dict, key), def);
    }

    public static float floatValue<K, V>(this IDictionary<K, V> dict, K key, float def = 0)
    {
        return (float)ObjectConvert.toDouble(value(dict, key), def);
    }

    public static double doubleValue<K, V>(this IDictionary<K, V> dict, K key, double def = 0)
    {
        return ObjectConvert.toDouble(value(dict, key), def);
    }

    public static long longValue<K, V>(this IDictionary<K, V> dict, K key, long def = 0)
    {
        object v = value(dict, key);
        // The value passes through double, so integers above 2^53 can lose precision and fractions
        // are truncated.
        return v == null ? def : (long)ObjectConvert.toDouble(v, def);
    }

    public static bool boolValue<K, V>(this IDictionary<K, V> dict, K key, bool def = false)
    {
        return ObjectConvert.toBool(value(dict, key), def);
    }

    public static string stringValue<K, V>(this IDictionary<K, V> dict, K key, string def = null)
    {
        return ObjectConvert.toString(value(dict, key), def);
    }

    public static Dictionary<string, object> dictionaryValue<K, V>(this IDictionary<K, V> dict, K key, Dictionary<string, object> def = null)
    {
        return ObjectConvert.toDictionary(value(dict, key), def);
    }

    public static List<object> listValue<K, V>(this IDictionary<K, V> dict, K key, List<object> def = null)
    {
        // No conversion is done; a value of any other list type gives the default.
        return value(dict, key) as List<object> ?? def;
    }

    public static V objectValue<K, V>(this IDictionary<K, V> dict, K key, V def = default(V))
    {
        V v;
        return dict != null && key != null && dict.TryGetValue(key, out v) ? v : def;
    }

    public static List<V> getValuesList<K, V>(this IDictionary<K, V> dict)
    {
        // Throws on a null dictionary, unlike the readers above.
        return new List<V>(dict.Values);
    }

    public static V[] getValues<K, V>(this IDictionary<K, V> dict)
    {
        return new List<V>(dict.Values).ToArray();
    }

    public static bool isEmpty(this Dictionary<string, object> dict)
    {
        // Treats a null dictionary the same as an empty one.
        return dict == null || dict.Count == 0;
    }

    public static void addEntriesFromDictionary(this Dictionary<string, object> target, Dictionary<string, object> source)
    {
        foreach (var pair in source)
        {
            // Keys found in both keep source's value; a null source throws.
            target[pair.Key] = pair.Value;
        }
    }
}
