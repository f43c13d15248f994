/*
 * Runs the whole regeneration in its constructor. It fetches store updates, loads the store data
 * and rebuilds and saves the installed-product library. It then builds the home, all-apps and
 * custom lists. Each later step reads the UpgradeCount set by UpdateAll, so UpdateAll must come
 * first.
 */
using AppLibrary;

namespace AppLibGenerator
{
    public class ConversionManager
    {
        public ConversionManager()
        {
            // download appstores updates
            AppStoreUpdates.GetAppStoreUpdates();
            
            // new application store information
            var appStoreObject = new AppStoreObject();
            appStoreObject.Load(0);
            
            // compare this information against currently installed products
            var appLibObject = new AppLibObject(appStoreObject.AppStoreInfos.AppLibMenuList);
            appLibObject.UpdateAll();
            appLibObject.Save();

            // Store data is saved only after the library holds its upgrade flags.
            appStoreObject.Save(appLibObject.AppLibInfos);

            var appHomeObject = new AppHomeObject();
            appHomeObject.Load(appLibObject.AppLibInfos.UpgradeCount);

            var appAllObject = new AppAllObject(appHomeObject, appLibObject);
            appAllObject.Save(appLibObject.AppLibInfos.UpgradeCount);

            var appCustomObject = new AppCustomObject(appHomeObject, appLibObject);
            appCustomObject.Save(appLibObject.AppLibInfos.UpgradeCount);
        }
    }
}
