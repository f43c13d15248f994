/*
 * Deserializes the home-app list from AppHome.xml and stamps it with the upgrade count the caller
 * passes in.
 */
using System.IO;
using System.Xml.Serialization;

using AppLibrary;

namespace AppLibGenerator
{
    public class AppHomeObject
    {
        public AppLibInfos HomeAppInfos { get; set; }

        public void Load(int upgradeCount)
        {
            var xmlSerializer = new XmlSerializer(typeof(AppLibInfos));
            using (var fileStream = new FileStream(DataDirectoryLocator.GetAppHomeDataFullName(), FileMode.Open))
            {
                HomeAppInfos = (AppLibInfos)xmlSerializer.Deserialize(fileStream);
            }

            // The count is set after deserializing, so any UpgradeCount stored in the file is
            // discarded.
            HomeAppInfos.UpgradeCount = upgradeCount;
        }
    }
}
