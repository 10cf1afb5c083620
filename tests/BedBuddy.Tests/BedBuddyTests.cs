/*
 * Drives the program end to end through its window, tray menu and helpers, one test at a time
 * because they share the registry, the default web proxy, the log file and the files named by the
 * GAMMA_RAMP and SHUTDOWN_LOG environment variables. The constructor wipes the BedBuddy key and
 * the autostart value and lets checkRegisterSetup rebuild them. Tests then press controls found by
 * name and check the registry, the labels, the log or those files. FailingProxy replaces
 * WebRequest.DefaultWebProxy to steer network calls, and Dispose puts the captured proxy back.
 */
using BedBuddy;
using BedBuddy.Utilities;
using BedBuddyMenus;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BedBuddy.Tests
{
    /// <summary>
    /// Runs under Mono with the stand-ins of stubs/standins.sh (tests/run.sh); every test starts on a
    /// registry set up as Program does it
    /// </summary>
    public class BedBuddyTests : IDisposable
    {
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private static readonly string LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BedBuddy", "log.txt");
        /// <summary>
        /// Captured before any test swaps the proxy, so Dispose can restore it and FailingProxy can
        /// pass other hosts on to it.
        /// </summary>
        private readonly IWebProxy stubProxy = WebRequest.DefaultWebProxy;
        private readonly ContextMenuStrip tray;

        public BedBuddyTests()
        {
            // The false argument makes a missing key or value a no-op, so the first test run
            // starts from the same state as later ones.
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\BedBuddy", false);
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey, true))
            {
                run.DeleteValue("Bed Buddy", false);
            }
            RegeditHelper.checkRegisterSetup();
            tray = new ContextMenus().Create();
        }

        /// <summary>
        /// Main hides itself on a user close instead of closing, so its forms stay in
        /// Application.OpenForms; they are disposed here, from a copied list, so later tests start
        /// without them.
        /// </summary>
        public void Dispose()
        {
            WebRequest.DefaultWebProxy = stubProxy;
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Sends the requests for the hosts named to a closed port, the others to the web services stand-in
        /// </summary>
        private class FailingProxy : IWebProxy
        {
            private readonly IWebProxy stub;
            private readonly string[] hosts;

            public FailingProxy(IWebProxy stub, params string[] hosts)
            {
                this.stub = stub;
                this.hosts = hosts;
            }

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination)
            {
                // A host in the list is sent to port 9 on the local machine, where the connection
                // is refused, so that request fails while every other host still resolves through
                // the captured proxy.
                return hosts.Contains(destination.Host) ? new Uri("http://127.0.0.1:9") : stub.GetProxy(destination);
            }

            public bool IsBypassed(Uri host)
            {
                // Returning false makes every request go through GetProxy, so no host can skip the
                // failure.
                return false;
            }
        }

        private static Main OpenMain(bool firstTime, bool trialPeriodExpired)
        {
            Main main = new Main(firstTime, trialPeriodExpired);
            main.Show();
            return main;
        }

        private static T Find<T>(Main main, string name) where T : Control
        {
            // Searches nested controls too, since most controls sit inside the panels; an unknown
            // name throws when indexing the empty result.
            return (T)main.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The top of the red gamma ramp that the screen stand-in keeps (the identity until it is first set)
        /// </summary>
        private static ushort TopOfRedRamp()
        {
            string path = Environment.GetEnvironmentVariable("GAMMA_RAMP");
            // The ramp is read as two-byte values, so offset 510 is entry 255, the last of the 256
            // red values; with no file yet, the full value 65535 stands for the undimmed screen.
            return File.Exists(path) ? BitConverter.ToUInt16(File.ReadAllBytes(path), 510) : ushort.MaxValue;
        }

        private static void StoreSunTimesAround(DateTime time)
        {
            // Sunset an hour before and sunrise an hour after the time makes it dark either way:
            // at 14:00 sunset 13:00 is before sunrise 15:00 and 14:00 lies between them; at 23:30
            // sunset 22:30 is after sunrise 00:30 and 23:30 is past sunset.
            RegeditHelper.setSunset(time.AddHours(-1).ToString("HH:mm:ss"));
            RegeditHelper.setSunrise(time.AddHours(1).ToString("HH:mm:ss"));
        }

        /// <summary>
        /// Opens the window offline, after dark by the stored sun times, once the default ramp is saved
        /// </summary>
        private Main OpenMainAfterDark(out ushort bright)
        {
            // Failing this host makes the window treat itself as offline, so it uses the sun times
            // just stored; the default ramp is saved first because SetBrightness does nothing
            // without it.
            WebRequest.DefaultWebProxy = new FailingProxy(stubProxy, "www.google.com");
            StoreSunTimesAround(DateTime.Now);
            ColorChange.SaveDefaultBrightness();
            bright = TopOfRedRamp();
            return OpenMain(true, false);
        }

        [Fact]
        public void Start_RegistersAutostartAndFirstRun_AndKeepsFirstTimeAfterwards()
        {
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                Assert.EndsWith("BedBuddy.exe\"", (string)run.GetValue("Bed Buddy"));
            }
            Assert.True(RegeditHelper.getFirstTime());
            // Calling checkRegisterSetup again must not reset the first-run flag once it has been
            // cleared.
            RegeditHelper.setFirstTime(false);
            RegeditHelper.checkRegisterSetup();
            Assert.False(RegeditHelper.getFirstTime());
        }

        [Fact]
        public void Update_IsAvailableOnlyForANewerFeedVersion()
        {
            // Only the feed whose version is newer than the program's reports an update.
            Assert.True(WebServiceHelper.isUpdateAvailable("https://updates.example/newer/autoUpdater/app-updates.xml"));
            Assert.False(WebServiceHelper.isUpdateAvailable("https://updates.example/autoUpdater/app-updates.xml"));
        }

        [Fact]
        public void SunTimes_Online_ComeForTheTablePositionAndAreStored()
        {
            Model.SunInformation info = WebServiceHelper.GetSunInfo(WebServiceHelper.HasInternetConnection());
            Assert.Equal("52.520008", RegeditHelper.getLatitude());
            Assert.True(TimeSpan.Parse(info.sunrise) < TimeSpan.Parse(info.sunset));
            // in the local time zone: the sun is highest over the table position at about 11:00 UTC
            TimeSpan noon = TimeSpan.FromTicks((TimeSpan.Parse(info.sunrise) + TimeSpan.Parse(info.sunset)).Ticks / 2);
            // The midpoint of sunrise and sunset is solar noon in local time; subtracting the
            // current UTC offset must land within half an hour of 11:00 UTC.
            Assert.InRange((noon - TimeZoneInfo.Local.GetUtcOffset(DateTime.Now)).TotalHours, 10.5, 11.5);
            Assert.Equal(info.sunrise, RegeditHelper.getSunrise());
            Assert.Equal(info.sunset, RegeditHelper.getSunset());
        }

        [Fact]
        public void SunTimes_WhenThePositionLookupFails_UseTheStoredPosition()
        {
            RegeditHelper.setLatitude("40.4");
            RegeditHelper.setLongitude("-3.7");
            WebRequest.DefaultWebProxy = new FailingProxy(stubProxy, "www.telize.com");
            // GetSunInfo is told it is online, the position lookup fails, and TimeSpan.Parse
            // throws unless a real sunrise came back from the stored position.
            TimeSpan.Parse(WebServiceHelper.GetSunInfo(true).sunrise);
        }

        [Fact]
        public void SunTimes_Offline_AreTheStoredOnes_ElseNoInternetConnection()
        {
            WebRequest.DefaultWebProxy = new FailingProxy(stubProxy, "www.google.com");
            // With no stored times and no connection, the sunset text is the fallback message;
            // once times are stored they are returned.
            Assert.Equal("No internet connection", WebServiceHelper.GetSunInfo(WebServiceHelper.HasInternetConnection()).sunset);
            RegeditHelper.setSunrise("08:00:00");
            RegeditHelper.setSunset("16:00:00");
            Assert.Equal("16:00:00", WebServiceHelper.GetSunInfo(WebServiceHelper.HasInternetConnection()).sunset);
        }

        [Fact]
        public void FirstRun_StoresATrialDateThirtyDaysAhead()
        {
            OpenMain(RegeditHelper.getFirstTime(), false);
            DateTime end = DateTime.Parse(Crypto.Decrypt(RegeditHelper.getTrialPeriod(), ""));
            // The range allows for the time that passes between storing the date and reading it
            // back, which brings the gap just under 30 days.
            Assert.InRange((end - DateTime.Now).TotalDays, 29.9, 30);
            Assert.False(RegeditHelper.getFirstTime());
        }

        [Fact]
        public void ExpiredTrial_OpensOnTheLicencePanel_WithTheNightFeaturesLocked()
        {
            Main main = OpenMain(false, true);
            Assert.True(Find<Panel>(main, "panelLicence").Visible);
            Assert.False(Find<Panel>(main, "panelHome").Visible);
            Assert.False(Find<Button>(main, "btnShutdown").Enabled);
            Assert.False(Find<CheckBox>(main, "chkDisableOneHour").Enabled);
        }

        [Fact]
        public void TrayLicence_ShowsTheLicencePanel()
        {
            Main main = OpenMain(true, false);
            main.Hide();
            // Item 1 of the tray menu opens the licence panel and also has to show the hidden
            // window.
            tray.Items[1].PerformClick();
            Assert.True(main.Visible);
            Assert.True(Find<Panel>(main, "panelLicence").Visible);
            Assert.StartsWith("Trial period ends on", Find<Label>(main, "lblLicenceStatus").Text);
        }

        [Fact]
        public void ShutDown_RecordsTheMinutesInSeconds()
        {
            Main main = OpenMain(true, false);
            // Five minutes must reach the shutdown command as 5 × 60 = 300 seconds.
            Find<NumericUpDown>(main, "numMinutes").Value = 5;
            Find<Button>(main, "btnShutdown").PerformClick();
            string log = Environment.GetEnvironmentVariable("SHUTDOWN_LOG");
            // Waits up to 50 × 100 ms, five seconds, for the command line to appear before the
            // final assertion.
            for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).Contains("shutdown -s -t 300")); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains("shutdown -s -t 300", File.ReadAllText(log));
        }

        [Fact]
        public void Statistics_ShowTheSavedSessionTime()
        {
            RegeditHelper.setTotalPCUse(TimeSpan.FromHours(30));
            Main main = OpenMain(true, false);
            // Sleeping just over a second guarantees at least one whole second of session time,
            // which the statistics click adds to both totals.
            Thread.Sleep(1100);
            Find<Button>(main, "btnStatistics").PerformClick();
            // The stored 30 hours plus the one second give 30:00:01, while today's use holds only
            // that second.
            Assert.Equal("Total use: 30:00:01", Find<Label>(main, "lblTotalUse").Text);
            Assert.Equal("Use today: 00:00:01", Find<Label>(main, "lblUseToday").Text);
        }

        [Fact]
        public void Closing_HidesToTheTray_AndALeftClickOnTheIconShowsItAgain()
        {
            using (ProcessIcon icon = new ProcessIcon())
            {
                icon.Display();
                Main main = OpenMain(true, false);
                main.Close();
                Assert.False(main.IsDisposed);
                Assert.False(main.Visible);
                Assert.True(RegeditHelper.getBalloonTipShown());
                // The private left-click handler is called by reflection, since no real click can
                // be sent to the tray icon.
                typeof(ProcessIcon).GetMethod("ni_MouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(icon, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                Assert.True(main.Visible);
            }
        }

        /// <summary>
        /// Run by TrayExit_RestoresTheScreen_CancelsTheShutdown_AndLogs as a child process, since Exit ends
        /// the process: opens the window and picks the tray's Exit item
        /// </summary>
        public static void Main()
        {
            ColorChange.SaveDefaultBrightness();
            OpenMain(true, false);
            // Item 3 of the tray menu is Exit, which ends this child process.
            new ContextMenus().Create().Items[3].PerformClick();
        }

        [Fact]
        public void TrayExit_RestoresTheScreen_CancelsTheShutdown_AndLogs()
        {
            // Without the ramp file, its later existence proves the child wrote a ramp, and
            // TopOfRedRamp starts at the full value.
            File.Delete(Environment.GetEnvironmentVariable("GAMMA_RAMP"));
            StoreSunTimesAround(DateTime.Now);
            ProcessStartInfo start = new ProcessStartInfo("mono", '"' + new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath + '"') { UseShellExecute = false };
            // Requests in the child go to a closed port, so it opens offline and dims by the
            // stored sun times before Exit restores the screen.
            start.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:9";
            using (Process exit = Process.Start(start))
            {
                Assert.True(exit.WaitForExit(60000));
                Assert.Equal(0, exit.ExitCode);
            }
            Assert.True(File.Exists(Environment.GetEnvironmentVariable("GAMMA_RAMP")));
            // The ramp is back at the full value saved before dimming, the last shutdown command
            // is the cancel, and the log's last line records the exit.
            Assert.Equal(ushort.MaxValue, TopOfRedRamp());
            Assert.Equal("shutdown -a", File.ReadAllLines(Environment.GetEnvironmentVariable("SHUTDOWN_LOG")).Last());
            Assert.EndsWith("Exiting from Exit-button on task icon", File.ReadAllLines(LogPath).Last());
        }

        [Fact]
        public void AfterDark_TheScreenIsDimmed_AndTheDefaultComesBack()
        {
            ushort bright;
            OpenMainAfterDark(out bright);
            // Dimming scales each ramp value by the night factor, so the top value drops below the
            // saved one.
            Assert.True(TopOfRedRamp() < bright);
            ColorChange.SetToDefaultBrightness();
            Assert.Equal(bright, TopOfRedRamp());
        }

        [Fact]
        public void DisableFromTheTray_ChecksTheWindowsBox_AndRestoresTheDefault()
        {
            ushort bright;
            Main main = OpenMainAfterDark(out bright);
            // Item 0 of the tray menu disables dimming for an hour; checking the window's box
            // triggers its handler, which puts the saved ramp back.
            tray.Items[0].PerformClick();
            Assert.True(Find<CheckBox>(main, "chkDisableOneHour").Checked);
            Assert.Equal(bright, TopOfRedRamp());
        }

        [Fact]
        public void DisableFromTheWindow_SetsAndClearsTheTrayCheckMark()
        {
            Main main = OpenMain(true, false);
            CheckBox disable = Find<CheckBox>(main, "chkDisableOneHour");
            disable.Checked = true;
            // The tray check mark follows the window's box in both directions.
            Assert.True(((ToolStripMenuItem)tray.Items[0]).Checked);
            disable.Checked = false;
            Assert.False(((ToolStripMenuItem)tray.Items[0]).Checked);
        }

        [Fact]
        public void Log_AppendsATimestampedLineWithTheElapsedTime()
        {
            LogToFile.log("Timetaken to test: ", TimeSpan.FromSeconds(2));
            // The two-second span is appended to the message as 00:00:02 after the yyyy-MM-dd
            // HH:mm:ss timestamp.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d Timetaken to test: 00:00:02$", File.ReadAllLines(LogPath).Last());
        }
    }
}
