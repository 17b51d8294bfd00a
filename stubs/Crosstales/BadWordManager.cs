// Stand-in for Crosstales Bad Word Filter (Crosstales.BWF.Manager): a small working filter over a short word list.
using System;
using System.Linq;

namespace Crosstales.BWF.Manager
{
    public static class BadWordManager
    {
        static readonly string[] words = { "fuck", "shit", "bitch", "cunt", "asshole", "bastard", "whore", "slut", "dickhead", "motherfucker" };

        public static bool Contains(string text)
            => !string.IsNullOrEmpty(text) && words.Any(w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
    }
}
