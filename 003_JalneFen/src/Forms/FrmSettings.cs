/*
 * Builds the settings dialog: localized labels go in at construction, and on Load every control is
 * filled from the saved application settings. The Modbus RTU, Modbus TCP and MQTT radio buttons
 * show one connection panel at a time and resize the dialog to fit it. OK validates the typed
 * values, writes them all back and saves, then applies the live-update flag and any theme change
 * at once. Serial ports are listed in numeric order, with friendly device names when WMI can
 * supply them, and the saved port is matched back by its bare name.
 */
using EvtenexConf.Core;
using JalneFen.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net;
using System.Windows.Forms;

namespace JalneFen.Forms
{
    /// <summary>
    /// Settings dialog: serial-port discovery, connection type, Modbus device address /
    /// refresh / command delay, MQTT broker, plugin path and theme. All text is localized.
    /// </summary>
    public partial class FrmSettings : Form
    {
        /// <summary>
        /// Offered in the baud-rate combo; the combo is editable, so other values can be typed and
        /// are only checked on OK.
        /// </summary>
        private static readonly int[] BaudRate = { 4800, 9600, 19200, 38400, 57600, 115200 };
        /// <summary>
        /// Order must match the three theme items added in ApplyTexts, because the combo's
        /// SelectedIndex is used as an index into this array.
        /// </summary>
        private static readonly ThemeMode[] Themes = { ThemeMode.System, ThemeMode.Light, ThemeMode.Dark };

        /// <summary>Theme active when the dialog opened, to detect a changed choice.</summary>
        private ThemeMode _originalTheme;
        /// <summary>Plugin folder as it was when the dialog opened, to detect a changed plugin path.</summary>
        private string _originalPluginPath = "";

        public FrmSettings()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized strings replace the designer's
            // default texts.
            ApplyTexts();
            EvtenexTheme.Apply(this);
        }

        private void ApplyTexts()
        {
            Text = Strings.Settings_Title;

            grp.Text = Strings.Settings_Connections;
            groupBox1.Text = Strings.Settings_General;
            grpInterface.Text = Strings.Settings_Interface;

            lblConnectionType.Text = Strings.Settings_ConnectionType;
            rbMBRTU.Text = Strings.Settings_ModbusRtu;
            rbMBTCP.Text = Strings.Settings_ModbusTcp;
            // This label stays fixed and is not looked up in the localized strings.
            rbMQTT.Text = "MQTT";

            label1.Text = Strings.Settings_SerialPort;
            btnRefresh.Text = Strings.Settings_Refresh;
            label2.Text = Strings.Settings_Baudrate;

            label3.Text = Strings.Settings_IP;
            label4.Text = Strings.Settings_Port;

            lblMqttBroker.Text = Strings.Settings_Broker;
            lblMqttPort.Text = Strings.Settings_Port;
            lblMqttUser.Text = Strings.Settings_Username;
            lblMqttPassword.Text = Strings.Settings_Password;
            cbShowPassword.Text = Strings.Settings_ShowPassword;
            lblMqttPath.Text = Strings.Settings_MqttPath;

            label10.Text = Strings.Settings_DeviceAddress;
            cbAutoAddress.Text = Strings.Settings_Auto;
            lblLiveUpdate.Text = Strings.Settings_LiveUpdate;
            cbLiveUpdate.Text = Strings.Settings_LiveUpdateHint;
            label8.Text = Strings.Settings_RefreshEvery;
            label6.Text = Strings.Settings_Milliseconds;
            label9.Text = Strings.Settings_CommandDelay;
            label7.Text = Strings.Settings_Milliseconds;

            lblTheme.Text = Strings.Settings_Theme;
            label5.Text = Strings.Settings_PluginPath;
            lblPluginHint.Text = ChromeText.Get("PluginRestartHint");
            lblPluginHint.ForeColor = EvtenexBrand.Muted;

            btnOk.Text = Strings.Settings_Ok;
            btnCancel.Text = Strings.Settings_Cancel;

            // Clearing first keeps a repeated call from adding the three theme entries twice.
            cmbTheme.Items.Clear();
            cmbTheme.Items.AddRange(new object[]
            {
                ChromeText.Get("ThemeSystem"), ChromeText.Get("ThemeLight"), ChromeText.Get("ThemeDark"),
            });
        }

