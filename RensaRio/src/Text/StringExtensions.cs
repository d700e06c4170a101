using System;

namespace RensaRio.Text
{
    public static class StringExtensions
    {
        /// <summary>
        /// Trims the string and turns every run of whitespace inside it into one space, as XPath's
        /// normalize-space does: " 1  2 " gives "1 2".
        /// </summary>
        public static string NormalizeSpace(this string s)
        {
            return String.Join(" ", s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
