namespace VelraFen
{
    partial class VelraFen_FRM
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VelraFen_FRM));
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.stsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.lblVoltaje = new System.Windows.Forms.Label();
            this.lblTmr = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblModoActual = new System.Windows.Forms.Label();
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
            this.btnSendConfigToDevice = new System.Windows.Forms.Button();
            this.btnReadFromDevice = new System.Windows.Forms.Button();
            this.btnLoadFromFile = new System.Windows.Forms.Button();
            this.btnSaveToFile = new System.Windows.Forms.Button();
            this.btnDeviceForceDefaults = new System.Windows.Forms.Button();
            this.btnDeviceSaveConfigEEPROM = new System.Windows.Forms.Button();
            this.btnDeviceForceReadEepromCfg = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnAbout = new System.Windows.Forms.Button();
            this.cbLiveUpdate = new System.Windows.Forms.CheckBox();
            this.gbLiveUpdates = new System.Windows.Forms.GroupBox();
            this.lblTemperature = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.nudVLimSupCCM = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.nudPWMVCCM = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.nudPWMICCM = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.nudPWMVCVM = new System.Windows.Forms.NumericUpDown();
            this.nudILimSupCVM = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.nudPWMICVM = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.nudILimInfCVM = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudVLimSupCVM = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.nudVMinMM = new System.Windows.Forms.NumericUpDown();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.nudPWMVFLM = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.nudPWMIFLM = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.nudILimSupFLM = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.nudVLimInfFLM = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudILimInfFLM = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.nudVLimSupFLM = new System.Windows.Forms.NumericUpDown();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.nudTeFanHyst = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.nudTeFanOn = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.nudTminModeChange = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.nudADCOversample = new System.Windows.Forms.NumericUpDown();
            this.stsMain.SuspendLayout();
            this.gbLiveUpdates.SuspendLayout();
            this.gbLiveCommands.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimSupCCM)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMVCCM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMICCM)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMVCVM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimSupCVM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMICVM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimInfCVM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimSupCVM)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVMinMM)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMVFLM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMIFLM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimSupFLM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimInfFLM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimInfFLM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimSupFLM)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTeFanHyst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTeFanOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTminModeChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudADCOversample)).BeginInit();
            this.SuspendLayout();
            // 
            // stsMain
            // 
            resources.ApplyResources(this.stsMain, "stsMain");
            this.stsMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsLabel});
            this.stsMain.Name = "stsMain";
            // 
            // stsLabel
            // 
            resources.ApplyResources(this.stsLabel, "stsLabel");
            this.stsLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.stsLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stsLabel.Name = "stsLabel";
            // 
            // buttonSettings
            // 
            resources.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.Image = global::VelraFen.Properties.Resources.imgSettings;
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new System.EventHandler(this.MnuFileSettings_Click);
            // 
            // buttonConnect
            // 
            resources.ApplyResources(this.buttonConnect, "buttonConnect");
            this.buttonConnect.Image = global::VelraFen.Properties.Resources.imgConnected;
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.MnuFileConnect_Click);
            // 
            // buttonDisconnect
            // 
            resources.ApplyResources(this.buttonDisconnect, "buttonDisconnect");
            this.buttonDisconnect.Image = global::VelraFen.Properties.Resources.imgDisconnected;
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new System.EventHandler(this.MnuFileDisConnect_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // lblCurrent
            // 
            resources.ApplyResources(this.lblCurrent, "lblCurrent");
            this.lblCurrent.Name = "lblCurrent";
            // 
            // lblVoltaje
            // 
            resources.ApplyResources(this.lblVoltaje, "lblVoltaje");
            this.lblVoltaje.Name = "lblVoltaje";
            // 
            // lblTmr
            // 
            resources.ApplyResources(this.lblTmr, "lblTmr");
            this.lblTmr.Name = "lblTmr";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lblModoActual
            // 
            resources.ApplyResources(this.lblModoActual, "lblModoActual");
            this.lblModoActual.Name = "lblModoActual";
            // 
            // lblModo
            // 
            resources.ApplyResources(this.lblModo, "lblModo");
            this.lblModo.Name = "lblModo";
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
            this.Ind_BID.BackColor = System.Drawing.Color.White;
            this.Ind_BID.ForeColor = System.Drawing.Color.Blue;
            this.Ind_BID.Name = "Ind_BID";
            // 
            // Ind_SID
            // 
            resources.ApplyResources(this.Ind_SID, "Ind_SID");
            this.Ind_SID.BackColor = System.Drawing.Color.White;
            this.Ind_SID.ForeColor = System.Drawing.Color.Blue;
            this.Ind_SID.Name = "Ind_SID";
            // 
            // lblMBcntr6
            // 
            resources.ApplyResources(this.lblMBcntr6, "lblMBcntr6");
            this.lblMBcntr6.Name = "lblMBcntr6";
            // 
            // lblMBcntr5
            // 
            resources.ApplyResources(this.lblMBcntr5, "lblMBcntr5");
            this.lblMBcntr5.Name = "lblMBcntr5";
            // 
            // lblMBcntr4
            // 
            resources.ApplyResources(this.lblMBcntr4, "lblMBcntr4");
            this.lblMBcntr4.Name = "lblMBcntr4";
            // 
            // lblMBcntr3
            // 
            resources.ApplyResources(this.lblMBcntr3, "lblMBcntr3");
            this.lblMBcntr3.Name = "lblMBcntr3";
            // 
            // lblMBcntr2
            // 
            resources.ApplyResources(this.lblMBcntr2, "lblMBcntr2");
            this.lblMBcntr2.Name = "lblMBcntr2";
            // 
            // lblMBcntr1
            // 
            resources.ApplyResources(this.lblMBcntr1, "lblMBcntr1");
            this.lblMBcntr1.Name = "lblMBcntr1";
            // 
            // cntrMB_OK
            // 
            resources.ApplyResources(this.cntrMB_OK, "cntrMB_OK");
            this.cntrMB_OK.Name = "cntrMB_OK";
            // 
            // cntrMB_IA
            // 
            resources.ApplyResources(this.cntrMB_IA, "cntrMB_IA");
            this.cntrMB_IA.Name = "cntrMB_IA";
            // 
            // cntrMB_NMA
            // 
            resources.ApplyResources(this.cntrMB_NMA, "cntrMB_NMA");
            this.cntrMB_NMA.Name = "cntrMB_NMA";
            // 
            // cntrMB_WA
            // 
            resources.ApplyResources(this.cntrMB_WA, "cntrMB_WA");
            this.cntrMB_WA.Name = "cntrMB_WA";
            // 
            // cntrMB_PTS
            // 
            resources.ApplyResources(this.cntrMB_PTS, "cntrMB_PTS");
            this.cntrMB_PTS.Name = "cntrMB_PTS";
            // 
            // cntrMB_CRCNOK
            // 
            resources.ApplyResources(this.cntrMB_CRCNOK, "cntrMB_CRCNOK");
            this.cntrMB_CRCNOK.Name = "cntrMB_CRCNOK";
            // 
            // btnSendConfigToDevice
            // 
            resources.ApplyResources(this.btnSendConfigToDevice, "btnSendConfigToDevice");
            this.btnSendConfigToDevice.Image = global::VelraFen.Properties.Resources.imgExport;
            this.btnSendConfigToDevice.Name = "btnSendConfigToDevice";
            this.btnSendConfigToDevice.UseVisualStyleBackColor = true;
            this.btnSendConfigToDevice.Click += new System.EventHandler(this.btnWriteAllToDevice);
            // 
            // btnReadFromDevice
            // 
            resources.ApplyResources(this.btnReadFromDevice, "btnReadFromDevice");
            this.btnReadFromDevice.Image = global::VelraFen.Properties.Resources.imgImport;
            this.btnReadFromDevice.Name = "btnReadFromDevice";
            this.btnReadFromDevice.UseVisualStyleBackColor = true;
            this.btnReadFromDevice.Click += new System.EventHandler(this.btnReadFromDevice_Click);
            // 
            // btnLoadFromFile
            // 
            resources.ApplyResources(this.btnLoadFromFile, "btnLoadFromFile");
            this.btnLoadFromFile.Image = global::VelraFen.Properties.Resources.imgLoad;
            this.btnLoadFromFile.Name = "btnLoadFromFile";
            this.btnLoadFromFile.UseVisualStyleBackColor = true;
            this.btnLoadFromFile.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // btnSaveToFile
            // 
            resources.ApplyResources(this.btnSaveToFile, "btnSaveToFile");
            this.btnSaveToFile.Image = global::VelraFen.Properties.Resources.imgSave;
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.UseVisualStyleBackColor = true;
            this.btnSaveToFile.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // btnDeviceForceDefaults
            // 
            resources.ApplyResources(this.btnDeviceForceDefaults, "btnDeviceForceDefaults");
            this.btnDeviceForceDefaults.Name = "btnDeviceForceDefaults";
            this.btnDeviceForceDefaults.UseVisualStyleBackColor = true;
            this.btnDeviceForceDefaults.Click += new System.EventHandler(this.btnDeviceForceDefaults_Click);
            // 
            // btnDeviceSaveConfigEEPROM
            // 
            resources.ApplyResources(this.btnDeviceSaveConfigEEPROM, "btnDeviceSaveConfigEEPROM");
            this.btnDeviceSaveConfigEEPROM.Name = "btnDeviceSaveConfigEEPROM";
            this.btnDeviceSaveConfigEEPROM.UseVisualStyleBackColor = true;
            this.btnDeviceSaveConfigEEPROM.Click += new System.EventHandler(this.btnDeviceSaveConfigEEPROM_click);
            // 
            // btnDeviceForceReadEepromCfg
            // 
            resources.ApplyResources(this.btnDeviceForceReadEepromCfg, "btnDeviceForceReadEepromCfg");
            this.btnDeviceForceReadEepromCfg.Name = "btnDeviceForceReadEepromCfg";
            this.btnDeviceForceReadEepromCfg.UseVisualStyleBackColor = true;
            this.btnDeviceForceReadEepromCfg.Click += new System.EventHandler(this.btnDeviceReadConfigEEPROM_click);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Image = global::VelraFen.Properties.Resources.imgNew;
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNewConfig_Click);
            // 
            // btnAbout
            // 
            resources.ApplyResources(this.btnAbout, "btnAbout");
            this.btnAbout.Image = global::VelraFen.Properties.Resources.imgAbout;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // cbLiveUpdate
            // 
            resources.ApplyResources(this.cbLiveUpdate, "cbLiveUpdate");
            this.cbLiveUpdate.Name = "cbLiveUpdate";
            this.cbLiveUpdate.UseVisualStyleBackColor = true;
            this.cbLiveUpdate.CheckedChanged += new System.EventHandler(this.cbLiveUpdate_CheckedChanged);
            // 
            // gbLiveUpdates
            // 
            resources.ApplyResources(this.gbLiveUpdates, "gbLiveUpdates");
            this.gbLiveUpdates.Controls.Add(this.lblTemperature);
            this.gbLiveUpdates.Controls.Add(this.label27);
            this.gbLiveUpdates.Controls.Add(this.lblCurrent);
            this.gbLiveUpdates.Controls.Add(this.lblVoltaje);
            this.gbLiveUpdates.Controls.Add(this.lblTmr);
            this.gbLiveUpdates.Controls.Add(this.lblStatus);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_CRCNOK);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_PTS);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_WA);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_NMA);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_IA);
            this.gbLiveUpdates.Controls.Add(this.cntrMB_OK);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr1);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr2);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr3);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr4);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr5);
            this.gbLiveUpdates.Controls.Add(this.lblMBcntr6);
            this.gbLiveUpdates.Controls.Add(this.lblModoActual);
            this.gbLiveUpdates.Controls.Add(this.lblModo);
            this.gbLiveUpdates.Name = "gbLiveUpdates";
            this.gbLiveUpdates.TabStop = false;
            // 
            // lblTemperature
            // 
            resources.ApplyResources(this.lblTemperature, "lblTemperature");
            this.lblTemperature.Name = "lblTemperature";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // gbLiveCommands
            // 
            resources.ApplyResources(this.gbLiveCommands, "gbLiveCommands");
            this.gbLiveCommands.Controls.Add(this.btnReadFromDevice);
            this.gbLiveCommands.Controls.Add(this.Ind_SID);
            this.gbLiveCommands.Controls.Add(this.Ind_BID);
            this.gbLiveCommands.Controls.Add(this.btnSendConfigToDevice);
            this.gbLiveCommands.Controls.Add(this.lblSID);
            this.gbLiveCommands.Controls.Add(this.lblBID);
            this.gbLiveCommands.Controls.Add(this.btnDeviceSaveConfigEEPROM);
            this.gbLiveCommands.Controls.Add(this.btnDeviceForceDefaults);
            this.gbLiveCommands.Controls.Add(this.btnDeviceForceReadEepromCfg);
            this.gbLiveCommands.Name = "gbLiveCommands";
            this.gbLiveCommands.TabStop = false;
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.idiomaToolStripMenuItem,
            this.comunicacionesToolStripMenuItem,
            this.ayudaToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.nuevoToolStripMenuItem.Click += new System.EventHandler(this.btnNewConfig_Click);
            // 
            // abrirToolStripMenuItem
            // 
            resources.ApplyResources(this.abrirToolStripMenuItem, "abrirToolStripMenuItem");
            this.abrirToolStripMenuItem.Name = "abrirToolStripMenuItem";
            this.abrirToolStripMenuItem.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // guardarToolStripMenuItem
            // 
            resources.ApplyResources(this.guardarToolStripMenuItem, "guardarToolStripMenuItem");
            this.guardarToolStripMenuItem.Name = "guardarToolStripMenuItem";
            this.guardarToolStripMenuItem.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsButton_Click);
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
            this.salirToolStripMenuItem.Click += new System.EventHandler(this.MnuFileExit_Click);
            // 
            // idiomaToolStripMenuItem
            // 
            resources.ApplyResources(this.idiomaToolStripMenuItem, "idiomaToolStripMenuItem");
            this.idiomaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spanishToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
            // 
            // spanishToolStripMenuItem
            // 
            resources.ApplyResources(this.spanishToolStripMenuItem, "spanishToolStripMenuItem");
            this.spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            this.spanishToolStripMenuItem.Click += new System.EventHandler(this.MnuLanguage_Click);
            // 
            // englishToolStripMenuItem
            // 
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.MnuLanguage_Click);
            // 
            // comunicacionesToolStripMenuItem
            // 
            resources.ApplyResources(this.comunicacionesToolStripMenuItem, "comunicacionesToolStripMenuItem");
            this.comunicacionesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.conectarToolStripMenuItem,
            this.desconectarToolStripMenuItem,
            this.ajustesToolStripMenuItem});
            this.comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
            // 
            // conectarToolStripMenuItem
            // 
            resources.ApplyResources(this.conectarToolStripMenuItem, "conectarToolStripMenuItem");
            this.conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
            this.conectarToolStripMenuItem.Click += new System.EventHandler(this.MnuFileConnect_Click);
            // 
            // desconectarToolStripMenuItem
            // 
            resources.ApplyResources(this.desconectarToolStripMenuItem, "desconectarToolStripMenuItem");
            this.desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
            this.desconectarToolStripMenuItem.Click += new System.EventHandler(this.MnuFileDisConnect_Click);
            // 
            // ajustesToolStripMenuItem
            // 
            resources.ApplyResources(this.ajustesToolStripMenuItem, "ajustesToolStripMenuItem");
            this.ajustesToolStripMenuItem.Name = "ajustesToolStripMenuItem";
            this.ajustesToolStripMenuItem.Click += new System.EventHandler(this.MnuFileSettings_Click);
            // 
            // ayudaToolStripMenuItem
            // 
            resources.ApplyResources(this.ayudaToolStripMenuItem, "ayudaToolStripMenuItem");
            this.ayudaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHelpPanelToolStripMenuItem,
            this.acercaDeToolStripMenuItem});
            this.ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            // 
            // showHelpPanelToolStripMenuItem
            // 
            this.showHelpPanelToolStripMenuItem.Name = "showHelpPanelToolStripMenuItem";
            this.showHelpPanelToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.showHelpPanelToolStripMenuItem.Text = "Show Help Panel";
            this.showHelpPanelToolStripMenuItem.Click += new System.EventHandler(this.MnuHelpShowPanel_Click);
            // 
            // acercaDeToolStripMenuItem
            // 
            resources.ApplyResources(this.acercaDeToolStripMenuItem, "acercaDeToolStripMenuItem");
            this.acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
            this.acercaDeToolStripMenuItem.Click += new System.EventHandler(this.btnAbout_Click);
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nudVLimSupCCM
            // 
            resources.ApplyResources(this.nudVLimSupCCM, "nudVLimSupCCM");
            this.nudVLimSupCCM.DecimalPlaces = 1;
            this.nudVLimSupCCM.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudVLimSupCCM.Name = "nudVLimSupCCM";
            this.nudVLimSupCCM.Value = new decimal(new int[] {
            250,
            0,
            0,
            65536});
            this.nudVLimSupCCM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.nudPWMVCCM);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.nudPWMICCM);
            this.groupBox1.Controls.Add(this.nudVLimSupCCM);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // nudPWMVCCM
            // 
            resources.ApplyResources(this.nudPWMVCCM, "nudPWMVCCM");
            this.nudPWMVCCM.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPWMVCCM.Name = "nudPWMVCCM";
            this.nudPWMVCCM.Value = new decimal(new int[] {
            167,
            0,
            0,
            0});
            this.nudPWMVCCM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // nudPWMICCM
            // 
            resources.ApplyResources(this.nudPWMICCM, "nudPWMICCM");
            this.nudPWMICCM.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPWMICCM.Name = "nudPWMICCM";
            this.nudPWMICCM.Value = new decimal(new int[] {
            87,
            0,
            0,
            0});
            this.nudPWMICCM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.nudPWMVCVM);
            this.groupBox2.Controls.Add(this.nudILimSupCVM);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.nudPWMICVM);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.nudILimInfCVM);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.nudVLimSupCVM);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // nudPWMVCVM
            // 
            resources.ApplyResources(this.nudPWMVCVM, "nudPWMVCVM");
            this.nudPWMVCVM.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPWMVCVM.Name = "nudPWMVCVM";
            this.nudPWMVCVM.Value = new decimal(new int[] {
            166,
            0,
            0,
            0});
            this.nudPWMVCVM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // nudILimSupCVM
            // 
            resources.ApplyResources(this.nudILimSupCVM, "nudILimSupCVM");
            this.nudILimSupCVM.DecimalPlaces = 1;
            this.nudILimSupCVM.Name = "nudILimSupCVM";
            this.nudILimSupCVM.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudILimSupCVM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // nudPWMICVM
            // 
            resources.ApplyResources(this.nudPWMICVM, "nudPWMICVM");
            this.nudPWMICVM.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPWMICVM.Name = "nudPWMICVM";
            this.nudPWMICVM.Value = new decimal(new int[] {
            87,
            0,
            0,
            0});
            this.nudPWMICVM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // nudILimInfCVM
            // 
            resources.ApplyResources(this.nudILimInfCVM, "nudILimInfCVM");
            this.nudILimInfCVM.DecimalPlaces = 1;
            this.nudILimInfCVM.Name = "nudILimInfCVM";
            this.nudILimInfCVM.Value = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.nudILimInfCVM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // nudVLimSupCVM
            // 
            resources.ApplyResources(this.nudVLimSupCVM, "nudVLimSupCVM");
            this.nudVLimSupCVM.DecimalPlaces = 1;
            this.nudVLimSupCVM.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudVLimSupCVM.Name = "nudVLimSupCVM";
            this.nudVLimSupCVM.Value = new decimal(new int[] {
            270,
            0,
            0,
            65536});
            this.nudVLimSupCVM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.nudVMinMM);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // nudVMinMM
            // 
            resources.ApplyResources(this.nudVMinMM, "nudVMinMM");
            this.nudVMinMM.DecimalPlaces = 1;
            this.nudVMinMM.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudVMinMM.Name = "nudVMinMM";
            this.nudVMinMM.Value = new decimal(new int[] {
            15,
            0,
            0,
            65536});
            this.nudVMinMM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.nudPWMVFLM);
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.nudPWMIFLM);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.nudILimSupFLM);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.nudVLimInfFLM);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.nudILimInfFLM);
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.nudVLimSupFLM);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // nudPWMVFLM
            // 
            resources.ApplyResources(this.nudPWMVFLM, "nudPWMVFLM");
            this.nudPWMVFLM.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPWMVFLM.Name = "nudPWMVFLM";
            this.nudPWMVFLM.Value = new decimal(new int[] {
            164,
            0,
            0,
            0});
            this.nudPWMVFLM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // nudPWMIFLM
            // 
            resources.ApplyResources(this.nudPWMIFLM, "nudPWMIFLM");
            this.nudPWMIFLM.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudPWMIFLM.Name = "nudPWMIFLM";
            this.nudPWMIFLM.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudPWMIFLM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // nudILimSupFLM
            // 
            resources.ApplyResources(this.nudILimSupFLM, "nudILimSupFLM");
            this.nudILimSupFLM.DecimalPlaces = 1;
            this.nudILimSupFLM.Name = "nudILimSupFLM";
            this.nudILimSupFLM.Value = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.nudILimSupFLM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // nudVLimInfFLM
            // 
            resources.ApplyResources(this.nudVLimInfFLM, "nudVLimInfFLM");
            this.nudVLimInfFLM.DecimalPlaces = 1;
            this.nudVLimInfFLM.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudVLimInfFLM.Name = "nudVLimInfFLM";
            this.nudVLimInfFLM.Value = new decimal(new int[] {
            255,
            0,
            0,
            65536});
            this.nudVLimInfFLM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // nudILimInfFLM
            // 
            resources.ApplyResources(this.nudILimInfFLM, "nudILimInfFLM");
            this.nudILimInfFLM.DecimalPlaces = 1;
            this.nudILimInfFLM.Name = "nudILimInfFLM";
            this.nudILimInfFLM.Value = new decimal(new int[] {
            2,
            0,
            0,
            65536});
            this.nudILimInfFLM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // nudVLimSupFLM
            // 
            resources.ApplyResources(this.nudVLimSupFLM, "nudVLimSupFLM");
            this.nudVLimSupFLM.DecimalPlaces = 1;
            this.nudVLimSupFLM.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudVLimSupFLM.Name = "nudVLimSupFLM";
            this.nudVLimSupFLM.Value = new decimal(new int[] {
            280,
            0,
            0,
            65536});
            this.nudVLimSupFLM.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.label25);
            this.groupBox5.Controls.Add(this.nudTeFanHyst);
            this.groupBox5.Controls.Add(this.label24);
            this.groupBox5.Controls.Add(this.nudTeFanOn);
            this.groupBox5.Controls.Add(this.label23);
            this.groupBox5.Controls.Add(this.nudTminModeChange);
            this.groupBox5.Controls.Add(this.label21);
            this.groupBox5.Controls.Add(this.label22);
            this.groupBox5.Controls.Add(this.nudADCOversample);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // nudTeFanHyst
            // 
            resources.ApplyResources(this.nudTeFanHyst, "nudTeFanHyst");
            this.nudTeFanHyst.DecimalPlaces = 1;
            this.nudTeFanHyst.Name = "nudTeFanHyst";
            this.nudTeFanHyst.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudTeFanHyst.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // nudTeFanOn
            // 
            resources.ApplyResources(this.nudTeFanOn, "nudTeFanOn");
            this.nudTeFanOn.DecimalPlaces = 1;
            this.nudTeFanOn.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.nudTeFanOn.Name = "nudTeFanOn";
            this.nudTeFanOn.Value = new decimal(new int[] {
            65,
            0,
            0,
            0});
            this.nudTeFanOn.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // nudTminModeChange
            // 
            resources.ApplyResources(this.nudTminModeChange, "nudTminModeChange");
            this.nudTminModeChange.DecimalPlaces = 1;
            this.nudTminModeChange.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nudTminModeChange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTminModeChange.Name = "nudTminModeChange";
            this.nudTminModeChange.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudTminModeChange.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // nudADCOversample
            // 
            resources.ApplyResources(this.nudADCOversample, "nudADCOversample");
            this.nudADCOversample.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudADCOversample.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudADCOversample.Name = "nudADCOversample";
            this.nudADCOversample.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudADCOversample.ValueChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // VelraFen_FRM
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.lblCurrentFile);
            this.Controls.Add(this.gbLiveCommands);
            this.Controls.Add(this.gbLiveUpdates);
            this.Controls.Add(this.cbLiveUpdate);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnLoadFromFile);
            this.Controls.Add(this.btnSaveToFile);
            this.Controls.Add(this.buttonDisconnect);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonSettings);
            this.Controls.Add(this.stsMain);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "VelraFen_FRM";
            this.Load += new System.EventHandler(this.VelraFen_FRM_Load);
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.gbLiveUpdates.ResumeLayout(false);
            this.gbLiveUpdates.PerformLayout();
            this.gbLiveCommands.ResumeLayout(false);
            this.gbLiveCommands.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimSupCCM)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMVCCM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMICCM)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMVCVM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimSupCVM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMICVM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimInfCVM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimSupCVM)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVMinMM)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMVFLM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPWMIFLM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimSupFLM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimInfFLM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudILimInfFLM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVLimSupFLM)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTeFanHyst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTeFanOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTminModeChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudADCOversample)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel stsLabel;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblCurrent;
        private System.Windows.Forms.Label lblVoltaje;
        private System.Windows.Forms.Label lblTmr;
        private System.Windows.Forms.Label lblStatus;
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
        private System.Windows.Forms.Label lblModoActual;
        private System.Windows.Forms.Label lblModo;
        private System.Windows.Forms.Button btnSendConfigToDevice;
        private System.Windows.Forms.Button btnReadFromDevice;
        private System.Windows.Forms.Button btnLoadFromFile;
        private System.Windows.Forms.Button btnSaveToFile;
        private System.Windows.Forms.Button btnDeviceForceDefaults;
        private System.Windows.Forms.Button btnDeviceSaveConfigEEPROM;
        private System.Windows.Forms.Button btnDeviceForceReadEepromCfg;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnAbout;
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
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudVLimSupCCM;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudVLimSupCVM;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudVMinMM;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown nudILimSupCVM;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown nudILimInfCVM;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudILimInfFLM;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown nudVLimSupFLM;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nudVLimInfFLM;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown nudPWMVCCM;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nudPWMICCM;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown nudPWMVCVM;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudPWMICVM;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown nudPWMVFLM;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown nudPWMIFLM;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown nudILimSupFLM;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown nudTeFanHyst;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown nudTeFanOn;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown nudTminModeChange;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.NumericUpDown nudADCOversample;
        private System.Windows.Forms.Label lblTemperature;
        private System.Windows.Forms.Label label27;
    }
}