        // ---- serial ports ----

        private void PopulatePorts()
        {
            // numeric order: COM10 after COM9 (PortName is a string, so sort by the number)
            var names = SerialPort.GetPortNames().OrderBy(PortNumber).ToArray();
            List<string> items;
            try
            {
                // friendly names ("COM13 - Arduino Mega") on Windows; falls back to plain names
                using var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_PnPEntity WHERE Caption like '%(COM%'");
                var captions = searcher.Get().Cast<ManagementBaseObject>()
                    .Select(p => p["Caption"]?.ToString())
                    .Where(c => !string.IsNullOrEmpty(c)).ToList();
                items = names.Select(n =>
                {
                    // The "(COM3)" form is tried first, so an entry that carries the exact port in
                    // parentheses wins over any looser text match.
                    string friendly = captions.FirstOrDefault(c => c.Contains("(" + n + ")"))
                                      ?? captions.FirstOrDefault(c => c.Contains(n));
                    // A match gives an item such as "COM3 - <caption>", and SelectedPort later
                    // cuts it back to "COM3" at the first space.
                    return friendly == null ? n : n + " - " + friendly;
                }).ToList();
            }
            catch (Exception)
            {
                // WMI not available (e.g. not Windows) — plain port names still work
                items = names.ToList();
            }
            // SelectPort relies on DataSource being this List<string>.
            cmbComPort.DataSource = items;
        }

        private static int PortNumber(string name)
        {
            string digits = new string(name.Where(char.IsDigit).ToArray());
            // Keeps only the digits, so "COM10" gives 10. A name with no digits, or too many to
            // fit an int, gives int.MaxValue and sorts last.
            return int.TryParse(digits, out int n) ? n : int.MaxValue;
        }

        /// <summary>Selects the item for a raw port name (items may carry a friendly-name suffix).</summary>
        private void SelectPort(string portName)
        {
            if (string.IsNullOrEmpty(portName) || cmbComPort.DataSource is not List<string> items)
                return;
            // Requiring a following space stops "COM1" from matching "COM13 - ...". A saved port
            // that is no longer present leaves the combo's selection unchanged.
            string match = items.FirstOrDefault(s => s == portName || s.StartsWith(portName + " "));
            if (match != null)
                cmbComPort.SelectedItem = match;
        }

        /// <summary>The bare port name of the current selection ("COM13 - Arduino" -> "COM13").</summary>
        private string SelectedPort() => (cmbComPort.Text ?? "").Split(' ')[0];

        // ---- events ----

