/*
 * Describes one catalog entry; RegistryData copies its fields except Description and
 * UpgradeIconPath into an AppLibInfo, matching Name against a product's registry DisplayName.
 */
namespace AppLibrary
{
    public class AppStoreInfo
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string VersionIdentifier { get; set; }
        public string IconPath { get; set; }
        public string UpgradeIconPath { get; set; }
        public string ChildName { get; set; }
        public bool IsChild { get; set; }
        public string Url { get; set; }
    }
}
