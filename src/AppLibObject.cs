/*
 * Reads installed-product data through RegistryData for the given store entries and reduces it to
 * one entry per display name. It then marks the entries the store has a newer version of and
 * serializes the result to XML. UpdateAll must run before Save, or the saved data lacks the
 * deduplication, upgrade flags, icon paths and upgrade count. The store list given to the
 * constructor is kept for UpdateAll.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using AppLibrary;

namespace AppLibGenerator
{
    public class AppLibObject
    {
        public AppLibInfos AppLibInfos { get; set; }

        public AppLibObject(List<AppStoreInfo> appStoreInfoList)
        {
            _appStoreInfoList = appStoreInfoList;

            var registryData = new RegistryData();

            registryData.Read(appStoreInfoList);

            AppLibInfos = registryData.ProductCollection;
        }

        /// <summary>
        /// Order matters: CreateImages sets NeedUpgrade, which SetUpgradeCount then counts, and
        /// both work on the list that Update has already deduplicated.
        /// </summary>
        public void UpdateAll()
        {
            this.Update();
            this.CreateImages(_appStoreInfoList);
            this.SetUpgradeCount(_appStoreInfoList);
        }

        public void Save()
        {
            this.SaveDataToXml();
        }

        private readonly List<AppStoreInfo> _appStoreInfoList;

        private void Update()
        {
            if (AppLibInfos == null)
            {
                return;
            }

            if (AppLibInfos.AppLibInfoList == null)
            {
                return;
            }

            if (AppLibInfos.AppLibInfoList.Count < 1)
            {
                return;
            }

            var latestAppLibInfoList = new List<AppLibInfo>();

            foreach (AppLibInfo appInfo in AppLibInfos.AppLibInfoList)
            {
                // Only the first entry seen for each display name is processed, and the newest of
                // all entries with that name is chosen at that point, so later duplicates are
                // skipped.
                if (latestAppLibInfoList.Find(x => x.DisplayName.Equals(appInfo.DisplayName)) == null)
                {
                    // add it if it is not a child, or if some app names it as its child
                    if (!appInfo.IsChild || (AppLibInfos.AppLibInfoList.Any(x => !string.IsNullOrEmpty(x.ChildName) && x.ChildName.Equals(appInfo.Name))))
                    {
                        // pick the latest version among the entries sharing this display name
                        var applist = AppLibInfos.AppLibInfoList.FindAll(x => x.DisplayName.Equals(appInfo.DisplayName));
                        // Index 0 is the default, and a single match needs no version comparison.
                        // For example, identifiers "2.1" and "2.10 beta" give index 1, because 10
                        // > 1 in the second part.
                        var index = 0;
                        if (applist.Count >= 1)
                        {
                            if (applist.Count > 1)
                            {
                                index = applist.Select(app => app.VersionIdentifier).ToList().LatestVersionIndex();
                            }
                            latestAppLibInfoList.Add(applist[index]);
                        }
                    }
                }
            }

            // The list is replaced, so child entries that no app names as its child, and older
            // duplicates, are dropped.
            AppLibInfos.AppLibInfoList.Clear();
            AppLibInfos.AppLibInfoList = latestAppLibInfoList;
        }

        private void CreateImages(List<AppStoreInfo> appStoreInfoList)
        {
            if (AppLibInfos == null)
            {
                return;
            }

            if (AppLibInfos.AppLibInfoList == null)
            {
                return;
            }

            if (AppLibInfos.AppLibInfoList.Count < 1)
            {
                return;
            }

            foreach (AppLibInfo appInfo in AppLibInfos.AppLibInfoList)
            {
                // Matching is by exact display name and uses the first store entry with that name.
                // Entries with no store match keep their flags and icon.
                var appStoreInfo = appStoreInfoList.FirstOrDefault(x => x.DisplayName.Equals(appInfo.DisplayName));
                                
                if (appStoreInfo != null)
                {
                    var comparer = new VersionComparer();
                    var result = comparer.Compare(appStoreInfo.VersionIdentifier, appInfo.VersionIdentifier);

                    // A positive comparison means the store version is newer than the installed
                    // one, and the upgrade icon is then used instead of the normal icon.
                    appInfo.NeedUpgrade = result > 0 ? 1 : 0;
                    appInfo.IconPath = (result > 0 ? appStoreInfo.UpgradeIconPath : appStoreInfo.IconPath);
                }
            }
        }

        private void SetUpgradeCount(List<AppStoreInfo> appStoreInfos)
        {
            // Only upgrades whose display name matches a store entry that has both a description
            // and a display name are counted.
            var appStoreFamilies = appStoreInfos.FindAll(x => !string.IsNullOrEmpty(x.Description)).FindAll(x => !string.IsNullOrEmpty(x.DisplayName));
            var upgrades = AppLibInfos.AppLibInfoList.FindAll(x => x.NeedUpgrade == 1);

            AppLibInfos.UpgradeCount = upgrades.Select(upgrade => appStoreFamilies.FirstOrDefault(x => x.DisplayName.Equals(upgrade.DisplayName))).Count(appStoreInfo => appStoreInfo != null);
        }

        private void SaveDataToXml()
        {
            if (AppLibInfos == null)
            {
                return;
            }

            if (AppLibInfos.AppLibInfoList == null)
            {
                return;
            }

            if (AppLibInfos.AppLibInfoList.Count < 1)
            {
                return;
            }

            // FileMode.Create overwrites any existing data file.
            string appLibDataFullName = DataDirectoryLocator.GetAppLibDataFullName();
            var xmlSerializer = new XmlSerializer(typeof(AppLibInfos));
            Stream fileStream = new FileStream(appLibDataFullName, FileMode.Create);
            xmlSerializer.Serialize(fileStream, AppLibInfos);
            fileStream.Close();
        }
    }
}