        private void FrmSettings_Load(object sender, EventArgs e)
        {
            Properties.Settings set = Properties.Settings.Default;

            PopulatePorts();
            // Ports must be populated before selecting, because SelectPort searches the combo's
            // current DataSource.
            SelectPort(set.ComPort);

            cmbBaudrate.DataSource = BaudRate;
            cmbBaudrate.Text = set.Baudrate.ToString();

            // Clamps saved values into each control's range, since assigning an out-of-range Value
            // throws. For example, a saved refresh of 50 becomes 100 and 70000 becomes 60000.
            NumAddress.Value = Math.Max(NumAddress.Minimum, Math.Min(NumAddress.Maximum, set.Address));
            NumRefresh.Value = Math.Max(NumRefresh.Minimum, Math.Min(NumRefresh.Maximum, set.Refresh));
            cbAutoAddress.Checked = set.AutoAddress;
            // The CheckedChanged handlers may not fire if the saved value equals the designer
            // default, so the enabled states are set directly here.
            NumAddress.Enabled = !cbAutoAddress.Checked;
            cbLiveUpdate.Checked = set.LiveUpdate;
            NumRefresh.Enabled = cbLiveUpdate.Checked;
            nudCmdDelay.Value = Math.Max(nudCmdDelay.Minimum, Math.Min(nudCmdDelay.Maximum, set.DelayBetweenPackets));

            tbIP.Text = set.IPAdd;
            tbPort.Text = set.IPPort.ToString();

            _originalPluginPath = set.PluginPath ?? "";
            tbPluginFilePath.Text = _originalPluginPath;

            tbMqttBroker.Text = set.MqttBrokerIp ?? "";
            tbMqttPort.Text = set.MqttPort.ToString();
            tbMqttUser.Text = set.MqttUsername ?? "";
            // the broker password is stored encrypted; decrypt it for display/edit
            tbMqttPassword.Text = SecretProtector.Unprotect(set.MqttPassword ?? "");
            // A blank saved path falls back to the same fixed default topic path that btnOk_Click
            // uses.
            tbMqttPath.Text = string.IsNullOrWhiteSpace(set.MqttPath)
                ? "ships/KExpress/plc/Multin571/rpc/"
                : set.MqttPath;

            _originalTheme = EvtenexTheme.ParseMode(set.Theme);
            // An unrecognized theme gives IndexOf −1, which is raised to 0, the System entry.
            cmbTheme.SelectedIndex = Math.Max(0, Array.IndexOf(Themes, _originalTheme));

            // UseMqtt takes priority over DefaultCommIP; serial is chosen only when neither flag
            // is set.
            if (set.UseMqtt)
                rbMQTT.Checked = true;
            else if (set.DefaultCommIP)
                rbMBTCP.Checked = true;
            else
                rbMBRTU.Checked = true;

            // Called explicitly because setting Checked raises no CheckedChanged if that button
            // was already checked.
            UpdateModePanels();
        }

        private void Mode_CheckedChanged(object sender, EventArgs e)
        {
            // Switching buttons raises CheckedChanged for both the unchecked and the checked one,
            // so only the newly checked one triggers a relayout.
            if (sender is RadioButton rb && !rb.Checked)
                return;
            UpdateModePanels();
        }

        private void UpdateModePanels()
        {
            // Exactly one of the three is checked once Load has run, so a single panel is visible.
            pnlSerial.Visible = rbMBRTU.Checked;
            pnlTcp.Visible = rbMBTCP.Checked;
            pnlMqtt.Visible = rbMQTT.Checked;
            // The dialog keeps a fixed size (AutoSize is off for Mono): it is fitted to the panel shown.
            ClientSize = new Size(ClientSize.Width, tlpRoot.GetPreferredSize(new Size(ClientSize.Width, 0)).Height);
        }

