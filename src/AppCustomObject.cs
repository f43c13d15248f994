/*
 * Gathers two lists and writes them through IndexProvider.SaveNewTabFile. The first holds
 * non-legacy home entries, then legacy home entries and installed apps sorted by display name. The
 * second holds the sorted web links.
 */
using System.Collections.Generic;
using System.Linq;
using AppLibrary;

namespace AppLibGenerator
{
    public class AppCustomObject
    {
        public List<AppLibInfo> AppCustomInfos { get; set; }
        public List<AppLibInfo> AppWebLinkInfos { get; set; }
        public AppCustomObject(AppHomeObject appHomeObject, AppLibObject appLibObject)
        {
            AppCustomInfos = new List<AppLibInfo>();
            AppWebLinkInfos = new List<AppLibInfo>();

            AppCustomInfos.AddRange(appHomeObject.HomeAppInfos.AppLibInfoList.FindAll(x => x.IsLegacy() != true));

            var installedApps = new List<AppLibInfo>();

            installedApps.AddRange(appHomeObject.HomeAppInfos.AppLibInfoList.FindAll(x => x.IsLegacy()));
            installedApps.AddRange(appLibObject.AppLibInfos.AppLibInfoList.FindAll(x => x.IsInstalledApp()));

            // OrderBy is a stable sort, so entries with equal display names keep the order in
            // which they were added, with legacy home entries before library apps.
            var installedAppsSorted = installedApps.OrderBy(x => x.DisplayName).ToList();

            AppCustomInfos.AddRange(installedAppsSorted);
            AppWebLinkInfos.AddRange(appLibObject.AppLibInfos.AppLibInfoList.FindAll(x => x.IsWebLink()).OrderBy(x => x.DisplayName));
        }


        public void Save(int availableUpgrade)
        {
            var indexProvider = new IndexProvider();
            indexProvider.SaveNewTabFile(availableUpgrade, AppCustomInfos, AppWebLinkInfos);
        }

    }
}
