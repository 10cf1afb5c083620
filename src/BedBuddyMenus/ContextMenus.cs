/*
 * Builds the tray-icon context menu and sends each click to the open form named "Main", found
 * through Application.OpenForms. The menu has a toggleable one-hour disable item, a licence item
 * and an exit item. The disable item is kept in a static field so DisableCheckMark can set or
 * clear its check mark from outside the menu, which requires Create to have run first. Exit
 * restores default brightness, cancels any pending shutdown and records the current time and
 * session before ending the process.
 */
using BedBuddy.Properties;
using BedBuddy.Utilities;

namespace BedBuddyMenus
{
    class ContextMenus
    {
        private bool isLicenceLoaded;
        /// <summary>
        /// Static so DisableCheckMark can reach it. It is null until Create runs, and a second
        /// Create call replaces it with the newer menu's item.
        /// </summary>
        private static System.Windows.Forms.ToolStripMenuItem disableForOneHourMenuItem;

        public System.Windows.Forms.ContextMenuStrip Create()
        {
            var menu = new System.Windows.Forms.ContextMenuStrip();
            var item = new System.Windows.Forms.ToolStripMenuItem();

            item.Text = "Disable for one hour";
            item.Click += new System.EventHandler(DisableForOneHour_Click);
            disableForOneHourMenuItem = item;
            menu.Items.Add(item);

            item = new System.Windows.Forms.ToolStripMenuItem();
            item.Text = "Licence";
            item.Click += new System.EventHandler(Licence_Click);
            item.Image = Resources.icon_key;
            menu.Items.Add(item);

            var separator = new System.Windows.Forms.ToolStripSeparator();
            menu.Items.Add(separator);

            item = new System.Windows.Forms.ToolStripMenuItem();
            item.Text = "Exit";
            item.Click += new System.EventHandler(Exit_Click);
            item.Image = Resources.exit1;
            menu.Items.Add(item);

            return menu;
        }

        private void DisableForOneHour_Click(object sender, System.EventArgs e)
        {
            // The check state is flipped first so the branch below reflects the new state: checked
            // passes true to Main and unchecked passes false.
            disableForOneHourMenuItem.Checked = !disableForOneHourMenuItem.Checked;

            if (disableForOneHourMenuItem.Checked)
            {
                disableForOneHourMenuItem.Image = Resources.check_mark;
                (System.Windows.Forms.Application.OpenForms["Main"] as BedBuddy.Main).DisableOneHourClickedFromTrayIcon(true);
            }
            else
            {
                disableForOneHourMenuItem.Image = null;
                (System.Windows.Forms.Application.OpenForms["Main"] as BedBuddy.Main).DisableOneHourClickedFromTrayIcon(false);
            }
        }

        /// <summary>
        /// The sense is inverted: true clears the check mark and image, while false sets both.
        /// </summary>
        public static void DisableCheckMark(bool disable)
        {
            if (disable)
            {
                disableForOneHourMenuItem.Checked = false;
                disableForOneHourMenuItem.Image = null;
            }
            else
            {
                disableForOneHourMenuItem.Checked = true;
                disableForOneHourMenuItem.Image = Resources.check_mark;
            }
        }

        private void Licence_Click(object sender, System.EventArgs e)
        {
            // The flag is set before the calls to Main and cleared after them, so it only blocks
            // re-entry while they run. Unlike the other handlers, this one null-checks the Main
            // lookup.
            if (isLicenceLoaded == false)
            {
                isLicenceLoaded = true;
                if (System.Windows.Forms.Application.OpenForms["Main"] != null)
                {
                    (System.Windows.Forms.Application.OpenForms["Main"] as BedBuddy.Main).WindowState = System.Windows.Forms.FormWindowState.Normal;
                    (System.Windows.Forms.Application.OpenForms["Main"] as BedBuddy.Main).setPanelVisibility(false, true, false);
                    (System.Windows.Forms.Application.OpenForms["Main"] as BedBuddy.Main).Show();
                }
                isLicenceLoaded = false;
            }
        }

        private void Exit_Click(object sender, System.EventArgs e)
        {
            ColorChange.SetToDefaultBrightness();
            ShutdownHelper.CancelShutdown();
            RegeditHelper.setLastPCShutdownTime(System.DateTime.Now.ToString());
            (System.Windows.Forms.Application.OpenForms["Main"] as BedBuddy.Main).saveSessionTime();
            (System.Windows.Forms.Application.OpenForms["Main"] as BedBuddy.Main).LogToFileNow("Exiting from Exit-button on task icon");
            // Exit code 0 ends the process at once, after the brightness, shutdown, time and
            // session steps above have run.
            System.Environment.Exit(0);
        }
    }
}
