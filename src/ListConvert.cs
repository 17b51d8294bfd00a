/*
 * Helpers for lists: index reads that fall back to a default, string reads through ObjectConvert,
 * and copying into a new List.
 */
using System.Collections.Generic;

public static class ListConvert
{
    public static T objectValue<T>(this IList<T> list, int index, T def = default(T))
    {
        // A null list or an index outside 0..Count-1 gives def instead of throwing.
        return list != null && index >= 0 && index < list.Count ? list[index] : def;
    }

    public static string stringValue(this List<object> list, int index, string def = null)
    {
        return ObjectConvert.toString(objectValue(list, index), def);
    }

    public static List<T> toList<T>(this IEnumerable<T> items)
    {
        return new List<T>(items);
    }
}
