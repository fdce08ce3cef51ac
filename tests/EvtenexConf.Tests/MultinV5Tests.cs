/*
 * Drives the Multin V5 configuration module through its WinForms controls, against a DeviceSim
 * instance or with no device, and checks both the user's jobs and the rules they rest on. Each
 * test starts a simulator with Sim, opens the tile with OpenAsync or OpenOfflineAsync, and acts on
 * controls found by name. A Boxes instance stands in for dialogs: tests read its Shown texts and
 * set its Answer. Results are checked either in the UI or by reading the simulator's registers and
 * coils over a separate Modbus TCP connection. The constructor turns live polling off, and Dispose
 * turns it back on, resets saved settings and deletes the per-test folder, so each test starts
 * from the same state.
 */
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using JalneFen.Forms;
using Modbus.Device;
using Xunit;
using Settings = JalneFen.Properties.Settings;

namespace EvtenexConf.Tests;

/// <summary>
/// The Multin V5 module (004) opened from its tile in the program, against DeviceSim playing a Multin V5
/// (stubs/DeviceSim/multinv5.json: BID 0x0902, SID 0x0570 = firmware V5.7), and the rules its jobs rest on.
/// Register layout: 004_MultinV5/src/FirmwareMaps (settings from HR20, counters HR900, live values from HR1000).
/// </summary>
public class MultinV5Tests : IDisposable
{
    /// <summary>
    /// The path climbs five directories from the test output folder to reach the simulator's values
    /// file. A different build output depth would break every test that starts a device.
    /// </summary>
    static readonly string Values = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/multinv5.json");
    /// <summary>
    /// These are the full texts of the two firmware menu entries, in menu order, as
    /// FirmwareMenuText joins them. The badge and the message formats use only the shorter range,
    /// such as "V5.7-V5.8".
    /// </summary>
    const string V57 = "V5.7-V5.8  (0x0570, 0x0571, 0x0572, 0x0580)", V51 = "V5.1-V5.6  (0x0510, 0x0540, 0x0550, 0x0551, 0x0552, 0x0560)";
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own folder. The "N"
    /// format gives 32 hex digits with no dashes, which keeps the folder name plain.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-multin-" + Guid.NewGuid().ToString("N"));

    // The live switch stays off unless a test ticks it, so polling does not queue behind each job's requests.
    public MultinV5Tests()
    {
        Directory.CreateDirectory(_dir);
        LiveUpdateSetting.Enabled = false;
    }

    /// <summary>
    /// Runs after each test. It restores the global live switch, and it resets the saved Settings,
    /// including DelayBetweenPackets and UserLanguage, so no test sees another's values. Any
    /// failure to delete the folder is swallowed so cleanup cannot fail a test that passed.
    /// </summary>
    public void Dispose()
    {
        LiveUpdateSetting.Enabled = true;
        Settings.Default.Reset();
        try { Directory.Delete(_dir, true); } catch { }
    }

    /// <summary>The values file's Multin (its own SID and BID), or that board with another SID.</summary>
    static DeviceSim Sim(string? sid = null, params string[] more)
        => new(new[] { "--values", Values }.Concat(sid == null ? Array.Empty<string>() : new[] { "--sid", sid }).Concat(more).ToArray());

    /// <summary>Connects the program to the device and opens the Multin tile.</summary>
    static async Task<(FrmMain Main, Form Module)> OpenAsync(DeviceSim sim)
    {
        // Connects the program to the simulator and opens the module from the tile whose button is
        // named btnMultin.
        var opened = await Modules.OpenAsync(sim, "btnMultin");
        Settings.Default.DelayBetweenPackets = 0;   // the program keeps its 300 ms floor between TCP requests
        await Task.Delay(300);                      // the module binds after its (async) configuration load
        return opened;
    }

    /// <summary>Opens the Multin tile with no device connected.</summary>
    static Task<(FrmMain Main, Form Module)> OpenOfflineAsync() => Modules.OpenOfflineAsync("btnMultin");

    /// <summary>
    /// Reaches a member of the module by its name through Ui.Field. Tests use it both for designer
    /// controls such as tbRPMName and for private state such as _viewModel.
    /// </summary>
    static T F<T>(Form module, string name) => Ui.Field<T>(module, name);

