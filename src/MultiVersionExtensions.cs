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
            if (versionString.Length <= 1)
            {
                return 0;
            }
            var spacer = new[] { " " };
            var versionArray = new string[versionString.Length];
            for (var index = 0; index < versionString.Length; index++)
            {
                var readme = versionString[index].Split(spacer, StringSplitOptions.RemoveEmptyEntries).First();
             
                versionArray[index] = readme;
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
                var readme = versionString[index].Split(spacer, StringSplitOptions.RemoveEmptyEntries).First();

                versionArray[index] = readme;
            }

            return GetLatestVersionIndex(versionArray);
        }

        private static int GetLatestVersionIndex(IList<string> strings)
        {
            if (strings.Count <= 0)
            {
                return 0;
            }
            var firstArray = new string[strings.Count];
            var secondArray = new string[strings.Count];
            var separator = new[] { "." };
            for (var i = 0; i < strings.Count; i++)
            {
                if (strings.Count > i)
                {
                    var parts = strings[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    firstArray[i] = parts[0];
                    secondArray[i] = parts.Length > 1 ? parts[1] : "0";
                }
            }

            var firstMax = -1;
            var secondMax = -1;
            var maxIndex = 0;

            for (var i = 0; i < firstArray.Length; i++)
            {
                int.TryParse(firstArray[i], out var first);
                int.TryParse(secondArray[i], out var second);
                if (first > firstMax)
                {
                    maxIndex = i;
                    firstMax = first;
                    secondMax = second;
                }
                else if (first == firstMax && (second > secondMax || second == secondMax && new VersionComparer().Compare(strings[i], strings[maxIndex]) > 0))
                {
                    maxIndex = i;
                    secondMax = second;
                }
            }

            return maxIndex;
        }
    }
}
