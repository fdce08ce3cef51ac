/*
 * Drives the Alarma d6 V4 plugin end to end and checks the static rules of its live description.
 * The UI tests start a DeviceSim, open the module from its tile through Modules.OpenAsync, then
 * click, tick and wait with Ui.Until on control texts, while WriteRegs changes the simulated board
 * over a separate Modbus TCP connection. The rule tests reach AlarmaLive in the plugin assembly by
 * reflection through Call, and take every expected text from the plugin's resources with S, so no
 * test hard-codes a translation. The constructor and Dispose switch the shared LiveUpdateSetting
 * off for each test and back on after it, so live polling starts only where a test turns it on.
 */
using System.Globalization;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using Modbus.Device;
using Xunit;

namespace EvtenexConf.Tests;

/// <summary>The Alarma d6 V4 live view (008) opened from its tile against DeviceSim playing the board, and the rules
/// of its live description (AlarmaLive).</summary>
public class AlarmaD6V4Tests : IDisposable
{
    /// <summary>
    /// Both paths climb five folders up from the test output folder, so they depend on where the
    /// build puts that folder.
    /// </summary>
    static readonly string Values = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/DeviceSim/alarmad6.json");
    static readonly string LiveSource = Path.Combine(AppContext.BaseDirectory, "../../../../../008_AlarmaD6V4/src/AlarmaLive.cs");
    /// <summary>
    /// Loaded once for all tests of this class; GetType with throwOnError true makes the type
    /// initializer fail if AlarmaLive is missing, which fails every test here.
    /// </summary>
    static readonly Assembly Plugin = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Plugins", "AlarmaD6V4.dll"));
    static readonly Type Live = Plugin.GetType("AlarmaD6V4.AlarmaLive", true)!;

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before each one and keeps the module
    /// from starting live polling by itself when it opens.
    /// </summary>
    public AlarmaD6V4Tests() => Ui.Run(() => LiveUpdateSetting.Enabled = false);

    /// <summary>
    /// Sets Enabled back to true rather than to the value it had before, whatever a test changed it
    /// to.
    /// </summary>
    public void Dispose() => Ui.Run(() => LiveUpdateSetting.Enabled = true);

    // ---- helpers ------------------------------------------------------------------------------

    static string S(string key, string culture = "en") => new ResourceManager("AlarmaD6V4.Strings", Plugin).GetString(key, new CultureInfo(culture))!;
    /// <summary>
    /// The board the module accepts: this bid and sid open normally in the first test, unlike the
    /// 0x0501 board of the second, and its register values come from alarmad6.json.
    /// </summary>
    static DeviceSim Board() => new("--bid", "0x0D06", "--sid", "0x0400", "--values", Values);
    /// <summary>
    /// Searches the whole control tree by name and takes the first match; First throws if the name
    /// is missing, which fails the test at once.
    /// </summary>
    static T Ctl<T>(Form module, string name) where T : Control => (T)module.Controls.Find(name, true).First();
    /// <summary>
    /// Tiles sit two levels under tabLive, inside the pages it holds, so this flattens the children
    /// of each page; a tile is found by its AccessibleName, which the tests use as its title.
    /// </summary>
    static IEnumerable<Control> Views(Form module) => module.Controls.Find("tabLive", true).Single().Controls.Cast<Control>()
        .SelectMany(c => c.Controls.Cast<Control>());
    static Control? View(Form module, string title) => Views(module).FirstOrDefault(c => c.AccessibleName == title);
    /// <summary>
    /// Null means no tile with that title is shown, which the tests use to check that a section was
    /// removed.
    /// </summary>
    static string? Tile(Form module, string title) => View(module, title)?.Text;
    static object? Prop(object o, string name) => o.GetType().GetProperty(name)!.GetValue(o);
    /// <summary>
    /// Empty when the banner panel is hidden, so a hidden panel and an empty label compare the
    /// same.
    /// </summary>
    static string Banner(Form module) => Ctl<Panel>(module, "pnlBanner").Visible ? Ctl<Label>(module, "lblBanner").Text : "";

