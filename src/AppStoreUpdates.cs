using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Diagnostics;

using AppLibrary;

namespace AppLibGenerator
{
    /// <summary>
    /// Retrieve information about updated versions of apps in the app store
    /// and download and update versions that are newer.
    /// </summary>
    public static class AppStoreUpdates
    {
        /// <summary>
        /// If the app store executable version is out of date, download 
        /// a new executable and use it to update the new data file.
        /// </summary>
        internal static void GetAppStoreUpdates()
        {
            try
            {
                var dataFolderPath = DataDirectoryLocator.GetDataFolderPath();
                var imgFolderPath = DataDirectoryLocator.GetImageFolderPath();
                // Whether this file exists afterwards is the only sign that a download succeeded.
                var downloadTo = Path.Combine(DataDirectoryLocator.GetExecutableFolderPath(), "HTML", "AppStoreUpdates.EXE");
                // Holds the server's last-modified time, in UTC text, from the last successful
                // download.
                var timefile = Path.Combine(dataFolderPath, "timeStamp.txt");

                var request = (FtpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["AppStoreUpdatesAddress"]);
                // Only the timestamp is fetched here; the package is downloaded just when it
                // changed or is missing.
                request.Method = WebRequestMethods.Ftp.GetDateTimestamp;
                // Five seconds, so an unreachable server ends in a WebException instead of a long
                // wait.
                request.Timeout = 5000;
                request.Credentials = new NetworkCredential("<FTP_USER>", "<FTP_PASSWORD>"); // credentials for FTP
                var response = (FtpWebResponse)request.GetResponse();
                var lastModified = response.LastModified;
                response.Close();

                if (!File.Exists(timefile))
                {
                    GetAppStoreUpdatesPackageFromFTPSite(downloadTo, dataFolderPath, imgFolderPath);
                    if (File.Exists(downloadTo))
                    {
                        // update the time stamp file if successfully downloaded
                        File.WriteAllText(timefile, lastModified.ToUniversalTime().ToString());
                    }
                }
                else
                if (File.ReadAllText(timefile) != lastModified.ToUniversalTime().ToString() || !File.Exists(downloadTo))
                {
                    // Download again when the server time differs from the saved one or the
                    // package file is gone.
                    GetAppStoreUpdatesPackageFromFTPSite(downloadTo, dataFolderPath, imgFolderPath);
                    if (File.Exists(downloadTo))
                    {
                        // update the time stamp file if successfully downloaded
                        File.WriteAllText(timefile, lastModified.ToUniversalTime().ToString());
                    }
                }
            }
            catch (WebException webexception)
            {
                // Failures only go to the console, so the run continues with whatever data is
                // already on disk.
                Console.WriteLine("Unable to connect to Server to download AppStore updates" + webexception);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Download an app store self-extracting executable from 
        /// the FTP site and extract it in the specified file system 
        /// location. 
        /// </summary>
        internal static void GetAppStoreUpdatesPackageFromFTPSite(string downloadTo, string dataFolderPath, string imgFolderPath)
        {
            // Delete if file exists
            File.Delete(downloadTo);

            using (var webClient = new WebClient())
            {
                webClient.Credentials = new NetworkCredential("<FTP_USER>", "<FTP_PASSWORD>");

                webClient.DownloadFile(ConfigurationManager.AppSettings["AppStoreUpdatesAddress"], downloadTo);
            }

            // silent unpack into the data folder
            if (File.Exists(downloadTo))
            {
                var process = new Process
                {
                    StartInfo =
                    {
                        FileName = downloadTo,
                        UseShellExecute = false,
                        Arguments = "/t:\"" + dataFolderPath + "\" /q:a"
                    }
                };
                process.Start();
                // Waiting ensures extraction has finished before UpdateAppStore moves the files.
                process.WaitForExit();
                process.Close();
            }

            // Runs even if no package arrived, moving whatever non-XML files already sit in the
            // data folder.
            UpdateAppStore(dataFolderPath, imgFolderPath);
        }

        /// <summary>
        /// Move the newly extracted non-XML files into the image folder. 
        /// </summary>
        internal static void UpdateAppStore(string dataFolderPath, string imgFolderPath)
        {
            var sourceDirectoryFilePaths = Directory.GetFiles(dataFolderPath);
            // XML files stay in the data folder; everything else moves. The match is
            // case-sensitive, so ".XML" files move too.
            var dataFilePaths = sourceDirectoryFilePaths.Where(filePath => !filePath.EndsWith(".xml"));

            foreach (var dataFilePath in dataFilePaths)
            {
                var targetPath = Path.Combine(imgFolderPath, Path.GetFileName(dataFilePath));

                // File.Move fails when the target exists, so the old copy is removed first.
                if (File.Exists(targetPath))
                {
                    File.Delete(targetPath);
                }

                File.Move(dataFilePath, targetPath);
            }
        }
    }
}
