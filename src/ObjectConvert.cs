using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

public static class ObjectConvert
{
    private static readonly string[] Units = { "", "K", "M", "B", "T" };

    public static bool isNull(this object obj)
    {
        // An empty string counts as null; a whitespace-only string does not.
        return obj == null || (obj is string && ((string)obj).Length == 0);
    }

    public static Dictionary<string, object> toDictionary(this object obj, Dictionary<string, object> def = null)
    {
        return obj as Dictionary<string, object> ?? def;
    }

    public static string toString(this object obj, string def = null)
    {
        return obj == null ? def : Convert.ToString(obj, CultureInfo.InvariantCulture);
    }

    public static double toDouble(this object obj, double def = 0)
    {
        double d;
        if (obj is string)
        {
            return double.TryParse((string)obj, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : def;
        }
        // Non-string IConvertibles such as long or bool convert directly (true gives 1);
        // dictionaries, lists and other non-convertibles give def.
        return obj is IConvertible ? Convert.ToDouble(obj, CultureInfo.InvariantCulture) : def;
    }

    public static int toInt(this object obj, int def = 0)
    {
        if (obj is Enum)
        {
            // Enums go straight to their underlying numeric value.
            return Convert.ToInt32(obj);
        }
        double d = toDouble(obj, double.NaN);
        // The cast truncates toward zero: "2.9" gives 2 and -2.9 gives -2.
        return double.IsNaN(d) ? def : (int)d;
    }

    public static bool toBool(this object obj, bool def = false)
    {
        bool b;
        if (obj is bool)
        {
            return (bool)obj;
        }
        // bool.TryParse ignores case, so "False" works; "1" and "0" fall through to the numeric
        // test.
        if (obj is string && bool.TryParse((string)obj, out b))
        {
            return b;
        }
        double d = toDouble(obj, double.NaN);
        return double.IsNaN(d) ? def : d != 0;
    }

    public static string toMPString(this double value)
    {
        string sign = value < 0 ? "-" : "";
        value = Math.Abs(value);
        if (value < 1000)
        {
            // Below 1000, one decimal is kept, truncated: 999.96 gives "999.9" and 12 gives "12".
            return sign + (Math.Floor(value * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture);
        }
        // unit counts groups of three digits: 1,234,567 has log10 of about 6.09, giving unit 2 (M)
        // and scaled 1.234567.
        int unit = (int)Math.Floor(Math.Log10(value) / 3);
        double scaled = value / Math.Pow(1000, unit);
        // Covers Log10 rounding just below a multiple of 3, which would leave scaled at 1000 or
        // more.
        if (scaled >= 1000)
        {
            scaled /= 1000;
            unit++;
        }
        // Precision shrinks as scaled grows, always truncated: 1.234567 gives "1.23" (so "1.23M"),
        // 45.67 gives "45.6" and 456.7 gives "456".
        string number = scaled < 10 ? (Math.Floor(scaled * 100) / 100).ToString("0.##", CultureInfo.InvariantCulture)
            : scaled < 100 ? (Math.Floor(scaled * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture)
            : Math.Floor(scaled).ToString("0", CultureInfo.InvariantCulture);
        return sign + number + UnitName(unit);
    }

    public static string toMPString(object value)
    {
        return toMPString(toDouble(value, 0));
    }

    private static string UnitName(int unit)
    {
        if (unit < Units.Length)
        {
            return Units[unit];
        }
        int index = unit - Units.Length;
        // Past T the suffixes run "aa", "ab" … "az", "ba": unit 5 is "aa" and unit 6 is "ab"; the
        // pair wraps after 676 suffixes.
        return ((char)('a' + index / 26 % 26)).ToString() + (char)('a' + index % 26);
    }

    public static void invokeMethod(object target, string methodName)
    {
        // The method must take no arguments, since Invoke passes none; it may be public or
        // private.
        target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }

    public static T getStaticProperty<T>(this Type type, string name)
    {
        // FlattenHierarchy lets a public static property declared on a base class be found through
        // a derived type.
        return (T)type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
    }
}
