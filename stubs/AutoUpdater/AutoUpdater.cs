// Stand-in for AutoUpdater.NET's AutoUpdater (the package is not served here): only Start(feed).
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    /// <summary>
    /// Reads an update feed (version and url) and, when it names a newer version, downloads the update
    /// </summary>
    public static class AutoUpdater
    {
        /// <summary>
        /// Asks the user when the feed's version is newer than the program's, then downloads the feed's
        /// url into the temp folder and says where it is
        /// </summary>
        public static void Start(string appCast)
        {
            using (WebClient client = new WebClient())
            {
                XElement feed = XDocument.Parse(client.DownloadString(appCast)).Root;
                Version version = new Version(feed.Element("version").Value);
                if (version <= new Version(Application.ProductVersion))
                {
                    return;
                }
                if (MessageBox.Show("Version " + version + " is available. Download it now?", "Update", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                Uri url = new Uri(feed.Element("url").Value);
                string file = Path.Combine(Path.GetTempPath(), Path.GetFileName(url.LocalPath));
                client.DownloadFile(url, file);
                MessageBox.Show("The update was downloaded to " + file, "Update");
            }
        }
    }
}