        /// <summary>
        /// Strips the trailing colon from the label text, so "Port:" is reported as "Port".
        /// </summary>
        private void ShowInvalid(string field) =>
            MessageBox.Show(this, string.Format(Strings.Settings_InvalidValue, field.TrimEnd(':')),
                            Strings.Settings_InvalidTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

        private void btnOk_Click(object sender, EventArgs e)
        {
            Properties.Settings set = Properties.Settings.Default;

            // validate before persisting anything
            if (!int.TryParse(cmbBaudrate.Text, out int baud) || baud <= 0)
            { ShowInvalid(label2.Text); cmbBaudrate.Focus(); return; }
            // Both port numbers are range-checked whatever mode is selected, while the host checks
            // apply only to the active mode. The first failing field is focused and nothing is
            // saved.
            if (!int.TryParse(tbPort.Text, out int port) || port < 1 || port > 65535)
            { ShowInvalid(label4.Text); tbPort.Focus(); return; }
            if (rbMBTCP.Checked && !IsValidHost(tbIP.Text))
            { ShowInvalid(label3.Text); tbIP.Focus(); return; }
            if (!int.TryParse(tbMqttPort.Text, out int mqtt) || mqtt < 1 || mqtt > 65535)
            { ShowInvalid(lblMqttPort.Text); tbMqttPort.Focus(); return; }
            if (rbMQTT.Checked && !IsValidHost(tbMqttBroker.Text))
            { ShowInvalid(lblMqttBroker.Text); tbMqttBroker.Focus(); return; }

            // An empty selection, for example when no ports are found, keeps the previously saved
            // port.
            string port1 = SelectedPort();
            if (!string.IsNullOrEmpty(port1)) set.ComPort = port1;
            set.Baudrate = baud;
            set.Refresh = (int)NumRefresh.Value;
            set.LiveUpdate = cbLiveUpdate.Checked;
            // The cast fits because NumAddress is limited to 1–247.
            set.Address = (byte)NumAddress.Value;
            set.AutoAddress = cbAutoAddress.Checked;

            set.IPAdd = tbIP.Text.Trim();
            set.IPPort = port;
            // Together with UseMqtt below, this encodes the mode that Load reads back in the same
            // priority.
            set.DefaultCommIP = rbMBTCP.Checked;

            set.UseMqtt = rbMQTT.Checked;
            set.MqttBrokerIp = tbMqttBroker.Text.Trim();
            set.MqttPort = mqtt;
            set.MqttUsername = tbMqttUser.Text ?? "";
            // encrypt the broker password before it is written (stored encrypted at rest)
            set.MqttPassword = SecretProtector.Protect(tbMqttPassword.Text ?? "");
            set.MqttPath = string.IsNullOrWhiteSpace(tbMqttPath.Text)
                ? "ships/KExpress/plc/Multin571/rpc/"
                : tbMqttPath.Text.Trim();

            set.DelayBetweenPackets = (int)nudCmdDelay.Value;
            set.PluginPath = tbPluginFilePath.Text.Trim();

            // Max(0, …) covers SelectedIndex −1, which would otherwise index out of the array.
            ThemeMode selectedTheme = Themes[Math.Max(0, cmbTheme.SelectedIndex)];
            set.Theme = selectedTheme.ToString();
            // Everything is validated before any assignment, so a failed check leaves the stored
            // settings untouched.
            set.Save();

            // apply live without an app restart
            LiveUpdateSetting.Enabled = set.LiveUpdate;
            // The theme is only reapplied when it differs from the one recorded at Load.
            if (selectedTheme != _originalTheme)
                EvtenexTheme.SetMode(selectedTheme);

            // Compared case-insensitively after trimming. A changed path is only announced here,
            // and the plugin folder itself is not reloaded.
            if (!string.Equals(set.PluginPath, _originalPluginPath, StringComparison.OrdinalIgnoreCase))
                MessageBox.Show(this, ChromeText.Get("PluginRestartHint"), Strings.Settings_Title,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Setting DialogResult lets a ShowDialog caller see OK after Close.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>An IP or a well-formed host name.</summary>
        private static bool IsValidHost(string text)
        {
            text = (text ?? "").Trim();
            if (text.Length == 0)
                return false;
            // Accepts IPv4 and IPv6 literals first. Any other text passes only if
            // Uri.CheckHostName does not classify it as Unknown.
            if (IPAddress.TryParse(text, out _))
                return true;
            return Uri.CheckHostName(text) != UriHostNameType.Unknown;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // The bare name is captured before repopulating so the same port stays selected if it
            // still exists after the rescan.
            string selected = SelectedPort();
            PopulatePorts();
            SelectPort(selected);
        }

        private void cbAutoAddress_CheckedChanged(object sender, EventArgs e) =>
            NumAddress.Enabled = !cbAutoAddress.Checked;

        private void cbLiveUpdate_CheckedChanged(object sender, EventArgs e) =>
            NumRefresh.Enabled = cbLiveUpdate.Checked;

        private void cbShowPassword_CheckedChanged(object sender, EventArgs e) =>
            tbMqttPassword.UseSystemPasswordChar = !cbShowPassword.Checked;

        private void btnPluginPathSelect_Click(object sender, EventArgs e)
        {
            using var dialog = new FolderBrowserDialog();
            string current = tbPluginFilePath.Text;
            // A relative path is resolved against the application's base directory, so "plugins"
            // opens the folder beside the executable.
            if (!Path.IsPathRooted(current))
                current = Path.Combine(AppContext.BaseDirectory, current);
            // A folder that does not exist is not preselected, and the dialog opens at its default
            // location.
            if (Directory.Exists(current))
                dialog.SelectedPath = current;

            // The chosen folder is stored as an absolute path, replacing any relative text.
            if (dialog.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                tbPluginFilePath.Text = dialog.SelectedPath;
        }
    }
}
