/*
 * Opens the VDCMon module from its tile in the running program against a DeviceSim playing that
 * device, and checks its jobs end to end: defaults, connect state, live polling and tiles, device
 * reads and writes, device commands, files, language and help. The sim's request log, read through
 * Requests, pins down which Modbus blocks each job sends, while its Write, Read and Coils calls
 * set or inspect the device side. The last tests call the plugin's private encode and decode
 * methods and feed the sim faults to follow the error paths. Most helpers reach private fields,
 * controls and resources by name through reflection.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using JalneFen.Forms;
using Modbus.Device;
using Xunit;
using HostStrings = JalneFen.Strings;
using Settings = JalneFen.Properties.Settings;

namespace EvtenexConf.Tests;

/// <summary>
/// The VDCMon module (006, BID 0x0501 SID 0x0100) opened from its tile in the program, against DeviceSim playing a
/// VDCMon (stubs/DeviceSim/vdcmon.json): its jobs, then the register rules and error paths they rest on.
/// </summary>
public class VdcMonTests : IDisposable
{
    /// <summary>
    /// Climbs from the test output folder to the repository's stubs folder, so it depends on the
    /// build output layout.
    /// </summary>
    static readonly string Values = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/vdcmon.json"));
    /// <summary>
    /// One temp folder per test instance for saved configuration files, removed in Dispose.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-vdcmon-" + Guid.NewGuid().ToString("N"));

    // The live switch stays off unless a test needs it, so polling does not queue behind each job's requests.
    public VdcMonTests()
    {
        // Created up front so the file tests have a real folder to save into.
        Directory.CreateDirectory(_dir);
        // Only the live test and the language test switch it back on.
        LiveUpdateSetting.Enabled = false;
    }

    public void Dispose()
    {
        // Turned back on so later tests start with the usual switch; settings are reset and the
        // folder removed, ignoring a folder that cannot be deleted.
        LiveUpdateSetting.Enabled = true;
        Settings.Default.Reset();
        try { Directory.Delete(_dir, true); } catch { }
    }

    // ---- jobs --------------------------------------------------------------------------------

    [Fact]
    public void OpenTile_ShowsDefaultsAndTheDevice_DisconnectConnect_ComSettingsOwnedByTheMainWindow()
    {
        // Covers what the module shows before any read: the model's defaults, the online badge,
        // the disconnect and connect cycle, and the settings dialog.
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            Assert.Equal("frmVDCMon", module.GetType().Name);
            Assert.Same(main, module.Owner);
            Assert.Equal(S(module, "Title"), module.Text);
            // The file label shows the shell's new-file text until a file is saved or opened.
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);
            // General tab and Banks table show the model's defaults until something is read.
            Assert.Equal(1m, F<NumericUpDown>(module, "nudMBS_Address").Value);
            // Model defaults before any read: address 1, 19200 baud, buzzer on, auto-ACK off, and
            // a firmware label of "---".
            Assert.Equal("19200", F<ComboBox>(module, "cbBaud").Text);
            Assert.True(F<CheckBox>(module, "chkBuzzEnabled").Checked);
            Assert.False(F<CheckBox>(module, "chkAutoACK").Checked);
            Assert.Equal(S(module, "Lbl_Firmware") + ": ---", F<Label>(module, "lblVersionFirmware").Text);
            // Control names are indexed from 0 while banks are numbered from 1.
            for (int i = 0; i < 4; i++)
            {
                Assert.True(F<CheckBox>(module, $"chkCh{i}Enabled").Checked);
                // Each bank defaults to 21.11 V low, 28.15 V high, 0.50 V hysteresis and a delay
                // of 5.
                Assert.Equal(new[] { 21.11m, 28.15m, 0.50m, 5m },
                    new[] { "LowV", "HighV", "Hyst", "Delay" }.Select(n => F<NumericUpDown>(module, $"nudBank{i}{n}").Value));
                Assert.Equal(S(module, "Status_Normal"), F<Label>(module, $"lblBank{i}Status").Text);
                // Built with the current culture's number format, so the expected text matches
                // whatever culture the test runs under.
                Assert.Equal($"{0f:F2} V", F<Label>(module, $"lblCh{i}VdcActual").Text);
                Assert.Equal("0", F<Label>(module, $"lblCh{i}ErrorCom").Text);
            }
            // The Live and Trends tabs exist even while live updating is off.
            var tabs = F<TabControl>(module, "tabConfig").TabPages.Cast<TabPage>().Select(t => t.Name).ToList();
            Assert.Contains("tabLive", tabs);
            Assert.Contains("tabTrends", tabs);
            // Online: the badge names the device the program is connected to.
            var badge = (DeviceBadge)module.Controls.Find("shellBadge", true).Single();
            Assert.True(Ui.Field<bool>(badge, "_online"));
            Assert.Equal((ushort)0x0100, Ui.Field<ushort>(badge, "_sid"));
            Assert.Equal((ushort)0x0501, Ui.Field<ushort>(badge, "_bid"));
            AssertOnline(module, true);

            // Disconnecting from inside the module also takes the shared badge offline.
            F<Button>(module, "buttonDisconnect").PerformClick();
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            AssertOnline(module, false);
            Assert.False(Ui.Field<bool>(badge, "_online"));

            // Com. settings (offline only): the program's own dialog, owned by the main window.
            using (var boxes = new Boxes(DialogResult.Cancel))
            {
                // The module opens the program's own settings dialog, which the scope answers
                // Cancel after noting its type and owner.
                F<Button>(module, "buttonSettings").PerformClick();
                Assert.Equal("FrmSettings", boxes.Forms.First().Type);
                Assert.Same(main, boxes.Forms.First().Owner);
            }

            F<Button>(module, "buttonConnect").PerformClick();
            await Ui.Until(() => F<Button>(module, "buttonDisconnect").Enabled);
            AssertOnline(module, true);
            Assert.True(Ui.Field<bool>(badge, "_online"));
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// The controls flip together: Connect and Settings are enabled only offline; Disconnect, the
    /// online commands and the live box only online.
    /// </summary>
    static void AssertOnline(Form module, bool online)
    {
        Assert.Equal(!online, F<Button>(module, "buttonConnect").Enabled);
        Assert.Equal(!online, F<Button>(module, "buttonSettings").Enabled);
        Assert.Equal(online, F<Button>(module, "buttonDisconnect").Enabled);
        Assert.Equal(online, F<GroupBox>(module, "gbOnlineCommands").Enabled);
        Assert.Equal(online, F<CheckBox>(module, "cbLiveUpdate").Enabled);
    }

    [Fact]
    public void Live_IsTickedWhileOnline_ShowsTheBanksInTheTableAndTheLiveTabs_AndFollowsTheDevice()
    {
        // This test needs polling, so the switch is turned on before the sim and module start.
        LiveUpdateSetting.Enabled = true;
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // Live update is ticked as soon as the module is online.
            Assert.True(F<CheckBox>(module, "cbLiveUpdate").Checked);
            var tabs = F<TabControl>(module, "tabConfig");
            tabs.SelectedTab = tabs.TabPages["tabLive"];
            var tiles = Tiles(module);
            // One tile per bank, named from the Row_Bank format with 1 to 4.
            Assert.Equal(Enumerable.Range(1, 4).Select(n => string.Format(S(module, "Row_Bank"), n)), tiles.Select(t => t.AccessibleName));

            // vdcmon.json: bank 3 under-voltage, bank 4 with two com. errors.
            await Ui.Until(() => F<Label>(module, "lblCh3VdcActual").Text == $"{27.05f:F2} V");
            // Once bank 4's voltage has appeared the first poll has landed, so bank 1, the
            // statuses and the firmware label are checked without waiting.
            Assert.Equal($"{27.12f:F2} V", F<Label>(module, "lblCh0VdcActual").Text);
            Assert.Equal(S(module, "Status_UV"), F<Label>(module, "lblBank2Status").Text);
            Assert.Equal("2", F<Label>(module, "lblCh3ErrorCom").Text);
            Assert.Equal(S(module, "Lbl_Firmware") + ": VDCMon 1.00", F<Label>(module, "lblVersionFirmware").Text);
            // Tiles are updated apart from the labels, hence a second wait.
            await Ui.Until(() => tiles[3].Text == $"{27.05:F2} V");
            Assert.Equal($"{27.12:F2} V", tiles[0].Text);
            Assert.Equal(S(module, "Status_UV"), tiles[2].AccessibleDescription);
            Assert.Equal(LiveSeverity.Bad, Severity(tiles[2]));
            // A normal bank with com. errors shows both texts joined by " · " yet stays Ok, while
            // under-voltage is Bad.
            Assert.Equal(S(module, "Status_Normal") + " · " + string.Format(S(module, "Live_ComErrors"), 2), tiles[3].AccessibleDescription);
            Assert.Equal(LiveSeverity.Ok, Severity(tiles[3]));
            // Only the read-only values are polled, in blocks of neighbouring registers.
            Assert.Equal(new[] { "FC3 0000x2", "FC3 0014x13", "FC3 0065x4", "FC3 00C9x4", "FC3 012Dx4", "FC3 0191x4" },
                sim.Requests().Distinct().OrderBy(r => r.Substring(4)));

            // The device's bank 1 goes over-voltage at 29.5 V.
            sim.Write(0x65, 2, 0);
            // The float voltage goes to 0x67-0x68 low word first, after the two status words
            // written at 0x65.
            sim.Write(0x67, Words(29.5f));
            await Ui.Until(() => F<Label>(module, "lblCh0VdcActual").Text == $"{29.5f:F2} V");
            Assert.Equal(S(module, "Status_OV"), F<Label>(module, "lblBank0Status").Text);
            // The tile follows the label once the next poll reaches it.
            await Ui.Until(() => tiles[0].AccessibleDescription == S(module, "Status_OV"));
            Assert.Equal($"{29.5:F2} V", tiles[0].Text);
            Assert.Equal(LiveSeverity.Bad, Severity(tiles[0]));
            // The trend tab samples the bank voltages.
            await Ui.Until(() => Samples(module, "Channel1_Vdc_Actual").Any(v => Math.Abs(v - 29.5) < 0.01));

            // Unticking stops polling and dims every tile rather than clearing them.
            F<CheckBox>(module, "cbLiveUpdate").Checked = false;
            await Ui.Until(() => tiles.All(t => (bool)t.GetType().GetProperty("Dimmed")!.GetValue(t)!));
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Searches the Live tab's whole control tree and matches the tile by type name, since the tile
    /// type is not referenced from here.
    /// </summary>
    static List<Control> Tiles(Form module)
        => Descendants(module.Controls.Find("tabLive", true).Single()).Where(c => c.GetType().Name == "TileView").ToList();

    /// <summary>
    /// Severity is read through reflection for the same reason.
    /// </summary>
    static LiveSeverity Severity(Control tile) => (LiveSeverity)tile.GetType().GetProperty("Severity")!.GetValue(tile)!;

    /// <summary>
    /// Digs the trend buffer out of the module's _live object; a key with no trace yet gives an
    /// empty list rather than an error.
    /// </summary>
    static IEnumerable<double> Samples(Form module, string key)
    {
        var traces = (IDictionary)Ui.Field<object>(Ui.Field<object>(module, "_live"), "_traces");
        if (!traces.Contains(key)) return Enumerable.Empty<double>();
        var samples = (IEnumerable<(DateTime, double?)>)traces[key]!.GetType().GetProperty("Samples")!.GetValue(traces[key])!;
        // Samples without a value are dropped, and ToList takes the values as they are at the
        // call.
        return samples.Where(s => s.Item2.HasValue).Select(s => s.Item2!.Value).ToList();
    }

    /// <summary>
    /// Covers a full read, a write of changed values, and the EEPROM save coil that follows the
    /// write.
    /// </summary>
    [Fact]
    public void ReadFromDevice_ShowsItsRegisters_WriteToDevice_ChangesThemThenSavesToEeprom()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // The device holds: 57600 Bd, address 7, buzzer off, auto-ACK on, bank 1 at 19.75 V / 9 s, bank 4 off,
            // firmware "V2.1b" (floats low word first, text low byte first).
            sim.Write(0x0B, 4, 7, 0, 1);
            // The firmware text fills 13 registers from 0x14, low byte first; the trailing zeros
            // clear what the values file held there.
            sim.Write(0x14, new ushort[] { 0x3256, 0x312E, 0x0062 }.Concat(new ushort[10]).ToArray());
            // 19.75 V as two words, low word first.
            sim.Write(0x69, 0x0000, 0x419E);
            sim.Write(0x6D, 9);
            sim.Write(0x190, 0);
            // Called only to empty the request log, so the assertion below sees just the read's
            // requests.
            sim.Requests();

            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnReadFromDevice").PerformClick();
                // Bank 4's enabled register sits in the last block read, so its checkbox turning
                // off marks the end of the read.
                await Ui.Until(() => F<CheckBox>(module, "chkCh3Enabled").Checked == false);
                Assert.Contains(S(module, "ReadConfirmMessage"), boxes.All);
            }
            // The baud register holds the combo's index: 4 shows as 57600, and the index 5 chosen
            // below is written back as 5.
            Assert.Equal("57600", F<ComboBox>(module, "cbBaud").Text);
            Assert.Equal(7m, F<NumericUpDown>(module, "nudMBS_Address").Value);
            Assert.False(F<CheckBox>(module, "chkBuzzEnabled").Checked);
            Assert.True(F<CheckBox>(module, "chkAutoACK").Checked);
            Assert.Equal(S(module, "Lbl_Firmware") + ": V2.1b", F<Label>(module, "lblVersionFirmware").Text);
            Assert.Equal(19.75m, F<NumericUpDown>(module, "nudBank0LowV").Value);
            Assert.Equal(9m, F<NumericUpDown>(module, "nudBank0Delay").Value);
            // A configuration read also fills the actual voltage and status labels.
            Assert.Equal($"{27.12f:F2} V", F<Label>(module, "lblCh0VdcActual").Text);
            Assert.Equal(S(module, "Status_UV"), F<Label>(module, "lblBank2Status").Text);
            // Values read from the device are not unsaved changes, so no * is added.
            Assert.False(module.Text.EndsWith("*"));
            // Read in blocks of neighbouring registers, split at each gap of the register map.
            Assert.Equal(new[] { "FC3 0000x2", "FC3 000Bx4", "FC3 0014x13", "FC3 0064x12", "FC3 00C8x12", "FC3 012Cx12", "FC3 0190x12" },
                sim.Requests());

            F<NumericUpDown>(module, "nudMBS_Address").Value = 12;
            F<ComboBox>(module, "cbBaud").SelectedIndex = 5;
            F<CheckBox>(module, "chkBuzzEnabled").Checked = true;
            F<NumericUpDown>(module, "nudBank0LowV").Value = 21.11m;
            F<NumericUpDown>(module, "nudBank0HighV").Value = 27.5m;
            F<NumericUpDown>(module, "nudBank0Delay").Value = 8;
            F<NumericUpDown>(module, "nudBank0Hyst").Value = 0.25m;
            // chkCh1Enabled belongs to bank 2, whose enabled register is 0xC8.
            F<CheckBox>(module, "chkCh1Enabled").Checked = false;
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                // The scope answers the write confirmation Yes; the wait ends at the success
                // message.
                F<Button>(module, "btnWriteToDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "WriteSuccessMessage")));
                Assert.Contains(S(module, "WriteConfirmMessage"), boxes.All);
            }
            // Baud index 5, address 12, buzzer 1, and auto-ACK 1 kept from the read.
            Assert.Equal(new ushort[] { 5, 12, 1, 1 }, sim.Read(0x0B, 4));
            Assert.Equal(new ushort[] { 1 }, sim.Read(0x64, 1));
            // 21.11 V written as 0xE148, 0x41A8, then the high voltage, a delay of 8 and the
            // hysteresis, in register order 0x69 to 0x6F.
            Assert.Equal(new ushort[] { 0xE148, 0x41A8 }.Concat(Words(27.5f)).Concat(new ushort[] { 8 }).Concat(Words(0.25f)),
                sim.Read(0x69, 7));
            Assert.Equal(new ushort[] { 0 }, sim.Read(0xC8, 1));
            // Bank 4 stays off as it was read.
            Assert.Equal(new ushort[] { 0 }, sim.Read(0x190, 1));
            // Coil 6, the EEPROM save, is set after the registers.
            Assert.True(sim.Coils(6, 1)[0]);
            // The writable registers in blocks, 0x0B-0x0E then per bank "enabled" and 0x05-0x0B, then the EEPROM coil.
            Assert.Equal(new[] { "FC16 000Bx4", "FC16 0064x1", "FC16 0069x7", "FC16 00C8x1", "FC16 00CDx7",
                                 "FC16 012Cx1", "FC16 0131x7", "FC16 0190x1", "FC16 0195x7", "FC5 0006x1" },
                sim.Requests());
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Each command is a coil or a register write that the sim shows; the EEPROM load and the
    /// defaults are followed by a read, so the address changed on the device appears in the module.
    /// </summary>
    [Fact]
    public void DeviceCommands_SaveAndLoadEeprom_FirmwareDefaults_AckAlarms_Restart()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            sim.Requests();
            using var boxes = new Boxes(DialogResult.Yes);
            // Clears earlier boxes before the click so the wait matches this command's own
            // completion text.
            async Task Run(string button, string done)
            {
                boxes.Shown.Clear();
                F<Button>(module, button).PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, done)));
            }

            await Run("btnSaveEeprom", "EepromSaved");
            // Save EEPROM sets coil 6 alone among coils 5 to 8.
            Assert.Equal(new[] { false, true, false, false }, sim.Coils(5, 4));

            // The address is changed on the device only, so seeing it after the load shows the
            // module read it back.
            sim.Write(0x0C, 9);
            await Run("btnLoadEeprom", "EepromRead");
            Assert.True(sim.Coils(7, 1)[0]);
            Assert.Equal(9m, F<NumericUpDown>(module, "nudMBS_Address").Value);

            sim.Write(0x0C, 4);
            await Run("btnLoadDefaults", "DefaultsLoaded");
            // Defaults ask for confirmation first, answered Yes by the scope.
            Assert.Contains(S(module, "ConfirmDefaults"), boxes.All);
            Assert.True(sim.Coils(8, 1)[0]);
            Assert.Equal(4m, F<NumericUpDown>(module, "nudMBS_Address").Value);

            await Run("btnAckAlarms", "AckSent");
            Assert.True(sim.Coils(5, 1)[0]);

            await Run("btnResetDevice", "ResetSent");
            Assert.Contains(S(module, "ConfirmReset"), boxes.All);
            // Restart writes 0xDEAD to register 0x50 rather than using a coil.
            Assert.Equal(new ushort[] { 0xDEAD }, sim.Read(0x50, 1));

            // FC3 reads are filtered out since loads are followed by reads; what remains is each
            // command in click order.
            Assert.Equal(new[] { "FC5 0006x1", "FC5 0007x1", "FC5 0008x1", "FC5 0005x1", "FC16 0050x1" },
                sim.Requests().Where(r => !r.StartsWith("FC3")));
            boxes.Dispose();
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Walks Save, Save again, Save As, New and Open, a broken file, and closing with unsaved
    /// changes, following the file label and the trailing * in the title.
    /// </summary>
    [Fact]
    public void Files_SaveSaveAsNewOpen_TheUnsavedMark_AndClosingWithUnsavedChangesAsks()
    {
        using var sim = new Sim(Values);
        string first = Path.Combine(_dir, "first.cfg"), second = Path.Combine(_dir, "second.cfg");
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            var fileName = F<Label>(module, "lblCurrentFile");
            var low = F<NumericUpDown>(module, "nudBank0LowV");
            var high = F<NumericUpDown>(module, "nudBank0HighV");
            Assert.False(module.Text.EndsWith("*"));
            low.Value = 22.5m;
            // Any edit appends * to the title.
            Assert.EndsWith("*", module.Text);

            // Save with no file yet asks for one.
            using (var boxes = new Boxes(DialogResult.OK, first))
            {
                F<Button>(module, "btnSaveToFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
                // The first save, with no current file, brings up exactly one DialogForm to ask
                // for the file.
                Assert.Equal(1, boxes.Forms.Count(f => f.Type == "DialogForm"));
            }
            Assert.False(module.Text.EndsWith("*"));
            Assert.Equal("first.cfg", fileName.Text);
            // The saved file is checked by parameter name, comparing to three decimal places.
            Assert.Equal(22.5, Saved(first, "Channel1_Vdc_BajoVoltaje"), 3);

            // Save again writes the same file without asking.
            high.Value = 29m;
            using (var boxes = new Boxes(DialogResult.OK))
            {
                F<Button>(module, "btnSaveToFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
                // With a current file no dialog form appears.
                Assert.DoesNotContain(boxes.Forms, f => f.Type == "DialogForm");
            }
            Assert.Equal(29, Saved(first, "Channel1_Vdc_AltoVoltaje"), 3);

            using (var boxes = new Boxes(DialogResult.OK, second))
            {
                F<ToolStripMenuItem>(module, "mnuFileSaveAs").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
            }
            // Save As makes second.cfg the current file.
            Assert.Equal("second.cfg", fileName.Text);
            Assert.Equal(29, Saved(second, "Channel1_Vdc_AltoVoltaje"), 3);

            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnNew").PerformClick();
                // New asks before discarding and then reports completion.
                Assert.Contains(S(module, "NewConfigConfirmMessage"), boxes.All);
                Assert.Contains(S(module, "NewConfigCompleteMessage"), boxes.All);
            }
            // DoEvents lets pending UI updates run before the reset values are read.
            Application.DoEvents();
            Assert.Equal(21.11m, low.Value);
            Assert.Equal(28.15m, high.Value);
            Assert.Equal(ChromeText.Get("NewFile"), fileName.Text);

            using (var boxes = new Boxes(DialogResult.OK, first))
            {
                F<Button>(module, "btnLoadFromFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "LoadSuccessMessage")));
            }
            // Waiting for _isLoading to clear keeps the checks from reading controls that are
            // still being filled.
            await Ui.Until(() => !Ui.Field<bool>(module, "_isLoading"));
            Assert.Equal(22.5m, low.Value);
            Assert.Equal(29m, high.Value);
            Assert.Equal("first.cfg", fileName.Text);
            // A freshly loaded file is not marked unsaved.
            Assert.False(module.Text.EndsWith("*"));

            // A file that does not load leaves the open file current, so Save cannot overwrite it.
            string broken = Path.Combine(_dir, "broken.cfg");
            // Text that is not valid JSON.
            File.WriteAllText(broken, "{ not json");
            using (var boxes = new Boxes(DialogResult.OK, broken))
            {
                F<Button>(module, "btnLoadFromFile").PerformClick();
                // Waits until the error box, matched by the text before its placeholder, has been
                // answered.
                await boxes.Answered(Prefix(S(module, "LoadErrorMessage")));
            }
            Assert.Equal("first.cfg", fileName.Text);

            // Closing with unsaved changes asks; Cancel keeps the module, Yes saves into the open file.
            high.Value = 30m;
            using (var boxes = new Boxes(DialogResult.Cancel))
            {
                // Cancel on the unsaved question keeps the form open and undisposed.
                module.Close();
                Assert.Contains(ChromeText.Get("UnsavedChangesMessage"), boxes.All);
            }
            Assert.False(module.IsDisposed);
            Assert.True(module.Visible);
            // Answering Yes saves into first.cfg before the form is disposed, as the 30 found in
            // the file shows.
            Modules.Close(main, module, DialogResult.Yes);
            Assert.True(module.IsDisposed);
            Assert.Equal(30, Saved(first, "Channel1_Vdc_AltoVoltaje"), 3);
        });
    }

    /// <summary>The value a saved configuration file holds for the named parameter.</summary>
    static double Saved(string file, string name)
    {
        // Finds the parameter's "Name" entry and the first "Value" after it within the same
        // object, the lazy [^}]*? stopping at the nearest closing brace; the number may carry a
        // sign, decimals or an exponent.
        var m = Regex.Match(File.ReadAllText(file), "\"Name\":\\s*\"" + name + "\"[^}]*?\"Value\":\\s*([-0-9.Ee]+)");
        Assert.True(m.Success, $"{name} in {File.ReadAllText(file)}");
        // Parsed with the invariant culture, since the number in the file uses a dot.
        return double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Switching language closes the module and opens a new one in es-UY; texts fetched later on
    /// the message loop, such as live tiles and the close question, must be Spanish as well.
    /// </summary>
    [Fact]
    public void Language_ReopensTheModuleInSpanish_AndTextsFetchedLaterAreSpanishToo()
    {
        LiveUpdateSetting.Enabled = true;
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            // As the program's Main does, the UI thread runs in the language of the settings.
            using (ExecutionContext.SuppressFlow()) SynchronizationContext.Current!.Post(_ => SetCulture("en-US"), null);
            // The delay lets the posted culture change run on the UI thread before the module
            // opens.
            await Task.Delay(100);
            var (main, module) = await Open(sim);
            Assert.True(F<ToolStripMenuItem>(module, "englishToolStripMenuItem").Checked);
            // Clicked from the message loop, as a user clicks: not inside this test's flowing context.
            Ui.FromLoop(module, F<ToolStripMenuItem>(module, "spanishToolStripMenuItem").PerformClick);
            // A different module that is visible marks the end of the switch.
            await Ui.Until(() => Active(main) != module && Active(main).Visible);
            Assert.True(module.IsDisposed);
            var spanish = Active(main);
            // The choice is saved as es-UY.
            Assert.Equal("es-UY", Settings.Default.UserLanguage);
            Assert.Equal(S(spanish, "Title", "es-UY"), spanish.Text);
            // Makes sure the title really differs between the two cultures, so the check above
            // means something.
            Assert.NotEqual(S(spanish, "Title", "en-US"), spanish.Text);
            Assert.Equal(S(spanish, "Tab_Banks", "es-UY"), F<TabPage>(spanish, "tabBanks").Text);
            Assert.Equal(Es(() => ChromeText.Get("NewFile")), F<Label>(spanish, "lblCurrentFile").Text);
            Assert.True(F<ToolStripMenuItem>(spanish, "spanishToolStripMenuItem").Checked);

            // Later, from the message loop: the live tile of bank 3 (under-voltage) and the close question.
            var tiles = Tiles(spanish);
            // Waits for a live poll to give bank 3's tile the Spanish under-voltage text.
            await Ui.Until(() => tiles[2].AccessibleDescription == S(spanish, "Status_UV", "es-UY"));
            Assert.Equal(S(spanish, "Status_UV", "es-UY"), F<Label>(spanish, "lblBank2Status").Text);
            // Polling is stopped and a delay changed, so closing has an unsaved change to ask
            // about.
            F<CheckBox>(spanish, "cbLiveUpdate").Checked = false;
            F<NumericUpDown>(spanish, "nudBank0Delay").Value = 7;
            using (var boxes = new Boxes(DialogResult.Cancel))
            {
                // Close runs from the message loop, so the question is built in the loop's
                // culture, not the test's.
                Ui.FromLoop(spanish, spanish.Close);
                await boxes.Answered(Es(() => ChromeText.Get("UnsavedChangesMessage")));
            }
            Assert.False(spanish.IsDisposed);

            // Back to English, leaving the unsaved change.
            using (new Boxes(DialogResult.No))
            {
                // The scope answers No to boxes raised by the switch back.
                Ui.FromLoop(spanish, F<ToolStripMenuItem>(spanish, "englishToolStripMenuItem").PerformClick);
                await Ui.Until(() => Active(main) != spanish && Active(main).Visible);
            }
            // The reopened module's title is English again.
            Assert.Equal(S(spanish, "Title", "en-US"), Active(main).Text);
            Modules.Close(main, Active(main));
        });
    }

    /// <summary>Runs <paramref name="action"/> later from the message loop, without this test's execution context.</summary>
    static Form Active(FrmMain main) => (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");

    static void SetCulture(string name)
    {
        // Sets both the formatting culture and the resource culture of the current thread.
        Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
    }

    static string Es(Func<string> text)
    {
        // Fetches a string under es-UY and restores the previous UI culture even if the fetch
        // throws.
        var previous = Thread.CurrentThread.CurrentUICulture;
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-UY");
        try { return text(); }
        finally { Thread.CurrentThread.CurrentUICulture = previous; }
    }

    /// <summary>
    /// Hovering is simulated by calling Control's protected OnMouseEnter through reflection; the
    /// help text must equal the resource "Help_" plus the control's name.
    /// </summary>
    [Fact]
    public void HelpPanel_ShowsTheTextOfTheControlUnderTheMouse_AndAboutNamesTheModule()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            var panel = module.Controls.Find("evtenexHelpPanel", true).Single();
            // The help text control is the panel's child docked to fill.
            var text = panel.Controls.Cast<Control>().Single(c => c.Dock == DockStyle.Fill);
            var item = F<ToolStripMenuItem>(module, "showHelpPanelToolStripMenuItem");
            Assert.False(panel.Visible);
            item.PerformClick();
            Assert.True(panel.Visible);
            Assert.True(item.Checked);
            foreach (var name in new[] { "btnNew", "nudBank0LowV" })
            {
                typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)!
                    .Invoke(F<Control>(module, name), new object[] { EventArgs.Empty });
                Assert.Equal(S(module, "Help_" + name), text.Text);
            }
            item.PerformClick();
            Assert.False(panel.Visible);

            using (var boxes = new Boxes(DialogResult.OK))
            {
                F<Button>(module, "btnAbout").PerformClick();
                Assert.Contains("Evtenex VDCMon", boxes.All);
                Assert.Contains("BID: 0x0501", boxes.All);
                // The version is formatted from the module assembly's major, minor and build
                // numbers.
                Assert.Contains(string.Format(ChromeText.Get("AboutVersion"), module.GetType().Assembly.GetName().Version!.ToString(3)), boxes.All);
            }
            Modules.Close(main, module);
        });
    }

    // ---- rules and error paths -----------------------------------------------------------------

    [Fact]
    public void Rules_FloatsTravelLowWordFirst_StringsLowByteFirstInMaxLengthRegisters_BytesAndBoolsFromTheLowBits()
    {
        // Loads the plugin assembly from the Plugins folder and reaches MainViewModel's private
        // static GetParameterData and ParseParameterValue through reflection.
        var vm = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Plugins", "VDCMon.dll")).GetType("VDCMon.MainViewModel")!;
        // Encode builds a Parameter from type, value and MaxLength and returns the registers it
        // becomes.
        ushort[] Encode(string type, object value, int? max = null)
            => (ushort[])vm.GetMethod("GetParameterData", BindingFlags.Static | BindingFlags.NonPublic)!
                .Invoke(null, new object[] { new Parameter { DataType = type, Value = value, MaxLength = max } })!;
        // Decode parses into the Parameter's Value, so a value left null shows nothing was taken
        // from the data.
        object? Decode(string type, ushort[] data, int? max = null)
        {
            var p = new Parameter { DataType = type, MaxLength = max };
            vm.GetMethod("ParseParameterValue", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, new object[] { p, data });
            return p.Value;
        }

        // 1.0f has bits 0x3F800000, sent low word 0x0000 first.
        Assert.Equal(new ushort[] { 0x0000, 0x3F80 }, Encode("float", 1.0f));
        // A NumericUpDown's decimal is encoded as a float too.
        Assert.Equal(new ushort[] { 0xE148, 0x41A8 }, Encode("float", 21.11m));   // a NumericUpDown's decimal
        Assert.Equal(28.15f, Decode("float", new ushort[] { 0x3333, 0x41E1 }));
        // MaxLength 5 gives three registers of six bytes, so "ABCDEFG" keeps "ABCDEF" with A in
        // the low byte; "AB" is padded with zero registers.
        Assert.Equal(new ushort[] { 0x4241, 0x4443, 0x4645 }, Encode("string", "ABCDEFG", 5));
        Assert.Equal(new ushort[] { 0x4241, 0x0000, 0x0000 }, Encode("string", "AB", 5));
        // Decoding stops at the zero byte after C.
        Assert.Equal("ABC", Decode("string", new ushort[] { 0x4241, 0x0043, 0x0000 }, 5));
        // A byte takes the register's low 8 bits, dropping the 0x12.
        Assert.Equal((byte)7, Decode("byte", new ushort[] { 0x1207 }));
        Assert.Equal(new ushort[] { 12 }, Encode("byte", 12m));
        // 2 decodes as true, so a bool is not taken from bit 0 alone.
        Assert.Equal(true, Decode("bool", new ushort[] { 2 }));
        Assert.Equal(new ushort[] { 1 }, Encode("bool", true));
        // An int such as a SelectedIndex goes out as one register.
        Assert.Equal(new ushort[] { 3 }, Encode("ushort", 3));                  // a ComboBox's SelectedIndex
        // A reply shorter than the parameter leaves its value alone.
        Assert.Null(Decode("float", new ushort[] { 0x3F80 }));
    }

    /// <summary>
    /// Copies the values file with two faults added, then checks that a refused write stops the
    /// job, a failed read keeps the later values, and a silent device takes the module offline.
    /// </summary>
    [Fact]
    public void Errors_ExceptionRepliesStopTheJobAndAreShown_ADeviceThatStopsAnsweringTakesTheModuleOffline()
    {
        // Bank 1 "enabled" accepts only 0; a read starting at the firmware text gets exception 04.
        string values = Path.Combine(_dir, "vdcmon-errors.json");
        // Inserts a limit for 0x64 at the start of the "limits" object and appends a "fail" entry
        // before the file's final brace.
        File.WriteAllText(values, File.ReadAllText(Values).Replace("\"limits\": {", "\"limits\": { \"0x64\": [0, 0],")
            .TrimEnd().TrimEnd('}') + ", \"fail\": [{ \"fc\": 3, \"address\": \"0x14\" }] }");
        // Not a using declaration, since the test disposes the sim partway; the finally still
        // disposes it when the test fails earlier.
        var sim = new Sim(values);
        try
        {
            Ui.Run(async () =>
            {
                var (main, module) = await Open(sim);
                using var boxes = new Boxes(DialogResult.Yes);

                // Write: the first block lands, the refused one stops the job before the EEPROM coil.
                F<NumericUpDown>(module, "nudMBS_Address").Value = 12;
                // The 0x0B block goes out first; bank 1's enabled write of 1 breaks the 0x64
                // limit, so the 0x69 block with 27.5 V and the EEPROM coil never follow.
                F<NumericUpDown>(module, "nudBank0HighV").Value = 27.5m;
                F<Button>(module, "btnWriteToDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")));
                Assert.Contains(Prefix(S(module, "SaveErrorMessage")), boxes.All);
                Assert.DoesNotContain(S(module, "WriteSuccessMessage"), boxes.All);
                // Address 12 reached the device.
                Assert.Equal(12, sim.Read(0x0C, 1)[0]);
                // The high voltage is still the 28.15 default.
                Assert.Equal(Words(28.15f), sim.Read(0x6B, 2));
                Assert.False(sim.Coils(6, 1)[0]);
                // An exception reply does not take the module offline.
                Assert.True(F<Button>(module, "buttonDisconnect").Enabled);

                // Read: the blocks before the failing one are shown, the later ones keep their values.
                sim.Write(0x0D, 0);
                // These device changes show which read blocks landed: buzzer off in 0x0B-0x0E
                // comes before the failing 0x14 block, and bank 1's 19.75 V comes after it.
                sim.Write(0x69, Words(19.75f));
                boxes.Shown.Clear();
                F<Button>(module, "btnReadFromDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")));
                Assert.Contains(Prefix(S(module, "LoadErrorMessage")), boxes.All);
                Assert.False(F<CheckBox>(module, "chkBuzzEnabled").Checked);
                // The bank block after the failure is never read, so 21.11 stays.
                Assert.Equal(21.11m, F<NumericUpDown>(module, "nudBank0LowV").Value);
                Assert.True(F<Button>(module, "buttonDisconnect").Enabled);

                // The device stops answering: the job says so and the module goes offline; Connect then fails.
                sim.Dispose();
                boxes.Shown.Clear();
                F<Button>(module, "btnReadFromDevice").PerformClick();
                // The read has to time out before the box appears.
                await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")), 60);
                // The host's own not-responding text is shown.
                Assert.Contains(HostStrings.ErrorDeviceNotResponding, boxes.All);
                await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
                // The module has gone offline by itself.
                AssertOnline(module, false);

                boxes.Shown.Clear();
                F<Button>(module, "buttonConnect").PerformClick();
                // With the sim gone Connect fails too; the text before ConnectionFailed's
                // placeholder matches whatever reason follows it.
                await Ui.Until(() => boxes.All.Contains(Prefix(ChromeText.Get("ConnectionFailed"))), 60);
                AssertOnline(module, false);
                boxes.Dispose();
                Modules.Close(main, module);
            });
        }
        finally { sim.Dispose(); }
    }

    /// <summary>
    /// The text before the first placeholder, so a formatted message can be matched without its
    /// variable part; a format without placeholders comes back whole.
    /// </summary>
    static string Prefix(string format) => format.Split('{')[0];

    // ---- helpers -----------------------------------------------------------------------------

    static T F<T>(Form form, string name) => Ui.Field<T>(form, name);

    /// <summary>A resource string of the module in the UI culture, or in <paramref name="culture"/>.</summary>
    static string S(Form module, string key, string? culture = null)
    {
        // The ResourceManager property is looked up with both public and non-public flags, so it
        // is found whichever way the resource class exposes it.
        var strings = module.GetType().Assembly.GetType("VDCMon.Strings")!;
        var manager = (ResourceManager)strings.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)!.GetValue(null)!;
        // A null culture means the thread's current UI culture at the time of the call.
        return manager.GetString(key, culture is null ? CultureInfo.CurrentUICulture : new CultureInfo(culture))!;
    }

    static ushort[] Words(float value)
    {
        // Splits the float's bits low word first, the order the module uses; 29.5f has bits
        // 0x41EC0000 and gives { 0x0000, 0x41EC }.
        uint bits = BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
        return new[] { (ushort)bits, (ushort)(bits >> 16) };
    }

    /// <summary>
    /// Depth-first, each control before its own children.
    /// </summary>
    static IEnumerable<Control> Descendants(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (var below in Descendants(child)) yield return below;
        }
    }

    /// <summary>Starts the program, connects it to <paramref name="sim"/> and clicks the VDCMon tile.</summary>
    static async Task<(FrmMain Main, Form Module)> Open(Sim sim)
    {
        // Opens the program on the sim's port and clicks the VDCMon tile button, then waits until
        // the module's first load has finished.
        var (main, module) = await Modules.OpenAsync(sim.Port, "btnVdcMon");
        await Ui.Until(() => !Ui.Field<bool>(module, "_isLoading"));
        return (main, module);
    }

    /// <summary>DeviceSim playing a VDCMon, with its request log and a second connection.</summary>
    sealed class Sim : LoggedSim
    {
        /// <summary>
        /// The base takes the BID, the SID and the values file.
        /// </summary>
        public Sim(string values) : base("0x0501", "0x0100", values) { }
    }
}
