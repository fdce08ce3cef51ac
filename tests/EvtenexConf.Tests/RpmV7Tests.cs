/*
 * Runs the RPM V7 module end to end against a DeviceSim. Each test starts a simulator, opens the
 * module's tile through the main form, and presses its buttons and menu items. It then checks
 * three things: the dialog texts captured by Boxes, the bound controls, and the holding registers
 * and coils read back from the simulator over its own Modbus TCP connection. Ui.Run carries each
 * async body on the UI thread, and Ui.Until polls a condition until it holds. The constructor
 * turns live updating off; Dispose turns it back on, resets the saved settings and deletes the
 * per-test folder, so tests do not leak state into one another. Intel HEX and JSON inputs are
 * built on disk with Record and Write.
 */
using System.Net.Sockets;
using System.Reflection;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using JalneFen.Forms;
using Modbus.Device;
using Xunit;
using Settings = JalneFen.Properties.Settings;

namespace EvtenexConf.Tests;

/// <summary>
/// The RPM V7 module (005) opened from its tile in the program, against DeviceSim playing an RPM V7.0 with firmware 7.1
/// (stubs/DeviceSim/rpmv7.json: BID 0x0403, SID 0x0710), and the rules its jobs rest on.
/// </summary>
public class RpmV7Tests : IDisposable
{
    /// <summary>
    /// Climbs five directories from the test output folder to the repository's stubs folder, so the
    /// path depends on how deep the build output sits.
    /// </summary>
    static readonly string Values = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/rpmv7.json");
    /// <summary>
    /// xUnit creates a new class instance for every test, so each test gets its own fresh folder
    /// under the temp path.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-rpmv7-" + Guid.NewGuid().ToString("N"));

    // The live switch stays off unless a test ticks it, so polling does not queue behind each job's requests.
    public RpmV7Tests()
    {
        Directory.CreateDirectory(_dir);
        LiveUpdateSetting.Enabled = false;
    }

    /// <summary>
    /// Restores the global live switch and the persisted settings that the tests change, such as
    /// DelayBetweenPackets set in OpenAsync. The delete swallows errors so that a file still held
    /// open cannot fail a test that already passed.
    /// </summary>
    public void Dispose()
    {
        LiveUpdateSetting.Enabled = true;
        Settings.Default.Reset();
        try { Directory.Delete(_dir, true); } catch { }
    }

    /// <summary>
    /// The fixed arguments select the RPM V7 value file and boot entry 7, and any extra arguments
    /// are appended after them, as the firmware-update and two-pickup tests do.
    /// </summary>
    static DeviceSim Sim(params string[] more) => new(new[] { "--values", Values, "--boot-entry", "7" }.Concat(more).ToArray());

    /// <summary>Connects the program to the device and opens the RPM V7 tile.</summary>
    static async Task<(FrmMain Main, Form Module)> OpenAsync(DeviceSim sim)
    {
        // Connects the main form to the simulator and clicks the tile button of that name.
        var opened = await Modules.OpenAsync(sim, "btnRPMV7");
        Settings.Default.DelayBetweenPackets = 0;   // the program keeps its 300 ms floor between TCP requests
        await Task.Delay(300);                      // the module rebinds on a posted notification
        return opened;
    }

    /// <summary>Opens the RPM V7 tile with no device connected.</summary>
    static Task<(FrmMain Main, Form Module)> OpenOfflineAsync() => Modules.OpenOfflineAsync("btnRPMV7");

