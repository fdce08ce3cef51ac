/*
 * Drives the Alarma d12 V7 configuration module through its window, much as a user would, and
 * checks the firmware-map catalog and the migration between map versions. Board tests start a
 * DeviceSim on a free port and open the module connected or offline. They click its controls
 * inside Ui.Run and answer its message boxes through Boxes, then compare what the form shows with
 * what a direct Modbus TCP read finds on the simulator. Register addresses always come from the
 * plugin's V7.1 map, loaded once for the whole class. The catalog tests feed small in-memory
 * assemblies of map text to the core parser, resolver and migration service. User settings, the
 * live-update setting and UI cultures are shared process state, so each test puts them back in its
 * constructor, in Dispose or in a finally block.
 */
using System.Globalization;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Text;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using JalneFen.Forms;
using Modbus.Device;
using Xunit;

namespace EvtenexConf.Tests;

/// <summary>The Alarma d12 V7 module (001) opened from its tile, against DeviceSim playing the board; and the core's
/// firmware catalog and migration it rests on.</summary>
public class AlarmaD12V7Tests : IDisposable
{
    /// <summary>
    /// Resolved five directory levels above the test output folder, and handed to every simulator
    /// as its --values argument.
    /// </summary>
    static readonly string Values = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/alarmad12.json");
    /// <summary>
    /// Loaded once from the Plugins folder beside the tests; this one assembly supplies both the
    /// module's resource strings, read through S, and its embedded firmware maps.
    /// </summary>
    static readonly Assembly Plugin = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Plugins", "AlarmaD12V7.dll"));
    /// <summary>
    /// Built from the plugin resources whose names contain .FirmwareMaps. and pinned to version
    /// 7.1. Reg reads addresses from it, so tests against a V7.0 board still look registers up in
    /// the 7.1 layout.
    /// </summary>
    static readonly ConfigurationModel Map = new FirmwareMapCatalog(Plugin, "Alarma d12 V7", ".FirmwareMaps.").CreateModel("7.1");
    /// <summary>
    /// A new name per instance, and xUnit creates a new instance for every test, so the files saved
    /// by one test never meet those of another.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-001-" + Guid.NewGuid().ToString("N"));

    public AlarmaD12V7Tests()
    {
        Directory.CreateDirectory(_dir);
        // The user's setting "read the device status while connected" off: only the jobs under test talk to the board.
        Ui.Run(() => LiveUpdateSetting.Enabled = false);
    }

    /// <summary>
    /// Runs after each test: it turns the live-update setting back on for whatever runs next and
    /// removes the temporary folder.
    /// </summary>
    public void Dispose()
    {
        Ui.Run(() => LiveUpdateSetting.Enabled = true);
        // Deletion errors are swallowed, so a file still held open cannot turn a passing test into
        // a failure during cleanup.
        try { Directory.Delete(_dir, true); } catch { }
    }

    // ---- helpers ------------------------------------------------------------------------------

    static string S(string key, string culture = "en") => new ResourceManager("AlarmaD12V7.Strings", Plugin).GetString(key, new CultureInfo(culture))!;
    /// <summary>
    /// The address comes from the 7.1 map; a name that map lacks makes GetParameter yield null, and
    /// the access then fails the test instead of returning a made-up address.
    /// </summary>
    static ushort Reg(string name) => Map.GetParameter(name)!.ModbusHoldingRegisterAddress;
    /// <summary>DeviceSim playing the board with firmware V7.1, or V7.0 (fewer registers: quicker full reads).</summary>
    static DeviceSim Board(string sid = "0x0710") => new("--bid", "0x0D01", "--sid", sid, "--values", Values);

    /// <summary>The program started without connecting (device port <paramref name="port"/>), then the tile clicked.</summary>
    static (FrmMain Main, Form Module) OpenOffline(int port = 1)
    {
        // Settings are reset first so that a port, language or other choice left by an earlier
        // test cannot leak in; the port set next is the one Connect will dial, and the default 1
        // suits tests that never connect.
        JalneFen.Properties.Settings.Default.Reset();
        JalneFen.Properties.Settings.Default.IPPort = port;
        var main = new FrmMain();
        main.Show();
        // The tile is found by its control name among the main window's tiles; Single fails the
        // test if the tile is missing or appears twice.
        var tile = Ui.Field<List<DeviceTile>>(main, "_tiles").Single(t => t.Name == "btnAlarmaD12");
        // The click handler is called with the tile as sender, as a real click would call it; the
        // module it opens is then read back as the main window's active configuration form.
        Ui.Call(main, "DeviceButton_Click", tile, EventArgs.Empty);
        Application.DoEvents();   // the module's first notifications, before the user can act
        // Both windows are returned because every test closes them together through Modules.Close.
        return (main, (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm"));
    }

    /// <summary>
    /// Vm returns the module's view model; VmGet then reads a public property of it by name and
    /// casts it to T, so a misspelt property throws instead of yielding a default.
    /// </summary>
    static object Vm(Form module) => Ui.Field<object>(module, "_viewModel");
    static T VmGet<T>(Form module, string property) => (T)Vm(module).GetType().GetProperty(property)!.GetValue(Vm(module))!;
    /// <summary>
    /// Searches all nested controls. First throws when no control has the name, and when several
    /// have it the first one found wins.
    /// </summary>
    static T Ctl<T>(Form module, string name) where T : Control => (T)module.Controls.Find(name, true).First();
    /// <summary>
    /// Parameter editors are named p_ followed by the parameter name, for example p_MBS_Address.
    /// </summary>
    static T Editor<T>(Form module, string parameter) where T : Control => Ctl<T>(module, "p_" + parameter);
    /// <summary>
    /// Waits for the module's busy flag to drop, which is how tests learn that a read, write or
    /// command job has finished; 60 is passed as the limit for the wait.
    /// </summary>
    static Task Idle(Form module) => Ui.Until(() => !Ui.Field<bool>(module, "_isBusy"), 60);
    static string[] Tabs(Form module) => Ui.Field<TabControl>(module, "tabConfig").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
    static bool Dirty(Form module) => Ui.Field<bool>(module, "_isDirty");
    /// <summary>
    /// The live tab must hold exactly one Label as a direct child, the hint shown while live
    /// updates are off; otherwise Single throws.
    /// </summary>
    static Label Hint(Form module) => module.Controls.Find("tabLive", true).Single().Controls.OfType<Label>().Single();
    /// <summary>
    /// Looks two levels into the live tab for the control whose AccessibleName equals the title and
    /// returns its Text. A null result means there is no such tile, so tests can check both whether
    /// a tile exists and what it shows.
    /// </summary>
    static string? Tile(Form module, string title) => module.Controls.Find("tabLive", true).Single().Controls.Cast<Control>()
        .SelectMany(c => c.Controls.Cast<Control>()).FirstOrDefault(c => c.AccessibleName == title)?.Text;

    /// <summary>
    /// Opens its own TCP connection to the simulator and reads holding registers from unit 1,
    /// bypassing the module, so assertions see the values the board actually holds.
    /// </summary>
    static async Task<ushort[]> ReadRegs(DeviceSim sim, ushort address, ushort count)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        using var master = ModbusIpMaster.CreateIp(client);
        return await master.ReadHoldingRegistersAsync(1, address, count);
    }

    /// <summary>
    /// Writes one register the same way; tests use it to put the board into a given state before
    /// the module connects.
    /// </summary>
    static async Task WriteReg(DeviceSim sim, ushort address, ushort value)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        using var master = ModbusIpMaster.CreateIp(client);
        await master.WriteMultipleRegistersAsync(1, address, new[] { value });
    }

