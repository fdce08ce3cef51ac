/*
 * Runs the legacy ACDC module as the host opens it from its legacy menu, against DeviceSim serving
 * four boards from a values file. Afterwards it calls the plugin's decoder directly through
 * reflection. The constructor moves the module's working file aside and Dispose restores it, and
 * each test uses a private temp folder for variants and copies. The live refresh stays off unless
 * a test is about it. Module texts come from the plugin's own resources through S, so the
 * expectations follow the UI culture, and controls and handlers are reached by name through Ui.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using EvtenexConf.Core;
using JalneFen.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using Settings = JalneFen.Properties.Settings;

namespace EvtenexConf.Tests;

/// <summary>
/// The Legacy ACDC module (010) opened from the program's View › Legacy menu, against DeviceSim playing the four
/// boards of stubs/DeviceSim/legacyacdc.json (units 1–3 annunciators, unit 4 the motor-safety board): its jobs, then
/// the decoder's rules.
/// </summary>
public class LegacyAcdcTests : IDisposable
{
    /// <summary>
    /// The path climbs five levels from the test output folder to the stub values file, so moving
    /// either one breaks it.
    /// </summary>
    static readonly string Values = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/legacyacdc.json"));
    // The module's working file (AcdcSystem.DefaultPath): put aside for the tests, put back afterwards.
    static readonly string SystemFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Evtenex", "KConfV3", "LegacyAcdc.json");
    /// <summary>
    /// Each test instance gets its own temp folder, which Dispose deletes.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-acdc-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Holds the text of a working file found at start, or null when there was none; Dispose writes
    /// it back or deletes whatever the test left.
    /// </summary>
    readonly string? _kept;

    // The live switch stays off unless a test needs it, so the 2 s state refresh does not run behind each job.
    public LegacyAcdcTests()
    {
        Directory.CreateDirectory(_dir);
        // The file is deleted after being kept, so every test starts with no working file. The
        // rename test relies on this when it expects the file to be absent until the module saves.
        _kept = File.Exists(SystemFile) ? File.ReadAllText(SystemFile) : null;
        if (_kept != null) File.Delete(SystemFile);
        LiveUpdateSetting.Enabled = false;
    }

    public void Dispose()
    {
        LiveUpdateSetting.Enabled = true;
        Settings.Default.Reset();
        if (_kept != null) File.WriteAllText(SystemFile, _kept);
        else if (File.Exists(SystemFile)) File.Delete(SystemFile);
        // Cleanup errors are ignored, so a locked folder does not fail a test that passed.
        try { Directory.Delete(_dir, true); } catch { }
    }

    // ---- jobs --------------------------------------------------------------------------------

    [Fact]
    public void ViewLegacy_OpensTheModuleWithItsFourBoardsNotYetRead()
    {
        Ui.Run(() =>
        {
            var main = Start();
            var legacy = Ui.Field<ToolStripMenuItem>(main, "legacyToolStripMenuItem");
            // The legacy menu holds a single item, which opens this module.
            Assert.Equal(new[] { "Velmenix ACDC Piscator" }, legacy.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            var module = Open(main);
            Assert.Equal("frmLegacyAcdc", module.GetType().Name);
            // The module window is owned by the host's main window.
            Assert.Same(main, module.Owner);
            Assert.Equal(S("FormTitle"), module.Text);
            Assert.Equal(ChromeText.Get("Menu_Communications"), F<ToolStripMenuItem>(module, "comunicacionesToolStripMenuItem").Text);

            var boards = F<DataGridView>(module, "dgvBoards");
            // The four boards are named by number 1–4, only the last is the motor-safety board,
            // and each address defaults to its board number.
            Assert.Equal(Enumerable.Range(1, 4).Select(n => string.Format(S("BoardName"), n)), Column(boards, "colBoard"));
            Assert.Equal(new[] { S("KindAnnunciator"), S("KindAnnunciator"), S("KindAnnunciator"), S("KindMotorSafety") }, Column(boards, "colBoardType"));
            Assert.Equal(new[] { "1", "2", "3", "4" }, Column(boards, "colBoardAddress"));
            Assert.All(Column(boards, "colBoardStatus"), s => Assert.Equal(S("StatusNotRead"), s));
            // Board 1's fifteen channels, with default names and no data yet.
            var channels = F<DataGridView>(module, "dgvChannels");
            // Default channel names are "Canal" followed by the index 0–14.
            Assert.Equal(Enumerable.Range(0, 15).Select(c => "Canal " + c), Column(channels, "colChannelName"));
            Assert.Equal("RE3", Column(channels, "colChannelPin")[0]);
            Assert.All(Column(channels, "colChannelState"), s => Assert.Equal("-", s));
            // The shutdown column is hidden for the annunciator boards.
            Assert.False(F<DataGridViewColumn>(module, "colChannelShutdown").Visible);
            Assert.Equal(string.Format(S("ChannelTitle"), 1, 0), F<Label>(module, "lblChannelTitle").Text);
            Assert.Equal(S("NeverRead"), F<Label>(module, "valBoardRead").Text);
            // Offline: nothing to read yet, the hint says how to set up the bus.
            Assert.Equal(S("Disconnected"), F<Label>(module, "lblConnection").Text);
            // Interrogate stays disabled until a link is up.
            Assert.False(F<Button>(module, "btnInterrogate").Enabled);
            Assert.True(F<Label>(module, "lblHint").Visible);
            Assert.Equal(ChromeText.Get("StatusReady"), F<ToolStripStatusLabel>(module, "lblStatus").Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void ComSettingsWhileOffline_ThenConnect_ThenDisconnect()
    {
        using var sim = new DeviceSim("--values", Values);
        Ui.Run(async () =>
        {
            var main = Start(sim.Port);
            var module = Open(main);
            var settings = F<ToolStripMenuItem>(module, "ajustesToolStripMenuItem");
            using (var dialogs = new Boxes(DialogResult.Cancel))
            {
                settings.PerformClick();
                // While offline, the Settings item opens the host's FrmSettings owned by the main
                // window, not by the module.
                Assert.Equal(new[] { ("FrmSettings", (Form?)main) }, dialogs.Forms.Select(d => (d.Type, d.Owner)));
            }

            F<ToolStripMenuItem>(module, "conectarToolStripMenuItem").PerformClick();
            await Ui.Until(() => F<Button>(module, "btnInterrogate").Enabled);
            var link = Ui.Field<IModbusCommunicator>(main, "_communicator");
            // Once connected, the connection label mirrors the host link's status string.
            await Ui.Until(() => F<Label>(module, "lblConnection").Text == link.GetStatusString());
            Assert.True(F<Button>(module, "btnRefreshState").Enabled);
            Assert.True(F<ToolStripMenuItem>(module, "desconectarToolStripMenuItem").Enabled);
            Assert.False(F<ToolStripMenuItem>(module, "conectarToolStripMenuItem").Enabled);
            // Settings is disabled while connected; after a disconnect it comes back together with
            // the hint.
            Assert.False(settings.Enabled);
            Assert.False(F<Label>(module, "lblHint").Visible);
            Assert.Equal(ChromeText.Get("StatusReady"), F<ToolStripStatusLabel>(module, "lblStatus").Text);

            F<ToolStripMenuItem>(module, "desconectarToolStripMenuItem").PerformClick();
            await Ui.Until(() => !F<Button>(module, "btnInterrogate").Enabled);
            Assert.False(link.GetConnectionStatus());
            await Ui.Until(() => F<Label>(module, "lblConnection").Text == S("Disconnected"));
            Assert.True(F<ToolStripMenuItem>(module, "conectarToolStripMenuItem").Enabled);
            Assert.True(settings.Enabled);
            Assert.True(F<Label>(module, "lblHint").Visible);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void ReadTheWholeSystem_ShowsEachBoard_ASilentOneAsNoResponse_AFailedStateReadAsPartial_AndSaves()
    {
        // Board 2 refuses its input registers, board 3 never answers.
        using var sim = new DeviceSim("--values", Variant(v =>
        {
            // Function code 4 is the Modbus read of input registers, so board 2 answers its
            // holding registers but not its state, and board 3 never answers at all.
            v["units"]!["2"]!["fail"] = new JArray(new JObject { ["fc"] = 4 });
            v["units"]!["3"]!["silent"] = true;
        }));
        Ui.Run(async () =>
        {
            var (main, module) = await OpenConnected(sim);
            using var dialogs = new Boxes(DialogResult.OK);
            F<Button>(module, "btnInterrogate").PerformClick();
            // The first status is set right away, before any reply arrives, and names board 1.
            Assert.Equal(string.Format(S("ReadingBoard"), 1), Status(module));
            Assert.True(F<ProgressBar>(module, "progressBar1").Visible);
            // ReadDone reports 3 of 4 boards. A longer limit of 60 is passed to Ui.Until because
            // the silent board has to time out.
            await Ui.Until(() => Status(module) == string.Format(S("ReadDone"), 3, 4), 60);
            // The failures raise no box; they show up in the status column instead.
            Assert.Empty(dialogs.Forms);
            Assert.False(F<ProgressBar>(module, "progressBar1").Visible);
            Assert.True(F<Button>(module, "btnInterrogate").Enabled);

            var boards = F<DataGridView>(module, "dgvBoards");
            Assert.Equal(new[] { S("StatusOk"), S("StatusPartial"), S("StatusNoResponse"), S("StatusOk") }, Column(boards, "colBoardStatus"));
            // The no-response row gets a text colour of its own.
            Assert.NotEqual(Color.Empty, boards.Rows[2].Cells["colBoardStatus"].Style.ForeColor);

            // Board 1 (unit 1): filters, "alarm on high" and "only with engine running" masks, channel states.
            var channels = F<DataGridView>(module, "dgvChannels");
            Assert.Equal(new[] { S("LevelHigh"), S("LevelLow"), S("LevelHigh") }, Column(channels, "colChannelAlarmOn").Take(3));
            Assert.Equal(S("LevelHigh"), Column(channels, "colChannelAlarmOn")[8]);
            // Filter values are register units times 0.262144 s, so board 1's channel 2 holds 20,
            // which is 5.24288 s and is shown as 5.2 with one decimal.
            Assert.Equal((20 * 0.262144).ToString("0.0", CultureInfo.CurrentCulture), Column(channels, "colChannelFilter")[2]);
            Assert.Equal(new[] { S("No"), S("Yes") }, new[] { Column(channels, "colChannelOnlyMotor")[3], Column(channels, "colChannelOnlyMotor")[4] });
            // Each state number maps to its StateN text, and channels 0–4 here read 0, 2, 1, 0 and
            // 3.
            Assert.Equal(new[] { S("State0"), S("State2"), S("State1"), S("State0"), S("State3") }, Column(channels, "colChannelState").Take(5));
            // The selected channel 0 has a filter of 10 units, shown as 2.62144 s together with
            // the raw 10.
            Assert.Equal(string.Format(CultureInfo.CurrentCulture, S("FilterFormat"), 10 * 0.262144, 10), F<Label>(module, "valFilter").Text);
            Assert.Equal(string.Format(S("AddressFormat"), 1, 1), F<Label>(module, "valBoardAddress").Text);
            Assert.Equal(string.Format(S("OutputsAnnunciator"), S("On")), F<Label>(module, "valBoardOutputs").Text);

            // Board 3: kept as not answering.
            Select(boards, 2);
            // A silent board keeps its no-response note and shows "-" for its outputs.
            Assert.Contains(S("StatusNoResponse") + ": ", F<Label>(module, "lblBoardNote").Text);
            Assert.Equal("-", F<Label>(module, "valBoardOutputs").Text);

            // Board 4 (unit 4), the motor-safety board: shutdown and speed-reduction channels, solenoid and outputs.
            Select(boards, 3);
            Assert.Equal(new[] { S("Yes"), S("Yes"), S("Yes"), S("No") }, Column(channels, "colChannelShutdown").Take(4));
            Assert.Equal(new[] { S("No"), S("No"), S("No"), S("Yes") }, Column(channels, "colChannelReduce").Take(4));
            Assert.Equal(new[] { S("State5"), S("State0"), S("State0"), S("State2") }, Column(channels, "colChannelState").Take(4));
            // The solenoid time of 38 units is 38 × 0.262144 ≈ 9.96 s, and the shutdown timer of
            // 20 units is ≈ 5.24 s.
            Assert.Equal(string.Format(CultureInfo.CurrentCulture, S("SecondsFormat"), 38, 38 * 0.262144), F<Label>(module, "valBoardSolenoid").Text);
            Assert.Equal(string.Format(CultureInfo.CurrentCulture, S("SecondsFormat"), 20, 20 * 0.262144), F<Label>(module, "valBoardShutTimer").Text);
            Assert.Equal(string.Format(S("OutputsMotorSafety"), S("On"), S("On"), S("On")), F<Label>(module, "valBoardOutputs").Text);

            // The sweep is kept in the working file.
            var saved = Saved();
            // In the saved snapshots, board 3 did not respond, and board 2 responded but failed
            // its state read, which is why it shows as Partial.
            Assert.Equal(new[] { true, true, false, true }, saved.Select(b => (bool)b["Snapshot"]!["Responded"]!));
            Assert.Equal(new[] { true, false, false, true }, saved.Select(b => (bool)b["Snapshot"]!["StateRead"]!));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void RefreshState_ReadsOnlyTheStateOfBoardsReadBefore_ABoardThatFailsShowsNoResponse_NothingSaved()
    {
        // Boards 1 and 2 are stored with configuration read but no state, so both start as Partial
        // and boards 3 and 4 as not read.
        WriteSystem(1, 2);
        string before = File.ReadAllText(SystemFile);
        using var sim = new DeviceSim("--values", Variant(v => v["units"]!["2"]!["fail"] = new JArray(new JObject { ["fc"] = 4 })));
        Ui.Run(async () =>
        {
            var (main, module) = await OpenConnected(sim);
            var boards = F<DataGridView>(module, "dgvBoards");
            Assert.Equal(new[] { S("StatusPartial"), S("StatusPartial"), S("StatusNotRead"), S("StatusNotRead") }, Column(boards, "colBoardStatus"));

            F<Button>(module, "btnRefreshState").PerformClick();
            await Ui.Until(() => F<Button>(module, "btnRefreshState").Enabled);
            // Refresh reads state only for boards read before. Board 1 becomes OK and board 2,
            // whose input read is refused, becomes no response, while boards 3 and 4 are left
            // alone.
            Assert.Equal(new[] { S("StatusOk"), S("StatusNoResponse"), S("StatusNotRead"), S("StatusNotRead") }, Column(boards, "colBoardStatus"));
            Assert.Equal(new[] { S("State0"), S("State2"), S("State1") }, Column(F<DataGridView>(module, "dgvChannels"), "colChannelState").Take(3));
            // The selected channel's timer reads 0 units, shown as 0.0 s.
            Assert.Equal(string.Format(CultureInfo.CurrentCulture, S("SecondsFormat"), 0, 0.0), F<Label>(module, "valTimer").Text);
            // A state refresh does not rewrite the working file.
            Assert.Equal(before, File.ReadAllText(SystemFile));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void LiveSwitch_RefreshesTheStateEveryTwoSeconds_UntilItIsTurnedOff()
    {
        // Only board 4 is stored as read, so the live refresh polls that board alone.
        WriteSystem(4);
        using var sim = new DeviceSim("--values", Values);
        Ui.Run(async () =>
        {
            var (main, module) = await OpenConnected(sim);
            var timer = F<System.Windows.Forms.Timer>(module, "tmrAuto");
            Assert.False(timer.Enabled);
            // The live setting switches the module's timer directly: turning it on starts a 2000
            // ms timer, and turning it off stops it.
            LiveUpdateSetting.Enabled = true;
            Assert.True(timer.Enabled);
            Assert.Equal(2000, timer.Interval);
            var boards = F<DataGridView>(module, "dgvBoards");
            await Ui.Until(() => Column(boards, "colBoardStatus")[3] == S("StatusOk"));
            Select(boards, 3);
            Assert.Equal(string.Format(CultureInfo.CurrentCulture, S("SecondsFormat"), 20, 20 * 0.262144), F<Label>(module, "valBoardShutTimer").Text);
            LiveUpdateSetting.Enabled = false;
            Assert.False(timer.Enabled);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void EditABoardAddress_ANumberFrom1To247IsKept_AWrongOneIsRefused()
    {
        Ui.Run(() =>
        {
            var main = Start();
            var module = Open(main);
            var boards = F<DataGridView>(module, "dgvBoards");
            Assert.False(boards.Columns["colBoardAddress"].ReadOnly);

            // "007" is parsed as 7, shown as "7" and saved to the working file straight away.
            EndEdit(module, 1, "007");
            Assert.Equal("7", boards.Rows[1].Cells["colBoardAddress"].Value);
            Assert.Equal(7, (int)Saved()[1]["Address"]!);

            // 0 and 248 lie outside 1–247, and "+5" and "x" are refused as well. Each one raises
            // one box, and the last good value, 7, stays in both the grid and the file.
            foreach (var wrong in new[] { "0", "248", "+5", "x" })
            {
                using var dialogs = new Boxes(DialogResult.OK);
                EndEdit(module, 1, wrong);
                Assert.Equal(S("InvalidAddress"), Text(Assert.Single(dialogs.Shown)));
                Assert.Equal("7", boards.Rows[1].Cells["colBoardAddress"].Value);
            }
            Assert.Equal(7, (int)Saved()[1]["Address"]!);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void RenameAChannel_ShowsItInTheGrid_SavesItWhenLeft_AnEmptyNameShowsTheDefault()
    {
        Ui.Run(() =>
        {
            var main = Start();
            var module = Open(main);
            var channels = F<DataGridView>(module, "dgvChannels");
            Select(channels, 3);
            var name = F<TextBox>(module, "txtChannelName");
            // Names are capped at 32 characters.
            Assert.Equal(32, name.MaxLength);
            name.Text = "  Bilge pump ";
            // Typing trims the name and shows it in the grid at once, but the file is written only
            // when the box is validated.
            Assert.Equal("Bilge pump", Column(channels, "colChannelName")[3]);
            Assert.False(File.Exists(SystemFile));
            Ui.Call(module, "txtChannelName_Validated", name, EventArgs.Empty);
            Assert.Equal("Bilge pump", (string)Saved()[0]["ChannelNames"]![3]!);

            name.Text = "";
            // An empty name falls back to the default, "Canal 3".
            Assert.Equal("Canal 3", Column(channels, "colChannelName")[3]);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void BrowseBoardsAndChannels_TheSafetyBoardShowsChannels2To14AndItsOwnColumns()
    {
        Ui.Run(() =>
        {
            var main = Start();
            var module = Open(main);
            var boards = F<DataGridView>(module, "dgvBoards");
            var channels = F<DataGridView>(module, "dgvChannels");
            // Channel 9 is picked on board 1 before switching to board 4. The title still says
            // channel 9, so the selection follows the channel number, not the row.
            Select(channels, 9);
            Select(boards, 3);
            // The safety board lists 13 channels, numbered 2 to 14.
            Assert.Equal(Enumerable.Range(2, 13).Select(c => c.ToString()), Column(channels, "colChannel"));
            Assert.True(F<DataGridViewColumn>(module, "colChannelShutdown").Visible);
            Assert.True(F<DataGridViewColumn>(module, "colChannelReduce").Visible);
            // The same channel stays selected across boards.
            Assert.Equal(string.Format(S("ChannelTitle"), 4, 9), F<Label>(module, "lblChannelTitle").Text);
            Assert.Equal("RE2   (luz: RD6)", F<Label>(module, "valInput").Text);
            Assert.Equal(S("KindMotorSafety"), F<Label>(module, "valBoardKind").Text);
            Assert.Equal("-", F<Label>(module, "valShutdown").Text);
            Assert.Equal(S("NoteSolenoid"), F<Label>(module, "lblBoardNote").Text);

            // Row 12 on the safety board is channel 14; back on board 1 all 15 rows return and
            // channel 14 stays selected.
            Select(channels, 12);
            Assert.Equal(string.Format(S("ChannelTitle"), 4, 14), F<Label>(module, "lblChannelTitle").Text);
            Select(boards, 0);
            Assert.Equal(15, channels.Rows.Count);
            Assert.False(F<DataGridViewColumn>(module, "colChannelShutdown").Visible);
            Assert.Equal(string.Format(S("ChannelTitle"), 1, 14), F<Label>(module, "lblChannelTitle").Text);
            Assert.Equal(S("NotApplicable"), F<Label>(module, "valShutdown").Text);
            Assert.Equal(S("NotApplicable"), F<Label>(module, "valBoardSolenoid").Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void FileOpen_AfterConfirming_ShowsTheOpenedSystemAndMakesItTheWorkingFile_AnUnreadableFileChangesNothing()
    {
        string file = Path.Combine(_dir, "ship.acdc.json");
        // The file holds only board 2, with address 12 and one channel name; the boards it leaves
        // out keep their current values.
        File.WriteAllText(file, "{\"Boards\":[{\"Number\":2,\"Address\":12,\"ChannelNames\":[\"Fire\"]}]}");
        string broken = Path.Combine(_dir, "broken.acdc.json");
        File.WriteAllText(broken, "{ not json");
        Ui.Run(() =>
        {
            var main = Start();
            var module = Open(main);
            var boards = F<DataGridView>(module, "dgvBoards");
            var open = F<ToolStripMenuItem>(module, "abrirToolStripMenuItem");
            // Yes answers the confirm, and the path is handed to the file dialog, which here
            // points at the unreadable file.
            using (var dialogs = new Boxes(DialogResult.Yes, broken))
            {
                open.PerformClick();
                Assert.Equal(S("OpenSystemConfirm"), Text(dialogs.Shown[0]));
                // An unreadable file brings up the FileError box and leaves the boards as they
                // were.
                Assert.StartsWith(string.Format(S("FileError"), ""), Text(dialogs.Shown[1]));
            }
            Assert.Equal(new[] { "1", "2", "3", "4" }, Column(boards, "colBoardAddress"));

            // Declining the confirm opens nothing, so board 2 keeps address 2.
            using (new Boxes(DialogResult.No, file))
                open.PerformClick();
            Assert.Equal("2", Column(boards, "colBoardAddress")[1]);

            using (new Boxes(DialogResult.Yes, file))
                open.PerformClick();
            Assert.Equal(new[] { "1", "12", "3", "4" }, Column(boards, "colBoardAddress"));
            Select(boards, 1);
            Assert.Equal("Fire", Column(F<DataGridView>(module, "dgvChannels"), "colChannelName")[0]);
            // The opened system becomes the working file, with every address saved.
            Assert.Equal(new[] { 1, 12, 3, 4 }, Saved().Select(b => (int)b["Address"]!));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void FileSave_WritesACopyOfTheSystemWhereTheUserChooses()
    {
        string copy = Path.Combine(_dir, "copy.acdc.json");
        Ui.Run(() =>
        {
            var main = Start();
            var module = Open(main);
            // Board 3's address is set to 30 before a copy is saved.
            EndEdit(module, 2, "30");
            using (var dialogs = new Boxes(DialogResult.OK, copy))
            {
                F<ToolStripMenuItem>(module, "guardarToolStripMenuItem").PerformClick();
                Assert.Equal(S("SaveSystemTitle"), dialogs.Forms[0].Title);
            }
            var boards = (JArray)JObject.Parse(File.ReadAllText(copy))["Boards"]!;
            Assert.Equal(new[] { 1, 2, 30, 4 }, boards.Select(b => (int)b["Address"]!));
            // The copy records each board's kind, with board 4 as MotorSafety.
            Assert.Equal("MotorSafety", (string)boards[3]["Kind"]!);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Language_Spanish_TheProgramReopensTheModuleInSpanish()
    {
        Ui.Run(async () =>
        {
            // The thread cultures and the process-wide default cultures are saved and restored, so
            // the language switch cannot leave later tests in Spanish.
            var (uiCulture, culture) = (Thread.CurrentThread.CurrentUICulture, Thread.CurrentThread.CurrentCulture);
            var (defaultUi, @default) = (CultureInfo.DefaultThreadCurrentUICulture, CultureInfo.DefaultThreadCurrentCulture);
            try
            {
                var main = Start();
                var module = Open(main);
                Assert.True(F<ToolStripMenuItem>(module, "englishToolStripMenuItem").Checked);
                F<ToolStripMenuItem>(module, "spanishToolStripMenuItem").PerformClick();
                // The host replaces the module with a new instance, so the wait runs until its
                // active form is no longer the old one.
                await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != module);
                Assert.True(module.IsDisposed);
                Assert.Equal("es-UY", Settings.Default.UserLanguage);
                var spanish = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
                // The texts are compared with the plugin's own Spanish resources.
                Assert.Equal(S("FormTitle", "es"), spanish.Text);
                Assert.Equal("Tablero 1", Column(F<DataGridView>(spanish, "dgvBoards"), "colBoard")[0]);
                Assert.Equal("Comunicaciones", F<ToolStripMenuItem>(spanish, "comunicacionesToolStripMenuItem").Text);
                Assert.True(F<ToolStripMenuItem>(spanish, "spanishToolStripMenuItem").Checked);
                Modules.Close(main, spanish);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Thread.CurrentThread.CurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = defaultUi;
                CultureInfo.DefaultThreadCurrentCulture = @default;
            }
        });
    }

    [Fact]
    public void HelpAbout_ShowsTheModuleNameAndWhatItDoes()
    {
        Ui.Run(() =>
        {
            var main = Start();
            var module = Open(main);
            using (var dialogs = new Boxes(DialogResult.OK))
            {
                F<ToolStripMenuItem>(module, "acercaDeToolStripMenuItem").PerformClick();
                var about = Assert.Single(dialogs.Shown);
                // The about box is owned by the module, not by the main window.
                Assert.Same(module, dialogs.Forms[0].Owner);
                Assert.Contains(S("AboutName"), about);
                Assert.Contains(S("AboutDetail"), about);
            }
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void FileExit_ClosesTheModuleAndKeepsTheSystemFile_ReopeningShowsIt()
    {
        Ui.Run(() =>
        {
            var main = Start();
            var module = Open(main);
            // A name still being typed (never validated) is kept too.
            F<TextBox>(module, "txtChannelName").Text = "Gen set";
            F<ToolStripMenuItem>(module, "salirToolStripMenuItem").PerformClick();
            Assert.True(module.IsDisposed);
            Assert.Equal("Gen set", (string)Saved()[0]["ChannelNames"]![0]!);

            var again = Open(main);
            Assert.Equal("Gen set", Column(F<DataGridView>(again, "dgvChannels"), "colChannelName")[0]);
            Modules.Close(main, again);
        });
    }

    [Fact]
    public void OverMqtt_ReadingSaysTheBoardsNeedModbus()
    {
        using var broker = new Mosquitto();
        // DeviceSim serves the boards through the broker instead of Modbus TCP, and the host is
        // set to MQTT on the broker's port.
        using var sim = new DeviceSim("--values", Values, "--mqtt", "--broker-port", broker.Port.ToString());
        Ui.Run(async () =>
        {
            Settings.Default.Reset();
            Settings.Default.UseMqtt = true;
            Settings.Default.MqttPort = broker.Port;
            var main = new FrmMain();
            main.Show();
            var module = Open(main);
            F<ToolStripMenuItem>(module, "conectarToolStripMenuItem").PerformClick();
            await Ui.Until(() => F<Button>(module, "btnInterrogate").Enabled);
            using (var dialogs = new Boxes(DialogResult.OK))
            {
                F<Button>(module, "btnInterrogate").PerformClick();
                F<Button>(module, "btnRefreshState").PerformClick();
                // Both reads are refused with the MqttUnsupported box, and every board stays not
                // read.
                Assert.Equal(new[] { S("MqttUnsupported"), S("MqttUnsupported") }, dialogs.Shown.Select(Text));
            }
            Assert.All(Column(F<DataGridView>(module, "dgvBoards"), "colBoardStatus"), s => Assert.Equal(S("StatusNotRead"), s));
            F<ToolStripMenuItem>(module, "desconectarToolStripMenuItem").PerformClick();
            await Ui.Until(() => !F<Button>(module, "btnInterrogate").Enabled);
            Modules.Close(main, module);
        });
    }

    // ---- decoder rules -------------------------------------------------------------------------

    [Fact]
    public void Decoder_ChannelStatesAndTimers_AnUnknownStateIsNormalWithAWarning_OnlyTheSafetyBoardHasAShutdownTimer()
    {
        // The 31 input registers are 15 channel states (0–14), 15 channel timers (15–29) and the
        // shutdown timer (30); the 29 registers used further down are too few.
        var input = new ushort[31];
        for (int c = 0; c < 7; c++) input[c] = (ushort)c;   // states 0..5, then an unknown 6
        input[7] = 0x102;                                    // only the low byte counts: 2
        for (int c = 0; c < 15; c++) input[15 + c] = (ushort)(c * 10);
        // 0x1FF keeps only its low byte, so channel 1's timer becomes 255.
        input[16] = 0x1FF;
        input[30] = 20;
        foreach (var kind in new[] { "ProcessAlarm", "MotorSafety" })
        {
            var board = Board(kind);
            Decode("ApplyInput", board, input);
            var states = ((Array)P(board, "States")).Cast<object>().ToList();
            Assert.Equal(new[] { "Normal", "Filtering", "Alarm", "Acknowledged", "Clearing", "CausedShutdown", "Normal", "Alarm", "Normal" },
                states.Take(9).Select(s => P(s, "Status").ToString()));
            // The timers are the channel index times ten, except channel 1's 255: 0, 255, 20 and
            // 30.
            Assert.Equal(new[] { 0, 255, 20, 30 }, states.Take(4).Select(s => (int)P(s, "TimerUnits")));
            Assert.Equal(new[] { "Canal 6: estado 6 desconocido" }, (List<string>)P(board, "Warnings"));
            // Only the safety board takes register 30 as its shutdown timer; the annunciator keeps
            // 0.
            Assert.Equal(kind == "MotorSafety" ? 20 : 0, (int)P(board, "ShutdownTimerUnits"));
            Assert.True((bool)P(board, "StateRead"));
        }
        // The decoder's ArgumentException reaches the test wrapped in the
        // TargetInvocationException thrown by reflection.
        var ex = Assert.Throws<TargetInvocationException>(() => Decode("ApplyInput", Board("ProcessAlarm"), new ushort[29]));
        Assert.IsType<ArgumentException>(ex.InnerException);
    }

    [Fact]
    public void Decoder_MasksAndOutputs_TheSafetyBoardHasShutdownAndSpeedReductionBits_AnAnnunciatorNot()
    {
        var holding = new ushort[30];
        for (int c = 0; c < 15; c++) holding[c] = 10;
        holding[3] = 0x10A;            // low byte 10, with a warning
        holding[15] = 0b101;           // alarm on high: channels 0 and 2 ...
        holding[16] = 0b11;            // ... and 8, 9 in the second register
        holding[17] = 0b100;           // safety: shutdown channel 2 ...
        holding[18] = 0b1000_0001;     // ... and 8; annunciator: only with engine running, channels 0 and 7
        holding[19] = 0b10;            // safety: speed reduction channel 1; annunciator: only with engine, channel 9
        holding[20] = 0b1;             // safety: speed reduction channel 8
        holding[21] = 0xFF;            // safety: only with engine running, channels 0-7 ...
        holding[22] = 0x7F;            // ... and 8-14
        holding[23] = 38;              // safety: solenoid time
        holding[29] = 7;               // address stored on the board

        var annunciator = Board("ProcessAlarm");
        Decode("ApplyHolding", annunciator, holding);
        var a = Channels(annunciator);
        // Register 15 bit n is channel n and register 16 bit n is channel 8+n, so 0b101 and 0b11
        // give channels 0, 2, 8 and 9.
        Assert.Equal(new[] { 0, 2, 8, 9 }, Where(a, "AlarmOnHigh"));
        // On the annunciator, registers 18 and 19 hold the run-only masks: 0b1000_0001 gives
        // channels 0 and 7, and 0b10 gives channel 9.
        Assert.Equal(new[] { 0, 7, 9 }, Where(a, "OnlyWithMotorRunning"));
        Assert.Empty(Where(a, "ShutsDownMotor"));
        Assert.Empty(Where(a, "ReducesSpeed"));
        Assert.Equal(10, (int)P(a[3], "FilterUnits"));
        // 10 units × 0.262144 = 2.62144 s, and register 3's high byte is dropped with a warning
        // about the full value 266.
        Assert.Equal(2.62144, (double)P(a[3], "FilterSeconds"), 6);
        Assert.Equal(new[] { "Registro 3: valor 266 (la placa sólo usa un byte)" }, (List<string>)P(annunciator, "Warnings"));
        Assert.Equal(7, (int)P(annunciator, "StoredAddress"));
        // The annunciator does not take register 23 as a solenoid time.
        Assert.Equal(0, (int)P(annunciator, "SolenoidUnits"));

        var safety = Board("MotorSafety");
        Decode("ApplyHolding", safety, holding);
        var s = Channels(safety);
        Assert.Equal(new[] { 0, 2, 8, 9 }, Where(s, "AlarmOnHigh"));
        // On the safety board, registers 17 and 18 give shutdown channels 2 and 8, 19 and 20 give
        // speed-reduction channels 1 and 8, and 21 and 22 mark all 15 channels as run-only.
        Assert.Equal(new[] { 2, 8 }, Where(s, "ShutsDownMotor"));
        Assert.Equal(new[] { 1, 8 }, Where(s, "ReducesSpeed"));
        Assert.Equal(Enumerable.Range(0, 15), Where(s, "OnlyWithMotorRunning"));
        Assert.Equal(38, (int)P(safety, "SolenoidUnits"));

        // Outputs: coil 17 is the alarm relay; coils 0 and 1 are the engine shutdown and speed reduction on the
        // safety board only; coils the board did not return are off.
        var coils = new bool[18];
        coils[0] = true;
        // Coil 0 alone lights no annunciator output. On the safety board, coils 0 and 1 drive
        // shutdown and speed reduction, and coil 17, which was not returned, reads as off.
        Decode("ApplyCoils", annunciator, coils);
        Decode("ApplyCoils", safety, new[] { true, true });
        Assert.Equal(new[] { false, false, false }, Outputs(annunciator));
        Assert.Equal(new[] { false, true, true }, Outputs(safety));
        // Coil 17 turns the annunciator's alarm relay on.
        coils[17] = true;
        Decode("ApplyCoils", annunciator, coils);
        Assert.Equal(new[] { true, false, false }, Outputs(annunciator));
    }

    // ---- helpers ---------------------------------------------------------------------------------

    static T F<T>(Form form, string name) => Ui.Field<T>(form, name);

    /// <summary>
    /// Resets settings and aims the host at a port; the default of 502 serves the tests that stay
    /// offline.
    /// </summary>
    static FrmMain Start(int port = 502)
    {
        Settings.Default.Reset();
        Settings.Default.IPPort = port;
        var main = new FrmMain();
        main.Show();
        return main;
    }

    /// <summary>View › Legacy › Velmenix ACDC Piscator: the module the program opened.</summary>
    static Form Open(FrmMain main)
    {
        // The first legacy item opens the module, and the host keeps it as its active
        // configuration form.
        Ui.Field<ToolStripMenuItem>(main, "legacyToolStripMenuItem").DropDownItems[0].PerformClick();
        return (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
    }

    /// <summary>Starts the program on <paramref name="sim"/>, opens the module and connects from its Communications menu.</summary>
    static async Task<(FrmMain, Form)> OpenConnected(DeviceSim sim)
    {
        var main = Start(sim.Port);
        var module = Open(main);
        F<ToolStripMenuItem>(module, "conectarToolStripMenuItem").PerformClick();
        await Ui.Until(() => F<Button>(module, "btnInterrogate").Enabled);
        return (main, module);
    }

    /// <summary>A module text in the UI culture, or in <paramref name="culture"/>.</summary>
    static string S(string key, string? culture = null)
    {
        // Texts are read from the loaded plugin assembly, so they match what the module shows.
        var manager = new ResourceManager("LegacyACDC.Strings", Plugin);
        return manager.GetString(key, culture is null ? CultureInfo.CurrentUICulture : new CultureInfo(culture))!;
    }

    static string Status(Form module) => F<ToolStripStatusLabel>(module, "lblStatus").Text;

    /// <summary>
    /// Cell values are turned into text in the current culture, so number expectations must be
    /// formatted the same way.
    /// </summary>
    static List<string> Column(DataGridView grid, string column)
        => grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value, CultureInfo.CurrentCulture)!).ToList();

    static void Select(DataGridView grid, int row) => grid.CurrentCell = grid.Rows[row].Cells[0];

    /// <summary>Types <paramref name="text"/> into a board's address cell and ends the edit.</summary>
    static void EndEdit(Form module, int row, string text)
    {
        var boards = F<DataGridView>(module, "dgvBoards");
        int column = boards.Columns["colBoardAddress"].Index;
        boards.Rows[row].Cells[column].Value = text;
        // The end-edit handler is invoked by reflection with the column and row, as the grid would
        // raise it after an edit.
        Ui.Call(module, "dgvBoards_CellEndEdit", boards, new DataGridViewCellEventArgs(column, row));
    }

    /// <summary>The boards of the working file.</summary>
    static JArray Saved() => (JArray)JObject.Parse(File.ReadAllText(SystemFile))["Boards"]!;

    /// <summary>A working file where the given boards were read before (configuration, not state).</summary>
    static void WriteSystem(params int[] read)
    {
        // Each board gets number and address n and a snapshot that responded with configuration
        // read but no state; board 4 is marked MotorSafety.
        var boards = new JArray(read.Select(n => new JObject
        {
            ["Number"] = n,
            ["Address"] = n,
            ["Snapshot"] = new JObject { ["BoardNumber"] = n, ["Kind"] = n == 4 ? "MotorSafety" : "ProcessAlarm", ["Address"] = n, ["Responded"] = true, ["ConfigRead"] = true },
        }));
        Directory.CreateDirectory(Path.GetDirectoryName(SystemFile)!);
        File.WriteAllText(SystemFile, new JObject { ["Version"] = 1, ["Boards"] = boards }.ToString());
    }

    /// <summary>legacyacdc.json changed by <paramref name="change"/>, as a file for DeviceSim.</summary>
    string Variant(Action<JObject> change)
    {
        var values = JObject.Parse(File.ReadAllText(Values));
        change(values);
        // The variant is written into the test's own temp folder, one per test.
        var path = Path.Combine(_dir, "values.json");
        File.WriteAllText(path, values.ToString());
        return path;
    }

    // The plugin assembly as the program loads it, for the decoder's rules and the module's texts.
    static readonly Assembly Plugin = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Plugins", "LegacyACDC.dll"));

    /// <summary>
    /// Returns a fresh snapshot of the given kind, with every other value left at its default.
    /// </summary>
    static object Board(string kind)
    {
        var type = Plugin.GetType("LegacyACDC.BoardSnapshot")!;
        var board = Activator.CreateInstance(type)!;
        type.GetProperty("Kind")!.SetValue(board, Enum.Parse(Plugin.GetType("LegacyACDC.BoardKind")!, kind));
        return board;
    }

    /// <summary>
    /// The decoder methods are static, so they are invoked with no target and with the board and
    /// data as arguments.
    /// </summary>
    static void Decode(string method, object board, object data)
        => Plugin.GetType("LegacyACDC.AcdcDecoder")!.GetMethod(method)!.Invoke(null, new[] { board, data });

    /// <summary>
    /// Reads any public property by name; a missing property ends in a NullReferenceException.
    /// </summary>
    static object P(object owner, string name) => owner.GetType().GetProperty(name)!.GetValue(owner)!;

    static List<object> Channels(object board) => ((Array)P(board, "Channels")).Cast<object>().ToList();

    /// <summary>
    /// Returns the indexes of the channels whose named flag is set, in channel order.
    /// </summary>
    static IEnumerable<int> Where(List<object> channels, string flag)
        => channels.Where(c => (bool)P(c, flag)).Select(c => (int)P(c, "Index"));

    /// <summary>A box's text from <see cref="Boxes.Shown"/>, without its title.</summary>
    static string Text(string box) => box.Substring(box.IndexOf('\n') + 1);

    /// <summary>
    /// The outputs are returned in the order alarm relay, shutdown output, speed-reduction output.
    /// </summary>
    static bool[] Outputs(object board)
        => new[] { (bool)P(board, "AlarmRelayOn"), (bool)P(board, "ShutdownOutputOn"), (bool)P(board, "SpeedReductionOutputOn") };
}
