/*
 * Builds the library from the catalog: each installed product whose registry DisplayName equals a
 * catalog Name becomes an Installed entry with the registry's DisplayVersion, and each catalog
 * entry with a URL becomes a WebLink entry with the catalog's version. Every Read starts a fresh
 * ProductCollection.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace AppLibrary
{
    public class RegistryData
    {
        private const string UninstallKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public AppLibInfos ProductCollection { get; private set; }

        /// <summary>
        /// Collect the installed products that the store lists, and the store's web links.
        /// </summary>
        public void Read(List<AppStoreInfo> appStoreInfoList)
        {
            ProductCollection = new AppLibInfos();

            using (var uninstallKey = Registry.LocalMachine.OpenSubKey(UninstallKeyName))
            {
                // A missing Uninstall key yields an empty name array, so only web links are
                // produced.
                foreach (var subKeyName in uninstallKey?.GetSubKeyNames() ?? new string[0])
                {
                    using (var productKey = uninstallKey.OpenSubKey(subKeyName))
                    {
                        var displayName = productKey.GetValue("DisplayName") as string;
                        var displayVersion = productKey.GetValue("DisplayVersion") as string;

                        // The match is ordinal and case-sensitive; a product whose DisplayName is
                        // absent or not a string gives null and matches nothing, and duplicate
                        // catalog names each add an entry.
                        foreach (var appStoreInfo in appStoreInfoList.FindAll(x => x.Name != null && x.Name.Equals(displayName)))
                        {
                            ProductCollection.AppLibInfoList.Add(CreateAppLibInfo(appStoreInfo, AppLibType.Installed, displayVersion));
                        }
                    }
                }
            }

            // Web links follow the installed products; a catalog entry that both matches a product
            // and has a URL appears twice, once per type.
            foreach (var appStoreInfo in appStoreInfoList.FindAll(x => !string.IsNullOrEmpty(x.Url)))
            {
                ProductCollection.AppLibInfoList.Add(CreateAppLibInfo(appStoreInfo, AppLibType.WebLink, appStoreInfo.VersionIdentifier));
            }
        }

        private static AppLibInfo CreateAppLibInfo(AppStoreInfo appStoreInfo, AppLibType type, string versionIdentifier)
        {
            return new AppLibInfo
            {
                Name = appStoreInfo.Name,
                DisplayName = appStoreInfo.DisplayName,
                VersionIdentifier = versionIdentifier,
                IconPath = appStoreInfo.IconPath,
                Url = appStoreInfo.Url,
                ChildName = appStoreInfo.ChildName,
                IsChild = appStoreInfo.IsChild,
                Type = type
            };
        }
    }
}
