/*
 * Drives the host's main window, settings dialog and Modbus link end to end on the UI thread
 * through Ui.Run. Private controls and fields are read by name through Ui.Field, and message boxes
 * are answered with Boxes, which also records what they showed. Each test starts from reset
 * settings pointed at one shared plugin folder, and settings are reset again afterwards. Tests
 * that talk to a device start DeviceSim and set IPPort to its port before FrmMain is built. Every
 * FrmMain is closed through Close, so the exit prompt is answered.
 */
using EvtenexConf.Core;
using JalneFen;
using JalneFen.Forms;
using JalneFen.Properties;
using Xunit;

namespace EvtenexConf.Tests;

/// <summary>The program's own jobs, through FrmMain, FrmSettings and the Modbus service against DeviceSim.</summary>
public class HostTests : IDisposable
{
    // A plugin folder holding this assembly's module forms and a DLL that cannot load.
    static readonly string PluginFolder = MakePluginFolder();

    /// <summary>
    /// Built once for the whole class in a fresh temp folder. The copy of this assembly supplies
    /// the module forms, and broken.dll holds plain text, so loading it fails and ends up in the
    /// discovery error report.
    /// </summary>
    static string MakePluginFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "evtenex-plugins-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.Copy(typeof(HostTests).Assembly.Location, Path.Combine(dir, "TestPlugins.dll"));
        File.WriteAllText(Path.Combine(dir, "broken.dll"), "not an assembly");
        return dir;
    }

    public HostTests()
    {
        Settings.Default.Reset();
        Settings.Default.PluginPath = PluginFolder;
        // The theme is set to follow the system, so each test starts from the same colours; like
        // every other form call here, it runs on the UI thread.
        Ui.Run(() => EvtenexTheme.SetMode(ThemeMode.System));
    }

    /// <summary>
    /// Settings saved by a test, such as language, theme or port, are reset so they do not reach
    /// the next test.
    /// </summary>
    public void Dispose() => Settings.Default.Reset();

    /// <summary>
    /// Both helpers read private fields by name, so renaming _tiles or _communicator in FrmMain
    /// breaks them.
    /// </summary>
    static List<DeviceTile> Tiles(FrmMain main) => Ui.Field<List<DeviceTile>>(main, "_tiles");
    static ModbusCommunicationService Link(FrmMain main) => (ModbusCommunicationService)Ui.Field<IModbusCommunicator>(main, "_communicator");

    static void Close(FrmMain main)
    {
        // Yes is queued before Close so the exit prompt is answered instead of blocking; Dispose
        // follows however Close ended.
        using (new Boxes(DialogResult.Yes)) main.Close();
        main.Dispose();
    }

    [Fact]
    public void Start_ShowsTheDeviceTilesEnabledOnlyWherePluginsCoverThem()
    {
        Ui.Run(() =>
        {
            // The splash is opened before FrmMain is built and finished after, in the same order
            // as program start.
            using var splash = SplashForm.Begin();
            var main = new FrmMain();
            splash.Finish();
            // OK answers the plugin-load error box that broken.dll raises when the window is
            // shown.
            using (new Boxes(DialogResult.OK)) main.Show();
            var tiles = Tiles(main);
            // There are eleven tiles in this fixed order; only VDCMon and the two BID tiles are
            // enabled, because no plugin covers the rest.
            Assert.Equal(new[] { "Multin", "K1W16", "RPM V5 / V6", "RPM V7", "VDCMon", "VelraFen", "Buffer AutoSense",
                                 "Alarma d12 V7", "Alarma d6 V4", "BID 0x7A01", "BID 0x7A03" }, tiles.Select(t => t.Text));
            Assert.Equal(new[] { "VDCMon", "BID 0x7A01", "BID 0x7A03" }, tiles.Where(t => t.Enabled).Select(t => t.Text));
            Assert.Equal(ChromeText.Get("NoPlugin"), tiles[0].Caption);
            // A plugin covering two device types names both in its caption, here 0x7A01 and
            // 0x7A02.
            Assert.Equal("BID 0x7A01 / 0x7A02", tiles[9].Caption);
            Close(main);
        });
    }

    [Fact]
    public void Start_ListsThePluginThatFailedToLoad()
    {
        Ui.Run(() =>
        {
            var main = new FrmMain();
            using (var modal = new Boxes(DialogResult.OK))
            {
                main.Show();
                // DoEvents lets the error box raised after showing appear before the asserts run.
                Application.DoEvents();
                Assert.Contains(Strings.ErrorPluginDiscoveryTitle, modal.All);
                Assert.Contains("broken.dll: ", modal.All);
                // Only the failing file is listed; the plugin that loaded is not.
                Assert.DoesNotContain("TestPlugins.dll", modal.All);
            }
            Close(main);
        });
    }

    /// <summary>
    /// Builds the expected refusal text from a field label without its trailing colon, so a label
    /// such as "Port:" is passed on as "Port".
    /// </summary>
    static string Invalid(string label) => string.Format(Strings.Settings_InvalidValue, label.TrimEnd(':'));

    static FrmSettings OpenSettings()
    {
        var form = new FrmSettings();
        form.Show();
        return form;
    }

    [Fact]
    public void ComSettings_SavesTheEditedValuesAndRefusesPortZero()
    {
        Ui.Run(() =>
        {
            var form = OpenSettings();
            // The dialog must not be laid out narrower than its own minimum size.
            Assert.True(form.Width >= form.MinimumSize.Width);
            Ui.Field<TextBox>(form, "tbIP").Text = "127.0.0.2";
            Ui.Field<TextBox>(form, "tbPort").Text = "1502";
            Ui.Field<Button>(form, "btnRefresh").PerformClick();
            using (var modal = new Boxes(DialogResult.OK))
            {
                Ui.Field<TextBox>(form, "tbPluginFilePath").Text = PluginFolder;
                // Picking the plugin path raises exactly one box, answered with OK, and the folder
                // already typed stays in the box.
                Ui.Field<Button>(form, "btnPluginPathSelect").PerformClick();
                Assert.Single(modal.Shown);
                Assert.Equal(PluginFolder, Ui.Field<TextBox>(form, "tbPluginFilePath").Text);
            }
            Ui.Field<Button>(form, "btnOk").PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Reload rereads the stored settings, so the asserts see what was saved rather than
            // the in-memory values.
            Settings.Default.Reload();
            Assert.Equal("127.0.0.2", Settings.Default.IPAdd);
            Assert.Equal(1502, Settings.Default.IPPort);

            form = OpenSettings();
            Assert.Equal("1502", Ui.Field<TextBox>(form, "tbPort").Text);
            // Port 0 is refused: the box names the port field, the form stays open and the stored
            // 1502 is kept.
            Ui.Field<TextBox>(form, "tbPort").Text = "0";
            using (var modal = new Boxes(DialogResult.OK))
            {
                Ui.Field<Button>(form, "btnOk").PerformClick();
                Application.DoEvents();
                Assert.Contains(Invalid(Strings.Settings_Port), modal.All);
            }
            Assert.False(form.IsDisposed);
            Settings.Default.Reload();
            Assert.Equal(1502, Settings.Default.IPPort);
            form.Close();
        });
    }

    [Fact]
    public void ComSettings_ValidatesEachFieldForTheChosenMode()
    {
        Ui.Run(() =>
        {
            var form = OpenSettings();
            // Applies one edit, presses OK and returns the text of every box shown, which is empty
            // when the values are accepted and the form closes.
            string Refused(Action edit)
            {
                edit();
                using var modal = new Boxes(DialogResult.OK);
                Ui.Field<Button>(form, "btnOk").PerformClick();
                Application.DoEvents();
                return modal.All;
            }
            // After each refusal the field is set back to a valid value, so only one field is
            // wrong at a time.
            Assert.Contains(Invalid(Strings.Settings_Baudrate),
                Refused(() => Ui.Field<ComboBox>(form, "cmbBaudrate").Text = "fast"));
            Ui.Field<ComboBox>(form, "cmbBaudrate").Text = "9600";
            Assert.Contains(Invalid(Strings.Settings_IP),
                Refused(() => Ui.Field<TextBox>(form, "tbIP").Text = "my host"));
            Ui.Field<TextBox>(form, "tbIP").Text = "127.0.0.1";
            Assert.Contains(Invalid(Strings.Settings_Port),
                Refused(() => Ui.Field<TextBox>(form, "tbMqttPort").Text = "70000"));
            Ui.Field<TextBox>(form, "tbMqttPort").Text = "1883";
            // The IP is only checked in TCP mode; in MQTT mode the broker is.
            Assert.Contains(Invalid(Strings.Settings_Broker),
                Refused(() => { Ui.Field<RadioButton>(form, "rbMQTT").Checked = true; Ui.Field<TextBox>(form, "tbMqttBroker").Text = ""; }));
            // In RTU mode neither the IP nor the broker is checked, so "my host" is accepted. The
            // form closes, the IP is saved as typed, and DefaultCommIP is false.
            Assert.Equal("", Refused(() => { Ui.Field<RadioButton>(form, "rbMBRTU").Checked = true; Ui.Field<TextBox>(form, "tbIP").Text = "my host"; }));
            Assert.True(form.IsDisposed);
            Settings.Default.Reload();
            Assert.False(Settings.Default.DefaultCommIP);
            Assert.Equal("my host", Settings.Default.IPAdd);
        });
    }

    [Fact]
    public void Connect_ShowsTheDeviceAndCountsReplies_Disconnect_AndReportsAFailedConnect()
    {
        // The simulated device has BID 0x0501 and SID 0x0100, which the badge shows as VDCMon; the
        // port setting is aimed at it before FrmMain reads it.
        using var sim = new DeviceSim("--bid", "0x0501", "--sid", "0x0100");
        Settings.Default.IPPort = sim.Port;
        Ui.Run(async () =>
        {
            var main = new FrmMain();
            using (new Boxes(DialogResult.OK)) main.Show();
            var badge = Ui.Field<DeviceBadge>(main, "badge");
            var status = Ui.Field<ToolStripStatusLabel>(main, "stsLabel");

            Ui.Field<Button>(main, "buttonConnect").PerformClick();
            await Ui.Until(() => Ui.Field<Button>(main, "buttonDisconnect").Enabled);
            Assert.True(Ui.Field<bool>(badge, "_online"));
            Assert.Equal("VDCMon", Ui.Field<string>(badge, "_name"));
            Assert.Equal((ushort)0x0100, Ui.Field<ushort>(badge, "_sid"));
            Assert.Equal((ushort)0x0501, Ui.Field<ushort>(badge, "_bid"));
            // Tile 4, VDCMon, is marked active for the connected device.
            Assert.True(Ui.Field<bool>(Tiles(main)[4], "_active"));

            var link = Link(main);
            // Registers 0 and 1 hold the SID and then the BID.
            Assert.Equal(new ushort[] { 0x0100, 0x0501 }, await link.SafeMBM_ReadHoldingRegistersAsync(0, 2, default));
            // Address 0xFFFF draws a Modbus exception reply, which leaves the link up. The status
            // line then counts one good reply and one error.
            await Assert.ThrowsAsync<ModbusDeviceException>(() => link.SafeMBM_ReadHoldingRegistersAsync(0xFFFF, 2, default));
            Assert.True(link.GetConnectionStatus());
            await Ui.Until(() => status.Text.EndsWith("OK: 1 | Errors: 1"));

            Ui.Field<Button>(main, "buttonDisconnect").PerformClick();
            await Ui.Until(() => Ui.Field<Button>(main, "buttonConnect").Enabled);
            Assert.False(Ui.Field<bool>(badge, "_online"));
            Assert.False(link.GetConnectionStatus());

            // With the simulator stopped, the next connect fails, and its box carries both the
            // failure text and the disconnected status.
            sim.Dispose();
            using (var modal = new Boxes(DialogResult.OK))
            {
                Ui.Field<Button>(main, "buttonConnect").PerformClick();
                await Ui.Until(() => modal.Shown.Count > 0);
                Assert.Contains(Strings.ErrorFailedToConnectMessage, modal.All);
                Assert.Contains(Strings.StatusDisconnected, modal.All);
            }
            Close(main);
        });
    }

    [Fact]
    public void Language_RetextsTheWindowAndIsKept()
    {
        Ui.Run(() =>
        {
            var main = new FrmMain();
            using (new Boxes(DialogResult.OK)) main.Show();
            // Choosing Spanish switches the culture to es-UY at once, retexts the menus and saves
            // the language.
            Ui.Field<ToolStripMenuItem>(main, "spansihToolStripMenuItem").PerformClick();
            Assert.Equal("es-UY", Settings.Default.UserLanguage);
            Assert.Equal("Archivo", Ui.Field<ToolStripMenuItem>(main, "mnuFile").Text);
            // The status label follows the current Strings text, which is no longer the English
            // "Ready.".
            Assert.Equal(Strings.StatusReady, Ui.Field<ToolStripStatusLabel>(main, "stsLabel").Text);
            Assert.NotEqual("Ready.", Strings.StatusReady);

            Ui.Field<ToolStripMenuItem>(main, "englishToolStripMenuItem").PerformClick();
            Assert.Equal("File", Ui.Field<ToolStripMenuItem>(main, "mnuFile").Text);
            Settings.Default.Reload();
            Assert.Equal("en-US", Settings.Default.UserLanguage);
            Assert.Equal("127.0.0.1", Settings.Default.IPAdd);
            Assert.Equal(502, Settings.Default.IPPort);
            Close(main);
        });
    }

    [Fact]
    public void Theme_RecoloursTheWindowAndIsKept()
    {
        Ui.Run(() =>
        {
            var main = new FrmMain();
            using (new Boxes(DialogResult.OK)) main.Show();
            var light = main.BackColor;
            Ui.Field<ToolStripMenuItem>(main, "themeDarkToolStripMenuItem").PerformClick();
            // Dark is checked by brightness only: the back colour must be darker than the light
            // one, and Light must restore the exact colour.
            Assert.True(main.BackColor.GetBrightness() < light.GetBrightness());
            Assert.True(Ui.Field<ToolStripMenuItem>(main, "themeDarkToolStripMenuItem").Checked);
            Settings.Default.Reload();
            Assert.Equal("Dark", Settings.Default.Theme);

            Ui.Field<ToolStripMenuItem>(main, "themeLightToolStripMenuItem").PerformClick();
            Assert.Equal(light, main.BackColor);
            // Dark again re-colours the menu and status bars too.
            Ui.Field<ToolStripMenuItem>(main, "themeDarkToolStripMenuItem").PerformClick();
            // The renderer colour tables of the menu and status strips turn dark too, with their
            // gradient start below half brightness.
            foreach (var bar in new ToolStrip[] { main.MainMenuStrip, Ui.Field<StatusStrip>(main, "stsMain") })
                Assert.True(((ToolStripProfessionalRenderer)bar.Renderer).ColorTable.ToolStripGradientBegin.GetBrightness() < 0.5);
            Close(main);
        });
    }

    [Fact]
    public void About_ShowsTheProgramAndItsVersion()
    {
        Ui.Run(() =>
        {
            var main = new FrmMain();
            using (new Boxes(DialogResult.OK)) main.Show();
            using (var modal = new Boxes(DialogResult.OK))
            {
                Ui.Field<ToolStripMenuItem>(main, "aboutToolStripMenuItem").PerformClick();
                // The about box names the program and shows version 1.0.0.
                Assert.Contains("JalneFen", modal.All);
                Assert.Contains("1.0.0", modal.All);
            }
            Close(main);
        });
    }

    [Fact]
    public void CheckForUpdates_ComparesTheSourcesVersionWithTheProgramsOwn()
    {
        // The update check reads its version from this file beside the test binaries, and each
        // check rewrites the file.
        var source = Path.Combine(AppContext.BaseDirectory, "update-source.txt");
        Ui.Run(async () =>
        {
            var main = new FrmMain();
            using (new Boxes(DialogResult.OK)) main.Show();
            var item = Ui.Field<ToolStripMenuItem>(main, "updateToolStripMenuItem");
            async Task<string> Check(string version)
            {
                File.WriteAllText(source, version);
                using var modal = new Boxes(DialogResult.OK);
                item.PerformClick();
                // The check counts as finished once a box has been shown and the menu item is
                // enabled again.
                await Ui.Until(() => modal.Shown.Count > 0 && item.Enabled);
                return modal.All;
            }
            // A source version of 1.1.0 against the program's 1.0.0 reports an update, while an
            // equal version reports the program as the latest.
            Assert.Contains(string.Format(ChromeText.Get("UpdateAvailable"), "1.1.0", "1.0.0"), await Check("1.1.0"));
            Assert.Contains(string.Format(ChromeText.Get("UpdateLatest"), "1.0.0"), await Check("1.0.0"));
            Close(main);
        });
    }

    [Fact]
    public void Exit_AsksFirst_AndAnUnhandledErrorIsLoggedAndShown()
    {
        Ui.Run(() =>
        {
            var main = new FrmMain();
            using (new Boxes(DialogResult.OK)) main.Show();
            using (var modal = new Boxes(DialogResult.No))
            {
                // Answering No to the exit prompt keeps the window visible; answering Yes
                // afterwards closes it.
                Ui.Field<ToolStripMenuItem>(main, "mnuFileExit").PerformClick();
                Assert.Contains(Strings.ExitPromptMessage, modal.All);
            }
            Assert.True(main.Visible);
            using (new Boxes(DialogResult.Yes)) Ui.Field<ToolStripMenuItem>(main, "mnuFileExit").PerformClick();
            Assert.True(main.IsDisposed || !main.Visible);

            var log = Path.Combine(AppContext.BaseDirectory, "kalilconf-error.log");
            // The log is deleted first, so the later read sees only this error.
            File.Delete(log);
            using (var modal = new Boxes(DialogResult.OK))
            {
                // ReportUnhandled is private and static, so it is reached by reflection with a
                // test exception. It both shows the message and writes the exception type and text
                // to the log.
                typeof(FrmMain).Assembly.GetType("JalneFen.Forms.Program")!
                    .GetMethod("ReportUnhandled", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!
                    .Invoke(null, new object[] { new InvalidOperationException("boom") });
                Assert.Contains(string.Format(Strings.ErrorUnexpectedMessage, "boom"), modal.All);
            }
            Assert.Contains("InvalidOperationException: boom", File.ReadAllText(log));
        });
    }
}
