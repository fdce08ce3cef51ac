/*
 * These tests drive the module's form end to end against a simulated charger, and one test drives
 * its view model directly. Open starts the main window, connects it to the simulator, clicks the
 * tile, waits for loading to finish and then drains the request log, so each test sees only the
 * requests its own steps cause. Assertions reach private controls through F, resource texts
 * through S and R, and the device's registers, coils and request log through Sim. Boxes answers
 * message boxes and file dialogs with a fixed result. The rules test loads the plugin assembly and
 * pairs its view model with Recorder instead of a device. LiveUpdateSetting and Settings.Default
 * are shared static state, so the constructor and Dispose set them for every test.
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
using Settings = JalneFen.Properties.Settings;

namespace EvtenexConf.Tests;

/// <summary>
/// The VelraFen module (007, BID 0xCA01 SID 0x0002) opened from its tile in the program, against DeviceSim playing a
/// VelraFen charger (stubs/DeviceSim/velrafen.json): its jobs, then the rules and error paths they rest on.
/// </summary>
public class VelraFenTests : IDisposable
{
    /// <summary>
    /// Five levels up from the output directory reaches the repository root: from
    /// tests/EvtenexConf.Tests/bin/Debug/&lt;framework&gt;/ the steps go to Debug, bin,
    /// EvtenexConf.Tests, tests, then the root.
    /// </summary>
    static readonly string Values = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/velrafen.json"));
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets its own folder for the files it
    /// saves and loads.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-velrafen-" + Guid.NewGuid().ToString("N"));

    // The live switch stays off unless a test needs it, so polling does not queue behind each job's requests.
    public VelraFenTests()
    {
        // The folder must exist before the file tests save into it.
        Directory.CreateDirectory(_dir);
        LiveUpdateSetting.Enabled = false;
    }

    public void Dispose()
    {
        // Live polling is switched back on for whatever runs next, and the settings reset undoes
        // the language the language test stores.
        LiveUpdateSetting.Enabled = true;
        Settings.Default.Reset();
        // A failed delete is ignored so that cleanup never fails a test that passed.
        try { Directory.Delete(_dir, true); } catch { }
    }

    // ---- jobs --------------------------------------------------------------------------------

    [Fact]
    public void OpenTile_ShowsTheLaidOutFormWithDefaultsAndTheDevice_DisconnectConnect_ComSettingsOwnedByTheMainWindow()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // The form type is matched by name because it comes from the plugin assembly that the
            // test project does not reference.
            Assert.Equal("VelraFen_FRM", module.GetType().Name);
            Assert.Same(main, module.Owner);
            // The form's layout resources loaded: texts and places from VelraFen_FRM.resx.
            Assert.Equal(R(module, "btnReadFromDevice.Text"), F<Button>(module, "btnReadFromDevice").Text);
            Assert.Equal("Read from device", F<Button>(module, "btnReadFromDevice").Text);
            var groups = Enumerable.Range(1, 5).Select(i => F<GroupBox>(module, "groupBox" + i)).ToList();
            Assert.All(groups, g => Assert.Equal("tabPageConfig", g.Parent.Name));
            // No two of the five group boxes overlap; o != g keeps a box from being tested against
            // itself.
            Assert.All(groups, g => Assert.DoesNotContain(groups, o => o != g && o.Bounds.IntersectsWith(g.Bounds)));
            Assert.All(groups, g => Assert.NotEqual("", g.Text));
            // The tab pages must appear in this exact order.
            Assert.Equal(new[] { "tabPageConfig", "tabLive", "tabTrends" }, F<TabControl>(module, "tabConfig").TabPages.Cast<TabPage>().Select(t => t.Name));
            // Nothing has been loaded yet, so the file label shows the new-file text.
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);
            // The editor holds the default configuration, tenths shown as volts, amperes and seconds.
            Assert.Equal(new[] { 3.5m, 25m, 20m, 1m, 27m, 10m, 0.2m, 28m, 25.5m, 65m, 10m, 5m, 16m, 87m, 164m },
                new[] { "VMinMM", "VLimSupCCM", "ILimSupCVM", "ILimInfCVM", "VLimSupCVM", "ILimSupFLM", "ILimInfFLM", "VLimSupFLM",
                        "VLimInfFLM", "TeFanOn", "TeFanHyst", "TminModeChange", "ADCOversample", "PWMICCM", "PWMVFLM" }
                    .Select(n => F<NumericUpDown>(module, "nud" + n).Value));
            // A freshly opened form has no unsaved mark.
            Assert.False(module.Text.EndsWith("*"));
            // Single fails if the badge is missing or appears twice anywhere in the control tree.
            var badge = (DeviceBadge)module.Controls.Find("shellBadge", true).Single();
            // The badge's private fields show the device it thinks it is talking to: online, with
            // the simulator's SID 2 and BID 0xCA01.
            Assert.True(Ui.Field<bool>(badge, "_online"));
            Assert.Equal((ushort)2, Ui.Field<ushort>(badge, "_sid"));
            Assert.Equal((ushort)0xCA01, Ui.Field<ushort>(badge, "_bid"));
            AssertOnline(module, true);

            // Disconnecting completes asynchronously, so the test waits for the connect button to
            // come back instead of checking at once.
            F<Button>(module, "buttonDisconnect").PerformClick();
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            AssertOnline(module, false);
            Assert.False(Ui.Field<bool>(badge, "_online"));

            // Cancel closes the settings dialog without a change; the asserts check that it is a
            // FrmSettings owned by the main window and not by the module.
            using (var boxes = new Boxes(DialogResult.Cancel))
            {
                F<Button>(module, "buttonSettings").PerformClick();
                Assert.Equal("FrmSettings", boxes.Forms.First().Type);
                Assert.Same(main, boxes.Forms.First().Owner);
            }

            // Reconnects through the menu item rather than the button, so both connect paths are
            // covered.
            F<ToolStripMenuItem>(module, "conectarToolStripMenuItem").PerformClick();
            await Ui.Until(() => F<Button>(module, "buttonDisconnect").Enabled);
            AssertOnline(module, true);
            Assert.True(Ui.Field<bool>(badge, "_online"));
            // Modules.Close shuts the module down through the main window before the simulator is
            // disposed.
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Connect and settings are usable only when offline; disconnect, the live command group and
    /// the live checkbox only when online.
    /// </summary>
    static void AssertOnline(Form module, bool online)
    {
        Assert.Equal(!online, F<Button>(module, "buttonConnect").Enabled);
        Assert.Equal(!online, F<Button>(module, "buttonSettings").Enabled);
        Assert.Equal(online, F<Button>(module, "buttonDisconnect").Enabled);
        Assert.Equal(online, F<GroupBox>(module, "gbLiveCommands").Enabled);
        Assert.Equal(online, F<CheckBox>(module, "cbLiveUpdate").Enabled);
    }

    [Fact]
    public void Live_ModeVoltageCurrentTemperatureTilesAndTrendsFollowTheDevice()
    {
        // This test needs polling; Dispose turns it back on afterwards anyway.
        LiveUpdateSetting.Enabled = true;
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            Assert.True(F<CheckBox>(module, "cbLiveUpdate").Checked);
            var tabs = F<TabControl>(module, "tabConfig");
            // The live page is brought forward before its tiles are read.
            tabs.SelectedTab = tabs.TabPages["tabLive"];
            var tiles = Tiles(module);
            // The tiles come in the order mode, voltage, current, temperature, and their
            // accessible names come from the module's resources.
            Assert.Equal(new[] { "Live_Mode", "Live_Voltage", "Live_Current", "Live_Temperature" }.Select(k => S(module, k)),
                tiles.Select(t => t.AccessibleName));

            // velrafen.json: 28.7 V, 9.6 A, constant voltage, 41.2 °C.
            await Ui.Until(() => tiles[1].Text == V(28.7, "V"));
            // Mode 2 maps to the Status_2 text at Ok severity.
            Assert.Equal(S(module, "Status_2"), tiles[0].Text);
            Assert.Equal(LiveSeverity.Ok, Severity(tiles[0]));
            Assert.Equal(V(9.6, "A"), tiles[2].Text);
            Assert.Equal(V(41.2, "°C"), tiles[3].Text);
            // The log was drained by Open and polling is the only traffic, so Distinct folds every
            // poll into a single entry: ten registers from 0x0008.
            Assert.Equal("1523", F<Control>(module, "cntrMB_OK").Text);
            // Only the live block is polled.
            Assert.Equal(new[] { "FC3 0008x10" }, sim.Requests().Distinct());

            // The device reports an unknown mode 5 at 26.2 V, 3.5 A, 39.8 °C.
            sim.Write(0x0E, 262, 35, 5, 398);
            // The write at 0x0E fills four registers of the polled block 0x08 to 0x11 in tenths:
            // 262 becomes 26.2 V, 35 becomes 3.5 A, 5 is the mode and 398 becomes 39.8 °C; the
            // mode 5 shows as Status_4 at Warn.
            await Ui.Until(() => tiles[1].Text == V(26.2, "V"));
            await Ui.Until(() => tiles[0].Text == S(module, "Status_4"));
            Assert.Equal(LiveSeverity.Warn, Severity(tiles[0]));
            Assert.Equal(V(3.5, "A"), tiles[2].Text);
            Assert.Equal(V(39.8, "°C"), tiles[3].Text);
            Assert.Equal(S(module, "Status_4"), F<Label>(module, "lblModoActual").Text);
            // The label shows the decimal in the current culture, so the expected text is built
            // the same way.
            Assert.Equal(26.2m.ToString(), F<Label>(module, "lblVoltaje").Text);
            // Trend traces are keyed by these field names; the 0.01 tolerance absorbs the double
            // arithmetic of turning tenths into units.
            await Ui.Until(() => Samples(module, "voltajeActual").Any(v => Math.Abs(v - 26.2) < 0.01)
                && Samples(module, "temperaturaActual").Any(v => Math.Abs(v - 39.8) < 0.01)
                && Samples(module, "corrienteActual").Any(v => Math.Abs(v - 3.5) < 0.01)
                && Samples(module, "modoDeCarga").Contains(5));
            // The earlier 28.7 V sample stays in the trend history after newer values arrive.
            Assert.Contains(28.7, Samples(module, "voltajeActual").Select(v => Math.Round(v, 1)));

            F<CheckBox>(module, "cbLiveUpdate").Checked = false;
            // Turning live updates off dims every tile; Dimmed is read by reflection because
            // TileView is not referenced by the tests.
            await Ui.Until(() => tiles.All(t => (bool)t.GetType().GetProperty("Dimmed")!.GetValue(t)!));
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Builds a tile's expected text the way the tiles format it: V(28.7, "V") is "28.7 V", or
    /// "28,7 V" in a culture that uses a decimal comma.
    /// </summary>
    static string V(double value, string unit) => value.ToString("F1", CultureInfo.CurrentCulture) + " " + unit;

    /// <summary>
    /// Walks the whole control tree under the live page and keeps controls whose type is named
    /// TileView, in depth-first child order.
    /// </summary>
    static List<Control> Tiles(Form module)
        => Descendants(module.Controls.Find("tabLive", true).Single()).Where(c => c.GetType().Name == "TileView").ToList();

    /// <summary>
    /// Read by reflection because the tile type is not referenced here.
    /// </summary>
    static LiveSeverity Severity(Control tile) => (LiveSeverity)tile.GetType().GetProperty("Severity")!.GetValue(tile)!;

    /// <summary>
    /// Returns the non-empty samples of one trend trace from the live controller's private
    /// dictionary.
    /// </summary>
    static List<double> Samples(Form module, string key)
    {
        var traces = (IDictionary)Ui.Field<object>(Ui.Field<object>(module, "_live"), "_traces");
        // A trace that does not exist yet yields an empty list, so Ui.Until keeps waiting instead
        // of throwing.
        if (!traces.Contains(key)) return new List<double>();
        // Samples are (time, value) pairs; a null value is dropped.
        var samples = (IEnumerable<(DateTime, double?)>)traces[key]!.GetType().GetProperty("Samples")!.GetValue(traces[key])!;
        return samples.Where(s => s.Item2.HasValue).Select(s => s.Item2!.Value).ToList();
    }

    [Fact]
    public void ReadFromDevice_ShowsTheTenths_WriteToDevice_SendsTheEditsInBlocksOfFiveThenSavesToEeprom()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // Yes answers the read confirmation; the test then waits for the success message.
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnReadFromDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "ReadSuccessMessage")));
                Assert.Contains(S(module, "ReadConfirmMessage"), boxes.All);
            }
            // velrafen.json: 0x19 32, 600, 80, 60; 0x1E 40, 284, 180, 12, 288, 80, 3, 276, 264, 90, 170, 88, 168, 52, 162.
            Assert.Equal(new[] { 32m, 60m, 8m, 6m, 4m, 28.4m, 18m, 1.2m, 28.8m, 8m, 0.3m, 27.6m, 26.4m, 90m, 170m, 88m, 168m, 52m, 162m },
                new[] { "ADCOversample", "TeFanOn", "TeFanHyst", "TminModeChange", "VMinMM", "VLimSupCCM", "ILimSupCVM", "ILimInfCVM",
                        "VLimSupCVM", "ILimSupFLM", "ILimInfFLM", "VLimSupFLM", "VLimInfFLM", "PWMICCM", "PWMVCCM", "PWMICVM",
                        "PWMVCVM", "PWMIFLM", "PWMVFLM" }.Select(n => F<NumericUpDown>(module, "nud" + n).Value));
            // Tenths become units and raw values stay raw: 600 at 0x1A shows as 60 for TeFanOn and
            // 3 at 0x24 as 0.3 for ILimInfFLM, while ADCOversample and the six PWM values are
            // shown unchanged. Reading from the device leaves the current file unchanged.
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);
            // The read is two requests because register 0x1D is unused: 0x19 plus 4 ends at 0x1C,
            // and the next run starts at 0x1E with 15 registers in one read.
            Assert.Equal(new[] { "FC3 0019x4", "FC3 001Ex15" }, sim.Requests());

            // These edits reach the device in tenths: ADCOversample 64 at 0x19, TminModeChange
            // 12.5 as 125 at 0x1C, VMinMM 12.3 as 123 at 0x1E, ILimInfFLM 0.7 as 7 at 0x24, and
            // PWMVFLM 200 raw at 0x2C.
            F<NumericUpDown>(module, "nudADCOversample").Value = 64;
            F<NumericUpDown>(module, "nudTminModeChange").Value = 12.5m;
            F<NumericUpDown>(module, "nudVMinMM").Value = 12.3m;
            F<NumericUpDown>(module, "nudILimInfFLM").Value = 0.7m;
            F<NumericUpDown>(module, "nudPWMVFLM").Value = 200;
            // The first edit puts the unsaved mark on the title.
            Assert.EndsWith("*", module.Text);
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnSendConfigToDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "WriteSuccessMessage")));
                Assert.Contains(S(module, "WriteConfirmMessage"), boxes.All);
            }
            Assert.Equal(new ushort[] { 64, 600, 80, 125 }, sim.Read(0x19, 4));
            Assert.Equal(new ushort[] { 123, 284, 180, 12, 288, 80, 7, 276, 264, 90, 170, 88, 168, 52, 200 }, sim.Read(0x1E, 15));
            // The EEPROM coil at 0x0A is set only after the registers. The 15 registers from 0x1E
            // go out as three writes of five, at 0x1E, 0x23 and 0x28.
            Assert.True(sim.Coils(0x0A, 1)[0]);
            // Runs of neighbouring registers, at most 5 each, then the EEPROM coil.
            Assert.Equal(new[] { "FC16 0019x4", "FC16 001Ex5", "FC16 0023x5", "FC16 0028x5", "FC5 000Ax1" }, sim.Requests());
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void DeviceCommands_SaveToEeprom_LoadFirmwareDefaults_ReloadFromEeprom_EachAfterAConfirmation()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // One Boxes answers Yes to every confirmation of the three commands.
            using var boxes = new Boxes(DialogResult.Yes);
            // Clearing Shown first means the success and confirmation texts checked belong to this
            // command only.
            async Task Run(string button, string confirm, string done)
            {
                boxes.Shown.Clear();
                F<Button>(module, button).PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, done)));
                Assert.Contains(S(module, confirm), boxes.All);
            }

            await Run("btnDeviceSaveConfigEEPROM", "SaveEepromConfirmMessage", "SaveEepromSuccess");
            // Each command sets its own coil, 0x0A, 0x0B or 0x0C, and the simulator keeps earlier
            // coils set, so the three arrays build up one coil at a time.
            Assert.Equal(new[] { true, false, false }, sim.Coils(0x0A, 3));
            await Run("btnDeviceForceDefaults", "ReadDefaultsConfirmMessage", "ReadDefaultsSuccess");
            Assert.Equal(new[] { true, true, false }, sim.Coils(0x0A, 3));
            await Run("btnDeviceForceReadEepromCfg", "ReadEepromConfirmMessage", "ReadEepromSuccess");
            Assert.Equal(new[] { true, true, true }, sim.Coils(0x0A, 3));
            // Each command is a single coil write with function code 5.
            Assert.Equal(new[] { "FC5 000Ax1", "FC5 000Bx1", "FC5 000Cx1" }, sim.Requests());

            // No answers No: nothing is sent.
            boxes.Answer = DialogResult.No;
            F<Button>(module, "btnDeviceSaveConfigEEPROM").PerformClick();
            // The check is immediate: with No as the answer, nothing is queued that could send a
            // request later.
            Assert.Empty(sim.Requests());
            boxes.Dispose();
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Files_SaveSaveAsNewOpen_TheUnsavedMark_AndClosingWithUnsavedChangesAsks()
    {
        using var sim = new Sim(Values);
        // The two target files for Save and Save As, inside this test's own folder.
        string first = Path.Combine(_dir, "first.cfg"), second = Path.Combine(_dir, "second.cfg");
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            var vmin = F<NumericUpDown>(module, "nudVMinMM");
            var pwm = F<NumericUpDown>(module, "nudPWMICCM");
            var fileName = F<Label>(module, "lblCurrentFile");
            vmin.Value = 12.3m;
            Assert.EndsWith("*", module.Text);
            // A second edit does not add a second asterisk; the Regex count below proves there is
            // only one.
            pwm.Value = 99;
            Assert.Single(Regex.Matches(module.Text, @"\*"));

            // OK with a path makes the save dialog return first.cfg, as no file has been chosen
            // yet.
            using (var boxes = new Boxes(DialogResult.OK, first))
            {
                F<Button>(module, "btnSaveToFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
                // Exactly one dialog form appears, the file dialog, besides the message boxes.
                Assert.Equal(1, boxes.Forms.Count(f => f.Type == "DialogForm"));
            }
            Assert.False(module.Text.EndsWith("*"));
            Assert.Equal("first.cfg", fileName.Text);
            // The file stores tenths as the device does: 12.3 is saved as 123, while the PWM value
            // is saved raw as 99.
            Assert.Equal(123, Saved(first, "V_min_MM"));
            Assert.Equal(99, Saved(first, "PWM_I_CCM"));

            // Save again writes the same file without asking.
            vmin.Value = 13m;
            // With a file already open, Save writes to it and no dialog form is expected.
            using (var boxes = new Boxes(DialogResult.OK))
            {
                F<ToolStripMenuItem>(module, "guardarToolStripMenuItem").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
                Assert.DoesNotContain(boxes.Forms, f => f.Type == "DialogForm");
            }
            // 13 V in the editor is saved as 130.
            Assert.Equal(130, Saved(first, "V_min_MM"));

            using (var boxes = new Boxes(DialogResult.OK, second))
            {
                // Save As asks for a path even though a file is open, and that new path becomes
                // the current file.
                F<ToolStripMenuItem>(module, "saveAsToolStripMenuItem").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
            }
            Assert.Equal("second.cfg", fileName.Text);
            Assert.Equal(130, Saved(second, "V_min_MM"));

            // Yes confirms New; the confirmation and completion messages are both shown before
            // PerformClick returns.
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnNew").PerformClick();
                Assert.Contains(S(module, "NewConfigConfirmMessage"), boxes.All);
                Assert.Contains(S(module, "NewConfigCompleteMessage"), boxes.All);
            }
            // Pumps pending messages once before the editor values are checked.
            Application.DoEvents();
            // New restores the defaults: 3.5 for VMinMM and 87 for PWMICCM.
            Assert.Equal(3.5m, vmin.Value);
            Assert.Equal(87m, pwm.Value);
            Assert.Equal(ChromeText.Get("NewFile"), fileName.Text);

            using (var boxes = new Boxes(DialogResult.OK, first))
            {
                F<Button>(module, "btnLoadFromFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "LoadSuccessMessage")));
            }
            Application.DoEvents();
            Assert.Equal(13m, vmin.Value);
            Assert.Equal(99m, pwm.Value);
            Assert.Equal("first.cfg", fileName.Text);
            Assert.False(module.Text.EndsWith("*"));

            // A file that does not load leaves the open file current, so Save cannot overwrite it.
            string broken = Path.Combine(_dir, "broken.cfg");
            // Text that is not valid JSON, so the load fails.
            File.WriteAllText(broken, "{ not json");
            using (var boxes = new Boxes(DialogResult.OK, broken))
            {
                F<Button>(module, "btnLoadFromFile").PerformClick();
                // The error text carries details after a placeholder, so only its fixed beginning
                // is awaited.
                await boxes.Answered(Prefix(S(module, "LoadErrorMessage")));
            }
            Assert.Equal("first.cfg", fileName.Text);

            // Closing with unsaved changes asks; Cancel keeps the module, Yes saves into the open file.
            vmin.Value = 14m;
            // Cancel on the unsaved-changes question keeps the module open.
            using (var boxes = new Boxes(DialogResult.Cancel))
            {
                module.Close();
                Assert.Contains(ChromeText.Get("UnsavedChangesMessage"), boxes.All);
            }
            Assert.False(module.IsDisposed);
            // Yes to the same question saves into first.cfg before closing, so 14 is stored as
            // 140.
            Modules.Close(main, module, DialogResult.Yes);
            Assert.True(module.IsDisposed);
            Assert.Equal(140, Saved(first, "V_min_MM"));
        });
    }

    /// <summary>The value a saved configuration file holds for the named parameter.</summary>
    static double Saved(string file, string name)
    {
        // The pattern finds the object whose Name is the given name and takes the first Value
        // after it; [^}] keeps the match inside that one object. For {"Name": "V_min_MM", ...,
        // "Value": 123} it yields 123.
        var m = Regex.Match(File.ReadAllText(file), "\"Name\":\\s*\"" + name + "\"[^}]*?\"Value\":\\s*([-0-9.Ee]+)");
        Assert.True(m.Success, $"{name} in {File.ReadAllText(file)}");
        // Numbers are parsed with the invariant culture, matching JSON's decimal point.
        return double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void Language_ReopensTheModuleInSpanish_AndTextsFetchedLaterAreSpanishToo()
    {
        // Polling is on so the Spanish form's tiles are filled later by the message loop.
        LiveUpdateSetting.Enabled = true;
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            Assert.True(F<ToolStripMenuItem>(module, "englishToolStripMenuItem").Checked);
            // Switching language replaces the module: the old form is disposed and the main
            // window's active form becomes a new one.
            F<ToolStripMenuItem>(module, "spanishToolStripMenuItem").PerformClick();
            await Ui.Until(() => Active(main) != module && Active(main).Visible);
            Assert.True(module.IsDisposed);
            var spanish = Active(main);
            // The choice is stored in the user settings; Dispose resets them.
            Assert.Equal("es-UY", Settings.Default.UserLanguage);
            Assert.Equal("Leer del equipo", F<Button>(spanish, "btnReadFromDevice").Text);
            // The expected tab text is fetched under es-UY, because the test thread's own UI
            // culture is unchanged.
            Assert.Equal(Es(() => ChromeText.Get("Configuration")), F<TabControl>(spanish, "tabConfig").TabPages["tabPageConfig"].Text);
            Assert.True(F<ToolStripMenuItem>(spanish, "spanishToolStripMenuItem").Checked);

            // Later, from the message loop: the live mode tile and a question.
            var tiles = Tiles(spanish);
            await Ui.Until(() => tiles[0].Text == S(spanish, "Status_2", "es-UY"));
            Assert.Equal(S(spanish, "Live_Mode", "es-UY"), tiles[0].AccessibleName);
            // Polling is turned off so the read below does not queue behind polling requests.
            F<CheckBox>(spanish, "cbLiveUpdate").Checked = false;
            using (var boxes = new Boxes(DialogResult.No))
            {
                // SuppressFlow keeps the test's execution context, and with it the culture, out of
                // the posted click, so the Spanish question shows the module choosing its own
                // language on the message loop.
                using (ExecutionContext.SuppressFlow())
                    spanish.BeginInvoke(new Action(() => F<Button>(spanish, "btnReadFromDevice").PerformClick()));
                // No answers the read confirmation, so nothing is read.
                await boxes.Answered(S(spanish, "ReadConfirmMessage", "es-UY"));
            }

            // Any box shown while switching back to English is answered No.
            using (new Boxes(DialogResult.No)) F<ToolStripMenuItem>(spanish, "englishToolStripMenuItem").PerformClick();
            await Ui.Until(() => Active(main) != spanish && Active(main).Visible);
            Assert.Equal("Read from device", F<Button>(Active(main), "btnReadFromDevice").Text);
            Modules.Close(main, Active(main));
        });
    }

    /// <summary>
    /// The main window's private _activeConfigForm is the module it shows now, which changes when
    /// the language switch reopens it.
    /// </summary>
    static Form Active(FrmMain main) => (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");

    /// <summary>
    /// Evaluates a text under es-UY and restores the previous UI culture in finally, even if the
    /// text throws.
    /// </summary>
    static string Es(Func<string> text)
    {
        var previous = Thread.CurrentThread.CurrentUICulture;
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-UY");
        try { return text(); }
        finally { Thread.CurrentThread.CurrentUICulture = previous; }
    }

    [Fact]
    public void HelpPanel_ShowsTheTextOfTheControlUnderTheMouse_AndAboutNamesTheModule()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            var panel = module.Controls.Find("evtenexHelpPanel", true).Single();
            // The help text is the panel's child docked to fill it.
            var text = panel.Controls.Cast<Control>().Single(c => c.Dock == DockStyle.Fill);
            var item = F<ToolStripMenuItem>(module, "showHelpPanelToolStripMenuItem");
            Assert.False(panel.Visible);
            item.PerformClick();
            Assert.True(panel.Visible);
            Assert.True(item.Checked);
            foreach (var name in new[] { "btnNew", "nudVMinMM" })
            {
                // OnMouseEnter is protected, so it is invoked by reflection to act as the mouse
                // moving onto the control.
                typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)!
                    .Invoke(F<Control>(module, name), new object[] { EventArgs.Empty });
                // Each control's help text comes from the resource key Help_ followed by the
                // control's name.
                Assert.Equal(S(module, "Help_" + name), text.Text);
            }
            item.PerformClick();
            Assert.False(panel.Visible);

            using (var boxes = new Boxes(DialogResult.OK))
            {
                F<Button>(module, "btnAbout").PerformClick();
                Assert.Contains("Norvale VelraFen", boxes.All);
                // The version is shown with three parts, major.minor.build.
                Assert.Contains(string.Format(ChromeText.Get("AboutVersion"), module.GetType().Assembly.GetName().Version!.ToString(3)), boxes.All);
            }
            Modules.Close(main, module);
        });
    }

    // ---- rules and error paths -----------------------------------------------------------------

    [Fact]
    public void Rules_WritesGoInRunsOfAtMostFiveNeighbours_ABiggerParameterAlone_BytesKeepTheLowByte_FileValuesTakeTheirTypes()
    {
        // The plugin is loaded from the Plugins folder next to the tests and used through
        // reflection and dynamic.
        var asm = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Plugins", "VelraFen.dll"));
        var link = new Recorder();
        Ui.Run(async () =>
        {
            var persistence = (IConfigPersistenceService)Activator.CreateInstance(asm.GetType("VelraFen.Persistence.JsonFilePersistenceService")!)!;
            // The view model gets the file service, the Recorder as its link and null as its third
            // argument.
            dynamic vm = Activator.CreateInstance(asm.GetType("VelraFen.MainViewModelNS.MainViewModel")!, persistence, link, null)!;
            try
            {
                // A file as the program saves it after edits: values as plain JSON numbers, the PWM one from a
                // NumericUpDown's decimal.
                var file = Path.Combine(_dir, "edited.cfg");
                var model = persistence.GetDefaultConfiguration();
                model.GetParameter("V_min_MM")!.Value = (ushort)123;
                // The PWM value is a decimal, as a NumericUpDown gives it, although the parameter
                // is a byte.
                model.GetParameter("PWM_I_CCM")!.Value = 99m;
                await persistence.SaveAsync(model, file);
                await vm.LoadConfigurationAsync(file);
                ConfigurationModel loaded = vm.CurrentConfig;
                // After loading, each value takes its parameter's type again: ushort for V_min_MM
                // and byte for PWM_I_CCM.
                Assert.IsType<ushort>(loaded.GetParameter("V_min_MM")!.Value);
                Assert.IsType<byte>(loaded.GetParameter("PWM_I_CCM")!.Value);

                // Two registers more: a 7-register text at 0x12-0x18 and a float at 0x2D-0x2E.
                loaded.Parameters.Add(new Parameter { Name = "text", DataType = "string", MaxLength = 14, ModbusHoldingRegisterAddress = 0x12, Value = "ABC" });
                // A float parameter directly after the last register of the 0x1E run.
                loaded.Parameters.Add(new Parameter { Name = "gain", DataType = "float", ModbusHoldingRegisterAddress = 0x2D, Value = 1.0f });
                await vm.WriteAllToDeviceAsync(CancellationToken.None);
                // The string and the float each go alone even though 0x2D follows 0x2C; the 15
                // registers from 0x1E are split into fives. The text takes only 2 registers for
                // "ABC".
                Assert.Equal(new[] { "0012x2", "0019x4", "001Ex5", "0023x5", "0028x5", "002Dx2" }, link.Writes.Select(w => $"{w.Address:X4}x{w.Data.Length}"));
                // Two characters per register, the first in the low byte: "AB" is 0x4241 and "C"
                // alone is 0x0043.
                Assert.Equal(new ushort[] { 0x4241, 0x0043 }, link.Writes[0].Data);
                // The 0x1E run holds the edited 123 and the defaults in tenths: 25, 20, 1 and 27
                // become 250, 200, 10 and 270.
                Assert.Equal(new ushort[] { 123, 250, 200, 10, 270 }, link.Writes[2].Data);
                // The 0x23 run ends at 0x27 with PWM_I_CCM, written as 99.
                Assert.Equal(new ushort[] { 100, 2, 280, 255, 99 }, link.Writes[3].Data);
                // 1.0f is 0x3F800000 in IEEE 754, sent low word first: 0x0000, then 0x3F80.
                Assert.Equal(new ushort[] { 0x0000, 0x3F80 }, link.Writes[5].Data);

                // Reads go in runs of neighbours too; a byte register keeps its low byte.
                link.Reply = a => (ushort)(a == 0x27 ? 0x1234 : a);
                // Without the added parameters the reads cover only the 0x19 and 0x1E runs.
                loaded.Parameters.RemoveAll(p => p.Name is "text" or "gain");
                await vm.ReadAllFromDeviceAsync(CancellationToken.None);
                // Reads are not split into fives: the 15 registers from 0x1E come in one request.
                Assert.Equal(new[] { "0019x4", "001Ex15" }, link.Reads);
                // The byte parameter at 0x27 keeps only the low byte of 0x1234, which is 0x34.
                Assert.Equal((byte)0x34, loaded.GetParameter("PWM_I_CCM")!.Value);
                Assert.Equal((ushort)0x1E, loaded.GetParameter("V_min_MM")!.Value);
            }
            finally { vm.Dispose(); }
        });
    }

    /// <summary>A link that is always up and keeps what the view model sends and reads.</summary>
    sealed class Recorder : IModbusCommunicator
    {
        public List<(ushort Address, ushort[] Data)> Writes { get; } = new();
        public List<string> Reads { get; } = new();
        /// <summary>
        /// By default each register answers with its own address.
        /// </summary>
        public Func<ushort, ushort> Reply { get; set; } = a => a;
        /// <summary>
        /// The link never changes state, so its events keep no handlers.
        /// </summary>
        public event EventHandler<bool>? ConnectionStatusChanged { add { } remove { } }
        public event EventHandler<string>? StatusUpdated { add { } remove { } }
        public Task ConnectAsync() => Task.CompletedTask;
        public Task DisconnectAsync() => Task.CompletedTask;
        public bool GetConnectionStatus() => true;
        public ushort GetBID() => 0xCA01;
        public ushort GetSID() => 2;
        public string GetStatusString() => "";
        public int GetRefreshInterval() => 500;
        public Task<ushort[]?> SafeMBM_ReadHoldingRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token)
        {
            Reads.Add($"{baseAddress:X4}x{numRegisters}");
            // One value per requested address, from Reply.
            return Task.FromResult<ushort[]?>(Enumerable.Range(baseAddress, numRegisters).Select(a => Reply((ushort)a)).ToArray());
        }
        /// <summary>
        /// Throws, so the test fails if the view model reads input registers.
        /// </summary>
        public Task<ushort[]?> SafeMBM_ReadInputRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token) => throw new NotSupportedException();
        /// <summary>
        /// Coil and single-register writes succeed without being recorded.
        /// </summary>
        public Task<bool> SafeMBM_WriteSingleCoilAsync(ushort coilAddress, bool status, CancellationToken token) => Task.FromResult(true);
        public Task<bool> SafeMBM_WriteSingleRegisterAsync(ushort regAddress, ushort value, CancellationToken token) => Task.FromResult(true);
        public Task<bool> SafeMBM_WriteMultipleRegistersAsync(ushort regAddress, ushort[] data, CancellationToken token)
        {
            // Keeps the array it was given, in the order the writes arrive.
            Writes.Add((regAddress, data));
            return Task.FromResult(true);
        }
    }

    [Fact]
    public void Errors_OfflineJobsAsToConnect_ExceptionRepliesStopTheJobAndAreShown_LiveResumesAfterAFailedEepromSave()
    {
        // The device refuses a write at 0x23, the EEPROM and defaults coils and a read at 0x1E (exception 04).
        LiveUpdateSetting.Enabled = true;
        // A copy of the simulator values with a fail list appended: the closing brace is trimmed
        // off and the list is added with a new closing brace, so the source must end with }.
        string values = Path.Combine(_dir, "velrafen-errors.json");
        File.WriteAllText(values, File.ReadAllText(Values).TrimEnd().TrimEnd('}') + ", \"fail\": [{ \"fc\": 16, \"address\": \"0x23\" }, "
            + "{ \"fc\": 5, \"address\": \"0x0A\" }, { \"fc\": 5, \"address\": \"0x0B\" }, { \"fc\": 3, \"address\": \"0x1E\" }] }");
        using var sim = new Sim(values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            using var boxes = new Boxes(DialogResult.Yes);

            // Write: the blocks before the refused one land, then the job stops before the EEPROM coil.
            F<NumericUpDown>(module, "nudADCOversample").Value = 20;
            F<NumericUpDown>(module, "nudILimSupFLM").Value = 9m;
            F<Button>(module, "btnSendConfigToDevice").PerformClick();
            await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")));
            Assert.Contains(Prefix(S(module, "SaveErrorMessage")), boxes.All);
            Assert.DoesNotContain(S(module, "WriteSuccessMessage"), boxes.All);
            // The run at 0x19 was written before the refusal, while 0x23 keeps the simulator's 80.
            Assert.Equal(20, sim.Read(0x19, 1)[0]);
            Assert.Equal(80, sim.Read(0x23, 1)[0]);
            Assert.False(sim.Coils(0x0A, 1)[0]);
            // The job stops at 0x23: neither the run at 0x28 nor the EEPROM coil is sent.
            Assert.DoesNotContain(sim.Requests(), r => r.StartsWith("FC5") || r == "FC16 0028x5");

            // A refused command says so; after a refused EEPROM save the live values go on following the device.
            boxes.Shown.Clear();
            // The defaults coil at 0x0B is refused, so the command reports a failure and no
            // success.
            F<Button>(module, "btnDeviceForceDefaults").PerformClick();
            await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")));
            Assert.Contains(Prefix(S(module, "CommandFailedMessage")), boxes.All);
            Assert.DoesNotContain(S(module, "ReadDefaultsSuccess"), boxes.All);
            boxes.Shown.Clear();
            // The EEPROM coil at 0x0A is refused too.
            F<Button>(module, "btnDeviceSaveConfigEEPROM").PerformClick();
            await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")));
            Assert.Contains(Prefix(S(module, "CommandFailedMessage")), boxes.All);
            Assert.True(F<CheckBox>(module, "cbLiveUpdate").Checked);
            // 151 at 0x0E shows as 15.1 V, proving polling resumed after the failed save.
            sim.Write(0x0E, 151);
            await Ui.Until(() => F<Label>(module, "lblVoltaje").Text == 15.1m.ToString());

            // Read: the first block is shown, the refused one keeps the editor's value.
            sim.Write(0x19, 33);
            boxes.Shown.Clear();
            F<Button>(module, "btnReadFromDevice").PerformClick();
            await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")));
            Assert.Contains(Prefix(S(module, "LoadErrorMessage")), boxes.All);
            Assert.Equal(33m, F<NumericUpDown>(module, "nudADCOversample").Value);
            Assert.Equal(9m, F<NumericUpDown>(module, "nudILimSupFLM").Value);
            // A refused request does not drop the connection.
            Assert.True(F<Button>(module, "buttonDisconnect").Enabled);

            // Offline, Read and Write ask to connect first and send nothing.
            F<Button>(module, "buttonDisconnect").PerformClick();
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            // Discards the requests made while disconnecting.
            sim.Requests();
            boxes.Shown.Clear();
            // The handlers are called directly because the buttons are disabled offline, and
            // PerformClick does nothing on a disabled button.
            Ui.Call(module, "btnReadFromDevice_Click", module, EventArgs.Empty);
            Ui.Call(module, "btnWriteAllToDevice", module, EventArgs.Empty);
            Assert.Contains(S(module, "OfflineReadError"), boxes.All);
            Assert.Contains(S(module, "OfflineWriteError"), boxes.All);
            // Neither handler sent anything while offline.
            Assert.Empty(sim.Requests());
            boxes.Dispose();
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// The fixed text before a format's first placeholder: "Load failed: {0}" gives "Load failed:".
    /// </summary>
    static string Prefix(string format) => format.Split('{')[0].Trim();

    // ---- helpers -----------------------------------------------------------------------------

    static T F<T>(Form form, string name) => Ui.Field<T>(form, name);

    /// <summary>A resource string of the module in the UI culture, or in <paramref name="culture"/>.</summary>
    static string S(Form module, string key, string? culture = null) => Get(module, "VelraFen.Strings", key, culture);

    /// <summary>A value of the form's layout resources.</summary>
    static string R(Form module, string key) => Get(module, "VelraFen.VelraFen_FRM", key, null);

    /// <summary>
    /// Looks up the key in the module's own assembly, in the current UI culture when no culture is
    /// given.
    /// </summary>
    static string Get(Form module, string baseName, string key, string? culture)
        => new ResourceManager(baseName, module.GetType().Assembly)
            .GetString(key, culture is null ? CultureInfo.CurrentUICulture : new CultureInfo(culture))!;

    /// <summary>
    /// Yields every control below c, depth first, each parent before its children.
    /// </summary>
    static IEnumerable<Control> Descendants(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (var below in Descendants(child)) yield return below;
        }
    }

    /// <summary>Starts the program, connects it to <paramref name="sim"/> and clicks the VelraFen tile.</summary>
    static async Task<(FrmMain Main, Form Module)> Open(Sim sim)
    {
        // The tile button's name selects which module the main window opens.
        var (main, module) = await Modules.OpenAsync(sim.Port, "btnVelraFen");
        // Waits for loading to finish and the connection to come up, then drains the log of
        // everything opening requested.
        await Ui.Until(() => !Ui.Field<bool>(module, "_isLoading") && F<Button>(module, "buttonDisconnect").Enabled);
        sim.Requests();
        return (main, module);
    }

    /// <summary>DeviceSim playing a VelraFen, with its request log and a second connection.</summary>
    sealed class Sim : LoggedSim
    {
        /// <summary>
        /// The BID and SID it reports match what the module expects: 0xCA01 and 0x0002.
        /// </summary>
        public Sim(string values) : base("0xCA01", "0x0002", values) { }
    }
}
