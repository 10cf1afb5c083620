namespace BedBuddy
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnHome = new System.Windows.Forms.Button();
            this.btnLicence = new System.Windows.Forms.Button();
            this.btnStatistics = new System.Windows.Forms.Button();
            this.panelHome = new System.Windows.Forms.Panel();
            this.panelLicence = new System.Windows.Forms.Panel();
            this.panelStatistics = new System.Windows.Forms.Panel();
            this.lblSunrise = new System.Windows.Forms.Label();
            this.lblSunset = new System.Windows.Forms.Label();
            this.chkDisableOneHour = new System.Windows.Forms.CheckBox();
            this.numMinutes = new System.Windows.Forms.NumericUpDown();
            this.btnShutdown = new System.Windows.Forms.Button();
            this.btnCancelShutdown = new System.Windows.Forms.Button();
            this.lblLicenceStatus = new System.Windows.Forms.Label();
            this.btnBuyLicence = new System.Windows.Forms.Button();
            this.linkWebsite = new System.Windows.Forms.LinkLabel();
            this.lblTotalUse = new System.Windows.Forms.Label();
            this.lblUseToday = new System.Windows.Forms.Label();
            this.lblStartedToday = new System.Windows.Forms.Label();
            this.lblLastShutdown = new System.Windows.Forms.Label();
            this.timerBrightness = new System.Windows.Forms.Timer(this.components);
            this.panelHome.SuspendLayout();
            this.panelLicence.SuspendLayout();
            this.panelStatistics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMinutes)).BeginInit();
            this.SuspendLayout();
            // 
            // btnHome
            // 
            this.btnHome.Location = new System.Drawing.Point(12, 12);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(100, 26);
            this.btnHome.Text = "Home";
            this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
            // 
            // btnLicence
            // 
            this.btnLicence.Location = new System.Drawing.Point(118, 12);
            this.btnLicence.Name = "btnLicence";
            this.btnLicence.Size = new System.Drawing.Size(100, 26);
            this.btnLicence.Text = "Licence";
            this.btnLicence.Click += new System.EventHandler(this.btnLicence_Click);
            // 
            // btnStatistics
            // 
            this.btnStatistics.Location = new System.Drawing.Point(224, 12);
            this.btnStatistics.Name = "btnStatistics";
            this.btnStatistics.Size = new System.Drawing.Size(100, 26);
            this.btnStatistics.Text = "Statistics";
            this.btnStatistics.Click += new System.EventHandler(this.btnStatistics_Click);
            // 
            // panelHome
            // 
            this.panelHome.Controls.Add(this.lblSunrise);
            this.panelHome.Controls.Add(this.lblSunset);
            this.panelHome.Controls.Add(this.chkDisableOneHour);
            this.panelHome.Controls.Add(this.numMinutes);
            this.panelHome.Controls.Add(this.btnShutdown);
            this.panelHome.Controls.Add(this.btnCancelShutdown);
            this.panelHome.Location = new System.Drawing.Point(0, 44);
            this.panelHome.Name = "panelHome";
            this.panelHome.Size = new System.Drawing.Size(340, 140);
            // 
            // panelLicence
            // 
            this.panelLicence.Controls.Add(this.lblLicenceStatus);
            this.panelLicence.Controls.Add(this.btnBuyLicence);
            this.panelLicence.Controls.Add(this.linkWebsite);
            this.panelLicence.Location = new System.Drawing.Point(0, 44);
            this.panelLicence.Name = "panelLicence";
            this.panelLicence.Size = new System.Drawing.Size(340, 140);
            // 
            // panelStatistics
            // 
            this.panelStatistics.Controls.Add(this.lblTotalUse);
            this.panelStatistics.Controls.Add(this.lblUseToday);
            this.panelStatistics.Controls.Add(this.lblStartedToday);
            this.panelStatistics.Controls.Add(this.lblLastShutdown);
            this.panelStatistics.Location = new System.Drawing.Point(0, 44);
            this.panelStatistics.Name = "panelStatistics";
            this.panelStatistics.Size = new System.Drawing.Size(340, 140);
            // 
            // lblSunrise
            // 
            this.lblSunrise.Location = new System.Drawing.Point(12, 12);
            this.lblSunrise.Name = "lblSunrise";
            this.lblSunrise.Size = new System.Drawing.Size(300, 20);
            this.lblSunrise.Text = "Sunrise:";
            // 
            // lblSunset
            // 
            this.lblSunset.Location = new System.Drawing.Point(12, 36);
            this.lblSunset.Name = "lblSunset";
            this.lblSunset.Size = new System.Drawing.Size(300, 20);
            this.lblSunset.Text = "Sunset:";
            // 
            // chkDisableOneHour
            // 
            this.chkDisableOneHour.Location = new System.Drawing.Point(12, 64);
            this.chkDisableOneHour.Name = "chkDisableOneHour";
            this.chkDisableOneHour.Size = new System.Drawing.Size(200, 24);
            this.chkDisableOneHour.Text = "Disable for one hour";
            this.chkDisableOneHour.CheckedChanged += new System.EventHandler(this.chkDisableOneHour_CheckedChanged);
            // 
            // numMinutes
            // 
            this.numMinutes.Location = new System.Drawing.Point(12, 102);
            this.numMinutes.Name = "numMinutes";
            this.numMinutes.Size = new System.Drawing.Size(60, 20);
            this.numMinutes.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.numMinutes.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // btnShutdown
            // 
            this.btnShutdown.Location = new System.Drawing.Point(80, 100);
            this.btnShutdown.Name = "btnShutdown";
            this.btnShutdown.Size = new System.Drawing.Size(100, 26);
            this.btnShutdown.Text = "Shut down";
            this.btnShutdown.Click += new System.EventHandler(this.btnShutdown_Click);
            // 
            // btnCancelShutdown
            // 
            this.btnCancelShutdown.Location = new System.Drawing.Point(186, 100);
            this.btnCancelShutdown.Name = "btnCancelShutdown";
            this.btnCancelShutdown.Size = new System.Drawing.Size(120, 26);
            this.btnCancelShutdown.Text = "Cancel shutdown";
            this.btnCancelShutdown.Click += new System.EventHandler(this.btnCancelShutdown_Click);
            // 
            // lblLicenceStatus
            // 
            this.lblLicenceStatus.Location = new System.Drawing.Point(12, 12);
            this.lblLicenceStatus.Name = "lblLicenceStatus";
            this.lblLicenceStatus.Size = new System.Drawing.Size(300, 20);
            // 
            // btnBuyLicence
            // 
            this.btnBuyLicence.Location = new System.Drawing.Point(12, 40);
            this.btnBuyLicence.Name = "btnBuyLicence";
            this.btnBuyLicence.Size = new System.Drawing.Size(100, 26);
            this.btnBuyLicence.Text = "Buy licence";
            this.btnBuyLicence.Click += new System.EventHandler(this.btnBuyLicence_Click);
            // 
            // linkWebsite
            // 
            this.linkWebsite.Location = new System.Drawing.Point(12, 80);
            this.linkWebsite.Name = "linkWebsite";
            this.linkWebsite.Size = new System.Drawing.Size(200, 20);
            this.linkWebsite.Text = "www.bedbuddy.example";
            this.linkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebsite_LinkClicked);
            // 
            // lblTotalUse
            // 
            this.lblTotalUse.Location = new System.Drawing.Point(12, 12);
            this.lblTotalUse.Name = "lblTotalUse";
            this.lblTotalUse.Size = new System.Drawing.Size(300, 20);
            // 
            // lblUseToday
            // 
            this.lblUseToday.Location = new System.Drawing.Point(12, 36);
            this.lblUseToday.Name = "lblUseToday";
            this.lblUseToday.Size = new System.Drawing.Size(300, 20);
            // 
            // lblStartedToday
            // 
            this.lblStartedToday.Location = new System.Drawing.Point(12, 60);
            this.lblStartedToday.Name = "lblStartedToday";
            this.lblStartedToday.Size = new System.Drawing.Size(300, 20);
            // 
            // lblLastShutdown
            // 
            this.lblLastShutdown.Location = new System.Drawing.Point(12, 84);
            this.lblLastShutdown.Name = "lblLastShutdown";
            this.lblLastShutdown.Size = new System.Drawing.Size(300, 20);
            // 
            // timerBrightness
            // 
            this.timerBrightness.Enabled = true;
            this.timerBrightness.Interval = 60000;
            this.timerBrightness.Tick += new System.EventHandler(this.timerBrightness_Tick);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 184);
            this.Controls.Add(this.btnHome);
            this.Controls.Add(this.btnLicence);
            this.Controls.Add(this.btnStatistics);
            this.Controls.Add(this.panelHome);
            this.Controls.Add(this.panelLicence);
            this.Controls.Add(this.panelStatistics);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Text = "BedBuddy";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.panelHome.ResumeLayout(false);
            this.panelLicence.ResumeLayout(false);
            this.panelStatistics.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMinutes)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnHome;
        private System.Windows.Forms.Button btnLicence;
        private System.Windows.Forms.Button btnStatistics;
        private System.Windows.Forms.Panel panelHome;
        private System.Windows.Forms.Panel panelLicence;
        private System.Windows.Forms.Panel panelStatistics;
        private System.Windows.Forms.Label lblSunrise;
        private System.Windows.Forms.Label lblSunset;
        private System.Windows.Forms.CheckBox chkDisableOneHour;
        private System.Windows.Forms.NumericUpDown numMinutes;
        private System.Windows.Forms.Button btnShutdown;
        private System.Windows.Forms.Button btnCancelShutdown;
        private System.Windows.Forms.Label lblLicenceStatus;
        private System.Windows.Forms.Button btnBuyLicence;
        private System.Windows.Forms.LinkLabel linkWebsite;
        private System.Windows.Forms.Label lblTotalUse;
        private System.Windows.Forms.Label lblUseToday;
        private System.Windows.Forms.Label lblStartedToday;
        private System.Windows.Forms.Label lblLastShutdown;
        private System.Windows.Forms.Timer timerBrightness;
    }
}
