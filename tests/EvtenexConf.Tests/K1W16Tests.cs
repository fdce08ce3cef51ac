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
/// The K1W16 module (009) opened from its tile in the program, against DeviceSim playing a K1W16 with firmware 3.4
/// (stubs/DeviceSim/k1w16.json: BID 0x1201, SID 837), and the rules its jobs rest on.
/// </summary>
public class K1W16Tests : IDisposable
{
    /// <summary>
    /// Climbs five folders up from the test output folder to the repository's stubs folder. Sim
    /// passes this file to every DeviceSim it starts as --values.
    /// </summary>
    static readonly string Values = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/k1w16.json");
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so each test gets its own empty
    /// folder, and Dispose removes it.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-k1w16-" + Guid.NewGuid().ToString("N"));

    // The live switch stays off unless a test ticks it, so polling does not queue behind each job's requests.
    public K1W16Tests()
    {
        Directory.CreateDirectory(_dir);
        // The setting is static and reaches every module opened after this line, which is why
        // Dispose switches it back on.
        LiveUpdateSetting.Enabled = false;
    }

    public void Dispose()
    {
        // Restores the state later test classes expect. Settings.Default.Reset also drops the
        // port, the packet delay and the language that a test here may have changed.
        LiveUpdateSetting.Enabled = true;
        Settings.Default.Reset();
        // A folder that cannot be deleted, for example because a file in it is still open, is
        // ignored so cleanup never fails a test.
        try { Directory.Delete(_dir, true); } catch { }
    }

    static DeviceSim Sim(params string[] more) => new(new[] { "--values", Values }.Concat(more).ToArray());

    /// <summary>Connects the program to the device and opens the K1W16 tile.</summary>
    static async Task<(FrmMain Main, Form Module)> OpenAsync(DeviceSim sim)
    {
        // The tile is looked up by its Name, so this must match the name of the K1W16 button in
        // the main window exactly.
        var opened = await Modules.OpenAsync(sim, "btnK1W16");
        Settings.Default.DelayBetweenPackets = 0;   // the program keeps its 300 ms floor between TCP requests
        await Task.Delay(200);                      // the module rebinds on a posted notification
        return opened;
    }

    /// <summary>Opens the K1W16 tile with no device connected.</summary>
    static Task<(FrmMain Main, Form Module)> OpenOfflineAsync() => Modules.OpenOfflineAsync("btnK1W16");

