/*
 * Turns text into UTF-8 bytes to hash it with SHA-1 or MD5 as lowercase hex, counts a string's
 * UTF-8 bytes, and compares text with the lowercased ToString of a Lowercase value.
 */
using System.Text;

public static class StringConvert
{
    public static string SHA1(string text)
    {
        return Hex(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(text)));
    }

    public static string MD5(string text)
    {
        return Hex(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }

    private static string Hex(byte[] bytes)
    {
        // ToHexString writes two uppercase digits per byte, so a SHA-1 result is 40 characters and
        // an MD5 result 32 once lowered.
        return System.Convert.ToHexString(bytes).ToLowerInvariant();
    }

    public static int GetUTF8Length(this string text)
    {
        return Encoding.UTF8.GetByteCount(text);
    }

    public static bool equals(string text, Lowercase value)
    {
        // Only value is lowered: text is compared ordinally as given, so "ABC" never matches.
        return text == value.ToString().ToLowerInvariant();
    }
}