    /// <summary>
    /// Reads a single coil; the command tests use it to check that a button set the coil they
    /// expect.
    /// </summary>
    static async Task<bool> Coil(DeviceSim sim, ushort address)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        using var master = ModbusIpMaster.CreateIp(client);
        return (await master.ReadCoilsAsync(1, address, 1))[0];
    }

    // ---- jobs with the board ------------------------------------------------------------------

    [Fact]
    public void Open_FromTheTileWhileConnected_ShowsTheBoardItsBannerAndItsFirmware()
    {
        using var sim = Board();
        Ui.Run(async () =>
        {
            // OpenAsync gets the simulator and the tile's name; the checks below wait until the
            // view model reports device status.
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));

            Assert.Equal(S("FormTitle"), module.Text);
            // The layout for the board's default function: three parameter tabs, followed by the
            // live and trend tabs that every layout shares.
            Assert.Equal(new[] { S("Tab_General"), S("Tab_Channels"), S("Tab_Rpm"), ChromeText.Get("LiveTabTitle"), ChromeText.Get("TrendTabTitle") }, Tabs(module));
            var badge = Ui.Field<DeviceBadge>(Ui.Field<ModuleShell>(module, "_shell"), "_badge");
            Assert.Equal("V7.1", Ui.Field<string>(badge, "_detail"));
            Assert.True(Ctl<Panel>(module, "pnlBanner").Visible);
            // The banner text is a warning sign, two spaces, then the supplies message and the
            // configuration-mode message joined by one space; any change to this order or spacing
            // fails the check.
            Assert.Equal("⚠  " + S("Banner_Supplies") + " " + S("Banner_ConfigMode"), Ctl<Label>(module, "lblBanner").Text);
            // No restart is pending on this board, so the banner offers no restart button.
            Assert.False(Ctl<Button>(module, "btnBannerRestart").Visible);
            var firmware = Ui.Field<ToolStripMenuItem>(module, "firmwareToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().ToList();
            // Each item shows its label, two spaces and its sids in brackets. Only the version the
            // board reported carries the detected suffix, and here it is listed first and checked.
            Assert.Equal(new[] { "V7.1  (0x0710)" + S("FirmwareDetectedSuffix"), "V7.0  (0x0700)" }, firmware.Select(i => i.Text));
            Assert.True(firmware[0].Checked);
            Modules.Close(main, module);
        });
    }

    /// <summary>
    /// A board whose BID differs from the 0x0D01 that Board uses must be refused before any read is
    /// offered.
    /// </summary>
    [Fact]
    public void Connect_RefusesABoardThatIsNotAnAlarma()
    {
        using var sim = new DeviceSim("--bid", "0x0501", "--sid", "0x0100");
        Ui.Run(async () =>
        {
            var (main, module) = OpenOffline(sim.Port);
            using var answers = new Boxes();
            Ctl<Button>(module, "buttonConnect").PerformClick();
            await answers.Answered("BID 0x0501");
            // The refusal is expected as the second line of everything the boxes showed, with the
            // BID formatted as a ushort.
            Assert.Equal(string.Format(S("WrongBoardMessage"), (ushort)0x0501), answers.All.Split('\n')[1]);
            Assert.DoesNotContain(ChromeText.Get("ConfirmReadOnConnect"), answers.All);
            Assert.False(VmGet<bool>(module, "HasDeviceStatus"));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Connect_AsksToReadAndShowsTheStatus_ThenDisconnectGoesOffline()
    {
        using var sim = Board("0x0700");
        Ui.Run(async () =>
        {
            var (main, module) = OpenOffline(sim.Port);
            Assert.False(Ctl<Panel>(module, "pnlBanner").Visible);
            // Every box in this block is answered No, including the question whether to read the
            // board on connect.
            using (var answers = new Boxes(DialogResult.No))
            {
                Ctl<Button>(module, "buttonConnect").PerformClick();
                await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));
                await Idle(module);
                Assert.Contains(ChromeText.Get("ConfirmReadOnConnect"), answers.All);
            }
            Assert.True(Ctl<Panel>(module, "pnlBanner").Visible);
            Assert.True(Ctl<GroupBox>(module, "gbOnlineCommands").Enabled);
            Assert.Equal(1, Editor<NumericUpDown>(module, "MBS_Address").Value);   // "No" keeps the file's values
            Assert.Equal("7.0", VmGet<ConfigurationModel>(module, "CurrentConfig").Version);   // the model follows the board's firmware

            // Disconnecting must disable the online commands, hide the banner and disable the
            // live-update switch.
            Ctl<Button>(module, "buttonDisconnect").PerformClick();
            await Ui.Until(() => Ctl<Button>(module, "buttonConnect").Enabled);
            Assert.False(Ctl<GroupBox>(module, "gbOnlineCommands").Enabled);
            Assert.False(Ctl<Panel>(module, "pnlBanner").Visible);
            Assert.False(Ctl<CheckBox>(module, "cbLiveUpdate").Enabled);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void ReadFromDevice_ShowsTheBoardsConfiguration()
    {
        using var sim = Board("0x0700");
        Ui.Run(async () =>
        {
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));
            using (var answers = new Boxes())
            {
                Ctl<Button>(module, "btnReadFromDevice").PerformClick();
                await Idle(module);
                Assert.Contains(S("ReadConfirmMessage"), answers.All);
            }
            // These values come from the board, not from the file defaults, where the address is
            // 1.
            Assert.Equal(7, Editor<NumericUpDown>(module, "MBS_Address").Value);
            Assert.Equal(30, Editor<NumericUpDown>(module, "Fuente_V_Max").Value);
            Assert.True(Editor<CheckBox>(module, "Fuente1_Monitoreo").Checked);
            Assert.Equal(S("Opt_RpmHab_1"), Editor<ComboBox>(module, "RPM_Habilitador").Text);
            Assert.False(Editor<NumericUpDown>(module, "C12_Demora_Alarma").Enabled);   // channel 12 is the speed input now
            // After a read from the board there is no current file and nothing is dirty, so the
            // user is not asked to save values the board already holds.
            Assert.Equal(ChromeText.Get("NewFile"), Ctl<Label>(module, "lblCurrentFile").Text);
            Assert.False(Dirty(module));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void WriteToDevice_StoresTheValues_RetriesTheRejectedBlockOneByOne_AndAsksForTheRestart()
    {
        using var sim = Board();
        Ui.Run(async () =>
        {
            await WriteReg(sim, Reg("Config_Errores"), 0x8004);   // the board asks for a restart after the write
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));
            Editor<NumericUpDown>(module, "MBS_Address").Value = 9;
            Editor<ComboBox>(module, "RPM_Habilitador").SelectedIndex = 1;
            Editor<NumericUpDown>(module, "SP2_Tiempo_Rele").Value = 20.0m;   // the board takes at most 10 s
            // Only the restart question gets No and every other prompt gets Yes, so the write goes
            // ahead while the restart is left to the user.
            using (var answers = new Boxes { Reply = text => text.Contains(S("RestartPendingAsk")) ? DialogResult.No : DialogResult.Yes })
            {
                Ctl<Button>(module, "btnSendConfigToDevice").PerformClick();
                await Idle(module);
                await answers.Answered(S("RestartPendingAsk"));
                // The expected reject line gives the parameter's label, the value as entered, its
                // holding register and the text for exception 3; the summary around it counts one
                // refused value.
                string rejected = string.Format(S("RejectLine"), S("P_SP2_Tiempo_Rele"), "20.0 s", "HR " + Reg("SP2_Tiempo_Rele"), S("Exc_3"));
                Assert.Contains(string.Format(S("WriteRejectedMessage"), 1, rejected), answers.All);
                // A write that lost a value must not also report success.
                Assert.DoesNotContain(S("WriteSuccessMessage"), answers.All);
            }
            Assert.Equal(new ushort[] { 9 }, await ReadRegs(sim, Reg("MBS_Address"), 1));
            Assert.Equal(new ushort[] { 1 }, await ReadRegs(sim, Reg("RPM_Habilitador"), 1));
            // The refused value left the board's (3.0 s); the other parameter of its block got through on its own (1 → 0).
            Assert.Equal(Reg("SP2_Tiempo_Rele") + 1, Reg("Digital_Marcha"));
            // Raw 30 reads as 3.0 s, one count per tenth of a second. Reading two registers covers
            // both parameters of the retried block.
            Assert.Equal(new ushort[] { 30, 0 }, await ReadRegs(sim, Reg("SP2_Tiempo_Rele"), 2));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void RestartFromTheBanner_RestartsTheBoardAndReadsItAgain()
    {
        using var sim = Board("0x0700");
        Ui.Run(async () =>
        {
            await WriteReg(sim, Reg("Config_Errores"), 0x8004);
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            // The restart flag is written before the module connects, so the restart button
            // appears once status arrives.
            await Ui.Until(() => Ctl<Button>(module, "btnBannerRestart").Visible);
            Assert.StartsWith("⚠  " + S("Banner_RestartPending"), Ctl<Label>(module, "lblBanner").Text);
            using (var answers = new Boxes())
            {
                Ctl<Button>(module, "btnBannerRestart").PerformClick();
                await Idle(module);
                await answers.Answered(S("ResetDeviceSuccess"), 60);
                Assert.Contains(S("ResetDeviceConfirmMessage"), answers.All);
            }
            // Register 8 is read straight from the simulator to confirm that the restart reached
            // the board.
            Assert.Equal(new ushort[] { 0xDEAD }, await ReadRegs(sim, 8, 1));
            Assert.Equal(7, Editor<NumericUpDown>(module, "MBS_Address").Value);   // read again after the restart
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Ack_SendsTheAcknowledgeCommand()
    {
        using var sim = Board();
        Ui.Run(async () =>
        {
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));
            Ctl<Button>(module, "btnAck").PerformClick();
            await Idle(module);
            // The acknowledge button is judged by the coil at 0x00FF being set afterwards and by
            // the text in the status strip.
            Assert.True(await Coil(sim, 0x00FF));
            Assert.Equal(S("AckSent"), Ui.Field<ToolStripStatusLabel>(module, "stsLabel").Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void FactoryDefaults_CommandsTheBoardAndShowsWhatItThenHolds()
    {
        using var sim = Board("0x0700");
        Ui.Run(async () =>
        {
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));
            string file = Path.Combine(_dir, "mine.cfg");
            Editor<NumericUpDown>(module, "MBS_Address").Value = 99;
            // Yes to every prompt, plus the path handed to the save dialog; saving gives the
            // module a current file, which the defaults command then has to drop.
            using (var answers = new Boxes(DialogResult.Yes, file))
            {
                Ui.Field<ToolStripMenuItem>(module, "mnuFileSaveAs").PerformClick();
                await answers.Answered(S("SaveSuccessMessage"));
                Ctl<Button>(module, "btnDeviceForceDefaults").PerformClick();
                await Idle(module);
                await answers.Answered(S("ReadDefaultsSuccess"), 60);
            }
            // The defaults command sets coil 0x0101, and the board is then read again, so address
            // 7 replaces the 99 typed above.
            Assert.True(await Coil(sim, 0x0101));
            Assert.Equal(7, Editor<NumericUpDown>(module, "MBS_Address").Value);
            // The values now come from the board: a later Save must not overwrite the file.
            Assert.Equal(ChromeText.Get("NewFile"), Ctl<Label>(module, "lblCurrentFile").Text);
            Assert.False(Dirty(module));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void ExitConfigurationMode_CommandsTheBoardAndCloses()
    {
        using var sim = Board();
        Ui.Run(async () =>
        {
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));
            using (var answers = new Boxes())
            {
                Ctl<Button>(module, "btnExitConfigMode").PerformClick();
                await answers.Answered(S("ExitConfigDone"));
            }
            // The exit command sets coil 0x0103. The module then disconnects on its own, shown by
            // Connect becoming enabled and the communicator reporting no connection.
            Assert.True(await Coil(sim, 0x0103));
            await Ui.Until(() => Ctl<Button>(module, "buttonConnect").Enabled);
            Assert.False(Ui.Field<IModbusCommunicator>(main, "_communicator").GetConnectionStatus());
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void LiveStatus_PollsTheBoard_AndTheLiveTabFollowsItsActiveFunction()
    {
        using var sim = Board();
        Ui.Run(async () =>
        {
            await WriteReg(sim, Reg("Funcion_Activa"), 1);   // the board runs as fire panel, the file says gensets
            await WriteReg(sim, Reg("Estado_Panel"), 1);
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD12");
            await Ui.Until(() => VmGet<bool>(module, "HasDeviceStatus"));
            // Even before polling starts, the live tab's tiles follow the board's active function
            // and not the file's, so there is a panel tile and no RPM tile.
            Ui.Field<TabControl>(module, "tabConfig").SelectedTab = (TabPage)module.Controls.Find("tabLive", true).Single();
            Assert.Null(Tile(module, "RPM"));
            Assert.NotNull(Tile(module, S("Live_Panel")));

            // Turning live updates on starts polling; the wait ends once both the panel state
            // written above and zone 1 show their texts.
            Ctl<CheckBox>(module, "cbLiveUpdate").Checked = true;
            await Ui.Until(() => Tile(module, S("Live_Panel")) == S("Panel_1") && Tile(module, string.Format(S("Live_Zone"), 1)) == S("Zone_1"));
            Assert.Equal(S("Opt_Func_1"), Tile(module, S("Live_Function")));
            Assert.Equal("24.1 V", Tile(module, string.Format(S("Live_Supply"), 1)));

            // The not-live hint stays hidden while polling and comes back as soon as live updates
            // are turned off.
            Assert.False(Hint(module).Visible);
            Ctl<CheckBox>(module, "cbLiveUpdate").Checked = false;
            await Ui.Until(() => Hint(module).Visible);
            Assert.Equal(S("Live_NotLiveHint"), Hint(module).Text);
            Modules.Close(main, module);
        });
    }

    // ---- jobs without the board ---------------------------------------------------------------

    [Fact]
    public void New_ResetsTheConfigurationToTheFirmwareDefaults()
    {
        Ui.Run(async () =>
        {
            var (main, module) = OpenOffline();
            Editor<NumericUpDown>(module, "MBS_Address").Value = 12;
            // Any edit sets the dirty flag and adds an asterisk to the window title.
            Assert.True(Dirty(module));
            Assert.EndsWith("*", module.Text);
            using (var answers = new Boxes())
            {
                Ctl<Button>(module, "btnNew").PerformClick();
                // The reset is detected by the address editor returning to its default of 1.
                await Ui.Until(() => Editor<NumericUpDown>(module, "MBS_Address").Value == 1);
                Assert.Contains(S("NewConfigCompleteMessage"), answers.All);
            }
            Assert.False(Dirty(module));
            Assert.Equal(S("FormTitle"), module.Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void SaveAs_WritesTheFile_AndSaveWritesItAgainWithoutAsking()
    {
        Ui.Run(async () =>
        {
            var (main, module) = OpenOffline();
            string file = Path.Combine(_dir, "board.cfg");
            Editor<NumericUpDown>(module, "MBS_Address").Value = 12;
            using (var answers = new Boxes(DialogResult.Yes, file))
            {
                Ui.Field<ToolStripMenuItem>(module, "mnuFileSaveAs").PerformClick();
                await answers.Answered(S("SaveSuccessMessage"));
            }
            // The saved file is JSON holding the version and a Parameters array of objects with a
            // name and a value.
            var saved = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
            Assert.Equal("7.1", (string?)saved["Version"]);
            Assert.Equal(12, (int)saved["Parameters"]!.Single(p => (string?)p["Name"] == "MBS_Address")["Value"]!);
            Assert.Equal("board.cfg", Ctl<Label>(module, "lblCurrentFile").Text);
            Assert.False(Dirty(module));

            Editor<NumericUpDown>(module, "MBS_Address").Value = 13;
            using (var answers = new Boxes())
            {
                Ctl<Button>(module, "btnSaveToFile").PerformClick();
                await answers.Answered(S("SaveSuccessMessage"));
                // Save on a file that already has a name must open no further dialog form; only
                // the success box appears.
                Assert.DoesNotContain(answers.Forms, f => f.Type == "DialogForm");
            }
            Assert.Equal(13, (int)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file))["Parameters"]!.Single(p => (string?)p["Name"] == "MBS_Address")["Value"]!);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Open_MigratesAFileOfTheOtherFirmware_AndABrokenFileChangesNothing()
    {
        Ui.Run(async () =>
        {
            var (main, module) = OpenOffline();
            string old = Path.Combine(_dir, "old.cfg");
            // A V7.0 file with three parameters. 33 fits MBS_Address, 300 does not fit Rol's byte,
            // and V7.1 has no Enlace_Reintentos; every other V7.1 parameter is missing from the
            // file and so falls back to its default.
            File.WriteAllText(old, "{ \"DeviceModel\": \"Alarma d12 V7\", \"Version\": \"7.0\", \"Parameters\": [" +
                "{ \"Name\": \"MBS_Address\", \"DataType\": \"byte\", \"Value\": 33 }," +
                "{ \"Name\": \"Rol\", \"DataType\": \"byte\", \"Value\": 300 }," +
                "{ \"Name\": \"Enlace_Reintentos\", \"DataType\": \"byte\", \"Value\": 4 } ] }");
            using (var answers = new Boxes(DialogResult.Yes, old))
            {
                Ctl<Button>(module, "btnLoadFromFile").PerformClick();
                await answers.Answered(S("FirmwareMigratedLabel"));
                // The migration summary is the last box shown.
                string summary = answers.Shown.Last();
                Assert.Contains(string.Format(S("FirmwareFileMigratedMessage"), "7.0", "V7.1"), summary);
                // Enlace_Reintentos is the only dropped name, and the failed list holds Rol.
                Assert.Contains(S("FirmwareDroppedLabel") + "\n  Enlace_Reintentos\n", summary);
                Assert.Contains(S("FirmwareFailedLabel") + "\n  Rol", summary);
                Assert.Contains(S("FirmwareDefaultedLabel"), summary);
            }
            Assert.Equal(33, Editor<NumericUpDown>(module, "MBS_Address").Value);
            Assert.Equal(S("Opt_Rol_1"), Editor<ComboBox>(module, "Rol").Text);   // 300 is no byte: the default stays
            Assert.Equal("old.cfg", Ctl<Label>(module, "lblCurrentFile").Text);

            string broken = Path.Combine(_dir, "broken.cfg");
            File.WriteAllText(broken, "{ not json");
            using (var answers = new Boxes(DialogResult.Yes, broken))
            {
                Ctl<Button>(module, "btnLoadFromFile").PerformClick();
                // Only the first line of the error text is awaited. The count of two forms means
                // no migration summary or other prompt follows the failed load.
                await answers.Answered(S("LoadErrorMessage").Split('\n')[0]);
                Assert.Equal(2, answers.Forms.Count);
            }
            // A file that does not parse changes neither the current file nor any value.
            Assert.Equal("old.cfg", Ctl<Label>(module, "lblCurrentFile").Text);
            Assert.Equal(33, Editor<NumericUpDown>(module, "MBS_Address").Value);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void FirmwareMenu_SwitchesTheLayoutToTheOlderVersionAndSaysWhatWasDropped()
    {
        Ui.Run(async () =>
        {
            var (main, module) = OpenOffline();
            var items = Ui.Field<ToolStripMenuItem>(module, "firmwareToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().ToList();
            using (var answers = new Boxes())
            {
                // Items carry their version id in Tag. Clicking V7.0 switches the layout and marks
                // the configuration dirty.
                items.Single(i => (string)i.Tag == "7.0").PerformClick();
                await Ui.Until(() => Dirty(module));
                Assert.Contains(string.Format(S("FirmwareSwitchConfirmMessage"), "V7.0"), answers.All);
                // Going from 7.1 to 7.0 drops the three parameters V7.0 lacks and defaults
                // Enlace_Reintentos, which only V7.0 has; this is the mirror image of the file
                // migration tested above.
                Assert.Contains(S("FirmwareDroppedLabel") + "\n  SP2_Tiempo_Rele\n  Digital_Marcha\n  LED1_Canal1", answers.All);
                Assert.Contains(S("FirmwareDefaultedLabel") + "\n  Enlace_Reintentos", answers.All);
            }
            // TargetVersion now names 7.0, and the menu's check mark has moved with it.
            Assert.Equal("7.0", VmGet<FirmwareVersionInfo>(module, "TargetVersion").Id);
            Assert.True(items.Single(i => (string)i.Tag == "7.0").Checked);
            Assert.False(items.Single(i => (string)i.Tag == "7.1").Checked);
            Assert.False(Editor<NumericUpDown>(module, "SP2_Tiempo_Rele").Enabled);   // no such parameter in V7.0
            Assert.True(Dirty(module));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void EditingParameters_FunctionDecidesTheLayout_AndOutOfRangeValuesAreTinted()
    {
        Ui.Run(async () =>
        {
            var (main, module) = OpenOffline();
            Editor<NumericUpDown>(module, "C1_Demora_Alarma").Value = 0;   // channels take 0 s, fire zones at least 0.1 s
            Assert.True(Editor<Control>(module, "LED_Prealarma").Visible);
            using (var answers = new Boxes(DialogResult.No))
            {
                // Picking function 1 asks whether to load that function's defaults. Answering No
                // keeps the 0 entered above, which is outside the fire zones' range.
                Editor<ComboBox>(module, "Funcion").SelectedIndex = 1;
                await answers.Answered(S("FunctionDefaultsTitle"));
                Assert.Contains(string.Format(S("FunctionDefaultsAsk"), S("Opt_Func_1")), answers.All);
            }
            // The fire function replaces the channel and speed tabs with a single fire tab.
            Assert.Equal(new[] { S("Tab_General"), S("Tab_Fire"), ChromeText.Get("LiveTabTitle"), ChromeText.Get("TrendTabTitle") }, Tabs(module));
            Assert.False(Editor<Control>(module, "LED_Prealarma").Visible);
            var zoneDelay = Editor<NumericUpDown>(module, "C1_Demora_Alarma");   // now the fire zone grid's editor
            // A value out of range tints its editor and gets a tooltip giving the held value, the
            // minimum and the maximum.
            Assert.Equal(Color.FromArgb(253, 236, 236), zoneDelay.BackColor);
            Assert.Equal(string.Format(S("ValueOutOfRangeHint"), "0.0 s", "0.1 s", "25.5 s"), Ui.Field<ToolTip>(module, "toolTip1").GetToolTip(zoneDelay));
            // The editor shows 0.1, its minimum, while the hint still reports 0.0 s, and the title
            // keeps its asterisk.
            Assert.Equal(0.1m, zoneDelay.Value);
            Assert.EndsWith("*", module.Text);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void Close_AsksAboutUnsavedChanges()
    {
        Ui.Run(() =>
        {
            var (main, module) = OpenOffline();
            Editor<NumericUpDown>(module, "MBS_Address").Value = 12;
            using (var answers = new Boxes(DialogResult.Cancel))
            {
                Ui.Field<ToolStripMenuItem>(module, "mnuFileExit").PerformClick();
                // Exiting with unsaved changes shows exactly one box, whose second line is the
                // unsaved-changes question; Cancel keeps the module open.
                Assert.Equal(ChromeText.Get("UnsavedChangesMessage"), Assert.Single(answers.Shown).Split('\n')[1]);
            }
            Assert.False(module.IsDisposed);
            // No closes the module without saving. The main window is then closed under a Yes
            // answer and disposed explicitly.
            using (new Boxes(DialogResult.No)) module.Close();
            Assert.True(module.IsDisposed);
            using (new Boxes(DialogResult.Yes)) main.Close();
            main.Dispose();
        });
    }

    [Fact]
    public void Language_ReopensTheModuleInSpanish()
    {
        // The UI thread's current and default UI cultures are saved first so that the finally
        // block can restore them for the tests that follow.
        CultureInfo ui = null!, defaultUi = null!;
        Ui.Run(() => (ui, defaultUi) = (CultureInfo.CurrentUICulture, CultureInfo.DefaultThreadCurrentUICulture));
        try
        {
            Ui.Run(async () =>
            {
                var (main, module) = OpenOffline();
                Ui.Field<ToolStripMenuItem>(module, "spanishToolStripMenuItem").PerformClick();
                // The language switch replaces the active module, so the wait ends once the main
                // window holds a different form.
                await Ui.Until(() => Ui.Field<IConfigurationForm>(main, "_activeConfigForm") != (IConfigurationForm)module);
                var reopened = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
                Assert.True(module.IsDisposed);
                Assert.Equal(S("Tab_Channels", "es"), Tabs(reopened)[1]);
                Assert.True(Ui.Field<ToolStripMenuItem>(reopened, "spanishToolStripMenuItem").Checked);
                using (var answers = new Boxes())
                {
                    // Texts shown later follow the new language too: clicked as a fresh message, as the user's click comes.
                    using (ExecutionContext.SuppressFlow())
                        reopened.BeginInvoke(new Action(() => Ctl<Button>(reopened, "btnAbout").PerformClick()));
                    // The About box title, awaited here in Spanish, shows that texts built after
                    // the switch use the new language too.
                    await answers.Answered("Contoso Alarma d12 V7");
                    Assert.Contains("Acerca de Contoso Alarma d12 V7", answers.All);
                }
                Modules.Close(main, reopened);
            });
        }
        finally
        {
            // Runs even when the test fails, because the language setting and the cultures outlive
            // this test.
            Ui.Run(() =>
            {
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = defaultUi;
                JalneFen.Properties.Settings.Default.UserLanguage = "en-US";   // saved by the switch; Reset does not undo it on Mono
                JalneFen.Properties.Settings.Default.Save();
                // The program set the UI thread's culture from a message of its own; it is put back the same way.
                var anchor = new Control();
                // The control needs a handle before BeginInvoke can post work to the UI thread.
                anchor.CreateControl();
                // Flow is suppressed so that the posted callback does not run inside this call's
                // captured context, and the culture it sets stays on the UI thread afterwards; the
                // control then disposes itself.
                using (ExecutionContext.SuppressFlow())
                    anchor.BeginInvoke(new Action(() => { CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture = ui; anchor.Dispose(); }));
            });
        }
    }

    [Fact]
    public void HelpPanel_ShowsTheParametersExplanation()
    {
        Ui.Run(() =>
        {
            var (main, module) = OpenOffline();
            var menu = Ui.Field<ToolStripMenuItem>(module, "showHelpPanelToolStripMenuItem");
            menu.PerformClick();
            Assert.True(menu.Checked);
            var panel = module.Controls.Find("evtenexHelpPanel", true).Single();
            Assert.True(panel.Visible);
            // OnMouseEnter is raised on the editor directly, as if the mouse had entered it, which
            // is what makes the help panel update.
            Ui.Call(Editor<NumericUpDown>(module, "MBS_Address"), "OnMouseEnter", EventArgs.Empty);
            // The panel text is the label, then the name and holding register in brackets, a blank
            // line, and the help text.
            Assert.Equal($"{S("P_MBS_Address")} (MBS_Address, HR {Reg("MBS_Address")})\n\n{S("Help_MBS_Address")}", panel.Controls[0].Text);
            menu.PerformClick();
            Assert.False(panel.Visible);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void About_ShowsTheModuleAndItsVersion()
    {
        Ui.Run(() =>
        {
            var (main, module) = OpenOffline();
            using (var answers = new Boxes())
            {
                Ctl<Button>(module, "btnAbout").PerformClick();
                Assert.Contains("Contoso Alarma d12 V7", answers.All);
                // AboutVersion is expected to be filled with 1.0.0 as the module's version.
                Assert.Contains(string.Format(ChromeText.Get("AboutVersion"), "1.0.0"), answers.All);
            }
            Modules.Close(main, module);
        });
    }

    // ---- the core's firmware catalog and migration ------------------------------------------

    /// <summary>An assembly holding only the given firmware maps as manifest resources.</summary>
    sealed class MapAssembly : Assembly
    {
        /// <summary>
        /// Maps full resource names to map text; asking for an unknown name throws
        /// KeyNotFoundException from the dictionary.
        /// </summary>
        private readonly Dictionary<string, string> _maps;
        /// <summary>
        /// Every name gets the X.FirmwareMaps. prefix, so a catalog given the .FirmwareMaps. marker
        /// finds it, and error messages quote the full name.
        /// </summary>
        public MapAssembly(params (string Name, string Text)[] maps) => _maps = maps.ToDictionary(m => "X.FirmwareMaps." + m.Name, m => m.Text);
        public override string[] GetManifestResourceNames() => _maps.Keys.ToArray();
        /// <summary>
        /// Each call returns a new stream positioned at the start, so a map can be read more than
        /// once.
        /// </summary>
        public override Stream GetManifestResourceStream(string name) => new MemoryStream(Encoding.UTF8.GetBytes(_maps[name]));
    }

    static string MapText(string id, string sids, params string[] lines)
        => $"# test map\nid = {id}\nlabel = V{id}\nsids = {sids}\n[parameters]\n" + string.Join("\n", lines.Select(l => l.Replace('|', '\t'))) + "\n";

    /// <summary>
    /// Each case puts one fault into map b while a valid map a is also present. In the overlap case
    /// A is a uint at 10 and therefore also takes 11, where B starts, so the fault is reported on
    /// B's line, 7.
    /// </summary>
    [Theory]
    [InlineData("A|C|10|word|rw|-|0|x", 6, "unknown type 'word'")]
    [InlineData("A|C|10|byte|wr|-|0|x", 6, "unknown access 'wr' (rw or ro)")]
    [InlineData("A|C|10|byte|rw|-|0|x\nA|C|11|byte|rw|-|0|x", 7, "duplicate name 'A'")]
    [InlineData("A|C|10|uint|rw|-|0|x\nB|C|11|byte|rw|-|0|x", 7, "registers of 'B' overlap 'A'")]
    [InlineData("A|C|10|string|rw|-||x", 6, "a string needs a positive maxlen")]
    [InlineData("A|C|70000|byte|rw|-|0|x", 6, "address '70000' out of range 0-65535")]
    [InlineData("A|C|10|byte|rw|-|300|x", 6, "default '300' is not a valid byte")]
    [InlineData("A|C|10|byte|rw|-|0", 6, "expected 8 TAB-separated fields, found 7")]
    public void MapParser_RefusesAMalformedMap(string parameters, int line, string reason)
    {
        var maps = new MapAssembly(("a.fwmap", MapText("1", "0x0100", "Ok|C|1|byte|rw|-|0|x")), ("b.fwmap", MapText("2", "0x0200", parameters.Split('\n'))));
        var error = Assert.Throws<FormatException>(() => new FirmwareMapCatalog(maps, "X", ".FirmwareMaps."));
        // The message is the full resource name, the line number and the reason, joined by colons.
        Assert.Equal($"X.FirmwareMaps.b.fwmap:{line}: {reason}", error.Message);
    }

    [Fact]
    public void MapParser_RefusesAMissingHeaderKeyAndAnIdUsedTwice()
    {
        var noSids = new MapAssembly(("a.fwmap", "id = 1\nlabel = V1\n[parameters]\n"));
        Assert.Equal("X.FirmwareMaps.a.fwmap:3: missing header key 'sids'",
            Assert.Throws<FormatException>(() => new FirmwareMapCatalog(noSids, "X", ".FirmwareMaps.")).Message);
        // Both maps declare id 1; the error is reported against b, on its id line, 2.
        var twice = new MapAssembly(("a.fwmap", MapText("1", "0x0100")), ("b.fwmap", MapText("1", "0x0200")));
        Assert.Equal("X.FirmwareMaps.b.fwmap:2: duplicate id '1' (also in another map)",
            Assert.Throws<FormatException>(() => new FirmwareMapCatalog(twice, "X", ".FirmwareMaps.")).Message);
    }

    [Fact]
    public void Catalog_ResolvesTheVersionBySid_AndBuildsFreshModelsWithTypedDefaults()
    {
        var catalog = new FirmwareMapCatalog(new MapAssembly(
            ("new.fwmap", MapText("8.0", "0x0800", "Mode|C|10|byte|rw|-|2|x")),
            ("mid.fwmap", MapText("7.1", "0x0710, 0x0711", "Mode|C|10|byte|rw|-|1|x", "On|C|11|bool|rw|-|1|x", "Gain|C|12|float|rw|-|1.5|x", "Tag|C|14|string|rw|5|abc|x", "Rpm|Live|20|ushort|ro|-|0x10|x")),
            ("old.fwmap", MapText("7.0", "0x0700", "Mode|C|10|byte|rw|-|0|x"))), "Alarma", ".FirmwareMaps.");

        // Versions come out ordered 7.0, 7.1, 8.0, even though the maps are supplied newest first.
        Assert.Equal(new[] { "7.0", "7.1", "8.0" }, catalog.Versions.Select(v => v.Id));
        // Resolving 0x0750, which lies between 0x0711 and 0x0800, gives 7.1; 0x0100, below 0x0700,
        // gives the oldest version; 0 gives the latest.
        Assert.Equal("7.1", catalog.Resolve(0x0711).Id);                 // declared
        Assert.Equal("8.0", catalog.Resolve(0).Id);                      // unknown device: the latest
        Assert.Equal("7.1", catalog.Resolve(0x0750).Id);                 // newest below it
        Assert.Equal("7.0", catalog.Resolve(0x0100).Id);                 // older than all: the oldest
        Assert.Equal("V7.1  (0x0710, 0x0711)", catalog.ById("7.1")!.ToString());
        // Every sid from every map is listed, including both sids of 7.1.
        Assert.Equal(new ushort[] { 0x0700, 0x0710, 0x0711, 0x0800 }, catalog.AllKnownSids().OrderBy(s => s));

        var model = catalog.CreateModel(0x0710);
        Assert.Equal(("Alarma", "7.1"), (model.DeviceModel, model.Version));
        // Defaults become typed values: byte 1, a bool from 1, float 1.5, the string as written,
        // and hex 0x10 as ushort 16.
        Assert.Equal(new object[] { (byte)1, true, 1.5f, "abc", (ushort)16 }, model.Parameters.Select(p => p.Value));
        // A string with a maximum length of 5 occupies 3 registers.
        Assert.Equal(3, model.GetParameter("Tag")!.GetRegisterCount());
        Assert.True(model.GetParameter("Rpm")!.IsReadOnly);
        // Each CreateModel builds new Parameter objects, so editing one model never changes
        // another.
        Assert.NotSame(model.Parameters[0], catalog.CreateModel("7.1").Parameters[0]);
        // An unknown id yields a model of the latest version.
        Assert.Equal("8.0", catalog.CreateModel("9.9").Version);

        // With no maps the catalog still answers: it resolves to a version without an id whose
        // label is the model name, and builds a model with no parameters.
        var empty = new FirmwareMapCatalog(new MapAssembly(), "Alarma", ".FirmwareMaps.");
        Assert.Equal(("", "Alarma"), (empty.Resolve(0x0710).Id, empty.Latest.Label));
        Assert.Empty(empty.CreateModel(0).Parameters);
    }

    [Fact]
    public void Migration_CopiesByName_AndReportsDroppedDefaultedAndFailed()
    {
        var catalog = new FirmwareMapCatalog(new MapAssembly(
            ("a.fwmap", MapText("1", "0x0100", "Addr|C|1|byte|rw|-|1|x", "Gain|C|2|float|rw|-|0|x", "On|C|4|bool|rw|-|0|x", "Name|C|5|string|rw|4||x", "Old|C|8|byte|rw|-|0|x", "Rpm|L|9|ushort|ro|-|0|x")),
            ("b.fwmap", MapText("2", "0x0200", "Addr|C|1|byte|rw|-|1|x", "Gain|C|2|float|rw|-|0|x", "On|C|4|bool|rw|-|0|x", "Name|C|5|string|rw|2||x", "Mode|C|8|byte|rw|-|3|x", "Level|C|9|byte|rw|-|5|x", "Rpm|L|10|ushort|ro|-|0|x"))), "X", ".FirmwareMaps.");
        // The source follows map 1 and the target map 2. Source values are then set in loose
        // types, the way editors may leave them.
        var source = catalog.CreateModel("1");
        source.GetParameter("Addr")!.Value = 42m;          // as a NumericUpDown leaves it
        source.GetParameter("Gain")!.Value = "2.5";
        source.GetParameter("On")!.Value = 7;
        source.GetParameter("Name")!.Value = "long";
        source.GetParameter("Rpm")!.Value = (ushort)1500;
        var target = catalog.CreateModel("2");
        // Level is added to the source by hand as ushort 300, which map 2's byte Level cannot
        // hold.
        source.Parameters.Add(new Parameter { Name = "Level", DataType = "ushort", Value = (ushort)300 });   // too big for the target's byte

        var result = ConfigMigrationService.Migrate(source, target);

        // Traced: 42m becomes byte 42, "2.5" becomes float 2.5, 7 becomes true, and "long" is cut
        // to map 2's two characters. Mode, absent from the source, keeps 3; Level fails and keeps
        // 5; the read-only Rpm is not copied and stays 0.
        Assert.Equal(new object[] { (byte)42, 2.5f, true, "lo", (byte)3, (byte)5, (ushort)0 }, target.Parameters.Select(p => p.Value));
        Assert.True(result.HasLosses);
        var labels = new MigrationResult.SummaryLabels { Migrated = "M", Dropped = "D", Defaulted = "N", Failed = "F", More = "+{0}" };
        // With at most two names per section, Migrated shows Addr and Gain and then +2 for On and
        // Name. Old is dropped, Mode defaulted and Level failed, while Rpm appears in no section.
        Assert.Equal("M\n  Addr\n  Gain\n  +2\nD\n  Old\nN\n  Mode\nF\n  Level", result.ToSummary(labels, 2));
        // The More text may use {count} as well: with one name shown, 3 more remain.
        Assert.StartsWith("M\n  Addr\n  and 3 more\n", result.ToSummary(new MigrationResult.SummaryLabels { Migrated = "M", More = "and {count} more" }, 1));
        // An empty result reports no losses and an empty summary.
        Assert.False(new MigrationResult().HasLosses);
        Assert.Equal("", new MigrationResult().ToSummary(labels));
    }
}