    /// <summary>
    /// F reads a named member of the form through Ui.Field. C searches the whole control tree,
    /// because Find is told to search all children, and Single throws when the name matches no
    /// control or several.
    /// </summary>
    static T F<T>(Form module, string name) => Ui.Field<T>(module, name);
    static T C<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();
    static void Click(Form module, string button) => F<Button>(module, button).PerformClick();
    /// <summary>
    /// First throws when no loaded assembly has this name, so S only works once the module's
    /// assembly has been loaded.
    /// </summary>
    static Assembly Plugin => AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "RPMConfV7");

    /// <summary>A text of the module's own resources, in the current language.</summary>
    static string S(string key) => ((System.Resources.ResourceManager)Plugin.GetType("RPMConfV7.Strings")!
        .GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null)!).GetString(key)!;

    /// <summary>
    /// Opens a separate loopback connection for each read, independent of the program's own
    /// connection, and reads count holding registers from unit 1 starting at address. The using
    /// statement closes the connection before the call returns.
    /// </summary>
    static ushort[] Registers(DeviceSim sim, ushort address, ushort count)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        return ModbusIpMaster.CreateIp(client).ReadHoldingRegisters(1, address, count);
    }

    /// <summary>
    /// Reads a single coil from unit 1 on a fresh connection, blocking on the async read.
    /// </summary>
    static bool Coil(DeviceSim sim, ushort address)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        return ModbusIpMaster.CreateIp(client).ReadCoilsAsync(1, address, 1).GetAwaiter().GetResult()[0];
    }

    /// <summary>
    /// Builds one Intel HEX record: length, big-endian 16-bit address, type, data, then a checksum
    /// that makes all the bytes sum to zero modulo 256. For example, Record(1, 0) has the bytes 00
    /// 00 00 01, which sum to 1; the checksum is -1 &amp; 0xFF = FF, giving ":00000001FF".
    /// Record(4, 0, 0x00, 0x01) sums to 7, so its checksum is F9.
    /// </summary>
    static string Record(int type, int address, params byte[] data)
    {
        var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
        bytes.AddRange(data);
        bytes.Add((byte)(-bytes.Sum(b => b) & 0xFF));
        return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
    }

    /// <summary>
    /// Joins the lines with CRLF, adds a trailing CRLF, writes the file into the test's folder and
    /// returns its path.
    /// </summary>
    string Write(string name, params string[] lines)
    {
        string path = Path.Combine(_dir, name);
        File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
        return path;
    }

    /// <summary>
    /// Prefixes the checked item with "*" and joins every item with "|", so a single comparison
    /// checks both the menu order and which firmware is selected.
    /// </summary>
    static string FirmwareMenuText(Form module) => string.Join("|", F<ToolStripMenuItem>(module, "firmwareToolStripMenuItem")
        .DropDownItems.Cast<ToolStripMenuItem>().Select(i => (i.Checked ? "*" : "") + i.Text));

    /// <summary>Brings a tab to the front, as a user does before pressing its buttons.</summary>
    static void ShowTab(Form module, string name)
    {
        var tabs = F<TabControl>(module, "tabConfig");
        tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(t => t.Name == name);
    }

    /// <summary>
    /// The badge and the calibration state label are found by name in the control tree rather than
    /// through fields.
    /// </summary>
    static Control Badge(Form module) => module.Controls.Find("shellBadge", true).Single();
    static string CalState(Form module) => C<Label>(module, "calState").Text;

    // ---- the jobs ----

    [Fact]
    public void Tile_OpensWithTheDevicesFirmware_DisconnectConnectAndComSettings()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            // Checks the tab captions in order under the default English resources.
            Assert.Equal(new[] { "General", "Relays", "Pickups", "Analog outputs", "Display", "Calibration", "Live", "Trends" },
                F<TabControl>(module, "tabConfig").TabPages.Cast<TabPage>().Select(t => t.Text));
            Assert.Equal("V7.1", Ui.Field<string>(Badge(module), "_detail"));
            // The firmware the device reports is listed first, checked and carries the detected
            // suffix; the other firmware follows unchecked.
            Assert.Equal("*V7.1  (0x0710)" + S("FirmwareDetectedSuffix") + "|V7.0  (0x0700)", FirmwareMenuText(module));
            // The 7.1 defaults are bound; the one-pickup board locks the second pickup's settings and output B.
            Assert.Equal(60, F<NumericUpDown>(module, "nudGralPPV").Value);
            Assert.Equal(new[] { "Disabled", "Overspeed", "Underspeed", "Overspeed (pulse)", "Underspeed (pulse)", S("V7_RelayPickupFault"), S("V7_RelayReverse") },
                F<ComboBox>(module, "cbR0Type").Items.Cast<string>());
            Assert.Equal(8, C<NumericUpDown>(module, "v7_Disp_Brillo").Value);
            Assert.True(C<NumericUpDown>(module, "v7_Disp_Brillo").Enabled);
            Assert.False(C<NumericUpDown>(module, "v7_Dientes_P2").Enabled);
            Assert.False(C<ComboBox>(module, "v7_DAC_B_Fuente").Enabled);
            await Ui.Until(() => CalState(module) == ChromeText.Get("CalHint"));   // the page looks again every second
            Assert.True(C<Control>(module, "calPickups").Enabled);

            // Through the Communications menu, as through the buttons.
            using var boxes = new Boxes(DialogResult.Cancel);
            F<ToolStripMenuItem>(module, "desconectarToolStripMenuItem").PerformClick();
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            Assert.False(F<GroupBox>(module, "gbLiveCommands").Enabled);
            // Once disconnected, the badge reports offline and the calibration page falls back to
            // its offline text.
            Assert.False(Ui.Field<bool>(Badge(module), "_online"));
            await Ui.Until(() => CalState(module) == ChromeText.Get("CalOffline"));
            Assert.False(C<Control>(module, "calPickups").Enabled);
            F<ToolStripMenuItem>(module, "ajustesToolStripMenuItem").PerformClick();
            // The settings item shows exactly one box, and that box mentions the simulator's host.
            Assert.Contains("127.0.0.1", Assert.Single(boxes.Shown));

            // Reconnecting must re-enable the live commands and bring the calibration hint back.
            F<ToolStripMenuItem>(module, "conectarToolStripMenuItem").PerformClick();
            await Ui.Until(() => F<Button>(module, "buttonDisconnect").Enabled);
            Assert.True(F<GroupBox>(module, "gbLiveCommands").Enabled);
            await Ui.Until(() => CalState(module) == ChromeText.Get("CalHint"));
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
            using (var boxes = new Boxes())
            {
                Click(module, "btnReadFromDevice");
                // The simulator's value for this field differs from the default of 60, so waiting
                // for 48 shows that the read has reached the controls.
                await Ui.Until(() => F<NumericUpDown>(module, "nudGralPPV").Value == 48);
                Assert.Contains(S("ReadConfirmMessage"), Assert.Single(boxes.Shown));
            }
            Assert.Equal(1, F<ComboBox>(module, "cbGralModo").SelectedIndex);
            Assert.Equal(5, F<NumericUpDown>(module, "nudGralMBAddress").Value);
            Assert.Equal("19200", F<ComboBox>(module, "cbGralSPBaudRate").Text);
            Assert.Equal(1, F<ComboBox>(module, "cbR0Type").SelectedIndex);
            Assert.Equal(1800, F<NumericUpDown>(module, "nudR0RPM").Value);
            Assert.Equal(300, F<NumericUpDown>(module, "nudR1RPM").Value);
            Assert.Equal(3, F<NumericUpDown>(module, "nudR0DelayToff").Value);
            Assert.Equal(200, C<NumericUpDown>(module, "v7_Red_Umbral").Value);
            Assert.Equal(10, C<NumericUpDown>(module, "v7_Disp_Brillo").Value);
            Assert.Equal(4, C<NumericUpDown>(module, "v7_Disp_T_Pagina").Value);
            // A read from the device neither marks the form as changed nor ties it to a file.
            Assert.False(module.Text.EndsWith("*"));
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
            F<NumericUpDown>(module, "nudGralPPV").Value = 72;
            F<NumericUpDown>(module, "nudR2RPM").Value = 2500;
            C<NumericUpDown>(module, "v7_DAC_A_Offset").Value = -5;
            C<NumericUpDown>(module, "v7_Disp_Brillo").Value = 12;
            // Any edit marks the title with "*".
            Assert.EndsWith("*", module.Text);
            using (var boxes = new Boxes())
            {
                Click(module, "btnSendConfigToDevice");
                // Sending shows a confirmation box first and then a success box.
                await Ui.Until(() => boxes.Shown.Count == 2);
                Assert.Contains(S("WriteConfirmMessage"), boxes.Shown[0]);
                Assert.Contains(S("WriteSuccessMessage"), boxes.Shown[1]);
            }
            // HR22 receives the teeth count of 72, and HR37 receives the 2500 set for relay 2.
            Assert.Equal(new ushort[] { 0, 1, 72, 1 }, Registers(sim, 20, 4));
            Assert.Equal(new ushort[] { 0, 2500, 10 }, Registers(sim, 36, 3));
            // The offset of -5 is written as its 16-bit two's complement: 65536 - 5 = 65531.
            Assert.Equal(new ushort[] { 65531 }, Registers(sim, 57, 1));
            Assert.Equal(new ushort[] { 1, 12, 5 }, Registers(sim, 64, 3));
            // Coil 12 is the same coil that the Save EEPROM button sets in the next test.
            Assert.True(Coil(sim, 12));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void DeviceCommands_DefaultsEepromReloadSaveAndRestartReachTheDevice()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            // Each entry pairs a button with the coil it sets and the resource keys of its
            // confirmation and success boxes. Each pass of the loop uses a fresh Boxes, disposed
            // at the end of that pass.
            foreach (var (button, coil, confirm, success) in new[]
            {
                ("btnDeviceForceDefaults", (ushort)10, "ReadDefaultsConfirmMessage", "ReadDefaultsSuccess"),
                ("btnDeviceForceReadEepromCfg", (ushort)11, "ReadEepromConfirmMessage", "ReadEepromSuccess"),
                ("btnDeviceSaveConfigEEPROM", (ushort)12, "SaveEepromConfirmMessage", "SaveEepromSuccess"),
            })
            {
                using var boxes = new Boxes();
                Click(module, button);
                await Ui.Until(() => boxes.Shown.Count == 2);
                Assert.Contains(S(confirm), boxes.Shown[0]);
                Assert.Contains(S(success), boxes.Shown[1]);
                Assert.True(Coil(sim, coil));
            }

            // Restart: HR6 <- 0xDEAD, then the commands stay locked while the device reboots.
            using (var boxes = new Boxes())
            {
                Click(module, "btnDeviceReset");
                // After the single confirmation, the live commands are disabled while the badge
                // shows the restarting text. The test then waits, with a longer limit, for them to
                // come back.
                await Ui.Until(() => !F<GroupBox>(module, "gbLiveCommands").Enabled);
                Assert.Contains(S("ResetDeviceConfirmMessage"), Assert.Single(boxes.Shown));
                Assert.Equal(ChromeText.Get("Restarting"), Ui.Field<string>(Badge(module), "_busyText"));
                await Ui.Until(() => F<GroupBox>(module, "gbLiveCommands").Enabled, 15);
            }
            Assert.Equal(new ushort[] { 0xDEAD }, Registers(sim, 6, 1));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void EepromBackupAndRestore_GoThroughHexFiles()
    {
        using var sim = Sim();
        string backup = Path.Combine(_dir, "eeprom.hex");
        // Sixteen distinct bytes, 0xB0 to 0xBF, so that any byte-order mix-up shows in the
        // registers.
        byte[] data = Enumerable.Range(0, 16).Select(i => (byte)(0xB0 + i)).ToArray();
        // The type-4 records set the upper address to 0x0001, so data at 0xE010 lands at 0x1E010.
        // The window begins at 0x1E000 = HR100 with two bytes per register, so byte 16 is HR108.
        string restore = Write("restore.hex",
            Record(4, 0, 0x00, 0x01),
            Record(0, 0xE010, data),                  // EEPROM bytes 16-31: HR108-115
            Record(0, 0xE030, 1, 2, 3),               // bytes 48-50: HR124-125, an odd count
            Record(4, 0, 0x00, 0x00),
            Record(0, 0xE020, data),                  // 0x0E020: outside the window, left out
            Record(1, 0));
        // Keeps the ":" plus the 12 header and data characters and drops the real checksum,
        // appending "00" instead. The second line of the file therefore fails its checksum, as the
        // HexInvalid text checked below expects.
        string bad = Write("bad.hex", Record(4, 0, 0x00, 0x01), Record(0, 0xE000, 1, 2).Substring(0, 13) + "00", Record(1, 0));
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            // The dialog answer supplies the backup path to the save dialog.
            using (var boxes = new Boxes(DialogResult.OK, backup))
            {
                Click(module, "btnBackupEEPROMToHex");
                await Ui.Until(() => boxes.Shown.Count == 1, 90);
                Assert.Contains(S("EepromBackupSuccessMessage"), boxes.Shown[0]);
            }
            using (var boxes = new Boxes(DialogResult.OK, restore))
            {
                Click(module, "btnRestoreEEPROMFromHex");
                await Ui.Until(() => boxes.Shown.Count == 1);
                Assert.Contains(S("EepromRestoreSuccessMessage"), boxes.Shown[0]);
            }
            // Bytes pair low-first, so B0 and B1 become 0xB1B0. HR116 is read as well, to show
            // that the 16 bytes stopped at HR115.
            Assert.Equal(new ushort[] { 0xB1B0, 0xB3B2, 0xB5B4, 0xB7B6, 0xB9B8, 0xBBBA, 0xBDBC, 0xBFBE, 0 }, Registers(sim, 108, 9));
            // The odd third byte becomes the low byte of HR125, with a zero high byte.
            Assert.Equal(new ushort[] { 0x0201, 0x0003 }, Registers(sim, 124, 2));
            // Live updating is ticked before the failing restore, so that the test can check that
            // polling resumes afterwards.
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            using (var boxes = new Boxes(DialogResult.OK, bad))
            {
                Click(module, "btnRestoreEEPROMFromHex");
                await Ui.Until(() => boxes.Shown.Count == 1);
                string invalid = string.Format(ChromeText.Get("HexInvalid"), 2, ChromeText.Get("HexReasonChecksum"));
                Assert.Contains(string.Format(S("EepromRestoreErrorMessage"), invalid), boxes.Shown[0]);
            }
            // The failed restore hands live polling back to the ticked box.
            await Ui.Until(() => Ui.Field<System.Timers.Timer>(F<object>(module, "_viewModel"), "_statusPollingTimer").Enabled, 5);
            F<CheckBox>(module, "cbLiveUpdate").Checked = false;
            Modules.Close(main, module);
        });
        // HR100-611 as 64 records of 16 bytes at 0x1E000, each register low byte first.
        string[] lines = File.ReadAllLines(backup);
        Assert.Equal(66, lines.Length);
        Assert.Equal(":020000040001F9", lines[0]);
        Assert.Equal(Record(0, 0xE000, 0x10, 0x07, 0x03, 0x04, 0x05, 0x01, 0x00, 0x30, 0x08, 0x07, 0x14, 0x00, 0x02, 0x03, 0xFF, 0xFF), lines[1]);
        // The last data record sits at 0xE000 + 63 × 16 = 0xE3F0.
        Assert.Equal(Record(0, 0xE3F0, new byte[16]), lines[64]);
        Assert.Equal(":00000001FF", lines[65]);
    }

    [Fact]
    public void LiveStatus_ShowsTheReadingsInTheLiveTilesAndTheStatusLabels()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            ShowTab(module, "tabLive");
            var tabs = F<TabControl>(module, "tabConfig");
            // Finds the first descendant of the selected tab whose accessible name matches the
            // tile's title.
            Control Tile(string title) => All(tabs.SelectedTab!).First(c => c.AccessibleName == title);
            F<CheckBox>(module, "cbLiveUpdate").Checked = true;
            // Waits until both the speed label and the Modbus counter show the simulator's
            // readings.
            await Ui.Until(() => F<Label>(module, "lblRPMs").Text == "1500" && F<TextBox>(module, "cntrMB_OK").Text == "1234");
            await Ui.Until(() => Tile("RPM").Text == LiveValues.Fmt(1500, 0, "rpm"));
            Assert.Equal(LiveValues.Fmt(1480, 0, "rpm"), Tile(string.Format(S("V7_Live_Pickup"), 1)).Text);
            Assert.Equal(S("StatusRunning"), Tile(string.Format(S("Live_Relay"), 0)).Text);
            Assert.Equal(S("StatusRunning"), F<Label>(module, "lblR0Status").Text);
            Assert.Equal(S("ModeFrequency"), F<Label>(module, "lblGralModoActual").Text);
            F<CheckBox>(module, "cbLiveUpdate").Checked = false;
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void AnalogOutput_ForceThenAutomatic_OutputBLockedOnTheOnePickupBoard()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            ShowTab(module, "tabPageV7Analog");
            var testA = C<NumericUpDown>(module, "nudV7TestA");
            // The Force and Auto buttons are found as siblings of output A's test field, in that
            // order.
            var buttons = testA.Parent!.Controls.OfType<Button>().ToList();
            Assert.Equal(new[] { S("V7_Force"), S("V7_Auto") }, buttons.Select(b => b.Text));
            // On the one-pickup board the whole container for output B is disabled.
            Assert.False(C<NumericUpDown>(module, "nudV7TestB").Parent!.Enabled);
            testA.Value = 700;
            buttons[0].PerformClick();
            // Force writes the test value to HR98. Auto is seen as HR98 reading 65535.
            await Ui.Until(() => Registers(sim, 98, 1)[0] == 700);
            buttons[1].PerformClick();
            await Ui.Until(() => Registers(sim, 98, 1)[0] == 65535);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void TargetFirmware_MigratesTheConfiguration_AndWritingToTheOtherFirmwareAsksFirst()
    {
        using var sim = Sim();
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            // The target item is found by its Tag, not by its text.
            var v70 = F<ToolStripMenuItem>(module, "firmwareToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().Single(i => (string)i.Tag! == "7.0");
            using (var boxes = new Boxes())
            {
                v70.PerformClick();
                // Switching asks first, then reports the parameters the other firmware lacks,
                // which include the second pickup's teeth.
                await Ui.Until(() => boxes.Shown.Count == 2);
                Assert.Contains(string.Format(S("FirmwareSwitchConfirmMessage"), "V7.0"), boxes.Shown[0]);
                Assert.Contains(S("FirmwareDroppedLabel"), boxes.Shown[1]);
                Assert.Contains("Dientes_P2", boxes.Shown[1]);
            }
            await Ui.Until(() => FirmwareMenuText(module) == "V7.1  (0x0710)" + S("FirmwareDetectedSuffix") + "|*V7.0  (0x0700)");
            Assert.EndsWith("*", module.Text);
            Assert.False(C<NumericUpDown>(module, "v7_Disp_Brillo").Enabled);   // not in 7.0
            Assert.True(F<NumericUpDown>(module, "nudGralPPV").Enabled);

            // Answering No to the firmware mismatch question stops the write. The pause followed
            // by Single shows that no further box appears.
            using (var boxes = new Boxes(DialogResult.No))
            {
                Click(module, "btnSendConfigToDevice");
                await Ui.Until(() => boxes.Shown.Count == 1);
                Assert.Contains(string.Format(S("FirmwareMismatchWriteMessage"), "V7.1", "V7.0"), boxes.Shown[0]);
                await Task.Delay(300);
                Assert.Single(boxes.Shown);
            }
            // The EEPROM coil is still clear and HR22 still holds the device's 48, so nothing was
            // written.
            Assert.False(Coil(sim, 12));
            Assert.Equal(new ushort[] { 48 }, Registers(sim, 22, 1));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void UpdateFirmware_From70To71_TheModuleFollowsAndCalibrationOpens()
    {
        // Forty bytes, split into a 32-byte record and an 8-byte record.
        byte[] code = Enumerable.Range(0, 40).Select(i => (byte)(i * 5)).ToArray();
        string hex = Write("rpm-7.1.hex", Record(4, 0, 0x00, 0x00), Record(0, 0x0000, code.Take(32).ToArray()), Record(0, 0x0020, code.Skip(32).ToArray()), Record(1, 0));
        string flash = Path.Combine(_dir, "flash.bin");
        // The device starts on SID 0x0700, writes the flashed image to the flash file, and comes
        // back reporting SID 0x0710.
        using var sim = Sim("--sid", "0x0700", "--boot-sid", "0x0710", "--boot-image", flash);
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            Assert.Equal("V7.0", Ui.Field<string>(Badge(module), "_detail"));
            // On 7.0 the calibration page names the firmware it needs and keeps its pickups
            // disabled.
            await Ui.Until(() => CalState(module) == string.Format(ChromeText.Get("CalNeedsFirmware"), "7.1"));
            Assert.False(C<Control>(module, "calPickups").Enabled);
            var button = (Button)module.Controls.Find("shellFirmware", true).Single();
            // Yes confirms the update and the path answers the file dialog.
            using (var boxes = new Boxes(DialogResult.Yes, hex))
            {
                button.PerformClick();
                await Ui.Until(() => boxes.Shown.Count == 2, 60);
                Assert.Contains(string.Format(ChromeText.Get("FwConfirm"), "RPM V7", "rpm-7.1.hex"), boxes.Shown[0]);
                Assert.Contains(string.Format(ChromeText.Get("FwDone"), "SID 0x0710"), boxes.Shown[1]);
            }
            // After the update the badge, the firmware menu, calibration and the 7.1-only fields
            // all follow the new SID.
            await Ui.Until(() => Ui.Field<string>(Badge(module), "_detail") == "V7.1");
            Assert.Equal("*V7.1  (0x0710)" + S("FirmwareDetectedSuffix") + "|V7.0  (0x0700)", FirmwareMenuText(module));
            await Ui.Until(() => CalState(module) == ChromeText.Get("CalHint"));
            Assert.True(C<NumericUpDown>(module, "v7_Disp_Brillo").Enabled);
            Modules.Close(main, module);
        });
        // The image holds the 40 code bytes followed by 0xFF up to 64 bytes.
        Assert.Equal(code.Concat(Enumerable.Repeat((byte)0xFF, 64 - code.Length)), File.ReadAllBytes(flash));
    }

    [Fact]
    public void Calibration_OnTheTwoPickupBoard_CorrectsTheSecondPickup()
    {
        // This board ID gives two pickups, so calibration shows a group for each.
        using var sim = Sim("--bid", "0x0404");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            ShowTab(module, "tabCalibration");
            await Ui.Until(() => C<Control>(module, "calPickups").Controls.Count == 2);
            Assert.Equal(new[] { "Pickup 1", "Pickup 2" }, C<Control>(module, "calPickups").Controls.Cast<Control>().Select(g => g.Text));
            Assert.True(C<NumericUpDown>(module, "v7_Dientes_P2").Enabled);   // V7.0D: both pickups
            C<NumericUpDown>(module, "calReference2").Value = 1500;
            C<Button>(module, "calStart2").PerformClick();
            await Ui.Until(() => C<Label>(module, "calResult2").Text.Length > 0);
            // 1497 rpm measured against 1500: factor 1.0000 × 1500 / 1497.
            Assert.Equal(string.Format(ChromeText.Get("CalDone"), 1497, 1.002), C<Label>(module, "calResult2").Text);
            // Factors are stored ×10000. Pickup 1 keeps 10000, and pickup 2 gets 1500 / 1497 ≈
            // 1.002, stored as 10020.
            Assert.Equal(new ushort[] { 10000, 10020 }, Registers(sim, 70, 2));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void NewOpenSaveAndSaveAs_KeepTheConfigurationInFiles_AndCloseSavesOnYes()
    {
        string first = Path.Combine(_dir, "first.json"), second = Path.Combine(_dir, "second.json");
        // A 7.0 file that sets only the teeth count, in HR22, to 44.
        string old = Write("v70.json", "{ \"DeviceModel\": \"RPM V7\", \"Version\": \"7.0\", \"Parameters\": [",
            "  { \"Name\": \"Dientes\", \"Category\": \"General\", \"DataType\": \"ushort\", \"ModbusHoldingRegisterAddress\": 22, \"Value\": 44 } ] }");
        Ui.Run(async () =>
        {
            // Offline, so everything in this test is file handling.
            var (main, module) = await OpenOfflineAsync();
            var teeth = F<NumericUpDown>(module, "nudGralPPV");
            teeth.Value = 30;
            Assert.EndsWith("*", module.Text);
            using (var boxes = new Boxes(DialogResult.OK, first))
            {
                // With no current file, Save asks for a path, which the answer supplies.
                F<ToolStripMenuItem>(module, "guardarToolStripMenuItem").PerformClick();
                await Ui.Until(() => boxes.Shown.Count == 1);
                Assert.Contains(S("SaveSuccessMessage"), boxes.Shown[0]);
            }
            Assert.Equal("first.json", F<Label>(module, "lblCurrentFile").Text);
            Assert.False(module.Text.EndsWith("*"));   // saved: no longer marked changed

            using (var boxes = new Boxes())
            {
                Click(module, "btnNew");
                await Ui.Until(() => boxes.Shown.Count == 2);
                Assert.Contains(S("NewConfigCompleteMessage"), boxes.Shown[1]);
            }
            // New brings the default of 60 back and returns the file label to the new-file text.
            await Ui.Until(() => teeth.Value == 60);
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);

            using (var boxes = new Boxes(DialogResult.OK, first))
            {
                Click(module, "btnLoadFromFile");
                await Ui.Until(() => boxes.Shown.Count == 1);
                Assert.Contains(S("LoadSuccessMessage"), boxes.Shown[0]);
            }
            await Ui.Until(() => teeth.Value == 30);

            // A file that does not load leaves the open file current, so Save cannot overwrite it.
            string broken = Path.Combine(_dir, "broken.json");
            File.WriteAllText(broken, "{ not json");
            using (var boxes = new Boxes(DialogResult.OK, broken))
            {
                Click(module, "btnLoadFromFile");
                // Waits for the box that begins with the error text before its first placeholder.
                await boxes.Answered(S("LoadErrorMessage").Split('{')[0]);
            }
            Assert.Equal("first.json", F<Label>(module, "lblCurrentFile").Text);

            // A file of firmware 7.0 is adapted to the 7.1 being edited, and says so.
            using (var boxes = new Boxes(DialogResult.OK, old))
            {
                Click(module, "btnLoadFromFile");
                await Ui.Until(() => boxes.Shown.Count == 2);
                Assert.Contains(string.Format(S("FirmwareFileMigratedMessage"), "7.0", "V7.1"), boxes.Shown[1]);
                Assert.Contains(S("FirmwareDefaultedLabel"), boxes.Shown[1]);
            }
            await Ui.Until(() => teeth.Value == 44);

            using (var boxes = new Boxes(DialogResult.OK, second))
            {
                F<ToolStripMenuItem>(module, "saveAsToolStripMenuItem").PerformClick();
                // Mono can bring back the migration box answered above when this dialog closes: wait for the save's own box.
                await boxes.Answered(S("SaveSuccessMessage"));
            }
            // Save As writes the migrated value, and second becomes the current file.
            Assert.Contains("\"Value\": 44", File.ReadAllText(second));
            teeth.Value = 45;
            // second is current at this point, so the checks after the run expect 45 in second and
            // first still holding 30.
            using (new Boxes(DialogResult.Yes))   // File › Exit with unsaved changes: Yes saves into the current file
                F<ToolStripMenuItem>(module, "salirToolStripMenuItem").PerformClick();
            Assert.True(module.IsDisposed);
            // The main form's closing question is answered Yes as well.
            using (new Boxes(DialogResult.Yes)) main.Close();
            main.Dispose();
        });
        Assert.Contains("\"Value\": 45", File.ReadAllText(second));
        Assert.Contains("\"Value\": 30", File.ReadAllText(first));
    }

    [Fact]
    public void LanguageHelpAndAbout()
    {
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            F<ToolStripMenuItem>(module, "showHelpPanelToolStripMenuItem").PerformClick();
            var panel = module.Controls.Find("evtenexHelpPanel", true).Single();
            Assert.True(panel.Visible);
            // OnMouseEnter is protected, so reflection raises a hover over the teeth field, and
            // the help panel then shows that field's text.
            typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(F<NumericUpDown>(module, "nudGralPPV"), new object[] { EventArgs.Empty });
            Assert.Contains(panel.Controls.OfType<Label>(), l => l.Text == S("Help_nudGralPPV"));
            using (var boxes = new Boxes(DialogResult.OK))
            {
                F<ToolStripMenuItem>(module, "acercaDeToolStripMenuItem").PerformClick();
                await Ui.Until(() => boxes.Shown.Count == 1);
                Assert.Contains("Evtenex RPM V7", boxes.Shown[0]);
            }
            F<ToolStripMenuItem>(module, "spanishToolStripMenuItem").PerformClick();
            // Changing the language replaces the open module with a new form, which is read back
            // from the main form's active module field.
            await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != module);
            var spanish = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
            await Ui.Until(() => !spanish.Text.EndsWith("*"));   // the reopened module settles its first binding
            Assert.Equal(new[] { "Generales", "Relés", "Pickups", "Salidas analógicas", "Display", "Calibración", "En vivo", "Tendencias" },
                F<TabControl>(spanish, "tabConfig").TabPages.Cast<TabPage>().Select(t => t.Text));
            Assert.Equal("Frecuencia", F<ComboBox>(spanish, "cbGralModo").Items[0]);
            Assert.True(F<ToolStripMenuItem>(spanish, "spanishToolStripMenuItem").Checked);

            // Switching back also creates a new form, whose first tab returns to English.
            F<ToolStripMenuItem>(spanish, "englishToolStripMenuItem").PerformClick();
            await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != spanish);
            var english = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
            Assert.Equal("General", F<TabControl>(english, "tabConfig").TabPages[0].Text);
            Modules.Close(main, english);
        });
    }

    // ---- rules and error paths ----

    [Fact]
    public void OfflineWritesAndReadsAreRefused()
    {
        Ui.Run(async () =>
        {
            var (main, module) = await OpenOfflineAsync();
            // With no device connected, the calibration page shows its offline text and keeps its
            // pickups disabled.
            Assert.Equal(ChromeText.Get("CalOffline"), CalState(module));
            Assert.False(C<Control>(module, "calPickups").Enabled);
            foreach (var (button, text) in new[] { ("btnSendConfigToDevice", "OfflineWriteError"), ("btnReadFromDevice", "OfflineReadError") })
            {
                using var boxes = new Boxes(DialogResult.OK);
                // Calls the send and read handlers by name rather than clicking, and expects the
                // offline error for each.
                Ui.Call(module, button == "btnReadFromDevice" ? "btnReadFromDevice_Click" : "btnWriteAllToDevice", module, EventArgs.Empty);
                await Ui.Until(() => boxes.Shown.Count == 1);
                Assert.Contains(S(text), boxes.Shown[0]);
            }
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Calibration_NeedsASpeed_TakesAnErasedFactorAsOne_RefusesAFactorOutOfRange_AndARefusedForceIsReported()
    {
        // HR12 and HR13 are 1000 and 0: pickup 1 reads 1000 and pickup 2 reads none, as the first
        // two calibrations show. HR70 and HR71 are 65535 and 10000. Every write of function 6 to
        // address 98 fails.
        string values = Write("rules.json", "{ \"holding\": { \"0x0C\": [1000, 0], \"0x46\": [65535, 10000] }, \"fail\": [ { \"fc\": 6, \"address\": 98 } ] }");
        // Built directly, without the shared value file, so the device holds only what the rules
        // file lists.
        using var sim = new DeviceSim("--values", values, "--sid", "0x0710", "--bid", "0x0404");
        Ui.Run(async () =>
        {
            var (main, module) = await OpenAsync(sim);
            ShowTab(module, "tabCalibration");
            await Ui.Until(() => C<Control>(module, "calPickups").Controls.Count == 2);
            // Clears the result first, so the wait sees the new verdict and not the previous one.
            async Task<string> Calibrate(int pickup, int reference)
            {
                var result = C<Label>(module, $"calResult{pickup}");
                result.Text = "";
                C<NumericUpDown>(module, $"calReference{pickup}").Value = reference;
                C<Button>(module, $"calStart{pickup}").PerformClick();
                await Ui.Until(() => result.Text.Length > 0);
                return result.Text;
            }
            Assert.Equal(ChromeText.Get("CalNoSpeed"), await Calibrate(2, 1000));
            // 1100 / 1000 × 1.0 = 1.1, which is stored as 11000.
            Assert.Equal(string.Format(ChromeText.Get("CalDone"), 1000, 1.1), await Calibrate(1, 1100));   // erased 0xFFFF counts as 1.0000
            Assert.Equal(new ushort[] { 11000, 10000 }, Registers(sim, 70, 2));
            // 5000 / 1000 = 5.0 is refused, and HR70 keeps 11000.
            Assert.Equal(string.Format(ChromeText.Get("CalOutOfRange"), 1000, 5000), await Calibrate(1, 5000));
            var verdict = C<Label>(module, "calResult1");   // the whole verdict is readable in its box
            // The refused verdict must fit inside its label when wrapped, and the label must fit
            // inside its parent.
            Assert.True(TextRenderer.MeasureText(verdict.Text, verdict.Font, new Size(verdict.Width, 0), TextFormatFlags.WordBreak).Height
                        <= verdict.Height && verdict.Bottom <= verdict.Parent!.ClientSize.Height);
            Assert.Equal(new ushort[] { 11000 }, Registers(sim, 70, 1));

            ShowTab(module, "tabPageV7Analog");
            using (var boxes = new Boxes(DialogResult.OK))
            {
                // Force writes HR98, which the rules file makes fail, so a command-failed box is
                // expected.
                C<NumericUpDown>(module, "nudV7TestA").Parent!.Controls.OfType<Button>().First().PerformClick();
                await Ui.Until(() => boxes.Shown.Count == 1);
                Assert.Contains(S("CommandFailedMessage").Split('{')[0], boxes.Shown[0]);
            }
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Lists every descendant depth-first, each parent before its children.
    /// </summary>
    static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
}
