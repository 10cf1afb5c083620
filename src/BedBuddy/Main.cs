using BedBuddy.Model;
using BedBuddy.Utilities;
using BedBuddyMenus;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BedBuddy
{
    public partial class Main : Form
    {
        /// <summary>
        /// Part of the default brightness that the screen keeps while it is dimmed
        /// </summary>
        private const double NightBrightness = 0.6;
        private const string WebsiteUrl = "http://www.bedbuddy.example";

        private readonly bool trialPeriodExpired;
        private readonly Stopwatch sessionTime = Stopwatch.StartNew();
        private readonly SunInformation sunInfo;
        private DateTime disabledUntil;

        /// <summary>
        /// Opens the main window; on the first run the trial period starts, once it has expired without
        /// a licence the window opens on the licence panel and the night features are locked
        /// </summary>
        public Main(bool firstTime, bool trialPeriodExpired)
        {
            InitializeComponent();
            if (firstTime)
            {
                RegeditHelper.setTrialPeriod(Crypto.Encrypt(DateTime.Now.AddDays(30).ToString(), ""));
                RegeditHelper.setFirstTime(false);
                trialPeriodExpired = false;
            }
            this.trialPeriodExpired = trialPeriodExpired;
            StatisticsHelper.getWhenPCStartedToday();

            sunInfo = WebServiceHelper.GetSunInfo(WebServiceHelper.HasInternetConnection());
            lblSunrise.Text = "Sunrise: " + sunInfo.sunrise;
            lblSunset.Text = "Sunset: " + sunInfo.sunset;

            if (RegeditHelper.getLicence() != "")
            {
                lblLicenceStatus.Text = "Licensed";
            }
            else if (trialPeriodExpired)
            {
                lblLicenceStatus.Text = "Your trial period has expired";
            }
            else
            {
                lblLicenceStatus.Text = "Trial period ends on " + DateTime.Parse(Crypto.Decrypt(RegeditHelper.getTrialPeriod(), "")).ToShortDateString();
            }

            chkDisableOneHour.Enabled = numMinutes.Enabled = btnShutdown.Enabled = btnCancelShutdown.Enabled = !trialPeriodExpired;
            setPanelVisibility(!trialPeriodExpired, trialPeriodExpired, false);
            applyBrightness();
        }

        /// <summary>
        /// Shows one of the three panels; the statistics are brought up to date before they are shown
        /// </summary>
        public void setPanelVisibility(bool home, bool licence, bool statistics)
        {
            panelHome.Visible = home;
            panelLicence.Visible = licence;
            panelStatistics.Visible = statistics;
            if (statistics)
            {
                saveSessionTime();
                lblTotalUse.Text = "Total use: " + StatisticsHelper.getTotalPCUse();
                lblUseToday.Text = "Use today: " + StatisticsHelper.getTotalPCUseToday();
                lblStartedToday.Text = "Started today: " + StatisticsHelper.getWhenPCStartedToday();
                lblLastShutdown.Text = "Last shutdown today: " + StatisticsHelper.getLastPCShutdownTimeToday();
            }
        }

        /// <summary>
        /// Adds the time since the last save to the total use and to the use today
        /// </summary>
        public void saveSessionTime()
        {
            TimeSpan elapsed = sessionTime.Elapsed;
            sessionTime.Restart();
            RegeditHelper.setTotalPCUse(elapsed);
            RegeditHelper.setTotalPCUseToday(elapsed);
        }

        public void LogToFileNow(string message)
        {
            LogToFile.log(message);
        }

        /// <summary>
        /// Called by the tray's "Disable for one hour" item, which has already set its own check mark
        /// </summary>
        public void DisableOneHourClickedFromTrayIcon(bool disable)
        {
            chkDisableOneHour.Checked = disable;
        }

        /// <summary>
        /// Dims the screen between sunset and sunrise, unless disabled, the trial has expired or the
        /// times are unknown
        /// </summary>
        private void applyBrightness()
        {
            TimeSpan sunrise, sunset, now = DateTime.Now.TimeOfDay;
            bool dark = TimeSpan.TryParse(sunInfo.sunrise, out sunrise) && TimeSpan.TryParse(sunInfo.sunset, out sunset)
                && (sunset > sunrise ? now >= sunset || now < sunrise : now >= sunset && now < sunrise);
            if (dark && !trialPeriodExpired && !chkDisableOneHour.Checked)
            {
                ColorChange.SetBrightness(NightBrightness);
            }
            else
            {
                ColorChange.SetToDefaultBrightness();
            }
        }

        private void timerBrightness_Tick(object sender, EventArgs e)
        {
            if (chkDisableOneHour.Checked && DateTime.Now >= disabledUntil)
            {
                chkDisableOneHour.Checked = false;
            }
            applyBrightness();
        }

        private void chkDisableOneHour_CheckedChanged(object sender, EventArgs e)
        {
            disabledUntil = DateTime.Now.AddHours(1);
            ContextMenus.DisableCheckMark(!chkDisableOneHour.Checked);
            applyBrightness();
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            setPanelVisibility(true, false, false);
        }

        private void btnLicence_Click(object sender, EventArgs e)
        {
            setPanelVisibility(false, true, false);
        }

        private void btnStatistics_Click(object sender, EventArgs e)
        {
            setPanelVisibility(false, false, true);
        }

        private void btnShutdown_Click(object sender, EventArgs e)
        {
            ShutdownHelper.Shutdown((int)numMinutes.Value * 60);
        }

        private void btnCancelShutdown_Click(object sender, EventArgs e)
        {
            ShutdownHelper.CancelShutdown();
        }

        private void btnBuyLicence_Click(object sender, EventArgs e)
        {
            try
            {
                WebServiceHelper.SubscribePayPal();
            }
            catch (Exception ex)
            {
                LogToFile.log(ex.ToString());
            }
        }

        private void linkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                WebServiceHelper.GoToWebsite(WebsiteUrl);
            }
            catch (Exception ex)
            {
                LogToFile.log(ex.ToString());
            }
        }

        /// <summary>
        /// Closing the window by the user keeps BedBuddy running in the tray
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                ProcessIcon.ShowBalloonTipsWhenClosing();
            }
        }
    }
}
