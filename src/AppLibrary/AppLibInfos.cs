/*
 * Holds the library entries, starting as an empty list, plus one upgrade count.
 */
using System.Collections.Generic;

namespace AppLibrary
{
    public class AppLibInfos
    {
        public List<AppLibInfo> AppLibInfoList { get; set; } = new List<AppLibInfo>();
        public int UpgradeCount { get; set; }
    }
}
