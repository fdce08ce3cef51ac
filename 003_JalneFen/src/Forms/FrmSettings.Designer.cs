namespace JalneFen.Forms
{
    partial class FrmSettings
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpRoot = new System.Windows.Forms.TableLayoutPanel();
            this.grp = new System.Windows.Forms.GroupBox();
            this.tlpConnection = new System.Windows.Forms.TableLayoutPanel();
            this.lblConnectionType = new System.Windows.Forms.Label();
            this.flowModes = new System.Windows.Forms.FlowLayoutPanel();
            this.rbMBRTU = new System.Windows.Forms.RadioButton();
            this.rbMBTCP = new System.Windows.Forms.RadioButton();
            this.rbMQTT = new System.Windows.Forms.RadioButton();
            this.pnlSerial = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.flowPort = new System.Windows.Forms.FlowLayoutPanel();
            this.cmbComPort = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbBaudrate = new System.Windows.Forms.ComboBox();
            this.pnlTcp = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.pnlMqtt = new System.Windows.Forms.TableLayoutPanel();
            this.lblMqttBroker = new System.Windows.Forms.Label();
            this.tbMqttBroker = new System.Windows.Forms.TextBox();
            this.lblMqttPort = new System.Windows.Forms.Label();
            this.tbMqttPort = new System.Windows.Forms.TextBox();
            this.lblMqttUser = new System.Windows.Forms.Label();
            this.tbMqttUser = new System.Windows.Forms.TextBox();
            this.lblMqttPassword = new System.Windows.Forms.Label();
            this.flowPassword = new System.Windows.Forms.FlowLayoutPanel();
            this.tbMqttPassword = new System.Windows.Forms.TextBox();
            this.cbShowPassword = new System.Windows.Forms.CheckBox();
            this.lblMqttPath = new System.Windows.Forms.Label();
            this.tbMqttPath = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tlpGeneral = new System.Windows.Forms.TableLayoutPanel();
            this.label10 = new System.Windows.Forms.Label();
            this.flowAddress = new System.Windows.Forms.FlowLayoutPanel();
            this.NumAddress = new System.Windows.Forms.NumericUpDown();
            this.cbAutoAddress = new System.Windows.Forms.CheckBox();
            this.lblLiveUpdate = new System.Windows.Forms.Label();
            this.cbLiveUpdate = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.flowRefresh = new System.Windows.Forms.FlowLayoutPanel();
            this.NumRefresh = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.flowDelay = new System.Windows.Forms.FlowLayoutPanel();
            this.nudCmdDelay = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.grpInterface = new System.Windows.Forms.GroupBox();
            this.tlpInterface = new System.Windows.Forms.TableLayoutPanel();
            this.lblTheme = new System.Windows.Forms.Label();
            this.cmbTheme = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.flowPlugins = new System.Windows.Forms.FlowLayoutPanel();
            this.tbPluginFilePath = new System.Windows.Forms.TextBox();
            this.btnPluginPathSelect = new System.Windows.Forms.Button();
            this.lblPluginHint = new System.Windows.Forms.Label();
            this.flowButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tlpRoot.SuspendLayout();
            this.grp.SuspendLayout();
            this.tlpConnection.SuspendLayout();
            this.flowModes.SuspendLayout();
            this.pnlSerial.SuspendLayout();
            this.flowPort.SuspendLayout();
            this.pnlTcp.SuspendLayout();
            this.pnlMqtt.SuspendLayout();
            this.flowPassword.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tlpGeneral.SuspendLayout();
            this.flowAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumAddress)).BeginInit();
            this.flowRefresh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumRefresh)).BeginInit();
            this.flowDelay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCmdDelay)).BeginInit();
            this.grpInterface.SuspendLayout();
            this.tlpInterface.SuspendLayout();
            this.flowPlugins.SuspendLayout();
            this.flowButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpRoot
            // 
            this.tlpRoot.AutoSize = true;
            this.tlpRoot.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpRoot.ColumnCount = 1;
            this.tlpRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpRoot.Controls.Add(this.grp, 0, 0);
            this.tlpRoot.Controls.Add(this.groupBox1, 0, 1);
            this.tlpRoot.Controls.Add(this.grpInterface, 0, 2);
            this.tlpRoot.Controls.Add(this.flowButtons, 0, 3);
            this.tlpRoot.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpRoot.Location = new System.Drawing.Point(0, 0);
            this.tlpRoot.Name = "tlpRoot";
            this.tlpRoot.Padding = new System.Windows.Forms.Padding(12, 10, 12, 10);
            this.tlpRoot.RowCount = 4;
            this.tlpRoot.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRoot.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRoot.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRoot.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRoot.Size = new System.Drawing.Size(540, 560);
            this.tlpRoot.TabIndex = 0;
            // 
            // grp
            // 
            this.grp.AutoSize = true;
            this.grp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grp.Controls.Add(this.tlpConnection);
            this.grp.Dock = System.Windows.Forms.DockStyle.Top;
            this.grp.Location = new System.Drawing.Point(15, 13);
            this.grp.Name = "grp";
            this.grp.Padding = new System.Windows.Forms.Padding(10, 6, 10, 8);
            this.grp.Size = new System.Drawing.Size(510, 220);
            this.grp.TabIndex = 0;
            this.grp.TabStop = false;
            this.grp.Text = "Connection";
            // 
            // tlpConnection
            // 
            this.tlpConnection.AutoSize = true;
            this.tlpConnection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpConnection.ColumnCount = 2;
            this.tlpConnection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConnection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpConnection.Controls.Add(this.lblConnectionType, 0, 0);
            this.tlpConnection.Controls.Add(this.flowModes, 1, 0);
            this.tlpConnection.Controls.Add(this.pnlSerial, 0, 1);
            this.tlpConnection.Controls.Add(this.pnlTcp, 0, 2);
            this.tlpConnection.Controls.Add(this.pnlMqtt, 0, 3);
            this.tlpConnection.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpConnection.Location = new System.Drawing.Point(10, 22);
            this.tlpConnection.Name = "tlpConnection";
            this.tlpConnection.RowCount = 4;
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConnection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConnection.Size = new System.Drawing.Size(490, 190);
            this.tlpConnection.TabIndex = 0;
            // 
            // lblConnectionType
            // 
            this.lblConnectionType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblConnectionType.AutoSize = true;
            this.lblConnectionType.Location = new System.Drawing.Point(3, 7);
            this.lblConnectionType.Name = "lblConnectionType";
            this.lblConnectionType.Size = new System.Drawing.Size(95, 15);
            this.lblConnectionType.TabIndex = 0;
            this.lblConnectionType.Text = "Connection type:";
            // 
            // flowModes
            // 
            this.flowModes.AutoSize = true;
            this.flowModes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowModes.Controls.Add(this.rbMBRTU);
            this.flowModes.Controls.Add(this.rbMBTCP);
            this.flowModes.Controls.Add(this.rbMQTT);
            this.flowModes.Location = new System.Drawing.Point(104, 3);
            this.flowModes.Name = "flowModes";
            this.flowModes.Size = new System.Drawing.Size(330, 25);
            this.flowModes.TabIndex = 1;
            // 
            // rbMBRTU
            // 
            this.rbMBRTU.AutoSize = true;
            this.rbMBRTU.Location = new System.Drawing.Point(3, 3);
            this.rbMBRTU.Name = "rbMBRTU";
            this.rbMBRTU.Size = new System.Drawing.Size(130, 19);
            this.rbMBRTU.TabIndex = 0;
            this.rbMBRTU.Text = "Modbus RTU (Serial)";
            this.rbMBRTU.UseVisualStyleBackColor = true;
            this.rbMBRTU.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
            // 
            // rbMBTCP
            // 
            this.rbMBTCP.AutoSize = true;
            this.rbMBTCP.Location = new System.Drawing.Point(139, 3);
            this.rbMBTCP.Name = "rbMBTCP";
            this.rbMBTCP.Size = new System.Drawing.Size(90, 19);
            this.rbMBTCP.TabIndex = 1;
            this.rbMBTCP.Text = "Modbus TCP";
            this.rbMBTCP.UseVisualStyleBackColor = true;
            this.rbMBTCP.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
            // 
            // rbMQTT
            // 
            this.rbMQTT.AutoSize = true;
            this.rbMQTT.Location = new System.Drawing.Point(235, 3);
            this.rbMQTT.Name = "rbMQTT";
            this.rbMQTT.Size = new System.Drawing.Size(57, 19);
            this.rbMQTT.TabIndex = 2;
            this.rbMQTT.Text = "MQTT";
            this.rbMQTT.UseVisualStyleBackColor = true;
            this.rbMQTT.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
            // 
            // pnlSerial
            // 
            this.pnlSerial.AutoSize = true;
            this.pnlSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlSerial.ColumnCount = 2;
            this.tlpConnection.SetColumnSpan(this.pnlSerial, 2);
            this.pnlSerial.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.pnlSerial.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlSerial.Controls.Add(this.label1, 0, 0);
            this.pnlSerial.Controls.Add(this.flowPort, 1, 0);
            this.pnlSerial.Controls.Add(this.label2, 0, 1);
            this.pnlSerial.Controls.Add(this.cmbBaudrate, 1, 1);
            this.pnlSerial.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSerial.Location = new System.Drawing.Point(0, 34);
            this.pnlSerial.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.pnlSerial.Name = "pnlSerial";
            this.pnlSerial.RowCount = 2;
            this.pnlSerial.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlSerial.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlSerial.Size = new System.Drawing.Size(490, 64);
            this.pnlSerial.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Serial port:";
            // 
            // flowPort
            // 
            this.flowPort.AutoSize = true;
            this.flowPort.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPort.Controls.Add(this.cmbComPort);
            this.flowPort.Controls.Add(this.btnRefresh);
            this.flowPort.Location = new System.Drawing.Point(150, 0);
            this.flowPort.Margin = new System.Windows.Forms.Padding(0);
            this.flowPort.Name = "flowPort";
            this.flowPort.Size = new System.Drawing.Size(340, 33);
            this.flowPort.TabIndex = 1;
            this.flowPort.WrapContents = false;
            // 
            // cmbComPort
            // 
            this.cmbComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbComPort.FormattingEnabled = true;
            this.cmbComPort.Location = new System.Drawing.Point(3, 5);
            this.cmbComPort.Name = "cmbComPort";
            this.cmbComPort.Size = new System.Drawing.Size(250, 23);
            this.cmbComPort.TabIndex = 0;
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.Location = new System.Drawing.Point(259, 3);
            this.btnRefresh.MinimumSize = new System.Drawing.Size(80, 27);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(80, 27);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Baud rate:";
            // 
            // cmbBaudrate
            // 
            this.cmbBaudrate.FormattingEnabled = true;
            this.cmbBaudrate.Location = new System.Drawing.Point(153, 36);
            this.cmbBaudrate.Name = "cmbBaudrate";
            this.cmbBaudrate.Size = new System.Drawing.Size(120, 23);
            this.cmbBaudrate.TabIndex = 3;
            // 
            // pnlTcp
            // 
            this.pnlTcp.AutoSize = true;
            this.pnlTcp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlTcp.ColumnCount = 2;
            this.tlpConnection.SetColumnSpan(this.pnlTcp, 2);
            this.pnlTcp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.pnlTcp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlTcp.Controls.Add(this.label3, 0, 0);
            this.pnlTcp.Controls.Add(this.tbIP, 1, 0);
            this.pnlTcp.Controls.Add(this.label4, 0, 1);
            this.pnlTcp.Controls.Add(this.tbPort, 1, 1);
            this.pnlTcp.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTcp.Location = new System.Drawing.Point(0, 101);
            this.pnlTcp.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.pnlTcp.Name = "pnlTcp";
            this.pnlTcp.RowCount = 2;
            this.pnlTcp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTcp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlTcp.Size = new System.Drawing.Size(490, 58);
            this.pnlTcp.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "IP:";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(153, 3);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(220, 23);
            this.tbIP.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 15);
            this.label4.TabIndex = 2;
            this.label4.Text = "Port:";
            // 
            // tbPort
            // 
            this.tbPort.Location = new System.Drawing.Point(153, 32);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new System.Drawing.Size(90, 23);
            this.tbPort.TabIndex = 3;
            // 
            // pnlMqtt
            // 
            this.pnlMqtt.AutoSize = true;
            this.pnlMqtt.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlMqtt.ColumnCount = 2;
            this.tlpConnection.SetColumnSpan(this.pnlMqtt, 2);
            this.pnlMqtt.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.pnlMqtt.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlMqtt.Controls.Add(this.lblMqttBroker, 0, 0);
            this.pnlMqtt.Controls.Add(this.tbMqttBroker, 1, 0);
            this.pnlMqtt.Controls.Add(this.lblMqttPort, 0, 1);
            this.pnlMqtt.Controls.Add(this.tbMqttPort, 1, 1);
            this.pnlMqtt.Controls.Add(this.lblMqttUser, 0, 2);
            this.pnlMqtt.Controls.Add(this.tbMqttUser, 1, 2);
            this.pnlMqtt.Controls.Add(this.lblMqttPassword, 0, 3);
            this.pnlMqtt.Controls.Add(this.flowPassword, 1, 3);
            this.pnlMqtt.Controls.Add(this.lblMqttPath, 0, 4);
            this.pnlMqtt.Controls.Add(this.tbMqttPath, 1, 4);
            this.pnlMqtt.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMqtt.Location = new System.Drawing.Point(0, 162);
            this.pnlMqtt.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.pnlMqtt.Name = "pnlMqtt";
            this.pnlMqtt.RowCount = 5;
            this.pnlMqtt.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlMqtt.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlMqtt.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlMqtt.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlMqtt.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlMqtt.Size = new System.Drawing.Size(490, 150);
            this.pnlMqtt.TabIndex = 4;
            // 
            // lblMqttBroker
            // 
            this.lblMqttBroker.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMqttBroker.AutoSize = true;
            this.lblMqttBroker.Location = new System.Drawing.Point(3, 7);
            this.lblMqttBroker.Name = "lblMqttBroker";
            this.lblMqttBroker.Size = new System.Drawing.Size(60, 15);
            this.lblMqttBroker.TabIndex = 0;
            this.lblMqttBroker.Text = "Broker IP:";
            // 
            // tbMqttBroker
            // 
            this.tbMqttBroker.Location = new System.Drawing.Point(153, 3);
            this.tbMqttBroker.Name = "tbMqttBroker";
            this.tbMqttBroker.Size = new System.Drawing.Size(220, 23);
            this.tbMqttBroker.TabIndex = 1;
            // 
            // lblMqttPort
            // 
            this.lblMqttPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMqttPort.AutoSize = true;
            this.lblMqttPort.Location = new System.Drawing.Point(3, 36);
            this.lblMqttPort.Name = "lblMqttPort";
            this.lblMqttPort.Size = new System.Drawing.Size(32, 15);
            this.lblMqttPort.TabIndex = 2;
            this.lblMqttPort.Text = "Port:";
            // 
            // tbMqttPort
            // 
            this.tbMqttPort.Location = new System.Drawing.Point(153, 32);
            this.tbMqttPort.Name = "tbMqttPort";
            this.tbMqttPort.Size = new System.Drawing.Size(90, 23);
            this.tbMqttPort.TabIndex = 3;
            // 
            // lblMqttUser
            // 
            this.lblMqttUser.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMqttUser.AutoSize = true;
            this.lblMqttUser.Location = new System.Drawing.Point(3, 65);
            this.lblMqttUser.Name = "lblMqttUser";
            this.lblMqttUser.Size = new System.Drawing.Size(63, 15);
            this.lblMqttUser.TabIndex = 4;
            this.lblMqttUser.Text = "Username:";
            // 
            // tbMqttUser
            // 
            this.tbMqttUser.Location = new System.Drawing.Point(153, 61);
            this.tbMqttUser.Name = "tbMqttUser";
            this.tbMqttUser.Size = new System.Drawing.Size(220, 23);
            this.tbMqttUser.TabIndex = 5;
            // 
            // lblMqttPassword
            // 
            this.lblMqttPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMqttPassword.AutoSize = true;
            this.lblMqttPassword.Location = new System.Drawing.Point(3, 96);
            this.lblMqttPassword.Name = "lblMqttPassword";
            this.lblMqttPassword.Size = new System.Drawing.Size(60, 15);
            this.lblMqttPassword.TabIndex = 6;
            this.lblMqttPassword.Text = "Password:";
            // 
            // flowPassword
            // 
            this.flowPassword.AutoSize = true;
            this.flowPassword.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPassword.Controls.Add(this.tbMqttPassword);
            this.flowPassword.Controls.Add(this.cbShowPassword);
            this.flowPassword.Location = new System.Drawing.Point(150, 87);
            this.flowPassword.Margin = new System.Windows.Forms.Padding(0);
            this.flowPassword.Name = "flowPassword";
            this.flowPassword.Size = new System.Drawing.Size(320, 31);
            this.flowPassword.TabIndex = 7;
            this.flowPassword.WrapContents = false;
            // 
            // tbMqttPassword
            // 
            this.tbMqttPassword.Location = new System.Drawing.Point(3, 3);
            this.tbMqttPassword.Name = "tbMqttPassword";
            this.tbMqttPassword.Size = new System.Drawing.Size(220, 23);
            this.tbMqttPassword.TabIndex = 0;
            this.tbMqttPassword.UseSystemPasswordChar = true;
            // 
            // cbShowPassword
            // 
            this.cbShowPassword.AutoSize = true;
            this.cbShowPassword.Location = new System.Drawing.Point(229, 5);
            this.cbShowPassword.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cbShowPassword.Name = "cbShowPassword";
            this.cbShowPassword.Size = new System.Drawing.Size(55, 19);
            this.cbShowPassword.TabIndex = 1;
            this.cbShowPassword.Text = "Show";
            this.cbShowPassword.UseVisualStyleBackColor = true;
            this.cbShowPassword.CheckedChanged += new System.EventHandler(this.cbShowPassword_CheckedChanged);
            // 
            // lblMqttPath
            // 
            this.lblMqttPath.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMqttPath.AutoSize = true;
            this.lblMqttPath.Location = new System.Drawing.Point(3, 125);
            this.lblMqttPath.Name = "lblMqttPath";
            this.lblMqttPath.Size = new System.Drawing.Size(68, 15);
            this.lblMqttPath.TabIndex = 8;
            this.lblMqttPath.Text = "MQTT path:";
            // 
            // tbMqttPath
            // 
            this.tbMqttPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMqttPath.Location = new System.Drawing.Point(153, 121);
            this.tbMqttPath.Name = "tbMqttPath";
            this.tbMqttPath.Size = new System.Drawing.Size(334, 23);
            this.tbMqttPath.TabIndex = 9;
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.tlpGeneral);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(15, 239);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(10, 6, 10, 8);
            this.groupBox1.Size = new System.Drawing.Size(510, 120);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General";
            // 
            // tlpGeneral
            // 
            this.tlpGeneral.AutoSize = true;
            this.tlpGeneral.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGeneral.ColumnCount = 2;
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGeneral.Controls.Add(this.label10, 0, 0);
            this.tlpGeneral.Controls.Add(this.flowAddress, 1, 0);
            this.tlpGeneral.Controls.Add(this.lblLiveUpdate, 0, 1);
            this.tlpGeneral.Controls.Add(this.cbLiveUpdate, 1, 1);
            this.tlpGeneral.Controls.Add(this.label8, 0, 2);
            this.tlpGeneral.Controls.Add(this.flowRefresh, 1, 2);
            this.tlpGeneral.Controls.Add(this.label9, 0, 3);
            this.tlpGeneral.Controls.Add(this.flowDelay, 1, 3);
            this.tlpGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpGeneral.Location = new System.Drawing.Point(10, 22);
            this.tlpGeneral.Name = "tlpGeneral";
            this.tlpGeneral.RowCount = 4;
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.Size = new System.Drawing.Size(490, 90);
            this.tlpGeneral.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 8);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(88, 15);
            this.label10.TabIndex = 0;
            this.label10.Text = "Device address:";
            // 
            // flowAddress
            // 
            this.flowAddress.AutoSize = true;
            this.flowAddress.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowAddress.Controls.Add(this.NumAddress);
            this.flowAddress.Controls.Add(this.cbAutoAddress);
            this.flowAddress.Location = new System.Drawing.Point(150, 0);
            this.flowAddress.Margin = new System.Windows.Forms.Padding(0);
            this.flowAddress.Name = "flowAddress";
            this.flowAddress.Size = new System.Drawing.Size(180, 31);
            this.flowAddress.TabIndex = 1;
            this.flowAddress.WrapContents = false;
            // 
            // NumAddress
            // 
            this.NumAddress.Location = new System.Drawing.Point(3, 3);
            this.NumAddress.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.NumAddress.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NumAddress.Name = "NumAddress";
            this.NumAddress.Size = new System.Drawing.Size(80, 23);
            this.NumAddress.TabIndex = 0;
            this.NumAddress.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cbAutoAddress
            // 
            this.cbAutoAddress.AutoSize = true;
            this.cbAutoAddress.Location = new System.Drawing.Point(89, 5);
            this.cbAutoAddress.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cbAutoAddress.Name = "cbAutoAddress";
            this.cbAutoAddress.Size = new System.Drawing.Size(50, 19);
            this.cbAutoAddress.TabIndex = 1;
            this.cbAutoAddress.Text = "Auto";
            this.cbAutoAddress.UseVisualStyleBackColor = true;
            this.cbAutoAddress.CheckedChanged += new System.EventHandler(this.cbAutoAddress_CheckedChanged);
            // 
            // lblLiveUpdate
            // 
            this.lblLiveUpdate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblLiveUpdate.AutoSize = true;
            this.lblLiveUpdate.Location = new System.Drawing.Point(3, 38);
            this.lblLiveUpdate.Name = "lblLiveUpdate";
            this.lblLiveUpdate.Size = new System.Drawing.Size(72, 15);
            this.lblLiveUpdate.TabIndex = 6;
            this.lblLiveUpdate.Text = "Live update:";
            // 
            // cbLiveUpdate
            // 
            this.cbLiveUpdate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbLiveUpdate.AutoSize = true;
            this.cbLiveUpdate.Checked = true;
            this.cbLiveUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLiveUpdate.Location = new System.Drawing.Point(153, 36);
            this.cbLiveUpdate.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cbLiveUpdate.Name = "cbLiveUpdate";
            this.cbLiveUpdate.Size = new System.Drawing.Size(230, 19);
            this.cbLiveUpdate.TabIndex = 7;
            this.cbLiveUpdate.Text = "Read the device status while connected";
            this.cbLiveUpdate.UseVisualStyleBackColor = true;
            this.cbLiveUpdate.CheckedChanged += new System.EventHandler(this.cbLiveUpdate_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 39);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 15);
            this.label8.TabIndex = 2;
            this.label8.Text = "Refresh every:";
            // 
            // flowRefresh
            // 
            this.flowRefresh.AutoSize = true;
            this.flowRefresh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowRefresh.Controls.Add(this.NumRefresh);
            this.flowRefresh.Controls.Add(this.label6);
            this.flowRefresh.Location = new System.Drawing.Point(150, 31);
            this.flowRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.flowRefresh.Name = "flowRefresh";
            this.flowRefresh.Size = new System.Drawing.Size(180, 29);
            this.flowRefresh.TabIndex = 3;
            this.flowRefresh.WrapContents = false;
            // 
            // NumRefresh
            // 
            this.NumRefresh.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.NumRefresh.Location = new System.Drawing.Point(3, 3);
            this.NumRefresh.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.NumRefresh.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.NumRefresh.Name = "NumRefresh";
            this.NumRefresh.Size = new System.Drawing.Size(80, 23);
            this.NumRefresh.TabIndex = 0;
            this.NumRefresh.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(89, 7);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 15);
            this.label6.TabIndex = 1;
            this.label6.Text = "milliseconds";
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 67);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(92, 15);
            this.label9.TabIndex = 4;
            this.label9.Text = "Command delay:";
            // 
            // flowDelay
            // 
            this.flowDelay.AutoSize = true;
            this.flowDelay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowDelay.Controls.Add(this.nudCmdDelay);
            this.flowDelay.Controls.Add(this.label7);
            this.flowDelay.Location = new System.Drawing.Point(150, 60);
            this.flowDelay.Margin = new System.Windows.Forms.Padding(0);
            this.flowDelay.Name = "flowDelay";
            this.flowDelay.Size = new System.Drawing.Size(180, 29);
            this.flowDelay.TabIndex = 5;
            this.flowDelay.WrapContents = false;
            // 
            // nudCmdDelay
            // 
            this.nudCmdDelay.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudCmdDelay.Location = new System.Drawing.Point(3, 3);
            this.nudCmdDelay.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.nudCmdDelay.Name = "nudCmdDelay";
            this.nudCmdDelay.Size = new System.Drawing.Size(80, 23);
            this.nudCmdDelay.TabIndex = 0;
            this.nudCmdDelay.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(89, 7);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 15);
            this.label7.TabIndex = 1;
            this.label7.Text = "milliseconds";
            // 
            // grpInterface
            // 
            this.grpInterface.AutoSize = true;
            this.grpInterface.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpInterface.Controls.Add(this.tlpInterface);
            this.grpInterface.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpInterface.Location = new System.Drawing.Point(15, 365);
            this.grpInterface.Name = "grpInterface";
            this.grpInterface.Padding = new System.Windows.Forms.Padding(10, 6, 10, 8);
            this.grpInterface.Size = new System.Drawing.Size(510, 110);
            this.grpInterface.TabIndex = 2;
            this.grpInterface.TabStop = false;
            this.grpInterface.Text = "Interface";
            // 
            // tlpInterface
            // 
            this.tlpInterface.AutoSize = true;
            this.tlpInterface.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpInterface.ColumnCount = 2;
            this.tlpInterface.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tlpInterface.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpInterface.Controls.Add(this.lblTheme, 0, 0);
            this.tlpInterface.Controls.Add(this.cmbTheme, 1, 0);
            this.tlpInterface.Controls.Add(this.label5, 0, 1);
            this.tlpInterface.Controls.Add(this.flowPlugins, 1, 1);
            this.tlpInterface.Controls.Add(this.lblPluginHint, 1, 2);
            this.tlpInterface.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpInterface.Location = new System.Drawing.Point(10, 22);
            this.tlpInterface.Name = "tlpInterface";
            this.tlpInterface.RowCount = 3;
            this.tlpInterface.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInterface.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInterface.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInterface.Size = new System.Drawing.Size(490, 80);
            this.tlpInterface.TabIndex = 0;
            // 
            // lblTheme
            // 
            this.lblTheme.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTheme.AutoSize = true;
            this.lblTheme.Location = new System.Drawing.Point(3, 7);
            this.lblTheme.Name = "lblTheme";
            this.lblTheme.Size = new System.Drawing.Size(46, 15);
            this.lblTheme.TabIndex = 0;
            this.lblTheme.Text = "Theme:";
            // 
            // cmbTheme
            // 
            this.cmbTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTheme.FormattingEnabled = true;
            this.cmbTheme.Location = new System.Drawing.Point(153, 3);
            this.cmbTheme.Name = "cmbTheme";
            this.cmbTheme.Size = new System.Drawing.Size(180, 23);
            this.cmbTheme.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 38);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 15);
            this.label5.TabIndex = 2;
            this.label5.Text = "Plugin path:";
            // 
            // flowPlugins
            // 
            this.flowPlugins.AutoSize = true;
            this.flowPlugins.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPlugins.Controls.Add(this.tbPluginFilePath);
            this.flowPlugins.Controls.Add(this.btnPluginPathSelect);
            this.flowPlugins.Location = new System.Drawing.Point(150, 29);
            this.flowPlugins.Margin = new System.Windows.Forms.Padding(0);
            this.flowPlugins.Name = "flowPlugins";
            this.flowPlugins.Size = new System.Drawing.Size(340, 33);
            this.flowPlugins.TabIndex = 3;
            this.flowPlugins.WrapContents = false;
            // 
            // tbPluginFilePath
            // 
            this.tbPluginFilePath.Location = new System.Drawing.Point(3, 5);
            this.tbPluginFilePath.Name = "tbPluginFilePath";
            this.tbPluginFilePath.Size = new System.Drawing.Size(280, 23);
            this.tbPluginFilePath.TabIndex = 0;
            // 
            // btnPluginPathSelect
            // 
            this.btnPluginPathSelect.Location = new System.Drawing.Point(289, 3);
            this.btnPluginPathSelect.Name = "btnPluginPathSelect";
            this.btnPluginPathSelect.Size = new System.Drawing.Size(36, 27);
            this.btnPluginPathSelect.TabIndex = 1;
            this.btnPluginPathSelect.Text = "...";
            this.btnPluginPathSelect.UseVisualStyleBackColor = true;
            this.btnPluginPathSelect.Click += new System.EventHandler(this.btnPluginPathSelect_Click);
            // 
            // lblPluginHint
            // 
            this.lblPluginHint.AutoSize = true;
            this.lblPluginHint.Location = new System.Drawing.Point(153, 62);
            this.lblPluginHint.MaximumSize = new System.Drawing.Size(330, 0);
            this.lblPluginHint.Name = "lblPluginHint";
            this.lblPluginHint.Size = new System.Drawing.Size(28, 15);
            this.lblPluginHint.TabIndex = 4;
            this.lblPluginHint.Text = "hint";
            // 
            // flowButtons
            // 
            this.flowButtons.AutoSize = true;
            this.flowButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowButtons.Controls.Add(this.btnCancel);
            this.flowButtons.Controls.Add(this.btnOk);
            this.flowButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowButtons.Location = new System.Drawing.Point(15, 481);
            this.flowButtons.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.flowButtons.Name = "flowButtons";
            this.flowButtons.Size = new System.Drawing.Size(510, 38);
            this.flowButtons.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(403, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 32);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(293, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(104, 32);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmSettings
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = false;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(540, 560);
            this.Controls.Add(this.tlpRoot);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(556, 300);
            this.Name = "FrmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.FrmSettings_Load);
            this.tlpRoot.ResumeLayout(false);
            this.tlpRoot.PerformLayout();
            this.grp.ResumeLayout(false);
            this.grp.PerformLayout();
            this.tlpConnection.ResumeLayout(false);
            this.tlpConnection.PerformLayout();
            this.flowModes.ResumeLayout(false);
            this.flowModes.PerformLayout();
            this.pnlSerial.ResumeLayout(false);
            this.pnlSerial.PerformLayout();
            this.flowPort.ResumeLayout(false);
            this.flowPort.PerformLayout();
            this.pnlTcp.ResumeLayout(false);
            this.pnlTcp.PerformLayout();
            this.pnlMqtt.ResumeLayout(false);
            this.pnlMqtt.PerformLayout();
            this.flowPassword.ResumeLayout(false);
            this.flowPassword.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tlpGeneral.ResumeLayout(false);
            this.tlpGeneral.PerformLayout();
            this.flowAddress.ResumeLayout(false);
            this.flowAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumAddress)).EndInit();
            this.flowRefresh.ResumeLayout(false);
            this.flowRefresh.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumRefresh)).EndInit();
            this.flowDelay.ResumeLayout(false);
            this.flowDelay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCmdDelay)).EndInit();
            this.grpInterface.ResumeLayout(false);
            this.grpInterface.PerformLayout();
            this.tlpInterface.ResumeLayout(false);
            this.tlpInterface.PerformLayout();
            this.flowPlugins.ResumeLayout(false);
            this.flowPlugins.PerformLayout();
            this.flowButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tlpRoot;
        private System.Windows.Forms.GroupBox grp;
        private System.Windows.Forms.TableLayoutPanel tlpConnection;
        private System.Windows.Forms.Label lblConnectionType;
        private System.Windows.Forms.FlowLayoutPanel flowModes;
        private System.Windows.Forms.RadioButton rbMBRTU;
        private System.Windows.Forms.RadioButton rbMBTCP;
        private System.Windows.Forms.RadioButton rbMQTT;
        private System.Windows.Forms.TableLayoutPanel pnlSerial;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowPort;
        private System.Windows.Forms.ComboBox cmbComPort;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbBaudrate;
        private System.Windows.Forms.TableLayoutPanel pnlTcp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.TableLayoutPanel pnlMqtt;
        private System.Windows.Forms.Label lblMqttBroker;
        private System.Windows.Forms.TextBox tbMqttBroker;
        private System.Windows.Forms.Label lblMqttPort;
        private System.Windows.Forms.TextBox tbMqttPort;
        private System.Windows.Forms.Label lblMqttUser;
        private System.Windows.Forms.TextBox tbMqttUser;
        private System.Windows.Forms.Label lblMqttPassword;
        private System.Windows.Forms.FlowLayoutPanel flowPassword;
        private System.Windows.Forms.TextBox tbMqttPassword;
        private System.Windows.Forms.CheckBox cbShowPassword;
        private System.Windows.Forms.Label lblMqttPath;
        private System.Windows.Forms.TextBox tbMqttPath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tlpGeneral;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.FlowLayoutPanel flowAddress;
        private System.Windows.Forms.NumericUpDown NumAddress;
        private System.Windows.Forms.CheckBox cbAutoAddress;
        private System.Windows.Forms.Label lblLiveUpdate;
        private System.Windows.Forms.CheckBox cbLiveUpdate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.FlowLayoutPanel flowRefresh;
        private System.Windows.Forms.NumericUpDown NumRefresh;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.FlowLayoutPanel flowDelay;
        private System.Windows.Forms.NumericUpDown nudCmdDelay;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grpInterface;
        private System.Windows.Forms.TableLayoutPanel tlpInterface;
        private System.Windows.Forms.Label lblTheme;
        private System.Windows.Forms.ComboBox cmbTheme;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.FlowLayoutPanel flowPlugins;
        private System.Windows.Forms.TextBox tbPluginFilePath;
        private System.Windows.Forms.Button btnPluginPathSelect;
        private System.Windows.Forms.Label lblPluginHint;
        private System.Windows.Forms.FlowLayoutPanel flowButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
    }
}
