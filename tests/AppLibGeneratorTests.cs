/*
 * Exercises the generator end to end against the real registry and files: each test starts with
 * the HTML and copied-program folders deleted, and Dispose removes the AppLibTest.* uninstall keys
 * and the per-user Software\AppLibrary key. Tests run one at a time because they share these
 * folders and keys, and some start the program as a separate mono process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using AppLibGenerator.Properties;
using AppLibrary;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AppLibGenerator.Tests
{
    /// <summary>
    /// Run with the FTP stand-in up (stubs/ftp-site.sh); each test starts from an empty HTML folder.
    /// </summary>
    public class AppLibGeneratorTests : IDisposable
    {
        private const string UninstallKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private static readonly string HtmlFolderPath = Path.Combine(DataDirectoryLocator.GetExecutableFolderPath(), "HTML");
        private static readonly string ProgramFolderPath = Path.Combine(DataDirectoryLocator.GetExecutableFolderPath(), "program folder");

        public AppLibGeneratorTests()
        {
            // Where(Directory.Exists) skips absent folders, since Directory.Delete throws on a
            // missing path.
            foreach (var folderPath in new[] { HtmlFolderPath, ProgramFolderPath }.Where(Directory.Exists))
            {
                Directory.Delete(folderPath, true);
            }
        }

        public void Dispose()
        {
            using (var uninstallKey = Registry.LocalMachine.CreateSubKey(UninstallKeyName))
            {
                // Only keys with the AppLibTest. prefix that Install writes are removed, matched
                // case-insensitively, so other products stay untouched.
                foreach (var name in uninstallKey.GetSubKeyNames().Where(x => x.StartsWith("AppLibTest.", StringComparison.OrdinalIgnoreCase)))
                {
                    uninstallKey.DeleteSubKeyTree(name);
                }
            }

            // The false argument keeps the delete quiet when the key was never created.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\AppLibrary", false);
        }

        [Fact]
        public void PlainRunKeepsNewestVersionsMarksUpgradesAndWritesPages()
        {
            // Two installed products end up as one Sample Editor entry, which is expected to keep
            // "2.0.3 beta", the higher of the two versions.
            Install("Sample Editor 1", "1.4");
            Install("Sample Editor 2", "2.0.3 beta");
            Install("Sample Spell Checker", "0.9");

            new ConversionManager();

            AppLibInfos appLibInfos;
            using (var stream = File.OpenRead(DataDirectoryLocator.GetAppLibDataFullName()))
            {
                appLibInfos = (AppLibInfos)new XmlSerializer(typeof(AppLibInfos)).Deserialize(stream);
            }

            var editor = appLibInfos.AppLibInfoList.Single(x => x.DisplayName == "Sample Editor");
            Assert.Equal("2.0.3 beta", editor.VersionIdentifier);
            Assert.Equal(1, editor.NeedUpgrade);
            Assert.Equal(1, appLibInfos.AppLibInfoList.Single(x => x.DisplayName == "Spell Checker").NeedUpgrade);
            Assert.Equal(1, appLibInfos.UpgradeCount);
            // The catalog on disk must also carry the upgrade count, checked as raw XML text.
            Assert.Contains("<UpgradeCount>1</UpgradeCount>", File.ReadAllText(DataDirectoryLocator.GetAppStoreDataFullName()));

            foreach (var page in new[] { "AppLib.html", "NewTab.html" })
            {
                var html = File.ReadAllText(Path.Combine(HtmlFolderPath, page));
                // Every label must be found and their IndexOf positions must ascend, so the page
                // lists the store and classic entries, then the editor with its upgrade icon, then
                // the spell checker and support site.
                var order = new[] { "App Store", "Classic Tool", "images/editor-upgrade.png\" alt=\"\"> Sample Editor", "Spell Checker", "Support Site" }.Select(x => html.IndexOf(x)).ToList();
                Assert.DoesNotContain(-1, order);
                Assert.Equal(order.OrderBy(x => x), order);
                Assert.Contains("Upgrades available: 1", html);
            }
        }

        [Fact]
        public void ChildIsShownOnlyWhereAnInstalledAppNamesIt()
        {
            // With only the plugin installed the library stays empty; the child entry appears only
            // once the installed Viewer names it through ChildName.
            Install("AppLibTest Plugin", "1.0");
            var appStoreInfoList = new List<AppStoreInfo>
            {
                new AppStoreInfo { Name = "AppLibTest Viewer", DisplayName = "Viewer", Description = "Views", VersionIdentifier = "1.0", ChildName = "AppLibTest Plugin" },
                new AppStoreInfo { Name = "AppLibTest Plugin", DisplayName = "Plugin", VersionIdentifier = "1.0", IsChild = true }
            };

            var appLibObject = new AppLibObject(appStoreInfoList);
            appLibObject.UpdateAll();
            Assert.Empty(appLibObject.AppLibInfos.AppLibInfoList);

            Install("AppLibTest Viewer", "1.0");
            appLibObject = new AppLibObject(appStoreInfoList);
            appLibObject.UpdateAll();
            Assert.Equal(new[] { "Plugin", "Viewer" }, appLibObject.AppLibInfos.AppLibInfoList.Select(x => x.DisplayName).OrderBy(x => x));
        }

        [Fact]
        public void VersionsAreComparedNumberByNumberOfTheFirstWord()
        {
            var comparer = new VersionComparer();

            // Parts compare as integers, so 10 beats 9 and "1.10" ranks above "1.9".
            Assert.True(comparer.Compare("1.10", "1.9") > 0);
            Assert.True(comparer.Compare("2.1", "2.0.3 beta") > 0);
            Assert.True(comparer.Compare("3.0", "3.0.1") < 0);
            // The empty middle part reads as 0 and the words after "2" are dropped, so 2,0,0 meets
            // 2 padded to 2,0,0 and the result is 0.
            Assert.Equal(0, comparer.Compare("2..0", "2 build 7"));

            // Index 1 is expected since 2.0.3 outranks 2; below, "1a" parses as 0, so 40000.0
            // beats 2.0 and index 0 wins.
            Assert.Equal(1, new List<string> { "2", "2.0.3 beta" }.LatestVersionIndex());
            Assert.Equal(0, new List<string> { "40000.1a", "2.0" }.LatestVersionIndex());
        }

        [Fact]
        public void GetAppStoreUpdatesExtractsThePackageAndMovesTheIcons()
        {
            // The update is expected to leave AppStore.xml and AppHome.xml in the data folder,
            // move every PNG into the images folder and record a timestamp.
            AppStoreUpdates.GetAppStoreUpdates();

            var dataFolderPath = DataDirectoryLocator.GetDataFolderPath();
            Assert.True(File.Exists(Path.Combine(dataFolderPath, "AppStore.xml")));
            Assert.True(File.Exists(Path.Combine(dataFolderPath, "AppHome.xml")));
            Assert.Empty(Directory.GetFiles(dataFolderPath, "*.png"));
            Assert.True(File.Exists(Path.Combine(DataDirectoryLocator.GetImageFolderPath(), "editor.png")));
            Assert.NotEmpty(File.ReadAllText(Path.Combine(dataFolderPath, "timeStamp.txt")));
        }

        [Fact]
        public void GetAppStoreUpdatesDownloadsAgainOnlyWhenTheTimeStampChanged()
        {
            AppStoreUpdates.GetAppStoreUpdates();
            var appStoreDataFullName = DataDirectoryLocator.GetAppStoreDataFullName();
            // Deleting the catalog shows whether the second call extracts again: with an unchanged
            // timestamp the file must stay absent.
            File.Delete(appStoreDataFullName);

            AppStoreUpdates.GetAppStoreUpdates();
            Assert.False(File.Exists(appStoreDataFullName));

            // Overwriting timeStamp.txt with an old value makes the next call fetch and extract
            // again.
            File.WriteAllText(Path.Combine(DataDirectoryLocator.GetDataFolderPath(), "timeStamp.txt"), "1/1/2000 00:00:00");
            AppStoreUpdates.GetAppStoreUpdates();
            Assert.True(File.Exists(appStoreDataFullName));
        }

        [Fact]
        public void SetClassicViewSwitchesTheSettingOnAndGeneratesThePages()
        {
            // The copy gets the test assembly's config renamed to AppLibGenerator.exe.config, so
            // the separate process reads the same settings.
            var folder = CopyProgram(true);

            RunProgram(folder, "/SetClassicView");

            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\AppLibrary"))
            {
                Assert.Equal(1, key.GetValue("ClassicView"));
            }

            Assert.True(File.Exists(Path.Combine(folder, "HTML", "AppLib.html")));
        }

        [Fact]
        public void RunWithoutCatalogReportsTheError()
        {
            // Run without the config file, the program must print the resource error message and
            // name FileNotFoundException in its output.
            var output = RunProgram(CopyProgram(false), string.Empty);

            Assert.Contains(Resource.ErrorOccurredMessage, output);
            Assert.Contains("FileNotFoundException", output);
        }

        private static void Install(string displayName, string displayVersion)
        {
            using (var productKey = Registry.LocalMachine.CreateSubKey(UninstallKeyName + @"\AppLibTest." + displayName))
            {
                productKey.SetValue("DisplayName", displayName);
                productKey.SetValue("DisplayVersion", displayVersion);
            }
        }

        private static string CopyProgram(bool withSettings)
        {
            var binFolderPath = DataDirectoryLocator.GetExecutableFolderPath();
            Directory.CreateDirectory(ProgramFolderPath);

            // File.Copy without overwrite throws if the target exists, so this relies on the
            // constructor having deleted the program folder.
            File.Copy(Path.Combine(binFolderPath, "AppLibGenerator.exe"), Path.Combine(ProgramFolderPath, "AppLibGenerator.exe"));
            if (withSettings)
            {
                File.Copy(Path.Combine(binFolderPath, "AppLibGenerator.Tests.dll.config"), Path.Combine(ProgramFolderPath, "AppLibGenerator.exe.config"));
            }

            return ProgramFolderPath;
        }

        private static string RunProgram(string folder, string arguments)
        {
            // The executable path is quoted so the space in "program folder" stays within one
            // argument to mono.
            var startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "AppLibGenerator.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };

            using (var process = Process.Start(startInfo))
            {
                // Reading all output before WaitForExit avoids a deadlock when the child fills the
                // redirected pipe.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