    /// <summary>
    /// F reads a field of any visibility by name. A wrong name fails with a NullReferenceException
    /// from the missing FieldInfo, not with a clear message.
    /// </summary>
    static T F<T>(Form module, string name) => Ui.Field<T>(module, name);
    static void Click(Form module, string button) => F<Button>(module, button).PerformClick();
    static ToolStripMenuItem Menu(Form module, string item) => F<ToolStripMenuItem>(module, item);
    /// <summary>The plugin assembly, as the program loads it from its Plugins folder.</summary>
    static Assembly Plugin => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "K1W16V3")
        ?? Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Plugins", "K1W16V3.dll"));

    /// <summary>A text of the module's own resources, in the current language.</summary>
    static string S(string key) => ((System.Resources.ResourceManager)Plugin.GetType("K1W16V3.Strings")!
        .GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null)!).GetString(key)!;

    /// <summary>
    /// Opens a new connection for each call and reads unit 1, the same unit the program writes to,
    /// so a test sees exactly what the program sent.
    /// </summary>
    static ushort[] Registers(DeviceSim sim, ushort address, ushort count)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        return ModbusIpMaster.CreateIp(client).ReadHoldingRegisters(1, address, count);
    }

    /// <summary>
    /// Works like Registers, but reads coils, blocking on the async call so it can be used from
    /// both synchronous and async test code.
    /// </summary>
    static bool[] Coils(DeviceSim sim, ushort address, ushort count)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        return ModbusIpMaster.CreateIp(client).ReadCoilsAsync(1, address, count).GetAwaiter().GetResult();
    }

    /// <summary>One Intel HEX record with its checksum.</summary>
    static string Record(int type, int address, params byte[] data)
    {
        // Builds the record as count, address high byte, address low byte, type, then the data.
        // The (byte) casts keep only the low 16 bits of the address. The checksum is the two's
        // complement of the byte sum, so all bytes add up to 0 modulo 256. Example: Record(4, 0,
        // 0x00, 0x01) sums 2+4+1 = 7, and -7 & 0xFF = 0xF9, which gives ":020000040001F9".
        var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
        bytes.AddRange(data);
        bytes.Add((byte)(-bytes.Sum(b => b) & 0xFF));
        return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
    }

    /// <summary>
    /// Ends every line, the last one included, with CRLF and returns the full path so it can be
    /// handed to Boxes as the file to pick.
    /// </summary>
    string Write(string name, params string[] lines)
    {
        string path = Path.Combine(_dir, name);
        File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
        return path;
    }

    /// <summary>
    /// Gives each firmware item its text, with "*" in front of the checked one, and joins the items
    /// with "|". A whole menu state can then be compared in one assertion.
    /// </summary>
    static string FirmwareMenuText(Form module) => string.Join("|",
        Menu(module, "firmwareToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().Select(i => (i.Checked ? "*" : "") + i.Text));

    /// <summary>
    /// Find searches all nested controls. Single throws unless the module holds exactly one control
    /// with this name.
    /// </summary>
    static Control Badge(Form module) => module.Controls.Find("shellBadge", true).Single();

    // ---- the jobs ----

    [Fact]
    public void Tile_OpensWithTheConnectedDevicesFirmware_DisconnectConnectAndComSettings()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            Assert.Equal("V3.4", Ui.Field<string>(Badge(module), "_detail"));
            Assert.Equal((ushort)837, Ui.Field<ushort>(Badge(module), "_sid"));
            // Both firmware versions are listed; the version the device reported is checked and
            // carries the detected suffix.
            Assert.Equal("V3.5  (0x0350)|*V3.4  (0x0345, 0x0346, 0x0347)" + S("FirmwareDetectedSuffix"), FirmwareMenuText(module));
            // The 3.4 defaults are bound; 3.4 has no latching alarms, so that box is off.
            Assert.Equal(3, F<NumericUpDown>(module, "nudGralTdisplay").Value);
            Assert.Equal("Temp 1", F<TextBox>(module, "tb1WName").Text);
            Assert.False(F<CheckBox>(module, "cbGralAlarmLatching").Enabled);
            Assert.False(F<Label>(module, "lblGralAlarmLatching").Enabled);
            Assert.True(F<GroupBox>(module, "gbLiveCommands").Enabled);
            Assert.False(F<Button>(module, "buttonSettings").Enabled);

            // Cancel answers every box below. That closes the Com. settings dialog unchanged and
            // dismisses the connection error.
            using var dialogs = new Boxes(DialogResult.Cancel);
            Click(module, "buttonDisconnect");
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            Assert.False(F<GroupBox>(module, "gbLiveCommands").Enabled);
            Assert.False(Ui.Field<bool>(Badge(module), "_online"));
            Click(module, "buttonSettings");
            // The settings dialog must be the only box so far, and its text must include the
            // loopback address the program connects to.
            Assert.Contains("127.0.0.1", Assert.Single(dialogs.Shown));

            Click(module, "buttonConnect");
            await Ui.Until(() => F<Button>(module, "buttonDisconnect").Enabled);
            Assert.True(F<GroupBox>(module, "gbLiveCommands").Enabled);
            Assert.True(Ui.Field<bool>(Badge(module), "_online"));

            // A device that no longer answers: the connect is reported with the link's status.
            Click(module, "buttonDisconnect");
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            sim.Dispose();
            Click(module, "buttonConnect");
            // The second box is the connection error.
            await Ui.Until(() => dialogs.Shown.Count == 2);
            // Split('{')[0] keeps only the message text before its first placeholder, because the
            // rest holds the link's status, which varies.
            Assert.StartsWith(ChromeText.Get("Error") + "\n" + ChromeText.Get("ConnectionFailed").Split('{')[0], dialogs.Shown[1]);
            Assert.False(F<GroupBox>(module, "gbLiveCommands").Enabled);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void ReadFromDevice_ShowsTheDeviceSettings()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            // The default answer, Yes, accepts the confirmation question; the success box that
            // follows is closed the same way.
            using var dialogs = new Boxes();
            Click(module, "btnReadFromDevice");
            // Two boxes: the confirmation question, then the success message.
            await Ui.Until(() => dialogs.Shown.Count == 2);
            Assert.Contains(S("ReadConfirmMessage"), dialogs.Shown[0]);
            Assert.Contains(S("ReadSuccessMessage"), dialogs.Shown[1]);
            // The expected values come from k1w16.json and differ from the defaults, such as "Temp
            // 1", so they show that the read really replaced the model.
            Assert.Equal("Oil", F<TextBox>(module, "tb1WName").Text);
            Assert.Equal(85, F<NumericUpDown>(module, "nud1WHighAlarmLevel").Value);
            Assert.Equal(95, F<NumericUpDown>(module, "nud1WHighShutdownLevel").Value);
            Assert.Equal(-10, F<NumericUpDown>(module, "nud1WLowAlarmLevel").Value);
            // Choosing another channel rebinds the page's fields to that channel, which shows that
            // every channel was read, not just the first.
            F<ComboBox>(module, "cb1WSelectedChannel").SelectedIndex = 1;
            Assert.Equal("Water", F<TextBox>(module, "tb1WName").Text);
            Assert.Equal("Press 1", F<TextBox>(module, "tbAnaName").Text);
            Assert.Equal(80, F<NumericUpDown>(module, "nudAnaHighAlarm").Value);
            Assert.Equal(12005, F<NumericUpDown>(module, "nudAnaADCUp").Value);
            F<ComboBox>(module, "cbDigitalSelectedChannel").SelectedIndex = 1;
            Assert.Equal("Door 2", F<TextBox>(module, "tbDigName").Text);
            Assert.Equal(1, F<ComboBox>(module, "cbDigContactType").SelectedIndex);
            // A read from the device does not tie the configuration to a file, so the label keeps
            // the new-file text.
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void SendToDevice_WritesTheSettingsAndCommitsThemToEeprom()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            F<CheckBox>(module, "cbGralAutoDetectSensors").Checked = false;
            F<TabControl>(module, "tabConfig").SelectedIndex = 1;   // a user edits what the page shows
            F<TextBox>(module, "tb1WName").Text = "Stack";
            F<NumericUpDown>(module, "nud1WHighAlarmLevel").Value = 80;
            F<NumericUpDown>(module, "nud1WOffset").Value = -0.5m;
            // The trailing "*" in the title marks unsaved changes; it shows the edits reached the
            // model.
            Assert.EndsWith("*", module.Text);
            using var dialogs = new Boxes();
            Click(module, "btnSendConfigToDevice");
            await Ui.Until(() => dialogs.Shown.Count == 2);
            Assert.Contains(S("WriteConfirmMessage"), dialogs.Shown[0]);
            Assert.Contains(S("WriteSuccessMessage"), dialogs.Shown[1]);

            // Channel 1: name (10 ASCII bytes, first in the low byte), ..., offset in tenths, levels in degrees.
            ushort[] channel = Registers(sim, 1000, 17);
            // Each channel takes 17 registers from 1000, so channel 3 starts at 1000 + 2 × 17 =
            // 1034. BitConverter returns the low byte first on a little-endian machine, which
            // matches the name layout described above.
            Assert.Equal("Stack", Encoding.ASCII.GetString(channel.Take(5).SelectMany(BitConverter.GetBytes).ToArray()).TrimEnd('\0'));
            // The offset -0.5 is stored in tenths as -5, which the register holds as two's
            // complement 0xFFFB.
            Assert.Equal(unchecked((ushort)-5), channel[11]);
            // Channel 3's name is shorter than the device's "Exhaust L": padded, it reads back exactly.
            Assert.Equal("Temp 3", Encoding.ASCII.GetString(Registers(sim, 1034, 5).SelectMany(BitConverter.GetBytes).ToArray()).TrimEnd('\0'));
            // Index 14 of the channel block holds the edited high alarm level, 80, in whole
            // degrees.
            Assert.Equal(new ushort[] { 72, 80 }, channel.Skip(13).Take(2));
            // After the auto-detect box was cleared, register 20 is expected to read 0.
            Assert.Equal(new ushort[] { 0 }, Registers(sim, 20, 1));
            Assert.True(Coils(sim, 0x0100, 1)[0]);   // committed to EEPROM
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void LiveStatus_ShowsTheReadingsOnTheChannelPagesAndTheLiveTiles()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            var tabs = F<TabControl>(module, "tabConfig");
            tabs.SelectedIndex = 1;
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            // The label and the expected text both format with the culture Ui.Run set, en-US, so
            // "20.50" is compared.
            await Ui.Until(() => F<Label>(module, "lbl1WValue").Text == 20.5.ToString("F2"));
            Assert.Equal(S("StatusNormal"), F<Label>(module, "lbl1WStatus").Text);
            Assert.Equal("1000", F<Label>(module, "lbl1WDSCntrOK").Text);
            // New replaces the model: the readings follow the device right after.
            using (new Boxes()) Click(module, "btnNew");   // rebinds to the new model before it returns
            // Without the rebind to the new model, the label would stop following the device after
            // New.
            await Ui.Until(() => F<Label>(module, "lbl1WValue").Text == 20.5.ToString("F2"));
            F<ComboBox>(module, "cb1WSelectedChannel").SelectedIndex = 2;
            await Ui.Until(() => F<Label>(module, "lbl1WStatus").Text == S("StatusAlarmNACK"));
            Assert.Equal(22.5.ToString("F2"), F<Label>(module, "lbl1WValue").Text);

            tabs.SelectedTab = tabs.TabPages["tabLive"];
            // The tiles are keyed by AccessibleName. ToDictionary throws if two tiles share a
            // name, so that is checked along the way.
            var tiles = All(tabs.SelectedTab).Where(c => c.GetType().Name == "TileView").ToDictionary(c => c.AccessibleName);
            Assert.Equal(20, tiles.Count);
            // Waiting on the last temperature tile ensures a full poll has filled every tile
            // before the others are read.
            await Ui.Until(() => tiles["Temp 16"].Text == LiveValues.Fmt(35.5, 1, "°C"));
            Assert.Equal(new[] { LiveValues.Fmt(23.5, 1, "°C"), S("StatusReadErrorNACK") },
                new[] { tiles["Temp 4"].Text, Ui.Field<string>(tiles["Temp 4"], "_detail") });
            Assert.Equal(LiveSeverity.Alert, Ui.Field<LiveSeverity>(tiles["Temp 3"], "_severity"));
            Assert.Equal(LiveValues.Fmt(43.5, 1, ""), tiles["Analog 2"].Text);
            Assert.Equal(new[] { ChromeText.Get("On"), ChromeText.Get("Off") }, new[] { tiles["Input 1"].Text, tiles["Input 2"].Text });
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Walks the tree depth first, each parent before its children, in the same way as Boxes'
    /// Descendants.
    /// </summary>
    static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));

    [Fact]
    public void DeviceCommands_DefaultsEepromReloadSaveAckAndRestartReachTheDevice()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            using var dialogs = new Boxes();
            // Each entry gives a button, the coil it must set, and the resource keys of its
            // confirmation and success texts.
            foreach (var (button, coil, confirm, done) in new[]
            {
                ("btnDeviceForceDefaults", 0x0101, "ReadDefaultsConfirmMessage", "ReadDefaultsSuccess"),
                ("btnDeviceForceReadEepromCfg", 0x0102, "ReadEepromConfirmMessage", "ReadEepromSuccess"),
                ("btnDeviceSaveConfigEEPROM", 0x0100, "SaveEepromConfirmMessage", "SaveEepromSuccess"),
            })
            {
                // Clearing the list makes the count of 2 below refer to this button's boxes only.
                dialogs.Shown.Clear();
                Click(module, button);
                await Ui.Until(() => dialogs.Shown.Count == 2);
                Assert.Contains(S(confirm), dialogs.Shown[0]);
                Assert.Contains(S(done), dialogs.Shown[1]);
                // The button's name is the assertion message, so a failure names the command that
                // did not reach the device.
                Assert.True(Coils(sim, (ushort)coil, 1)[0], button);
            }

            // Acknowledge: no question, a short note in the footer.
            dialogs.Shown.Clear();
            var info = module.Controls.Find("shellInfo", true).Single();
            // "button1" is the acknowledge button named in the comment above.
            Click(module, "button1");
            await Ui.Until(() => info.Text == ChromeText.Get("CommandSent"));
            Assert.True(Coils(sim, 0x00FF, 1)[0]);
            // The acknowledge command shows no box, so the list cleared before it stays empty.
            Assert.Empty(dialogs.Shown);

            // Restart: live off, the reset word written, the module waits for the device.
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            Click(module, "btnDeviceReset");
            // The badge's busy flag shows the module is waiting for the device to come back.
            await Ui.Until(() => Ui.Field<bool>(Badge(module), "_busy"));
            // Only the restart confirmation is shown; no success box follows.
            Assert.Contains(S("ResetDeviceConfirmMessage"), Assert.Single(dialogs.Shown));
            Assert.Equal(ChromeText.Get("Restarting"), Ui.Field<string>(Badge(module), "_busyText"));
            Assert.False(F<CheckBox>(module, "cbLiveUpdate").Checked);
            // The restart writes this word to register 0x0032.
            Assert.Equal(new ushort[] { 0xDEAD }, Registers(sim, 0x0032, 1));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void EepromBackup_WritesTheDeviceEepromToAHexFile()
    {
        using var sim = Sim();
        // The path is handed to Boxes, which types it into the save dialog.
        string file = Path.Combine(_dir, "eeprom.hex");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            using var dialogs = new Boxes(DialogResult.Yes, file);
            Click(module, "btnBackupEEPROMToHex");
            // 60 seconds, because the backup reads the whole EEPROM window over Modbus.
            await Ui.Until(() => dialogs.Shown.Count == 1, 60);
            Assert.Contains(S("EepromBackupSuccessMessage"), dialogs.Shown[0]);
            Modules.Close(main, module);
        });
        // HR100-611 as 64 records of 16 bytes at 0x1E000, each register low byte first.
        string[] lines = File.ReadAllLines(file);
        // 66 lines: one extended address record, 64 data records and the end record. 64 × 16 =
        // 1024 bytes, which is 512 registers, HR100 to HR611.
        Assert.Equal(66, lines.Length);
        // An extended linear address of 0x0001 sets the upper 16 bits, so a record at 0xE000 lands
        // at 0x1E000.
        Assert.Equal(":020000040001F9", lines[0]);
        Assert.Equal(Record(0, 0xE000, 0x4B, 0x31, 0x57, 0x31, 0x36, 0x00, 0x02, 0x01, 0x04, 0x03, 0x06, 0x05, 0x08, 0x07, 0x5A, 0xA5), lines[1]);
        // The last data record sits at 0xE000 + 63 × 16 = 0xE3F0.
        Assert.Equal(Record(0, 0xE3F0, new byte[16]), lines[64]);
        Assert.Equal(":00000001FF", lines[65]);
    }

    [Fact]
    public void EepromRestore_WritesTheHexRecordsIntoTheEepromWindow_AndRefusesABadFile()
    {
        using var sim = Sim();
        byte[] data = Enumerable.Range(0, 16).Select(i => (byte)(0xA0 + i)).ToArray();
        // EEPROM byte n maps to register 100 + n / 2: record 0xE010 is byte 16, which is HR108.
        // Only records under extended address 0x0001 inside the 1024-byte window are written.
        string good = Write("eeprom.hex",
            Record(4, 0, 0x00, 0x01),
            Record(0, 0xE010, data),                 // EEPROM bytes 16-31: HR108-115
            Record(0, 0xE3F8, 1, 2, 3, 4, 5, 6, 7, 8), // bytes 1016-1023: HR608-611
            Record(0, 0xE030, 1, 2, 3),              // bytes 48-50: HR124-125, an odd count
            Record(4, 0, 0x00, 0x00),
            Record(0, 0xE020, data),                 // 0x0E020: outside the window, left out
            Record(1, 0));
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
            // Bytes pair up low byte first: 0xA0, 0xA1 give 0xA1A0. HR116, just past the record,
            // stays 0.
            Assert.Equal(new ushort[] { 0xA1A0, 0xA3A2, 0xA5A4, 0xA7A6, 0xA9A8, 0xABAA, 0xADAC, 0xAFAE, 0 }, Registers(sim, 108, 9));
            Assert.Equal(new ushort[] { 0x0201, 0x0403, 0x0605, 0x0807, 0 }, Registers(sim, 608, 5));
            // With an odd count of 3, HR125 gets byte 3 as its low byte and 0 as its high byte,
            // giving 0x0003.
            Assert.Equal(new ushort[] { 0x0201, 0x0003 }, Registers(sim, 124, 2));
            Assert.Equal(new ushort[] { 0x0102 }, Registers(sim, 103, 1));   // untouched

            // Live polling is ticked before the bad restore, so the check below shows that a
            // failed restore gives polling back.
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            using (var dialogs = new Boxes(DialogResult.Yes, bad))
            {
                Click(module, "btnRestoreEEPROMFromHex");
                await Ui.Until(() => dialogs.Shown.Count == 1);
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
    public void UpdateFirmware_FlashesTheHexFile_AndTheModuleFollowsTheNewFirmware()
    {
        // i * 3 wraps to a byte. The 70 bytes are split into records of 32, 32 and 6.
        byte[] code = Enumerable.Range(0, 70).Select(i => (byte)(i * 3)).ToArray();
        string hex = Write("k1w16-3.5.hex", Record(4, 0, 0x00, 0x00), Record(0, 0x0000, code.Take(32).ToArray()),
            Record(0, 0x0020, code.Skip(32).Take(32).ToArray()), Record(0, 0x0040, code.Skip(64).ToArray()), Record(1, 0));
        string flash = Path.Combine(_dir, "flash.bin");
        using var sim = Sim("--boot-sid", "0x0350", "--boot-image", flash);
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            var button = (Button)module.Controls.Find("shellFirmware", true).Single();
            // The button is enabled because the board ID matches K1W16.
            Assert.True(button.Enabled);
            using (var dialogs = new Boxes(DialogResult.Yes, hex))
            {
                button.PerformClick();
                // 60 seconds, to allow for the whole flash sequence.
                await Ui.Until(() => dialogs.Shown.Count == 2, 60);
                Assert.Contains(string.Format(ChromeText.Get("FwConfirm"), "K1W16", "k1w16-3.5.hex"), dialogs.Shown[0]);
                Assert.Contains(string.Format(ChromeText.Get("FwDone"), "SID 0x0350"), dialogs.Shown[1]);
            }
            // The module re-read the firmware: 3.5 is detected and targeted, with its latching alarms.
            await Ui.Until(() => Ui.Field<string>(Badge(module), "_detail") == "V3.5");
            // The newly detected 3.5 is now the checked target.
            Assert.Equal("*V3.5  (0x0350)" + S("FirmwareDetectedSuffix") + "|V3.4  (0x0345, 0x0346, 0x0347)", FirmwareMenuText(module));
            Assert.True(F<CheckBox>(module, "cbGralAlarmLatching").Enabled);
            Assert.True(button.Enabled);
            Modules.Close(main, module);
        });
        byte[] image = File.ReadAllBytes(flash);
        // The image is 128 bytes: the 70 code bytes, then 128 - 70 = 58 bytes of 0xFF.
        Assert.Equal(code.Concat(Enumerable.Repeat((byte)0xFF, 128 - code.Length)), image);
    }

    [Fact]
    public void UpdateFirmware_IsRefusedForAHexFileWithABadChecksum_AndForAnotherBoard()
    {
        string data = Record(0, 0x0000, 1, 2, 3, 4);
        // The last two hex digits, the checksum, are replaced with "00".
        string bad = Write("bad.hex", Record(4, 0, 0x00, 0x00), data.Substring(0, data.Length - 2) + "00", Record(1, 0));
        using (var sim = Sim())
        {
            Ui.Run(async () =>
            {
                var (main, module) = await OpenAsync(sim);
                using (var dialogs = new Boxes(DialogResult.Yes, bad))
                {
                    ((Button)module.Controls.Find("shellFirmware", true).Single()).PerformClick();
                    await Ui.Until(() => dialogs.Shown.Count == 1);
                    string invalid = string.Format(ChromeText.Get("HexInvalid"), 2, ChromeText.Get("HexReasonChecksum"));
                    Assert.Contains(string.Format(ChromeText.Get("FwFailed"), invalid), dialogs.Shown[0]);
                }
                // Registers 0 and 1 still hold SID 837 and BID 0x1201, so the refused file changed
                // nothing.
                Assert.Equal(new ushort[] { 837, 0x1201 }, Registers(sim, 0, 2));
                Assert.Equal(new ushort[] { 0 }, Registers(sim, 11, 1));   // no bootloader entry
                Modules.Close(main, module);
            });
        }
        // Board ID 0x1202 differs from the K1W16's 0x1201.
        using (var other = Sim("--bid", "0x1202"))
        {
            Ui.Run(async () =>
            {
                var (main, module) = await OpenAsync(other);
                var button = (Button)module.Controls.Find("shellFirmware", true).Single();
                string wrongBoard = string.Format(ChromeText.Get("FwWrongBoard"), 0x1202, "K1W16");
                Assert.False(button.Enabled);
                // The disabled command explains itself in the tooltip of the shell's firmware menu
                // item.
                Assert.Equal(wrongBoard, Ui.Field<ToolStripMenuItem>(Ui.Field<ModuleShell>(module, "_shell"), "_firmwareItem").ToolTipText);
                using (var dialogs = new Boxes())
                {
                    // The click handler is called directly, because PerformClick does nothing on a
                    // disabled button.
                    Ui.Call(Ui.Field<ModuleShell>(module, "_shell"), "FirmwareCommand_Click", button, EventArgs.Empty);
                    await Ui.Until(() => dialogs.Shown.Count == 1);
                    Assert.EndsWith(wrongBoard, dialogs.Shown[0]);
                }
                Modules.Close(main, module);
            });
        }
    }

    [Fact]
    public void NewOpenSaveAndSaveAs_KeepTheConfigurationInFiles()
    {
        string first = Path.Combine(_dir, "boiler.cfg"), second = Path.Combine(_dir, "copy.cfg");
        Ui.Run(async () =>
        {
            // Offline, nothing is read from a device; the module keeps its own defaults.
            var (main, module) = await OpenOfflineAsync();
            F<TabControl>(module, "tabConfig").SelectedIndex = 1;
            await Task.Delay(200);   // the page switch ends its rebinding on a posted call
            var name = F<TextBox>(module, "tb1WName");
            name.Text = "Boiler";
            Assert.EndsWith("*", module.Text);
            using (var dialogs = new Boxes(DialogResult.Yes, first))
            {
                Click(module, "btnSaveToFile");   // no file yet: Save asks for one
                await Ui.Until(() => dialogs.Shown.Count == 1);
                Assert.Contains(S("SaveSuccessMessage"), dialogs.Shown[0]);
            }
            // The label shows only the file name, not the whole path.
            Assert.Equal("boiler.cfg", F<Label>(module, "lblCurrentFile").Text);
            Assert.DoesNotContain("*", module.Text);   // saved: no longer marked changed
            string json = File.ReadAllText(first);
            // The file records the target version; with no device, 3.5 is checked, as the menu
            // test below shows.
            Assert.Contains("\"Version\": \"3.5\"", json);
            Assert.Contains("\"Boiler\"", json);

            using (var dialogs = new Boxes())
            {
                Click(module, "btnNew");
                // A fixed delay is enough because Boxes answers both the question and the
                // completion note. Split('\n')[1] drops the title line that Boxes puts first.
                await Task.Delay(200);
                Assert.Equal(new[] { S("NewConfigConfirmMessage"), S("NewConfigCompleteMessage") },
                    dialogs.Shown.Select(s => s.Split('\n')[1]));
            }
            Assert.Equal("Temp 1", name.Text);
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);

            using (var dialogs = new Boxes(DialogResult.Yes, first))
            {
                Click(module, "btnLoadFromFile");
                await Ui.Until(() => dialogs.Shown.Count == 1);
                Assert.Contains(S("LoadSuccessMessage"), dialogs.Shown[0]);
            }
            // The loaded model is rebound on a posted call, so the name box updates a moment
            // later.
            await Task.Delay(200);
            Assert.Equal("Boiler", name.Text);
            Assert.DoesNotContain("*", module.Text);

            using (var dialogs = new Boxes(DialogResult.Yes, second))
            {
                Menu(module, "saveAsToolStripMenuItem").PerformClick();
                await Ui.Until(() => dialogs.Shown.Count == 1);
            }
            Assert.Equal("copy.cfg", F<Label>(module, "lblCurrentFile").Text);
            // Nothing changed since the first save, so Save As must write the same text.
            Assert.Equal(json, File.ReadAllText(second));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Close_AsksAboutUnsavedChanges_CancelKeepsTheModule_YesSaves()
    {
        string file = Path.Combine(_dir, "closing.cfg");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            // A changed Modbus address is enough to mark the configuration as unsaved.
            F<NumericUpDown>(module, "nudGralMBAddress").Value = 7;
            Assert.EndsWith("*", module.Text);
            using (var dialogs = new Boxes(DialogResult.Cancel))
            {
                Menu(module, "salirToolStripMenuItem").PerformClick();
                // Boxes answers while the menu click is still running, so by the time PerformClick
                // returns the question was shown once and cancelled.
                Assert.Contains(ChromeText.Get("UnsavedChangesMessage"), Assert.Single(dialogs.Shown));
            }
            Assert.False(module.IsDisposed);
            using (var dialogs = new Boxes(DialogResult.Yes, file))
            {
                // Close runs synchronously: Yes answers the unsaved-changes question, and the save
                // dialog that follows gets the file typed in.
                module.Close();
                Assert.True(module.IsDisposed);
            }
            Assert.Contains("\"MBS_Address\"", File.ReadAllText(file));
            Assert.Contains("\"Value\": 7", File.ReadAllText(file));
            // The module is already disposed, so only the main window is closed here, rather than
            // calling Modules.Close.
            using (new Boxes(DialogResult.Yes)) main.Close();
            main.Dispose();
        });
    }

    [Fact]
    public void ChooseTargetFirmware_MigratesTheConfiguration_AndAFileOfTheOtherVersionIsAdapted()
    {
        string file = Path.Combine(_dir, "v35.cfg");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            // Offline, the newest version, 3.5, is the default target.
            Assert.Equal("*V3.5  (0x0350)|V3.4  (0x0345, 0x0346, 0x0347)", FirmwareMenuText(module));
            F<CheckBox>(module, "cbGralAlarmLatching").Checked = true;
            F<TabControl>(module, "tabConfig").SelectedIndex = 1;
            F<TextBox>(module, "tb1WName").Text = "Boiler";
            // SaveAsAsync is called by reflection with a path, so no file dialog opens; its Task
            // is awaited before the version switch.
            await (Task)Ui.Call(module, "SaveAsAsync", file)!;

            using (var dialogs = new Boxes())
            {
                // Item 1 of the firmware menu is V3.4.
                Menu(module, "firmwareToolStripMenuItem").DropDownItems[1].PerformClick();
                await Task.Delay(200);
                Assert.Contains(string.Format(S("FirmwareSwitchConfirmMessage"), "V3.4"), dialogs.Shown[0]);
                // Removing "\r" lets the expected "\n" match whatever line ending the box text
                // uses.
                Assert.Contains(S("FirmwareDroppedLabel") + "\n  AlarmLatching", dialogs.Shown[1].Replace("\r", ""));
            }
            Assert.Equal("V3.5  (0x0350)|*V3.4  (0x0345, 0x0346, 0x0347)", FirmwareMenuText(module));
            Assert.False(F<CheckBox>(module, "cbGralAlarmLatching").Enabled);
            Assert.Equal("Boiler", F<TextBox>(module, "tb1WName").Text);
            Assert.EndsWith("*", module.Text);

            using (var dialogs = new Boxes(DialogResult.Yes, file))
            {
                Click(module, "btnLoadFromFile");
                // Loading a 3.5 file while V3.4 is the target shows a second box reporting the
                // adaptation.
                await Ui.Until(() => dialogs.Shown.Count == 2);
                Assert.Contains(S("LoadSuccessMessage"), dialogs.Shown[0]);
                Assert.Contains(string.Format(S("FirmwareFileMigratedMessage"), "3.5", "V3.4"), dialogs.Shown[1]);
            }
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
            // Switching the language disposes the module and opens a new one in its place, so the
            // test waits for the main window's active form to change.
            await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != module);
            var spanish = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
            Assert.True(module.IsDisposed);
            Assert.True(Menu(spanish, "spanishToolStripMenuItem").Checked);
            Assert.Equal("Canal", F<Label>(spanish, "label31").Text);
            Assert.Equal("Analógicas", F<TabPage>(spanish, "tabPageAnalog").Text);
            using (var dialogs = new Boxes(DialogResult.No))
            {
                // Run from the loop with flow suppressed, the click uses the culture held by the
                // UI thread, not one carried along with the test's async flow. The question
                // therefore comes out in Spanish.
                Ui.FromLoop(spanish, () => Click(spanish, "btnNew"));
                await dialogs.Answered("¿Reemplazar la configuración actual por los valores de fábrica?");
                // No answers New, so no completion box follows.
                Assert.Single(dialogs.Shown);
            }

            Menu(spanish, "englishToolStripMenuItem").PerformClick();
            await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != spanish);
            var english = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
            Assert.Equal("Channel", F<Label>(english, "label31").Text);
            // Switching back stores the choice in the user settings.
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
            // Calling OnMouseEnter by reflection acts as if the pointer entered the box, which
            // fills the help panel.
            typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)!
                .Invoke(F<NumericUpDown>(module, "nudGralMBAddress"), new object[] { EventArgs.Empty });
            Assert.Contains(S("Help_nudGralMBAddress"), All(panel).Select(c => c.Text));

            using (var dialogs = new Boxes())
            {
                Click(module, "btnAbout");
                Menu(module, "acercaDeToolStripMenuItem").PerformClick();
                // The button and the menu item each open an About box whose title starts with the
                // formatted product name.
                Assert.Equal(2, dialogs.Shown.Count(s => s.StartsWith(string.Format(ChromeText.Get("AboutTitle"), "Evtenex K1W16"))));
            }
            Modules.Close(main, module);
        });
    }

    // ---- the rules: Intel HEX generation and parsing of the EEPROM backup ----

    static IHexFileService HexService() => (IHexFileService)Activator.CreateInstance(Plugin.GetType("K1W16V3.HexFileServiceNS.HexFileService")!)!;

    [Fact]
    public void HexParser_DeliversDataRecordsAtTheirExtendedAddressesUntilTheEndRecord()
    {
        var written = new List<(int Address, string Data)>();
        var reported = new List<int>();
        // A record before any extended address record is placed with upper address 0. Segment and
        // start address records are skipped, and parsing stops at the end record, so the last line
        // is never delivered.
        string content = string.Join("\n",
            "; a comment line is skipped",
            Record(0, 0x0010, 0xAA),                    // before any extended address: upper 0
            Record(4, 0, 0x00, 0x01),
            Record(0, 0xE000, 1, 2, 3),
            Record(2, 0, 0x10, 0x00),                   // segment address: ignored
            Record(5, 0, 0, 0, 0, 0),                   // start address: ignored
            Record(0, 0xE3FE, 4, 5),
            Record(1, 0),
            Record(0, 0x0000, 9));                      // after the end record: not read
        HexService().ParseAndWriteHexContentAsync(content, (a, d) => { written.Add((a, BitConverter.ToString(d))); return Task.CompletedTask; },
            new SyncProgress(reported)).GetAwaiter().GetResult();
        Assert.Equal(new[] { (0x10, "AA"), (0x1E000, "01-02-03"), (0x1E3FE, "04-05") }, written);
        // Progress is reported from 0 to 100.
        Assert.Equal(0, reported.First());
        Assert.Equal(100, reported.Last());
    }

    [Fact]
    public void HexParser_RefusesBadCharactersLengthsAndChecksumsNamingTheLine()
    {
        string good = Record(0, 0x0000, 1, 2);
        foreach (var (line, reason) in new[]
        {
            (":02000000ZZ02FC", "HexReasonChars"),
            (":03000000010200", "HexReasonLength"),        // count 3, but 2 bytes after the type
            (good.Substring(0, good.Length - 2) + "00", "HexReasonChecksum"),
        })
        {
            var ex = Assert.Throws<FormatException>(() => HexService()
                .ParseAndWriteHexContentAsync(good + "\r\n" + line + "\r\n:00000001FF", (_, _) => Task.CompletedTask, null).GetAwaiter().GetResult());
            Assert.Equal(string.Format(ChromeText.Get("HexInvalid"), 2, ChromeText.Get(reason)), ex.Message);
        }
    }

    [Fact]
    public void HexGenerator_WritesOneRecordPerChunkAndStopsOnAFailedRead()
    {
        var offsets = new List<int>();
        // The read callback returns two bytes derived from its offset. A total of 6 bytes in
        // chunks of 2 from base 0x1E000 gives offsets 0, 2 and 4, and records at 0xE000, 0xE002
        // and 0xE004 after the extended address record.
        string hex = HexService().GenerateHexContentAsync(o => { offsets.Add(o); return Task.FromResult<byte[]?>(new[] { (byte)o, (byte)(o + 1) }); },
            6, 2, 0x1E000).GetAwaiter().GetResult();
        Assert.Equal(new[] { 0, 2, 4 }, offsets);
        Assert.Equal(new[] { ":020000040001F9", Record(0, 0xE000, 0, 1), Record(0, 0xE002, 2, 3), Record(0, 0xE004, 4, 5), ":00000001FF" },
            hex.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        // The read at offset 2 returns null, which must end generation with an IOException.
        Assert.Throws<IOException>(() => HexService().GenerateHexContentAsync(o => Task.FromResult<byte[]?>(o == 0 ? new byte[2] : null), 6, 2, 0x1E000)
            .GetAwaiter().GetResult());
    }

    /// <summary>
    /// Adds each value at once on the reporting thread. Progress&lt;T&gt; would post through the
    /// captured context, so values could arrive after the assertions ran.
    /// </summary>
    sealed class SyncProgress : IProgress<int>
    {
        private readonly List<int> _values;
        public SyncProgress(List<int> values) => _values = values;
        public void Report(int value) => _values.Add(value);
    }
}
