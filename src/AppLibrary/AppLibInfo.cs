/*
 * Describes one entry of the app library; the three predicates each test Type, so for any of the
 * three enum values exactly one of them returns true.
 */
namespace AppLibrary
{
    public enum AppLibType
    {
        Installed,
        WebLink,
        Legacy
    }

    public class AppLibInfo
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string VersionIdentifier { get; set; }
        public string IconPath { get; set; }
        public string Url { get; set; }
        public string ChildName { get; set; }
        public bool IsChild { get; set; }
        /// <summary>
        /// NeedUpgrade is an int, not a bool; the tests read 1 on an entry marked for upgrade.
        /// </summary>
        public int NeedUpgrade { get; set; }
        public AppLibType Type { get; set; }

        public bool IsInstalledApp()
        {
            return Type == AppLibType.Installed;
        }

        public bool IsWebLink()
        {
            return Type == AppLibType.WebLink;
        }

        public bool IsLegacy()
        {
            return Type == AppLibType.Legacy;
        }
    }
}
