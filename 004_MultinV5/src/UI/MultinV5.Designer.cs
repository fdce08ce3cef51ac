using System.ComponentModel;

namespace MultinV5.UI
{
    public partial class MultinV5 : global::System.Windows.Forms.Form, global::EvtenexConf.Core.IConfigurationForm
    {
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources =
                new global::System.ComponentModel.ComponentResourceManager(typeof(global::MultinV5.UI.MultinV5));
            this.stsMain = new global::System.Windows.Forms.StatusStrip();
            this.stsLabel = new global::System.Windows.Forms.ToolStripStatusLabel();
            this.buttonSettings = new global::System.Windows.Forms.Button();
            this.buttonConnect = new global::System.Windows.Forms.Button();
            this.buttonDisconnect = new global::System.Windows.Forms.Button();
            this.btnRefresh = new global::System.Windows.Forms.Button();
            this.progressBar1 = new global::System.Windows.Forms.ProgressBar();
            this.tabPageRPMs = new global::System.Windows.Forms.TabPage();
            this.label46 = new global::System.Windows.Forms.Label();
            this.label42 = new global::System.Windows.Forms.Label();
            this.label39 = new global::System.Windows.Forms.Label();
            this.label38 = new global::System.Windows.Forms.Label();
            this.label37 = new global::System.Windows.Forms.Label();
            this.label36 = new global::System.Windows.Forms.Label();
            this.label6 = new global::System.Windows.Forms.Label();
            this.label4 = new global::System.Windows.Forms.Label();
            this.label3 = new global::System.Windows.Forms.Label();
            this.cbRPMSPLedOut = new global::System.Windows.Forms.ComboBox();
            this.nudRPMSPRPM = new global::System.Windows.Forms.NumericUpDown();
            this.nudRPMOSRPM = new global::System.Windows.Forms.NumericUpDown();
            this.cbRPMSelectedSP = new global::System.Windows.Forms.ComboBox();
            this.cbRPMSPEnabled = new global::System.Windows.Forms.CheckBox();
            this.cbRPMLAlEnableLED = new global::System.Windows.Forms.ComboBox();
            this.cbRPMOSLed = new global::System.Windows.Forms.ComboBox();
            this.nudRPMPpt = new global::System.Windows.Forms.NumericUpDown();
            this.nudRPMSPDelay = new global::System.Windows.Forms.NumericUpDown();
            this.cbRPMLAlEnableIn = new global::System.Windows.Forms.ComboBox();
            this.cbRPMOSEnabled = new global::System.Windows.Forms.CheckBox();
            this.nudRPMEngineOnRPM = new global::System.Windows.Forms.NumericUpDown();
            this.gb1WireLiveUpdates = new global::System.Windows.Forms.GroupBox();
            this.lblRPMSP4 = new global::System.Windows.Forms.Label();
            this.label88 = new global::System.Windows.Forms.Label();
            this.lblRPMSP3 = new global::System.Windows.Forms.Label();
            this.label83 = new global::System.Windows.Forms.Label();
            this.lblRPMSP2 = new global::System.Windows.Forms.Label();
            this.label81 = new global::System.Windows.Forms.Label();
            this.lblRPMSP1 = new global::System.Windows.Forms.Label();
            this.label72 = new global::System.Windows.Forms.Label();
            this.lblRPMSP0 = new global::System.Windows.Forms.Label();
            this.label92 = new global::System.Windows.Forms.Label();
            this.lblRPMEOStmr = new global::System.Windows.Forms.Label();
            this.label70 = new global::System.Windows.Forms.Label();
            this.label67 = new global::System.Windows.Forms.Label();
            this.lblRPMStatusOS = new global::System.Windows.Forms.Label();
            this.label48 = new global::System.Windows.Forms.Label();
            this.lblRPMEOFFtmr = new global::System.Windows.Forms.Label();
            this.lblRPMEONtmr = new global::System.Windows.Forms.Label();
            this.label60 = new global::System.Windows.Forms.Label();
            this.lblRPMStatus = new global::System.Windows.Forms.Label();
            this.label62 = new global::System.Windows.Forms.Label();
            this.lblRPMs = new global::System.Windows.Forms.Label();
            this.label66 = new global::System.Windows.Forms.Label();
            this.label56 = new global::System.Windows.Forms.Label();
            this.label55 = new global::System.Windows.Forms.Label();
            this.label2 = new global::System.Windows.Forms.Label();
            this.nudRPMShutdownCoilMaxTime = new global::System.Windows.Forms.NumericUpDown();
            this.cbRPMEnabled = new global::System.Windows.Forms.CheckBox();
            this.label45 = new global::System.Windows.Forms.Label();
            this.label40 = new global::System.Windows.Forms.Label();
            this.tbRPMName = new global::System.Windows.Forms.TextBox();
            this.label31 = new global::System.Windows.Forms.Label();
            this.cbRPMSelectedChannel = new global::System.Windows.Forms.ComboBox();
            this.label17 = new global::System.Windows.Forms.Label();
            this.cbRPMShutdownRelay = new global::System.Windows.Forms.ComboBox();
            this.label26 = new global::System.Windows.Forms.Label();
            this.label28 = new global::System.Windows.Forms.Label();
            this.label29 = new global::System.Windows.Forms.Label();
            this.label30 = new global::System.Windows.Forms.Label();
            this.cbRPMAlarmRelay = new global::System.Windows.Forms.ComboBox();
            this.nudRPMOSDelay = new global::System.Windows.Forms.NumericUpDown();
            this.nudRPMEngineOnDelay = new global::System.Windows.Forms.NumericUpDown();
            this.tabPageGenerales = new global::System.Windows.Forms.TabPage();
            this.label61 = new global::System.Windows.Forms.Label();
            this.cbGrallocalTestLights = new global::System.Windows.Forms.ComboBox();
            this.label59 = new global::System.Windows.Forms.Label();
            this.cbGrallocalAckEstados = new global::System.Windows.Forms.ComboBox();
            this.label54 = new global::System.Windows.Forms.Label();
            this.cbGrallocalAckLevel = new global::System.Windows.Forms.ComboBox();
            this.label41 = new global::System.Windows.Forms.Label();
            this.label32 = new global::System.Windows.Forms.Label();
            this.label25 = new global::System.Windows.Forms.Label();
            this.label23 = new global::System.Windows.Forms.Label();
            this.label20 = new global::System.Windows.Forms.Label();
            this.cbGralrelayAlarmaGeneral = new global::System.Windows.Forms.ComboBox();
            this.nudGrallocalORSLenght = new global::System.Windows.Forms.NumericUpDown();
            this.cbGrallocalORSLEDOutput = new global::System.Windows.Forms.ComboBox();
            this.cbGrallocalORSInput = new global::System.Windows.Forms.ComboBox();
            this.cbGrallocalAckInput = new global::System.Windows.Forms.ComboBox();
            this.label21 = new global::System.Windows.Forms.Label();
            this.nudGralBaudRateUART2 = new global::System.Windows.Forms.NumericUpDown();
            this.label8 = new global::System.Windows.Forms.Label();
            this.nudGralBaudRateUART1 = new global::System.Windows.Forms.NumericUpDown();
            this.label1 = new global::System.Windows.Forms.Label();
            this.nudGral_MBS_Address = new global::System.Windows.Forms.NumericUpDown();
            this.gbGeneralLiveUpdates = new global::System.Windows.Forms.GroupBox();
            this.cntrMB_CRCNOK = new global::System.Windows.Forms.TextBox();
            this.cntrMB_PTS = new global::System.Windows.Forms.TextBox();
            this.cntrMB_WA = new global::System.Windows.Forms.TextBox();
            this.cntrMB_NMA = new global::System.Windows.Forms.TextBox();
            this.cntrMB_IA = new global::System.Windows.Forms.TextBox();
            this.cntrMB_OK = new global::System.Windows.Forms.TextBox();
            this.lblMBcntr1 = new global::System.Windows.Forms.Label();
            this.lblMBcntr2 = new global::System.Windows.Forms.Label();
            this.lblMBcntr3 = new global::System.Windows.Forms.Label();
            this.lblMBcntr4 = new global::System.Windows.Forms.Label();
            this.lblMBcntr5 = new global::System.Windows.Forms.Label();
            this.lblMBcntr6 = new global::System.Windows.Forms.Label();
            this.lblBID = new global::System.Windows.Forms.Label();
            this.lblSID = new global::System.Windows.Forms.Label();
            this.Ind_BID = new global::System.Windows.Forms.Label();
            this.Ind_SID = new global::System.Windows.Forms.Label();
            this.tabConfig = new global::System.Windows.Forms.TabControl();
            this.tabPageDigital = new global::System.Windows.Forms.TabPage();
            this.label58 = new global::System.Windows.Forms.Label();
            this.cbDigAlarmRelay = new global::System.Windows.Forms.ComboBox();
            this.label24 = new global::System.Windows.Forms.Label();
            this.cbDigOutNmbr = new global::System.Windows.Forms.ComboBox();
            this.cbDigShutdownEngine = new global::System.Windows.Forms.ComboBox();
            this.cbDigEnabler = new global::System.Windows.Forms.ComboBox();
            this.label53 = new global::System.Windows.Forms.Label();
            this.cbDigContactType = new global::System.Windows.Forms.ComboBox();
            this.label44 = new global::System.Windows.Forms.Label();
            this.gbDigitalLiveUpdates = new global::System.Windows.Forms.GroupBox();
            this.label22 = new global::System.Windows.Forms.Label();
            this.lblDigtmrSd = new global::System.Windows.Forms.Label();
            this.lblDigtmrAl = new global::System.Windows.Forms.Label();
            this.label27 = new global::System.Windows.Forms.Label();
            this.lblDigStatus = new global::System.Windows.Forms.Label();
            this.label33 = new global::System.Windows.Forms.Label();
            this.lblDigValue = new global::System.Windows.Forms.Label();
            this.label43 = new global::System.Windows.Forms.Label();
            this.label73 = new global::System.Windows.Forms.Label();
            this.cbDigitalSelectedChannel = new global::System.Windows.Forms.ComboBox();
            this.label74 = new global::System.Windows.Forms.Label();
            this.label79 = new global::System.Windows.Forms.Label();
            this.label80 = new global::System.Windows.Forms.Label();
            this.label85 = new global::System.Windows.Forms.Label();
            this.label86 = new global::System.Windows.Forms.Label();
            this.label87 = new global::System.Windows.Forms.Label();
            this.tbDigName = new global::System.Windows.Forms.TextBox();
            this.cbDigAlarmLevel = new global::System.Windows.Forms.ComboBox();
            this.nudDigShutdownDelay = new global::System.Windows.Forms.NumericUpDown();
            this.nudDigAlarmDelay = new global::System.Windows.Forms.NumericUpDown();
            this.tabPageAnalog = new global::System.Windows.Forms.TabPage();
            this.label10 = new global::System.Windows.Forms.Label();
            this.label63 = new global::System.Windows.Forms.Label();
            this.cbAnaAlarmRelay = new global::System.Windows.Forms.ComboBox();
            this.cbAnaShutdownEngine = new global::System.Windows.Forms.ComboBox();
            this.label57 = new global::System.Windows.Forms.Label();
            this.label11 = new global::System.Windows.Forms.Label();
            this.cbAnaOutNmbr = new global::System.Windows.Forms.ComboBox();
            this.cbAnaEnabler = new global::System.Windows.Forms.ComboBox();
            this.label13 = new global::System.Windows.Forms.Label();
            this.label47 = new global::System.Windows.Forms.Label();
            this.gbAnalogLiveUpdates = new global::System.Windows.Forms.GroupBox();
            this.lblAnaTmrShutdown = new global::System.Windows.Forms.Label();
            this.lblAnaTmrAlarma = new global::System.Windows.Forms.Label();
            this.lblAnaStatus = new global::System.Windows.Forms.Label();
            this.label78 = new global::System.Windows.Forms.Label();
            this.label52 = new global::System.Windows.Forms.Label();
            this.label51 = new global::System.Windows.Forms.Label();
            this.label50 = new global::System.Windows.Forms.Label();
            this.lblAnaValue = new global::System.Windows.Forms.Label();
            this.label49 = new global::System.Windows.Forms.Label();
            this.lblAnaADCCValue = new global::System.Windows.Forms.Label();
            this.groupBox1 = new global::System.Windows.Forms.GroupBox();
            this.label82 = new global::System.Windows.Forms.Label();
            this.label71 = new global::System.Windows.Forms.Label();
            this.label77 = new global::System.Windows.Forms.Label();
            this.label69 = new global::System.Windows.Forms.Label();
            this.label68 = new global::System.Windows.Forms.Label();
            this.label64 = new global::System.Windows.Forms.Label();
            this.cbAnaEnableZoneAlarm = new global::System.Windows.Forms.CheckBox();
            this.nudAnaLowShutdownSP5 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighShtdwnSP5 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowAlarmSP5 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighAlarmSP5 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowShutdownSP4 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighShtdwnSP4 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowAlarmSP4 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighAlarmSP4 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowShutdownSP3 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighShtdwnSP2 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowAlarmSP3 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighAlarmSP3 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowShutdownSP1 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighShtdwnSP1 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowAlarmSP1 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighAlarmSP1 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowShutdownSP0 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighShtdwnSP0 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaLowAlarmSP0 = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighAlarmSP0 = new global::System.Windows.Forms.NumericUpDown();
            this.cbAnaSensorType = new global::System.Windows.Forms.ComboBox();
            this.label65 = new global::System.Windows.Forms.Label();
            this.nudAnaRangeUp = new global::System.Windows.Forms.NumericUpDown();
            this.label34 = new global::System.Windows.Forms.Label();
            this.nudAnaRangeDown = new global::System.Windows.Forms.NumericUpDown();
            this.label14 = new global::System.Windows.Forms.Label();
            this.label35 = new global::System.Windows.Forms.Label();
            this.label75 = new global::System.Windows.Forms.Label();
            this.nudAnaLowShutdown = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaADCDown = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighShutdown = new global::System.Windows.Forms.NumericUpDown();
            this.label76 = new global::System.Windows.Forms.Label();
            this.label15 = new global::System.Windows.Forms.Label();
            this.nudAnaADCUp = new global::System.Windows.Forms.NumericUpDown();
            this.label18 = new global::System.Windows.Forms.Label();
            this.nudAnaLowAlarm = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaHighAlarm = new global::System.Windows.Forms.NumericUpDown();
            this.label16 = new global::System.Windows.Forms.Label();
            this.label19 = new global::System.Windows.Forms.Label();
            this.cbAnaSelectedChannel = new global::System.Windows.Forms.ComboBox();
            this.label12 = new global::System.Windows.Forms.Label();
            this.label5 = new global::System.Windows.Forms.Label();
            this.label7 = new global::System.Windows.Forms.Label();
            this.tbAnaName = new global::System.Windows.Forms.TextBox();
            this.cbAnaAlarmType = new global::System.Windows.Forms.ComboBox();
            this.nudAnaShutdownDelay = new global::System.Windows.Forms.NumericUpDown();
            this.nudAnaAlarmDelay = new global::System.Windows.Forms.NumericUpDown();
            this.btnSendConfigToDevice = new global::System.Windows.Forms.Button();
            this.btnReadFromDevice = new global::System.Windows.Forms.Button();
            this.btnLoadFromFile = new global::System.Windows.Forms.Button();
            this.btnSaveToFile = new global::System.Windows.Forms.Button();
            this.btnDeviceForceDefaults = new global::System.Windows.Forms.Button();
            this.btnDeviceSaveConfigEEPROM = new global::System.Windows.Forms.Button();
            this.btnDeviceForceReadEepromCfg = new global::System.Windows.Forms.Button();
            this.btnRestoreEEPROMFromHex = new global::System.Windows.Forms.Button();
            this.btnBackupEEPROMToHex = new global::System.Windows.Forms.Button();
            this.btnNew = new global::System.Windows.Forms.Button();
            this.btnAbout = new global::System.Windows.Forms.Button();
            this.btnDeviceReset = new global::System.Windows.Forms.Button();
            this.cbLiveUpdate = new global::System.Windows.Forms.CheckBox();
            this.gbLiveCommands = new global::System.Windows.Forms.GroupBox();
            this.button1 = new global::System.Windows.Forms.Button();
            this.menuStrip1 = new global::System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.nuevoToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.abrirToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.guardarToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
            this.salirToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.idiomaToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.spanishToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.comunicacionesToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.conectarToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.desconectarToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ajustesToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ayudaToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.showHelpPanelToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.acercaDeToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.lblCurrentFile = new global::System.Windows.Forms.Label();
            this.label9 = new global::System.Windows.Forms.Label();
            this.label84 = new global::System.Windows.Forms.Label();
            this.cbGralModeUART2 = new global::System.Windows.Forms.ComboBox();
            this.stsMain.SuspendLayout();
            this.tabPageRPMs.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMSPRPM)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMOSRPM)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMPpt)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMSPDelay)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMEngineOnRPM)).BeginInit();
            this.gb1WireLiveUpdates.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMShutdownCoilMaxTime)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMOSDelay)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMEngineOnDelay)).BeginInit();
            this.tabPageGenerales.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGrallocalORSLenght)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGralBaudRateUART2)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGralBaudRateUART1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGral_MBS_Address)).BeginInit();
            this.gbGeneralLiveUpdates.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.tabPageDigital.SuspendLayout();
            this.gbDigitalLiveUpdates.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudDigShutdownDelay)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudDigAlarmDelay)).BeginInit();
            this.tabPageAnalog.SuspendLayout();
            this.gbAnalogLiveUpdates.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP5)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP5)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP5)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP5)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP4)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP4)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP4)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP4)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP3)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP2)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP3)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP3)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP0)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP0)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP0)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP0)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaRangeUp)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaRangeDown)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdown)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaADCDown)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShutdown)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaADCUp)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarm)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarm)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaShutdownDelay)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaAlarmDelay)).BeginInit();
            this.gbLiveCommands.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();

            // 
            // stsMain
            // 
            resources.ApplyResources(this.stsMain, "stsMain");
            this.stsMain.ImageScalingSize = new global::System.Drawing.Size(20, 20);
            this.stsMain.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] { this.stsLabel });
            this.stsMain.Name = "stsMain";
            // 
            // stsLabel
            // 
            resources.ApplyResources(this.stsLabel, "stsLabel");
            this.stsLabel.BorderSides = ((global::System.Windows.Forms.ToolStripStatusLabelBorderSides)(((((global::System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | global::System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) |
            global::System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
            | global::System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom))));
            this.stsLabel.BorderStyle = global::System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stsLabel.Name = "stsLabel";
            // 
            // buttonSettings
            // 
            resources.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new global::System.EventHandler(this.MnuFileSettings_Click);
            // 
            // buttonConnect
            // 
            resources.ApplyResources(this.buttonConnect, "buttonConnect");
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new global::System.EventHandler(this.MnuFileConnect_Click);
            // 
            // buttonDisconnect
            // 
            resources.ApplyResources(this.buttonDisconnect, "buttonDisconnect");
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new global::System.EventHandler(this.MnuFileDisConnect_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // tabPageRPMs
            // 
            resources.ApplyResources(this.tabPageRPMs, "tabPageRPMs");
            this.tabPageRPMs.Controls.Add(this.label46);
            this.tabPageRPMs.Controls.Add(this.label42);
            this.tabPageRPMs.Controls.Add(this.label39);
            this.tabPageRPMs.Controls.Add(this.label38);
            this.tabPageRPMs.Controls.Add(this.label37);
            this.tabPageRPMs.Controls.Add(this.label36);
            this.tabPageRPMs.Controls.Add(this.label6);
            this.tabPageRPMs.Controls.Add(this.label4);
            this.tabPageRPMs.Controls.Add(this.label3);
            this.tabPageRPMs.Controls.Add(this.cbRPMSPLedOut);
            this.tabPageRPMs.Controls.Add(this.nudRPMSPRPM);
            this.tabPageRPMs.Controls.Add(this.nudRPMOSRPM);
            this.tabPageRPMs.Controls.Add(this.cbRPMSelectedSP);
            this.tabPageRPMs.Controls.Add(this.cbRPMSPEnabled);
            this.tabPageRPMs.Controls.Add(this.cbRPMLAlEnableLED);
            this.tabPageRPMs.Controls.Add(this.cbRPMOSLed);
            this.tabPageRPMs.Controls.Add(this.nudRPMPpt);
            this.tabPageRPMs.Controls.Add(this.nudRPMSPDelay);
            this.tabPageRPMs.Controls.Add(this.cbRPMLAlEnableIn);
            this.tabPageRPMs.Controls.Add(this.cbRPMOSEnabled);
            this.tabPageRPMs.Controls.Add(this.nudRPMEngineOnRPM);
            this.tabPageRPMs.Controls.Add(this.gb1WireLiveUpdates);
            this.tabPageRPMs.Controls.Add(this.label56);
            this.tabPageRPMs.Controls.Add(this.label55);
            this.tabPageRPMs.Controls.Add(this.label2);
            this.tabPageRPMs.Controls.Add(this.nudRPMShutdownCoilMaxTime);
            this.tabPageRPMs.Controls.Add(this.cbRPMEnabled);
            this.tabPageRPMs.Controls.Add(this.label45);
            this.tabPageRPMs.Controls.Add(this.label40);
            this.tabPageRPMs.Controls.Add(this.tbRPMName);
            this.tabPageRPMs.Controls.Add(this.label31);
            this.tabPageRPMs.Controls.Add(this.cbRPMSelectedChannel);
            this.tabPageRPMs.Controls.Add(this.label17);
            this.tabPageRPMs.Controls.Add(this.cbRPMShutdownRelay);
            this.tabPageRPMs.Controls.Add(this.label26);
            this.tabPageRPMs.Controls.Add(this.label28);
            this.tabPageRPMs.Controls.Add(this.label29);
            this.tabPageRPMs.Controls.Add(this.label30);
            this.tabPageRPMs.Controls.Add(this.cbRPMAlarmRelay);
            this.tabPageRPMs.Controls.Add(this.nudRPMOSDelay);
            this.tabPageRPMs.Controls.Add(this.nudRPMEngineOnDelay);
            this.tabPageRPMs.Name = "tabPageRPMs";
            this.tabPageRPMs.UseVisualStyleBackColor = true;
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbRPMSPLedOut
            // 
            resources.ApplyResources(this.cbRPMSPLedOut, "cbRPMSPLedOut");
            this.cbRPMSPLedOut.FormattingEnabled = true;
            this.cbRPMSPLedOut.Name = "cbRPMSPLedOut";
            // 
            // nudRPMSPRPM
            // 
            resources.ApplyResources(this.nudRPMSPRPM, "nudRPMSPRPM");
            this.nudRPMSPRPM.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudRPMSPRPM.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudRPMSPRPM.Name = "nudRPMSPRPM";
            this.nudRPMSPRPM.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // nudRPMOSRPM
            // 
            resources.ApplyResources(this.nudRPMOSRPM, "nudRPMOSRPM");
            this.nudRPMOSRPM.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudRPMOSRPM.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudRPMOSRPM.Name = "nudRPMOSRPM";
            this.nudRPMOSRPM.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cbRPMSelectedSP
            // 
            resources.ApplyResources(this.cbRPMSelectedSP, "cbRPMSelectedSP");
            this.cbRPMSelectedSP.FormattingEnabled = true;
            this.cbRPMSelectedSP.Items.AddRange(new object[] {
            resources.GetString("cbRPMSelectedSP.Items"),
            resources.GetString("cbRPMSelectedSP.Items1"),
            resources.GetString("cbRPMSelectedSP.Items2"),
            resources.GetString("cbRPMSelectedSP.Items3"),
            resources.GetString("cbRPMSelectedSP.Items4")});
            this.cbRPMSelectedSP.Name = "cbRPMSelectedSP";
            this.cbRPMSelectedSP.SelectedIndexChanged += new global::System.EventHandler(this.cbEngineSPSelectedChannel_SelectedIndexChanged);
            // 
            // cbRPMSPEnabled
            // 
            resources.ApplyResources(this.cbRPMSPEnabled, "cbRPMSPEnabled");
            this.cbRPMSPEnabled.Name = "cbRPMSPEnabled";
            this.cbRPMSPEnabled.UseVisualStyleBackColor = true;
            // 
            // cbRPMLAlEnableLED
            // 
            resources.ApplyResources(this.cbRPMLAlEnableLED, "cbRPMLAlEnableLED");
            this.cbRPMLAlEnableLED.FormattingEnabled = true;
            this.cbRPMLAlEnableLED.Name = "cbRPMLAlEnableLED";
            // 
            // cbRPMOSLed
            // 
            resources.ApplyResources(this.cbRPMOSLed, "cbRPMOSLed");
            this.cbRPMOSLed.FormattingEnabled = true;
            this.cbRPMOSLed.Name = "cbRPMOSLed";
            // 
            // nudRPMPpt
            // 
            resources.ApplyResources(this.nudRPMPpt, "nudRPMPpt");
            this.nudRPMPpt.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.nudRPMPpt.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRPMPpt.Name = "nudRPMPpt";
            this.nudRPMPpt.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nudRPMSPDelay
            // 
            resources.ApplyResources(this.nudRPMSPDelay, "nudRPMSPDelay");
            this.nudRPMSPDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudRPMSPDelay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRPMSPDelay.Name = "nudRPMSPDelay";
            this.nudRPMSPDelay.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // cbRPMLAlEnableIn
            // 
            resources.ApplyResources(this.cbRPMLAlEnableIn, "cbRPMLAlEnableIn");
            this.cbRPMLAlEnableIn.FormattingEnabled = true;
            this.cbRPMLAlEnableIn.Name = "cbRPMLAlEnableIn";
            // 
            // cbRPMOSEnabled
            // 
            resources.ApplyResources(this.cbRPMOSEnabled, "cbRPMOSEnabled");
            this.cbRPMOSEnabled.Name = "cbRPMOSEnabled";
            this.cbRPMOSEnabled.UseVisualStyleBackColor = true;
            // 
            // nudRPMEngineOnRPM
            // 
            resources.ApplyResources(this.nudRPMEngineOnRPM, "nudRPMEngineOnRPM");
            this.nudRPMEngineOnRPM.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudRPMEngineOnRPM.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudRPMEngineOnRPM.Name = "nudRPMEngineOnRPM";
            this.nudRPMEngineOnRPM.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // gb1WireLiveUpdates
            // 
            resources.ApplyResources(this.gb1WireLiveUpdates, "gb1WireLiveUpdates");
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMSP4);
            this.gb1WireLiveUpdates.Controls.Add(this.label88);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMSP3);
            this.gb1WireLiveUpdates.Controls.Add(this.label83);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMSP2);
            this.gb1WireLiveUpdates.Controls.Add(this.label81);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMSP1);
            this.gb1WireLiveUpdates.Controls.Add(this.label72);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMSP0);
            this.gb1WireLiveUpdates.Controls.Add(this.label92);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMEOStmr);
            this.gb1WireLiveUpdates.Controls.Add(this.label70);
            this.gb1WireLiveUpdates.Controls.Add(this.label67);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMStatusOS);
            this.gb1WireLiveUpdates.Controls.Add(this.label48);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMEOFFtmr);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMEONtmr);
            this.gb1WireLiveUpdates.Controls.Add(this.label60);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMStatus);
            this.gb1WireLiveUpdates.Controls.Add(this.label62);
            this.gb1WireLiveUpdates.Controls.Add(this.lblRPMs);
            this.gb1WireLiveUpdates.Controls.Add(this.label66);
            this.gb1WireLiveUpdates.Name = "gb1WireLiveUpdates";
            this.gb1WireLiveUpdates.TabStop = false;
            // 
            // lblRPMSP4
            // 
            resources.ApplyResources(this.lblRPMSP4, "lblRPMSP4");
            this.lblRPMSP4.Name = "lblRPMSP4";
            // 
            // label88
            // 
            resources.ApplyResources(this.label88, "label88");
            this.label88.Name = "label88";
            // 
            // lblRPMSP3
            // 
            resources.ApplyResources(this.lblRPMSP3, "lblRPMSP3");
            this.lblRPMSP3.Name = "lblRPMSP3";
            // 
            // label83
            // 
            resources.ApplyResources(this.label83, "label83");
            this.label83.Name = "label83";
            // 
            // lblRPMSP2
            // 
            resources.ApplyResources(this.lblRPMSP2, "lblRPMSP2");
            this.lblRPMSP2.Name = "lblRPMSP2";
            // 
            // label81
            // 
            resources.ApplyResources(this.label81, "label81");
            this.label81.Name = "label81";
            // 
            // lblRPMSP1
            // 
            resources.ApplyResources(this.lblRPMSP1, "lblRPMSP1");
            this.lblRPMSP1.Name = "lblRPMSP1";
            // 
            // label72
            // 
            resources.ApplyResources(this.label72, "label72");
            this.label72.Name = "label72";
            // 
            // lblRPMSP0
            // 
            resources.ApplyResources(this.lblRPMSP0, "lblRPMSP0");
            this.lblRPMSP0.Name = "lblRPMSP0";
            // 
            // label92
            // 
            resources.ApplyResources(this.label92, "label92");
            this.label92.Name = "label92";
            // 
            // lblRPMEOStmr
            // 
            resources.ApplyResources(this.lblRPMEOStmr, "lblRPMEOStmr");
            this.lblRPMEOStmr.Name = "lblRPMEOStmr";
            // 
            // label70
            // 
            resources.ApplyResources(this.label70, "label70");
            this.label70.Name = "label70";
            // 
            // label67
            // 
            resources.ApplyResources(this.label67, "label67");
            this.label67.Name = "label67";
            // 
            // lblRPMStatusOS
            // 
            resources.ApplyResources(this.lblRPMStatusOS, "lblRPMStatusOS");
            this.lblRPMStatusOS.Name = "lblRPMStatusOS";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            // 
            // lblRPMEOFFtmr
            // 
            resources.ApplyResources(this.lblRPMEOFFtmr, "lblRPMEOFFtmr");
            this.lblRPMEOFFtmr.Name = "lblRPMEOFFtmr";
            // 
            // lblRPMEONtmr
            // 
            resources.ApplyResources(this.lblRPMEONtmr, "lblRPMEONtmr");
            this.lblRPMEONtmr.Name = "lblRPMEONtmr";
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.Name = "label60";
            // 
            // lblRPMStatus
            // 
            resources.ApplyResources(this.lblRPMStatus, "lblRPMStatus");
            this.lblRPMStatus.Name = "lblRPMStatus";
            // 
            // label62
            // 
            resources.ApplyResources(this.label62, "label62");
            this.label62.Name = "label62";
            // 
            // lblRPMs
            // 
            resources.ApplyResources(this.lblRPMs, "lblRPMs");
            this.lblRPMs.Name = "lblRPMs";
            // 
            // label66
            // 
            resources.ApplyResources(this.label66, "label66");
            this.label66.Name = "label66";
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nudRPMShutdownCoilMaxTime
            // 
            resources.ApplyResources(this.nudRPMShutdownCoilMaxTime, "nudRPMShutdownCoilMaxTime");
            this.nudRPMShutdownCoilMaxTime.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.nudRPMShutdownCoilMaxTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRPMShutdownCoilMaxTime.Name = "nudRPMShutdownCoilMaxTime";
            this.nudRPMShutdownCoilMaxTime.Value = new decimal(new int[] { 60, 0, 0, 0 });
            this.nudRPMShutdownCoilMaxTime.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // cbRPMEnabled
            // 
            resources.ApplyResources(this.cbRPMEnabled, "cbRPMEnabled");
            this.cbRPMEnabled.Name = "cbRPMEnabled";
            this.cbRPMEnabled.UseVisualStyleBackColor = true;
            this.cbRPMEnabled.CheckedChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // tbRPMName
            // 
            resources.ApplyResources(this.tbRPMName, "tbRPMName");
            this.tbRPMName.Name = "tbRPMName";
            this.tbRPMName.TextChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // cbRPMSelectedChannel
            // 
            resources.ApplyResources(this.cbRPMSelectedChannel, "cbRPMSelectedChannel");
            this.cbRPMSelectedChannel.FormattingEnabled = true;
            this.cbRPMSelectedChannel.Items.AddRange(new object[] {
            resources.GetString("cbRPMSelectedChannel.Items"),
            resources.GetString("cbRPMSelectedChannel.Items1"),
            resources.GetString("cbRPMSelectedChannel.Items2"),
            resources.GetString("cbRPMSelectedChannel.Items3")});
            this.cbRPMSelectedChannel.Name = "cbRPMSelectedChannel";
            this.cbRPMSelectedChannel.SelectedIndexChanged += new global::System.EventHandler(this.cbEngineSelectedChannel_SelectedIndexChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // cbRPMShutdownRelay
            // 
            resources.ApplyResources(this.cbRPMShutdownRelay, "cbRPMShutdownRelay");
            this.cbRPMShutdownRelay.FormattingEnabled = true;
            this.cbRPMShutdownRelay.Name = "cbRPMShutdownRelay";
            this.cbRPMShutdownRelay.SelectedIndexChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // cbRPMAlarmRelay
            // 
            resources.ApplyResources(this.cbRPMAlarmRelay, "cbRPMAlarmRelay");
            this.cbRPMAlarmRelay.FormattingEnabled = true;
            this.cbRPMAlarmRelay.Name = "cbRPMAlarmRelay";
            this.cbRPMAlarmRelay.SelectedIndexChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudRPMOSDelay
            // 
            resources.ApplyResources(this.nudRPMOSDelay, "nudRPMOSDelay");
            this.nudRPMOSDelay.DecimalPlaces = 1;
            this.nudRPMOSDelay.Maximum = new decimal(new int[] { 255, 0, 0, 65536 });
            this.nudRPMOSDelay.Name = "nudRPMOSDelay";
            this.nudRPMOSDelay.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.nudRPMOSDelay.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudRPMEngineOnDelay
            // 
            resources.ApplyResources(this.nudRPMEngineOnDelay, "nudRPMEngineOnDelay");
            this.nudRPMEngineOnDelay.DecimalPlaces = 1;
            this.nudRPMEngineOnDelay.Maximum = new decimal(new int[] { 255, 0, 0, 65536 });
            this.nudRPMEngineOnDelay.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudRPMEngineOnDelay.Name = "nudRPMEngineOnDelay";
            this.nudRPMEngineOnDelay.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.nudRPMEngineOnDelay.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // tabPageGenerales
            // 
            resources.ApplyResources(this.tabPageGenerales, "tabPageGenerales");
            this.tabPageGenerales.Controls.Add(this.label84);
            this.tabPageGenerales.Controls.Add(this.cbGralModeUART2);
            this.tabPageGenerales.Controls.Add(this.label61);
            this.tabPageGenerales.Controls.Add(this.cbGrallocalTestLights);
            this.tabPageGenerales.Controls.Add(this.label59);
            this.tabPageGenerales.Controls.Add(this.cbGrallocalAckEstados);
            this.tabPageGenerales.Controls.Add(this.label54);
            this.tabPageGenerales.Controls.Add(this.cbGrallocalAckLevel);
            this.tabPageGenerales.Controls.Add(this.label41);
            this.tabPageGenerales.Controls.Add(this.label32);
            this.tabPageGenerales.Controls.Add(this.label25);
            this.tabPageGenerales.Controls.Add(this.label23);
            this.tabPageGenerales.Controls.Add(this.label20);
            this.tabPageGenerales.Controls.Add(this.cbGralrelayAlarmaGeneral);
            this.tabPageGenerales.Controls.Add(this.nudGrallocalORSLenght);
            this.tabPageGenerales.Controls.Add(this.cbGrallocalORSLEDOutput);
            this.tabPageGenerales.Controls.Add(this.cbGrallocalORSInput);
            this.tabPageGenerales.Controls.Add(this.cbGrallocalAckInput);
            this.tabPageGenerales.Controls.Add(this.label21);
            this.tabPageGenerales.Controls.Add(this.nudGralBaudRateUART2);
            this.tabPageGenerales.Controls.Add(this.label8);
            this.tabPageGenerales.Controls.Add(this.nudGralBaudRateUART1);
            this.tabPageGenerales.Controls.Add(this.label1);
            this.tabPageGenerales.Controls.Add(this.nudGral_MBS_Address);
            this.tabPageGenerales.Controls.Add(this.gbGeneralLiveUpdates);
            this.tabPageGenerales.Name = "tabPageGenerales";
            this.tabPageGenerales.UseVisualStyleBackColor = true;
            // 
            // label61
            // 
            resources.ApplyResources(this.label61, "label61");
            this.label61.Name = "label61";
            // 
            // cbGrallocalTestLights
            // 
            resources.ApplyResources(this.cbGrallocalTestLights, "cbGrallocalTestLights");
            this.cbGrallocalTestLights.FormattingEnabled = true;
            this.cbGrallocalTestLights.Name = "cbGrallocalTestLights";
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            // 
            // cbGrallocalAckEstados
            // 
            resources.ApplyResources(this.cbGrallocalAckEstados, "cbGrallocalAckEstados");
            this.cbGrallocalAckEstados.FormattingEnabled = true;
            this.cbGrallocalAckEstados.Name = "cbGrallocalAckEstados";
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.Name = "label54";
            // 
            // cbGrallocalAckLevel
            // 
            resources.ApplyResources(this.cbGrallocalAckLevel, "cbGrallocalAckLevel");
            this.cbGrallocalAckLevel.FormattingEnabled = true;
            this.cbGrallocalAckLevel.Items.AddRange(new object[] {
            resources.GetString("cbGrallocalAckLevel.Items"),
            resources.GetString("cbGrallocalAckLevel.Items1"),
            resources.GetString("cbGrallocalAckLevel.Items2")});
            this.cbGrallocalAckLevel.Name = "cbGrallocalAckLevel";
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // cbGralrelayAlarmaGeneral
            // 
            resources.ApplyResources(this.cbGralrelayAlarmaGeneral, "cbGralrelayAlarmaGeneral");
            this.cbGralrelayAlarmaGeneral.FormattingEnabled = true;
            this.cbGralrelayAlarmaGeneral.Name = "cbGralrelayAlarmaGeneral";
            // 
            // nudGrallocalORSLenght
            // 
            resources.ApplyResources(this.nudGrallocalORSLenght, "nudGrallocalORSLenght");
            this.nudGrallocalORSLenght.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.nudGrallocalORSLenght.Name = "nudGrallocalORSLenght";
            // 
            // cbGrallocalORSLEDOutput
            // 
            resources.ApplyResources(this.cbGrallocalORSLEDOutput, "cbGrallocalORSLEDOutput");
            this.cbGrallocalORSLEDOutput.FormattingEnabled = true;
            this.cbGrallocalORSLEDOutput.Name = "cbGrallocalORSLEDOutput";
            // 
            // cbGrallocalORSInput
            // 
            resources.ApplyResources(this.cbGrallocalORSInput, "cbGrallocalORSInput");
            this.cbGrallocalORSInput.FormattingEnabled = true;
            this.cbGrallocalORSInput.Name = "cbGrallocalORSInput";
            // 
            // cbGrallocalAckInput
            // 
            resources.ApplyResources(this.cbGrallocalAckInput, "cbGrallocalAckInput");
            this.cbGrallocalAckInput.FormattingEnabled = true;
            this.cbGrallocalAckInput.Name = "cbGrallocalAckInput";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // nudGralBaudRateUART2
            // 
            resources.ApplyResources(this.nudGralBaudRateUART2, "nudGralBaudRateUART2");
            this.nudGralBaudRateUART2.Maximum = new decimal(new int[] { 115200, 0, 0, 0 });
            this.nudGralBaudRateUART2.Minimum = new decimal(new int[] { 4800, 0, 0, 0 });
            this.nudGralBaudRateUART2.Name = "nudGralBaudRateUART2";
            this.nudGralBaudRateUART2.Value = new decimal(new int[] { 38400, 0, 0, 0 });
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // nudGralBaudRateUART1
            // 
            resources.ApplyResources(this.nudGralBaudRateUART1, "nudGralBaudRateUART1");
            this.nudGralBaudRateUART1.Maximum = new decimal(new int[] { 115200, 0, 0, 0 });
            this.nudGralBaudRateUART1.Minimum = new decimal(new int[] { 4800, 0, 0, 0 });
            this.nudGralBaudRateUART1.Name = "nudGralBaudRateUART1";
            this.nudGralBaudRateUART1.Value = new decimal(new int[] { 9600, 0, 0, 0 });
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // nudGral_MBS_Address
            // 
            resources.ApplyResources(this.nudGral_MBS_Address, "nudGral_MBS_Address");
            this.nudGral_MBS_Address.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.nudGral_MBS_Address.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGral_MBS_Address.Name = "nudGral_MBS_Address";
            this.nudGral_MBS_Address.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // gbGeneralLiveUpdates
            // 
            resources.ApplyResources(this.gbGeneralLiveUpdates, "gbGeneralLiveUpdates");
            this.gbGeneralLiveUpdates.Controls.Add(this.cntrMB_CRCNOK);
            this.gbGeneralLiveUpdates.Controls.Add(this.cntrMB_PTS);
            this.gbGeneralLiveUpdates.Controls.Add(this.cntrMB_WA);
            this.gbGeneralLiveUpdates.Controls.Add(this.cntrMB_NMA);
            this.gbGeneralLiveUpdates.Controls.Add(this.cntrMB_IA);
            this.gbGeneralLiveUpdates.Controls.Add(this.cntrMB_OK);
            this.gbGeneralLiveUpdates.Controls.Add(this.lblMBcntr1);
            this.gbGeneralLiveUpdates.Controls.Add(this.lblMBcntr2);
            this.gbGeneralLiveUpdates.Controls.Add(this.lblMBcntr3);
            this.gbGeneralLiveUpdates.Controls.Add(this.lblMBcntr4);
            this.gbGeneralLiveUpdates.Controls.Add(this.lblMBcntr5);
            this.gbGeneralLiveUpdates.Controls.Add(this.lblMBcntr6);
            this.gbGeneralLiveUpdates.Name = "gbGeneralLiveUpdates";
            this.gbGeneralLiveUpdates.TabStop = false;
            // 
            // cntrMB_CRCNOK
            // 
            resources.ApplyResources(this.cntrMB_CRCNOK, "cntrMB_CRCNOK");
            this.cntrMB_CRCNOK.Name = "cntrMB_CRCNOK";
            // 
            // cntrMB_PTS
            // 
            resources.ApplyResources(this.cntrMB_PTS, "cntrMB_PTS");
            this.cntrMB_PTS.Name = "cntrMB_PTS";
            // 
            // cntrMB_WA
            // 
            resources.ApplyResources(this.cntrMB_WA, "cntrMB_WA");
            this.cntrMB_WA.Name = "cntrMB_WA";
            // 
            // cntrMB_NMA
            // 
            resources.ApplyResources(this.cntrMB_NMA, "cntrMB_NMA");
            this.cntrMB_NMA.Name = "cntrMB_NMA";
            // 
            // cntrMB_IA
            // 
            resources.ApplyResources(this.cntrMB_IA, "cntrMB_IA");
            this.cntrMB_IA.Name = "cntrMB_IA";
            // 
            // cntrMB_OK
            // 
            resources.ApplyResources(this.cntrMB_OK, "cntrMB_OK");
            this.cntrMB_OK.Name = "cntrMB_OK";
            // 
            // lblMBcntr1
            // 
            resources.ApplyResources(this.lblMBcntr1, "lblMBcntr1");
            this.lblMBcntr1.Name = "lblMBcntr1";
            // 
            // lblMBcntr2
            // 
            resources.ApplyResources(this.lblMBcntr2, "lblMBcntr2");
            this.lblMBcntr2.Name = "lblMBcntr2";
            // 
            // lblMBcntr3
            // 
            resources.ApplyResources(this.lblMBcntr3, "lblMBcntr3");
            this.lblMBcntr3.Name = "lblMBcntr3";
            // 
            // lblMBcntr4
            // 
            resources.ApplyResources(this.lblMBcntr4, "lblMBcntr4");
            this.lblMBcntr4.Name = "lblMBcntr4";
            // 
            // lblMBcntr5
            // 
            resources.ApplyResources(this.lblMBcntr5, "lblMBcntr5");
            this.lblMBcntr5.Name = "lblMBcntr5";
            // 
            // lblMBcntr6
            // 
            resources.ApplyResources(this.lblMBcntr6, "lblMBcntr6");
            this.lblMBcntr6.Name = "lblMBcntr6";
            // 
            // lblBID
            // 
            resources.ApplyResources(this.lblBID, "lblBID");
            this.lblBID.Name = "lblBID";
            // 
            // lblSID
            // 
            resources.ApplyResources(this.lblSID, "lblSID");
            this.lblSID.Name = "lblSID";
            // 
            // Ind_BID
            // 
            resources.ApplyResources(this.Ind_BID, "Ind_BID");
            this.Ind_BID.BackColor = global::System.Drawing.Color.White;
            this.Ind_BID.ForeColor = global::System.Drawing.Color.Blue;
            this.Ind_BID.Name = "Ind_BID";
            // 
            // Ind_SID
            // 
            resources.ApplyResources(this.Ind_SID, "Ind_SID");
            this.Ind_SID.BackColor = global::System.Drawing.Color.White;
            this.Ind_SID.ForeColor = global::System.Drawing.Color.Blue;
            this.Ind_SID.Name = "Ind_SID";
            // 
            // tabConfig
            // 
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.Controls.Add(this.tabPageGenerales);
            this.tabConfig.Controls.Add(this.tabPageRPMs);
            this.tabConfig.Controls.Add(this.tabPageDigital);
            this.tabConfig.Controls.Add(this.tabPageAnalog);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectedIndex = 0;
            this.tabConfig.SelectedIndexChanged += new global::System.EventHandler(this.tabConfig_SelectedIndexChanged);
            this.tabConfig.Selecting += new global::System.Windows.Forms.TabControlCancelEventHandler(this.tabConfig_Selecting);
            // 
            // tabPageDigital
            // 
            resources.ApplyResources(this.tabPageDigital, "tabPageDigital");
            this.tabPageDigital.Controls.Add(this.label58);
            this.tabPageDigital.Controls.Add(this.cbDigAlarmRelay);
            this.tabPageDigital.Controls.Add(this.label24);
            this.tabPageDigital.Controls.Add(this.cbDigOutNmbr);
            this.tabPageDigital.Controls.Add(this.cbDigShutdownEngine);
            this.tabPageDigital.Controls.Add(this.cbDigEnabler);
            this.tabPageDigital.Controls.Add(this.label53);
            this.tabPageDigital.Controls.Add(this.cbDigContactType);
            this.tabPageDigital.Controls.Add(this.label44);
            this.tabPageDigital.Controls.Add(this.gbDigitalLiveUpdates);
            this.tabPageDigital.Controls.Add(this.label73);
            this.tabPageDigital.Controls.Add(this.cbDigitalSelectedChannel);
            this.tabPageDigital.Controls.Add(this.label74);
            this.tabPageDigital.Controls.Add(this.label79);
            this.tabPageDigital.Controls.Add(this.label80);
            this.tabPageDigital.Controls.Add(this.label85);
            this.tabPageDigital.Controls.Add(this.label86);
            this.tabPageDigital.Controls.Add(this.label87);
            this.tabPageDigital.Controls.Add(this.tbDigName);
            this.tabPageDigital.Controls.Add(this.cbDigAlarmLevel);
            this.tabPageDigital.Controls.Add(this.nudDigShutdownDelay);
            this.tabPageDigital.Controls.Add(this.nudDigAlarmDelay);
            this.tabPageDigital.Name = "tabPageDigital";
            this.tabPageDigital.UseVisualStyleBackColor = true;
            // 
            // label58
            // 
            resources.ApplyResources(this.label58, "label58");
            this.label58.Name = "label58";
            // 
            // cbDigAlarmRelay
            // 
            resources.ApplyResources(this.cbDigAlarmRelay, "cbDigAlarmRelay");
            this.cbDigAlarmRelay.FormattingEnabled = true;
            this.cbDigAlarmRelay.Name = "cbDigAlarmRelay";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // cbDigOutNmbr
            // 
            resources.ApplyResources(this.cbDigOutNmbr, "cbDigOutNmbr");
            this.cbDigOutNmbr.FormattingEnabled = true;
            this.cbDigOutNmbr.Name = "cbDigOutNmbr";
            // 
            // cbDigShutdownEngine
            // 
            resources.ApplyResources(this.cbDigShutdownEngine, "cbDigShutdownEngine");
            this.cbDigShutdownEngine.FormattingEnabled = true;
            this.cbDigShutdownEngine.Items.AddRange(new object[] {
            resources.GetString("cbDigShutdownEngine.Items"),
            resources.GetString("cbDigShutdownEngine.Items1"),
            resources.GetString("cbDigShutdownEngine.Items2"),
            resources.GetString("cbDigShutdownEngine.Items3"),
            resources.GetString("cbDigShutdownEngine.Items4")});
            this.cbDigShutdownEngine.Name = "cbDigShutdownEngine";
            // 
            // cbDigEnabler
            // 
            resources.ApplyResources(this.cbDigEnabler, "cbDigEnabler");
            this.cbDigEnabler.FormattingEnabled = true;
            this.cbDigEnabler.Items.AddRange(new object[] {
            resources.GetString("cbDigEnabler.Items"),
            resources.GetString("cbDigEnabler.Items1"),
            resources.GetString("cbDigEnabler.Items2"),
            resources.GetString("cbDigEnabler.Items3"),
            resources.GetString("cbDigEnabler.Items4"),
            resources.GetString("cbDigEnabler.Items5")});
            this.cbDigEnabler.Name = "cbDigEnabler";
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            // 
            // cbDigContactType
            // 
            resources.ApplyResources(this.cbDigContactType, "cbDigContactType");
            this.cbDigContactType.FormattingEnabled = true;
            this.cbDigContactType.Items.AddRange(new object[] {
            resources.GetString("cbDigContactType.Items"),
            resources.GetString("cbDigContactType.Items1")});
            this.cbDigContactType.Name = "cbDigContactType";
            this.cbDigContactType.SelectedIndexChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // gbDigitalLiveUpdates
            // 
            resources.ApplyResources(this.gbDigitalLiveUpdates, "gbDigitalLiveUpdates");
            this.gbDigitalLiveUpdates.Controls.Add(this.label22);
            this.gbDigitalLiveUpdates.Controls.Add(this.lblDigtmrSd);
            this.gbDigitalLiveUpdates.Controls.Add(this.lblDigtmrAl);
            this.gbDigitalLiveUpdates.Controls.Add(this.label27);
            this.gbDigitalLiveUpdates.Controls.Add(this.lblDigStatus);
            this.gbDigitalLiveUpdates.Controls.Add(this.label33);
            this.gbDigitalLiveUpdates.Controls.Add(this.lblDigValue);
            this.gbDigitalLiveUpdates.Controls.Add(this.label43);
            this.gbDigitalLiveUpdates.Name = "gbDigitalLiveUpdates";
            this.gbDigitalLiveUpdates.TabStop = false;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // lblDigtmrSd
            // 
            resources.ApplyResources(this.lblDigtmrSd, "lblDigtmrSd");
            this.lblDigtmrSd.Name = "lblDigtmrSd";
            // 
            // lblDigtmrAl
            // 
            resources.ApplyResources(this.lblDigtmrAl, "lblDigtmrAl");
            this.lblDigtmrAl.Name = "lblDigtmrAl";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // lblDigStatus
            // 
            resources.ApplyResources(this.lblDigStatus, "lblDigStatus");
            this.lblDigStatus.Name = "lblDigStatus";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // lblDigValue
            // 
            resources.ApplyResources(this.lblDigValue, "lblDigValue");
            this.lblDigValue.Name = "lblDigValue";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // label73
            // 
            resources.ApplyResources(this.label73, "label73");
            this.label73.Name = "label73";
            // 
            // cbDigitalSelectedChannel
            // 
            resources.ApplyResources(this.cbDigitalSelectedChannel, "cbDigitalSelectedChannel");
            this.cbDigitalSelectedChannel.FormattingEnabled = true;
            this.cbDigitalSelectedChannel.Items.AddRange(new object[] {
            resources.GetString("cbDigitalSelectedChannel.Items"),
            resources.GetString("cbDigitalSelectedChannel.Items1"),
            resources.GetString("cbDigitalSelectedChannel.Items2"),
            resources.GetString("cbDigitalSelectedChannel.Items3"),
            resources.GetString("cbDigitalSelectedChannel.Items4"),
            resources.GetString("cbDigitalSelectedChannel.Items5"),
            resources.GetString("cbDigitalSelectedChannel.Items6"),
            resources.GetString("cbDigitalSelectedChannel.Items7"),
            resources.GetString("cbDigitalSelectedChannel.Items8"),
            resources.GetString("cbDigitalSelectedChannel.Items9"),
            resources.GetString("cbDigitalSelectedChannel.Items10"),
            resources.GetString("cbDigitalSelectedChannel.Items11"),
            resources.GetString("cbDigitalSelectedChannel.Items12"),
            resources.GetString("cbDigitalSelectedChannel.Items13"),
            resources.GetString("cbDigitalSelectedChannel.Items14"),
            resources.GetString("cbDigitalSelectedChannel.Items15")});
            this.cbDigitalSelectedChannel.Name = "cbDigitalSelectedChannel";
            this.cbDigitalSelectedChannel.SelectedIndexChanged += new global::System.EventHandler(this.cbDigSelectedChannel_SelectedIndexChanged);
            // 
            // label74
            // 
            resources.ApplyResources(this.label74, "label74");
            this.label74.Name = "label74";
            // 
            // label79
            // 
            resources.ApplyResources(this.label79, "label79");
            this.label79.Name = "label79";
            // 
            // label80
            // 
            resources.ApplyResources(this.label80, "label80");
            this.label80.Name = "label80";
            // 
            // label85
            // 
            resources.ApplyResources(this.label85, "label85");
            this.label85.Name = "label85";
            // 
            // label86
            // 
            resources.ApplyResources(this.label86, "label86");
            this.label86.Name = "label86";
            // 
            // label87
            // 
            resources.ApplyResources(this.label87, "label87");
            this.label87.Name = "label87";
            // 
            // tbDigName
            // 
            resources.ApplyResources(this.tbDigName, "tbDigName");
            this.tbDigName.Name = "tbDigName";
            this.tbDigName.TextChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // cbDigAlarmLevel
            // 
            resources.ApplyResources(this.cbDigAlarmLevel, "cbDigAlarmLevel");
            this.cbDigAlarmLevel.FormattingEnabled = true;
            this.cbDigAlarmLevel.Items.AddRange(new object[] {
            resources.GetString("cbDigAlarmLevel.Items"),
            resources.GetString("cbDigAlarmLevel.Items1"),
            resources.GetString("cbDigAlarmLevel.Items2")});
            this.cbDigAlarmLevel.Name = "cbDigAlarmLevel";
            this.cbDigAlarmLevel.SelectedIndexChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudDigShutdownDelay
            // 
            resources.ApplyResources(this.nudDigShutdownDelay, "nudDigShutdownDelay");
            this.nudDigShutdownDelay.DecimalPlaces = 1;
            this.nudDigShutdownDelay.Maximum = new decimal(new int[] { 255, 0, 0, 65536 });
            this.nudDigShutdownDelay.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudDigShutdownDelay.Name = "nudDigShutdownDelay";
            this.nudDigShutdownDelay.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudDigShutdownDelay.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudDigAlarmDelay
            // 
            resources.ApplyResources(this.nudDigAlarmDelay, "nudDigAlarmDelay");
            this.nudDigAlarmDelay.DecimalPlaces = 1;
            this.nudDigAlarmDelay.Maximum = new decimal(new int[] { 255, 0, 0, 65536 });
            this.nudDigAlarmDelay.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudDigAlarmDelay.Name = "nudDigAlarmDelay";
            this.nudDigAlarmDelay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDigAlarmDelay.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // tabPageAnalog
            // 
            resources.ApplyResources(this.tabPageAnalog, "tabPageAnalog");
            this.tabPageAnalog.Controls.Add(this.label10);
            this.tabPageAnalog.Controls.Add(this.label63);
            this.tabPageAnalog.Controls.Add(this.cbAnaAlarmRelay);
            this.tabPageAnalog.Controls.Add(this.cbAnaShutdownEngine);
            this.tabPageAnalog.Controls.Add(this.label57);
            this.tabPageAnalog.Controls.Add(this.label11);
            this.tabPageAnalog.Controls.Add(this.cbAnaOutNmbr);
            this.tabPageAnalog.Controls.Add(this.cbAnaEnabler);
            this.tabPageAnalog.Controls.Add(this.label13);
            this.tabPageAnalog.Controls.Add(this.label47);
            this.tabPageAnalog.Controls.Add(this.gbAnalogLiveUpdates);
            this.tabPageAnalog.Controls.Add(this.groupBox1);
            this.tabPageAnalog.Controls.Add(this.label19);
            this.tabPageAnalog.Controls.Add(this.cbAnaSelectedChannel);
            this.tabPageAnalog.Controls.Add(this.label12);
            this.tabPageAnalog.Controls.Add(this.label5);
            this.tabPageAnalog.Controls.Add(this.label7);
            this.tabPageAnalog.Controls.Add(this.tbAnaName);
            this.tabPageAnalog.Controls.Add(this.cbAnaAlarmType);
            this.tabPageAnalog.Controls.Add(this.nudAnaShutdownDelay);
            this.tabPageAnalog.Controls.Add(this.nudAnaAlarmDelay);
            this.tabPageAnalog.Name = "tabPageAnalog";
            this.tabPageAnalog.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label63
            // 
            resources.ApplyResources(this.label63, "label63");
            this.label63.Name = "label63";
            // 
            // cbAnaAlarmRelay
            // 
            resources.ApplyResources(this.cbAnaAlarmRelay, "cbAnaAlarmRelay");
            this.cbAnaAlarmRelay.FormattingEnabled = true;
            this.cbAnaAlarmRelay.Name = "cbAnaAlarmRelay";
            // 
            // cbAnaShutdownEngine
            // 
            resources.ApplyResources(this.cbAnaShutdownEngine, "cbAnaShutdownEngine");
            this.cbAnaShutdownEngine.FormattingEnabled = true;
            this.cbAnaShutdownEngine.Items.AddRange(new object[] {
            resources.GetString("cbAnaShutdownEngine.Items"),
            resources.GetString("cbAnaShutdownEngine.Items1"),
            resources.GetString("cbAnaShutdownEngine.Items2"),
            resources.GetString("cbAnaShutdownEngine.Items3"),
            resources.GetString("cbAnaShutdownEngine.Items4")});
            this.cbAnaShutdownEngine.Name = "cbAnaShutdownEngine";
            // 
            // label57
            // 
            resources.ApplyResources(this.label57, "label57");
            this.label57.Name = "label57";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // cbAnaOutNmbr
            // 
            resources.ApplyResources(this.cbAnaOutNmbr, "cbAnaOutNmbr");
            this.cbAnaOutNmbr.FormattingEnabled = true;
            this.cbAnaOutNmbr.Name = "cbAnaOutNmbr";
            // 
            // cbAnaEnabler
            // 
            resources.ApplyResources(this.cbAnaEnabler, "cbAnaEnabler");
            this.cbAnaEnabler.FormattingEnabled = true;
            this.cbAnaEnabler.Items.AddRange(new object[] {
            resources.GetString("cbAnaEnabler.Items"),
            resources.GetString("cbAnaEnabler.Items1"),
            resources.GetString("cbAnaEnabler.Items2"),
            resources.GetString("cbAnaEnabler.Items3"),
            resources.GetString("cbAnaEnabler.Items4"),
            resources.GetString("cbAnaEnabler.Items5")});
            this.cbAnaEnabler.Name = "cbAnaEnabler";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // gbAnalogLiveUpdates
            // 
            resources.ApplyResources(this.gbAnalogLiveUpdates, "gbAnalogLiveUpdates");
            this.gbAnalogLiveUpdates.Controls.Add(this.lblAnaTmrShutdown);
            this.gbAnalogLiveUpdates.Controls.Add(this.lblAnaTmrAlarma);
            this.gbAnalogLiveUpdates.Controls.Add(this.lblAnaStatus);
            this.gbAnalogLiveUpdates.Controls.Add(this.label78);
            this.gbAnalogLiveUpdates.Controls.Add(this.label52);
            this.gbAnalogLiveUpdates.Controls.Add(this.label51);
            this.gbAnalogLiveUpdates.Controls.Add(this.label50);
            this.gbAnalogLiveUpdates.Controls.Add(this.lblAnaValue);
            this.gbAnalogLiveUpdates.Controls.Add(this.label49);
            this.gbAnalogLiveUpdates.Controls.Add(this.lblAnaADCCValue);
            this.gbAnalogLiveUpdates.Name = "gbAnalogLiveUpdates";
            this.gbAnalogLiveUpdates.TabStop = false;
            // 
            // lblAnaTmrShutdown
            // 
            resources.ApplyResources(this.lblAnaTmrShutdown, "lblAnaTmrShutdown");
            this.lblAnaTmrShutdown.Name = "lblAnaTmrShutdown";
            // 
            // lblAnaTmrAlarma
            // 
            resources.ApplyResources(this.lblAnaTmrAlarma, "lblAnaTmrAlarma");
            this.lblAnaTmrAlarma.Name = "lblAnaTmrAlarma";
            // 
            // lblAnaStatus
            // 
            resources.ApplyResources(this.lblAnaStatus, "lblAnaStatus");
            this.lblAnaStatus.Name = "lblAnaStatus";
            // 
            // label78
            // 
            resources.ApplyResources(this.label78, "label78");
            this.label78.Name = "label78";
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.label52.Name = "label52";
            // 
            // label51
            // 
            resources.ApplyResources(this.label51, "label51");
            this.label51.Name = "label51";
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            // 
            // lblAnaValue
            // 
            resources.ApplyResources(this.lblAnaValue, "lblAnaValue");
            this.lblAnaValue.Name = "lblAnaValue";
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Name = "label49";
            // 
            // lblAnaADCCValue
            // 
            resources.ApplyResources(this.lblAnaADCCValue, "lblAnaADCCValue");
            this.lblAnaADCCValue.Name = "lblAnaADCCValue";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label82);
            this.groupBox1.Controls.Add(this.label71);
            this.groupBox1.Controls.Add(this.label77);
            this.groupBox1.Controls.Add(this.label69);
            this.groupBox1.Controls.Add(this.label68);
            this.groupBox1.Controls.Add(this.label64);
            this.groupBox1.Controls.Add(this.cbAnaEnableZoneAlarm);
            this.groupBox1.Controls.Add(this.nudAnaLowShutdownSP5);
            this.groupBox1.Controls.Add(this.nudAnaHighShtdwnSP5);
            this.groupBox1.Controls.Add(this.nudAnaLowAlarmSP5);
            this.groupBox1.Controls.Add(this.nudAnaHighAlarmSP5);
            this.groupBox1.Controls.Add(this.nudAnaLowShutdownSP4);
            this.groupBox1.Controls.Add(this.nudAnaHighShtdwnSP4);
            this.groupBox1.Controls.Add(this.nudAnaLowAlarmSP4);
            this.groupBox1.Controls.Add(this.nudAnaHighAlarmSP4);
            this.groupBox1.Controls.Add(this.nudAnaLowShutdownSP3);
            this.groupBox1.Controls.Add(this.nudAnaHighShtdwnSP2);
            this.groupBox1.Controls.Add(this.nudAnaLowAlarmSP3);
            this.groupBox1.Controls.Add(this.nudAnaHighAlarmSP3);
            this.groupBox1.Controls.Add(this.nudAnaLowShutdownSP1);
            this.groupBox1.Controls.Add(this.nudAnaHighShtdwnSP1);
            this.groupBox1.Controls.Add(this.nudAnaLowAlarmSP1);
            this.groupBox1.Controls.Add(this.nudAnaHighAlarmSP1);
            this.groupBox1.Controls.Add(this.nudAnaLowShutdownSP0);
            this.groupBox1.Controls.Add(this.nudAnaHighShtdwnSP0);
            this.groupBox1.Controls.Add(this.nudAnaLowAlarmSP0);
            this.groupBox1.Controls.Add(this.nudAnaHighAlarmSP0);
            this.groupBox1.Controls.Add(this.cbAnaSensorType);
            this.groupBox1.Controls.Add(this.label65);
            this.groupBox1.Controls.Add(this.nudAnaRangeUp);
            this.groupBox1.Controls.Add(this.label34);
            this.groupBox1.Controls.Add(this.nudAnaRangeDown);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label35);
            this.groupBox1.Controls.Add(this.label75);
            this.groupBox1.Controls.Add(this.nudAnaLowShutdown);
            this.groupBox1.Controls.Add(this.nudAnaADCDown);
            this.groupBox1.Controls.Add(this.nudAnaHighShutdown);
            this.groupBox1.Controls.Add(this.label76);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.nudAnaADCUp);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.nudAnaLowAlarm);
            this.groupBox1.Controls.Add(this.nudAnaHighAlarm);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label82
            // 
            resources.ApplyResources(this.label82, "label82");
            this.label82.Name = "label82";
            // 
            // label71
            // 
            resources.ApplyResources(this.label71, "label71");
            this.label71.Name = "label71";
            // 
            // label77
            // 
            resources.ApplyResources(this.label77, "label77");
            this.label77.Name = "label77";
            // 
            // label69
            // 
            resources.ApplyResources(this.label69, "label69");
            this.label69.Name = "label69";
            // 
            // label68
            // 
            resources.ApplyResources(this.label68, "label68");
            this.label68.Name = "label68";
            // 
            // label64
            // 
            resources.ApplyResources(this.label64, "label64");
            this.label64.Name = "label64";
            // 
            // cbAnaEnableZoneAlarm
            // 
            resources.ApplyResources(this.cbAnaEnableZoneAlarm, "cbAnaEnableZoneAlarm");
            this.cbAnaEnableZoneAlarm.Name = "cbAnaEnableZoneAlarm";
            this.cbAnaEnableZoneAlarm.UseVisualStyleBackColor = true;
            // 
            // nudAnaLowShutdownSP5
            // 
            resources.ApplyResources(this.nudAnaLowShutdownSP5, "nudAnaLowShutdownSP5");
            this.nudAnaLowShutdownSP5.DecimalPlaces = 1;
            this.nudAnaLowShutdownSP5.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowShutdownSP5.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowShutdownSP5.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowShutdownSP5.Name = "nudAnaLowShutdownSP5";
            this.nudAnaLowShutdownSP5.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighShtdwnSP5
            // 
            resources.ApplyResources(this.nudAnaHighShtdwnSP5, "nudAnaHighShtdwnSP5");
            this.nudAnaHighShtdwnSP5.DecimalPlaces = 1;
            this.nudAnaHighShtdwnSP5.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighShtdwnSP5.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighShtdwnSP5.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighShtdwnSP5.Name = "nudAnaHighShtdwnSP5";
            this.nudAnaHighShtdwnSP5.Value = new decimal(new int[] { 72, 0, 0, 0 });
            // 
            // nudAnaLowAlarmSP5
            // 
            resources.ApplyResources(this.nudAnaLowAlarmSP5, "nudAnaLowAlarmSP5");
            this.nudAnaLowAlarmSP5.DecimalPlaces = 1;
            this.nudAnaLowAlarmSP5.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowAlarmSP5.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowAlarmSP5.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowAlarmSP5.Name = "nudAnaLowAlarmSP5";
            this.nudAnaLowAlarmSP5.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighAlarmSP5
            // 
            resources.ApplyResources(this.nudAnaHighAlarmSP5, "nudAnaHighAlarmSP5");
            this.nudAnaHighAlarmSP5.DecimalPlaces = 1;
            this.nudAnaHighAlarmSP5.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighAlarmSP5.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighAlarmSP5.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighAlarmSP5.Name = "nudAnaHighAlarmSP5";
            this.nudAnaHighAlarmSP5.Value = new decimal(new int[] { 65, 0, 0, 0 });
            // 
            // nudAnaLowShutdownSP4
            // 
            resources.ApplyResources(this.nudAnaLowShutdownSP4, "nudAnaLowShutdownSP4");
            this.nudAnaLowShutdownSP4.DecimalPlaces = 1;
            this.nudAnaLowShutdownSP4.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowShutdownSP4.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowShutdownSP4.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowShutdownSP4.Name = "nudAnaLowShutdownSP4";
            this.nudAnaLowShutdownSP4.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighShtdwnSP4
            // 
            resources.ApplyResources(this.nudAnaHighShtdwnSP4, "nudAnaHighShtdwnSP4");
            this.nudAnaHighShtdwnSP4.DecimalPlaces = 1;
            this.nudAnaHighShtdwnSP4.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighShtdwnSP4.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighShtdwnSP4.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighShtdwnSP4.Name = "nudAnaHighShtdwnSP4";
            this.nudAnaHighShtdwnSP4.Value = new decimal(new int[] { 72, 0, 0, 0 });
            // 
            // nudAnaLowAlarmSP4
            // 
            resources.ApplyResources(this.nudAnaLowAlarmSP4, "nudAnaLowAlarmSP4");
            this.nudAnaLowAlarmSP4.DecimalPlaces = 1;
            this.nudAnaLowAlarmSP4.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowAlarmSP4.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowAlarmSP4.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowAlarmSP4.Name = "nudAnaLowAlarmSP4";
            this.nudAnaLowAlarmSP4.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighAlarmSP4
            // 
            resources.ApplyResources(this.nudAnaHighAlarmSP4, "nudAnaHighAlarmSP4");
            this.nudAnaHighAlarmSP4.DecimalPlaces = 1;
            this.nudAnaHighAlarmSP4.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighAlarmSP4.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighAlarmSP4.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighAlarmSP4.Name = "nudAnaHighAlarmSP4";
            this.nudAnaHighAlarmSP4.Value = new decimal(new int[] { 65, 0, 0, 0 });
            // 
            // nudAnaLowShutdownSP3
            // 
            resources.ApplyResources(this.nudAnaLowShutdownSP3, "nudAnaLowShutdownSP3");
            this.nudAnaLowShutdownSP3.DecimalPlaces = 1;
            this.nudAnaLowShutdownSP3.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowShutdownSP3.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowShutdownSP3.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowShutdownSP3.Name = "nudAnaLowShutdownSP3";
            this.nudAnaLowShutdownSP3.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighShtdwnSP2
            // 
            resources.ApplyResources(this.nudAnaHighShtdwnSP2, "nudAnaHighShtdwnSP2");
            this.nudAnaHighShtdwnSP2.DecimalPlaces = 1;
            this.nudAnaHighShtdwnSP2.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighShtdwnSP2.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighShtdwnSP2.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighShtdwnSP2.Name = "nudAnaHighShtdwnSP2";
            this.nudAnaHighShtdwnSP2.Value = new decimal(new int[] { 72, 0, 0, 0 });
            // 
            // nudAnaLowAlarmSP3
            // 
            resources.ApplyResources(this.nudAnaLowAlarmSP3, "nudAnaLowAlarmSP3");
            this.nudAnaLowAlarmSP3.DecimalPlaces = 1;
            this.nudAnaLowAlarmSP3.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowAlarmSP3.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowAlarmSP3.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowAlarmSP3.Name = "nudAnaLowAlarmSP3";
            this.nudAnaLowAlarmSP3.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighAlarmSP3
            // 
            resources.ApplyResources(this.nudAnaHighAlarmSP3, "nudAnaHighAlarmSP3");
            this.nudAnaHighAlarmSP3.DecimalPlaces = 1;
            this.nudAnaHighAlarmSP3.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighAlarmSP3.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighAlarmSP3.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighAlarmSP3.Name = "nudAnaHighAlarmSP3";
            this.nudAnaHighAlarmSP3.Value = new decimal(new int[] { 65, 0, 0, 0 });
            // 
            // nudAnaLowShutdownSP1
            // 
            resources.ApplyResources(this.nudAnaLowShutdownSP1, "nudAnaLowShutdownSP1");
            this.nudAnaLowShutdownSP1.DecimalPlaces = 1;
            this.nudAnaLowShutdownSP1.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowShutdownSP1.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowShutdownSP1.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowShutdownSP1.Name = "nudAnaLowShutdownSP1";
            this.nudAnaLowShutdownSP1.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighShtdwnSP1
            // 
            resources.ApplyResources(this.nudAnaHighShtdwnSP1, "nudAnaHighShtdwnSP1");
            this.nudAnaHighShtdwnSP1.DecimalPlaces = 1;
            this.nudAnaHighShtdwnSP1.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighShtdwnSP1.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighShtdwnSP1.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighShtdwnSP1.Name = "nudAnaHighShtdwnSP1";
            this.nudAnaHighShtdwnSP1.Value = new decimal(new int[] { 72, 0, 0, 0 });
            // 
            // nudAnaLowAlarmSP1
            // 
            resources.ApplyResources(this.nudAnaLowAlarmSP1, "nudAnaLowAlarmSP1");
            this.nudAnaLowAlarmSP1.DecimalPlaces = 1;
            this.nudAnaLowAlarmSP1.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowAlarmSP1.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowAlarmSP1.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowAlarmSP1.Name = "nudAnaLowAlarmSP1";
            this.nudAnaLowAlarmSP1.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighAlarmSP1
            // 
            resources.ApplyResources(this.nudAnaHighAlarmSP1, "nudAnaHighAlarmSP1");
            this.nudAnaHighAlarmSP1.DecimalPlaces = 1;
            this.nudAnaHighAlarmSP1.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighAlarmSP1.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighAlarmSP1.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighAlarmSP1.Name = "nudAnaHighAlarmSP1";
            this.nudAnaHighAlarmSP1.Value = new decimal(new int[] { 65, 0, 0, 0 });
            // 
            // nudAnaLowShutdownSP0
            // 
            resources.ApplyResources(this.nudAnaLowShutdownSP0, "nudAnaLowShutdownSP0");
            this.nudAnaLowShutdownSP0.DecimalPlaces = 1;
            this.nudAnaLowShutdownSP0.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowShutdownSP0.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowShutdownSP0.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowShutdownSP0.Name = "nudAnaLowShutdownSP0";
            this.nudAnaLowShutdownSP0.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighShtdwnSP0
            // 
            resources.ApplyResources(this.nudAnaHighShtdwnSP0, "nudAnaHighShtdwnSP0");
            this.nudAnaHighShtdwnSP0.DecimalPlaces = 1;
            this.nudAnaHighShtdwnSP0.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighShtdwnSP0.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighShtdwnSP0.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighShtdwnSP0.Name = "nudAnaHighShtdwnSP0";
            this.nudAnaHighShtdwnSP0.Value = new decimal(new int[] { 72, 0, 0, 0 });
            // 
            // nudAnaLowAlarmSP0
            // 
            resources.ApplyResources(this.nudAnaLowAlarmSP0, "nudAnaLowAlarmSP0");
            this.nudAnaLowAlarmSP0.DecimalPlaces = 1;
            this.nudAnaLowAlarmSP0.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowAlarmSP0.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowAlarmSP0.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowAlarmSP0.Name = "nudAnaLowAlarmSP0";
            this.nudAnaLowAlarmSP0.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            // 
            // nudAnaHighAlarmSP0
            // 
            resources.ApplyResources(this.nudAnaHighAlarmSP0, "nudAnaHighAlarmSP0");
            this.nudAnaHighAlarmSP0.DecimalPlaces = 1;
            this.nudAnaHighAlarmSP0.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighAlarmSP0.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighAlarmSP0.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighAlarmSP0.Name = "nudAnaHighAlarmSP0";
            this.nudAnaHighAlarmSP0.Value = new decimal(new int[] { 65, 0, 0, 0 });
            // 
            // cbAnaSensorType
            // 
            resources.ApplyResources(this.cbAnaSensorType, "cbAnaSensorType");
            this.cbAnaSensorType.FormattingEnabled = true;
            this.cbAnaSensorType.Items.AddRange(new object[] {
            resources.GetString("cbAnaSensorType.Items"),
            resources.GetString("cbAnaSensorType.Items1")});
            this.cbAnaSensorType.Name = "cbAnaSensorType";
            // 
            // label65
            // 
            resources.ApplyResources(this.label65, "label65");
            this.label65.Name = "label65";
            // 
            // nudAnaRangeUp
            // 
            resources.ApplyResources(this.nudAnaRangeUp, "nudAnaRangeUp");
            this.nudAnaRangeUp.DecimalPlaces = 1;
            this.nudAnaRangeUp.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaRangeUp.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaRangeUp.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaRangeUp.Name = "nudAnaRangeUp";
            this.nudAnaRangeUp.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudAnaRangeUp.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // nudAnaRangeDown
            // 
            resources.ApplyResources(this.nudAnaRangeDown, "nudAnaRangeDown");
            this.nudAnaRangeDown.DecimalPlaces = 1;
            this.nudAnaRangeDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaRangeDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaRangeDown.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaRangeDown.Name = "nudAnaRangeDown";
            this.nudAnaRangeDown.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // label75
            // 
            resources.ApplyResources(this.label75, "label75");
            this.label75.Name = "label75";
            // 
            // nudAnaLowShutdown
            // 
            resources.ApplyResources(this.nudAnaLowShutdown, "nudAnaLowShutdown");
            this.nudAnaLowShutdown.DecimalPlaces = 1;
            this.nudAnaLowShutdown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowShutdown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowShutdown.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowShutdown.Name = "nudAnaLowShutdown";
            this.nudAnaLowShutdown.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            this.nudAnaLowShutdown.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudAnaADCDown
            // 
            resources.ApplyResources(this.nudAnaADCDown, "nudAnaADCDown");
            this.nudAnaADCDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudAnaADCDown.Name = "nudAnaADCDown";
            this.nudAnaADCDown.Value = new decimal(new int[] { 2377, 0, 0, 0 });
            this.nudAnaADCDown.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudAnaHighShutdown
            // 
            resources.ApplyResources(this.nudAnaHighShutdown, "nudAnaHighShutdown");
            this.nudAnaHighShutdown.DecimalPlaces = 1;
            this.nudAnaHighShutdown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighShutdown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighShutdown.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighShutdown.Name = "nudAnaHighShutdown";
            this.nudAnaHighShutdown.Value = new decimal(new int[] { 72, 0, 0, 0 });
            this.nudAnaHighShutdown.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label76
            // 
            resources.ApplyResources(this.label76, "label76");
            this.label76.Name = "label76";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // nudAnaADCUp
            // 
            resources.ApplyResources(this.nudAnaADCUp, "nudAnaADCUp");
            this.nudAnaADCUp.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudAnaADCUp.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAnaADCUp.Name = "nudAnaADCUp";
            this.nudAnaADCUp.Value = new decimal(new int[] { 12005, 0, 0, 0 });
            this.nudAnaADCUp.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // nudAnaLowAlarm
            // 
            resources.ApplyResources(this.nudAnaLowAlarm, "nudAnaLowAlarm");
            this.nudAnaLowAlarm.DecimalPlaces = 1;
            this.nudAnaLowAlarm.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaLowAlarm.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaLowAlarm.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaLowAlarm.Name = "nudAnaLowAlarm";
            this.nudAnaLowAlarm.Value = new decimal(new int[] { 55, 0, 0, -2147483648 });
            this.nudAnaLowAlarm.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudAnaHighAlarm
            // 
            resources.ApplyResources(this.nudAnaHighAlarm, "nudAnaHighAlarm");
            this.nudAnaHighAlarm.DecimalPlaces = 1;
            this.nudAnaHighAlarm.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaHighAlarm.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudAnaHighAlarm.Minimum = new decimal(new int[] { 10000, 0, 0, -2147483648 });
            this.nudAnaHighAlarm.Name = "nudAnaHighAlarm";
            this.nudAnaHighAlarm.Value = new decimal(new int[] { 65, 0, 0, 0 });
            this.nudAnaHighAlarm.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // cbAnaSelectedChannel
            // 
            resources.ApplyResources(this.cbAnaSelectedChannel, "cbAnaSelectedChannel");
            this.cbAnaSelectedChannel.FormattingEnabled = true;
            this.cbAnaSelectedChannel.Items.AddRange(new object[] {
            resources.GetString("cbAnaSelectedChannel.Items"),
            resources.GetString("cbAnaSelectedChannel.Items1"),
            resources.GetString("cbAnaSelectedChannel.Items2"),
            resources.GetString("cbAnaSelectedChannel.Items3"),
            resources.GetString("cbAnaSelectedChannel.Items4"),
            resources.GetString("cbAnaSelectedChannel.Items5"),
            resources.GetString("cbAnaSelectedChannel.Items6"),
            resources.GetString("cbAnaSelectedChannel.Items7")});
            this.cbAnaSelectedChannel.Name = "cbAnaSelectedChannel";
            this.cbAnaSelectedChannel.SelectedIndexChanged += new global::System.EventHandler(this.cbAnaSelectedChannel_SelectedIndexChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbAnaName
            // 
            resources.ApplyResources(this.tbAnaName, "tbAnaName");
            this.tbAnaName.Name = "tbAnaName";
            this.tbAnaName.TextChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // cbAnaAlarmType
            // 
            resources.ApplyResources(this.cbAnaAlarmType, "cbAnaAlarmType");
            this.cbAnaAlarmType.FormattingEnabled = true;
            this.cbAnaAlarmType.Items.AddRange(new object[] {
            resources.GetString("cbAnaAlarmType.Items"),
            resources.GetString("cbAnaAlarmType.Items1"),
            resources.GetString("cbAnaAlarmType.Items2")});
            this.cbAnaAlarmType.Name = "cbAnaAlarmType";
            this.cbAnaAlarmType.SelectedIndexChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudAnaShutdownDelay
            // 
            resources.ApplyResources(this.nudAnaShutdownDelay, "nudAnaShutdownDelay");
            this.nudAnaShutdownDelay.DecimalPlaces = 1;
            this.nudAnaShutdownDelay.Maximum = new decimal(new int[] { 255, 0, 0, 65536 });
            this.nudAnaShutdownDelay.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaShutdownDelay.Name = "nudAnaShutdownDelay";
            this.nudAnaShutdownDelay.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudAnaShutdownDelay.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudAnaAlarmDelay
            // 
            resources.ApplyResources(this.nudAnaAlarmDelay, "nudAnaAlarmDelay");
            this.nudAnaAlarmDelay.DecimalPlaces = 1;
            this.nudAnaAlarmDelay.Maximum = new decimal(new int[] { 255, 0, 0, 65536 });
            this.nudAnaAlarmDelay.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudAnaAlarmDelay.Name = "nudAnaAlarmDelay";
            this.nudAnaAlarmDelay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAnaAlarmDelay.ValueChanged += new global::System.EventHandler(this.OnConfigurationChanged);
            // 
            // btnSendConfigToDevice
            // 
            resources.ApplyResources(this.btnSendConfigToDevice, "btnSendConfigToDevice");
            this.btnSendConfigToDevice.Name = "btnSendConfigToDevice";
            this.btnSendConfigToDevice.UseVisualStyleBackColor = true;
            this.btnSendConfigToDevice.Click += new global::System.EventHandler(this.btnWriteAllToDevice);
            // 
            // btnReadFromDevice
            // 
            resources.ApplyResources(this.btnReadFromDevice, "btnReadFromDevice");
            this.btnReadFromDevice.Name = "btnReadFromDevice";
            this.btnReadFromDevice.UseVisualStyleBackColor = true;
            this.btnReadFromDevice.Click += new global::System.EventHandler(this.btnReadFromDevice_Click);
            // 
            // btnLoadFromFile
            // 
            resources.ApplyResources(this.btnLoadFromFile, "btnLoadFromFile");
            this.btnLoadFromFile.Name = "btnLoadFromFile";
            this.btnLoadFromFile.UseVisualStyleBackColor = true;
            this.btnLoadFromFile.Click += new global::System.EventHandler(this.loadButton_Click);
            // 
            // btnSaveToFile
            // 
            resources.ApplyResources(this.btnSaveToFile, "btnSaveToFile");
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.UseVisualStyleBackColor = true;
            this.btnSaveToFile.Click += new global::System.EventHandler(this.saveButton_Click);
            // 
            // btnDeviceForceDefaults
            // 
            resources.ApplyResources(this.btnDeviceForceDefaults, "btnDeviceForceDefaults");
            this.btnDeviceForceDefaults.Name = "btnDeviceForceDefaults";
            this.btnDeviceForceDefaults.UseVisualStyleBackColor = true;
            this.btnDeviceForceDefaults.Click += new global::System.EventHandler(this.btnDeviceForceDefaults_Click);
            // 
            // btnDeviceSaveConfigEEPROM
            // 
            resources.ApplyResources(this.btnDeviceSaveConfigEEPROM, "btnDeviceSaveConfigEEPROM");
            this.btnDeviceSaveConfigEEPROM.Name = "btnDeviceSaveConfigEEPROM";
            this.btnDeviceSaveConfigEEPROM.UseVisualStyleBackColor = true;
            this.btnDeviceSaveConfigEEPROM.Click += new global::System.EventHandler(this.btnDeviceSaveConfigEEPROM_click);
            // 
            // btnDeviceForceReadEepromCfg
            // 
            resources.ApplyResources(this.btnDeviceForceReadEepromCfg, "btnDeviceForceReadEepromCfg");
            this.btnDeviceForceReadEepromCfg.Name = "btnDeviceForceReadEepromCfg";
            this.btnDeviceForceReadEepromCfg.UseVisualStyleBackColor = true;
            this.btnDeviceForceReadEepromCfg.Click += new global::System.EventHandler(this.btnDeviceReadConfigEEPROM_click);
            // 
            // btnRestoreEEPROMFromHex
            // 
            resources.ApplyResources(this.btnRestoreEEPROMFromHex, "btnRestoreEEPROMFromHex");
            this.btnRestoreEEPROMFromHex.Name = "btnRestoreEEPROMFromHex";
            this.btnRestoreEEPROMFromHex.UseVisualStyleBackColor = true;
            this.btnRestoreEEPROMFromHex.Click += new global::System.EventHandler(this.btnRestoreEEPROMFromHex_Click);
            // 
            // btnBackupEEPROMToHex
            // 
            resources.ApplyResources(this.btnBackupEEPROMToHex, "btnBackupEEPROMToHex");
            this.btnBackupEEPROMToHex.Name = "btnBackupEEPROMToHex";
            this.btnBackupEEPROMToHex.UseVisualStyleBackColor = true;
            this.btnBackupEEPROMToHex.Click += new global::System.EventHandler(this.btnBackupEEPROMToHex_Click);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new global::System.EventHandler(this.btnNewConfig_Click);
            // 
            // btnAbout
            // 
            resources.ApplyResources(this.btnAbout, "btnAbout");
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new global::System.EventHandler(this.btnAbout_Click);
            // 
            // btnDeviceReset
            // 
            resources.ApplyResources(this.btnDeviceReset, "btnDeviceReset");
            this.btnDeviceReset.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this.btnDeviceReset.Name = "btnDeviceReset";
            this.btnDeviceReset.UseVisualStyleBackColor = true;
            this.btnDeviceReset.Click += new global::System.EventHandler(this.btnDeviceReset_click);
            // 
            // cbLiveUpdate
            // 
            resources.ApplyResources(this.cbLiveUpdate, "cbLiveUpdate");
            this.cbLiveUpdate.Name = "cbLiveUpdate";
            this.cbLiveUpdate.UseVisualStyleBackColor = true;
            this.cbLiveUpdate.CheckedChanged += new global::System.EventHandler(this.cbLiveUpdate_CheckedChanged);
            // 
            // gbLiveCommands
            // 
            resources.ApplyResources(this.gbLiveCommands, "gbLiveCommands");
            this.gbLiveCommands.Controls.Add(this.button1);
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
            this.gbLiveCommands.Name = "gbLiveCommands";
            this.gbLiveCommands.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new global::System.EventHandler(this.btnDeviceACK_click);
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.idiomaToolStripMenuItem,
            this.comunicacionesToolStripMenuItem,
            this.ayudaToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.nuevoToolStripMenuItem,
            this.abrirToolStripMenuItem,
            this.guardarToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.salirToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // nuevoToolStripMenuItem
            // 
            resources.ApplyResources(this.nuevoToolStripMenuItem, "nuevoToolStripMenuItem");
            this.nuevoToolStripMenuItem.Name = "nuevoToolStripMenuItem";
            this.nuevoToolStripMenuItem.Click += new global::System.EventHandler(this.btnNewConfig_Click);
            // 
            // abrirToolStripMenuItem
            // 
            resources.ApplyResources(this.abrirToolStripMenuItem, "abrirToolStripMenuItem");
            this.abrirToolStripMenuItem.Name = "abrirToolStripMenuItem";
            this.abrirToolStripMenuItem.Click += new global::System.EventHandler(this.loadButton_Click);
            // 
            // guardarToolStripMenuItem
            // 
            resources.ApplyResources(this.guardarToolStripMenuItem, "guardarToolStripMenuItem");
            this.guardarToolStripMenuItem.Name = "guardarToolStripMenuItem";
            this.guardarToolStripMenuItem.Click += new global::System.EventHandler(this.saveButton_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Click += new global::System.EventHandler(this.saveAsButton_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // salirToolStripMenuItem
            // 
            resources.ApplyResources(this.salirToolStripMenuItem, "salirToolStripMenuItem");
            this.salirToolStripMenuItem.Name = "salirToolStripMenuItem";
            this.salirToolStripMenuItem.Click += new global::System.EventHandler(this.MnuFileExit_Click);
            // 
            // idiomaToolStripMenuItem
            // 
            resources.ApplyResources(this.idiomaToolStripMenuItem, "idiomaToolStripMenuItem");
            this.idiomaToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.spanishToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
            // 
            // spanishToolStripMenuItem
            // 
            resources.ApplyResources(this.spanishToolStripMenuItem, "spanishToolStripMenuItem");
            this.spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            this.spanishToolStripMenuItem.Click += new global::System.EventHandler(this.MnuLanguage_Click);
            // 
            // englishToolStripMenuItem
            // 
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Click += new global::System.EventHandler(this.MnuLanguage_Click);
            // 
            // comunicacionesToolStripMenuItem
            // 
            resources.ApplyResources(this.comunicacionesToolStripMenuItem, "comunicacionesToolStripMenuItem");
            this.comunicacionesToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.conectarToolStripMenuItem,
            this.desconectarToolStripMenuItem,
            this.ajustesToolStripMenuItem});
            this.comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
            // 
            // conectarToolStripMenuItem
            // 
            resources.ApplyResources(this.conectarToolStripMenuItem, "conectarToolStripMenuItem");
            this.conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
            this.conectarToolStripMenuItem.Click += new global::System.EventHandler(this.MnuFileConnect_Click);
            // 
            // desconectarToolStripMenuItem
            // 
            resources.ApplyResources(this.desconectarToolStripMenuItem, "desconectarToolStripMenuItem");
            this.desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
            this.desconectarToolStripMenuItem.Click += new global::System.EventHandler(this.MnuFileDisConnect_Click);
            // 
            // ajustesToolStripMenuItem
            // 
            resources.ApplyResources(this.ajustesToolStripMenuItem, "ajustesToolStripMenuItem");
            this.ajustesToolStripMenuItem.Name = "ajustesToolStripMenuItem";
            this.ajustesToolStripMenuItem.Click += new global::System.EventHandler(this.MnuFileSettings_Click);
            // 
            // ayudaToolStripMenuItem
            // 
            resources.ApplyResources(this.ayudaToolStripMenuItem, "ayudaToolStripMenuItem");
            this.ayudaToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.showHelpPanelToolStripMenuItem,
            this.acercaDeToolStripMenuItem});
            this.ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            // 
            // showHelpPanelToolStripMenuItem
            // 
            resources.ApplyResources(this.showHelpPanelToolStripMenuItem, "showHelpPanelToolStripMenuItem");
            this.showHelpPanelToolStripMenuItem.Name = "showHelpPanelToolStripMenuItem";
            this.showHelpPanelToolStripMenuItem.Click += new global::System.EventHandler(this.MnuHelpShowPanel_Click);
            // 
            // acercaDeToolStripMenuItem
            // 
            resources.ApplyResources(this.acercaDeToolStripMenuItem, "acercaDeToolStripMenuItem");
            this.acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
            this.acercaDeToolStripMenuItem.Click += new global::System.EventHandler(this.btnAbout_Click);
            // 
            // lblCurrentFile
            // 
            resources.ApplyResources(this.lblCurrentFile, "lblCurrentFile");
            this.lblCurrentFile.Name = "lblCurrentFile";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label84
            // 
            resources.ApplyResources(this.label84, "label84");
            this.label84.Name = "label84";
            // 
            // cbGralModeUART2
            // 
            resources.ApplyResources(this.cbGralModeUART2, "cbGralModeUART2");
            this.cbGralModeUART2.FormattingEnabled = true;
            this.cbGralModeUART2.Items.AddRange(new object[] {
            resources.GetString("cbGralModeUART2.Items"),
            resources.GetString("cbGralModeUART2.Items1")});
            this.cbGralModeUART2.Name = "cbGralModeUART2";
            // 
            // MultinV5
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label9);
            this.Controls.Add(this.lblCurrentFile);
            this.Controls.Add(this.gbLiveCommands);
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
            this.Name = "MultinV5";
            this.Load += new global::System.EventHandler(this.MultinV5_Load);
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.tabPageRPMs.ResumeLayout(false);
            this.tabPageRPMs.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMSPRPM)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMOSRPM)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMPpt)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMSPDelay)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMEngineOnRPM)).EndInit();
            this.gb1WireLiveUpdates.ResumeLayout(false);
            this.gb1WireLiveUpdates.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMShutdownCoilMaxTime)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMOSDelay)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudRPMEngineOnDelay)).EndInit();
            this.tabPageGenerales.ResumeLayout(false);
            this.tabPageGenerales.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGrallocalORSLenght)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGralBaudRateUART2)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGralBaudRateUART1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudGral_MBS_Address)).EndInit();
            this.gbGeneralLiveUpdates.ResumeLayout(false);
            this.gbGeneralLiveUpdates.PerformLayout();
            this.tabConfig.ResumeLayout(false);
            this.tabPageDigital.ResumeLayout(false);
            this.tabPageDigital.PerformLayout();
            this.gbDigitalLiveUpdates.ResumeLayout(false);
            this.gbDigitalLiveUpdates.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudDigShutdownDelay)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudDigAlarmDelay)).EndInit();
            this.tabPageAnalog.ResumeLayout(false);
            this.tabPageAnalog.PerformLayout();
            this.gbAnalogLiveUpdates.ResumeLayout(false);
            this.gbAnalogLiveUpdates.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP5)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP5)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP5)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP5)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP4)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP4)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP4)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP4)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP3)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP2)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP3)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP3)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdownSP0)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShtdwnSP0)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarmSP0)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarmSP0)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaRangeUp)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaRangeDown)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowShutdown)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaADCDown)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighShutdown)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaADCUp)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaLowAlarm)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaHighAlarm)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaShutdownDelay)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.nudAnaAlarmDelay)).EndInit();
            this.gbLiveCommands.ResumeLayout(false);
            this.gbLiveCommands.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
