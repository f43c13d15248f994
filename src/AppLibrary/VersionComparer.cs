/*
 * Orders version strings by the integers in their first space-separated word, compared part by
 * part.
 */
using System;
using System.Collections.Generic;

namespace AppLibrary
{
    /// <summary>
    /// Compare the dotted version numbers that begin two version strings;
    /// a missing or empty part counts as 0.
    /// </summary>
    public class VersionComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var firstParts = GetParts(x);
            var secondParts = GetParts(y);

            // The loop runs to the longer part list, padding the shorter with zeros: "3.0" against
            // "3.0.1" compares 3 with 3, 0 with 0, then 0 with 1, giving a negative result.
            for (var index = 0; index < Math.Max(firstParts.Length, secondParts.Length); index++)
            {
                var result = GetPart(firstParts, index).CompareTo(GetPart(secondParts, index));
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }

        private static string[] GetParts(string version)
        {
            var words = (version ?? string.Empty).Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first word counts, so "2.0.3 beta" gives parts 2, 0, 3; null or blank input
            // gives no parts and compares equal to "0".
            return words.Length > 0 ? words[0].Split('.') : new string[0];
        }

        private static int GetPart(string[] parts, int index)
        {
            return index < parts.Length && int.TryParse(parts[index], out var part) ? part : 0;
        }
    }
}
