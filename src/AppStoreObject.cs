/*
 * Loads the catalog from AppStore.xml and writes it back to the same file, copying the library's
 * upgrade count into it first. Save works on the AppStoreInfos property, which Load or the setter
 * has to fill beforehand.
 */
using System.IO;
using System.Xml.Serialization;

using AppLibrary;

namespace AppLibGenerator
{
    public class AppStoreObject
    {
        public AppStoreInfos AppStoreInfos { get; set; }

        public void Load(int upgradeCount)
        {
            var xmlSerializer = new XmlSerializer(typeof(AppStoreInfos));
            using (var fileStream = new FileStream(DataDirectoryLocator.GetAppStoreDataFullName(), FileMode.Open))
            {
                AppStoreInfos = (AppStoreInfos)xmlSerializer.Deserialize(fileStream);
            }

            AppStoreInfos.UpgradeCount = upgradeCount;
        }

        public void Save(AppLibInfos appLibInfos)
        {
            AppStoreInfos.UpgradeCount = appLibInfos.UpgradeCount;

            var xmlSerializer = new XmlSerializer(typeof(AppStoreInfos));
            // FileMode.Create truncates the existing file, so the catalog is rewritten whole.
            using (var fileStream = new FileStream(DataDirectoryLocator.GetAppStoreDataFullName(), FileMode.Create))
            {
                xmlSerializer.Serialize(fileStream, AppStoreInfos);
            }
        }
    }
}
