using BedBuddy.Properties;
using BedBuddy.Utilities;
using BedBuddyMenus;
using System;
using System.Windows.Forms;

namespace BedBuddy
{
    class ProcessIcon : IDisposable
    {
        /// <summary>
        /// The NotifyIcon object.
        /// </summary>
        static NotifyIcon ni;

        /// <summary>
        /// Constructor for ProcessIcon.
        /// </summary>
        public ProcessIcon()
        {
            //Instantiate the NotifyIcon object.
            ni = new NotifyIcon();
        }

        /// <summary>
        /// Displays the icon in the system tray.
        /// </summary>
        public void Display()
        {
            //Adds the event handler when user clicks on BB icon in the system tray
            ni.MouseClick += new MouseEventHandler(ni_MouseClick);

            //The Icon property sets the icon that will appear
            //in the systray for this application.
            ni.Icon = Resources.BB_icon;

            //The Text property sets the tooltip text
            //of the systray icon.
            ni.Text = "BedBuddy";

            //Makes the icon visible in the systray.
            ni.Visible = true;

            //Adds and create the context menu
            ni.ContextMenuStrip = new ContextMenus().Create();
        }

        /// <summary>
        /// When user clicks on the icon this event is called
        /// </summary>
        private void ni_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Application.OpenForms["Main"] != null)
            {                
                Application.OpenForms["Main"].WindowState = FormWindowState.Normal;
                Application.OpenForms["Main"].Show();
            }
        }

        /// <summary>
        /// When closing the form, this will show a balloon tip which tells that the application is still running in the background
        /// </summary>
        public static void ShowBalloonTipsWhenClosing()
        {
            if (!RegeditHelper.getBalloonTipShown())
            {
                ni.ShowBalloonTip(5000, "The application is still running", "The application is still running in the background ", ToolTipIcon.Info);
                RegeditHelper.setBalloonTipShown(true);
            }
        }

        /// <summary>
        /// When disposing the application
        /// </summary>
        public void Dispose()
        {
            ni.Dispose();
        }
    }
}
