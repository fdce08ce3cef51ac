namespace RPMConfV7
{
    partial class RPMv7Conf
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

        private System.Windows.Forms.StatusStrip stsMain;

        private System.Windows.Forms.ToolStripStatusLabel stsLabel;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.TabPage tabPageRelays;
        private System.Windows.Forms.ComboBox cbR0Type;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblR0Tmr;
        private System.Windows.Forms.Label lblR0Status;
        private System.Windows.Forms.Label lblRPMs;
        private System.Windows.Forms.Label lblTmr;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblRPM;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudR0RPM;
        private System.Windows.Forms.TabPage tabPageGenerales;
        private System.Windows.Forms.Label lblBID;
        private System.Windows.Forms.Label lblSID;
        private System.Windows.Forms.Label Ind_BID;
        private System.Windows.Forms.Label Ind_SID;

        private System.Windows.Forms.Label lblMBcntr6;
        private System.Windows.Forms.Label lblMBcntr5;
        private System.Windows.Forms.Label lblMBcntr4;
        private System.Windows.Forms.Label lblMBcntr3;
        private System.Windows.Forms.Label lblMBcntr2;
        private System.Windows.Forms.Label lblMBcntr1;
        private System.Windows.Forms.TextBox cntrMB_OK;
        private System.Windows.Forms.TextBox cntrMB_IA;
        private System.Windows.Forms.TextBox cntrMB_NMA;
        private System.Windows.Forms.TextBox cntrMB_WA;
        private System.Windows.Forms.TextBox cntrMB_PTS;
        private System.Windows.Forms.TextBox cntrMB_CRCNOK;
        private System.Windows.Forms.NumericUpDown nudGralPPV;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudGralMBAddress;
        private System.Windows.Forms.TabControl tabConfig;
        private System.Windows.Forms.Label lblR3Tmr;
        private System.Windows.Forms.Label lblR3Status;
        private System.Windows.Forms.Label lblR2Tmr;
        private System.Windows.Forms.Label lblR2Status;
        private System.Windows.Forms.Label lblR1Tmr;
        private System.Windows.Forms.Label lblR1Status;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbGralModo;
        private System.Windows.Forms.Label label7;

        private System.Windows.Forms.Label lblGralModoActual;
        private System.Windows.Forms.Label lblModo;
        private System.Windows.Forms.Label lblWarning75p_2;
        private System.Windows.Forms.Button btnSendConfigToDevice;
        private System.Windows.Forms.Button btnReadFromDevice;
        private System.Windows.Forms.Label lblR3;
        private System.Windows.Forms.Label lblR2;
        private System.Windows.Forms.Label lblR1;
        private System.Windows.Forms.Label lblR0;
        private System.Windows.Forms.Button btnLoadFromFile;
        private System.Windows.Forms.Button btnSaveToFile;
        private System.Windows.Forms.NumericUpDown nudR0RPMHyst;
        private System.Windows.Forms.NumericUpDown nudR0Ton;
        private System.Windows.Forms.NumericUpDown nudR0DelayToff;
        private System.Windows.Forms.NumericUpDown nudR0DelayTon;
        private System.Windows.Forms.Button btnDeviceForceDefaults;
        private System.Windows.Forms.Button btnDeviceSaveConfigEEPROM;
        private System.Windows.Forms.Button btnDeviceForceReadEepromCfg;
        private System.Windows.Forms.NumericUpDown nudR3Ton;
        private System.Windows.Forms.NumericUpDown nudR3DelayToff;
        private System.Windows.Forms.NumericUpDown nudR3DelayTon;
        private System.Windows.Forms.NumericUpDown nudR3RPMHyst;
        private System.Windows.Forms.ComboBox cbR3Type;
        private System.Windows.Forms.NumericUpDown nudR3RPM;
        private System.Windows.Forms.NumericUpDown nudR2Ton;
        private System.Windows.Forms.NumericUpDown nudR2DelayToff;
        private System.Windows.Forms.NumericUpDown nudR2DelayTon;
        private System.Windows.Forms.NumericUpDown nudR2RPMHyst;
        private System.Windows.Forms.ComboBox cbR2Type;
        private System.Windows.Forms.NumericUpDown nudR2RPM;
        private System.Windows.Forms.NumericUpDown nudR1Ton;
        private System.Windows.Forms.NumericUpDown nudR1DelayToff;
        private System.Windows.Forms.NumericUpDown nudR1DelayTon;
        private System.Windows.Forms.NumericUpDown nudR1RPMHyst;
        private System.Windows.Forms.ComboBox cbR1Type;
        private System.Windows.Forms.NumericUpDown nudR1RPM;
        private System.Windows.Forms.Button btnRestoreEEPROMFromHex;
        private System.Windows.Forms.Button btnBackupEEPROMToHex;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Button btnDeviceReset;
        private System.Windows.Forms.ComboBox cbGralSPBaudRate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox cbLiveUpdate;
        private System.Windows.Forms.GroupBox gbLiveUpdates;
        private System.Windows.Forms.GroupBox gbLiveCommands;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem comunicacionesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ayudaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpPanelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nuevoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem abrirToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem guardarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem salirToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem acercaDeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        private System.Windows.Forms.ToolStripMenuItem idiomaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spanishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem conectarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem desconectarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ajustesToolStripMenuItem;
        private System.Windows.Forms.Label lblCurrentFile;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.Label label9;

        private void InitializeComponent()
        {
             System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RPMv7Conf));
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.stsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.tabPageRelays = new System.Windows.Forms.TabPage();
            this.nudR3Ton = new System.Windows.Forms.NumericUpDown();
            this.nudR3DelayToff = new System.Windows.Forms.NumericUpDown();
            this.nudR3DelayTon = new System.Windows.Forms.NumericUpDown();
            this.nudR3RPMHyst = new System.Windows.Forms.NumericUpDown();
            this.cbR3Type = new System.Windows.Forms.ComboBox();
            this.nudR3RPM = new System.Windows.Forms.NumericUpDown();
            this.nudR2Ton = new System.Windows.Forms.NumericUpDown();
            this.nudR2DelayToff = new System.Windows.Forms.NumericUpDown();
            this.nudR2DelayTon = new System.Windows.Forms.NumericUpDown();
            this.nudR2RPMHyst = new System.Windows.Forms.NumericUpDown();
            this.cbR2Type = new System.Windows.Forms.ComboBox();
            this.nudR2RPM = new System.Windows.Forms.NumericUpDown();
            this.nudR1Ton = new System.Windows.Forms.NumericUpDown();
            this.nudR1DelayToff = new System.Windows.Forms.NumericUpDown();
            this.nudR1DelayTon = new System.Windows.Forms.NumericUpDown();
            this.nudR1RPMHyst = new System.Windows.Forms.NumericUpDown();
            this.cbR1Type = new System.Windows.Forms.ComboBox();
            this.nudR1RPM = new System.Windows.Forms.NumericUpDown();
            this.nudR0Ton = new System.Windows.Forms.NumericUpDown();
            this.nudR0DelayToff = new System.Windows.Forms.NumericUpDown();
            this.nudR0DelayTon = new System.Windows.Forms.NumericUpDown();
            this.nudR0RPMHyst = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.cbR0Type = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.nudR0RPM = new System.Windows.Forms.NumericUpDown();
            this.lblWarning75p_2 = new System.Windows.Forms.Label();
            this.lblR3Tmr = new System.Windows.Forms.Label();
            this.lblR3Status = new System.Windows.Forms.Label();
            this.lblR2Tmr = new System.Windows.Forms.Label();
            this.lblR2Status = new System.Windows.Forms.Label();
            this.lblR1Tmr = new System.Windows.Forms.Label();
            this.lblR1Status = new System.Windows.Forms.Label();
            this.lblR0Tmr = new System.Windows.Forms.Label();
            this.lblR0Status = new System.Windows.Forms.Label();
            this.lblRPMs = new System.Windows.Forms.Label();
            this.lblTmr = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblRPM = new System.Windows.Forms.Label();
            this.tabPageGenerales = new System.Windows.Forms.TabPage();
            this.cbGralSPBaudRate = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbGralModo = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.nudGralPPV = new System.Windows.Forms.NumericUpDown();
            this.label63 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudGralMBAddress = new System.Windows.Forms.NumericUpDown();
            this.lblGralModoActual = new System.Windows.Forms.Label();
            this.lblModo = new System.Windows.Forms.Label();
            this.lblBID = new System.Windows.Forms.Label();
            this.lblSID = new System.Windows.Forms.Label();
            this.Ind_BID = new System.Windows.Forms.Label();
            this.Ind_SID = new System.Windows.Forms.Label();
            this.lblMBcntr6 = new System.Windows.Forms.Label();
            this.lblMBcntr5 = new System.Windows.Forms.Label();
            this.lblMBcntr4 = new System.Windows.Forms.Label();
            this.lblMBcntr3 = new System.Windows.Forms.Label();
            this.lblMBcntr2 = new System.Windows.Forms.Label();
            this.lblMBcntr1 = new System.Windows.Forms.Label();
            this.cntrMB_OK = new System.Windows.Forms.TextBox();
            this.cntrMB_IA = new System.Windows.Forms.TextBox();
            this.cntrMB_NMA = new System.Windows.Forms.TextBox();
            this.cntrMB_WA = new System.Windows.Forms.TextBox();
            this.cntrMB_PTS = new System.Windows.Forms.TextBox();
            this.cntrMB_CRCNOK = new System.Windows.Forms.TextBox();
            this.tabConfig = new System.Windows.Forms.TabControl();
            this.btnSendConfigToDevice = new System.Windows.Forms.Button();
            this.btnReadFromDevice = new System.Windows.Forms.Button();
            this.lblR3 = new System.Windows.Forms.Label();
            this.lblR2 = new System.Windows.Forms.Label();
            this.lblR1 = new System.Windows.Forms.Label();
            this.lblR0 = new System.Windows.Forms.Label();
            this.btnLoadFromFile = new System.Windows.Forms.Button();
            this.btnSaveToFile = new System.Windows.Forms.Button();
            this.btnDeviceForceDefaults = new System.Windows.Forms.Button();
            this.btnDeviceSaveConfigEEPROM = new System.Windows.Forms.Button();
            this.btnDeviceForceReadEepromCfg = new System.Windows.Forms.Button();
            this.btnRestoreEEPROMFromHex = new System.Windows.Forms.Button();
            this.btnBackupEEPROMToHex = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnAbout = new System.Windows.Forms.Button();
            this.btnDeviceReset = new System.Windows.Forms.Button();
            this.cbLiveUpdate = new System.Windows.Forms.CheckBox();
            this.gbLiveUpdates = new System.Windows.Forms.GroupBox();
            this.gbLiveCommands = new System.Windows.Forms.GroupBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nuevoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.abrirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.guardarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.salirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.idiomaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spanishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comunicacionesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.conectarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.desconectarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ajustesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ayudaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.acercaDeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblCurrentFile = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.stsMain.SuspendLayout();
            this.tabPageRelays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3Ton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3DelayToff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3DelayTon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3RPMHyst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3RPM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2Ton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2DelayToff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2DelayTon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2RPMHyst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2RPM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1Ton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1DelayToff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1DelayTon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1RPMHyst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1RPM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0Ton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0DelayToff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0DelayTon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0RPMHyst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0RPM)).BeginInit();
            this.tabPageGenerales.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGralPPV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGralMBAddress)).BeginInit();
            this.tabConfig.SuspendLayout();
            this.gbLiveUpdates.SuspendLayout();
            this.gbLiveCommands.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            
            // stsMain
            this.stsMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.stsLabel });
            resources.ApplyResources(this.stsMain, "stsMain");
            this.stsMain.Name = "stsMain";
            
            // stsLabel
            this.stsLabel.BorderSides = (System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom));
            this.stsLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stsLabel.Name = "stsLabel";
            resources.ApplyResources(this.stsLabel, "stsLabel");
            
            // buttonSettings
            this.buttonSettings.Image = global::RPMConfV7.Properties.Resources.imgSettings;
            resources.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new System.EventHandler(this.MnuFileSettings_Click);
            
            // buttonConnect
            this.buttonConnect.Image = global::RPMConfV7.Properties.Resources.imgConnected;
            resources.ApplyResources(this.buttonConnect, "buttonConnect");
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.MnuFileConnect_Click);
            
            // buttonDisconnect
            resources.ApplyResources(this.buttonDisconnect, "buttonDisconnect");
            this.buttonDisconnect.Image = global::RPMConfV7.Properties.Resources.imgDisconnected;
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new System.EventHandler(this.MnuFileDisConnect_Click);
            
            // btnRefresh
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            
            // progressBar1
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            
            // tabPageRelays
            this.tabPageRelays.Controls.Add(this.nudR3Ton);
            this.tabPageRelays.Controls.Add(this.nudR3DelayToff);
            this.tabPageRelays.Controls.Add(this.nudR3DelayTon);
            this.tabPageRelays.Controls.Add(this.nudR3RPMHyst);
            this.tabPageRelays.Controls.Add(this.cbR3Type);
            this.tabPageRelays.Controls.Add(this.nudR3RPM);
            this.tabPageRelays.Controls.Add(this.nudR2Ton);
            this.tabPageRelays.Controls.Add(this.nudR2DelayToff);
            this.tabPageRelays.Controls.Add(this.nudR2DelayTon);
            this.tabPageRelays.Controls.Add(this.nudR2RPMHyst);
            this.tabPageRelays.Controls.Add(this.cbR2Type);
            this.tabPageRelays.Controls.Add(this.nudR2RPM);
            this.tabPageRelays.Controls.Add(this.nudR1Ton);
            this.tabPageRelays.Controls.Add(this.nudR1DelayToff);
            this.tabPageRelays.Controls.Add(this.nudR1DelayTon);
            this.tabPageRelays.Controls.Add(this.nudR1RPMHyst);
            this.tabPageRelays.Controls.Add(this.cbR1Type);
            this.tabPageRelays.Controls.Add(this.nudR1RPM);
            this.tabPageRelays.Controls.Add(this.nudR0Ton);
            this.tabPageRelays.Controls.Add(this.nudR0DelayToff);
            this.tabPageRelays.Controls.Add(this.nudR0DelayTon);
            this.tabPageRelays.Controls.Add(this.nudR0RPMHyst);
            this.tabPageRelays.Controls.Add(this.label17);
            this.tabPageRelays.Controls.Add(this.label16);
            this.tabPageRelays.Controls.Add(this.label15);
            this.tabPageRelays.Controls.Add(this.label14);
            this.tabPageRelays.Controls.Add(this.cbR0Type);
            this.tabPageRelays.Controls.Add(this.label6);
            this.tabPageRelays.Controls.Add(this.label5);
            this.tabPageRelays.Controls.Add(this.label2);
            this.tabPageRelays.Controls.Add(this.label10);
            this.tabPageRelays.Controls.Add(this.label4);
            this.tabPageRelays.Controls.Add(this.label3);
            this.tabPageRelays.Controls.Add(this.nudR0RPM);
            resources.ApplyResources(this.tabPageRelays, "tabPageRelays");
            this.tabPageRelays.Name = "tabPageRelays";
            this.tabPageRelays.UseVisualStyleBackColor = true;
            
            // nudR3Ton
            resources.ApplyResources(this.nudR3Ton, "nudR3Ton");
            this.nudR3Ton.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR3Ton.Name = "nudR3Ton";
            this.nudR3Ton.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR3DelayToff
            resources.ApplyResources(this.nudR3DelayToff, "nudR3DelayToff");
            this.nudR3DelayToff.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR3DelayToff.Name = "nudR3DelayToff";
            this.nudR3DelayToff.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR3DelayTon
            resources.ApplyResources(this.nudR3DelayTon, "nudR3DelayTon");
            this.nudR3DelayTon.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR3DelayTon.Name = "nudR3DelayTon";
            this.nudR3DelayTon.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR3RPMHyst
            resources.ApplyResources(this.nudR3RPMHyst, "nudR3RPMHyst");
            this.nudR3RPMHyst.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR3RPMHyst.Name = "nudR3RPMHyst";
            this.nudR3RPMHyst.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudR3RPMHyst.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // cbR3Type
            this.cbR3Type.FormattingEnabled = true;
            this.cbR3Type.Items.AddRange(new object[] { resources.GetString("cbR3Type.Items"), resources.GetString("cbR3Type.Items1"), resources.GetString("cbR3Type.Items2"), resources.GetString("cbR3Type.Items3"), resources.GetString("cbR3Type.Items4") });
            resources.ApplyResources(this.cbR3Type, "cbR3Type");
            this.cbR3Type.Name = "cbR3Type";
            this.cbR3Type.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR3RPM
            resources.ApplyResources(this.nudR3RPM, "nudR3RPM");
            this.nudR3RPM.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR3RPM.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudR3RPM.Name = "nudR3RPM";
            this.nudR3RPM.Value = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudR3RPM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR2Ton
            resources.ApplyResources(this.nudR2Ton, "nudR2Ton");
            this.nudR2Ton.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR2Ton.Name = "nudR2Ton";
            this.nudR2Ton.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR2DelayToff
            resources.ApplyResources(this.nudR2DelayToff, "nudR2DelayToff");
            this.nudR2DelayToff.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR2DelayToff.Name = "nudR2DelayToff";
            this.nudR2DelayToff.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR2DelayTon
            resources.ApplyResources(this.nudR2DelayTon, "nudR2DelayTon");
            this.nudR2DelayTon.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR2DelayTon.Name = "nudR2DelayTon";
            this.nudR2DelayTon.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR2RPMHyst
            resources.ApplyResources(this.nudR2RPMHyst, "nudR2RPMHyst");
            this.nudR2RPMHyst.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR2RPMHyst.Name = "nudR2RPMHyst";
            this.nudR2RPMHyst.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudR2RPMHyst.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // cbR2Type
            this.cbR2Type.FormattingEnabled = true;
            this.cbR2Type.Items.AddRange(new object[] { resources.GetString("cbR2Type.Items"), resources.GetString("cbR2Type.Items1"), resources.GetString("cbR2Type.Items2"), resources.GetString("cbR2Type.Items3"), resources.GetString("cbR2Type.Items4") });
            resources.ApplyResources(this.cbR2Type, "cbR2Type");
            this.cbR2Type.Name = "cbR2Type";
            this.cbR2Type.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR2RPM
            resources.ApplyResources(this.nudR2RPM, "nudR2RPM");
            this.nudR2RPM.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR2RPM.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudR2RPM.Name = "nudR2RPM";
            this.nudR2RPM.Value = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudR2RPM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR1Ton
            resources.ApplyResources(this.nudR1Ton, "nudR1Ton");
            this.nudR1Ton.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR1Ton.Name = "nudR1Ton";
            this.nudR1Ton.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR1DelayToff
            resources.ApplyResources(this.nudR1DelayToff, "nudR1DelayToff");
            this.nudR1DelayToff.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR1DelayToff.Name = "nudR1DelayToff";
            this.nudR1DelayToff.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR1DelayTon
            resources.ApplyResources(this.nudR1DelayTon, "nudR1DelayTon");
            this.nudR1DelayTon.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR1DelayTon.Name = "nudR1DelayTon";
            this.nudR1DelayTon.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR1RPMHyst
            resources.ApplyResources(this.nudR1RPMHyst, "nudR1RPMHyst");
            this.nudR1RPMHyst.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR1RPMHyst.Name = "nudR1RPMHyst";
            this.nudR1RPMHyst.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudR1RPMHyst.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // cbR1Type
            this.cbR1Type.FormattingEnabled = true;
            this.cbR1Type.Items.AddRange(new object[] { resources.GetString("cbR1Type.Items"), resources.GetString("cbR1Type.Items1"), resources.GetString("cbR1Type.Items2"), resources.GetString("cbR1Type.Items3"), resources.GetString("cbR1Type.Items4") });
            resources.ApplyResources(this.cbR1Type, "cbR1Type");
            this.cbR1Type.Name = "cbR1Type";
            this.cbR1Type.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR1RPM
            resources.ApplyResources(this.nudR1RPM, "nudR1RPM");
            this.nudR1RPM.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR1RPM.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudR1RPM.Name = "nudR1RPM";
            this.nudR1RPM.Value = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudR1RPM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR0Ton
            resources.ApplyResources(this.nudR0Ton, "nudR0Ton");
            this.nudR0Ton.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR0Ton.Name = "nudR0Ton";
            this.nudR0Ton.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR0DelayToff
            resources.ApplyResources(this.nudR0DelayToff, "nudR0DelayToff");
            this.nudR0DelayToff.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR0DelayToff.Name = "nudR0DelayToff";
            this.nudR0DelayToff.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR0DelayTon
            resources.ApplyResources(this.nudR0DelayTon, "nudR0DelayTon");
            this.nudR0DelayTon.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudR0DelayTon.Name = "nudR0DelayTon";
            this.nudR0DelayTon.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // nudR0RPMHyst
            resources.ApplyResources(this.nudR0RPMHyst, "nudR0RPMHyst");
            this.nudR0RPMHyst.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR0RPMHyst.Name = "nudR0RPMHyst";
            this.nudR0RPMHyst.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudR0RPMHyst.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // label17
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            
            // label16
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            
            // label15
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            
            // label14
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            
            // cbR0Type
            this.cbR0Type.Items.AddRange(new object[] { resources.GetString("cbR0Type.Items"), resources.GetString("cbR0Type.Items1"), resources.GetString("cbR0Type.Items2"), resources.GetString("cbR0Type.Items3"), resources.GetString("cbR0Type.Items4") });
            resources.ApplyResources(this.cbR0Type, "cbR0Type");
            this.cbR0Type.Name = "cbR0Type";
            this.cbR0Type.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // label6
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            
            // label5
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            
            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            
            // label10
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            
            // label4
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            
            // label3
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            
            // nudR0RPM
            resources.ApplyResources(this.nudR0RPM, "nudR0RPM");
            this.nudR0RPM.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudR0RPM.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudR0RPM.Name = "nudR0RPM";
            this.nudR0RPM.Value = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudR0RPM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // lblWarning75p_2
            resources.ApplyResources(this.lblWarning75p_2, "lblWarning75p_2");
            this.lblWarning75p_2.ForeColor = System.Drawing.Color.Firebrick;
            this.lblWarning75p_2.Name = "lblWarning75p_2";
            
            // lblR3Tmr
            resources.ApplyResources(this.lblR3Tmr, "lblR3Tmr");
            this.lblR3Tmr.Name = "lblR3Tmr";
            
            // lblR3Status
            resources.ApplyResources(this.lblR3Status, "lblR3Status");
            this.lblR3Status.Name = "lblR3Status";
            
            // lblR2Tmr
            resources.ApplyResources(this.lblR2Tmr, "lblR2Tmr");
            this.lblR2Tmr.Name = "lblR2Tmr";
            
            // lblR2Status
            resources.ApplyResources(this.lblR2Status, "lblR2Status");
            this.lblR2Status.Name = "lblR2Status";
            
            // lblR1Tmr
            resources.ApplyResources(this.lblR1Tmr, "lblR1Tmr");
            this.lblR1Tmr.Name = "lblR1Tmr";
            
            // lblR1Status
            resources.ApplyResources(this.lblR1Status, "lblR1Status");
            this.lblR1Status.Name = "lblR1Status";
            
            // lblR0Tmr
            resources.ApplyResources(this.lblR0Tmr, "lblR0Tmr");
            this.lblR0Tmr.Name = "lblR0Tmr";
            
            // lblR0Status
            resources.ApplyResources(this.lblR0Status, "lblR0Status");
            this.lblR0Status.Name = "lblR0Status";
            
            // lblRPMs
            resources.ApplyResources(this.lblRPMs, "lblRPMs");
            this.lblRPMs.Name = "lblRPMs";
            
            // lblTmr
            resources.ApplyResources(this.lblTmr, "lblTmr");
            this.lblTmr.Name = "lblTmr";
            
            // lblStatus
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            
            // lblRPM
            resources.ApplyResources(this.lblRPM, "lblRPM");
            this.lblRPM.Name = "lblRPM";
            
            // tabPageGenerales
            this.tabPageGenerales.Controls.Add(this.cbGralSPBaudRate);
            this.tabPageGenerales.Controls.Add(this.label8);
            this.tabPageGenerales.Controls.Add(this.cbGralModo);
            this.tabPageGenerales.Controls.Add(this.label7);
            this.tabPageGenerales.Controls.Add(this.nudGralPPV);
            this.tabPageGenerales.Controls.Add(this.label63);
            this.tabPageGenerales.Controls.Add(this.label1);
            this.tabPageGenerales.Controls.Add(this.nudGralMBAddress);
            resources.ApplyResources(this.tabPageGenerales, "tabPageGenerales");
            this.tabPageGenerales.Name = "tabPageGenerales";
            this.tabPageGenerales.UseVisualStyleBackColor = true;
            
            // cbGralSPBaudRate
            this.cbGralSPBaudRate.FormattingEnabled = true;
            this.cbGralSPBaudRate.Items.AddRange(new object[] { resources.GetString("cbGralSPBaudRate.Items"), resources.GetString("cbGralSPBaudRate.Items1"), resources.GetString("cbGralSPBaudRate.Items2"), resources.GetString("cbGralSPBaudRate.Items3"), resources.GetString("cbGralSPBaudRate.Items4"), resources.GetString("cbGralSPBaudRate.Items5") });
            resources.ApplyResources(this.cbGralSPBaudRate, "cbGralSPBaudRate");
            this.cbGralSPBaudRate.Name = "cbGralSPBaudRate";
            this.cbGralSPBaudRate.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // label8
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            
            // cbGralModo
            this.cbGralModo.FormattingEnabled = true;
            this.cbGralModo.Items.AddRange(new object[] { resources.GetString("cbGralModo.Items"), resources.GetString("cbGralModo.Items1"), resources.GetString("cbGralModo.Items2") });
            resources.ApplyResources(this.cbGralModo, "cbGralModo");
            this.cbGralModo.Name = "cbGralModo";
            this.cbGralModo.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // label7
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            
            // nudGralPPV
            resources.ApplyResources(this.nudGralPPV, "nudGralPPV");
            this.nudGralPPV.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.nudGralPPV.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGralPPV.Name = "nudGralPPV";
            this.nudGralPPV.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGralPPV.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // label63
            resources.ApplyResources(this.label63, "label63");
            this.label63.Name = "label63";
            
            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            
            // nudGralMBAddress
            resources.ApplyResources(this.nudGralMBAddress, "nudGralMBAddress");
            this.nudGralMBAddress.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.nudGralMBAddress.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGralMBAddress.Name = "nudGralMBAddress";
            this.nudGralMBAddress.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGralMBAddress.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            
            // lblGralModoActual
            resources.ApplyResources(this.lblGralModoActual, "lblGralModoActual");
            this.lblGralModoActual.Name = "lblGralModoActual";
            
            // lblModo
            resources.ApplyResources(this.lblModo, "lblModo");
            this.lblModo.Name = "lblModo";
            
            // lblBID
            resources.ApplyResources(this.lblBID, "lblBID");
            this.lblBID.Name = "lblBID";
            
            // lblSID
            resources.ApplyResources(this.lblSID, "lblSID");
            this.lblSID.Name = "lblSID";
            
            // Ind_BID
            this.Ind_BID.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.Ind_BID, "Ind_BID");
            this.Ind_BID.ForeColor = System.Drawing.Color.Blue;
            this.Ind_BID.Name = "Ind_BID";
            
            // Ind_SID
            this.Ind_SID.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.Ind_SID, "Ind_SID");
            this.Ind_SID.ForeColor = System.Drawing.Color.Blue;
            this.Ind_SID.Name = "Ind_SID";
            
            // lblMBcntr6
            resources.ApplyResources(this.lblMBcntr6, "lblMBcntr6");
            this.lblMBcntr6.Name = "lblMBcntr6";
            
            // lblMBcntr5
            resources.ApplyResources(this.lblMBcntr5, "lblMBcntr5");
            this.lblMBcntr5.Name = "lblMBcntr5";
            
            // lblMBcntr4
            resources.ApplyResources(this.lblMBcntr4, "lblMBcntr4");
            this.lblMBcntr4.Name = "lblMBcntr4";
            
            // lblMBcntr3
            resources.ApplyResources(this.lblMBcntr3, "lblMBcntr3");
            this.lblMBcntr3.Name = "lblMBcntr3";
            
            // lblMBcntr2
            resources.ApplyResources(this.lblMBcntr2, "lblMBcntr2");
            this.lblMBcntr2.Name = "lblMBcntr2";
            
            // lblMBcntr1
            resources.ApplyResources(this.lblMBcntr1, "lblMBcntr1");
            this.lblMBcntr1.Name = "lblMBcntr1";
            
            // cntrMB_OK
            resources.ApplyResources(this.cntrMB_OK, "cntrMB_OK");
            this.cntrMB_OK.Name = "cntrMB_OK";
            
            // cntrMB_IA
            resources.ApplyResources(this.cntrMB_IA, "cntrMB_IA");
            this.cntrMB_IA.Name = "cntrMB_IA";
            
            // cntrMB_NMA
            resources.ApplyResources(this.cntrMB_NMA, "cntrMB_NMA");
            this.cntrMB_NMA.Name = "cntrMB_NMA";
            
            // cntrMB_WA
            resources.ApplyResources(this.cntrMB_WA, "cntrMB_WA");
            this.cntrMB_WA.Name = "cntrMB_WA";
            
            // cntrMB_PTS
            resources.ApplyResources(this.cntrMB_PTS, "cntrMB_PTS");
            this.cntrMB_PTS.Name = "cntrMB_PTS";
            
            // cntrMB_CRCNOK
            resources.ApplyResources(this.cntrMB_CRCNOK, "cntrMB_CRCNOK");
            this.cntrMB_CRCNOK.Name = "cntrMB_CRCNOK";
            
            // tabConfig
            this.tabConfig.Controls.Add(this.tabPageGenerales);
            this.tabConfig.Controls.Add(this.tabPageRelays);
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectedIndex = 0;
            
            // btnSendConfigToDevice
            resources.ApplyResources(this.btnSendConfigToDevice, "btnSendConfigToDevice");
            this.btnSendConfigToDevice.Image = global::RPMConfV7.Properties.Resources.imgExport;
            this.btnSendConfigToDevice.Name = "btnSendConfigToDevice";
            this.btnSendConfigToDevice.UseVisualStyleBackColor = true;
            this.btnSendConfigToDevice.Click += new System.EventHandler(this.btnWriteAllToDevice);
            
            // btnReadFromDevice
            this.btnReadFromDevice.Image = global::RPMConfV7.Properties.Resources.imgImport;
            resources.ApplyResources(this.btnReadFromDevice, "btnReadFromDevice");
            this.btnReadFromDevice.Name = "btnReadFromDevice";
            this.btnReadFromDevice.UseVisualStyleBackColor = true;
            this.btnReadFromDevice.Click += new System.EventHandler(this.btnReadFromDevice_Click);
            
            // lblR3
            resources.ApplyResources(this.lblR3, "lblR3");
            this.lblR3.Name = "lblR3";
            
            // lblR2
            resources.ApplyResources(this.lblR2, "lblR2");
            this.lblR2.Name = "lblR2";
            
            // lblR1
            resources.ApplyResources(this.lblR1, "lblR1");
            this.lblR1.Name = "lblR1";
            
            // lblR0
            resources.ApplyResources(this.lblR0, "lblR0");
            this.lblR0.Name = "lblR0";
            
            // btnLoadFromFile
            resources.ApplyResources(this.btnLoadFromFile, "btnLoadFromFile");
            this.btnLoadFromFile.Image = global::RPMConfV7.Properties.Resources.imgLoad;
            this.btnLoadFromFile.Name = "btnLoadFromFile";
            this.btnLoadFromFile.UseVisualStyleBackColor = true;
            this.btnLoadFromFile.Click += new System.EventHandler(this.loadButton_Click);
            
            // btnSaveToFile
            this.btnSaveToFile.Image = global::RPMConfV7.Properties.Resources.imgSave;
            resources.ApplyResources(this.btnSaveToFile, "btnSaveToFile");
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.UseVisualStyleBackColor = true;
            this.btnSaveToFile.Click += new System.EventHandler(this.saveButton_Click);
            
            // btnDeviceForceDefaults
            resources.ApplyResources(this.btnDeviceForceDefaults, "btnDeviceForceDefaults");
            this.btnDeviceForceDefaults.Name = "btnDeviceForceDefaults";
            this.btnDeviceForceDefaults.UseVisualStyleBackColor = true;
            this.btnDeviceForceDefaults.Click += new System.EventHandler(this.btnDeviceForceDefaults_Click);
            
            // btnDeviceSaveConfigEEPROM
            resources.ApplyResources(this.btnDeviceSaveConfigEEPROM, "btnDeviceSaveConfigEEPROM");
            this.btnDeviceSaveConfigEEPROM.Name = "btnDeviceSaveConfigEEPROM";
            this.btnDeviceSaveConfigEEPROM.UseVisualStyleBackColor = true;
            this.btnDeviceSaveConfigEEPROM.Click += new System.EventHandler(this.btnDeviceSaveConfigEEPROM_click);
            
            // btnDeviceForceReadEepromCfg
            resources.ApplyResources(this.btnDeviceForceReadEepromCfg, "btnDeviceForceReadEepromCfg");
            this.btnDeviceForceReadEepromCfg.Name = "btnDeviceForceReadEepromCfg";
            this.btnDeviceForceReadEepromCfg.UseVisualStyleBackColor = true;
            this.btnDeviceForceReadEepromCfg.Click += new System.EventHandler(this.btnDeviceReadConfigEEPROM_click);
            
            // btnRestoreEEPROMFromHex
            resources.ApplyResources(this.btnRestoreEEPROMFromHex, "btnRestoreEEPROMFromHex");
            this.btnRestoreEEPROMFromHex.Name = "btnRestoreEEPROMFromHex";
            this.btnRestoreEEPROMFromHex.UseVisualStyleBackColor = true;
            this.btnRestoreEEPROMFromHex.Click += new System.EventHandler(this.btnRestoreEEPROMFromHex_Click);
            
            // btnBackupEEPROMToHex
            resources.ApplyResources(this.btnBackupEEPROMToHex, "btnBackupEEPROMToHex");
            this.btnBackupEEPROMToHex.Name = "btnBackupEEPROMToHex";
            this.btnBackupEEPROMToHex.UseVisualStyleBackColor = true;
            this.btnBackupEEPROMToHex.Click += new System.EventHandler(this.btnBackupEEPROMToHex_Click);
            
            // btnNew
            this.btnNew.Image = global::RPMConfV7.Properties.Resources.imgNew;
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNewConfig_Click);
            
            // btnAbout
            this.btnAbout.Image = global::RPMConfV7.Properties.Resources.imgAbout;
            resources.ApplyResources(this.btnAbout, "btnAbout");
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            
            // btnDeviceReset
            resources.ApplyResources(this.btnDeviceReset, "btnDeviceReset");
            this.btnDeviceReset.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnDeviceReset.Name = "btnDeviceReset";
            this.btnDeviceReset.UseVisualStyleBackColor = true;
            this.btnDeviceReset.Click += new System.EventHandler(this.btnDeviceReset_click);
            
            // cbLiveUpdate
            resources.ApplyResources(this.cbLiveUpdate, "cbLiveUpdate");
            this.cbLiveUpdate.Name = "cbLiveUpdate";
            this.cbLiveUpdate.UseVisualStyleBackColor = true;
            this.cbLiveUpdate.CheckedChanged += new System.EventHandler(this.cbLiveUpdate_CheckedChanged);
            
            // gbLiveUpdates
            this.gbLiveUpdates.Controls.Add(this.lblRPM);
            this.gbLiveUpdates.Controls.Add(this.lblR0Tmr);
            this.gbLiveUpdates.Controls.Add(this.lblR0Status);
            this.gbLiveUpdates.Controls.Add(this.lblRPMs);
            this.gbLiveUpdates.Controls.Add(this.lblTmr);
            this.gbLiveUpdates.Controls.Add(this.lblStatus);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_CRCNOK);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_PTS);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_WA);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_NMA);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_IA);
            this.gbLiveUpdates.Controls.Add(this.lblR1Status);
            this.gbLiveUpdates.Controls.Add(this.lblR3);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_OK);
            this.gbLiveUpdates.Controls.Add(this.lblWarning75p_2);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr1);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr2);
            this.gbLiveUpdates.Controls.Add(this.lblR2);
            this.gbLiveUpdates.Controls.Add(this.lblR1Tmr);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr3);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr4);
            this.gbLiveUpdates.Controls.Add(this.lblR2Status);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr5);
            this.gbLiveUpdates.Controls.Add(this.lblR1);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr6);
            this.gbLiveUpdates.Controls.Add(this.lblR2Tmr);
            this.gbLiveUpdates.Controls.Add(this.lblR0);
            this.gbLiveUpdates.Controls.Add(this.lblR3Status);
            this.gbLiveUpdates.Controls.Add(this.lblGralModoActual);
            this.gbLiveUpdates.Controls.Add(this.lblR3Tmr);
            this.gbLiveUpdates.Controls.Add(this.lblModo);
            resources.ApplyResources(this.gbLiveUpdates, "gbLiveUpdates");
            this.gbLiveUpdates.Name = "gbLiveUpdates";
            this.gbLiveUpdates.TabStop = false;
            
            // gbLiveCommands
            this.gbLiveCommands.Controls.Add(this.btnReadFromDevice);
            this.gbLiveCommands.Controls.Add(this.progressBar1);
            this.gbLiveCommands.Controls.Add(this.btnDeviceReset);
            this.gbLiveCommands.Controls.Add(this.Ind_SID);
            this.gbLiveCommands.Controls.Add(this.Ind_BID);
            this.gbLiveCommands.Controls.Add(this.btnSendConfigToDevice);
            this.gbLiveCommands.Controls.Add(this.btnRestoreEEPROMFromHex);
            this.gbLiveCommands.Controls.Add(this.lblSID);
            this.gbLiveCommands.Controls.Add(this.btnBackupEEPROMToHex);
            this.gbLiveCommands.Controls.Add(this.lblBID);
            this.gbLiveCommands.Controls.Add(this.btnDeviceSaveConfigEEPROM);
            this.gbLiveCommands.Controls.Add(this.btnDeviceForceDefaults);
            this.gbLiveCommands.Controls.Add(this.btnDeviceForceReadEepromCfg);
            resources.ApplyResources(this.gbLiveCommands, "gbLiveCommands");
            this.gbLiveCommands.Name = "gbLiveCommands";
            this.gbLiveCommands.TabStop = false;
            
            // menuStrip1
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.idiomaToolStripMenuItem,
            this.comunicacionesToolStripMenuItem,
            this.ayudaToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            
            // fileToolStripMenuItem
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nuevoToolStripMenuItem,
            this.abrirToolStripMenuItem,
            this.guardarToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.salirToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            
            // nuevoToolStripMenuItem
            this.nuevoToolStripMenuItem.Name = "nuevoToolStripMenuItem";
            resources.ApplyResources(this.nuevoToolStripMenuItem, "nuevoToolStripMenuItem");
            this.nuevoToolStripMenuItem.Click += new System.EventHandler(this.btnNewConfig_Click);
            
            // abrirToolStripMenuItem
            this.abrirToolStripMenuItem.Name = "abrirToolStripMenuItem";
            resources.ApplyResources(this.abrirToolStripMenuItem, "abrirToolStripMenuItem");
            this.abrirToolStripMenuItem.Click += new System.EventHandler(this.loadButton_Click);
            
            // guardarToolStripMenuItem
            this.guardarToolStripMenuItem.Name = "guardarToolStripMenuItem";
            resources.ApplyResources(this.guardarToolStripMenuItem, "guardarToolStripMenuItem");
            this.guardarToolStripMenuItem.Click += new System.EventHandler(this.saveButton_Click);
            
            // saveAsToolStripMenuItem
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsButton_Click);
            
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            
            // salirToolStripMenuItem
            this.salirToolStripMenuItem.Name = "salirToolStripMenuItem";
            resources.ApplyResources(this.salirToolStripMenuItem, "salirToolStripMenuItem");
            this.salirToolStripMenuItem.Click += new System.EventHandler(this.MnuFileExit_Click);
            
            // idiomaToolStripMenuItem
            this.idiomaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spanishToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
            resources.ApplyResources(this.idiomaToolStripMenuItem, "idiomaToolStripMenuItem");
            
            // spanishToolStripMenuItem
            this.spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            resources.ApplyResources(this.spanishToolStripMenuItem, "spanishToolStripMenuItem");
            this.spanishToolStripMenuItem.Click += new System.EventHandler(this.MnuLanguage_Click);
            
            // englishToolStripMenuItem
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.MnuLanguage_Click);
            
            // comunicacionesToolStripMenuItem
            this.comunicacionesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.conectarToolStripMenuItem,
            this.desconectarToolStripMenuItem,
            this.ajustesToolStripMenuItem});
            this.comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
            resources.ApplyResources(this.comunicacionesToolStripMenuItem, "comunicacionesToolStripMenuItem");
            
            // conectarToolStripMenuItem
            this.conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
            resources.ApplyResources(this.conectarToolStripMenuItem, "conectarToolStripMenuItem");
            this.conectarToolStripMenuItem.Click += new System.EventHandler(this.MnuFileConnect_Click);
            
            // desconectarToolStripMenuItem
            this.desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
            resources.ApplyResources(this.desconectarToolStripMenuItem, "desconectarToolStripMenuItem");
            this.desconectarToolStripMenuItem.Click += new System.EventHandler(this.MnuFileDisConnect_Click);
            
            // ajustesToolStripMenuItem
            this.ajustesToolStripMenuItem.Name = "ajustesToolStripMenuItem";
            resources.ApplyResources(this.ajustesToolStripMenuItem, "ajustesToolStripMenuItem");
            this.ajustesToolStripMenuItem.Click += new System.EventHandler(this.MnuFileSettings_Click);
            
            // ayudaToolStripMenuItem
            this.ayudaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHelpPanelToolStripMenuItem,
            this.acercaDeToolStripMenuItem});
            this.ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            resources.ApplyResources(this.ayudaToolStripMenuItem, "ayudaToolStripMenuItem");
            
            // showHelpPanelToolStripMenuItem
            this.showHelpPanelToolStripMenuItem.Name = "showHelpPanelToolStripMenuItem";
            this.showHelpPanelToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.showHelpPanelToolStripMenuItem.Text = "Show Help Panel";
            this.showHelpPanelToolStripMenuItem.Click += new System.EventHandler(this.MnuHelpShowPanel_Click);
            
            // acercaDeToolStripMenuItem
            this.acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
            resources.ApplyResources(this.acercaDeToolStripMenuItem, "acercaDeToolStripMenuItem");
            this.acercaDeToolStripMenuItem.Click += new System.EventHandler(this.btnAbout_Click);
            
            // lblCurrentFile
            resources.ApplyResources(this.lblCurrentFile, "lblCurrentFile");
            this.lblCurrentFile.Name = "lblCurrentFile";
            
            // label9
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            
            // RPMv7Conf
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label9);
            this.Controls.Add(this.lblCurrentFile);
            this.Controls.Add(this.gbLiveCommands);
            this.Controls.Add(this.gbLiveUpdates);
            this.Controls.Add(this.cbLiveUpdate);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnLoadFromFile);
            this.Controls.Add(this.btnSaveToFile);
            this.Controls.Add(this.tabConfig);
            this.Controls.Add(this.buttonDisconnect);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonSettings);
            this.Controls.Add(this.stsMain);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "RPMv7Conf";
            this.Load += new System.EventHandler(this.RPMv7Conf_Load);
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.tabPageRelays.ResumeLayout(false);
            this.tabPageRelays.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3Ton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3DelayToff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3DelayTon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3RPMHyst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR3RPM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2Ton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2DelayToff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2DelayTon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2RPMHyst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR2RPM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1Ton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1DelayToff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1DelayTon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1RPMHyst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR1RPM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0Ton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0DelayToff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0DelayTon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0RPMHyst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudR0RPM)).EndInit();
            this.tabPageGenerales.ResumeLayout(false);
            this.tabPageGenerales.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGralPPV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGralMBAddress)).EndInit();
            this.tabConfig.ResumeLayout(false);
            this.gbLiveUpdates.ResumeLayout(false);
            this.gbLiveUpdates.PerformLayout();
            this.gbLiveCommands.ResumeLayout(false);
            this.gbLiveCommands.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

}
