/*
 * Writes the app-library and new-tab HTML pages, which differ only in file name and title. Both
 * public methods go through SaveFile, which emits a heading, an optional upgrade notice, then one
 * list of apps followed by one list of web links.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace AppLibrary
{
    /// <summary>
    /// Write the HTML pages that list the apps and the web links.
    /// </summary>
    public class IndexProvider
    {
        public void SaveLibFile(int availableUpgrade, List<AppLibInfo> apps, List<AppLibInfo> webLinks)
        {
            SaveFile("AppLib.html", "App Library", availableUpgrade, apps, webLinks);
        }

        public void SaveNewTabFile(int availableUpgrade, List<AppLibInfo> apps, List<AppLibInfo> webLinks)
        {
            SaveFile("NewTab.html", "New Tab", availableUpgrade, apps, webLinks);
        }

        private static void SaveFile(string fileName, string title, int availableUpgrade, List<AppLibInfo> apps, List<AppLibInfo> webLinks)
        {
            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body>");
            html.AppendLine("<h1>" + title + "</h1>");

            // A count of 0 or below leaves the notice out.
            if (availableUpgrade > 0)
            {
                html.AppendLine("<p>Upgrades available: " + availableUpgrade + "</p>");
            }

            AppendList(html, apps);
            AppendList(html, webLinks);
            html.AppendLine("</body></html>");

            // WriteAllText replaces any earlier page of that name; nothing here creates the HTML
            // folder it writes into.
            File.WriteAllText(Path.Combine(DataDirectoryLocator.GetExecutableFolderPath(), "HTML", fileName), html.ToString());
        }

        private static void AppendList(StringBuilder html, List<AppLibInfo> items)
        {
            html.AppendLine("<ul>");

            foreach (var item in items)
            {
                // Each field is HTML-encoded, so a name like A<B shows as text instead of opening
                // a tag.
                var entry = "<img src=\"" + WebUtility.HtmlEncode(item.IconPath) + "\" alt=\"\"> " + WebUtility.HtmlEncode(item.DisplayName);

                // Without a URL the entry stays plain; otherwise the icon and name together become
                // the link.
                if (!string.IsNullOrEmpty(item.Url))
                {
                    entry = "<a href=\"" + WebUtility.HtmlEncode(item.Url) + "\">" + entry + "</a>";
                }

                html.AppendLine("<li>" + entry + "</li>");
            }

            html.AppendLine("</ul>");
        }
    }
}
