namespace VDCMon
{
    partial class frmVDCMon
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            mnuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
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
            stsMain = new System.Windows.Forms.StatusStrip();
            stsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            pnlBottom = new System.Windows.Forms.Panel();
            progressBar1 = new System.Windows.Forms.ProgressBar();
            pnlConnection = new System.Windows.Forms.Panel();
            buttonSettings = new System.Windows.Forms.Button();
            buttonConnect = new System.Windows.Forms.Button();
            buttonDisconnect = new System.Windows.Forms.Button();
            cbLiveUpdate = new System.Windows.Forms.CheckBox();
            pnlSpacer = new System.Windows.Forms.Panel();
            gbOnlineCommands = new System.Windows.Forms.GroupBox();
            flowCommands = new System.Windows.Forms.FlowLayoutPanel();
            btnReadFromDevice = new System.Windows.Forms.Button();
            btnWriteToDevice = new System.Windows.Forms.Button();
            btnSaveEeprom = new System.Windows.Forms.Button();
            btnLoadEeprom = new System.Windows.Forms.Button();
            btnLoadDefaults = new System.Windows.Forms.Button();
            btnAckAlarms = new System.Windows.Forms.Button();
            btnResetDevice = new System.Windows.Forms.Button();
            pnlIndicators = new System.Windows.Forms.Panel();
            Ind_SID = new System.Windows.Forms.Label();
            Ind_BID = new System.Windows.Forms.Label();
            lblSID = new System.Windows.Forms.Label();
            lblBID = new System.Windows.Forms.Label();
            pnlLeft = new System.Windows.Forms.Panel();
            btnNew = new System.Windows.Forms.Button();
            btnLoadFromFile = new System.Windows.Forms.Button();
            btnSaveToFile = new System.Windows.Forms.Button();
            pnlTop = new System.Windows.Forms.Panel();
            lblCurrentFileCaption = new System.Windows.Forms.Label();
            lblCurrentFile = new System.Windows.Forms.Label();
            btnAbout = new System.Windows.Forms.Button();
            pnlCenter = new System.Windows.Forms.Panel();
            tabConfig = new System.Windows.Forms.TabControl();
            tabGeneral = new System.Windows.Forms.TabPage();
            lblAddress = new System.Windows.Forms.Label();
            nudMBS_Address = new System.Windows.Forms.NumericUpDown();
            lblBaud = new System.Windows.Forms.Label();
            cbBaud = new System.Windows.Forms.ComboBox();
            chkBuzzEnabled = new System.Windows.Forms.CheckBox();
            chkAutoACK = new System.Windows.Forms.CheckBox();
            lblVersionFirmware = new System.Windows.Forms.Label();
            tabBanks = new System.Windows.Forms.TabPage();
            tblBanks = new System.Windows.Forms.TableLayoutPanel();
            lblCol0 = new System.Windows.Forms.Label();
            lblCol1 = new System.Windows.Forms.Label();
            lblCol2 = new System.Windows.Forms.Label();
            lblCol3 = new System.Windows.Forms.Label();
            lblCol4 = new System.Windows.Forms.Label();
            lblCol5 = new System.Windows.Forms.Label();
            lblCol6 = new System.Windows.Forms.Label();
            lblCol7 = new System.Windows.Forms.Label();
            lblCol8 = new System.Windows.Forms.Label();
            lblBankName0 = new System.Windows.Forms.Label();
            chkCh0Enabled = new System.Windows.Forms.CheckBox();
            nudBank0LowV = new System.Windows.Forms.NumericUpDown();
            nudBank0HighV = new System.Windows.Forms.NumericUpDown();
            nudBank0Hyst = new System.Windows.Forms.NumericUpDown();
            nudBank0Delay = new System.Windows.Forms.NumericUpDown();
            lblBank0Status = new System.Windows.Forms.Label();
            lblCh0VdcActual = new System.Windows.Forms.Label();
            lblCh0ErrorCom = new System.Windows.Forms.Label();
            lblBankName1 = new System.Windows.Forms.Label();
            chkCh1Enabled = new System.Windows.Forms.CheckBox();
            nudBank1LowV = new System.Windows.Forms.NumericUpDown();
            nudBank1HighV = new System.Windows.Forms.NumericUpDown();
            nudBank1Hyst = new System.Windows.Forms.NumericUpDown();
            nudBank1Delay = new System.Windows.Forms.NumericUpDown();
            lblBank1Status = new System.Windows.Forms.Label();
            lblCh1VdcActual = new System.Windows.Forms.Label();
            lblCh1ErrorCom = new System.Windows.Forms.Label();
            lblBankName2 = new System.Windows.Forms.Label();
            chkCh2Enabled = new System.Windows.Forms.CheckBox();
            nudBank2LowV = new System.Windows.Forms.NumericUpDown();
            nudBank2HighV = new System.Windows.Forms.NumericUpDown();
            nudBank2Hyst = new System.Windows.Forms.NumericUpDown();
            nudBank2Delay = new System.Windows.Forms.NumericUpDown();
            lblBank2Status = new System.Windows.Forms.Label();
            lblCh2VdcActual = new System.Windows.Forms.Label();
            lblCh2ErrorCom = new System.Windows.Forms.Label();
            lblBankName3 = new System.Windows.Forms.Label();
            chkCh3Enabled = new System.Windows.Forms.CheckBox();
            nudBank3LowV = new System.Windows.Forms.NumericUpDown();
            nudBank3HighV = new System.Windows.Forms.NumericUpDown();
            nudBank3Hyst = new System.Windows.Forms.NumericUpDown();
            nudBank3Delay = new System.Windows.Forms.NumericUpDown();
            lblBank3Status = new System.Windows.Forms.Label();
            lblCh3VdcActual = new System.Windows.Forms.Label();
            lblCh3ErrorCom = new System.Windows.Forms.Label();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            menuStrip1.SuspendLayout();
            stsMain.SuspendLayout();
            pnlBottom.SuspendLayout();
            pnlConnection.SuspendLayout();
            gbOnlineCommands.SuspendLayout();
            flowCommands.SuspendLayout();
            pnlCenter.SuspendLayout();
            tabConfig.SuspendLayout();
            tabGeneral.SuspendLayout();
            tabBanks.SuspendLayout();
            tblBanks.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { fileToolStripMenuItem, idiomaToolStripMenuItem, comunicacionesToolStripMenuItem, ayudaToolStripMenuItem });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new System.Drawing.Size(980, 24);
            menuStrip1.TabIndex = 0;
            menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuFileNew, mnuFileOpen, mnuFileSave, mnuFileSaveAs, toolStripSeparator1, mnuFileExit });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Text = "File";
            // 
            // mnuFileNew
            // 
            mnuFileNew.Name = "mnuFileNew";
            mnuFileNew.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            mnuFileNew.Text = "New";
            mnuFileNew.Click += btnNewConfig_Click;
            // 
            // mnuFileOpen
            // 
            mnuFileOpen.Name = "mnuFileOpen";
            mnuFileOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            mnuFileOpen.Text = "Open";
            mnuFileOpen.Click += loadButton_Click;
            // 
            // mnuFileSave
            // 
            mnuFileSave.Name = "mnuFileSave";
            mnuFileSave.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            mnuFileSave.Text = "Save";
            mnuFileSave.Click += saveButton_Click;
            // 
            // mnuFileSaveAs
            // 
            mnuFileSaveAs.Name = "mnuFileSaveAs";
            mnuFileSaveAs.Text = "Save As";
            mnuFileSaveAs.Click += saveAsButton_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // mnuFileExit
            // 
            mnuFileExit.Name = "mnuFileExit";
            mnuFileExit.Text = "Exit";
            mnuFileExit.Click += MnuFileExit_Click;
            // 
            // idiomaToolStripMenuItem
            // 
            idiomaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { spanishToolStripMenuItem, englishToolStripMenuItem });
            idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
            idiomaToolStripMenuItem.Text = "Language";
            // 
            // spanishToolStripMenuItem
            // 
            spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            spanishToolStripMenuItem.Text = "Español";
            spanishToolStripMenuItem.Click += MnuLanguage_Click;
            // 
            // englishToolStripMenuItem
            // 
            englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            englishToolStripMenuItem.Text = "English";
            englishToolStripMenuItem.Click += MnuLanguage_Click;
            // 
            // comunicacionesToolStripMenuItem
            // 
            comunicacionesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { conectarToolStripMenuItem, desconectarToolStripMenuItem, ajustesToolStripMenuItem });
            comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
            comunicacionesToolStripMenuItem.Text = "Communications";
            // 
            // conectarToolStripMenuItem
            // 
            conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
            conectarToolStripMenuItem.Text = "Connect";
            conectarToolStripMenuItem.Click += MnuFileConnect_Click;
            // 
            // desconectarToolStripMenuItem
            // 
            desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
            desconectarToolStripMenuItem.Text = "Disconnect";
            desconectarToolStripMenuItem.Click += MnuFileDisConnect_Click;
            // 
            // ajustesToolStripMenuItem
            // 
            ajustesToolStripMenuItem.Name = "ajustesToolStripMenuItem";
            ajustesToolStripMenuItem.Text = "Settings";
            ajustesToolStripMenuItem.Click += MnuFileSettings_Click;
            // 
            // ayudaToolStripMenuItem
            // 
            ayudaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { showHelpPanelToolStripMenuItem, acercaDeToolStripMenuItem });
            ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            ayudaToolStripMenuItem.Text = "Help";
            // 
            // showHelpPanelToolStripMenuItem
            // 
            showHelpPanelToolStripMenuItem.Name = "showHelpPanelToolStripMenuItem";
            showHelpPanelToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            showHelpPanelToolStripMenuItem.Text = "Show help panel";
            showHelpPanelToolStripMenuItem.Click += MnuHelpShowPanel_Click;
            // 
            // acercaDeToolStripMenuItem
            // 
            acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
            acercaDeToolStripMenuItem.Text = "About";
            acercaDeToolStripMenuItem.Click += btnAbout_Click;
            // 
            // stsMain
            // 
            stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { stsLabel });
            stsMain.Location = new System.Drawing.Point(0, 698);
            stsMain.Name = "stsMain";
            stsMain.Size = new System.Drawing.Size(980, 22);
            stsMain.SizingGrip = true;
            stsMain.TabIndex = 4;
            stsMain.Text = "statusStrip1";
            // 
            // stsLabel
            // 
            stsLabel.Name = "stsLabel";
            stsLabel.Spring = true;
            stsLabel.Text = "COMx";
            stsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(gbOnlineCommands);
            pnlBottom.Controls.Add(pnlIndicators);
            pnlBottom.Controls.Add(pnlSpacer);
            pnlBottom.Controls.Add(pnlConnection);
            pnlBottom.Controls.Add(progressBar1);
            pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlBottom.Location = new System.Drawing.Point(0, 508);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Padding = new System.Windows.Forms.Padding(12, 8, 12, 10);
            pnlBottom.Size = new System.Drawing.Size(980, 190);
            pnlBottom.TabIndex = 3;
            // 
            // progressBar1
            // 
            progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(10, 6);
            progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            progressBar1.TabIndex = 3;
            progressBar1.Visible = false;
            // 
            // pnlConnection
            // 
            pnlConnection.Controls.Add(buttonSettings);
            pnlConnection.Controls.Add(buttonConnect);
            pnlConnection.Controls.Add(buttonDisconnect);
            pnlConnection.Controls.Add(cbLiveUpdate);
            pnlConnection.Dock = System.Windows.Forms.DockStyle.Left;
            pnlConnection.Name = "pnlConnection";
            pnlConnection.Size = new System.Drawing.Size(176, 172);
            pnlConnection.TabIndex = 2;
            // 
            // buttonSettings
            // 
            buttonSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonSettings.Location = new System.Drawing.Point(8, 8);
            buttonSettings.Name = "buttonSettings";
            buttonSettings.Size = new System.Drawing.Size(160, 42);
            buttonSettings.TabIndex = 0;
            buttonSettings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            buttonSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            buttonSettings.UseVisualStyleBackColor = true;
            buttonSettings.Click += MnuFileSettings_Click;
            // 
            // buttonConnect
            // 
            buttonConnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonConnect.Location = new System.Drawing.Point(8, 56);
            buttonConnect.Name = "buttonConnect";
            buttonConnect.Size = new System.Drawing.Size(160, 42);
            buttonConnect.TabIndex = 1;
            buttonConnect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            buttonConnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            buttonConnect.UseVisualStyleBackColor = true;
            buttonConnect.Click += MnuFileConnect_Click;
            // 
            // buttonDisconnect
            // 
            buttonDisconnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonDisconnect.Location = new System.Drawing.Point(8, 104);
            buttonDisconnect.Name = "buttonDisconnect";
            buttonDisconnect.Size = new System.Drawing.Size(160, 42);
            buttonDisconnect.TabIndex = 2;
            buttonDisconnect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            buttonDisconnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            buttonDisconnect.UseVisualStyleBackColor = true;
            buttonDisconnect.Click += MnuFileDisConnect_Click;
            // 
            // cbLiveUpdate
            // 
            cbLiveUpdate.AutoSize = true;
            cbLiveUpdate.Location = new System.Drawing.Point(8, 156);
            cbLiveUpdate.Name = "cbLiveUpdate";
            cbLiveUpdate.Size = new System.Drawing.Size(154, 19);
            cbLiveUpdate.TabIndex = 3;
            cbLiveUpdate.Text = "Enable OnLine Status";
            cbLiveUpdate.UseVisualStyleBackColor = true;
            cbLiveUpdate.CheckedChanged += cbLiveUpdate_CheckedChanged;
            // 
            // pnlSpacer
            // 
            pnlSpacer.Dock = System.Windows.Forms.DockStyle.Left;
            pnlSpacer.Name = "pnlSpacer";
            pnlSpacer.Size = new System.Drawing.Size(10, 172);
            pnlSpacer.TabIndex = 1;
            // 
            // gbOnlineCommands
            // 
            gbOnlineCommands.Controls.Add(flowCommands);
            gbOnlineCommands.Dock = System.Windows.Forms.DockStyle.Fill;
            gbOnlineCommands.Name = "gbOnlineCommands";
            gbOnlineCommands.Padding = new System.Windows.Forms.Padding(8, 6, 8, 8);
            gbOnlineCommands.TabIndex = 0;
            gbOnlineCommands.TabStop = false;
            gbOnlineCommands.Text = "OnLine Commands";
            // 
            // flowCommands
            // 
            flowCommands.AutoScroll = true;
            flowCommands.Controls.Add(btnReadFromDevice);
            flowCommands.Controls.Add(btnWriteToDevice);
            flowCommands.Controls.Add(btnSaveEeprom);
            flowCommands.Controls.Add(btnLoadEeprom);
            flowCommands.Controls.Add(btnLoadDefaults);
            flowCommands.Controls.Add(btnAckAlarms);
            flowCommands.Controls.Add(btnResetDevice);
            flowCommands.Dock = System.Windows.Forms.DockStyle.Fill;
            flowCommands.Name = "flowCommands";
            flowCommands.TabIndex = 0;
            // 
            // btnReadFromDevice
            // 
            btnReadFromDevice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnReadFromDevice.Margin = new System.Windows.Forms.Padding(4);
            btnReadFromDevice.Name = "btnReadFromDevice";
            btnReadFromDevice.Size = new System.Drawing.Size(128, 44);
            btnReadFromDevice.TabIndex = 0;
            btnReadFromDevice.Text = "Read param.\nFROM device";
            btnReadFromDevice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnReadFromDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnReadFromDevice.UseVisualStyleBackColor = true;
            btnReadFromDevice.Click += btnReadFromDevice_Click;
            // 
            // btnWriteToDevice
            // 
            btnWriteToDevice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnWriteToDevice.Margin = new System.Windows.Forms.Padding(4);
            btnWriteToDevice.Name = "btnWriteToDevice";
            btnWriteToDevice.Size = new System.Drawing.Size(128, 44);
            btnWriteToDevice.TabIndex = 1;
            btnWriteToDevice.Text = "Send param.\nTO device";
            btnWriteToDevice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnWriteToDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnWriteToDevice.UseVisualStyleBackColor = true;
            btnWriteToDevice.Click += btnWriteAllToDevice;
            // 
            // btnSaveEeprom
            // 
            btnSaveEeprom.Margin = new System.Windows.Forms.Padding(4);
            btnSaveEeprom.Name = "btnSaveEeprom";
            btnSaveEeprom.Size = new System.Drawing.Size(128, 44);
            btnSaveEeprom.TabIndex = 2;
            btnSaveEeprom.Text = "CMD Save current\nparam. to EEPROM";
            btnSaveEeprom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnSaveEeprom.UseVisualStyleBackColor = true;
            btnSaveEeprom.Click += MnuDeviceSaveToEeprom_Click;
            // 
            // btnLoadEeprom
            // 
            btnLoadEeprom.Margin = new System.Windows.Forms.Padding(4);
            btnLoadEeprom.Name = "btnLoadEeprom";
            btnLoadEeprom.Size = new System.Drawing.Size(128, 44);
            btnLoadEeprom.TabIndex = 3;
            btnLoadEeprom.Text = "CMD Load param.\nfrom EEPROM";
            btnLoadEeprom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnLoadEeprom.UseVisualStyleBackColor = true;
            btnLoadEeprom.Click += MnuDeviceReadFromEeprom_Click;
            // 
            // btnLoadDefaults
            // 
            btnLoadDefaults.Margin = new System.Windows.Forms.Padding(4);
            btnLoadDefaults.Name = "btnLoadDefaults";
            btnLoadDefaults.Size = new System.Drawing.Size(128, 44);
            btnLoadDefaults.TabIndex = 4;
            btnLoadDefaults.Text = "CMD Load default\nparam.";
            btnLoadDefaults.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnLoadDefaults.UseVisualStyleBackColor = true;
            btnLoadDefaults.Click += MnuDeviceReadDefaults_Click;
            // 
            // btnAckAlarms
            // 
            btnAckAlarms.Margin = new System.Windows.Forms.Padding(4);
            btnAckAlarms.Name = "btnAckAlarms";
            btnAckAlarms.Size = new System.Drawing.Size(128, 44);
            btnAckAlarms.TabIndex = 5;
            btnAckAlarms.Text = "CMD ACK alarms";
            btnAckAlarms.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnAckAlarms.UseVisualStyleBackColor = true;
            btnAckAlarms.Click += MnuDeviceAckAlarms_Click;
            // 
            // btnResetDevice
            // 
            btnResetDevice.Margin = new System.Windows.Forms.Padding(4);
            btnResetDevice.Name = "btnResetDevice";
            btnResetDevice.Size = new System.Drawing.Size(128, 44);
            btnResetDevice.TabIndex = 6;
            btnResetDevice.Text = "CMD Restart Device";
            btnResetDevice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnResetDevice.UseVisualStyleBackColor = true;
            btnResetDevice.Click += MnuDeviceReset_Click;
            // 
            // pnlIndicators
            // 
            pnlIndicators.Controls.Add(Ind_SID);
            pnlIndicators.Controls.Add(Ind_BID);
            pnlIndicators.Controls.Add(lblSID);
            pnlIndicators.Controls.Add(lblBID);
            pnlIndicators.Dock = System.Windows.Forms.DockStyle.Right;
            pnlIndicators.Name = "pnlIndicators";
            pnlIndicators.Padding = new System.Windows.Forms.Padding(0, 14, 0, 0);
            pnlIndicators.Size = new System.Drawing.Size(200, 172);
            pnlIndicators.TabIndex = 4;
            // 
            // Ind_SID
            // 
            Ind_SID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Ind_SID.BackColor = System.Drawing.Color.White;
            Ind_SID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Ind_SID.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            Ind_SID.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            Ind_SID.Location = new System.Drawing.Point(110, 14);
            Ind_SID.Name = "Ind_SID";
            Ind_SID.Size = new System.Drawing.Size(70, 40);
            Ind_SID.TabIndex = 0;
            Ind_SID.Text = "XXXX";
            Ind_SID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Ind_BID
            // 
            Ind_BID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            Ind_BID.BackColor = System.Drawing.Color.White;
            Ind_BID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Ind_BID.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            Ind_BID.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            Ind_BID.Location = new System.Drawing.Point(110, 66);
            Ind_BID.Name = "Ind_BID";
            Ind_BID.Size = new System.Drawing.Size(70, 40);
            Ind_BID.TabIndex = 2;
            Ind_BID.Text = "XXXX";
            Ind_BID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSID
            // 
            lblSID.Font = new System.Drawing.Font("Segoe UI", 10F);
            lblSID.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            lblSID.Location = new System.Drawing.Point(0, 14);
            lblSID.Name = "lblSID";
            lblSID.Size = new System.Drawing.Size(104, 40);
            lblSID.TabIndex = 1;
            lblSID.Text = "Firmware ID";
            lblSID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBID
            // 
            lblBID.Font = new System.Drawing.Font("Segoe UI", 10F);
            lblBID.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            lblBID.Location = new System.Drawing.Point(0, 66);
            lblBID.Name = "lblBID";
            lblBID.Size = new System.Drawing.Size(104, 40);
            lblBID.TabIndex = 3;
            lblBID.Text = "Board ID";
            lblBID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlLeft
            // 
            pnlLeft.Controls.Add(btnNew);
            pnlLeft.Controls.Add(btnLoadFromFile);
            pnlLeft.Controls.Add(btnSaveToFile);
            pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            pnlLeft.Name = "pnlLeft";
            pnlLeft.Padding = new System.Windows.Forms.Padding(12, 14, 0, 0);
            pnlLeft.Size = new System.Drawing.Size(72, 100);
            pnlLeft.TabIndex = 2;
            // 
            // btnNew
            // 
            btnNew.Location = new System.Drawing.Point(12, 14);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(46, 46);
            btnNew.TabIndex = 0;
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNewConfig_Click;
            // 
            // btnLoadFromFile
            // 
            btnLoadFromFile.Location = new System.Drawing.Point(12, 70);
            btnLoadFromFile.Name = "btnLoadFromFile";
            btnLoadFromFile.Size = new System.Drawing.Size(46, 46);
            btnLoadFromFile.TabIndex = 1;
            btnLoadFromFile.UseVisualStyleBackColor = true;
            btnLoadFromFile.Click += loadButton_Click;
            // 
            // btnSaveToFile
            // 
            btnSaveToFile.Location = new System.Drawing.Point(12, 126);
            btnSaveToFile.Name = "btnSaveToFile";
            btnSaveToFile.Size = new System.Drawing.Size(46, 46);
            btnSaveToFile.TabIndex = 2;
            btnSaveToFile.UseVisualStyleBackColor = true;
            btnSaveToFile.Click += saveButton_Click;
            // 
            // pnlTop
            // 
            pnlTop.Controls.Add(lblCurrentFileCaption);
            pnlTop.Controls.Add(lblCurrentFile);
            pnlTop.Controls.Add(btnAbout);
            pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            pnlTop.Location = new System.Drawing.Point(0, 24);
            pnlTop.Name = "pnlTop";
            pnlTop.Size = new System.Drawing.Size(980, 48);
            pnlTop.TabIndex = 1;
            // 
            // lblCurrentFileCaption
            // 
            lblCurrentFileCaption.AutoSize = true;
            lblCurrentFileCaption.Location = new System.Drawing.Point(84, 14);
            lblCurrentFileCaption.Name = "lblCurrentFileCaption";
            lblCurrentFileCaption.Size = new System.Drawing.Size(76, 15);
            lblCurrentFileCaption.TabIndex = 0;
            lblCurrentFileCaption.Text = "Current file:";
            // 
            // lblCurrentFile
            // 
            lblCurrentFile.AutoSize = true;
            lblCurrentFile.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCurrentFile.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCurrentFile.Location = new System.Drawing.Point(176, 14);
            lblCurrentFile.Name = "lblCurrentFile";
            lblCurrentFile.Size = new System.Drawing.Size(56, 15);
            lblCurrentFile.TabIndex = 1;
            lblCurrentFile.Text = "New file";
            // 
            // btnAbout
            // 
            btnAbout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnAbout.Location = new System.Drawing.Point(920, 4);
            btnAbout.Name = "btnAbout";
            btnAbout.Size = new System.Drawing.Size(44, 40);
            btnAbout.TabIndex = 2;
            btnAbout.UseVisualStyleBackColor = true;
            btnAbout.Click += btnAbout_Click;
            // 
            // pnlCenter
            // 
            pnlCenter.Controls.Add(tabConfig);
            pnlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlCenter.Name = "pnlCenter";
            pnlCenter.Padding = new System.Windows.Forms.Padding(0, 0, 14, 4);
            pnlCenter.TabIndex = 0;
            // 
            // tabConfig
            // 
            tabConfig.Controls.Add(tabGeneral);
            tabConfig.Controls.Add(tabBanks);
            tabConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            tabConfig.Name = "tabConfig";
            tabConfig.SelectedIndex = 0;
            tabConfig.TabIndex = 0;
            // 
            // tabGeneral
            // 
            tabGeneral.Controls.Add(lblAddress);
            tabGeneral.Controls.Add(nudMBS_Address);
            tabGeneral.Controls.Add(lblBaud);
            tabGeneral.Controls.Add(cbBaud);
            tabGeneral.Controls.Add(chkBuzzEnabled);
            tabGeneral.Controls.Add(chkAutoACK);
            tabGeneral.Controls.Add(lblVersionFirmware);
            tabGeneral.Location = new System.Drawing.Point(4, 32);
            tabGeneral.Name = "tabGeneral";
            tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            tabGeneral.Size = new System.Drawing.Size(100, 100);
            tabGeneral.TabIndex = 0;
            tabGeneral.Text = "General";
            tabGeneral.UseVisualStyleBackColor = true;
            // 
            // lblAddress
            // 
            lblAddress.Location = new System.Drawing.Point(16, 24);
            lblAddress.Name = "lblAddress";
            lblAddress.Size = new System.Drawing.Size(250, 23);
            lblAddress.TabIndex = 0;
            lblAddress.Text = "Modbus address (1-247)";
            lblAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudMBS_Address
            // 
            nudMBS_Address.Location = new System.Drawing.Point(278, 24);
            nudMBS_Address.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            nudMBS_Address.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudMBS_Address.Name = "nudMBS_Address";
            nudMBS_Address.Size = new System.Drawing.Size(80, 23);
            nudMBS_Address.TabIndex = 1;
            nudMBS_Address.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudMBS_Address.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudMBS_Address.ValueChanged += OnConfigurationChanged;
            // 
            // lblBaud
            // 
            lblBaud.Location = new System.Drawing.Point(16, 60);
            lblBaud.Name = "lblBaud";
            lblBaud.Size = new System.Drawing.Size(250, 23);
            lblBaud.TabIndex = 2;
            lblBaud.Text = "Serial port speed (bps)";
            lblBaud.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbBaud
            // 
            cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbBaud.FormattingEnabled = true;
            cbBaud.Items.AddRange(new object[] { "4800", "9600", "19200", "38400", "57600", "115200" });
            cbBaud.Location = new System.Drawing.Point(278, 60);
            cbBaud.Name = "cbBaud";
            cbBaud.Size = new System.Drawing.Size(110, 23);
            cbBaud.TabIndex = 3;
            cbBaud.SelectedIndexChanged += OnConfigurationChanged;
            // 
            // chkBuzzEnabled
            // 
            chkBuzzEnabled.AutoSize = true;
            chkBuzzEnabled.Location = new System.Drawing.Point(278, 100);
            chkBuzzEnabled.Name = "chkBuzzEnabled";
            chkBuzzEnabled.Size = new System.Drawing.Size(115, 19);
            chkBuzzEnabled.TabIndex = 4;
            chkBuzzEnabled.Text = "Buzzer enabled";
            chkBuzzEnabled.UseVisualStyleBackColor = true;
            chkBuzzEnabled.CheckedChanged += OnConfigurationChanged;
            // 
            // chkAutoACK
            // 
            chkAutoACK.AutoSize = true;
            chkAutoACK.Location = new System.Drawing.Point(278, 130);
            chkAutoACK.Name = "chkAutoACK";
            chkAutoACK.Size = new System.Drawing.Size(270, 19);
            chkAutoACK.TabIndex = 5;
            chkAutoACK.Text = "Acknowledge alarms automatically when they clear";
            chkAutoACK.UseVisualStyleBackColor = true;
            chkAutoACK.CheckedChanged += OnConfigurationChanged;
            // 
            // lblVersionFirmware
            // 
            lblVersionFirmware.AutoSize = true;
            lblVersionFirmware.ForeColor = System.Drawing.Color.FromArgb(107, 114, 128);
            lblVersionFirmware.Location = new System.Drawing.Point(278, 172);
            lblVersionFirmware.Name = "lblVersionFirmware";
            lblVersionFirmware.Size = new System.Drawing.Size(70, 15);
            lblVersionFirmware.TabIndex = 6;
            lblVersionFirmware.Text = "Firmware: ---";
            // 
            // tabBanks
            // 
            tabBanks.Controls.Add(tblBanks);
            tabBanks.Location = new System.Drawing.Point(4, 32);
            tabBanks.Name = "tabBanks";
            tabBanks.Padding = new System.Windows.Forms.Padding(3);
            tabBanks.Size = new System.Drawing.Size(100, 100);
            tabBanks.TabIndex = 1;
            tabBanks.Text = "Battery banks";
            tabBanks.UseVisualStyleBackColor = true;
            // 
            // tblBanks
            // 
            tblBanks.ColumnCount = 9;
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 84F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 190F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            tblBanks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            tblBanks.Controls.Add(lblCol0, 0, 0);
            tblBanks.Controls.Add(lblCol1, 1, 0);
            tblBanks.Controls.Add(lblCol2, 2, 0);
            tblBanks.Controls.Add(lblCol3, 3, 0);
            tblBanks.Controls.Add(lblCol4, 4, 0);
            tblBanks.Controls.Add(lblCol5, 5, 0);
            tblBanks.Controls.Add(lblCol6, 6, 0);
            tblBanks.Controls.Add(lblCol7, 7, 0);
            tblBanks.Controls.Add(lblCol8, 8, 0);
            tblBanks.Controls.Add(lblBankName0, 0, 1);
            tblBanks.Controls.Add(chkCh0Enabled, 1, 1);
            tblBanks.Controls.Add(nudBank0LowV, 2, 1);
            tblBanks.Controls.Add(nudBank0HighV, 3, 1);
            tblBanks.Controls.Add(nudBank0Hyst, 4, 1);
            tblBanks.Controls.Add(nudBank0Delay, 5, 1);
            tblBanks.Controls.Add(lblBank0Status, 6, 1);
            tblBanks.Controls.Add(lblCh0VdcActual, 7, 1);
            tblBanks.Controls.Add(lblCh0ErrorCom, 8, 1);
            tblBanks.Controls.Add(lblBankName1, 0, 2);
            tblBanks.Controls.Add(chkCh1Enabled, 1, 2);
            tblBanks.Controls.Add(nudBank1LowV, 2, 2);
            tblBanks.Controls.Add(nudBank1HighV, 3, 2);
            tblBanks.Controls.Add(nudBank1Hyst, 4, 2);
            tblBanks.Controls.Add(nudBank1Delay, 5, 2);
            tblBanks.Controls.Add(lblBank1Status, 6, 2);
            tblBanks.Controls.Add(lblCh1VdcActual, 7, 2);
            tblBanks.Controls.Add(lblCh1ErrorCom, 8, 2);
            tblBanks.Controls.Add(lblBankName2, 0, 3);
            tblBanks.Controls.Add(chkCh2Enabled, 1, 3);
            tblBanks.Controls.Add(nudBank2LowV, 2, 3);
            tblBanks.Controls.Add(nudBank2HighV, 3, 3);
            tblBanks.Controls.Add(nudBank2Hyst, 4, 3);
            tblBanks.Controls.Add(nudBank2Delay, 5, 3);
            tblBanks.Controls.Add(lblBank2Status, 6, 3);
            tblBanks.Controls.Add(lblCh2VdcActual, 7, 3);
            tblBanks.Controls.Add(lblCh2ErrorCom, 8, 3);
            tblBanks.Controls.Add(lblBankName3, 0, 4);
            tblBanks.Controls.Add(chkCh3Enabled, 1, 4);
            tblBanks.Controls.Add(nudBank3LowV, 2, 4);
            tblBanks.Controls.Add(nudBank3HighV, 3, 4);
            tblBanks.Controls.Add(nudBank3Hyst, 4, 4);
            tblBanks.Controls.Add(nudBank3Delay, 5, 4);
            tblBanks.Controls.Add(lblBank3Status, 6, 4);
            tblBanks.Controls.Add(lblCh3VdcActual, 7, 4);
            tblBanks.Controls.Add(lblCh3ErrorCom, 8, 4);
            tblBanks.Location = new System.Drawing.Point(12, 12);
            tblBanks.Name = "tblBanks";
            tblBanks.RowCount = 5;
            tblBanks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            tblBanks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tblBanks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tblBanks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tblBanks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tblBanks.Size = new System.Drawing.Size(860, 210);
            tblBanks.TabIndex = 0;
            // 
            // lblCol0
            // 
            lblCol0.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol0.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol0.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol0.Name = "lblCol0";
            lblCol0.TabIndex = 0;
            lblCol0.Text = "Bank";
            lblCol0.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol1
            // 
            lblCol1.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol1.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol1.Name = "lblCol1";
            lblCol1.TabIndex = 1;
            lblCol1.Text = "Enabled";
            lblCol1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol2
            // 
            lblCol2.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol2.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol2.Name = "lblCol2";
            lblCol2.TabIndex = 2;
            lblCol2.Text = "Under-voltage (V)";
            lblCol2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol3
            // 
            lblCol3.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol3.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol3.Name = "lblCol3";
            lblCol3.TabIndex = 3;
            lblCol3.Text = "Over-voltage (V)";
            lblCol3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol4
            // 
            lblCol4.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol4.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol4.Name = "lblCol4";
            lblCol4.TabIndex = 4;
            lblCol4.Text = "Hysteresis (V)";
            lblCol4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol5
            // 
            lblCol5.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol5.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol5.Name = "lblCol5";
            lblCol5.TabIndex = 5;
            lblCol5.Text = "Delay (s)";
            lblCol5.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol6
            // 
            lblCol6.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol6.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol6.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol6.Name = "lblCol6";
            lblCol6.TabIndex = 6;
            lblCol6.Text = "Status";
            lblCol6.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol7
            // 
            lblCol7.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol7.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol7.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol7.Name = "lblCol7";
            lblCol7.TabIndex = 7;
            lblCol7.Text = "Voltage";
            lblCol7.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblCol8
            // 
            lblCol8.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCol8.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCol8.ForeColor = System.Drawing.Color.FromArgb(0, 74, 151);
            lblCol8.Name = "lblCol8";
            lblCol8.TabIndex = 8;
            lblCol8.Text = "Com. errors";
            lblCol8.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblBankName0
            // 
            lblBankName0.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBankName0.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblBankName0.Name = "lblBankName0";
            lblBankName0.TabIndex = 10;
            lblBankName0.Text = "Bank 1";
            lblBankName0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkCh0Enabled
            // 
            chkCh0Enabled.Anchor = System.Windows.Forms.AnchorStyles.None;
            chkCh0Enabled.AutoSize = true;
            chkCh0Enabled.Name = "chkCh0Enabled";
            chkCh0Enabled.Size = new System.Drawing.Size(15, 14);
            chkCh0Enabled.TabIndex = 11;
            chkCh0Enabled.UseVisualStyleBackColor = true;
            chkCh0Enabled.CheckedChanged += OnConfigurationChanged;
            // 
            // nudBank0LowV
            // 
            nudBank0LowV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank0LowV.DecimalPlaces = 2;
            nudBank0LowV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank0LowV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank0LowV.Name = "nudBank0LowV";
            nudBank0LowV.Size = new System.Drawing.Size(84, 23);
            nudBank0LowV.TabIndex = 12;
            nudBank0LowV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank0LowV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank0HighV
            // 
            nudBank0HighV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank0HighV.DecimalPlaces = 2;
            nudBank0HighV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank0HighV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank0HighV.Name = "nudBank0HighV";
            nudBank0HighV.Size = new System.Drawing.Size(84, 23);
            nudBank0HighV.TabIndex = 13;
            nudBank0HighV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank0HighV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank0Hyst
            // 
            nudBank0Hyst.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank0Hyst.DecimalPlaces = 2;
            nudBank0Hyst.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank0Hyst.Maximum = new decimal(new int[] { 9999, 0, 0, 131072 });
            nudBank0Hyst.Name = "nudBank0Hyst";
            nudBank0Hyst.Size = new System.Drawing.Size(84, 23);
            nudBank0Hyst.TabIndex = 14;
            nudBank0Hyst.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank0Hyst.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank0Delay
            // 
            nudBank0Delay.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank0Delay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudBank0Delay.Name = "nudBank0Delay";
            nudBank0Delay.Size = new System.Drawing.Size(70, 23);
            nudBank0Delay.TabIndex = 15;
            nudBank0Delay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank0Delay.ValueChanged += OnConfigurationChanged;
            // 
            // lblBank0Status
            // 
            lblBank0Status.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBank0Status.Name = "lblBank0Status";
            lblBank0Status.TabIndex = 16;
            lblBank0Status.Text = "-";
            lblBank0Status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh0VdcActual
            // 
            lblCh0VdcActual.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh0VdcActual.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCh0VdcActual.Name = "lblCh0VdcActual";
            lblCh0VdcActual.TabIndex = 17;
            lblCh0VdcActual.Text = "--- V";
            lblCh0VdcActual.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh0ErrorCom
            // 
            lblCh0ErrorCom.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh0ErrorCom.Name = "lblCh0ErrorCom";
            lblCh0ErrorCom.TabIndex = 18;
            lblCh0ErrorCom.Text = "0";
            lblCh0ErrorCom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBankName1
            // 
            lblBankName1.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBankName1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblBankName1.Name = "lblBankName1";
            lblBankName1.TabIndex = 20;
            lblBankName1.Text = "Bank 2";
            lblBankName1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkCh1Enabled
            // 
            chkCh1Enabled.Anchor = System.Windows.Forms.AnchorStyles.None;
            chkCh1Enabled.AutoSize = true;
            chkCh1Enabled.Name = "chkCh1Enabled";
            chkCh1Enabled.Size = new System.Drawing.Size(15, 14);
            chkCh1Enabled.TabIndex = 21;
            chkCh1Enabled.UseVisualStyleBackColor = true;
            chkCh1Enabled.CheckedChanged += OnConfigurationChanged;
            // 
            // nudBank1LowV
            // 
            nudBank1LowV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank1LowV.DecimalPlaces = 2;
            nudBank1LowV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank1LowV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank1LowV.Name = "nudBank1LowV";
            nudBank1LowV.Size = new System.Drawing.Size(84, 23);
            nudBank1LowV.TabIndex = 22;
            nudBank1LowV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank1LowV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank1HighV
            // 
            nudBank1HighV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank1HighV.DecimalPlaces = 2;
            nudBank1HighV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank1HighV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank1HighV.Name = "nudBank1HighV";
            nudBank1HighV.Size = new System.Drawing.Size(84, 23);
            nudBank1HighV.TabIndex = 23;
            nudBank1HighV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank1HighV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank1Hyst
            // 
            nudBank1Hyst.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank1Hyst.DecimalPlaces = 2;
            nudBank1Hyst.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank1Hyst.Maximum = new decimal(new int[] { 9999, 0, 0, 131072 });
            nudBank1Hyst.Name = "nudBank1Hyst";
            nudBank1Hyst.Size = new System.Drawing.Size(84, 23);
            nudBank1Hyst.TabIndex = 24;
            nudBank1Hyst.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank1Hyst.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank1Delay
            // 
            nudBank1Delay.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank1Delay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudBank1Delay.Name = "nudBank1Delay";
            nudBank1Delay.Size = new System.Drawing.Size(70, 23);
            nudBank1Delay.TabIndex = 25;
            nudBank1Delay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank1Delay.ValueChanged += OnConfigurationChanged;
            // 
            // lblBank1Status
            // 
            lblBank1Status.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBank1Status.Name = "lblBank1Status";
            lblBank1Status.TabIndex = 26;
            lblBank1Status.Text = "-";
            lblBank1Status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh1VdcActual
            // 
            lblCh1VdcActual.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh1VdcActual.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCh1VdcActual.Name = "lblCh1VdcActual";
            lblCh1VdcActual.TabIndex = 27;
            lblCh1VdcActual.Text = "--- V";
            lblCh1VdcActual.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh1ErrorCom
            // 
            lblCh1ErrorCom.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh1ErrorCom.Name = "lblCh1ErrorCom";
            lblCh1ErrorCom.TabIndex = 28;
            lblCh1ErrorCom.Text = "0";
            lblCh1ErrorCom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBankName2
            // 
            lblBankName2.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBankName2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblBankName2.Name = "lblBankName2";
            lblBankName2.TabIndex = 30;
            lblBankName2.Text = "Bank 3";
            lblBankName2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkCh2Enabled
            // 
            chkCh2Enabled.Anchor = System.Windows.Forms.AnchorStyles.None;
            chkCh2Enabled.AutoSize = true;
            chkCh2Enabled.Name = "chkCh2Enabled";
            chkCh2Enabled.Size = new System.Drawing.Size(15, 14);
            chkCh2Enabled.TabIndex = 31;
            chkCh2Enabled.UseVisualStyleBackColor = true;
            chkCh2Enabled.CheckedChanged += OnConfigurationChanged;
            // 
            // nudBank2LowV
            // 
            nudBank2LowV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank2LowV.DecimalPlaces = 2;
            nudBank2LowV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank2LowV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank2LowV.Name = "nudBank2LowV";
            nudBank2LowV.Size = new System.Drawing.Size(84, 23);
            nudBank2LowV.TabIndex = 32;
            nudBank2LowV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank2LowV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank2HighV
            // 
            nudBank2HighV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank2HighV.DecimalPlaces = 2;
            nudBank2HighV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank2HighV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank2HighV.Name = "nudBank2HighV";
            nudBank2HighV.Size = new System.Drawing.Size(84, 23);
            nudBank2HighV.TabIndex = 33;
            nudBank2HighV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank2HighV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank2Hyst
            // 
            nudBank2Hyst.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank2Hyst.DecimalPlaces = 2;
            nudBank2Hyst.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank2Hyst.Maximum = new decimal(new int[] { 9999, 0, 0, 131072 });
            nudBank2Hyst.Name = "nudBank2Hyst";
            nudBank2Hyst.Size = new System.Drawing.Size(84, 23);
            nudBank2Hyst.TabIndex = 34;
            nudBank2Hyst.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank2Hyst.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank2Delay
            // 
            nudBank2Delay.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank2Delay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudBank2Delay.Name = "nudBank2Delay";
            nudBank2Delay.Size = new System.Drawing.Size(70, 23);
            nudBank2Delay.TabIndex = 35;
            nudBank2Delay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank2Delay.ValueChanged += OnConfigurationChanged;
            // 
            // lblBank2Status
            // 
            lblBank2Status.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBank2Status.Name = "lblBank2Status";
            lblBank2Status.TabIndex = 36;
            lblBank2Status.Text = "-";
            lblBank2Status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh2VdcActual
            // 
            lblCh2VdcActual.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh2VdcActual.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCh2VdcActual.Name = "lblCh2VdcActual";
            lblCh2VdcActual.TabIndex = 37;
            lblCh2VdcActual.Text = "--- V";
            lblCh2VdcActual.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh2ErrorCom
            // 
            lblCh2ErrorCom.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh2ErrorCom.Name = "lblCh2ErrorCom";
            lblCh2ErrorCom.TabIndex = 38;
            lblCh2ErrorCom.Text = "0";
            lblCh2ErrorCom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBankName3
            // 
            lblBankName3.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBankName3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblBankName3.Name = "lblBankName3";
            lblBankName3.TabIndex = 40;
            lblBankName3.Text = "Bank 4";
            lblBankName3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkCh3Enabled
            // 
            chkCh3Enabled.Anchor = System.Windows.Forms.AnchorStyles.None;
            chkCh3Enabled.AutoSize = true;
            chkCh3Enabled.Name = "chkCh3Enabled";
            chkCh3Enabled.Size = new System.Drawing.Size(15, 14);
            chkCh3Enabled.TabIndex = 41;
            chkCh3Enabled.UseVisualStyleBackColor = true;
            chkCh3Enabled.CheckedChanged += OnConfigurationChanged;
            // 
            // nudBank3LowV
            // 
            nudBank3LowV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank3LowV.DecimalPlaces = 2;
            nudBank3LowV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank3LowV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank3LowV.Name = "nudBank3LowV";
            nudBank3LowV.Size = new System.Drawing.Size(84, 23);
            nudBank3LowV.TabIndex = 42;
            nudBank3LowV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank3LowV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank3HighV
            // 
            nudBank3HighV.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank3HighV.DecimalPlaces = 2;
            nudBank3HighV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank3HighV.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            nudBank3HighV.Name = "nudBank3HighV";
            nudBank3HighV.Size = new System.Drawing.Size(84, 23);
            nudBank3HighV.TabIndex = 43;
            nudBank3HighV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank3HighV.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank3Hyst
            // 
            nudBank3Hyst.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank3Hyst.DecimalPlaces = 2;
            nudBank3Hyst.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            nudBank3Hyst.Maximum = new decimal(new int[] { 9999, 0, 0, 131072 });
            nudBank3Hyst.Name = "nudBank3Hyst";
            nudBank3Hyst.Size = new System.Drawing.Size(84, 23);
            nudBank3Hyst.TabIndex = 44;
            nudBank3Hyst.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank3Hyst.ValueChanged += OnConfigurationChanged;
            // 
            // nudBank3Delay
            // 
            nudBank3Delay.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudBank3Delay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudBank3Delay.Name = "nudBank3Delay";
            nudBank3Delay.Size = new System.Drawing.Size(70, 23);
            nudBank3Delay.TabIndex = 45;
            nudBank3Delay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nudBank3Delay.ValueChanged += OnConfigurationChanged;
            // 
            // lblBank3Status
            // 
            lblBank3Status.Dock = System.Windows.Forms.DockStyle.Fill;
            lblBank3Status.Name = "lblBank3Status";
            lblBank3Status.TabIndex = 46;
            lblBank3Status.Text = "-";
            lblBank3Status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh3VdcActual
            // 
            lblCh3VdcActual.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh3VdcActual.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblCh3VdcActual.Name = "lblCh3VdcActual";
            lblCh3VdcActual.TabIndex = 47;
            lblCh3VdcActual.Text = "--- V";
            lblCh3VdcActual.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCh3ErrorCom
            // 
            lblCh3ErrorCom.Dock = System.Windows.Forms.DockStyle.Fill;
            lblCh3ErrorCom.Name = "lblCh3ErrorCom";
            lblCh3ErrorCom.TabIndex = 48;
            lblCh3ErrorCom.Text = "0";
            lblCh3ErrorCom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmVDCMon
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(980, 720);
            Controls.Add(pnlCenter);
            Controls.Add(pnlLeft);
            Controls.Add(pnlTop);
            Controls.Add(pnlBottom);
            Controls.Add(stsMain);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            MinimumSize = new System.Drawing.Size(780, 640);
            Name = "frmVDCMon";
            Text = "VDCMon - Low voltage monitor";
            tblBanks.ResumeLayout(false);
            tabBanks.ResumeLayout(false);
            tabGeneral.ResumeLayout(false);
            tabConfig.ResumeLayout(false);
            pnlCenter.ResumeLayout(false);
            flowCommands.ResumeLayout(false);
            gbOnlineCommands.ResumeLayout(false);
            pnlConnection.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            stsMain.ResumeLayout(false);
            stsMain.PerformLayout();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuFileNew;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSave;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem idiomaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spanishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem comunicacionesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem conectarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem desconectarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ajustesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ayudaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpPanelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem acercaDeToolStripMenuItem;
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel stsLabel;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel pnlConnection;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.CheckBox cbLiveUpdate;
        private System.Windows.Forms.Panel pnlSpacer;
        private System.Windows.Forms.GroupBox gbOnlineCommands;
        private System.Windows.Forms.FlowLayoutPanel flowCommands;
        private System.Windows.Forms.Button btnReadFromDevice;
        private System.Windows.Forms.Button btnWriteToDevice;
        private System.Windows.Forms.Button btnSaveEeprom;
        private System.Windows.Forms.Button btnLoadEeprom;
        private System.Windows.Forms.Button btnLoadDefaults;
        private System.Windows.Forms.Button btnAckAlarms;
        private System.Windows.Forms.Button btnResetDevice;
        private System.Windows.Forms.Panel pnlIndicators;
        private System.Windows.Forms.Label Ind_SID;
        private System.Windows.Forms.Label Ind_BID;
        private System.Windows.Forms.Label lblSID;
        private System.Windows.Forms.Label lblBID;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnLoadFromFile;
        private System.Windows.Forms.Button btnSaveToFile;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblCurrentFileCaption;
        private System.Windows.Forms.Label lblCurrentFile;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Panel pnlCenter;
        private System.Windows.Forms.TabControl tabConfig;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.NumericUpDown nudMBS_Address;
        private System.Windows.Forms.Label lblBaud;
        private System.Windows.Forms.ComboBox cbBaud;
        private System.Windows.Forms.CheckBox chkBuzzEnabled;
        private System.Windows.Forms.CheckBox chkAutoACK;
        private System.Windows.Forms.Label lblVersionFirmware;
        private System.Windows.Forms.TabPage tabBanks;
        private System.Windows.Forms.TableLayoutPanel tblBanks;
        private System.Windows.Forms.Label lblCol0;
        private System.Windows.Forms.Label lblCol1;
        private System.Windows.Forms.Label lblCol2;
        private System.Windows.Forms.Label lblCol3;
        private System.Windows.Forms.Label lblCol4;
        private System.Windows.Forms.Label lblCol5;
        private System.Windows.Forms.Label lblCol6;
        private System.Windows.Forms.Label lblCol7;
        private System.Windows.Forms.Label lblCol8;
        private System.Windows.Forms.Label lblBankName0;
        private System.Windows.Forms.CheckBox chkCh0Enabled;
        private System.Windows.Forms.NumericUpDown nudBank0LowV;
        private System.Windows.Forms.NumericUpDown nudBank0HighV;
        private System.Windows.Forms.NumericUpDown nudBank0Hyst;
        private System.Windows.Forms.NumericUpDown nudBank0Delay;
        private System.Windows.Forms.Label lblBank0Status;
        private System.Windows.Forms.Label lblCh0VdcActual;
        private System.Windows.Forms.Label lblCh0ErrorCom;
        private System.Windows.Forms.Label lblBankName1;
        private System.Windows.Forms.CheckBox chkCh1Enabled;
        private System.Windows.Forms.NumericUpDown nudBank1LowV;
        private System.Windows.Forms.NumericUpDown nudBank1HighV;
        private System.Windows.Forms.NumericUpDown nudBank1Hyst;
        private System.Windows.Forms.NumericUpDown nudBank1Delay;
        private System.Windows.Forms.Label lblBank1Status;
        private System.Windows.Forms.Label lblCh1VdcActual;
        private System.Windows.Forms.Label lblCh1ErrorCom;
        private System.Windows.Forms.Label lblBankName2;
        private System.Windows.Forms.CheckBox chkCh2Enabled;
        private System.Windows.Forms.NumericUpDown nudBank2LowV;
        private System.Windows.Forms.NumericUpDown nudBank2HighV;
        private System.Windows.Forms.NumericUpDown nudBank2Hyst;
        private System.Windows.Forms.NumericUpDown nudBank2Delay;
        private System.Windows.Forms.Label lblBank2Status;
        private System.Windows.Forms.Label lblCh2VdcActual;
        private System.Windows.Forms.Label lblCh2ErrorCom;
        private System.Windows.Forms.Label lblBankName3;
        private System.Windows.Forms.CheckBox chkCh3Enabled;
        private System.Windows.Forms.NumericUpDown nudBank3LowV;
        private System.Windows.Forms.NumericUpDown nudBank3HighV;
        private System.Windows.Forms.NumericUpDown nudBank3Hyst;
        private System.Windows.Forms.NumericUpDown nudBank3Delay;
        private System.Windows.Forms.Label lblBank3Status;
        private System.Windows.Forms.Label lblCh3VdcActual;
        private System.Windows.Forms.Label lblCh3ErrorCom;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