    /// <summary>
    /// Sends one function 16 request to unit 1 over a fresh connection, then disposes master and
    /// client; the module sees the new values on its next read of the board.
    /// </summary>
    static async Task WriteRegs(DeviceSim sim, ushort address, params ushort[] values)
    {
        using var client = new TcpClient("127.0.0.1", sim.Port);
        using var master = ModbusIpMaster.CreateIp(client);
        await master.WriteMultipleRegistersAsync(1, address, values);
    }

    /// <summary>
    /// Invokes a public static method of AlarmaLive with a null target; GetMethod by name alone
    /// throws if the method is overloaded, and errors inside it come back wrapped in
    /// TargetInvocationException.
    /// </summary>
    static object? Call(string method, params object?[] args) => Live.GetMethod(method)!.Invoke(null, args);

    // ---- jobs ---------------------------------------------------------------------------------

    [Fact]
    public void Tile_OpensTheModule_AndConnectDisconnect_ReadTheBoardStatusIntoTheBanner()
    {
        using var sim = Board();
        Ui.Run(async () =>
        {
            // OpenAsync gives the main form and the opened module; the tile state is read from the
            // main form's private _tiles list.
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD6");
            Assert.True(Ui.Field<List<DeviceTile>>(main, "_tiles").Single(t => t.Name == "btnAlarmaD6").Enabled);
            Assert.Equal("AlarmaD6Conf", module.GetType().Name);
            // Opened while connected: the status is read, and Config_Errores 0x0009 shows two warnings.
            await Ui.Until(() => Banner(module) == "⚠  " + S("Banner_Addresses") + " " + S("Banner_Factory"));
            Assert.True(Ctl<CheckBox>(module, "cbLiveUpdate").Enabled);

            Ctl<Button>(module, "buttonDisconnect").PerformClick();
            await Ui.Until(() => Ctl<Button>(module, "buttonConnect").Enabled);
            // Reads the main form's private communicator so the test proves the connection closed,
            // not only that the buttons changed.
            Assert.False(Ui.Field<IModbusCommunicator>(main, "_communicator").GetConnectionStatus());
            Assert.Equal("", Banner(module));
            Assert.False(Ctl<CheckBox>(module, "cbLiveUpdate").Enabled);

            // Connecting again reads the status the board has now.
            await WriteRegs(sim, 82, 0x0002);
            Ctl<Button>(module, "buttonConnect").PerformClick();
            await Ui.Until(() => Banner(module) == "⚠  " + S("Banner_Sanitized"));
            Assert.False(Ctl<Button>(module, "buttonConnect").Enabled);
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void AnotherBoard_OpenedOrConnected_IsRefusedWithItsBid_NeitherReadNorPolled()
    {
        using var sim = new DeviceSim("--bid", "0x0501", "--sid", "0x0100");
        Ui.Run(async () =>
        {
            // Must be on before opening, so a wrongly accepted board would start polling and fill
            // values that the asserts after the delay would catch.
            LiveUpdateSetting.Enabled = true;   // live update would start by itself on the right board
            // Built from the same resource and bid the module uses, so the check does not depend
            // on how the number is written.
            string wrong = string.Format(S("WrongBoardMessage"), 0x0501);
            (JalneFen.Forms.FrmMain, Form) opened;
            // Boxes answers modal boxes with OK and records their texts in Shown; opening and then
            // reconnecting must each add one.
            using (var modal = new Boxes(DialogResult.OK))
            {
                opened = await Modules.OpenAsync(sim, "btnAlarmaD6");
                await Ui.Until(() => modal.Shown.Count == 1);
                Ctl<Button>(opened.Item2, "buttonDisconnect").PerformClick();
                await Ui.Until(() => Ctl<Button>(opened.Item2, "buttonConnect").Enabled);
                Ctl<Button>(opened.Item2, "buttonConnect").PerformClick();
                await Ui.Until(() => modal.Shown.Count == 2);
                Assert.All(modal.Shown, shown => Assert.Contains(wrong, shown));
            }
            var (main, module) = opened;
            // Gives any read or poll that wrongly started time to reach the parameters and the
            // badge before the asserts check that nothing happened.
            await Task.Delay(1500);
            var config = (ConfigurationModel)Prop(Ui.Field<object>(module, "_viewModel"), "CurrentConfig")!;
            // Every parameter value still null shows the configuration was never read from the
            // refused board.
            Assert.All(config.Parameters, p => Assert.Null(p.Value));
            Assert.False(Ctl<CheckBox>(module, "cbLiveUpdate").Enabled || Ctl<CheckBox>(module, "cbLiveUpdate").Checked);
            // The shell badge's private _name stays null, so no board name was set on it.
            Assert.Null(Ui.Field<string?>(module.Controls.Find("shellBadge", true).Single(), "_name"));
            Modules.Close(main, module);
        });
    }

    [Fact]
    public void LiveStatus_ShowsTheActiveFunctionsTiles_SamplesTrends_AndFollowsTheBoard()
    {
        using var sim = Board();
        Ui.Run(async () =>
        {
            var (main, module) = await Modules.OpenAsync(sim, "btnAlarmaD6");
            // Before live update is ticked the live tab holds a single hint label; Single throws
            // if tiles or a second label are there.
            Assert.Equal(S("Live_NotLiveHint"), module.Controls.Find("tabLive", true).Single().Controls.OfType<Label>().Single().Text);
            Ctl<CheckBox>(module, "cbLiveUpdate").Checked = true;

            // Function 0 (Generador): RPM and channels, from the channel status blocks.
            await Ui.Until(() => Tile(module, string.Format(S("Live_Channel"), 4)) == S("Ch_4"));
            Assert.Equal(S("Opt_Func_0"), Tile(module, S("Live_Function")));
            Assert.Equal("1480 rpm", Tile(module, "RPM"));
            Assert.Null(Tile(module, S("Live_Panel")));
            var ch3 = View(module, string.Format(S("Live_Channel"), 3))!;
            Assert.Equal(S("Ch_2"), ch3.Text);
            // The debounce is formatted with "0.0" in the current culture, the way the module must
            // format it for the strings to match.
            Assert.Equal(S("Live_InputClosed") + " · " + string.Format(S("Live_Debounce"), 1.5.ToString("0.0")), Prop(ch3, "Detail"));
            Assert.Equal(LiveSeverity.Alarm, Prop(ch3, "Severity"));
            Assert.Equal(LiveSeverity.Fault, Prop(View(module, string.Format(S("Live_Channel"), 2))!, "Severity"));
            Assert.False((bool)Prop(ch3, "Dimmed")!);
            Assert.True((bool)Prop(View(module, string.Format(S("Live_Channel"), 5))!, "Dimmed")!);   // C5 switched off
            Assert.True((bool)Prop(View(module, string.Format(S("Live_Channel"), 6))!, "Dimmed")!);   // its input is the RPM one
            // Inputs 0x45: 1 and 3 closed, ACK pressed; LEDs 0x05; relay RE0 on.
            Assert.Equal(new[] { S("Live_Closed"), S("Live_Open"), S("Live_Closed"), S("Live_Open"), S("Live_Open"), S("Live_Open") },
                Enumerable.Range(1, 6).Select(i => Tile(module, string.Format(S("Live_Input"), i))).ToArray());
            // In 0x45 bits 0 and 2 close inputs 1 and 3, bits 1 and 3 to 5 leave the other inputs
            // open, and bit 6 presses the ACK button.
            Assert.Equal(S("Live_Pressed"), Tile(module, S("Live_AckButton")));
            // LEDs 0x05 sets bits 0 and 2, so the LED titled 3 is on and the one titled 2, bit 1,
            // is off.
            Assert.Equal(ChromeText.Get("On"), Tile(module, string.Format(S("Opt_Led"), 3)));
            Assert.Equal(ChromeText.Get("Off"), Tile(module, string.Format(S("Opt_Led"), 2)));
            // Relay titles take a 1-based position and the RE name: position 1 is RE0, which is
            // on, and position 2 is RE1, which is off.
            Assert.Equal(ChromeText.Get("On"), Tile(module, string.Format(S("Opt_Relay"), 1, "RE0")));
            Assert.Equal(ChromeText.Get("Off"), Tile(module, string.Format(S("Opt_Relay"), 2, "RE1")));
            // The trends sample while live, whatever page is shown.
            var traces = (System.Collections.IDictionary)Ui.Field<object>(Ui.Field<LiveTabsHost>(module, "_live"), "_traces");
            // Samples are (Time, Value) pairs with a nullable value; the wait ends once any RPM
            // sample equals 1480, the value the RPM tile shows.
            await Ui.Until(() => traces.Contains("RPM") && ((System.Collections.IEnumerable)Prop(traces["RPM"]!, "Samples")!)
                .Cast<(DateTime Time, double? Value)>().Any(s => s.Value == 1480));

            // The board switches to function 1 (Incendio) with new warning bits: panel and zones replace RPM and channels.
            await WriteRegs(sim, 80, 1, 1, 0x8002);
            await Ui.Until(() => Tile(module, S("Live_Panel")) == S("Panel_1"));
            Assert.Equal(S("Opt_Func_1"), Tile(module, S("Live_Function")));
            Assert.Null(Tile(module, "RPM"));
            Assert.Null(Tile(module, string.Format(S("Live_Channel"), 1)));
            Assert.Equal(S("Zone_1"), Tile(module, string.Format(S("Live_Zone"), 2)));
            Assert.Equal(LiveSeverity.Fault, Prop(View(module, S("Live_Panel"))!, "Severity"));
            // Restart pending comes first and both warnings share one warning sign, in the order
            // WarningsText_PerBit checks.
            Assert.Equal("⚠  " + S("Banner_RestartPending") + " " + S("Banner_Sanitized"), Banner(module));

            // Unticking live update shows the hint label again, which the wait below checks before
            // the module is closed.
            Ctl<CheckBox>(module, "cbLiveUpdate").Checked = false;
            await Ui.Until(() => module.Controls.Find("tabLive", true).Single().Controls.OfType<Label>().Single().Visible);
            Modules.Close(main, module);
        });
    }

    // ---- rules of the live description --------------------------------------------------------

    [Fact]
    public void Severities_PerStateCode()
    {
        // Channels: 0 normal, 2 (delay) and 5 (inhibited) alarm, any other code a fault. Zones: only 2 is an alarm.
        var channel = new[] { LiveSeverity.Normal, LiveSeverity.Fault, LiveSeverity.Alarm, LiveSeverity.Fault, LiveSeverity.Fault, LiveSeverity.Alarm, LiveSeverity.Fault };
        // The index in each array is the state code, 0 to 6; the two lists differ only at code 5,
        // an alarm for a channel and a fault for a zone.
        var zone = new[] { LiveSeverity.Normal, LiveSeverity.Fault, LiveSeverity.Alarm, LiveSeverity.Fault, LiveSeverity.Fault, LiveSeverity.Fault, LiveSeverity.Fault };
        Assert.Equal(channel, Enumerable.Range(0, 7).Select(s => (LiveSeverity)Call("ChannelSeverity", s)!).ToArray());
        Assert.Equal(zone, Enumerable.Range(0, 7).Select(s => (LiveSeverity)Call("ZoneSeverity", s)!).ToArray());
        // An unknown code is shown by its number.
        Ui.Run(() => Assert.Equal(string.Format(S("Live_Code"), 9), Call("ChannelStateText", 9)));
    }

    [Fact]
    public void WarningsText_PerBit()
    {
        Ui.Run(() =>
        {
            // Takes the warning bits and a flag for whether restart pending may be shown; it
            // returns null when no bit it knows is set.
            string? W(int bits, bool restart = true) => (string?)Call("WarningsText", bits, restart);
            Assert.Equal(S("Banner_RestartPending"), W(0x8000));
            Assert.Equal(S("Banner_Addresses"), W(0x0008));
            Assert.Equal(S("Banner_Sanitized"), W(0x0002));
            Assert.Equal(S("Banner_Factory"), W(0x0001));
            // No supplies on this board: bit 2 says nothing; no bit, no banner.
            Assert.Null(W(0x0004));
            Assert.Null(W(0));
            // All four known bits together give their texts joined by single spaces, in the order
            // restart, addresses, sanitized, factory.
            Assert.Equal(string.Join(" ", S("Banner_RestartPending"), S("Banner_Addresses"), S("Banner_Sanitized"), S("Banner_Factory")), W(0x800F));
            // With the flag off, 0x8008 drops the restart bit and keeps only the addresses
            // warning.
            Assert.Equal(S("Banner_Addresses"), W(0x8008, restart: false));
        });
    }

    [Fact]
    public void Populate_GivesEachFunctionItsSections()
    {
        Ui.Run(() =>
        {
            var vmType = Plugin.GetType("AlarmaD6V4.MainViewModelNS.MainViewModel", true)!;
            // Makes a Func<MainViewModel> that returns null; the view model type exists only in
            // the plugin, so the delegate type is built at runtime with an expression tree.
            var noModel = Expression.Lambda(typeof(Func<>).MakeGenericType(vmType), Expression.Constant(null, vmType)).Compile();
            var def = (LiveDefinition)Call("Build", noModel)!;
            string[] Titles(int function)
            {
                // Populate runs on the same definition each time, so the titles read after it show
                // that it replaces the sections rather than adding to them.
                Call("Populate", def, noModel, function);
                return def.Sections.Select(s => s.Title).ToArray();
            }
            Assert.Equal(new[] { S("Live_Board"), S("Live_Rpm"), S("Live_Channels"), S("Live_Inputs"), S("Live_Outputs") }, Titles(0));
            Assert.Equal(new[] { S("Live_Board"), S("Live_Panel"), S("Live_Zones"), S("Live_Inputs"), S("Live_Outputs") }, Titles(1));
            // Another function code keeps the board, inputs and outputs only.
            Assert.Equal(new[] { S("Live_Board"), S("Live_Inputs"), S("Live_Outputs") }, Titles(2));
        });
    }

    [Fact]
    public void EveryTextTheLiveViewReads_IsInEnglishAndSpanish()
    {
        string source = File.ReadAllText(LiveSource);
        // Collects every key passed as a string literal to S in the source; the two function names
        // are added by hand, and Distinct drops them if the source names them too.
        var keys = Regex.Matches(source, "S\\(\"(\\w+)\"\\)").Cast<Match>().Select(m => m.Groups[1].Value)
            .Concat(new[] { "Opt_Func_0", "Opt_Func_1" }).Distinct().ToList();
        // Guards the scan itself: if the path or the pattern stopped matching, the loop would
        // check only the two added keys and pass.
        Assert.Contains("Live_RoleDetail", keys);
        var set = new ResourceManager("AlarmaD6V4.Strings", Plugin);
        foreach (string key in keys)
        {
            // tryParents is false, so a key missing from the Spanish set is not filled in from the
            // neutral set, which is checked here as the English text.
            Assert.False(string.IsNullOrEmpty(set.GetResourceSet(CultureInfo.InvariantCulture, true, false)!.GetString(key)), key);
            Assert.False(string.IsNullOrEmpty(set.GetResourceSet(new CultureInfo("es"), true, false)!.GetString(key)), key + " (es)");
        }
    }
}
