/*
 * Schedules or aborts a Windows shutdown by running the shutdown command through a hidden cmd.exe;
 * neither method waits for the command to finish.
 */
using System.Diagnostics;

namespace BedBuddy.Utilities
{
    class ShutdownHelper
    {
        public static void Shutdown(int shutdownTimeInSec)
        {
            // /C makes cmd exit after the command; -s shuts down after -t seconds, so 600 gives a
            // ten-minute delay.
            string sParameter = "/C shutdown -s -t " + shutdownTimeInSec;

            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.FileName = "cmd.exe";
            startInfo.Arguments = sParameter;
            process.StartInfo = startInfo;
            process.Start();
        }

        public static void CancelShutdown()
        {
            // -a aborts a pending shutdown; Program calls this on process exit.
            string sParameter = "/C shutdown -a";

            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.FileName = "cmd.exe";
            startInfo.Arguments = sParameter;
            process.StartInfo = startInfo;
            process.Start();
        }
    }
}
