/*
 * Merges home and library entries into two lists for IndexProvider.SaveLibFile: one of home
 * entries plus installed apps, and one of web links. All merging happens in the constructor, and
 * Save only writes those lists.
 */
using System.Collections.Generic;
using System.Linq;

using AppLibrary;

namespace AppLibGenerator
{
    public class AppAllObject
    {
        public List<AppLibInfo> AppAllInfos { get; set; }
        public List<AppLibInfo> AppWebLinkInfos { get; set; }

        public AppAllObject(AppHomeObject appHomeObject, AppLibObject appLibObject)
        {
            AppAllInfos = new List<AppLibInfo>();
            AppWebLinkInfos = new List<AppLibInfo>();

            // Non-legacy home entries come first and keep their original order. Legacy home
            // entries are merged with the installed library apps instead and sorted by display
            // name below them.
            AppAllInfos.AddRange(appHomeObject.HomeAppInfos.AppLibInfoList.FindAll(x => x.IsLegacy() != true));

            var installedApps = new List<AppLibInfo>();
            installedApps.AddRange(appHomeObject.HomeAppInfos.AppLibInfoList.FindAll(x => x.IsLegacy()));
            installedApps.AddRange(appLibObject.AppLibInfos.AppLibInfoList.FindAll(x => x.IsInstalledApp()));

            var installedAppsSorted = installedApps.OrderBy(x => x.DisplayName).ToList();

            AppAllInfos.AddRange(installedAppsSorted);
            AppWebLinkInfos.AddRange(appLibObject.AppLibInfos.AppLibInfoList.FindAll(x => x.IsWebLink()).OrderBy(x => x.DisplayName));
        }

        public void Save(int availableUpgrade)
        {
            var indexProvider = new IndexProvider();
            indexProvider.SaveLibFile(availableUpgrade, AppAllInfos, AppWebLinkInfos);
        }
    }
}
