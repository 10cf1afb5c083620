using System;
using System.IO;

namespace BedBuddy.Utilities
{
    /// <summary>
    /// Appends timestamped lines to BedBuddy\log.txt in the user's application data folder
    /// </summary>
    public static class LogToFile
    {
        private static readonly string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BedBuddy", "log.txt");

        public static void log(string message)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(logPath));
            File.AppendAllText(logPath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
        }

        /// <summary>
        /// Logs the message followed by how long something took
        /// </summary>
        public static void log(string message, TimeSpan elapsed)
        {
            log(message + elapsed);
        }
    }
}
