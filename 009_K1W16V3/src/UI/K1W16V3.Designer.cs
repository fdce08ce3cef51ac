namespace K1W16V3.UI
{
    partial class K1W16V3
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(K1W16V3));
            stsMain = new System.Windows.Forms.StatusStrip();
            stsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            buttonSettings = new System.Windows.Forms.Button();
            buttonConnect = new System.Windows.Forms.Button();
            buttonDisconnect = new System.Windows.Forms.Button();
            btnRefresh = new System.Windows.Forms.Button();
            progressBar1 = new System.Windows.Forms.ProgressBar();
            tabPage1Wire = new System.Windows.Forms.TabPage();
            gb1WireLiveUpdates = new System.Windows.Forms.GroupBox();
            label81 = new System.Windows.Forms.Label();
            label84 = new System.Windows.Forms.Label();
            label83 = new System.Windows.Forms.Label();
            lbl1WDSCntrOK = new System.Windows.Forms.Label();
            label82 = new System.Windows.Forms.Label();
            label64 = new System.Windows.Forms.Label();
            lbl1WValue = new System.Windows.Forms.Label();
            lbl1WDSCntrErrorABS = new System.Windows.Forms.Label();
            lbl1WStatus = new System.Windows.Forms.Label();
            label46 = new System.Windows.Forms.Label();
            lbl1WDebounce = new System.Windows.Forms.Label();
            lbl1WDSCntrErrorUnknown = new System.Windows.Forms.Label();
            lbl1WDebounceShutdown = new System.Windows.Forms.Label();
            label48 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            lbl1WDSCntrErrorCRC = new System.Windows.Forms.Label();
            lbl1WtmrCoil = new System.Windows.Forms.Label();
            label54 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            lbl1WDSCntrErrorNotReady = new System.Windows.Forms.Label();
            lbl1WDebounceReadError = new System.Windows.Forms.Label();
            lbl1WDSCntrErrorNotPresent = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            lbl1WDSCntrErrorVcc = new System.Windows.Forms.Label();
            lbl1WSupplyStatus = new System.Windows.Forms.Label();
            lbl1WDSCntrErrorIllegalTemp = new System.Windows.Forms.Label();
            label62 = new System.Windows.Forms.Label();
            label59 = new System.Windows.Forms.Label();
            label61 = new System.Windows.Forms.Label();
            label60 = new System.Windows.Forms.Label();
            label56 = new System.Windows.Forms.Label();
            nud1WErrorValue = new System.Windows.Forms.NumericUpDown();
            label55 = new System.Windows.Forms.Label();
            nud1WOffset = new System.Windows.Forms.NumericUpDown();
            label2 = new System.Windows.Forms.Label();
            nud1WShutdownCoilTime = new System.Windows.Forms.NumericUpDown();
            cb1WEnabled = new System.Windows.Forms.CheckBox();
            label45 = new System.Windows.Forms.Label();
            label40 = new System.Windows.Forms.Label();
            tb1WName = new System.Windows.Forms.TextBox();
            label39 = new System.Windows.Forms.Label();
            nud1WLowShutdownLevel = new System.Windows.Forms.NumericUpDown();
            label38 = new System.Windows.Forms.Label();
            nud1WLowAlarmLevel = new System.Windows.Forms.NumericUpDown();
            label37 = new System.Windows.Forms.Label();
            nud1WHighAlarmLevel = new System.Windows.Forms.NumericUpDown();
            label36 = new System.Windows.Forms.Label();
            nud1WHighShutdownLevel = new System.Windows.Forms.NumericUpDown();
            label31 = new System.Windows.Forms.Label();
            cb1WSelectedChannel = new System.Windows.Forms.ComboBox();
            label17 = new System.Windows.Forms.Label();
            cb1WAlarmLevel = new System.Windows.Forms.ComboBox();
            label26 = new System.Windows.Forms.Label();
            label28 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label30 = new System.Windows.Forms.Label();
            cb1WSensorType = new System.Windows.Forms.ComboBox();
            nud1WShutdownDelay = new System.Windows.Forms.NumericUpDown();
            nud1WAlarmDelay = new System.Windows.Forms.NumericUpDown();
            tabPageGenerales = new System.Windows.Forms.TabPage();
            label77 = new System.Windows.Forms.Label();
            nudGralIntDisp1 = new System.Windows.Forms.NumericUpDown();
            label58 = new System.Windows.Forms.Label();
            gbGeneralLiveUpdates = new System.Windows.Forms.GroupBox();
            cntrMB_CRCNOK = new System.Windows.Forms.TextBox();
            cntrMB_PTS = new System.Windows.Forms.TextBox();
            cntrMB_WA = new System.Windows.Forms.TextBox();
            cntrMB_NMA = new System.Windows.Forms.TextBox();
            cntrMB_IA = new System.Windows.Forms.TextBox();
            cntrMB_OK = new System.Windows.Forms.TextBox();
            lblMBcntr1 = new System.Windows.Forms.Label();
            lblMBcntr2 = new System.Windows.Forms.Label();
            lblMBcntr3 = new System.Windows.Forms.Label();
            lblMBcntr4 = new System.Windows.Forms.Label();
            lblMBcntr5 = new System.Windows.Forms.Label();
            lblMBcntr6 = new System.Windows.Forms.Label();
            nudGralTdisplay = new System.Windows.Forms.NumericUpDown();
            cbDisplayEnabled = new System.Windows.Forms.CheckBox();
            label57 = new System.Windows.Forms.Label();
            cbGralAutoDetectSensors = new System.Windows.Forms.CheckBox();
            cbGralAlarmLatching = new System.Windows.Forms.CheckBox();
            lblGralAlarmLatching = new System.Windows.Forms.Label();
            cbGralSPBaudRate = new System.Windows.Forms.ComboBox();
            label8 = new System.Windows.Forms.Label();
            label63 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            nudGralMBAddress = new System.Windows.Forms.NumericUpDown();
            lblBID = new System.Windows.Forms.Label();
            lblSID = new System.Windows.Forms.Label();
            Ind_BID = new System.Windows.Forms.Label();
            Ind_SID = new System.Windows.Forms.Label();
            tabConfig = new System.Windows.Forms.TabControl();
            tabPageAnalog = new System.Windows.Forms.TabPage();
            label21 = new System.Windows.Forms.Label();
            cbAnaEnabled = new System.Windows.Forms.CheckBox();
            gbAnalogLiveUpdates = new System.Windows.Forms.GroupBox();
            lblAnaTmrCoil = new System.Windows.Forms.Label();
            lblAnaTmrShutdown = new System.Windows.Forms.Label();
            lblAnaTmrAlarma = new System.Windows.Forms.Label();
            lblAnaStatus = new System.Windows.Forms.Label();
            label78 = new System.Windows.Forms.Label();
            label52 = new System.Windows.Forms.Label();
            label42 = new System.Windows.Forms.Label();
            label51 = new System.Windows.Forms.Label();
            label50 = new System.Windows.Forms.Label();
            lblAnaValue = new System.Windows.Forms.Label();
            label49 = new System.Windows.Forms.Label();
            lblAnaADCCValue = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            nudAnaRangeUp = new System.Windows.Forms.NumericUpDown();
            label34 = new System.Windows.Forms.Label();
            nudAnaRangeDown = new System.Windows.Forms.NumericUpDown();
            label14 = new System.Windows.Forms.Label();
            label35 = new System.Windows.Forms.Label();
            label75 = new System.Windows.Forms.Label();
            nudAnaLowShutdown = new System.Windows.Forms.NumericUpDown();
            nudAnaADCDown = new System.Windows.Forms.NumericUpDown();
            nudAnaHighShtdwn = new System.Windows.Forms.NumericUpDown();
            label76 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            nudAnaADCUp = new System.Windows.Forms.NumericUpDown();
            label18 = new System.Windows.Forms.Label();
            nudAnaLowAlarm = new System.Windows.Forms.NumericUpDown();
            nudAnaHighAlarm = new System.Windows.Forms.NumericUpDown();
            label16 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            cbAnaSelectedChannel = new System.Windows.Forms.ComboBox();
            label12 = new System.Windows.Forms.Label();
            nudAnaShutdownCoilTime = new System.Windows.Forms.NumericUpDown();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            tbAnaName = new System.Windows.Forms.TextBox();
            cbAnaAlarmType = new System.Windows.Forms.ComboBox();
            nudAnaShutdownDelay = new System.Windows.Forms.NumericUpDown();
            nudAnaAlarmDelay = new System.Windows.Forms.NumericUpDown();
            tabPageDigital = new System.Windows.Forms.TabPage();
            label23 = new System.Windows.Forms.Label();
            cbDigEnabled = new System.Windows.Forms.CheckBox();
            gbDigitalLiveUpdates = new System.Windows.Forms.GroupBox();
            lblDigtmrRl = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            lblDigtmrSd = new System.Windows.Forms.Label();
            label24 = new System.Windows.Forms.Label();
            lblDigtmrAl = new System.Windows.Forms.Label();
            label27 = new System.Windows.Forms.Label();
            lblDigStatus = new System.Windows.Forms.Label();
            label33 = new System.Windows.Forms.Label();
            lblDigValue = new System.Windows.Forms.Label();
            label43 = new System.Windows.Forms.Label();
            groupBox5 = new System.Windows.Forms.GroupBox();
            cbDigContactType = new System.Windows.Forms.ComboBox();
            label53 = new System.Windows.Forms.Label();
            label73 = new System.Windows.Forms.Label();
            cbDigitalSelectedChannel = new System.Windows.Forms.ComboBox();
            label74 = new System.Windows.Forms.Label();
            nudDigShutdownCoilTime = new System.Windows.Forms.NumericUpDown();
            label79 = new System.Windows.Forms.Label();
            label80 = new System.Windows.Forms.Label();
            label85 = new System.Windows.Forms.Label();
            label86 = new System.Windows.Forms.Label();
            label87 = new System.Windows.Forms.Label();
            tbDigName = new System.Windows.Forms.TextBox();
            cbDigAlarmLevel = new System.Windows.Forms.ComboBox();
            nudDigShutdownDelay = new System.Windows.Forms.NumericUpDown();
            nudDigAlarmDelay = new System.Windows.Forms.NumericUpDown();
            btnSendConfigToDevice = new System.Windows.Forms.Button();
            btnReadFromDevice = new System.Windows.Forms.Button();
            btnLoadFromFile = new System.Windows.Forms.Button();
            btnSaveToFile = new System.Windows.Forms.Button();
            btnDeviceForceDefaults = new System.Windows.Forms.Button();
            btnDeviceSaveConfigEEPROM = new System.Windows.Forms.Button();
            btnDeviceForceReadEepromCfg = new System.Windows.Forms.Button();
            btnRestoreEEPROMFromHex = new System.Windows.Forms.Button();
            btnBackupEEPROMToHex = new System.Windows.Forms.Button();
            btnNew = new System.Windows.Forms.Button();
            btnAbout = new System.Windows.Forms.Button();
            btnDeviceReset = new System.Windows.Forms.Button();
            cbLiveUpdate = new System.Windows.Forms.CheckBox();
            gbLiveCommands = new System.Windows.Forms.GroupBox();
            button1 = new System.Windows.Forms.Button();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            nuevoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            abrirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            guardarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            salirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            idiomaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            spanishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            comunicacionesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            conectarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            desconectarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ajustesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ayudaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            showHelpPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            acercaDeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            lblCurrentFile = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            stsMain.SuspendLayout();
            tabPage1Wire.SuspendLayout();
            gb1WireLiveUpdates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nud1WErrorValue).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WOffset).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WShutdownCoilTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WLowShutdownLevel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WLowAlarmLevel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WHighAlarmLevel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WHighShutdownLevel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WShutdownDelay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nud1WAlarmDelay).BeginInit();
            tabPageGenerales.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudGralIntDisp1).BeginInit();
            gbGeneralLiveUpdates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudGralTdisplay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudGralMBAddress).BeginInit();
            tabConfig.SuspendLayout();
            tabPageAnalog.SuspendLayout();
            gbAnalogLiveUpdates.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudAnaRangeUp).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaRangeDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaLowShutdown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaADCDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaHighShtdwn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaADCUp).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaLowAlarm).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaHighAlarm).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaShutdownCoilTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaShutdownDelay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaAlarmDelay).BeginInit();
            tabPageDigital.SuspendLayout();
            gbDigitalLiveUpdates.SuspendLayout();
            groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudDigShutdownCoilTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudDigShutdownDelay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudDigAlarmDelay).BeginInit();
            gbLiveCommands.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // stsMain
            // 
            resources.ApplyResources(stsMain, "stsMain");
            stsMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { stsLabel });
            stsMain.Name = "stsMain";
            // 
            // stsLabel
            // 
            resources.ApplyResources(stsLabel, "stsLabel");
            stsLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            stsLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            stsLabel.Name = "stsLabel";
            // 
            // buttonSettings
            // 
            resources.ApplyResources(buttonSettings, "buttonSettings");
            buttonSettings.Name = "buttonSettings";
            buttonSettings.UseVisualStyleBackColor = true;
            buttonSettings.Click += MnuFileSettings_Click;
            // 
            // buttonConnect
            // 
            resources.ApplyResources(buttonConnect, "buttonConnect");
            buttonConnect.Name = "buttonConnect";
            buttonConnect.UseVisualStyleBackColor = true;
            buttonConnect.Click += MnuFileConnect_Click;
            // 
            // buttonDisconnect
            // 
            resources.ApplyResources(buttonDisconnect, "buttonDisconnect");
            buttonDisconnect.Name = "buttonDisconnect";
            buttonDisconnect.UseVisualStyleBackColor = true;
            buttonDisconnect.Click += MnuFileDisConnect_Click;
            // 
            // btnRefresh
            // 
            resources.ApplyResources(btnRefresh, "btnRefresh");
            btnRefresh.Name = "btnRefresh";
            btnRefresh.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.Name = "progressBar1";
            // 
            // tabPage1Wire
            // 
            resources.ApplyResources(tabPage1Wire, "tabPage1Wire");
            tabPage1Wire.Controls.Add(gb1WireLiveUpdates);
            tabPage1Wire.Controls.Add(label56);
            tabPage1Wire.Controls.Add(nud1WErrorValue);
            tabPage1Wire.Controls.Add(label55);
            tabPage1Wire.Controls.Add(nud1WOffset);
            tabPage1Wire.Controls.Add(label2);
            tabPage1Wire.Controls.Add(nud1WShutdownCoilTime);
            tabPage1Wire.Controls.Add(cb1WEnabled);
            tabPage1Wire.Controls.Add(label45);
            tabPage1Wire.Controls.Add(label40);
            tabPage1Wire.Controls.Add(tb1WName);
            tabPage1Wire.Controls.Add(label39);
            tabPage1Wire.Controls.Add(nud1WLowShutdownLevel);
            tabPage1Wire.Controls.Add(label38);
            tabPage1Wire.Controls.Add(nud1WLowAlarmLevel);
            tabPage1Wire.Controls.Add(label37);
            tabPage1Wire.Controls.Add(nud1WHighAlarmLevel);
            tabPage1Wire.Controls.Add(label36);
            tabPage1Wire.Controls.Add(nud1WHighShutdownLevel);
            tabPage1Wire.Controls.Add(label31);
            tabPage1Wire.Controls.Add(cb1WSelectedChannel);
            tabPage1Wire.Controls.Add(label17);
            tabPage1Wire.Controls.Add(cb1WAlarmLevel);
            tabPage1Wire.Controls.Add(label26);
            tabPage1Wire.Controls.Add(label28);
            tabPage1Wire.Controls.Add(label29);
            tabPage1Wire.Controls.Add(label30);
            tabPage1Wire.Controls.Add(cb1WSensorType);
            tabPage1Wire.Controls.Add(nud1WShutdownDelay);
            tabPage1Wire.Controls.Add(nud1WAlarmDelay);
            tabPage1Wire.Name = "tabPage1Wire";
            tabPage1Wire.UseVisualStyleBackColor = true;
            // 
            // gb1WireLiveUpdates
            // 
            resources.ApplyResources(gb1WireLiveUpdates, "gb1WireLiveUpdates");
            gb1WireLiveUpdates.Controls.Add(label81);
            gb1WireLiveUpdates.Controls.Add(label84);
            gb1WireLiveUpdates.Controls.Add(label83);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrOK);
            gb1WireLiveUpdates.Controls.Add(label82);
            gb1WireLiveUpdates.Controls.Add(label64);
            gb1WireLiveUpdates.Controls.Add(lbl1WValue);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrErrorABS);
            gb1WireLiveUpdates.Controls.Add(lbl1WStatus);
            gb1WireLiveUpdates.Controls.Add(label46);
            gb1WireLiveUpdates.Controls.Add(lbl1WDebounce);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrErrorUnknown);
            gb1WireLiveUpdates.Controls.Add(lbl1WDebounceShutdown);
            gb1WireLiveUpdates.Controls.Add(label48);
            gb1WireLiveUpdates.Controls.Add(label4);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrErrorCRC);
            gb1WireLiveUpdates.Controls.Add(lbl1WtmrCoil);
            gb1WireLiveUpdates.Controls.Add(label54);
            gb1WireLiveUpdates.Controls.Add(label6);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrErrorNotReady);
            gb1WireLiveUpdates.Controls.Add(lbl1WDebounceReadError);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrErrorNotPresent);
            gb1WireLiveUpdates.Controls.Add(label3);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrErrorVcc);
            gb1WireLiveUpdates.Controls.Add(lbl1WSupplyStatus);
            gb1WireLiveUpdates.Controls.Add(lbl1WDSCntrErrorIllegalTemp);
            gb1WireLiveUpdates.Controls.Add(label62);
            gb1WireLiveUpdates.Controls.Add(label59);
            gb1WireLiveUpdates.Controls.Add(label61);
            gb1WireLiveUpdates.Controls.Add(label60);
            gb1WireLiveUpdates.Name = "gb1WireLiveUpdates";
            gb1WireLiveUpdates.TabStop = false;
            // 
            // label81
            // 
            resources.ApplyResources(label81, "label81");
            label81.Name = "label81";
            // 
            // label84
            // 
            resources.ApplyResources(label84, "label84");
            label84.Name = "label84";
            // 
            // label83
            // 
            resources.ApplyResources(label83, "label83");
            label83.Name = "label83";
            // 
            // lbl1WDSCntrOK
            // 
            resources.ApplyResources(lbl1WDSCntrOK, "lbl1WDSCntrOK");
            lbl1WDSCntrOK.Name = "lbl1WDSCntrOK";
            // 
            // label82
            // 
            resources.ApplyResources(label82, "label82");
            label82.Name = "label82";
            // 
            // label64
            // 
            resources.ApplyResources(label64, "label64");
            label64.Name = "label64";
            // 
            // lbl1WValue
            // 
            resources.ApplyResources(lbl1WValue, "lbl1WValue");
            lbl1WValue.Name = "lbl1WValue";
            // 
            // lbl1WDSCntrErrorABS
            // 
            resources.ApplyResources(lbl1WDSCntrErrorABS, "lbl1WDSCntrErrorABS");
            lbl1WDSCntrErrorABS.Name = "lbl1WDSCntrErrorABS";
            // 
            // lbl1WStatus
            // 
            resources.ApplyResources(lbl1WStatus, "lbl1WStatus");
            lbl1WStatus.Name = "lbl1WStatus";
            // 
            // label46
            // 
            resources.ApplyResources(label46, "label46");
            label46.Name = "label46";
            // 
            // lbl1WDebounce
            // 
            resources.ApplyResources(lbl1WDebounce, "lbl1WDebounce");
            lbl1WDebounce.Name = "lbl1WDebounce";
            // 
            // lbl1WDSCntrErrorUnknown
            // 
            resources.ApplyResources(lbl1WDSCntrErrorUnknown, "lbl1WDSCntrErrorUnknown");
            lbl1WDSCntrErrorUnknown.Name = "lbl1WDSCntrErrorUnknown";
            // 
            // lbl1WDebounceShutdown
            // 
            resources.ApplyResources(lbl1WDebounceShutdown, "lbl1WDebounceShutdown");
            lbl1WDebounceShutdown.Name = "lbl1WDebounceShutdown";
            // 
            // label48
            // 
            resources.ApplyResources(label48, "label48");
            label48.Name = "label48";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // lbl1WDSCntrErrorCRC
            // 
            resources.ApplyResources(lbl1WDSCntrErrorCRC, "lbl1WDSCntrErrorCRC");
            lbl1WDSCntrErrorCRC.Name = "lbl1WDSCntrErrorCRC";
            // 
            // lbl1WtmrCoil
            // 
            resources.ApplyResources(lbl1WtmrCoil, "lbl1WtmrCoil");
            lbl1WtmrCoil.Name = "lbl1WtmrCoil";
            // 
            // label54
            // 
            resources.ApplyResources(label54, "label54");
            label54.Name = "label54";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // lbl1WDSCntrErrorNotReady
            // 
            resources.ApplyResources(lbl1WDSCntrErrorNotReady, "lbl1WDSCntrErrorNotReady");
            lbl1WDSCntrErrorNotReady.Name = "lbl1WDSCntrErrorNotReady";
            // 
            // lbl1WDebounceReadError
            // 
            resources.ApplyResources(lbl1WDebounceReadError, "lbl1WDebounceReadError");
            lbl1WDebounceReadError.Name = "lbl1WDebounceReadError";
            // 
            // lbl1WDSCntrErrorNotPresent
            // 
            resources.ApplyResources(lbl1WDSCntrErrorNotPresent, "lbl1WDSCntrErrorNotPresent");
            lbl1WDSCntrErrorNotPresent.Name = "lbl1WDSCntrErrorNotPresent";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // lbl1WDSCntrErrorVcc
            // 
            resources.ApplyResources(lbl1WDSCntrErrorVcc, "lbl1WDSCntrErrorVcc");
            lbl1WDSCntrErrorVcc.Name = "lbl1WDSCntrErrorVcc";
            // 
            // lbl1WSupplyStatus
            // 
            resources.ApplyResources(lbl1WSupplyStatus, "lbl1WSupplyStatus");
            lbl1WSupplyStatus.Name = "lbl1WSupplyStatus";
            // 
            // lbl1WDSCntrErrorIllegalTemp
            // 
            resources.ApplyResources(lbl1WDSCntrErrorIllegalTemp, "lbl1WDSCntrErrorIllegalTemp");
            lbl1WDSCntrErrorIllegalTemp.Name = "lbl1WDSCntrErrorIllegalTemp";
            // 
            // label62
            // 
            resources.ApplyResources(label62, "label62");
            label62.Name = "label62";
            // 
            // label59
            // 
            resources.ApplyResources(label59, "label59");
            label59.Name = "label59";
            // 
            // label61
            // 
            resources.ApplyResources(label61, "label61");
            label61.Name = "label61";
            // 
            // label60
            // 
            resources.ApplyResources(label60, "label60");
            label60.Name = "label60";
            // 
            // label56
            // 
            resources.ApplyResources(label56, "label56");
            label56.Name = "label56";
            // 
            // nud1WErrorValue
            // 
            resources.ApplyResources(nud1WErrorValue, "nud1WErrorValue");
            nud1WErrorValue.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nud1WErrorValue.Minimum = new decimal(new int[] { 255, 0, 0, int.MinValue });
            nud1WErrorValue.Name = "nud1WErrorValue";
            nud1WErrorValue.Value = new decimal(new int[] { 255, 0, 0, int.MinValue });
            nud1WErrorValue.ValueChanged += OnConfigurationChanged;
            // 
            // label55
            // 
            resources.ApplyResources(label55, "label55");
            label55.Name = "label55";
            // 
            // nud1WOffset
            // 
            resources.ApplyResources(nud1WOffset, "nud1WOffset");
            nud1WOffset.DecimalPlaces = 1;
            nud1WOffset.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nud1WOffset.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nud1WOffset.Minimum = new decimal(new int[] { 10, 0, 0, int.MinValue });
            nud1WOffset.Name = "nud1WOffset";
            nud1WOffset.ValueChanged += OnConfigurationChanged;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // nud1WShutdownCoilTime
            // 
            resources.ApplyResources(nud1WShutdownCoilTime, "nud1WShutdownCoilTime");
            nud1WShutdownCoilTime.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nud1WShutdownCoilTime.Name = "nud1WShutdownCoilTime";
            nud1WShutdownCoilTime.Value = new decimal(new int[] { 5, 0, 0, 0 });
            nud1WShutdownCoilTime.ValueChanged += OnConfigurationChanged;
            // 
            // cb1WEnabled
            // 
            resources.ApplyResources(cb1WEnabled, "cb1WEnabled");
            cb1WEnabled.Name = "cb1WEnabled";
            cb1WEnabled.UseVisualStyleBackColor = true;
            cb1WEnabled.CheckedChanged += OnConfigurationChanged;
            // 
            // label45
            // 
            resources.ApplyResources(label45, "label45");
            label45.Name = "label45";
            // 
            // label40
            // 
            resources.ApplyResources(label40, "label40");
            label40.Name = "label40";
            // 
            // tb1WName
            // 
            resources.ApplyResources(tb1WName, "tb1WName");
            tb1WName.Name = "tb1WName";
            tb1WName.TextChanged += OnConfigurationChanged;
            // 
            // label39
            // 
            resources.ApplyResources(label39, "label39");
            label39.Name = "label39";
            // 
            // nud1WLowShutdownLevel
            // 
            resources.ApplyResources(nud1WLowShutdownLevel, "nud1WLowShutdownLevel");
            nud1WLowShutdownLevel.DecimalPlaces = 1;
            nud1WLowShutdownLevel.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nud1WLowShutdownLevel.Maximum = new decimal(new int[] { 125, 0, 0, 0 });
            nud1WLowShutdownLevel.Minimum = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nud1WLowShutdownLevel.Name = "nud1WLowShutdownLevel";
            nud1WLowShutdownLevel.Value = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nud1WLowShutdownLevel.ValueChanged += OnConfigurationChanged;
            // 
            // label38
            // 
            resources.ApplyResources(label38, "label38");
            label38.Name = "label38";
            // 
            // nud1WLowAlarmLevel
            // 
            resources.ApplyResources(nud1WLowAlarmLevel, "nud1WLowAlarmLevel");
            nud1WLowAlarmLevel.DecimalPlaces = 1;
            nud1WLowAlarmLevel.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nud1WLowAlarmLevel.Maximum = new decimal(new int[] { 125, 0, 0, 0 });
            nud1WLowAlarmLevel.Minimum = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nud1WLowAlarmLevel.Name = "nud1WLowAlarmLevel";
            nud1WLowAlarmLevel.Value = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nud1WLowAlarmLevel.ValueChanged += OnConfigurationChanged;
            // 
            // label37
            // 
            resources.ApplyResources(label37, "label37");
            label37.Name = "label37";
            // 
            // nud1WHighAlarmLevel
            // 
            resources.ApplyResources(nud1WHighAlarmLevel, "nud1WHighAlarmLevel");
            nud1WHighAlarmLevel.DecimalPlaces = 1;
            nud1WHighAlarmLevel.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nud1WHighAlarmLevel.Maximum = new decimal(new int[] { 125, 0, 0, 0 });
            nud1WHighAlarmLevel.Minimum = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nud1WHighAlarmLevel.Name = "nud1WHighAlarmLevel";
            nud1WHighAlarmLevel.Value = new decimal(new int[] { 65, 0, 0, 0 });
            nud1WHighAlarmLevel.ValueChanged += OnConfigurationChanged;
            // 
            // label36
            // 
            resources.ApplyResources(label36, "label36");
            label36.Name = "label36";
            // 
            // nud1WHighShutdownLevel
            // 
            resources.ApplyResources(nud1WHighShutdownLevel, "nud1WHighShutdownLevel");
            nud1WHighShutdownLevel.DecimalPlaces = 1;
            nud1WHighShutdownLevel.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nud1WHighShutdownLevel.Maximum = new decimal(new int[] { 125, 0, 0, 0 });
            nud1WHighShutdownLevel.Minimum = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nud1WHighShutdownLevel.Name = "nud1WHighShutdownLevel";
            nud1WHighShutdownLevel.Value = new decimal(new int[] { 72, 0, 0, 0 });
            nud1WHighShutdownLevel.ValueChanged += OnConfigurationChanged;
            // 
            // label31
            // 
            resources.ApplyResources(label31, "label31");
            label31.Name = "label31";
            // 
            // cb1WSelectedChannel
            // 
            resources.ApplyResources(cb1WSelectedChannel, "cb1WSelectedChannel");
            cb1WSelectedChannel.FormattingEnabled = true;
            cb1WSelectedChannel.Items.AddRange(new object[] { resources.GetString("cb1WSelectedChannel.Items"), resources.GetString("cb1WSelectedChannel.Items1"), resources.GetString("cb1WSelectedChannel.Items2"), resources.GetString("cb1WSelectedChannel.Items3"), resources.GetString("cb1WSelectedChannel.Items4"), resources.GetString("cb1WSelectedChannel.Items5"), resources.GetString("cb1WSelectedChannel.Items6"), resources.GetString("cb1WSelectedChannel.Items7"), resources.GetString("cb1WSelectedChannel.Items8"), resources.GetString("cb1WSelectedChannel.Items9"), resources.GetString("cb1WSelectedChannel.Items10"), resources.GetString("cb1WSelectedChannel.Items11"), resources.GetString("cb1WSelectedChannel.Items12"), resources.GetString("cb1WSelectedChannel.Items13"), resources.GetString("cb1WSelectedChannel.Items14"), resources.GetString("cb1WSelectedChannel.Items15") });
            cb1WSelectedChannel.Name = "cb1WSelectedChannel";
            cb1WSelectedChannel.SelectedIndexChanged += cb1WSelectedChannel_SelectedIndexChanged;
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // cb1WAlarmLevel
            // 
            resources.ApplyResources(cb1WAlarmLevel, "cb1WAlarmLevel");
            cb1WAlarmLevel.FormattingEnabled = true;
            cb1WAlarmLevel.Items.AddRange(new object[] { resources.GetString("cb1WAlarmLevel.Items"), resources.GetString("cb1WAlarmLevel.Items1"), resources.GetString("cb1WAlarmLevel.Items2") });
            cb1WAlarmLevel.Name = "cb1WAlarmLevel";
            cb1WAlarmLevel.SelectedIndexChanged += OnConfigurationChanged;
            // 
            // label26
            // 
            resources.ApplyResources(label26, "label26");
            label26.Name = "label26";
            // 
            // label28
            // 
            resources.ApplyResources(label28, "label28");
            label28.Name = "label28";
            // 
            // label29
            // 
            resources.ApplyResources(label29, "label29");
            label29.Name = "label29";
            // 
            // label30
            // 
            resources.ApplyResources(label30, "label30");
            label30.Name = "label30";
            // 
            // cb1WSensorType
            // 
            resources.ApplyResources(cb1WSensorType, "cb1WSensorType");
            cb1WSensorType.FormattingEnabled = true;
            cb1WSensorType.Items.AddRange(new object[] { resources.GetString("cb1WSensorType.Items"), resources.GetString("cb1WSensorType.Items1"), resources.GetString("cb1WSensorType.Items2"), resources.GetString("cb1WSensorType.Items3") });
            cb1WSensorType.Name = "cb1WSensorType";
            cb1WSensorType.SelectedIndexChanged += OnConfigurationChanged;
            // 
            // nud1WShutdownDelay
            // 
            resources.ApplyResources(nud1WShutdownDelay, "nud1WShutdownDelay");
            nud1WShutdownDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nud1WShutdownDelay.Name = "nud1WShutdownDelay";
            nud1WShutdownDelay.Value = new decimal(new int[] { 10, 0, 0, 0 });
            nud1WShutdownDelay.ValueChanged += OnConfigurationChanged;
            // 
            // nud1WAlarmDelay
            // 
            resources.ApplyResources(nud1WAlarmDelay, "nud1WAlarmDelay");
            nud1WAlarmDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nud1WAlarmDelay.Name = "nud1WAlarmDelay";
            nud1WAlarmDelay.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            nud1WAlarmDelay.ValueChanged += OnConfigurationChanged;
            // 
            // tabPageGenerales
            // 
            resources.ApplyResources(tabPageGenerales, "tabPageGenerales");
            tabPageGenerales.Controls.Add(label77);
            tabPageGenerales.Controls.Add(nudGralIntDisp1);
            tabPageGenerales.Controls.Add(label58);
            tabPageGenerales.Controls.Add(gbGeneralLiveUpdates);
            tabPageGenerales.Controls.Add(nudGralTdisplay);
            tabPageGenerales.Controls.Add(cbDisplayEnabled);
            tabPageGenerales.Controls.Add(label57);
            tabPageGenerales.Controls.Add(cbGralAlarmLatching);
            tabPageGenerales.Controls.Add(lblGralAlarmLatching);
            tabPageGenerales.Controls.Add(cbGralAutoDetectSensors);
            tabPageGenerales.Controls.Add(cbGralSPBaudRate);
            tabPageGenerales.Controls.Add(label8);
            tabPageGenerales.Controls.Add(label63);
            tabPageGenerales.Controls.Add(label1);
            tabPageGenerales.Controls.Add(nudGralMBAddress);
            tabPageGenerales.Name = "tabPageGenerales";
            tabPageGenerales.UseVisualStyleBackColor = true;
            // 
            // label77
            // 
            resources.ApplyResources(label77, "label77");
            label77.Name = "label77";
            // 
            // nudGralIntDisp1
            // 
            resources.ApplyResources(nudGralIntDisp1, "nudGralIntDisp1");
            nudGralIntDisp1.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            nudGralIntDisp1.Name = "nudGralIntDisp1";
            nudGralIntDisp1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudGralIntDisp1.ValueChanged += OnConfigurationChanged;
            // 
            // label58
            // 
            resources.ApplyResources(label58, "label58");
            label58.Name = "label58";
            // 
            // gbGeneralLiveUpdates
            // 
            resources.ApplyResources(gbGeneralLiveUpdates, "gbGeneralLiveUpdates");
            gbGeneralLiveUpdates.Controls.Add(cntrMB_CRCNOK);
            gbGeneralLiveUpdates.Controls.Add(cntrMB_PTS);
            gbGeneralLiveUpdates.Controls.Add(cntrMB_WA);
            gbGeneralLiveUpdates.Controls.Add(cntrMB_NMA);
            gbGeneralLiveUpdates.Controls.Add(cntrMB_IA);
            gbGeneralLiveUpdates.Controls.Add(cntrMB_OK);
            gbGeneralLiveUpdates.Controls.Add(lblMBcntr1);
            gbGeneralLiveUpdates.Controls.Add(lblMBcntr2);
            gbGeneralLiveUpdates.Controls.Add(lblMBcntr3);
            gbGeneralLiveUpdates.Controls.Add(lblMBcntr4);
            gbGeneralLiveUpdates.Controls.Add(lblMBcntr5);
            gbGeneralLiveUpdates.Controls.Add(lblMBcntr6);
            gbGeneralLiveUpdates.Name = "gbGeneralLiveUpdates";
            gbGeneralLiveUpdates.TabStop = false;
            // 
            // cntrMB_CRCNOK
            // 
            resources.ApplyResources(cntrMB_CRCNOK, "cntrMB_CRCNOK");
            cntrMB_CRCNOK.Name = "cntrMB_CRCNOK";
            // 
            // cntrMB_PTS
            // 
            resources.ApplyResources(cntrMB_PTS, "cntrMB_PTS");
            cntrMB_PTS.Name = "cntrMB_PTS";
            // 
            // cntrMB_WA
            // 
            resources.ApplyResources(cntrMB_WA, "cntrMB_WA");
            cntrMB_WA.Name = "cntrMB_WA";
            // 
            // cntrMB_NMA
            // 
            resources.ApplyResources(cntrMB_NMA, "cntrMB_NMA");
            cntrMB_NMA.Name = "cntrMB_NMA";
            // 
            // cntrMB_IA
            // 
            resources.ApplyResources(cntrMB_IA, "cntrMB_IA");
            cntrMB_IA.Name = "cntrMB_IA";
            // 
            // cntrMB_OK
            // 
            resources.ApplyResources(cntrMB_OK, "cntrMB_OK");
            cntrMB_OK.Name = "cntrMB_OK";
            // 
            // lblMBcntr1
            // 
            resources.ApplyResources(lblMBcntr1, "lblMBcntr1");
            lblMBcntr1.Name = "lblMBcntr1";
            // 
            // lblMBcntr2
            // 
            resources.ApplyResources(lblMBcntr2, "lblMBcntr2");
            lblMBcntr2.Name = "lblMBcntr2";
            // 
            // lblMBcntr3
            // 
            resources.ApplyResources(lblMBcntr3, "lblMBcntr3");
            lblMBcntr3.Name = "lblMBcntr3";
            // 
            // lblMBcntr4
            // 
            resources.ApplyResources(lblMBcntr4, "lblMBcntr4");
            lblMBcntr4.Name = "lblMBcntr4";
            // 
            // lblMBcntr5
            // 
            resources.ApplyResources(lblMBcntr5, "lblMBcntr5");
            lblMBcntr5.Name = "lblMBcntr5";
            // 
            // lblMBcntr6
            // 
            resources.ApplyResources(lblMBcntr6, "lblMBcntr6");
            lblMBcntr6.Name = "lblMBcntr6";
            // 
            // nudGralTdisplay
            // 
            resources.ApplyResources(nudGralTdisplay, "nudGralTdisplay");
            nudGralTdisplay.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
            nudGralTdisplay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudGralTdisplay.Name = "nudGralTdisplay";
            nudGralTdisplay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudGralTdisplay.ValueChanged += OnConfigurationChanged;
            // 
            // cbDisplayEnabled
            // 
            resources.ApplyResources(cbDisplayEnabled, "cbDisplayEnabled");
            cbDisplayEnabled.Name = "cbDisplayEnabled";
            cbDisplayEnabled.UseVisualStyleBackColor = true;
            cbDisplayEnabled.CheckedChanged += OnConfigurationChanged;
            // 
            // label57
            // 
            resources.ApplyResources(label57, "label57");
            label57.Name = "label57";
            // 
            // cbGralAutoDetectSensors
            // 
            resources.ApplyResources(cbGralAutoDetectSensors, "cbGralAutoDetectSensors");
            cbGralAutoDetectSensors.Name = "cbGralAutoDetectSensors";
            cbGralAutoDetectSensors.UseVisualStyleBackColor = true;
            cbGralAutoDetectSensors.CheckedChanged += OnConfigurationChanged;
            // 
            // lblGralAlarmLatching
            // 
            resources.ApplyResources(lblGralAlarmLatching, "lblGralAlarmLatching");
            lblGralAlarmLatching.Name = "lblGralAlarmLatching";
            // 
            // cbGralAlarmLatching
            // 
            resources.ApplyResources(cbGralAlarmLatching, "cbGralAlarmLatching");
            cbGralAlarmLatching.Name = "cbGralAlarmLatching";
            cbGralAlarmLatching.UseVisualStyleBackColor = true;
            cbGralAlarmLatching.CheckedChanged += OnConfigurationChanged;
            // 
            // cbGralSPBaudRate
            // 
            resources.ApplyResources(cbGralSPBaudRate, "cbGralSPBaudRate");
            cbGralSPBaudRate.FormattingEnabled = true;
            cbGralSPBaudRate.Items.AddRange(new object[] { resources.GetString("cbGralSPBaudRate.Items"), resources.GetString("cbGralSPBaudRate.Items1"), resources.GetString("cbGralSPBaudRate.Items2"), resources.GetString("cbGralSPBaudRate.Items3"), resources.GetString("cbGralSPBaudRate.Items4"), resources.GetString("cbGralSPBaudRate.Items5") });
            cbGralSPBaudRate.Name = "cbGralSPBaudRate";
            cbGralSPBaudRate.SelectedIndexChanged += OnConfigurationChanged;
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label63
            // 
            resources.ApplyResources(label63, "label63");
            label63.Name = "label63";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // nudGralMBAddress
            // 
            resources.ApplyResources(nudGralMBAddress, "nudGralMBAddress");
            nudGralMBAddress.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            nudGralMBAddress.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudGralMBAddress.Name = "nudGralMBAddress";
            nudGralMBAddress.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudGralMBAddress.ValueChanged += OnConfigurationChanged;
            // 
            // lblBID
            // 
            resources.ApplyResources(lblBID, "lblBID");
            lblBID.Name = "lblBID";
            // 
            // lblSID
            // 
            resources.ApplyResources(lblSID, "lblSID");
            lblSID.Name = "lblSID";
            // 
            // Ind_BID
            // 
            resources.ApplyResources(Ind_BID, "Ind_BID");
            Ind_BID.BackColor = System.Drawing.Color.White;
            Ind_BID.ForeColor = System.Drawing.Color.Blue;
            Ind_BID.Name = "Ind_BID";
            // 
            // Ind_SID
            // 
            resources.ApplyResources(Ind_SID, "Ind_SID");
            Ind_SID.BackColor = System.Drawing.Color.White;
            Ind_SID.ForeColor = System.Drawing.Color.Blue;
            Ind_SID.Name = "Ind_SID";
            // 
            // tabConfig
            // 
            resources.ApplyResources(tabConfig, "tabConfig");
            tabConfig.Controls.Add(tabPageGenerales);
            tabConfig.Controls.Add(tabPage1Wire);
            tabConfig.Controls.Add(tabPageAnalog);
            tabConfig.Controls.Add(tabPageDigital);
            tabConfig.Name = "tabConfig";
            tabConfig.SelectedIndex = 0;
            tabConfig.SelectedIndexChanged += tabConfig_SelectedIndexChanged;
            tabConfig.Selecting += tabConfig_Selecting;
            // 
            // tabPageAnalog
            // 
            resources.ApplyResources(tabPageAnalog, "tabPageAnalog");
            tabPageAnalog.Controls.Add(label21);
            tabPageAnalog.Controls.Add(cbAnaEnabled);
            tabPageAnalog.Controls.Add(gbAnalogLiveUpdates);
            tabPageAnalog.Controls.Add(groupBox1);
            tabPageAnalog.Controls.Add(label19);
            tabPageAnalog.Controls.Add(cbAnaSelectedChannel);
            tabPageAnalog.Controls.Add(label12);
            tabPageAnalog.Controls.Add(nudAnaShutdownCoilTime);
            tabPageAnalog.Controls.Add(label11);
            tabPageAnalog.Controls.Add(label10);
            tabPageAnalog.Controls.Add(label5);
            tabPageAnalog.Controls.Add(label7);
            tabPageAnalog.Controls.Add(label13);
            tabPageAnalog.Controls.Add(tbAnaName);
            tabPageAnalog.Controls.Add(cbAnaAlarmType);
            tabPageAnalog.Controls.Add(nudAnaShutdownDelay);
            tabPageAnalog.Controls.Add(nudAnaAlarmDelay);
            tabPageAnalog.Name = "tabPageAnalog";
            tabPageAnalog.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // cbAnaEnabled
            // 
            resources.ApplyResources(cbAnaEnabled, "cbAnaEnabled");
            cbAnaEnabled.Name = "cbAnaEnabled";
            cbAnaEnabled.UseVisualStyleBackColor = true;
            cbAnaEnabled.CheckedChanged += OnConfigurationChanged;
            // 
            // gbAnalogLiveUpdates
            // 
            resources.ApplyResources(gbAnalogLiveUpdates, "gbAnalogLiveUpdates");
            gbAnalogLiveUpdates.Controls.Add(lblAnaTmrCoil);
            gbAnalogLiveUpdates.Controls.Add(lblAnaTmrShutdown);
            gbAnalogLiveUpdates.Controls.Add(lblAnaTmrAlarma);
            gbAnalogLiveUpdates.Controls.Add(lblAnaStatus);
            gbAnalogLiveUpdates.Controls.Add(label78);
            gbAnalogLiveUpdates.Controls.Add(label52);
            gbAnalogLiveUpdates.Controls.Add(label42);
            gbAnalogLiveUpdates.Controls.Add(label51);
            gbAnalogLiveUpdates.Controls.Add(label50);
            gbAnalogLiveUpdates.Controls.Add(lblAnaValue);
            gbAnalogLiveUpdates.Controls.Add(label49);
            gbAnalogLiveUpdates.Controls.Add(lblAnaADCCValue);
            gbAnalogLiveUpdates.Name = "gbAnalogLiveUpdates";
            gbAnalogLiveUpdates.TabStop = false;
            // 
            // lblAnaTmrCoil
            // 
            resources.ApplyResources(lblAnaTmrCoil, "lblAnaTmrCoil");
            lblAnaTmrCoil.Name = "lblAnaTmrCoil";
            // 
            // lblAnaTmrShutdown
            // 
            resources.ApplyResources(lblAnaTmrShutdown, "lblAnaTmrShutdown");
            lblAnaTmrShutdown.Name = "lblAnaTmrShutdown";
            // 
            // lblAnaTmrAlarma
            // 
            resources.ApplyResources(lblAnaTmrAlarma, "lblAnaTmrAlarma");
            lblAnaTmrAlarma.Name = "lblAnaTmrAlarma";
            // 
            // lblAnaStatus
            // 
            resources.ApplyResources(lblAnaStatus, "lblAnaStatus");
            lblAnaStatus.Name = "lblAnaStatus";
            // 
            // label78
            // 
            resources.ApplyResources(label78, "label78");
            label78.Name = "label78";
            // 
            // label52
            // 
            resources.ApplyResources(label52, "label52");
            label52.Name = "label52";
            // 
            // label42
            // 
            resources.ApplyResources(label42, "label42");
            label42.Name = "label42";
            // 
            // label51
            // 
            resources.ApplyResources(label51, "label51");
            label51.Name = "label51";
            // 
            // label50
            // 
            resources.ApplyResources(label50, "label50");
            label50.Name = "label50";
            // 
            // lblAnaValue
            // 
            resources.ApplyResources(lblAnaValue, "lblAnaValue");
            lblAnaValue.Name = "lblAnaValue";
            // 
            // label49
            // 
            resources.ApplyResources(label49, "label49");
            label49.Name = "label49";
            // 
            // lblAnaADCCValue
            // 
            resources.ApplyResources(lblAnaADCCValue, "lblAnaADCCValue");
            lblAnaADCCValue.Name = "lblAnaADCCValue";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(nudAnaRangeUp);
            groupBox1.Controls.Add(label34);
            groupBox1.Controls.Add(nudAnaRangeDown);
            groupBox1.Controls.Add(label14);
            groupBox1.Controls.Add(label35);
            groupBox1.Controls.Add(label75);
            groupBox1.Controls.Add(nudAnaLowShutdown);
            groupBox1.Controls.Add(nudAnaADCDown);
            groupBox1.Controls.Add(nudAnaHighShtdwn);
            groupBox1.Controls.Add(label76);
            groupBox1.Controls.Add(label15);
            groupBox1.Controls.Add(nudAnaADCUp);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(nudAnaLowAlarm);
            groupBox1.Controls.Add(nudAnaHighAlarm);
            groupBox1.Controls.Add(label16);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // nudAnaRangeUp
            // 
            resources.ApplyResources(nudAnaRangeUp, "nudAnaRangeUp");
            nudAnaRangeUp.DecimalPlaces = 1;
            nudAnaRangeUp.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudAnaRangeUp.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAnaRangeUp.Minimum = new decimal(new int[] { 10000, 0, 0, int.MinValue });
            nudAnaRangeUp.Name = "nudAnaRangeUp";
            nudAnaRangeUp.Value = new decimal(new int[] { 10, 0, 0, 0 });
            nudAnaRangeUp.ValueChanged += OnConfigurationChanged;
            // 
            // label34
            // 
            resources.ApplyResources(label34, "label34");
            label34.Name = "label34";
            // 
            // nudAnaRangeDown
            // 
            resources.ApplyResources(nudAnaRangeDown, "nudAnaRangeDown");
            nudAnaRangeDown.DecimalPlaces = 1;
            nudAnaRangeDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudAnaRangeDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAnaRangeDown.Minimum = new decimal(new int[] { 10000, 0, 0, int.MinValue });
            nudAnaRangeDown.Name = "nudAnaRangeDown";
            nudAnaRangeDown.ValueChanged += OnConfigurationChanged;
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label35
            // 
            resources.ApplyResources(label35, "label35");
            label35.Name = "label35";
            // 
            // label75
            // 
            resources.ApplyResources(label75, "label75");
            label75.Name = "label75";
            // 
            // nudAnaLowShutdown
            // 
            resources.ApplyResources(nudAnaLowShutdown, "nudAnaLowShutdown");
            nudAnaLowShutdown.DecimalPlaces = 1;
            nudAnaLowShutdown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudAnaLowShutdown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAnaLowShutdown.Minimum = new decimal(new int[] { 10000, 0, 0, int.MinValue });
            nudAnaLowShutdown.Name = "nudAnaLowShutdown";
            nudAnaLowShutdown.Value = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nudAnaLowShutdown.ValueChanged += OnConfigurationChanged;
            // 
            // nudAnaADCDown
            // 
            resources.ApplyResources(nudAnaADCDown, "nudAnaADCDown");
            nudAnaADCDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            nudAnaADCDown.Name = "nudAnaADCDown";
            nudAnaADCDown.Value = new decimal(new int[] { 2377, 0, 0, 0 });
            nudAnaADCDown.ValueChanged += OnConfigurationChanged;
            // 
            // nudAnaHighShtdwn
            // 
            resources.ApplyResources(nudAnaHighShtdwn, "nudAnaHighShtdwn");
            nudAnaHighShtdwn.DecimalPlaces = 1;
            nudAnaHighShtdwn.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudAnaHighShtdwn.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAnaHighShtdwn.Minimum = new decimal(new int[] { 10000, 0, 0, int.MinValue });
            nudAnaHighShtdwn.Name = "nudAnaHighShtdwn";
            nudAnaHighShtdwn.Value = new decimal(new int[] { 72, 0, 0, 0 });
            nudAnaHighShtdwn.ValueChanged += OnConfigurationChanged;
            // 
            // label76
            // 
            resources.ApplyResources(label76, "label76");
            label76.Name = "label76";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // nudAnaADCUp
            // 
            resources.ApplyResources(nudAnaADCUp, "nudAnaADCUp");
            nudAnaADCUp.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            nudAnaADCUp.Name = "nudAnaADCUp";
            nudAnaADCUp.Value = new decimal(new int[] { 12005, 0, 0, 0 });
            nudAnaADCUp.ValueChanged += OnConfigurationChanged;
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // nudAnaLowAlarm
            // 
            resources.ApplyResources(nudAnaLowAlarm, "nudAnaLowAlarm");
            nudAnaLowAlarm.DecimalPlaces = 1;
            nudAnaLowAlarm.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudAnaLowAlarm.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAnaLowAlarm.Minimum = new decimal(new int[] { 10000, 0, 0, int.MinValue });
            nudAnaLowAlarm.Name = "nudAnaLowAlarm";
            nudAnaLowAlarm.Value = new decimal(new int[] { 55, 0, 0, int.MinValue });
            nudAnaLowAlarm.ValueChanged += OnConfigurationChanged;
            // 
            // nudAnaHighAlarm
            // 
            resources.ApplyResources(nudAnaHighAlarm, "nudAnaHighAlarm");
            nudAnaHighAlarm.DecimalPlaces = 1;
            nudAnaHighAlarm.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudAnaHighAlarm.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAnaHighAlarm.Minimum = new decimal(new int[] { 10000, 0, 0, int.MinValue });
            nudAnaHighAlarm.Name = "nudAnaHighAlarm";
            nudAnaHighAlarm.Value = new decimal(new int[] { 65, 0, 0, 0 });
            nudAnaHighAlarm.ValueChanged += OnConfigurationChanged;
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // cbAnaSelectedChannel
            // 
            resources.ApplyResources(cbAnaSelectedChannel, "cbAnaSelectedChannel");
            cbAnaSelectedChannel.FormattingEnabled = true;
            cbAnaSelectedChannel.Items.AddRange(new object[] { resources.GetString("cbAnaSelectedChannel.Items"), resources.GetString("cbAnaSelectedChannel.Items1") });
            cbAnaSelectedChannel.Name = "cbAnaSelectedChannel";
            cbAnaSelectedChannel.SelectedIndexChanged += cbAnaSelectedChannel_SelectedIndexChanged;
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // nudAnaShutdownCoilTime
            // 
            resources.ApplyResources(nudAnaShutdownCoilTime, "nudAnaShutdownCoilTime");
            nudAnaShutdownCoilTime.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudAnaShutdownCoilTime.Name = "nudAnaShutdownCoilTime";
            nudAnaShutdownCoilTime.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            nudAnaShutdownCoilTime.ValueChanged += OnConfigurationChanged;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // tbAnaName
            // 
            resources.ApplyResources(tbAnaName, "tbAnaName");
            tbAnaName.Name = "tbAnaName";
            tbAnaName.TextChanged += OnConfigurationChanged;
            // 
            // cbAnaAlarmType
            // 
            resources.ApplyResources(cbAnaAlarmType, "cbAnaAlarmType");
            cbAnaAlarmType.FormattingEnabled = true;
            cbAnaAlarmType.Items.AddRange(new object[] { resources.GetString("cbAnaAlarmType.Items"), resources.GetString("cbAnaAlarmType.Items1"), resources.GetString("cbAnaAlarmType.Items2") });
            cbAnaAlarmType.Name = "cbAnaAlarmType";
            cbAnaAlarmType.SelectedIndexChanged += OnConfigurationChanged;
            // 
            // nudAnaShutdownDelay
            // 
            resources.ApplyResources(nudAnaShutdownDelay, "nudAnaShutdownDelay");
            nudAnaShutdownDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudAnaShutdownDelay.Name = "nudAnaShutdownDelay";
            nudAnaShutdownDelay.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            nudAnaShutdownDelay.ValueChanged += OnConfigurationChanged;
            // 
            // nudAnaAlarmDelay
            // 
            resources.ApplyResources(nudAnaAlarmDelay, "nudAnaAlarmDelay");
            nudAnaAlarmDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudAnaAlarmDelay.Name = "nudAnaAlarmDelay";
            nudAnaAlarmDelay.Value = new decimal(new int[] { 10, 0, 0, 0 });
            nudAnaAlarmDelay.ValueChanged += OnConfigurationChanged;
            // 
            // tabPageDigital
            // 
            resources.ApplyResources(tabPageDigital, "tabPageDigital");
            tabPageDigital.Controls.Add(label23);
            tabPageDigital.Controls.Add(cbDigEnabled);
            tabPageDigital.Controls.Add(gbDigitalLiveUpdates);
            tabPageDigital.Controls.Add(groupBox5);
            tabPageDigital.Controls.Add(label73);
            tabPageDigital.Controls.Add(cbDigitalSelectedChannel);
            tabPageDigital.Controls.Add(label74);
            tabPageDigital.Controls.Add(nudDigShutdownCoilTime);
            tabPageDigital.Controls.Add(label79);
            tabPageDigital.Controls.Add(label80);
            tabPageDigital.Controls.Add(label85);
            tabPageDigital.Controls.Add(label86);
            tabPageDigital.Controls.Add(label87);
            tabPageDigital.Controls.Add(tbDigName);
            tabPageDigital.Controls.Add(cbDigAlarmLevel);
            tabPageDigital.Controls.Add(nudDigShutdownDelay);
            tabPageDigital.Controls.Add(nudDigAlarmDelay);
            tabPageDigital.Name = "tabPageDigital";
            tabPageDigital.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            resources.ApplyResources(label23, "label23");
            label23.Name = "label23";
            // 
            // cbDigEnabled
            // 
            resources.ApplyResources(cbDigEnabled, "cbDigEnabled");
            cbDigEnabled.Name = "cbDigEnabled";
            cbDigEnabled.UseVisualStyleBackColor = true;
            cbDigEnabled.CheckedChanged += OnConfigurationChanged;
            // 
            // gbDigitalLiveUpdates
            // 
            resources.ApplyResources(gbDigitalLiveUpdates, "gbDigitalLiveUpdates");
            gbDigitalLiveUpdates.Controls.Add(lblDigtmrRl);
            gbDigitalLiveUpdates.Controls.Add(label22);
            gbDigitalLiveUpdates.Controls.Add(lblDigtmrSd);
            gbDigitalLiveUpdates.Controls.Add(label24);
            gbDigitalLiveUpdates.Controls.Add(lblDigtmrAl);
            gbDigitalLiveUpdates.Controls.Add(label27);
            gbDigitalLiveUpdates.Controls.Add(lblDigStatus);
            gbDigitalLiveUpdates.Controls.Add(label33);
            gbDigitalLiveUpdates.Controls.Add(lblDigValue);
            gbDigitalLiveUpdates.Controls.Add(label43);
            gbDigitalLiveUpdates.Name = "gbDigitalLiveUpdates";
            gbDigitalLiveUpdates.TabStop = false;
            // 
            // lblDigtmrRl
            // 
            resources.ApplyResources(lblDigtmrRl, "lblDigtmrRl");
            lblDigtmrRl.Name = "lblDigtmrRl";
            // 
            // label22
            // 
            resources.ApplyResources(label22, "label22");
            label22.Name = "label22";
            // 
            // lblDigtmrSd
            // 
            resources.ApplyResources(lblDigtmrSd, "lblDigtmrSd");
            lblDigtmrSd.Name = "lblDigtmrSd";
            // 
            // label24
            // 
            resources.ApplyResources(label24, "label24");
            label24.Name = "label24";
            // 
            // lblDigtmrAl
            // 
            resources.ApplyResources(lblDigtmrAl, "lblDigtmrAl");
            lblDigtmrAl.Name = "lblDigtmrAl";
            // 
            // label27
            // 
            resources.ApplyResources(label27, "label27");
            label27.Name = "label27";
            // 
            // lblDigStatus
            // 
            resources.ApplyResources(lblDigStatus, "lblDigStatus");
            lblDigStatus.Name = "lblDigStatus";
            // 
            // label33
            // 
            resources.ApplyResources(label33, "label33");
            label33.Name = "label33";
            // 
            // lblDigValue
            // 
            resources.ApplyResources(lblDigValue, "lblDigValue");
            lblDigValue.Name = "lblDigValue";
            // 
            // label43
            // 
            resources.ApplyResources(label43, "label43");
            label43.Name = "label43";
            // 
            // groupBox5
            // 
            resources.ApplyResources(groupBox5, "groupBox5");
            groupBox5.Controls.Add(cbDigContactType);
            groupBox5.Controls.Add(label53);
            groupBox5.Name = "groupBox5";
            groupBox5.TabStop = false;
            // 
            // cbDigContactType
            // 
            resources.ApplyResources(cbDigContactType, "cbDigContactType");
            cbDigContactType.FormattingEnabled = true;
            cbDigContactType.Items.AddRange(new object[] { resources.GetString("cbDigContactType.Items"), resources.GetString("cbDigContactType.Items1") });
            cbDigContactType.Name = "cbDigContactType";
            cbDigContactType.SelectedIndexChanged += OnConfigurationChanged;
            // 
            // label53
            // 
            resources.ApplyResources(label53, "label53");
            label53.Name = "label53";
            // 
            // label73
            // 
            resources.ApplyResources(label73, "label73");
            label73.Name = "label73";
            // 
            // cbDigitalSelectedChannel
            // 
            resources.ApplyResources(cbDigitalSelectedChannel, "cbDigitalSelectedChannel");
            cbDigitalSelectedChannel.FormattingEnabled = true;
            cbDigitalSelectedChannel.Items.AddRange(new object[] { resources.GetString("cbDigitalSelectedChannel.Items"), resources.GetString("cbDigitalSelectedChannel.Items1") });
            cbDigitalSelectedChannel.Name = "cbDigitalSelectedChannel";
            cbDigitalSelectedChannel.SelectedIndexChanged += cbDigSelectedChannel_SelectedIndexChanged;
            // 
            // label74
            // 
            resources.ApplyResources(label74, "label74");
            label74.Name = "label74";
            // 
            // nudDigShutdownCoilTime
            // 
            resources.ApplyResources(nudDigShutdownCoilTime, "nudDigShutdownCoilTime");
            nudDigShutdownCoilTime.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudDigShutdownCoilTime.Name = "nudDigShutdownCoilTime";
            nudDigShutdownCoilTime.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            nudDigShutdownCoilTime.ValueChanged += OnConfigurationChanged;
            // 
            // label79
            // 
            resources.ApplyResources(label79, "label79");
            label79.Name = "label79";
            // 
            // label80
            // 
            resources.ApplyResources(label80, "label80");
            label80.Name = "label80";
            // 
            // label85
            // 
            resources.ApplyResources(label85, "label85");
            label85.Name = "label85";
            // 
            // label86
            // 
            resources.ApplyResources(label86, "label86");
            label86.Name = "label86";
            // 
            // label87
            // 
            resources.ApplyResources(label87, "label87");
            label87.Name = "label87";
            // 
            // tbDigName
            // 
            resources.ApplyResources(tbDigName, "tbDigName");
            tbDigName.Name = "tbDigName";
            tbDigName.TextChanged += OnConfigurationChanged;
            // 
            // cbDigAlarmLevel
            // 
            resources.ApplyResources(cbDigAlarmLevel, "cbDigAlarmLevel");
            cbDigAlarmLevel.FormattingEnabled = true;
            cbDigAlarmLevel.Items.AddRange(new object[] { resources.GetString("cbDigAlarmLevel.Items"), resources.GetString("cbDigAlarmLevel.Items1"), resources.GetString("cbDigAlarmLevel.Items2") });
            cbDigAlarmLevel.Name = "cbDigAlarmLevel";
            cbDigAlarmLevel.SelectedIndexChanged += OnConfigurationChanged;
            // 
            // nudDigShutdownDelay
            // 
            resources.ApplyResources(nudDigShutdownDelay, "nudDigShutdownDelay");
            nudDigShutdownDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudDigShutdownDelay.Name = "nudDigShutdownDelay";
            nudDigShutdownDelay.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            nudDigShutdownDelay.ValueChanged += OnConfigurationChanged;
            // 
            // nudDigAlarmDelay
            // 
            resources.ApplyResources(nudDigAlarmDelay, "nudDigAlarmDelay");
            nudDigAlarmDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudDigAlarmDelay.Name = "nudDigAlarmDelay";
            nudDigAlarmDelay.Value = new decimal(new int[] { 10, 0, 0, 0 });
            nudDigAlarmDelay.ValueChanged += OnConfigurationChanged;
            // 
            // btnSendConfigToDevice
            // 
            resources.ApplyResources(btnSendConfigToDevice, "btnSendConfigToDevice");
            btnSendConfigToDevice.Name = "btnSendConfigToDevice";
            btnSendConfigToDevice.UseVisualStyleBackColor = true;
            btnSendConfigToDevice.Click += btnWriteAllToDevice;
            // 
            // btnReadFromDevice
            // 
            resources.ApplyResources(btnReadFromDevice, "btnReadFromDevice");
            btnReadFromDevice.Name = "btnReadFromDevice";
            btnReadFromDevice.UseVisualStyleBackColor = true;
            btnReadFromDevice.Click += btnReadFromDevice_Click;
            // 
            // btnLoadFromFile
            // 
            resources.ApplyResources(btnLoadFromFile, "btnLoadFromFile");
            btnLoadFromFile.Name = "btnLoadFromFile";
            btnLoadFromFile.UseVisualStyleBackColor = true;
            btnLoadFromFile.Click += loadButton_Click;
            // 
            // btnSaveToFile
            // 
            resources.ApplyResources(btnSaveToFile, "btnSaveToFile");
            btnSaveToFile.Name = "btnSaveToFile";
            btnSaveToFile.UseVisualStyleBackColor = true;
            btnSaveToFile.Click += saveButton_Click;
            // 
            // btnDeviceForceDefaults
            // 
            resources.ApplyResources(btnDeviceForceDefaults, "btnDeviceForceDefaults");
            btnDeviceForceDefaults.Name = "btnDeviceForceDefaults";
            btnDeviceForceDefaults.UseVisualStyleBackColor = true;
            btnDeviceForceDefaults.Click += btnDeviceForceDefaults_Click;
            // 
            // btnDeviceSaveConfigEEPROM
            // 
            resources.ApplyResources(btnDeviceSaveConfigEEPROM, "btnDeviceSaveConfigEEPROM");
            btnDeviceSaveConfigEEPROM.Name = "btnDeviceSaveConfigEEPROM";
            btnDeviceSaveConfigEEPROM.UseVisualStyleBackColor = true;
            btnDeviceSaveConfigEEPROM.Click += btnDeviceSaveConfigEEPROM_click;
            // 
            // btnDeviceForceReadEepromCfg
            // 
            resources.ApplyResources(btnDeviceForceReadEepromCfg, "btnDeviceForceReadEepromCfg");
            btnDeviceForceReadEepromCfg.Name = "btnDeviceForceReadEepromCfg";
            btnDeviceForceReadEepromCfg.UseVisualStyleBackColor = true;
            btnDeviceForceReadEepromCfg.Click += btnDeviceReadConfigEEPROM_click;
            // 
            // btnRestoreEEPROMFromHex
            // 
            resources.ApplyResources(btnRestoreEEPROMFromHex, "btnRestoreEEPROMFromHex");
            btnRestoreEEPROMFromHex.Name = "btnRestoreEEPROMFromHex";
            btnRestoreEEPROMFromHex.UseVisualStyleBackColor = true;
            btnRestoreEEPROMFromHex.Click += btnRestoreEEPROMFromHex_Click;
            // 
            // btnBackupEEPROMToHex
            // 
            resources.ApplyResources(btnBackupEEPROMToHex, "btnBackupEEPROMToHex");
            btnBackupEEPROMToHex.Name = "btnBackupEEPROMToHex";
            btnBackupEEPROMToHex.UseVisualStyleBackColor = true;
            btnBackupEEPROMToHex.Click += btnBackupEEPROMToHex_Click;
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Name = "btnNew";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNewConfig_Click;
            // 
            // btnAbout
            // 
            resources.ApplyResources(btnAbout, "btnAbout");
            btnAbout.Name = "btnAbout";
            btnAbout.UseVisualStyleBackColor = true;
            btnAbout.Click += btnAbout_Click;
            // 
            // btnDeviceReset
            // 
            resources.ApplyResources(btnDeviceReset, "btnDeviceReset");
            btnDeviceReset.ForeColor = System.Drawing.SystemColors.ControlText;
            btnDeviceReset.Name = "btnDeviceReset";
            btnDeviceReset.UseVisualStyleBackColor = true;
            btnDeviceReset.Click += btnDeviceReset_click;
            // 
            // cbLiveUpdate
            // 
            resources.ApplyResources(cbLiveUpdate, "cbLiveUpdate");
            cbLiveUpdate.Name = "cbLiveUpdate";
            cbLiveUpdate.UseVisualStyleBackColor = true;
            cbLiveUpdate.CheckedChanged += cbLiveUpdate_CheckedChanged;
            // 
            // gbLiveCommands
            // 
            resources.ApplyResources(gbLiveCommands, "gbLiveCommands");
            gbLiveCommands.Controls.Add(button1);
            gbLiveCommands.Controls.Add(btnReadFromDevice);
            gbLiveCommands.Controls.Add(progressBar1);
            gbLiveCommands.Controls.Add(btnDeviceReset);
            gbLiveCommands.Controls.Add(Ind_SID);
            gbLiveCommands.Controls.Add(Ind_BID);
            gbLiveCommands.Controls.Add(btnSendConfigToDevice);
            gbLiveCommands.Controls.Add(btnRestoreEEPROMFromHex);
            gbLiveCommands.Controls.Add(lblSID);
            gbLiveCommands.Controls.Add(btnBackupEEPROMToHex);
            gbLiveCommands.Controls.Add(lblBID);
            gbLiveCommands.Controls.Add(btnDeviceSaveConfigEEPROM);
            gbLiveCommands.Controls.Add(btnDeviceForceDefaults);
            gbLiveCommands.Controls.Add(btnDeviceForceReadEepromCfg);
            gbLiveCommands.Name = "gbLiveCommands";
            gbLiveCommands.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += btnDeviceACK_click;
            // 
            // menuStrip1
            // 
            resources.ApplyResources(menuStrip1, "menuStrip1");
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { fileToolStripMenuItem, idiomaToolStripMenuItem, comunicacionesToolStripMenuItem, ayudaToolStripMenuItem });
            menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            resources.ApplyResources(fileToolStripMenuItem, "fileToolStripMenuItem");
            fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { nuevoToolStripMenuItem, abrirToolStripMenuItem, guardarToolStripMenuItem, saveAsToolStripMenuItem, toolStripSeparator1, salirToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // nuevoToolStripMenuItem
            // 
            resources.ApplyResources(nuevoToolStripMenuItem, "nuevoToolStripMenuItem");
            nuevoToolStripMenuItem.Name = "nuevoToolStripMenuItem";
            nuevoToolStripMenuItem.Click += btnNewConfig_Click;
            // 
            // abrirToolStripMenuItem
            // 
            resources.ApplyResources(abrirToolStripMenuItem, "abrirToolStripMenuItem");
            abrirToolStripMenuItem.Name = "abrirToolStripMenuItem";
            abrirToolStripMenuItem.Click += loadButton_Click;
            // 
            // guardarToolStripMenuItem
            // 
            resources.ApplyResources(guardarToolStripMenuItem, "guardarToolStripMenuItem");
            guardarToolStripMenuItem.Name = "guardarToolStripMenuItem";
            guardarToolStripMenuItem.Click += saveButton_Click;
            // 
            // saveAsToolStripMenuItem
            // 
            resources.ApplyResources(saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            saveAsToolStripMenuItem.Click += saveAsButton_Click;
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // salirToolStripMenuItem
            // 
            resources.ApplyResources(salirToolStripMenuItem, "salirToolStripMenuItem");
            salirToolStripMenuItem.Name = "salirToolStripMenuItem";
            salirToolStripMenuItem.Click += MnuFileExit_Click;
            // 
            // idiomaToolStripMenuItem
            // 
            resources.ApplyResources(idiomaToolStripMenuItem, "idiomaToolStripMenuItem");
            idiomaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { spanishToolStripMenuItem, englishToolStripMenuItem });
            idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
            // 
            // spanishToolStripMenuItem
            // 
            resources.ApplyResources(spanishToolStripMenuItem, "spanishToolStripMenuItem");
            spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            spanishToolStripMenuItem.Click += MnuLanguage_Click;
            // 
            // englishToolStripMenuItem
            // 
            resources.ApplyResources(englishToolStripMenuItem, "englishToolStripMenuItem");
            englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            englishToolStripMenuItem.Click += MnuLanguage_Click;
            // 
            // comunicacionesToolStripMenuItem
            // 
            resources.ApplyResources(comunicacionesToolStripMenuItem, "comunicacionesToolStripMenuItem");
            comunicacionesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { conectarToolStripMenuItem, desconectarToolStripMenuItem, ajustesToolStripMenuItem });
            comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
            // 
            // conectarToolStripMenuItem
            // 
            resources.ApplyResources(conectarToolStripMenuItem, "conectarToolStripMenuItem");
            conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
            conectarToolStripMenuItem.Click += MnuFileConnect_Click;
            // 
            // desconectarToolStripMenuItem
            // 
            resources.ApplyResources(desconectarToolStripMenuItem, "desconectarToolStripMenuItem");
            desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
            desconectarToolStripMenuItem.Click += MnuFileDisConnect_Click;
            // 
            // ajustesToolStripMenuItem
            // 
            resources.ApplyResources(ajustesToolStripMenuItem, "ajustesToolStripMenuItem");
            ajustesToolStripMenuItem.Name = "ajustesToolStripMenuItem";
            ajustesToolStripMenuItem.Click += MnuFileSettings_Click;
            // 
            // ayudaToolStripMenuItem
            // 
            resources.ApplyResources(ayudaToolStripMenuItem, "ayudaToolStripMenuItem");
            ayudaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { showHelpPanelToolStripMenuItem, acercaDeToolStripMenuItem });
            ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            // 
            // showHelpPanelToolStripMenuItem
            // 
            showHelpPanelToolStripMenuItem.Name = "showHelpPanelToolStripMenuItem";
            showHelpPanelToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            showHelpPanelToolStripMenuItem.Text = "Show Help Panel";
            showHelpPanelToolStripMenuItem.Click += MnuHelpShowPanel_Click;
            // 
            // acercaDeToolStripMenuItem
            // 
            resources.ApplyResources(acercaDeToolStripMenuItem, "acercaDeToolStripMenuItem");
            acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
            acercaDeToolStripMenuItem.Click += btnAbout_Click;
            // 
            // lblCurrentFile
            // 
            resources.ApplyResources(lblCurrentFile, "lblCurrentFile");
            lblCurrentFile.Name = "lblCurrentFile";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // K1W16V3
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(label9);
            Controls.Add(lblCurrentFile);
            Controls.Add(gbLiveCommands);
            Controls.Add(cbLiveUpdate);
            Controls.Add(btnAbout);
            Controls.Add(btnNew);
            Controls.Add(btnLoadFromFile);
            Controls.Add(btnSaveToFile);
            Controls.Add(tabConfig);
            Controls.Add(buttonDisconnect);
            Controls.Add(buttonConnect);
            Controls.Add(buttonSettings);
            Controls.Add(stsMain);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "K1W16V3";
            Load += K1W16V3_Load;
            stsMain.ResumeLayout(false);
            stsMain.PerformLayout();
            tabPage1Wire.ResumeLayout(false);
            tabPage1Wire.PerformLayout();
            gb1WireLiveUpdates.ResumeLayout(false);
            gb1WireLiveUpdates.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nud1WErrorValue).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WOffset).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WShutdownCoilTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WLowShutdownLevel).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WLowAlarmLevel).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WHighAlarmLevel).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WHighShutdownLevel).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WShutdownDelay).EndInit();
            ((System.ComponentModel.ISupportInitialize)nud1WAlarmDelay).EndInit();
            tabPageGenerales.ResumeLayout(false);
            tabPageGenerales.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudGralIntDisp1).EndInit();
            gbGeneralLiveUpdates.ResumeLayout(false);
            gbGeneralLiveUpdates.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudGralTdisplay).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudGralMBAddress).EndInit();
            tabConfig.ResumeLayout(false);
            tabPageAnalog.ResumeLayout(false);
            tabPageAnalog.PerformLayout();
            gbAnalogLiveUpdates.ResumeLayout(false);
            gbAnalogLiveUpdates.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudAnaRangeUp).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaRangeDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaLowShutdown).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaADCDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaHighShtdwn).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaADCUp).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaLowAlarm).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaHighAlarm).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaShutdownCoilTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaShutdownDelay).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAnaAlarmDelay).EndInit();
            tabPageDigital.ResumeLayout(false);
            tabPageDigital.PerformLayout();
            gbDigitalLiveUpdates.ResumeLayout(false);
            gbDigitalLiveUpdates.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudDigShutdownCoilTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudDigShutdownDelay).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudDigAlarmDelay).EndInit();
            gbLiveCommands.ResumeLayout(false);
            gbLiveCommands.PerformLayout();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel stsLabel;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.TabPage tabPage1Wire;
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
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudGralMBAddress;
        private System.Windows.Forms.TabControl tabConfig;
        private System.Windows.Forms.Button btnSendConfigToDevice;
        private System.Windows.Forms.Button btnReadFromDevice;
        private System.Windows.Forms.Button btnLoadFromFile;
        private System.Windows.Forms.Button btnSaveToFile;
        private System.Windows.Forms.Button btnDeviceForceDefaults;
        private System.Windows.Forms.Button btnDeviceSaveConfigEEPROM;
        private System.Windows.Forms.Button btnDeviceForceReadEepromCfg;
        private System.Windows.Forms.Button btnRestoreEEPROMFromHex;
        private System.Windows.Forms.Button btnBackupEEPROMToHex;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Button btnDeviceReset;
        private System.Windows.Forms.ComboBox cbGralSPBaudRate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox cbLiveUpdate;
        private System.Windows.Forms.GroupBox gbGeneralLiveUpdates;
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
        private System.Windows.Forms.CheckBox cbGralAutoDetectSensors;
        private System.Windows.Forms.CheckBox cbGralAlarmLatching;
        private System.Windows.Forms.Label lblGralAlarmLatching;
        private System.Windows.Forms.TabPage tabPageAnalog;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.NumericUpDown nudGralIntDisp1;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.NumericUpDown nudGralTdisplay;
        private System.Windows.Forms.CheckBox cbDisplayEnabled;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.NumericUpDown nud1WErrorValue;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.NumericUpDown nud1WOffset;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nud1WShutdownCoilTime;
        private System.Windows.Forms.CheckBox cb1WEnabled;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox tb1WName;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.NumericUpDown nud1WLowShutdownLevel;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.NumericUpDown nud1WLowAlarmLevel;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.NumericUpDown nud1WHighAlarmLevel;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.NumericUpDown nud1WHighShutdownLevel;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cb1WSelectedChannel;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cb1WAlarmLevel;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.ComboBox cb1WSensorType;
        private System.Windows.Forms.NumericUpDown nud1WShutdownDelay;
        private System.Windows.Forms.NumericUpDown nud1WAlarmDelay;
        private System.Windows.Forms.GroupBox gb1WireLiveUpdates;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.Label lbl1WMaxSPBytes;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label lbl1WDSCntrOK;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.Label lbl1WValue;
        private System.Windows.Forms.Label lbl1WDSCntrErrorABS;
        private System.Windows.Forms.Label lbl1WStatus;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label lbl1WDebounce;
        private System.Windows.Forms.Label lbl1WDSCntrErrorUnknown;
        private System.Windows.Forms.Label lbl1WDebounceShutdown;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbl1WDSCntrErrorCRC;
        private System.Windows.Forms.Label lbl1WtmrCoil;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lbl1WDSCntrErrorNotReady;
        private System.Windows.Forms.Label lbl1WDebounceReadError;
        private System.Windows.Forms.Label lbl1WDSCntrErrorNotPresent;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbl1WDSCntrErrorVcc;
        private System.Windows.Forms.Label lbl1WSupplyStatus;
        private System.Windows.Forms.Label lbl1WDSCntrErrorIllegalTemp;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudAnaShutdownCoilTime;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.NumericUpDown nudAnaRangeDown;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.NumericUpDown nudAnaRangeUp;
        private System.Windows.Forms.TextBox tbAnaName;
        private System.Windows.Forms.ComboBox cbAnaAlarmType;
        private System.Windows.Forms.NumericUpDown nudAnaShutdownDelay;
        private System.Windows.Forms.NumericUpDown nudAnaAlarmDelay;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cbAnaSelectedChannel;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown nudAnaLowShutdown;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown nudAnaLowAlarm;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown nudAnaHighAlarm;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudAnaHighShtdwn;
        private System.Windows.Forms.Label lblAnaADCCValue;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.NumericUpDown nudAnaADCDown;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.NumericUpDown nudAnaADCUp;
        private System.Windows.Forms.ComboBox cbDigContactType;
        private System.Windows.Forms.CheckBox cbDigEnabled;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblDigAnatmrRl;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label lblDigAnatmrSd;
        private System.Windows.Forms.Label lblDigAnatmrAl;
        private System.Windows.Forms.Label lblDigAnaStatus;
        private System.Windows.Forms.Label lblAnaValue;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.GroupBox gbAnalogLiveUpdates;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabPage tabPageDigital;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.ComboBox cbDigitalSelectedChannel;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.NumericUpDown nudDigShutdownCoilTime;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.TextBox tbDigName;
        private System.Windows.Forms.ComboBox comboBox4;
        private System.Windows.Forms.NumericUpDown nudDigShutdownDelay;
        private System.Windows.Forms.NumericUpDown nudDigAlarmDelay;
        private System.Windows.Forms.GroupBox gbDigitalLiveUpdates;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lblDigtmrRl;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label lblDigtmrSd;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblDigtmrAl;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label lblDigStatus;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label lblDigValue;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label lblAnaTmrCoil;
        private System.Windows.Forms.Label lblAnaTmrShutdown;
        private System.Windows.Forms.Label lblAnaTmrAlarma;
        private System.Windows.Forms.Label lblAnaStatus;
        private System.Windows.Forms.ComboBox cbDigAlarmLevel;
        private System.Windows.Forms.CheckBox cbAnaEnabled;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label23;
    }
}
