/*
 * Builds every path the program uses from the executable's base folder: data files go under
 * HTML\data and images under HTML\images.
 */
using System;
using System.IO;

namespace AppLibrary
{
    public static class DataDirectoryLocator
    {
        public static string GetExecutableFolderPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetDataFolderPath()
        {
            // Directory.CreateDirectory returns an existing folder without error, so each call
            // ensures the folder exists before returning its path, and the three file-name getters
            // inherit this.
            return Directory.CreateDirectory(Path.Combine(GetExecutableFolderPath(), "HTML", "data")).FullName;
        }

        public static string GetImageFolderPath()
        {
            return Directory.CreateDirectory(Path.Combine(GetExecutableFolderPath(), "HTML", "images")).FullName;
        }

        public static string GetAppLibDataFullName()
        {
            return Path.Combine(GetDataFolderPath(), "AppLib.xml");
        }

        public static string GetAppStoreDataFullName()
        {
            return Path.Combine(GetDataFolderPath(), "AppStore.xml");
        }

        public static string GetAppHomeDataFullName()
        {
            return Path.Combine(GetDataFolderPath(), "AppHome.xml");
        }
    }
}
