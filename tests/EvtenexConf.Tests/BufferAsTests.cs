/*
 * Drives the configuration program end to end against a simulated Buffer AutoSense board. Each
 * test starts the program, connects it to a fresh DeviceSim process and clicks the module's tile,
 * then presses buttons, sets controls and answers the message boxes and file dialogs through
 * Boxes. It checks the module's controls, the register traffic the simulator logged, and the files
 * written to a per-test temporary folder. Private fields and methods are reached by name through
 * Ui.Field and Ui.Call. Calling Requests both returns and clears the simulator's log, so each
 * check sees only the traffic since the previous call.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using JalneFen.Forms;
using Modbus.Device;
using Xunit;
using Settings = JalneFen.Properties.Settings;

namespace EvtenexConf.Tests;

/// <summary>
/// The Buffer AutoSense module (002, BID 0x0601 SID 0x0100) opened from its tile in the program, against DeviceSim
/// playing that board (stubs/DeviceSim/bufferas.json): its jobs, then the rules and error paths they rest on.
/// </summary>
public class BufferAsTests : IDisposable
{
    /// <summary>
    /// Climbs five folders from the test output directory to the repository's simulator value file;
    /// the same file seeds every Sim below.
    /// </summary>
    static readonly string Values = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/bufferas.json"));
    /// <summary>
    /// xUnit builds a new instance for each test, so every test writes its files to a folder of its
    /// own.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-bufferas-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Runs before each test: no job's request count includes live-poll traffic, and the temporary
    /// folder exists before any save.
    /// </summary>
    public BufferAsTests()
    {
        // The requests each job sends are counted with the live poll off.
        LiveUpdateSetting.Enabled = false;
        // Saves in the error test use a missing subfolder of this directory on purpose, so the
        // directory itself must exist.
        Directory.CreateDirectory(_dir);
    }

    /// <summary>
    /// Runs after each test, even one that failed.
    /// </summary>
    public void Dispose()
    {
        // Language_ReopensTheModuleInSpanish stores es-UY as the user language; resetting keeps
        // later tests in the default culture.
        Settings.Default.Reset();
        // Deleting can fail while a file is still held open; the folder is a unique temporary one,
        // so the error is ignored.
        try { Directory.Delete(_dir, true); } catch { }
    }

    // ---- jobs --------------------------------------------------------------------------------

    [Fact]
    public void OpenTile_ShowsDefaultsAndTheBoard_DisconnectThenConnect_ReadsTheDeviceWhenAsked()
    {
        // Disposing the Sim at the end of the method stops the simulator even when an assertion
        // inside Ui.Run throws.
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            // Open returns only after the module has finished its initial load, so the defaults
            // below are settled.
            var (main, module) = await Open(sim);
            Assert.Equal("frmBufferAS", module.GetType().Name);
            Assert.Equal(S(module, "Title"), module.Text);
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);
            Assert.Equal(new[] { S(module, "Tab_General"), S(module, "Tab_Ports"), ChromeText.Get("LiveTabTitle"), ChromeText.Get("TrendTabTitle") },
                F<TabControl>(module, "tabConfig").TabPages.Cast<TabPage>().Select(t => t.Text));
            // Lbl_Port is a format string, and the header of port 2 fills in the port number.
            Assert.Equal(string.Format(S(module, "Lbl_Port"), 2), F<Label>(module, "lblPortHeader2").Text);
            // Before any read the module shows its built-in defaults (mode mPA, 1000, 3000, an
            // empty list), not the simulator's values.
            AssertShows(module, mode: "mPA", tpco: 1000, tps: 3000, list: "");
            // Every port starts with auto baud rate on and 4800 bps.
            for (int n = 1; n <= 3; n++) AssertPort(module, n, abr: true, bps: 4800, vcs: true, vsc: false, vcl: false);
            var badge = (DeviceBadge)module.Controls.Find("shellBadge", true).Single();
            // The badge is a program-level control, so its private fields show what the shell took
            // from the device: SID 0x0100 and BID 0x0601, as the Sim passes them.
            Assert.True(Ui.Field<bool>(badge, "_online"));
            Assert.Equal((ushort)0x0100, Ui.Field<ushort>(badge, "_sid"));
            Assert.Equal((ushort)0x0601, Ui.Field<ushort>(badge, "_bid"));
            AssertOnline(module, true);

            F<Button>(module, "buttonDisconnect").PerformClick();
            // Disconnect finishes asynchronously, so the test waits until Connect is enabled again
            // before it checks the offline state.
            await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
            AssertOnline(module, false);
            Assert.False(Ui.Field<bool>(badge, "_online"));

            // Connect asks whether to read the device; Yes shows its configuration (bufferas.json).
            sim.Requests();
            // Answering Yes accepts the read-on-connect question and acknowledges the success box
            // that follows.
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "buttonConnect").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "ReadSuccessMessage")));
                Assert.Contains(ChromeText.Get("ConfirmReadOnConnect"), boxes.All);
            }
            AssertOnline(module, true);
            // Reconnecting with Yes loads the values from bufferas.json, so every field differs
            // from the defaults checked above.
            AssertShows(module, mode: "mBO3", tpco: 500, tps: 2500, list: "GGA,RMC,VTG");
            AssertPort(module, 1, abr: false, bps: 9600, vcs: true, vsc: true, vcl: false);
            AssertPort(module, 2, abr: true, bps: 4800, vcs: true, vsc: false, vcl: false);
            AssertPort(module, 3, abr: false, bps: 19200, vcs: false, vsc: true, vcl: true);
            Assert.Equal(new[] { "FC3 0000x2", "FC3 0010x18", "FC3 0022x50" }, sim.Requests());
            Assert.Equal(S(module, "Title"), module.Text);
            // Modules.Close shuts the module through the main form, so the next test begins from a
            // closed module.
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// Covers the file jobs in one run, because each step depends on the file the step before it
    /// wrote.
    /// </summary>
    [Fact]
    public void FileJobs_EditMarksUnsaved_SaveAs_New_Open_Save_AndClosingAsksToSave()
    {
        using var sim = new Sim(Values);
        string file = Path.Combine(_dir, "buffer.cfg");
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // Edit: mode, timing, a port, the sentence list; the first change marks the title.
            F<RadioButton>(module, "mFilter").PerformClick();
            // A title ending in an asterisk means unsaved changes; the first edit sets it, and
            // later edits keep it at a single asterisk.
            Assert.EndsWith("*", module.Text);
            F<NumericUpDown>(module, "T_PCO").Value = 1234;
            F<NumericUpDown>(module, "cU2_BR").Value = 19200;
            F<CheckBox>(module, "cU2_VSC").Checked = true;
            F<CheckBox>(module, "cU3_ABR").Checked = false;
            F<TextBox>(module, "cListaSentencias").Text = "GGA,HDT";
            Assert.Equal(S(module, "Title") + "*", module.Text);

            using (var boxes = new Boxes(DialogResult.OK, file))
            {
                F<ToolStripMenuItem>(module, "mnuFileSaveAs").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
            }
            Assert.Equal(S(module, "Title"), module.Text);
            Assert.Equal("buffer.cfg", F<Label>(module, "lblCurrentFile").Text);
            // Mode is saved as a number: mFilter is 2, and Rules_... shows mBO3 as 1.
            Assert.Equal(2, Saved(file, "Mode"));
            Assert.Equal(1234, Saved(file, "T_PCO"));
            Assert.Equal(192, Saved(file, "U2_BR"));
            Assert.Equal("true", SavedText(file, "U2_VSC"));
            Assert.Equal("false", SavedText(file, "U3_ABR"));
            // SavedText keeps a string value's quotes and returns a boolean's literal as it is,
            // which is how a string is told apart from a number or a boolean in the file.
            Assert.Equal("\"GGA,HDT\"", SavedText(file, "ListaSentencias"));

            // Yes confirms that New should drop the current values, and the box for the finished
            // job follows.
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnNew").PerformClick();
                Assert.Contains(S(module, "NewConfigConfirmMessage"), boxes.All);
                await Ui.Until(() => boxes.All.Contains(S(module, "NewConfigCompleteMessage")));
            }
            // New restores the values asynchronously, so the test waits for a field to change back
            // before asserting the rest.
            await Ui.Until(() => F<NumericUpDown>(module, "T_PCO").Value == 1000);
            AssertShows(module, mode: "mPA", tpco: 1000, tps: 3000, list: "");
            AssertPort(module, 2, abr: true, bps: 4800, vcs: true, vsc: false, vcl: false);
            Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);

            using (var boxes = new Boxes(DialogResult.OK, file))
            {
                F<Button>(module, "btnLoadFromFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "LoadSuccessMessage")));
            }
            // Loading also completes asynchronously; T_PCO going back to 1234 shows that the saved
            // file has been applied.
            await Ui.Until(() => F<NumericUpDown>(module, "T_PCO").Value == 1234);
            AssertShows(module, mode: "mFilter", tpco: 1234, tps: 3000, list: "GGA,HDT");
            AssertPort(module, 2, abr: true, bps: 19200, vcs: true, vsc: true, vcl: false);
            Assert.False(F<CheckBox>(module, "cU3_ABR").Checked);
            Assert.Equal("buffer.cfg", F<Label>(module, "lblCurrentFile").Text);
            // The title is checked only after loading finishes, because values applied while
            // loading must not leave it marked as changed.
            await Ui.Until(() => !Ui.Field<bool>(module, "_isLoading"));
            Assert.Equal(S(module, "Title"), module.Text);

            // Save writes to the open file without asking for a name.
            F<NumericUpDown>(module, "T_PS").Value = 42;
            // No file is passed: Save writes to the file opened above, and the next assertion
            // checks that no file dialog appeared.
            using (var boxes = new Boxes(DialogResult.OK))
            {
                F<Button>(module, "btnSaveToFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveSuccessMessage")));
                Assert.DoesNotContain(boxes.Forms, f => f.Type == "DialogForm");
            }
            // After the save the file holds 42 for T_PS.
            Assert.Equal(42, Saved(file, "T_PS"));

            // Closing with a change asks: Cancel keeps the module open, Yes saves to the file and closes.
            F<NumericUpDown>(module, "T_PS").Value = 43;
            // Cancel answers the unsaved-changes prompt, so the first close is called off.
            using (var boxes = new Boxes(DialogResult.Cancel))
            {
                // Close is queued on the UI thread and not called directly, because its modal
                // prompt would block this test until it was answered. Suppressing flow keeps this
                // async context out of the queued call.
                using (ExecutionContext.SuppressFlow()) module.BeginInvoke(new Action(module.Close));
                // Answered: the close's prompt has returned, so a second close below is not taken inside the first.
                await boxes.Answered(ChromeText.Get("UnsavedChangesMessage"));
            }
            // The cancelled close leaves the module alive.
            Assert.False(module.IsDisposed);
            // This close answers Yes, so the change is saved to buffer.cfg before the module goes.
            Modules.Close(main, module, DialogResult.Yes);
            Assert.True(module.IsDisposed);
            // The save may still be writing when the module is gone, so reading the file is
            // retried and an IOException counts as not yet.
            await Ui.Until(() => { try { return Saved(file, "T_PS") == 43; } catch (IOException) { return false; } });
        });
    }

    [Fact]
    public void ReadFromDevice_ShowsItsRegisters_WriteToDevice_ChangesThem_SaveToEeprom_SendsTheCommand()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // The device holds: filter mode, T_PCO 700, T_PS 900, port 2 at 38400 bps, list "HDT".
            sim.Write(0x10, 2, 700, 900);
            // Each port takes five registers after the three at 0x10. 0x18 is therefore port 2's
            // auto-baud flag, set to off, followed by its baud rate in hundreds (384, which is
            // 38400 bps).
            sim.Write(0x18, 0, 384);
            sim.Write(0x22, 0x4448, 0x0054);
            // Clears the log so the next assertion sees only the read's requests.
            sim.Requests();
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                // Yes answers the confirmation and the success box.
                F<Button>(module, "btnReadFromDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "ReadSuccessMessage")));
                Assert.Contains(S(module, "ReadConfirmMessage"), boxes.All);
            }
            AssertShows(module, mode: "mFilter", tpco: 700, tps: 900, list: "HDT");
            AssertPort(module, 1, abr: false, bps: 9600, vcs: true, vsc: true, vcl: false);
            AssertPort(module, 2, abr: false, bps: 38400, vcs: true, vsc: false, vcl: false);
            AssertPort(module, 3, abr: false, bps: 19200, vcs: false, vsc: true, vcl: true);
            // A read from the device asks only for the two configuration blocks; the identity
            // registers are read only on connect.
            Assert.Equal(new[] { "FC3 0010x18", "FC3 0022x50" }, sim.Requests());
            // Values read from the device leave the title unmarked.
            Assert.Equal(S(module, "Title"), module.Text);

            // Write: the controls' values in two blocks (18 registers, then the 50 of the list), then the EEPROM save.
            F<RadioButton>(module, "mPA").PerformClick();
            F<NumericUpDown>(module, "T_PS").Value = 65535;
            F<NumericUpDown>(module, "cU1_BR").Value = 115200;
            F<CheckBox>(module, "cU1_ABR").Checked = true;
            F<CheckBox>(module, "cU3_VCL").Checked = false;
            // The list is 100 characters on the device: a longer text (set in code, past the box's limit) is cut.
            string list = string.Concat(Enumerable.Range(0, 30).Select(i => $"S{i:D2},"));
            F<TextBox>(module, "cListaSentencias").Text = list;
            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnSendConfigToDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "WriteSuccessMessage")));
                Assert.Contains(S(module, "WriteConfirmMessage"), boxes.All);
            }
            // The write sends the settings block and the list with FC16, then the FC6 command at
            // register 0, with no read in between.
            Assert.Equal(new[] { "FC16 0010x18", "FC16 0022x50", "FC6 0000x1" }, sim.Requests());
            // Layout of the settings block: Mode 0 (mPA), T_PCO 700, T_PS 65535, then five
            // registers for each port: ABR, baud in hundreds, VCS, VSC, VCL. Port 1 is 1, 1152, 1,
            // 1, 0; port 3's VCL is now 0.
            Assert.Equal(new ushort[] { 0, 700, 65535, 1, 1152, 1, 1, 0, 0, 384, 1, 0, 0, 0, 192, 0, 1, 0 }, sim.Read(0x10, 18));
            // Only the first 100 characters reach the 50 list registers.
            Assert.Equal(list.Substring(0, 100), Text(sim.Read(0x22, 50)));
            // The command written at register 0 leaves the identity pair the simulator reports
            // unchanged.
            Assert.Equal(new ushort[] { 0x0100, 0x0601 }, sim.Read(0, 2));

            using (var boxes = new Boxes(DialogResult.Yes))
            {
                F<Button>(module, "btnDeviceSaveConfigEEPROM").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "SaveEepromSuccess")));
                Assert.Contains(S(module, "SaveEepromConfirmMessage"), boxes.All);
            }
            // The EEPROM job by itself is that same single FC6 write to register 0.
            Assert.Equal(new[] { "FC6 0000x1" }, sim.Requests());
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void PortCounters_AndTheLiveTab_ShowTheThreePortsCounters_WhileOnline()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            // Opens the separate counters window, which the module holds in _frmPortCounters.
            F<Button>(module, "bttnShowCounters").PerformClick();
            var counters = Ui.Field<Form>(module, "_frmPortCounters");
            Assert.True(counters.Visible);
            Assert.Equal(S(module, "Cnt_Title"), counters.Text);
            var list = Ui.Field<ListView>(counters, "_list");
            // The column headers are an empty caption column followed by Cnt_Port formatted with
            // 1, 2 and 3.
            Assert.Equal(new[] { "", "1", "2", "3" }.Select(n => n == "" ? "" : string.Format(S(module, "Cnt_Port"), n)),
                list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            // Finds the row by its translated counter caption; the subitem index equals the port
            // number, because column 0 holds the caption.
            string Cell(string counter, int port) => list.Items.Cast<ListViewItem>().Single(i => i.Text == S(module, counter)).SubItems[port].Text;
            // The counters are read in the background, so the test waits for the first value to
            // appear.
            await Ui.Until(() => Cell("Cnt_Score", 1) != "");
            Assert.Equal(new[] { "87", "12", "45" }, new[] { 1, 2, 3 }.Select(p => Cell("Cnt_Score", p)));
            Assert.Equal(new[] { "0", "3", "0" }, new[] { 1, 2, 3 }.Select(p => Cell("Cnt_CRCError", p)));
            // N0 adds the culture's group separator, so the expected text is formatted the same
            // way and not written as a literal.
            Assert.Equal(30100.ToString("N0"), Cell("Cnt_BytesOK", 3));
            Assert.Equal("52", Cell("Cnt_MinBit", 2));
            // One window: asking again brings the same one forward.
            F<Button>(module, "bttnShowCounters").PerformClick();
            // A second click while the window is open returns the same instance and does not
            // create another.
            Assert.Same(counters, Ui.Field<Form>(module, "_frmPortCounters"));
            counters.Close();
            Assert.True(counters.IsDisposed);

            // The Live tab: a section per port, its counters as tiles, error counters above zero in red.
            var tabs = F<TabControl>(module, "tabConfig");
            // Selecting the Live tab starts its polling.
            tabs.SelectedTab = tabs.TabPages["tabLive"];
            var tiles = Descendants(tabs.TabPages["tabLive"]!).Where(c => c.GetType().Name == "TileView").ToList();
            // Three ports with ten counters each give 30 tiles.
            Assert.Equal(30, tiles.Count);
            // Assumes the tiles come in port order, ten per port, and picks one by its accessible
            // name, which is the counter's caption.
            Control Tile(int port, string counter) => tiles.Skip((port - 1) * 10).Take(10).Single(t => t.AccessibleName == S(module, counter));
            await Ui.Until(() => Tile(1, "Cnt_Score").Text == "87");
            Assert.Equal(1498.ToString("N0"), Tile(1, "Cnt_MsgValid").Text);
            Assert.Equal("3", Tile(2, "Cnt_CRCError").Text);
            // Port 2 has 3 CRC errors, so its tile is Bad; port 1's CRC count is 0, so its tile is
            // Ok.
            Assert.Equal(LiveSeverity.Bad, Severity(Tile(2, "Cnt_CRCError")));
            Assert.Equal(LiveSeverity.Ok, Severity(Tile(1, "Cnt_CRCError")));
            // A non-zero value alone is not an error: port 2's score of 12 is still Ok.
            Assert.Equal(LiveSeverity.Ok, Severity(Tile(2, "Cnt_Score")));
            // Port 1's invalid-message count makes its tile Bad, even though its CRC counter is
            // zero.
            Assert.Equal(LiveSeverity.Bad, Severity(Tile(1, "Cnt_MsgInvalid")));
            // The trend trace keyed P1_0 has recorded port 1's score of 87.
            Assert.Contains(87.0, Samples(module, "P1_0"));

            // Offline: the tiles dim and neither the tab nor a counters window reads any more.
            F<Button>(module, "bttnShowCounters").PerformClick();
            var again = Ui.Field<Form>(module, "_frmPortCounters");
            Assert.NotSame(counters, again);
            F<Button>(module, "buttonDisconnect").PerformClick();
            // Dimmed and Severity are read through reflection because the test reaches TileView
            // only as a Control.
            await Ui.Until(() => tiles.All(t => (bool)t.GetType().GetProperty("Dimmed")!.GetValue(t)!));
            sim.Requests();
            // Waits long enough for a poll to send, then checks that the log stayed empty.
            await Task.Delay(1500);
            Assert.Empty(sim.Requests());

            // The counters window closes with the module.
            Modules.Close(main, module);
            // Closing the module also disposes the counters window it opened.
            Assert.True(again.IsDisposed);
        });
    }

    [Fact]
    public void UpdateFirmware_FlashesTheBoardThroughItsBootloader_AndTheModuleShowsTheNewSid()
    {
        // The firmware image is built here instead of being read from a fixture.
        string hex = Path.Combine(_dir, "bufferas.hex");
        // Three records: an extended linear address of 0, sixteen data bytes 1 to 16 at address 0,
        // and the end-of-file record.
        File.WriteAllText(hex, string.Join("\r\n", Record(4, 0, 0, 0), Record(0, 0, Enumerable.Range(1, 16).Select(i => (byte)i).ToArray()), Record(1, 0)) + "\r\n");
        string flash = Path.Combine(_dir, "flash.bin");
        // The simulator's bootloader takes 128-byte blocks, reports SID 0x0101 after the flash,
        // and writes the flashed image to flash.bin.
        using var sim = new Sim(Values, "--boot-block", "128", "--boot-sid", "0x0101", "--boot-image", flash);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            var button = (Button)module.Controls.Find("shellFirmware", true).Single();
            Assert.True(button.Enabled);
            var badge = (DeviceBadge)module.Controls.Find("shellBadge", true).Single();
            // Yes confirms the flash, and the file dialog is answered with the hex file.
            using (var answers = new Boxes(DialogResult.Yes, hex))
            {
                button.PerformClick();
                // Waits up to 90 for the three dialogs of the firmware job, longer than the other
                // waits because the flash runs through the bootloader.
                await Ui.Until(() => answers.Forms.Count == 3, 90);
                // Shown holds the message texts in order: the confirmation that names the module
                // and the file, then the completion box that names the new SID.
                Assert.Contains(string.Format(ChromeText.Get("FwConfirm"), "Buffer AutoSense", "bufferas.hex"), answers.Shown[0]);
                Assert.Contains(string.Format(ChromeText.Get("FwDone"), "SID 0x0101"), answers.Shown[1]);
            }
            // One 128-byte block of the PIC18F66K40, the rest of it erased.
            Assert.Equal(Enumerable.Range(1, 16).Select(i => (byte)i).Concat(Enumerable.Repeat((byte)0xFF, 112)), File.ReadAllBytes(flash));
            // After the flash the program reconnects and the badge picks up SID 0x0101 from the
            // device.
            await Ui.Until(() => Ui.Field<ushort>(badge, "_sid") == 0x0101);
            Assert.True(Ui.Field<bool>(badge, "_online"));
            AssertOnline(module, true);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Language_ReopensTheModuleInSpanish()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            Assert.True(F<ToolStripMenuItem>(module, "englishToolStripMenuItem").Checked);
            F<ToolStripMenuItem>(module, "spanishToolStripMenuItem").PerformClick();
            // Switching language disposes this module and opens a new one, so the test waits until
            // the main form's active form is a different one that is visible.
            await Ui.Until(() => Active(main) != module && Active(main).Visible);
            Assert.True(module.IsDisposed);
            var spanish = Active(main);
            // The language choice is kept in user settings, and Dispose resets them.
            Assert.Equal("es-UY", Settings.Default.UserLanguage);
            Assert.Equal(S(spanish, "Title", "es-UY"), spanish.Text);
            // Comparing with the en-US text shows that the Spanish resource is really a
            // translation and not a fallback to English.
            Assert.NotEqual(S(spanish, "Title", "en-US"), spanish.Text);
            Assert.Equal(S(spanish, "Tab_Ports", "es-UY"), F<TabPage>(spanish, "tabPagePorts").Text);
            Assert.Equal(S(spanish, "Mode_BO3", "es-UY"), F<RadioButton>(spanish, "mBO3").Text);
            Assert.Equal(string.Format(S(spanish, "Lbl_Port", "es-UY"), 1), F<Label>(spanish, "lblPortHeader1").Text);
            Assert.True(F<ToolStripMenuItem>(spanish, "spanishToolStripMenuItem").Checked);
            Modules.Close(main, spanish);
        });
    }

    [Fact]
    public void HelpPanel_ShowsTheTextOfTheControlUnderTheMouse_AndAboutNamesTheModule()
    {
        using var sim = new Sim(Values);
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            var panel = module.Controls.Find("evtenexHelpPanel", true).Single();
            // The help text is the panel's child control that fills it.
            var text = panel.Controls.Cast<Control>().Single(c => c.Dock == DockStyle.Fill);
            var item = F<ToolStripMenuItem>(module, "showHelpPanelToolStripMenuItem");
            Assert.False(panel.Visible);
            item.PerformClick();
            Assert.True(panel.Visible);
            Assert.True(item.Checked);
            foreach (var name in new[] { "btnSendConfigToDevice", "mBO3", "T_PS", "cU3_BR", "cListaSentencias" })
            {
                // OnMouseEnter is protected, so it is called through reflection to act as the
                // pointer entering the control.
                typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)!
                    .Invoke(F<Control>(module, name), new object[] { EventArgs.Empty });
                // Each control's help text is the resource named Help_ followed by the control's
                // name.
                Assert.Equal(S(module, "Help_" + name), text.Text);
            }
            item.PerformClick();
            Assert.False(panel.Visible);

            using (var boxes = new Boxes(DialogResult.OK))
            {
                F<Button>(module, "btnAbout").PerformClick();
                Assert.Contains("Kalil Buffer AutoSense", boxes.All);
                // The About box shows the module assembly's version with three parts.
                Assert.Contains(string.Format(ChromeText.Get("AboutVersion"), module.GetType().Assembly.GetName().Version!.ToString(3)), boxes.All);
            }
            Modules.Close(main, module);
        });
    }

    // ---- rules and error paths -----------------------------------------------------------------

    [Fact]
    public void Rules_BaudRateIsStoredInHundreds_ModeRadiosAndTheModeParameterFollowEachOther_FileValuesMergeIntoTheDefaults()
    {
        using var sim = new Sim(Values);
        string file = Path.Combine(_dir, "odd.cfg");
        Ui.Run(async () =>
        {
            var (main, module) = await Open(sim);
            var br = F<NumericUpDown>(module, "cU1_BR");
            // The stored value is bits per second divided by 100 and rounded, with halves going to
            // the even hundred: 4850 gives 48 and 4950 gives 50. 6553500 gives 65535, the largest
            // register value.
            foreach (var (bps, stored) in new[] { (9600m, 96), (4850m, 48), (4950m, 50), (6553500m, 65535) })
            {
                br.Value = bps;
                Assert.Equal((ushort)stored, Param(module, "U1_BR").Value);
            }
            // The link also runs the other way: setting the parameter to 192 shows 19200 in the
            // control.
            Param(module, "U1_BR").Value = (ushort)192;
            await Ui.Until(() => br.Value == 19200m);

            F<RadioButton>(module, "mBO3").PerformClick();
            // The radios map to Mode 0 for mPA, 1 for mBO3 and 2 for mFilter.
            Assert.Equal((ushort)1, Param(module, "Mode").Value);
            Assert.True(F<RadioButton>(module, "mBO3").Checked);
            Param(module, "Mode").Value = (ushort)2;
            await Ui.Until(() => F<RadioButton>(module, "mFilter").Checked);
            Assert.False(F<RadioButton>(module, "mBO3").Checked);
            // A mode the board does not have leaves no radio checked.
            Param(module, "Mode").Value = (ushort)7;
            await Ui.Until(() => !F<RadioButton>(module, "mFilter").Checked);
            Assert.False(F<RadioButton>(module, "mPA").Checked || F<RadioButton>(module, "mBO3").Checked);

            // The sentence list box takes 100 characters, the device's 50 registers.
            Assert.Equal(100, F<TextBox>(module, "cListaSentencias").MaxLength);
            // Each register holds two characters, so 50 registers hold the box's 100.
            Assert.Equal(50, Param(module, "ListaSentencias").GetRegisterCount());

            // A file with values that do not fit and an unknown name: those keep the defaults, the rest loads.
            File.WriteAllText(file, "{ \"Parameters\": [ { \"Name\": \"T_PCO\", \"DataType\": \"ushort\", \"Value\": \"abc\" }," +
                " { \"Name\": \"U1_BR\", \"Value\": 70000 }, { \"Name\": \"U2_VCL\", \"Value\": 1 }, { \"Name\": \"Extra\", \"Value\": 5 }," +
                " { \"Name\": \"T_PS\", \"Value\": 250.0 }, { \"Name\": \"U3_VSC\", \"Value\": true }, { \"Name\": \"ListaSentencias\", \"Value\": \"RMC\" } ] }");
            // The load starts from the defaults, not from the current values: Mode 7 and U1_BR 192
            // set above are gone afterwards. Values that fail to load keep their defaults: "abc"
            // for T_PCO, 70000 for U1_BR (more than a register holds), and the number 1 for the
            // flag U2_VCL.
            using (var boxes = new Boxes(DialogResult.OK, file))
            {
                F<Button>(module, "btnLoadFromFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "LoadSuccessMessage")));
            }
            // 250.0 is accepted as 250, and the boolean true checks U3_VSC.
            await Ui.Until(() => F<NumericUpDown>(module, "T_PS").Value == 250);
            AssertShows(module, mode: "mPA", tpco: 1000, tps: 250, list: "RMC");
            AssertPort(module, 1, abr: true, bps: 4800, vcs: true, vsc: false, vcl: false);
            Assert.False(F<CheckBox>(module, "cU2_VCL").Checked);
            Assert.True(F<CheckBox>(module, "cU3_VSC").Checked);
            // The unknown name Extra is ignored, so the configuration has no such parameter.
            Assert.Null(Param(module, "Extra"));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Errors_ARefusedBlockStopsTheWrite_BadFilesAreReported_OfflineJobsSaySo_ConnectFailsWithoutTheDevice()
    {
        // The device refuses writes to the sentence list.
        string values = Path.Combine(_dir, "bufferas-errors.json");
        // Adds a "fail" rule to a copy of the value file so that the simulator refuses FC16 writes
        // to 0x22, the sentence list.
        File.WriteAllText(values, File.ReadAllText(Values).TrimEnd().TrimEnd('}') + ", \"fail\": [{ \"fc\": 16, \"address\": \"0x22\" }] }");
        // Without using, because the simulator is stopped partway through to act as a missing
        // device; finally stops it if the run ends earlier.
        var sim = new Sim(values);
        try
        {
            Ui.Run(async () =>
            {
                var (main, module) = await Open(sim);
                // One answerer serves the whole test; Shown and File are changed between steps.
                using var boxes = new Boxes(DialogResult.Yes);

                // Write: the first block lands, the refused one stops the job before the EEPROM save.
                F<NumericUpDown>(module, "T_PCO").Value = 321;
                sim.Requests();
                F<Button>(module, "btnSendConfigToDevice").PerformClick();
                await Ui.Until(() => boxes.All.Contains(S(module, "CommunicationErrorTitle")));
                Assert.Contains(Prefix(S(module, "SaveErrorMessage")), boxes.All);
                Assert.DoesNotContain(S(module, "WriteSuccessMessage"), boxes.All);
                // The settings block is sent and the list block is refused; the job stops there,
                // and no FC6 command follows.
                Assert.Equal(new[] { "FC16 0010x18", "FC16 0022x50" }, sim.Requests());
                // The refusal does not undo the first block: register 0x11, T_PCO, already holds
                // 321.
                Assert.Equal(321, sim.Read(0x11, 1)[0]);

                // Files: not JSON, and a folder that does not exist.
                string bad = Path.Combine(_dir, "bad.cfg");
                File.WriteAllText(bad, "not a configuration");
                // Clears the texts of the earlier boxes so that the next wait sees only the new
                // ones.
                boxes.Shown.Clear();
                // The next file dialog is answered with the file that is not JSON.
                boxes.File = bad;
                F<Button>(module, "btnLoadFromFile").PerformClick();
                await Ui.Until(() => boxes.All.Contains(Prefix(S(module, "LoadErrorMessage"))));
                // A failed load leaves the controls as they were.
                Assert.Equal(321m, F<NumericUpDown>(module, "T_PCO").Value);
                // A failed load also does not become the current file.
                Assert.Equal(ChromeText.Get("NewFile"), F<Label>(module, "lblCurrentFile").Text);   // Save cannot overwrite it
                boxes.Shown.Clear();
                boxes.File = null;
                // Calls the private save method straight away with a path in a folder that does
                // not exist, so no Save As dialog is needed.
                await (Task)Ui.Call(module, "SaveConfigurationAsync", Path.Combine(_dir, "missing", "x.cfg"))!;
                Assert.Contains(Prefix(S(module, "SaveErrorMessage")), boxes.All);
                Assert.Contains(S(module, "SaveErrorTitle"), boxes.All);

                // Offline, each device job says to connect first and sends nothing.
                F<Button>(module, "buttonDisconnect").PerformClick();
                await Ui.Until(() => F<Button>(module, "buttonConnect").Enabled);
                sim.Requests();
                // The handlers are called by name because their buttons are disabled while offline
                // and could not be clicked.
                foreach (var (handler, message) in new[] { ("btnReadFromDevice_Click", "OfflineReadError"), ("btnWriteAllToDevice", "OfflineWriteError"),
                             ("btnDeviceSaveConfigEEPROM_Click", "OfflineCommandError") })
                {
                    boxes.Shown.Clear();
                    Ui.Call(module, handler, module, EventArgs.Empty);
                    await Ui.Until(() => boxes.Shown.Count > 0);
                    // Each box text is its title and its message joined with a newline.
                    Assert.Equal(S(module, "ConnectionErrorTitle") + "\n" + S(module, message), boxes.Shown.Single());
                }
                // None of the three jobs sent a request.
                Assert.Empty(sim.Requests());

                // No device: Connect says it failed and the module stays offline.
                sim.Dispose();
                boxes.Shown.Clear();
                F<Button>(module, "buttonConnect").PerformClick();
                // Connecting to a stopped simulator takes time to fail, so this wait is longer.
                // The message is matched only up to its first placeholder.
                await Ui.Until(() => boxes.All.Contains(Prefix(ChromeText.Get("ConnectionFailed"))), 60);
                AssertOnline(module, false);
                // The answerer is released before the module is closed.
                boxes.Dispose();
                Modules.Close(main, module);
            });
        }
        finally { sim.Dispose(); }
    }

    // ---- helpers -----------------------------------------------------------------------------

    static void AssertShows(Form module, string mode, decimal tpco, decimal tps, string list)
    {
        // Exactly one radio, the named one, must be checked.
        foreach (var radio in new[] { "mPA", "mBO3", "mFilter" })
            Assert.Equal(radio == mode, F<RadioButton>(module, radio).Checked);
        Assert.Equal(tpco, F<NumericUpDown>(module, "T_PCO").Value);
        Assert.Equal(tps, F<NumericUpDown>(module, "T_PS").Value);
        Assert.Equal(list, F<TextBox>(module, "cListaSentencias").Text);
    }

    static void AssertPort(Form module, int n, bool abr, decimal bps, bool vcs, bool vsc, bool vcl)
    {
        // The four check boxes of port n, named cU{n}_ plus the flag, in the order ABR, VCS, VSC,
        // VCL.
        Assert.Equal(new[] { abr, vcs, vsc, vcl }, new[] { "ABR", "VCS", "VSC", "VCL" }.Select(k => F<CheckBox>(module, $"cU{n}_{k}").Checked));
        Assert.Equal(bps, F<NumericUpDown>(module, $"cU{n}_BR").Value);
    }

    /// <summary>
    /// Online, only Disconnect and the online commands are usable; offline, only Connect and
    /// Settings.
    /// </summary>
    static void AssertOnline(Form module, bool online)
    {
        Assert.Equal(!online, F<Button>(module, "buttonConnect").Enabled);
        Assert.Equal(!online, F<Button>(module, "buttonSettings").Enabled);
        Assert.Equal(online, F<Button>(module, "buttonDisconnect").Enabled);
        Assert.Equal(online, F<GroupBox>(module, "gbOnlineCommands").Enabled);
    }

    static Parameter? Param(Form module, string name)
    {
        // Reads the configuration the module edits through the private view model, so the tests
        // see the stored values and not the controls.
        object vm = Ui.Field<object>(module, "_viewModel");
        var config = (ConfigurationModel)vm.GetType().GetProperty("CurrentConfig")!.GetValue(vm)!;
        return config.GetParameter(name);
    }

    /// <summary>The JSON text a saved configuration file holds as the named parameter's value.</summary>
    static string SavedText(string file, string name)
    {
        // Needs Name before Value inside one object; [^}] stops the match from running into the
        // next object. A quoted value is returned with its quotes, and any other value up to a
        // comma, space or brace.
        var m = Regex.Match(File.ReadAllText(file), "\"Name\":\\s*\"" + name + "\"[^}]*?\"Value\":\\s*(\"[^\"]*\"|[^,\\s}]+)");
        // On a miss, the message includes the whole file to show what was written.
        Assert.True(m.Success, $"{name} in {File.ReadAllText(file)}");
        return m.Groups[1].Value;
    }

    /// <summary>
    /// Only for numbers; invariant culture keeps a decimal point read the same whatever the
    /// machine's culture.
    /// </summary>
    static double Saved(string file, string name) => double.Parse(SavedText(file, name), CultureInfo.InvariantCulture);

    /// <summary>Text held two ASCII characters per register, low byte first, NUL-padded.</summary>
    static string Text(ushort[] registers) => Encoding.ASCII.GetString(registers.SelectMany(r => new[] { (byte)r, (byte)(r >> 8) }).ToArray()).TrimEnd('\0');

    /// <summary>
    /// Reads the tile's Severity property through reflection.
    /// </summary>
    static LiveSeverity Severity(Control tile) => (LiveSeverity)tile.GetType().GetProperty("Severity")!.GetValue(tile)!;

    /// <summary>
    /// Returns the recorded values of one trend trace, or nothing if that trace does not exist yet.
    /// </summary>
    static IEnumerable<double> Samples(Form module, string key)
    {
        // Reaches the live view's trace dictionary through two private fields.
        var traces = (IDictionary)Ui.Field<object>(Ui.Field<object>(module, "_live"), "_traces");
        if (!traces.Contains(key)) return Enumerable.Empty<double>();
        var samples = (IEnumerable<(DateTime, double?)>)traces[key]!.GetType().GetProperty("Samples")!.GetValue(traces[key])!;
        // Gaps in the trace are kept as null values and left out here.
        return samples.Where(s => s.Item2.HasValue).Select(s => s.Item2!.Value).ToList();
    }

    /// <summary>One Intel HEX record with its checksum.</summary>
    static string Record(byte type, int address, params byte[] data)
    {
        // Record layout: byte count, the address high byte then low byte, the record type, then
        // the data.
        var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, type };
        bytes.AddRange(data);
        // The checksum is the two's complement of the byte sum, so the record's bytes add to zero.
        // Record(1, 0) gives 00 00 00 01, sum 1, checksum FF.
        bytes.Add((byte)-bytes.Sum(b => b));
        // Each byte is written as two uppercase hex digits after the colon.
        return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
    }

    /// <summary>
    /// The part of a format string before its first placeholder, used to find a message whose tail
    /// holds error details.
    /// </summary>
    static string Prefix(string format) => format.Split('{')[0];

    /// <summary>
    /// Finds a named private field or control on the form.
    /// </summary>
    static T F<T>(Form form, string name) => Ui.Field<T>(form, name);

    /// <summary>
    /// The form the main window is currently showing as its configuration module.
    /// </summary>
    static Form Active(FrmMain main) => (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");

    /// <summary>A resource string of the module in the UI culture, or in <paramref name="culture"/>.</summary>
    static string S(Form module, string key, string? culture = null)
    {
        // The module keeps its strings in its own assembly, so the resource class is found there
        // by name.
        var strings = module.GetType().Assembly.GetType("BufferASConfig.Strings")!;
        // The ResourceManager property is looked up with both visibilities because the generated
        // Strings class may expose it as either.
        var manager = (ResourceManager)strings.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)!.GetValue(null)!;
        // Asking for an explicit culture reads another language's text without changing the UI
        // culture.
        return manager.GetString(key, culture is null ? CultureInfo.CurrentUICulture : new CultureInfo(culture))!;
    }

    /// <summary>
    /// Walks the control tree depth-first, yielding each parent before its children.
    /// </summary>
    static IEnumerable<Control> Descendants(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (var below in Descendants(child)) yield return below;
        }
    }

    /// <summary>Starts the program, connects it to <paramref name="sim"/> and clicks the Buffer AutoSense tile.</summary>
    static async Task<(FrmMain Main, Form Module)> Open(Sim sim)
    {
        // Starts the program on the simulator's port and clicks the tile button named btnBufferAS.
        var (main, module) = await Modules.OpenAsync(sim.Port, "btnBufferAS");
        // The module loads its values asynchronously; tests assert only after _isLoading clears.
        await Ui.Until(() => !Ui.Field<bool>(module, "_isLoading"));
        return (main, module);
    }

    /// <summary>DeviceSim playing a Buffer AutoSense, with its request log and a second connection.</summary>
    sealed class Sim : LoggedSim
    {
        /// <summary>
        /// Passes the board's BID and SID to LoggedSim, with any extra simulator arguments such as
        /// the bootloader options used in the firmware test.
        /// </summary>
        public Sim(string values, params string[] args) : base("0x0601", "0x0100", values, args) { }
    }
}
