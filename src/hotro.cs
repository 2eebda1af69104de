using System;
using System.Linq;

namespace medicine
{
    public static class hotro
    {
        /// <summary>
        /// True when text contains input; case-insensitive unless caseSensitive. A null text never
        /// matches.
        /// </summary>
        public static bool contans(string text, string input, bool caseSensitive)
        {
            if (text == null) return false;
            return text.IndexOf(input ?? "", caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// True when the text is made of the digits 0-9 only.
        /// </summary>
        public static bool IsNumberAllowed(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(c => c >= '0' && c <= '9');
        }
    }
}