    /// <summary>Shows a page as a user does: the module rebinds it after the switch.</summary>
    static async Task Page(Form module, int index)
    {
        // Changing SelectedIndex raises the same tab switch a user's click does. The wait gives
        // the module's rebind time to finish before the caller reads or edits fields on the page.
        F<TabControl>(module, "tabConfig").SelectedIndex = index;
        await Task.Delay(100);
    }
    /// <summary>
    /// PerformClick goes through the button's own Click handler, so the module runs exactly the
    /// code a user's click would.
    /// </summary>
    static void Click(Form module, string button) => F<Button>(module, button).PerformClick();
    static ToolStripMenuItem Menu(Form module, string item) => F<ToolStripMenuItem>(module, item);
    /// <summary>
    /// Searches the whole control tree. Single throws if the shell has no badge or more than one,
    /// so a layout change fails loudly rather than reading the wrong control.
    /// </summary>
    static Control Badge(Form module) => module.Controls.Find("shellBadge", true).Single();
    /// <summary>
    /// Flattens a control tree depth-first: each child is followed by all of its descendants. The
    /// starting control itself is not included.
    /// </summary>
    static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));

    /// <summary>
    /// Uses the plugin assembly if the module has already loaded it; otherwise loads it from the
    /// Plugins folder under the test output. This lets tests that open no module, such as the texts
    /// test, still read the module's resources.
    /// </summary>
    static Assembly Plugin => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "MultinV5")
        ?? Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Plugins", "MultinV5.dll"));

    /// <summary>A text of the module's own resources, in the current language.</summary>
    static string S(string key) => Strings.GetString(key, System.Globalization.CultureInfo.InvariantCulture)!;
    /// <summary>
    /// Reflects on the resource class's non-public static ResourceManager property; each
    /// null-forgiving step turns a missing type or property into an exception. S passes the
    /// invariant culture, so it always reads the neutral resources, the same set the texts test
    /// treats as English, whatever the UI language.
    /// </summary>
    static System.Resources.ResourceManager Strings => (System.Resources.ResourceManager)Plugin.GetType("MultinV5.Strings")!
        .GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null)!;

    /// <summary>
    /// Opens a short-lived TCP connection of its own, separate from the module's link, and reads
    /// holding registers from unit 1. The using closes the socket after each read, so checks can
    /// run while the module stays connected.
    /// </summary>
    static ushort[] Registers(DeviceSim sim, ushort address, ushort count)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        return ModbusIpMaster.CreateIp(client).ReadHoldingRegisters(1, address, count);
    }

    static bool Coil(DeviceSim sim, ushort address)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        // Reads one coil at the address on unit 1 and returns its state, blocking until the reply
        // arrives.
        return ModbusIpMaster.CreateIp(client).ReadCoilsAsync(1, address, 1).GetAwaiter().GetResult()[0];
    }

    /// <summary>
    /// BitConverter yields each register's low byte first on little-endian machines, so the low
    /// byte is the first character. For example, 0x6F50 gives "Po". Trailing NUL bytes are trimmed
    /// so a name padded to the field's length compares equal to the plain text.
    /// </summary>
    static string Ascii(IEnumerable<ushort> registers) => Encoding.ASCII.GetString(registers.SelectMany(BitConverter.GetBytes).ToArray()).TrimEnd('\0');

    /// <summary>
    /// The first register is the low word and the second the high word. The shift binds tighter
    /// than the OR, so the two are joined into 32 bits and read as an IEEE single. For example,
    /// 80.5f is 0x42A10000, stored as registers [0x0000, 0x42A1].
    /// </summary>
    static float Float(ushort[] registers, int at) => BitConverter.ToSingle(BitConverter.GetBytes(registers[at] | (uint)registers[at + 1] << 16), 0);

    /// <summary>One Intel HEX record with its checksum.</summary>
    static string Record(int type, int address, params byte[] data)
    {
        // Record layout is byte count, address high, address low, record type, data, then
        // checksum. Only 16 address bits fit here; higher bits come from a type 4 record placed
        // before it.
        var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
        bytes.AddRange(data);
        // The checksum is the two's complement of the byte sum, modulo 256. For Record(1, 0) the
        // bytes are 00 00 00 01, which sum to 1, so the checksum is 0xFF and the record is
        // ":00000001FF".
        bytes.Add((byte)(-bytes.Sum(b => b) & 0xFF));
        return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
    }

    /// <summary>
    /// Joins the lines with CRLF, adds a final CRLF, writes the file into the test's own folder and
    /// returns its full path.
    /// </summary>
    string Write(string name, params string[] lines)
    {
        string path = Path.Combine(_dir, name);
        File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
        return path;
    }

    /// <summary>
    /// Joins the entries with "|" and prefixes the checked one with "*". For example,
    /// "*V5.7...|V5.1..." means the first entry is chosen. Cast throws if the drop-down ever holds
    /// a separator or any item that is not a menu item.
    /// </summary>
    static string FirmwareMenuText(Form module) => string.Join("|",
        Menu(module, "firmwareToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().Select(i => (i.Checked ? "*" : "") + i.Text));

    // ---- the jobs ----

    [Fact]
    public void Tile_OpensWithTheDevicesFirmware_DisconnectComSettingsAndConnectThatReads()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            // The badge shows the firmware range matching the simulator's SID, together with its
            // BID.
            Assert.Equal("V5.7-V5.8", Ui.Field<string>(Badge(module), "_detail"));
            Assert.Equal((ushort)0x0902, Ui.Field<ushort>(Badge(module), "_bid"));   // the values file's own BID
            // On open, the detected firmware is both the checked entry and the one carrying the
            // detected suffix.
            Assert.Equal("*" + V57 + S("FirmwareDetectedSuffix") + "|" + V51, FirmwareMenuText(module));
            Assert.Equal("Engine 0", F<TextBox>(module, "tbRPMName").Text);   // the firmware's defaults until a read
            Assert.Equal(38400, F<NumericUpDown>(module, "nudGralBaudRateUART2").Value);
            Assert.True(F<GroupBox>(module, "gbLiveCommands").Enabled);

            // Cancel answers every box in this part. Because the settings box is the only one
            // shown at this point, Assert.Single also proves that Disconnect asks nothing.
            using var dialogs = new Boxes(DialogResult.Cancel);
            Click(module, "buttonDisconnect");
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            Assert.False(F<GroupBox>(module, "gbLiveCommands").Enabled);
            Assert.False(Ui.Field<bool>(Badge(module), "_online"));
            Click(module, "buttonSettings");
            Assert.Contains("127.0.0.1", Assert.Single(dialogs.Shown));

            // Connect asks to read the device; Yes shows its settings.
            dialogs.Answer = DialogResult.Yes;
            Click(module, "buttonConnect");
            // Index 0 is still the settings box, so the read question and the success message are
            // boxes 1 and 2. A device read takes longer, hence the wider limit.
            await Ui.Until(() => dialogs.Shown.Count == 3, 60);
            Assert.Contains(ChromeText.Get("ConfirmReadOnConnect"), dialogs.Shown[1]);
            Assert.Contains(S("ReadSuccessMessage"), dialogs.Shown[2]);
            Assert.True(F<GroupBox>(module, "gbLiveCommands").Enabled);
            Assert.Equal("Main engine", F<TextBox>(module, "tbRPMName").Text);
            Assert.Equal(600, F<NumericUpDown>(module, "nudRPMEngineOnRPM").Value);

            // A device that no longer answers: the connect is reported with the link's status.
            Click(module, "buttonDisconnect");
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            // Disposing the simulator stops it answering, so the next connect must fail.
            sim.Dispose();
            Click(module, "buttonConnect");
            await Ui.Until(() => dialogs.Shown.Count == 4, 60);
            // ConnectionFailed is a format string. Only its text before the first placeholder is
            // compared, because the link status filled in after it varies.
            Assert.StartsWith(ChromeText.Get("Error") + "\n" + ChromeText.Get("ConnectionFailed").Split('{')[0], dialogs.Shown[3]);
            Assert.False(F<GroupBox>(module, "gbLiveCommands").Enabled);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void ReadFromDevice_ShowsTheDeviceSettings_OnEveryChannelChosen()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            using var dialogs = new Boxes();
            Click(module, "btnReadFromDevice");
            // Reading asks first and then reports. Boxes answers the question with its default
            // answer, and the read goes ahead.
            await Ui.Until(() => dialogs.Shown.Count == 2, 60);
            Assert.Contains(S("ReadConfirmMessage"), dialogs.Shown[0]);
            Assert.Contains(S("ReadSuccessMessage"), dialogs.Shown[1]);
            Assert.Equal("Main engine", F<TextBox>(module, "tbRPMName").Text);
            Assert.Equal(600, F<NumericUpDown>(module, "nudRPMEngineOnRPM").Value);
            Assert.Equal(1.0m, F<NumericUpDown>(module, "nudRPMEngineOnDelay").Value);   // tenths of a second
            Assert.Equal("Oil pressure", F<TextBox>(module, "tbAnaName").Text);
            Assert.Equal(65, F<NumericUpDown>(module, "nudAnaHighAlarm").Value);
            Assert.Equal(-55, F<NumericUpDown>(module, "nudAnaLowAlarmSP0").Value);      // -550 tenths
            Assert.Equal("Low coolant", F<TextBox>(module, "tbDigName").Text);
            Assert.Equal(1, F<ComboBox>(module, "cbDigEnabler").SelectedIndex);
            // A device read sets no file, so the label keeps the new-file text.
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);

            // Choosing another channel shows that channel's settings, and back.
            F<ComboBox>(module, "cbRPMSelectedChannel").SelectedIndex = 1;
            // Channel 1 shows its own values, not the ones just read for channel 0. Moving back to
            // a channel shows that channel's values again.
            Assert.Equal("Engine 1", F<TextBox>(module, "tbRPMName").Text);
            Assert.False(F<CheckBox>(module, "cbRPMEnabled").Checked);
            F<ComboBox>(module, "cbAnaSelectedChannel").SelectedIndex = 7;
            Assert.Equal("Analog 7", F<TextBox>(module, "tbAnaName").Text);
            F<ComboBox>(module, "cbDigitalSelectedChannel").SelectedIndex = 15;
            Assert.Equal("Digital 15", F<TextBox>(module, "tbDigName").Text);
            F<ComboBox>(module, "cbDigitalSelectedChannel").SelectedIndex = 0;
            Assert.Equal("Low coolant", F<TextBox>(module, "tbDigName").Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void WriteToDevice_WritesTheSettingsAndCommitsThemToEeprom()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            var tabs = F<TabControl>(module, "tabConfig");
            await Page(module, 1);   // a user edits what the page shows
            F<TextBox>(module, "tbRPMName").Text = "Port engine";
            F<NumericUpDown>(module, "nudRPMEngineOnRPM").Value = 750;
            // Any edit marks the window title with a trailing "*" until the configuration is saved
            // or loaded.
            Assert.EndsWith("*", module.Text);
            await Page(module, 3);
            F<ComboBox>(module, "cbAnaSelectedChannel").SelectedIndex = 1;
            // The high alarm goes to the device as a float and the low alarm as signed tenths. So
            // -12.5 becomes -125, which is stored as 0xFF83.
            F<NumericUpDown>(module, "nudAnaHighAlarm").Value = 80.5m;
            F<NumericUpDown>(module, "nudAnaLowAlarmSP0").Value = -12.5m;
            using var dialogs = new Boxes();
            Click(module, "btnSendConfigToDevice");
            await Ui.Until(() => dialogs.Shown.Count == 2, 60);
            Assert.Contains(S("WriteConfirmMessage"), dialogs.Shown[0]);
            Assert.Contains(S("WriteSuccessMessage"), dialogs.Shown[1]);

            // RPM channel 0: name (15 ASCII bytes, first in the low byte), on-speed; analog channel 1: float level, tenths.
            Assert.Equal("Port engine", Ascii(Registers(sim, 33, 8)));
            Assert.Equal(new ushort[] { 750 }, Registers(sim, 42, 1));
            Assert.Equal(80.5f, Float(Registers(sim, 245, 2), 0));
            // The unchecked cast reads the signed tenths the way the register holds them: -125
            // becomes 65411.
            Assert.Equal(new[] { unchecked((ushort)-125) }, Registers(sim, 263, 1));
            Assert.True(Coil(sim, 256));   // committed to EEPROM
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void WriteToADeviceOfAnotherFirmware_AsksFirst_NoWritesNothing()
    {
        // This simulator reports SID 0x0510, which falls in the older firmware range.
        using var sim = Sim("0x0510");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            Assert.Equal("V5.1-V5.6", Ui.Field<string>(Badge(module), "_detail"));
            using var dialogs = new Boxes();
            // Choosing the V5.7 entry against a V5.1 device asks to switch and then shows a second
            // box.
            Menu(module, "firmwareToolStripMenuItem").DropDownItems[0].PerformClick();   // target V5.7
            await Ui.Until(() => dialogs.Shown.Count == 2);
            Assert.Contains(string.Format(S("FirmwareSwitchConfirmMessage"), "V5.7-V5.8"), dialogs.Shown[0]);
            // After the switch, the target and the detected firmware differ: V5.7 is checked,
            // while the detected suffix stays on V5.1.
            Assert.Equal("*" + V57 + "|" + V51 + S("FirmwareDetectedSuffix"), FirmwareMenuText(module));
            await Page(module, 1);
            F<TextBox>(module, "tbRPMName").Text = "Aux engine";

            // The question names the detected range first and the target second.
            string question = string.Format(S("FirmwareMismatchWriteMessage"), "V5.1-V5.6", "V5.7-V5.8");
            dialogs.Shown.Clear();
            dialogs.Answer = DialogResult.No;
            Click(module, "btnSendConfigToDevice");
            await Ui.Until(() => dialogs.Shown.Count == 1);
            // The extra wait after answering No gives any stray write or later box time to appear,
            // so the checks below prove that none came.
            await Task.Delay(300);
            Assert.Contains(question, Assert.Single(dialogs.Shown));
            // The device still holds its original name, so No wrote nothing.
            Assert.Equal("Main engine", Ascii(Registers(sim, 33, 8)));

            dialogs.Shown.Clear();
            dialogs.Answer = DialogResult.Yes;
            Click(module, "btnSendConfigToDevice");
            await Ui.Until(() => dialogs.Shown.Count == 3, 60);
            Assert.Contains(question, dialogs.Shown[0]);
            Assert.Contains(S("WriteConfirmMessage"), dialogs.Shown[1]);
            Assert.Contains(S("WriteSuccessMessage"), dialogs.Shown[2]);
            Assert.Equal("Aux engine", Ascii(Registers(sim, 33, 8)));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void DeviceCommands_DefaultsEepromReloadSaveAckAndRestartReachTheDevice()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            using var dialogs = new Boxes();
            // Each command asks, reports success and sets its own coil. The button name is the
            // assertion message, which shows which command failed.
            foreach (var (button, coil, confirm, done) in new[]
            {
                ("btnDeviceForceDefaults", 257, "ReadDefaultsConfirmMessage", "ReadDefaultsSuccess"),
                ("btnDeviceForceReadEepromCfg", 258, "ReadEepromConfirmMessage", "ReadEepromSuccess"),
                ("btnDeviceSaveConfigEEPROM", 256, "SaveEepromConfirmMessage", "SaveEepromSuccess"),
            })
            {
                dialogs.Shown.Clear();
                Click(module, button);
                await Ui.Until(() => dialogs.Shown.Count == 2);
                Assert.Contains(S(confirm), dialogs.Shown[0]);
                Assert.Contains(S(done), dialogs.Shown[1]);
                Assert.True(Coil(sim, (ushort)coil), button);
            }

            // Acknowledge: no question, a short note in the footer.
            dialogs.Shown.Clear();
            var info = module.Controls.Find("shellInfo", true).Single();
            // The click on button1 sets coil 255, shows no box and only updates the footer text.
            Click(module, "button1");
            await Ui.Until(() => info.Text == ChromeText.Get("CommandSent"));
            Assert.True(Coil(sim, 255));
            Assert.Empty(dialogs.Shown);

            // Restart: live off, the reset word written, the module waits for the device.
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            // Live was ticked just before, so the test can check that the restart turns it off.
            Click(module, "btnDeviceReset");
            // The badge's busy flag shows the module is waiting for the device to come back.
            await Ui.Until(() => Ui.Field<bool>(Badge(module), "_busy"));
            Assert.Contains(S("ResetDeviceConfirmMessage"), Assert.Single(dialogs.Shown));
            Assert.Equal(ChromeText.Get("Restarting"), Ui.Field<string>(Badge(module), "_busyText"));
            Assert.False(F<CheckBox>(module, "cbLiveUpdate").Checked);
            Assert.Equal(new ushort[] { 0xDEAD }, Registers(sim, 8, 1));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void EepromBackup_WritesTheDeviceEepromToAHexFile()
    {
        using var sim = Sim();
        string file = Path.Combine(_dir, "eeprom.hex");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            // Yes answers the question, and the given path is the file the save dialog returns.
            using var dialogs = new Boxes(DialogResult.Yes, file);
            Click(module, "btnBackupEEPROMToHex");
            await Ui.Until(() => dialogs.Shown.Count == 1, 90);
            Assert.Contains(S("EepromBackupSuccessMessage"), dialogs.Shown[0]);
            Modules.Close(main, module);
        });
        // HR3500-4011 as 64 records of 16 bytes at 0x1E000, each register low byte first.
        string[] lines = File.ReadAllLines(file);
        // There is one extended-address line, 64 data lines and one end-of-file line. 64 records
        // of 16 bytes make 1024 bytes, which is 512 registers: HR3500 to HR4011.
        Assert.Equal(66, lines.Length);
        // The extended linear address record sets the upper address bits to 0x0001, so the data
        // records' 0xE000 addresses land at 0x1E000.
        Assert.Equal(":020000040001F9", lines[0]);
        Assert.Equal(Record(0, 0xE000, Encoding.ASCII.GetBytes("MULTINV5").Concat(new byte[8]).ToArray()), lines[1]);
        // The last data record sits at 0xE000 + 63 × 16 = 0xE3F0.
        Assert.Equal(Record(0, 0xE3F0, new byte[16]), lines[64]);
        Assert.Equal(":00000001FF", lines[65]);
    }

    [Fact]
    public void EepromRestore_WritesTheHexRecordsIntoTheEepromImage_AndRefusesABadFile()
    {
        using var sim = Sim();
        byte[] data = Enumerable.Range(0, 16).Select(i => (byte)(0xA0 + i)).ToArray();
        // The good file carries 16 + 4 + 3 = 23 data bytes. They fill HR3500-3507, then 0x0201 and
        // 0x0403 from the second record; 0x0605 and 0x0007 come from the third; and HR3512 is left
        // untouched at 0.
        string good = Write("eeprom.hex", Record(4, 0, 0x00, 0x01), Record(0, 0xE000, data), Record(0, 0xE010, 1, 2, 3, 4), Record(0, 0xE014, 5, 6, 7), Record(1, 0));
        string bad = Write("bad.hex", Record(4, 0, 0x00, 0x01), Record(0, 0xE000, 1, 2).Substring(0, 13) + "00", Record(1, 0));
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            using (var dialogs = new Boxes(DialogResult.Yes, good))
            {
                Click(module, "btnRestoreEEPROMFromHex");
                await Ui.Until(() => dialogs.Shown.Count == 1);
                Assert.Contains(S("EepromRestoreSuccessMessage"), dialogs.Shown[0]);
            }
            // Records are packed from HR3500 in file order; the odd last byte fills a register's low half.
            Assert.Equal(new ushort[] { 0xA1A0, 0xA3A2, 0xA5A4, 0xA7A6, 0xA9A8, 0xABAA, 0xADAC, 0xAFAE, 0x0201, 0x0403, 0x0605, 0x0007, 0 }, Registers(sim, 3500, 13));

            // Ticking live before the failing restore lets the test check that polling is handed
            // back afterwards.
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            using (var dialogs = new Boxes(DialogResult.Yes, bad))
            {
                Click(module, "btnRestoreEEPROMFromHex");
                await Ui.Until(() => dialogs.Shown.Count == 1);
                // The error text names the failing line, 2, and the checksum reason, and it is
                // wrapped in the module's restore error message.
                string invalid = string.Format(ChromeText.Get("HexInvalid"), 2, ChromeText.Get("HexReasonChecksum"));
                Assert.Contains(string.Format(S("EepromRestoreErrorMessage"), invalid), dialogs.Shown[0]);
            }
            // The failed restore hands live polling back to the ticked box.
            await Ui.Until(() => Ui.Field<System.Timers.Timer>(F<object>(module, "_viewModel"), "_statusPollingTimer").Enabled, 5);
            // Unticking stops polling before the module closes.
            F<CheckBox>(module, "cbLiveUpdate").Checked = false;
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void NewOpenSaveAndSaveAs_KeepTheConfigurationInFiles()
    {
        string first = Path.Combine(_dir, "genset.bin"), second = Path.Combine(_dir, "copy.bin");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            await Page(module, 1);
            var name = F<TextBox>(module, "tbRPMName");
            name.Text = "Genset";
            using (var dialogs = new Boxes(DialogResult.Yes, first))
            {
                // With no current file, Save falls through to asking for a path, which Boxes
                // supplies.
                Click(module, "btnSaveToFile");   // no file yet: Save asks for one
                await Ui.Until(() => dialogs.Shown.Count == 1);
                Assert.Contains(S("SaveSuccessMessage"), dialogs.Shown[0]);
            }
            // The label shows only the file name, not its folder.
            Assert.Equal("genset.bin", F<Label>(module, "lblCurrentFile").Text);
            Assert.DoesNotContain("*", module.Text);   // saved: no longer marked changed
            string json = File.ReadAllText(first);
            // The file is JSON and records the firmware version of the current target.
            Assert.Contains("\"Version\": \"5.7\"", json);
            Assert.Contains("\"Genset\"", json);

            using (var dialogs = new Boxes())
            {
                Click(module, "btnNew");
                await Task.Delay(200);
                // Each recorded box text is a title, a newline, then the message. Splitting once
                // at the first newline drops the title, so both messages are compared exactly.
                Assert.Equal(new[] { S("NewConfigConfirmMessage"), S("NewConfigCompleteMessage") }, dialogs.Shown.Select(s => s.Split(new[] { '\n' }, 2)[1]));
            }
            await Task.Delay(200);
            // New restores the firmware defaults and clears the current file.
            Assert.Equal("Engine 0", name.Text);
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);

            using (var dialogs = new Boxes(DialogResult.Yes, first))
            {
                Click(module, "btnLoadFromFile");
                await Ui.Until(() => dialogs.Shown.Count == 1);
                Assert.Contains(S("LoadSuccessMessage"), dialogs.Shown[0]);
            }
            await Task.Delay(200);
            Assert.Equal("Genset", name.Text);
            // A file just loaded counts as unchanged.
            Assert.DoesNotContain("*", module.Text);

            using (var dialogs = new Boxes(DialogResult.Yes, second))
            {
                Menu(module, "saveAsToolStripMenuItem").PerformClick();
                await Ui.Until(() => dialogs.Shown.Count == 1);
            }
            Assert.Equal("copy.bin", F<Label>(module, "lblCurrentFile").Text);
            // Save As writes content identical to Save and makes the new file current.
            Assert.Equal(json, File.ReadAllText(second));

            // A file that does not load leaves the open file current, so Save cannot overwrite it.
            string broken = Path.Combine(_dir, "broken.bin");
            File.WriteAllText(broken, "{ not json");
            using (var dialogs = new Boxes(DialogResult.OK, broken))
            {
                Click(module, "btnLoadFromFile");
                // Waits for the load error box, matched by its text up to the first placeholder,
                // since the reason filled in after it varies.
                await dialogs.Answered(S("LoadErrorMessage").Split('{')[0]);
            }
            // The failed load keeps copy.bin current, so a later Save still writes to the file
            // that was really loaded.
            Assert.Equal("copy.bin", F<Label>(module, "lblCurrentFile").Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Close_AsksAboutUnsavedChanges_CancelKeepsTheModule_YesSaves()
    {
        string file = Path.Combine(_dir, "closing.bin");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            await Page(module, 2);
            // Changing digital channel 0's contact type is enough to mark the configuration
            // changed.
            F<ComboBox>(module, "cbDigContactType").SelectedIndex = 1;
            Assert.EndsWith("*", module.Text);
            using (var dialogs = new Boxes(DialogResult.Cancel))
            {
                // Cancel on the unsaved-changes question keeps the module open; the single box
                // proves nothing else was asked.
                Menu(module, "salirToolStripMenuItem").PerformClick();
                Assert.Contains(ChromeText.Get("UnsavedChangesMessage"), Assert.Single(dialogs.Shown));
            }
            Assert.False(module.IsDisposed);
            // Yes saves to the given path before closing, so after Close the module is disposed
            // and the file exists.
            using (new Boxes(DialogResult.Yes, file)) module.Close();
            Assert.True(module.IsDisposed);
            string json = File.ReadAllText(file);
            Assert.Contains("\"Name\": \"DI_Ch0_Type\"", json);
            // Within one JSON object, meaning no "}" in between, the DI_Ch0_Type entry must be
            // followed by a Value of 1.
            Assert.Matches("\"Name\": \"DI_Ch0_Type\",[^}]*\"Value\": 1", json);
            // Main's own closing is answered Yes, then main is disposed, because this test opened
            // it without a device.
            using (new Boxes(DialogResult.Yes)) main.Close();
            main.Dispose();
        });
    }

    [Fact]
    public void ChooseTargetFirmware_MigratesTheConfiguration_AndAFileOfTheOtherVersionIsAdapted()
    {
        string file = Path.Combine(_dir, "v57.bin");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            Assert.Equal("*" + V57 + "|" + V51, FirmwareMenuText(module));
            await Page(module, 1);
            F<TextBox>(module, "tbRPMName").Text = "Genset";
            // Calls the module's private SaveConfigurationAsync by name, writing a 5.7 file
            // without going through the Save dialog. The returned object is cast to Task and
            // awaited.
            using (new Boxes()) await (Task)Ui.Call(module, "SaveConfigurationAsync", file)!;   // the 5.7 file, as Save writes it

            using (var dialogs = new Boxes())
            {
                // Entry 1 is the V5.1-V5.6 range.
                Menu(module, "firmwareToolStripMenuItem").DropDownItems[1].PerformClick();
                await Ui.Until(() => dialogs.Shown.Count == 2);
                Assert.Contains(string.Format(S("FirmwareSwitchConfirmMessage"), "V5.1-V5.6"), dialogs.Shown[0]);
                // The second box lists migrated items on indented lines, with _MBS_Address among
                // them. Carriage returns are removed so CRLF and LF texts compare alike.
                Assert.Contains(S("FirmwareMigratedLabel") + "\n  _MBS_Address", dialogs.Shown[1].Replace("\r", ""));
            }
            await Task.Delay(200);
            Assert.Equal(V57 + "|*" + V51, FirmwareMenuText(module));
            Assert.Equal("Genset", F<TextBox>(module, "tbRPMName").Text);
            // A migration counts as an unsaved change.
            Assert.EndsWith("*", module.Text);

            using (var dialogs = new Boxes(DialogResult.Yes, file))
            {
                Click(module, "btnLoadFromFile");
                await Ui.Until(() => dialogs.Shown.Count == 2);
                Assert.Contains(S("LoadSuccessMessage"), dialogs.Shown[0]);
                // Loading the 5.7 file while V5.1 is the target reports success and then says the
                // file was adapted to the target range.
                Assert.Contains(string.Format(S("FirmwareFileMigratedMessage"), "5.7", "V5.1-V5.6"), dialogs.Shown[1]);
            }
            Assert.Equal("Genset", F<TextBox>(module, "tbRPMName").Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void UpdateFirmware_FlashesTheHexFile_AndTheModuleFollowsTheNewFirmware()
    {
        // A 32-byte image holding 0 to 31 at address 0, with the upper address set to zero by the
        // type 4 record.
        string hex = Write("multin-5.7.hex", Record(4, 0, 0x00, 0x00), Record(0, 0x0000, Enumerable.Range(0, 32).Select(i => (byte)i).ToArray()), Record(1, 0));
        string flash = Path.Combine(_dir, "flash.bin");
        // The simulator reports 0x0510 until it boots again, and the last check reads the flashed
        // bytes back from the file named here.
        using var sim = Sim("0x0510", "--boot-sid", "0x0570", "--boot-image", flash);
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            var button = (Button)module.Controls.Find("shellFirmware", true).Single();
            Assert.True(button.Enabled);
            using (var dialogs = new Boxes(DialogResult.Yes, hex))
            {
                button.PerformClick();
                await Ui.Until(() => dialogs.Shown.Count == 2, 60);
                Assert.Contains(string.Format(ChromeText.Get("FwConfirm"), "Multin", "multin-5.7.hex"), dialogs.Shown[0]);
                // The done message names the SID the device reports after the flash.
                Assert.Contains(string.Format(ChromeText.Get("FwDone"), "SID 0x0570"), dialogs.Shown[1]);
            }
            // The badge follows the new firmware once the device answers again.
            await Ui.Until(() => Ui.Field<string>(Badge(module), "_detail") == "V5.7-V5.8");
            Assert.Equal("*" + V57 + S("FirmwareDetectedSuffix") + "|" + V51, FirmwareMenuText(module));
            Modules.Close(main, module);
        });
        // This runs after Ui.Run returns, so the flash has finished; only the image's first 32
        // bytes are compared.
        Assert.Equal(Enumerable.Range(0, 32).Select(i => (byte)i), File.ReadAllBytes(flash).Take(32));
    }

    [Fact]
    public void LiveView_ShowsTheChosenChannelsReadings_OnThePagesAndTheLiveTiles()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            var tabs = F<TabControl>(module, "tabConfig");
            await Page(module, 1);
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            // Ticking live starts polling, and the RPM label fills once a reading arrives.
            await Ui.Until(() => F<Label>(module, "lblRPMs").Text == "1500");
            Assert.Equal(S("StatusRPMRunning"), F<Label>(module, "lblRPMStatus").Text);
            Assert.Equal(S("StatusRPM_OS_Normal"), F<Label>(module, "lblRPMStatusOS").Text);
            F<ComboBox>(module, "cbRPMSelectedChannel").SelectedIndex = 1;
            await Ui.Until(() => F<Label>(module, "lblRPMStatus").Text == S("StatusRPMOff"));

            await Page(module, 3);
            F<ComboBox>(module, "cbAnaSelectedChannel").SelectedIndex = 1;
            // The expected text is formatted with "F2" in the current culture, so the decimal
            // separator matches the label's.
            await Ui.Until(() => F<Label>(module, "lblAnaValue").Text == 88.5.ToString("F2"));
            Assert.Equal(S("StatusAlarmNACK"), F<Label>(module, "lblAnaStatus").Text);
            await Page(module, 2);
            await Ui.Until(() => F<Label>(module, "lblDigStatus").Text == S("StatusAlarmNACK"));
            Assert.Equal("1", F<Label>(module, "lblDigValue").Text);
            await Page(module, 0);
            // Page 0 shows the communication counters.
            await Ui.Until(() => F<TextBox>(module, "cntrMB_OK").Text == "42");
            // New replaces the model: the readings follow the device right after.
            using (new Boxes()) Click(module, "btnNew");   // rebinds to the new model before it returns
            // New replaces the model, and the counter must fill again from the device.
            await Ui.Until(() => F<TextBox>(module, "cntrMB_OK").Text == "42");

            tabs.SelectedTab = tabs.TabPages["tabLive"];
            // Tiles are keyed by AccessibleName; ToDictionary throws if two tiles share a name.
            var tiles = All(tabs.SelectedTab).Where(c => c.GetType().Name == "TileView").ToDictionary(c => c.AccessibleName);
            // 4 RPM, 8 analog and 16 digital channels each get one tile.
            Assert.Equal(4 + 8 + 16, tiles.Count);
            await Ui.Until(() => tiles["Engine 0"].Text == LiveValues.Fmt(1500, 0, "rpm"));
            Assert.Equal(S("StatusRPMRunning"), Ui.Field<string>(tiles["Engine 0"], "_detail"));
            Assert.Equal(LiveValues.Fmt(88.5, 1, ""), tiles["Analog 1"].Text);
            // The analog reading that raised the alarm status on its page also shows Alarm
            // severity on its tile.
            Assert.Equal(LiveSeverity.Alarm, Ui.Field<LiveSeverity>(tiles["Analog 1"], "_severity"));
            Assert.Equal(new[] { ChromeText.Get("On"), ChromeText.Get("Off") }, new[] { tiles["Digital 0"].Text, tiles["Digital 1"].Text });
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Language_ReopensTheModuleInSpanishAndBack()
    {
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            Menu(module, "spanishToolStripMenuItem").PerformClick();
            // A language change replaces the module form, so the test waits until main's active
            // form is a different one.
            await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != module);
            var spanish = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
            Assert.True(module.IsDisposed);
            Assert.True(Menu(spanish, "spanishToolStripMenuItem").Checked);
            Assert.Equal("Entradas analógicas", F<TabPage>(spanish, "tabPageAnalog").Text);
            Assert.Equal("Motor 1", F<ComboBox>(spanish, "cbRPMSelectedChannel").Items[1]);
            Assert.Equal("NO USADO", F<ComboBox>(spanish, "cbRPMAlarmRelay").Text);
            // Answering No leaves the fields as they are; the single box shows its Spanish text.
            using (var dialogs = new Boxes(DialogResult.No))
            {
                Click(spanish, "btnNew");
                Assert.Contains("Esta acción restablecerá todos los campos", Assert.Single(dialogs.Shown));
            }

            Menu(spanish, "englishToolStripMenuItem").PerformClick();
            await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != spanish);
            var english = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
            Assert.Equal("Analog inputs", F<TabPage>(english, "tabPageAnalog").Text);
            // The choice is saved in the user settings, which Dispose resets.
            Assert.Equal("en-US", Settings.Default.UserLanguage);
            Modules.Close(main, english);
        });
    }

    [Fact]
    public void HelpPanelAndAbout()
    {
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            var panel = module.Controls.Find("evtenexHelpPanel", true).Single();
            Menu(module, "showHelpPanelToolStripMenuItem").PerformClick();
            Assert.True(panel.Visible);
            Assert.True(Menu(module, "showHelpPanelToolStripMenuItem").Checked);
            await Page(module, 3);
            // OnMouseEnter is protected, so it is invoked by reflection to stand in for hovering
            // over the field.
            typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)!
                .Invoke(F<NumericUpDown>(module, "nudAnaADCUp"), new object[] { EventArgs.Empty });
            // Some control in the help panel now shows that field's help text.
            Assert.Contains(S("Help_nudAnaADCUp"), All(panel).Select(c => c.Text));

            using (var dialogs = new Boxes())
            {
                Menu(module, "acercaDeToolStripMenuItem").PerformClick();
                Assert.Contains(string.Format(ChromeText.Get("AboutTitle"), "Evtenex Multin V5"), Assert.Single(dialogs.Shown));
            }
            Modules.Close(main, module);
        });
    }

    // ---- the rules ----

    [Fact]
    public void OfflineReadWriteAndCommands_AreRefusedWithTheirTexts()
    {
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            using var dialogs = new Boxes();
            // The handlers are called by name with a null sender, as the buttons would call them.
            Ui.Call(module, "btnReadFromDevice_Click", null, EventArgs.Empty);
            Ui.Call(module, "btnWriteAllToDevice", null, EventArgs.Empty);
            Ui.Call(module, "btnDeviceForceDefaults_Click", null, EventArgs.Empty);
            // Three calls produce four boxes. Box 2 is not checked; box 3 holds the command's
            // result.
            await Ui.Until(() => dialogs.Shown.Count == 4);
            Assert.Equal(S("ConnectionErrorTitle") + "\n" + S("OfflineReadError"), dialogs.Shown[0]);
            Assert.Equal(S("ConnectionErrorTitle") + "\n" + S("OfflineWriteError"), dialogs.Shown[1]);
            // The command error wraps the offline text inside the command-failed message, under a
            // different title from the read and write errors.
            Assert.Equal(S("CommunicationErrorTitle") + "\n" + string.Format(S("CommandFailedMessage"), S("OfflineCommandError")), dialogs.Shown[3]);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void EveryFirmwareBindsEveryInput_AndThePagesShowThemAllWithoutOverlap()
    {
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            var tabs = F<TabControl>(module, "tabConfig");
            var pages = new[] { "tabPageGenerales", "tabPageRPMs", "tabPageDigital", "tabPageAnalog" }.Select(n => F<TabPage>(module, n)).ToList();
            foreach (int version in new[] { 0, 1 })
            {
                // The second round switches to V5.1 through the menu, with its boxes swallowed,
                // and then waits for the rebind.
                if (version == 1)
                    using (new Boxes()) { Menu(module, "firmwareToolStripMenuItem").DropDownItems[1].PerformClick(); await Task.Delay(300); }
                foreach (var page in pages)
                {
                    tabs.SelectedTab = page;
                    await Task.Delay(50);
                    // Unnamed inputs and nudGrallocalORSLenght are skipped. Each input must be
                    // enabled, or be a read-only text box, and must have a binding. Channel
                    // choosers, with "Selected" in their name, count as bound:
                    // cbRPMSelectedChannel with 0 bindings gives 0 + 1 > 0.
                    foreach (var input in All(page).Where(c => c is NumericUpDown or ComboBox or CheckBox or TextBox && c.Name is not ("" or "nudGrallocalORSLenght")))
                        Assert.True((input.Enabled || input is TextBox { ReadOnly: true }) && input.DataBindings.Count + (input.Name.Contains("Selected") ? 1 : 0) > 0, $"{page.Name}/{input.Name}");
                }
            }
            // The layout check covers each page and each group box found inside it.
            foreach (var parent in pages.Cast<Control>().Concat(pages.SelectMany(p => All(p).OfType<GroupBox>())))
            {
                // Only visible children are checked, and label84 is left out.
                var shown = parent.Controls.Cast<Control>().Where(c => c.Visible && c.Name != "label84").ToList();
                foreach (var a in shown)
                {
                    // Each visible child must lie wholly inside its parent's client area.
                    Assert.True(parent.ClientRectangle.Contains(a.Bounds), $"{a.Name} outside {parent.Name}");
                    // The ordinal name order visits each pair once, so each overlap is reported a
                    // single time.
                    foreach (var b in shown.Where(b => b != a && string.CompareOrdinal(a.Name, b.Name) < 0))
                        Assert.False(a.Bounds.IntersectsWith(b.Bounds), $"{a.Name} overlaps {b.Name}");
                }
            }
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Texts_BothLanguagesHoldEveryKeyWithThePlaceholdersItsCallPasses()
    {
        // The neutral resource set stands for English; with tryParents false, nothing from other
        // cultures enters it.
        var english = Strings.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, false)!.Cast<System.Collections.DictionaryEntry>()
            .ToDictionary(e => (string)e.Key, e => (string)e.Value!);
        // ResourceSet.GetString returns null for a key the Spanish set lacks, and Holes then
        // throws on null. So a missing Spanish key fails the test too.
        var spanish = Strings.GetResourceSet(new System.Globalization.CultureInfo("es-UY"), true, true)!;
        // Collects the distinct {name} placeholders, sorted and joined by commas. For example,
        // "{1} of {0} {0}" gives "{0},{1}".
        string Holes(string s) => string.Join(",", System.Text.RegularExpressions.Regex.Matches(s, @"\{\w+\}").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).Distinct().OrderBy(h => h));
        // The count pins the English key set, so adding or removing a text means updating this
        // number.
        Assert.Equal(152, english.Count);
        foreach (var entry in english)
            Assert.True(Holes(entry.Value) == Holes(spanish.GetString(entry.Key)!), entry.Key);
        // These formats are filled with exactly one argument, so each must hold {0} and nothing
        // else.
        foreach (var key in new[] { "LoadErrorMessage", "SaveErrorMessage", "CommandFailedMessage", "EepromBackupErrorMessage", "EepromRestoreErrorMessage", "FirmwareSwitchConfirmMessage" })
            Assert.Equal("{0}", Holes(english[key]));
        Assert.Equal("{0},{1}", Holes(english["FirmwareMismatchWriteMessage"]));
        // The offline errors are shown as they are, so they must hold no placeholder.
        foreach (var key in new[] { "OfflineReadError", "OfflineWriteError", "OfflineCommandError" })
            Assert.Equal("", Holes(english[key]));
    }
}
