namespace JalneFen.Forms
{
    partial class FrmMain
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

        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem legacyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuFileConnect;
        private System.Windows.Forms.ToolStripMenuItem mnuFileDisConnect;
        private System.Windows.Forms.ToolStripSeparator mnuFile_1;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSettings;
        private System.Windows.Forms.ToolStripSeparator mnuFile_2;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spansihToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeSystemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeLightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem themeDarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel stsLabel;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.FlowLayoutPanel flowConnection;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Button buttonSettings;
        private EvtenexConf.Core.DeviceBadge badge;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Label lblDevices;
        private System.Windows.Forms.Label lblDevicesHint;
        private System.Windows.Forms.Panel pnlDeviceButtons;
        private System.Windows.Forms.FlowLayoutPanel flowDevices;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileDisConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFile_1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFile_2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spansihToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.legacyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.themeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.themeSystemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.themeLightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.themeDarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.stsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.flowConnection = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.badge = new EvtenexConf.Core.DeviceBadge();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.lblDevices = new System.Windows.Forms.Label();
            this.lblDevicesHint = new System.Windows.Forms.Label();
            this.pnlDeviceButtons = new System.Windows.Forms.Panel();
            this.flowDevices = new System.Windows.Forms.FlowLayoutPanel();
            this.mnuMain.SuspendLayout();
            this.stsMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.flowConnection.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.pnlDeviceButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.languageToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(640, 24);
            this.mnuMain.TabIndex = 0;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileConnect,
            this.mnuFileDisConnect,
            this.mnuFile_1,
            this.mnuFileSettings,
            this.mnuFile_2,
            this.mnuFileExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = "File";
            // 
            // mnuFileConnect
            // 
            this.mnuFileConnect.Name = "mnuFileConnect";
            this.mnuFileConnect.Size = new System.Drawing.Size(180, 22);
            this.mnuFileConnect.Text = "Connect";
            this.mnuFileConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // mnuFileDisConnect
            // 
            this.mnuFileDisConnect.Name = "mnuFileDisConnect";
            this.mnuFileDisConnect.Size = new System.Drawing.Size(180, 22);
            this.mnuFileDisConnect.Text = "Disconnect";
            this.mnuFileDisConnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // mnuFile_1
            // 
            this.mnuFile_1.Name = "mnuFile_1";
            this.mnuFile_1.Size = new System.Drawing.Size(177, 6);
            // 
            // mnuFileSettings
            // 
            this.mnuFileSettings.Name = "mnuFileSettings";
            this.mnuFileSettings.Size = new System.Drawing.Size(180, 22);
            this.mnuFileSettings.Text = "Settings";
            this.mnuFileSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // mnuFile_2
            // 
            this.mnuFile_2.Name = "mnuFile_2";
            this.mnuFile_2.Size = new System.Drawing.Size(177, 6);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(180, 22);
            this.mnuFileExit.Text = "Exit";
            this.mnuFileExit.Click += new System.EventHandler(this.MnuFileExit_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spansihToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.languageToolStripMenuItem.Text = "Language";
            // 
            // spansihToolStripMenuItem
            // 
            this.spansihToolStripMenuItem.Name = "spansihToolStripMenuItem";
            this.spansihToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.spansihToolStripMenuItem.Text = "Español";
            this.spansihToolStripMenuItem.Click += new System.EventHandler(this.MnuLanguage_Click);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.MnuLanguage_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.themeToolStripMenuItem,
            this.legacyToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // legacyToolStripMenuItem
            // 
            this.legacyToolStripMenuItem.Name = "legacyToolStripMenuItem";
            this.legacyToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.legacyToolStripMenuItem.Text = "Legacy";
            this.legacyToolStripMenuItem.Visible = false;
            // 
            // themeToolStripMenuItem
            // 
            this.themeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.themeSystemToolStripMenuItem,
            this.themeLightToolStripMenuItem,
            this.themeDarkToolStripMenuItem});
            this.themeToolStripMenuItem.Name = "themeToolStripMenuItem";
            this.themeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.themeToolStripMenuItem.Text = "Theme";
            // 
            // themeSystemToolStripMenuItem
            // 
            this.themeSystemToolStripMenuItem.Name = "themeSystemToolStripMenuItem";
            this.themeSystemToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.themeSystemToolStripMenuItem.Tag = "System";
            this.themeSystemToolStripMenuItem.Text = "Same as Windows";
            this.themeSystemToolStripMenuItem.Click += new System.EventHandler(this.MnuTheme_Click);
            // 
            // themeLightToolStripMenuItem
            // 
            this.themeLightToolStripMenuItem.Name = "themeLightToolStripMenuItem";
            this.themeLightToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.themeLightToolStripMenuItem.Tag = "Light";
            this.themeLightToolStripMenuItem.Text = "Light";
            this.themeLightToolStripMenuItem.Click += new System.EventHandler(this.MnuTheme_Click);
            // 
            // themeDarkToolStripMenuItem
            // 
            this.themeDarkToolStripMenuItem.Name = "themeDarkToolStripMenuItem";
            this.themeDarkToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.themeDarkToolStripMenuItem.Tag = "Dark";
            this.themeDarkToolStripMenuItem.Text = "Dark";
            this.themeDarkToolStripMenuItem.Click += new System.EventHandler(this.MnuTheme_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateToolStripMenuItem,
            this.helpSeparator,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.updateToolStripMenuItem.Text = "Check for updates...";
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.mnuHelpCheckForUpdates_Click);
            // 
            // helpSeparator
            // 
            this.helpSeparator.Name = "helpSeparator";
            this.helpSeparator.Size = new System.Drawing.Size(177, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // stsMain
            // 
            this.stsMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsLabel});
            this.stsMain.Location = new System.Drawing.Point(0, 438);
            this.stsMain.Name = "stsMain";
            this.stsMain.Size = new System.Drawing.Size(640, 22);
            this.stsMain.TabIndex = 4;
            // 
            // stsLabel
            // 
            this.stsLabel.Name = "stsLabel";
            this.stsLabel.Size = new System.Drawing.Size(625, 17);
            this.stsLabel.Spring = true;
            this.stsLabel.Text = "Ready.";
            this.stsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.badge);
            this.pnlHeader.Controls.Add(this.flowConnection);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 24);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new System.Windows.Forms.Padding(12, 10, 12, 10);
            this.pnlHeader.Size = new System.Drawing.Size(640, 62);
            this.pnlHeader.TabIndex = 1;
            // 
            // flowConnection
            // 
            this.flowConnection.AutoSize = true;
            this.flowConnection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowConnection.Controls.Add(this.buttonConnect);
            this.flowConnection.Controls.Add(this.buttonDisconnect);
            this.flowConnection.Controls.Add(this.buttonSettings);
            this.flowConnection.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowConnection.Location = new System.Drawing.Point(12, 10);
            this.flowConnection.Margin = new System.Windows.Forms.Padding(0);
            this.flowConnection.Name = "flowConnection";
            this.flowConnection.Size = new System.Drawing.Size(330, 42);
            this.flowConnection.TabIndex = 0;
            this.flowConnection.WrapContents = false;
            // 
            // buttonConnect
            // 
            this.buttonConnect.AutoSize = true;
            this.buttonConnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonConnect.Location = new System.Drawing.Point(0, 0);
            this.buttonConnect.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.buttonConnect.MinimumSize = new System.Drawing.Size(0, 42);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Padding = new System.Windows.Forms.Padding(6, 0, 8, 0);
            this.buttonConnect.Size = new System.Drawing.Size(110, 42);
            this.buttonConnect.TabIndex = 0;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonConnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonDisconnect
            // 
            this.buttonDisconnect.AutoSize = true;
            this.buttonDisconnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDisconnect.Location = new System.Drawing.Point(116, 0);
            this.buttonDisconnect.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.buttonDisconnect.MinimumSize = new System.Drawing.Size(0, 42);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Padding = new System.Windows.Forms.Padding(6, 0, 8, 0);
            this.buttonDisconnect.Size = new System.Drawing.Size(110, 42);
            this.buttonDisconnect.TabIndex = 1;
            this.buttonDisconnect.Text = "Disconnect";
            this.buttonDisconnect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonDisconnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // buttonSettings
            // 
            this.buttonSettings.AutoSize = true;
            this.buttonSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSettings.Location = new System.Drawing.Point(232, 0);
            this.buttonSettings.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.buttonSettings.MinimumSize = new System.Drawing.Size(0, 42);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Padding = new System.Windows.Forms.Padding(6, 0, 8, 0);
            this.buttonSettings.Size = new System.Drawing.Size(98, 42);
            this.buttonSettings.TabIndex = 2;
            this.buttonSettings.Text = "Com. settings";
            this.buttonSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // badge
            // 
            this.badge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.badge.Location = new System.Drawing.Point(342, 10);
            this.badge.Margin = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.badge.MinimumSize = new System.Drawing.Size(160, 36);
            this.badge.Name = "badge";
            this.badge.Size = new System.Drawing.Size(286, 42);
            this.badge.TabIndex = 1;
            this.badge.Text = "badge";
            // 
            // pnlTitle
            // 
            this.pnlTitle.Controls.Add(this.lblDevicesHint);
            this.pnlTitle.Controls.Add(this.lblDevices);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 86);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Padding = new System.Windows.Forms.Padding(12, 10, 12, 4);
            this.pnlTitle.Size = new System.Drawing.Size(640, 52);
            this.pnlTitle.TabIndex = 2;
            // 
            // lblDevices
            // 
            this.lblDevices.AutoSize = true;
            this.lblDevices.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDevices.Font = new System.Drawing.Font("Segoe UI Semibold", 11F);
            this.lblDevices.Location = new System.Drawing.Point(12, 10);
            this.lblDevices.Name = "lblDevices";
            this.lblDevices.Size = new System.Drawing.Size(141, 20);
            this.lblDevices.TabIndex = 0;
            this.lblDevices.Text = "Device configurators";
            // 
            // lblDevicesHint
            // 
            this.lblDevicesHint.AutoSize = true;
            this.lblDevicesHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDevicesHint.Location = new System.Drawing.Point(12, 30);
            this.lblDevicesHint.Name = "lblDevicesHint";
            this.lblDevicesHint.Size = new System.Drawing.Size(38, 15);
            this.lblDevicesHint.TabIndex = 1;
            this.lblDevicesHint.Text = "hint";
            // 
            // pnlDeviceButtons
            // 
            this.pnlDeviceButtons.Controls.Add(this.flowDevices);
            this.pnlDeviceButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDeviceButtons.Location = new System.Drawing.Point(0, 138);
            this.pnlDeviceButtons.Name = "pnlDeviceButtons";
            this.pnlDeviceButtons.Padding = new System.Windows.Forms.Padding(12, 4, 0, 4);
            this.pnlDeviceButtons.Size = new System.Drawing.Size(640, 300);
            this.pnlDeviceButtons.TabIndex = 3;
            // 
            // flowDevices
            // 
            this.flowDevices.AutoScroll = true;
            this.flowDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowDevices.Location = new System.Drawing.Point(12, 4);
            this.flowDevices.Name = "flowDevices";
            this.flowDevices.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.flowDevices.Size = new System.Drawing.Size(628, 292);
            this.flowDevices.TabIndex = 0;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 460);
            this.Controls.Add(this.pnlDeviceButtons);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.stsMain);
            this.Controls.Add(this.mnuMain);
            this.MainMenuStrip = this.mnuMain;
            this.MinimumSize = new System.Drawing.Size(560, 400);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "JalneFen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.flowConnection.ResumeLayout(false);
            this.flowConnection.PerformLayout();
            this.pnlTitle.ResumeLayout(false);
            this.pnlTitle.PerformLayout();
            this.pnlDeviceButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
