/*
 * Picks the index of the newest entry in a list of version strings. Both public overloads keep
 * only the text before the first space of each string. GetLatestVersionIndex then compares the
 * first two dot-separated numbers and falls back to VersionComparer when both tie.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AppLibrary;

namespace AppLibGenerator
{
    public static class MultiVersionExtensions
    {
        public static int LatestVersionIndex(this string[] versionString)
        {
            // With zero or one entry, index 0 is returned without comparison. First requires each
            // string to hold at least one non-space character.
            if (versionString.Length <= 1)
            {
                return 0;
            }
            var spacer = new[] { " " };
            var versionArray = new string[versionString.Length];
            for (var index = 0; index < versionString.Length; index++)
            {
                var firstWord = versionString[index].Split(spacer, StringSplitOptions.RemoveEmptyEntries).First();
             
                versionArray[index] = firstWord;
            }
          return GetLatestVersionIndex(versionArray);
        }

        public static int LatestVersionIndex(this List<string> versionString)
        {
            if (versionString.Count <= 1)
            {
                return 0;
            }

            var spacer = new[] { " " };
            var versionArray = new string[versionString.Count];
            for (var index = 0; index < versionString.Count; index++)
            {
                var firstWord = versionString[index].Split(spacer, StringSplitOptions.RemoveEmptyEntries).First();

                versionArray[index] = firstWord;
            }

            return GetLatestVersionIndex(versionArray);
        }

        private static int GetLatestVersionIndex(IList<string> versions)
        {
            if (versions.Count <= 0)
            {
                return 0;
            }
            var firstArray = new string[versions.Count];
            var secondArray = new string[versions.Count];
            var separator = new[] { "." };
            for (var i = 0; i < versions.Count; i++)
            {
                if (versions.Count > i)
                {
                    var parts = versions[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    firstArray[i] = parts[0];
                    // A missing second part counts as 0, so "3" ranks like "3.0".
                    secondArray[i] = parts.Length > 1 ? parts[1] : "0";
                }
            }

            // Starting at -1 lets the first entry with non-negative numbers take the lead. Parts
            // that do not parse count as 0.
            var firstMax = -1;
            var secondMax = -1;
            var maxIndex = 0;

            for (var i = 0; i < firstArray.Length; i++)
            {
                int.TryParse(firstArray[i], out var first);
                int.TryParse(secondArray[i], out var second);
                // Example: for "4.2.1", "4.2.7" and "3.9", index 1 ties index 0 on 4 and 2, so
                // VersionComparer decides between them. "3.9" loses on its first part.
                if (first > firstMax)
                {
                    maxIndex = i;
                    firstMax = first;
                    secondMax = second;
                }
                else if (first == firstMax && (second > secondMax || second == secondMax && new VersionComparer().Compare(versions[i], versions[maxIndex]) > 0))
                {
                    maxIndex = i;
                    secondMax = second;
                }
            }

            // On a full tie, the earlier index is kept.
            return maxIndex;
        }
    }
}
