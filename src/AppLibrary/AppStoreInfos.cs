/*
 * Holds the catalog entries, starting as an empty list, plus one upgrade count.
 */
using System.Collections.Generic;

namespace AppLibrary
{
    public class AppStoreInfos
    {
        public List<AppStoreInfo> AppLibMenuList { get; set; } = new List<AppStoreInfo>();
        public int UpgradeCount { get; set; }
    }
}
