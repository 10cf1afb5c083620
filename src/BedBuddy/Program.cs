using AutoUpdaterDotNET;
using BedBuddy.Utilities;
using System;
using System.Threading;
using System.Windows.Forms;

namespace BedBuddy
{
    static class Program
    {
        /// <summary>
        /// Main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnProcessExit);

            if(WebServiceHelper.isUpdateAvailable("https://updates.example/autoUpdater/app-updates.xml"))
            {
                try
                {
                    //Start autoupdater if hasInternetConnection
                    AutoUpdater.Start("https://updates.example/autoUpdater/app-updates.xml");
                    //Keep the program's messages running for 15 seconds while it is updating
                    System.Windows.Forms.Timer updating = new System.Windows.Forms.Timer { Interval = 15000 };
                    updating.Tick += (sender, e) => Application.ExitThread();
                    updating.Start();
                    Application.Run();
                }
                catch(Exception ex)
                {
                    LogToFile.log(ex.ToString());
                }
            }
            else
            {
                //Checkes if there is another version of Bed Buddy already running
                bool firstInstance;
                Mutex m = new Mutex(true, "UniqueAppId", out firstInstance);
                if (!firstInstance)
                {
                    MessageBox.Show("Another instance is already running.");
                    return;
                }

                //Checkes if it is first time using the ap, and if the user has licence
                RegeditHelper.checkRegisterSetup();

                using (ProcessIcon pi = new ProcessIcon())
                {
                    pi.Display();
                    string licence = RegeditHelper.getLicence();
                    bool firstTime = RegeditHelper.getFirstTime();
                    bool trialPeriodExpired = false;
                    DateTime regeditDate = DateTime.MinValue;
                    string trialPeriod = RegeditHelper.getTrialPeriod();
                    //Date is hardcoded in registry, so we test it that the user cannot change the date on their computer
                    if (trialPeriod != "")
                    {
                        regeditDate = DateTime.Parse(Crypto.Decrypt(trialPeriod, ""));
                    }
                    if (DateTime.Now > regeditDate && licence == "")
                    { 
                        trialPeriodExpired = true;
                    }

                    ColorChange.SaveDefaultBrightness(); //Save defualt brightness of computer while running the app
                    Application.Run(new Main(firstTime, trialPeriodExpired));
                }
                GC.KeepAlive(m);
            }
        }

        /// <summary>
        /// When application exit, change brightness to default and set shutdown of the pc to "cancelShutdown"
        /// </summary>
        private static void OnProcessExit(object sender, EventArgs e)
        {
            ColorChange.SetToDefaultBrightness();
            ShutdownHelper.CancelShutdown();
        }
    }
}
