/*
 * Drives the program's main window over the MQTT and Modbus RTU transports against a mosquitto
 * broker, DeviceSim and a pty pair, then checks the rules beneath them directly: replies matched
 * by request id, gateway failures raised as exceptions, a 15-second request timeout and the RTU
 * CRC check. Window tests follow one path: Open shows FrmMain, ComSettings edits and confirms the
 * settings dialog, Connect or FailToConnect presses the button and waits, and Disconnect and Close
 * tear down. Rule tests skip the window and point an MqttCommunicationService at a scripted
 * Gateway, or an NModbus RTU master at a hand-written device end. Settings are reset before and
 * after each test.
 */
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using EvtenexConf.Core;
using JalneFen;
using JalneFen.Forms;
using JalneFen.Properties;
using Modbus.Device;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EvtenexConf.Tests;

/// <summary>
/// The program's other two transports: the MQTT gateway through a mosquitto broker and Modbus RTU
/// on a socat pty pair, chosen in Com. settings; and the rules they rest on.
/// </summary>
public class TransportTests : IDisposable
{
    // A plugin folder holding this assembly's module forms, so that a module can be opened.
    static readonly string PluginFolder = MakePluginFolder();

    /// <summary>
    /// Builds a fresh temp folder holding a copy of this test assembly as TestPlugins.dll, so the
    /// program's plugin scan finds the module forms defined here; the GUID suffix keeps runs apart,
    /// and the static field makes it once per class.
    /// </summary>
    static string MakePluginFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "evtenex-transport-plugins-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.Copy(typeof(TransportTests).Assembly.Location, Path.Combine(dir, "TestPlugins.dll"));
        return dir;
    }

    public TransportTests()
    {
        // Reset comes before the plugin path is set, since a reset afterwards would clear it
        // again; it also keeps a setting left by another test from leaking in.
        Settings.Default.Reset();
        Settings.Default.PluginPath = PluginFolder;
        Ui.Run(() => EvtenexTheme.SetMode(ThemeMode.System));
    }

    /// <summary>
    /// Reset again so the transport choice and MQTT credentials saved here do not reach the next
    /// test.
    /// </summary>
    public void Dispose() => Settings.Default.Reset();

    /// <summary>
    /// A unique topic prefix per call, so gateways or devices on one broker never see each other's
    /// traffic; Gateway appends "request" and "response" to it.
    /// </summary>
    static string NewPath() => $"test/{Guid.NewGuid():N}/rpc/";

    // ---------------- through the program ----------------

    static FrmMain Open()
    {
        // Show runs inside a Boxes scope answering OK, so a message box raised on startup cannot
        // block the test.
        var main = new FrmMain();
        using (new Boxes(DialogResult.OK)) main.Show();
        return main;
    }

    static void Close(FrmMain main)
    {
        // The close question is answered Yes, and Dispose follows so nothing of the window
        // outlives the test.
        using (new Boxes(DialogResult.Yes)) main.Close();
        main.Dispose();
    }

    /// <summary>
    /// These read private fields by name, so renaming _communicator, badge or stsLabel in FrmMain
    /// breaks the tests at run time rather than the build.
    /// </summary>
    static IModbusCommunicator Communicator(FrmMain main) => Ui.Field<IModbusCommunicator>(main, "_communicator");
    static DeviceBadge Badge(FrmMain main) => Ui.Field<DeviceBadge>(main, "badge");
    static string Status(FrmMain main) => Ui.Field<ToolStripStatusLabel>(main, "stsLabel").Text;

    /// <summary>Com. settings from the main window: edits the dialog, presses OK; returns the boxes shown meanwhile.</summary>
    static string ComSettings(FrmMain main, Action<FrmSettings> edit)
    {
        // OpenSettings shows the dialog modally and does not return until it closes, so the edit
        // is done from a WinForms timer, whose Tick still fires inside the modal loop every 100
        // ms.
        Boxes? boxes = null;
        bool buttonsShown = false;
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (_, _) =>
        {
            // Skips ticks until the dialog exists, and once boxes is set skips every later tick,
            // so the edit and the OK click happen exactly once.
            if (boxes != null || Application.OpenForms.OfType<FrmSettings>().FirstOrDefault() is not { } form) return;
            // Opened before OK is pressed, so boxes raised while the settings are applied, such as
            // the restart question, are answered OK and their text kept for the return value.
            boxes = new Boxes(DialogResult.OK);
            edit(form);
            // OK and Cancel lie inside the dialog whichever mode is chosen.
            buttonsShown = new[] { "btnOk", "btnCancel" }.Select(name => Ui.Field<Button>(form, name))
                .All(b => form.ClientRectangle.Contains(form.RectangleToClient(b.RectangleToScreen(b.ClientRectangle))));
            // OK applies the settings and closes the dialog, which lets OpenSettings return.
            Ui.Field<Button>(form, "btnOk").PerformClick();
        };
        timer.Start();
        main.OpenSettings();
        // Stays false if the dialog never appeared, so a missing dialog fails here.
        Assert.True(buttonsShown);
        // Returns the text of every box shown during the edit, or an empty string when no dialog
        // came up; the scope is disposed either way.
        using (boxes) return boxes?.All ?? "";
    }

    static void Mqtt(FrmSettings s, int port, string path, string user = "", string password = "")
    {
        Ui.Field<RadioButton>(s, "rbMQTT").Checked = true;
        Ui.Field<TextBox>(s, "tbMqttBroker").Text = "127.0.0.1";
        Ui.Field<TextBox>(s, "tbMqttPort").Text = port.ToString();
        Ui.Field<TextBox>(s, "tbMqttPath").Text = path;
        Ui.Field<TextBox>(s, "tbMqttUser").Text = user;
        Ui.Field<TextBox>(s, "tbMqttPassword").Text = password;
    }

    static async Task Connect(FrmMain main)
    {
        Ui.Field<Button>(main, "buttonConnect").PerformClick();
        // The connect completes asynchronously, so the wait is on the Disconnect button becoming
        // enabled rather than on the click.
        await Ui.Until(() => Ui.Field<Button>(main, "buttonDisconnect").Enabled);
    }

    static async Task<string> FailToConnect(FrmMain main)
    {
        // The scope answers the failure box OK; requiring both a shown box and a re-enabled
        // Connect button means the failure was reported and the window is back offline.
        using var modal = new Boxes(DialogResult.OK);
        Ui.Field<Button>(main, "buttonConnect").PerformClick();
        await Ui.Until(() => modal.Shown.Count > 0 && Ui.Field<Button>(main, "buttonConnect").Enabled);
        return modal.All;
    }

    static async Task Disconnect(FrmMain main)
    {
        Ui.Field<Button>(main, "buttonDisconnect").PerformClick();
        await Ui.Until(() => Ui.Field<Button>(main, "buttonConnect").Enabled);
        // Both the badge and the communicator must report offline, not just the buttons.
        Assert.False(Ui.Field<bool>(Badge(main), "_online"));
        Assert.False(Communicator(main).GetConnectionStatus());
    }

    /// <summary>
    /// The expected name, SID 0x0100 and BID 0x0501 are those every window test passes to DeviceSim
    /// as --sid and --bid.
    /// </summary>
    static void AssertShowsVdcMon(FrmMain main)
    {
        var badge = Badge(main);
        Assert.True(Ui.Field<bool>(badge, "_online"));
        Assert.Equal("VDCMon", Ui.Field<string>(badge, "_name"));
        Assert.Equal((ushort)0x0100, Ui.Field<ushort>(badge, "_sid"));
        Assert.Equal((ushort)0x0501, Ui.Field<ushort>(badge, "_bid"));
    }

    /// <summary>
    /// DeviceSim joins the same broker under the same path, so the program reaches the device only
    /// through the gateway topics; ComSettings returning "" means choosing MQTT raised no box.
    /// </summary>
    [Fact]
    public void Mqtt_ConnectShowsTheDeviceReadThroughTheGateway_ThenDisconnects()
    {
        using var broker = new Mosquitto();
        string path = NewPath();
        using var sim = new DeviceSim("--bid", "0x0501", "--sid", "0x0100", "--mqtt", "--broker", "127.0.0.1",
                                      "--broker-port", broker.Port.ToString(), "--path", path);
        Ui.Run(async () =>
        {
            var main = Open();
            Assert.Equal("", ComSettings(main, s => Mqtt(s, broker.Port, path)));
            Assert.IsType<MqttCommunicationService>(Communicator(main));

            await Connect(main);
            AssertShowsVdcMon(main);
            // The status label is updated after the connect completes, hence its own wait.
            await Ui.Until(() => Status(main) == Strings.StatusConnectedMqtt);

            await Disconnect(main);
            Close(main);
        });
    }

    /// <summary>
    /// Credentials are checked at three points: what Settings stores, a connect with the right
    /// password and a connect with a wrong one.
    /// </summary>
    [Fact]
    public void Mqtt_WithUserAndPassword_KeepsThePasswordProtectedAndConnects_AWrongPasswordShowsTheFailure()
    {
        using var broker = new Mosquitto("alice", "s3cret");
        string path = NewPath();
        using var sim = new DeviceSim("--bid", "0x0501", "--sid", "0x0100", "--mqtt", "--broker", "127.0.0.1",
                                      "--broker-port", broker.Port.ToString(), "--path", path, "--user", "alice", "--password", "s3cret");
        Ui.Run(async () =>
        {
            var main = Open();
            ComSettings(main, s => Mqtt(s, broker.Port, path, "alice", "s3cret"));
            // Reload rereads the stored values, so the assertions see what was saved rather than
            // the in-memory copy.
            Settings.Default.Reload();
            // The password is stored with a "dpapi:" prefix and never in plain text, while the
            // user name stays readable.
            Assert.StartsWith("dpapi:", Settings.Default.MqttPassword);
            Assert.DoesNotContain("s3cret", Settings.Default.MqttPassword);
            Assert.Equal("alice", Settings.Default.MqttUsername);

            await Connect(main);
            AssertShowsVdcMon(main);
            await Disconnect(main);

            // Only the password changes; broker, port, path and user keep the values saved above.
            ComSettings(main, s => Ui.Field<TextBox>(s, "tbMqttPassword").Text = "wrong");
            // With an empty argument the status format yields just its fixed text, which the
            // failure box must contain and the status label must start with.
            string failed = string.Format(Strings.StatusMqttFailed, "");
            string box = await FailToConnect(main);
            Assert.Contains(Strings.ErrorFailedToConnectMessage, box);
            Assert.Contains(failed, box);
            await Ui.Until(() => Status(main).StartsWith(failed));
            Assert.False(Ui.Field<bool>(Badge(main), "_online"));
            Close(main);
        });
    }

    /// <summary>
    /// DeviceSim holds the pty's device end, answering as unit 7 at 19200 baud; the program opens
    /// the host end, so unit 8 gets no answer and the connect fails.
    /// </summary>
    [Fact]
    public void Rtu_ConnectReadsTheDeviceAtTheChosenBaudAndUnit_AWrongUnitFailsWithItsStatus()
    {
        using var pty = new PtyPair();
        using var sim = new DeviceSim("--bid", "0x0501", "--sid", "0x0100", "--unit", "7", "--rtu", pty.Device, "--baud", "19200");
        // Fills the RTU fields; auto address is turned off so the unit in NumAddress is the one
        // used.
        void Rtu(FrmSettings s, int unit)
        {
            Ui.Field<RadioButton>(s, "rbMBRTU").Checked = true;
            Ui.Field<ComboBox>(s, "cmbComPort").SelectedItem = pty.Host;   // listed like a USB adapter
            Ui.Field<ComboBox>(s, "cmbBaudrate").Text = "19200";
            Ui.Field<CheckBox>(s, "cbAutoAddress").Checked = false;
            Ui.Field<NumericUpDown>(s, "NumAddress").Value = unit;
        }
        // The expected status line is built from the program's own resource formats: unit, port
        // text, baud text, connection state and two trailing zeros.
        string port = string.Format(Strings.StatusPort, pty.Host), baud = string.Format(Strings.StatusBaud, 19200);
        Ui.Run(async () =>
        {
            var main = Open();
            ComSettings(main, s => Rtu(s, 7));
            // The chosen port is saved to settings when OK is pressed.
            Assert.Equal(pty.Host, Settings.Default.ComPort);
            Assert.IsType<ModbusCommunicationService>(Communicator(main));

            await Connect(main);
            AssertShowsVdcMon(main);
            Assert.Equal(string.Format(Strings.StatusLine, 7, port, baud, Strings.StatusConnected, 0, 0),
                         Ui.Field<string>(Badge(main), "_statusText"));
            await Disconnect(main);

            ComSettings(main, s => Rtu(s, 8));
            string box = await FailToConnect(main);
            Assert.Contains(Strings.ErrorFailedToConnectMessage, box);
            // The failure box carries the whole status line, with unit 8 and the disconnected
            // state.
            Assert.Contains(string.Format(Strings.StatusLine, 8, port, baud, Strings.StatusDisconnected, 0, 0), box);
            Assert.False(Ui.Field<bool>(Badge(main), "_online"));
            Close(main);
        });
    }

    /// <summary>
    /// Needs no broker or device: only the communicator type behind the window is checked, and the
    /// default one is the Modbus service.
    /// </summary>
    [Fact]
    public void ComSettings_ChangingTheTransportSwapsTheCommunicator_WhileAModuleIsOpenItAsksForARestart()
    {
        Ui.Run(() =>
        {
            var main = Open();
            Assert.IsType<ModbusCommunicationService>(Communicator(main));
            Assert.Equal("", ComSettings(main, s => Ui.Field<RadioButton>(s, "rbMQTT").Checked = true));
            Assert.IsType<MqttCommunicationService>(Communicator(main));
            Assert.Equal("", ComSettings(main, s => Ui.Field<RadioButton>(s, "rbMBTCP").Checked = true));
            // Switching back from MQTT creates a Modbus communicator again; this instance is kept
            // to check identity below.
            var modbus = Assert.IsType<ModbusCommunicationService>(Communicator(main));

            // The module is opened by calling DeviceButton_Click through reflection with the tile
            // as sender, as a click on that tile would.
            var tile = Ui.Field<List<DeviceTile>>(main, "_tiles").Single(t => t.Text == "BID 0x7A01");
            using (new Boxes(DialogResult.OK)) Ui.Call(main, "DeviceButton_Click", tile, EventArgs.Empty);
            var module = (Form)Ui.Field<IConfigurationForm>(main, "_activeConfigForm");
            Assert.True(module.Visible);
            // The open module was handed the very communicator object the window holds.
            Assert.Same(modbus, module.GetType().GetProperty("Communicator")!.GetValue(module));

            // With a module open the transport is not swapped: a box asks for a restart, the
            // window keeps the Modbus communicator, and UseMqtt is still saved for the next start.
            Assert.Contains(Strings.Settings_ConnectionTypeRestart,
                ComSettings(main, s => Ui.Field<RadioButton>(s, "rbMQTT").Checked = true));
            Assert.Same(modbus, Communicator(main));
            Assert.True(Settings.Default.UseMqtt);
            module.Close();
            Close(main);
        });
    }

    // ---------------- the rules ----------------

    /// <summary>A scripted gateway on the broker: each request gets the replies the script returns, in order.</summary>
    sealed class Gateway : IDisposable
    {
        /// <summary>
        /// The gateway's own MQTT client plays the device side: it subscribes to Path + "request"
        /// and publishes on Path + "response".
        /// </summary>
        private readonly IMqttClient _client = new MqttFactory().CreateMqttClient();
        public List<JObject> Requests { get; } = new();
        public string Path { get; } = NewPath();

        public Gateway(int port, Func<JObject, IEnumerable<JObject?>> script)
        {
            // Attached before connecting, so no request arrives unhandled; each request is parsed,
            // logged under a lock because the client runs handlers off the test thread, then
            // answered by running the script.
            _client.ApplicationMessageReceivedAsync += async e =>
            {
                var payload = e.ApplicationMessage.PayloadSegment;
                // The payload segment may be a slice of a larger buffer, so its offset and count
                // are honoured when decoding UTF-8.
                var request = JObject.Parse(Encoding.UTF8.GetString(payload.Array!, payload.Offset, payload.Count));
                lock (Requests) Requests.Add(request);
                // Replies go out in the script's order; a null entry waits 300 ms, letting earlier
                // replies be handled before the next one arrives.
                foreach (var reply in script(request))
                    if (reply is null) await Task.Delay(300);   // null: a pause between replies
                    else await SendAsync(reply);
            };
            // Connect and subscribe block, so the gateway is listening before the constructor
            // returns and before any service sends a request.
            _client.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", port).Build()).GetAwaiter().GetResult();
            _client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(Path + "request").Build()).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Replies are published at QoS 0, at most once and without acknowledgement.
        /// </summary>
        public Task SendAsync(JObject reply) => _client.PublishAsync(new MqttApplicationMessageBuilder()
            .WithTopic(Path + "response").WithPayload(reply.ToString(Formatting.None))
            .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce).Build());

        public void Dispose() { _client.DisconnectAsync().GetAwaiter().GetResult(); _client.Dispose(); }
    }

    /// <summary>
    /// Copies the request's request_id so the service can pair the reply with the call waiting for
    /// it.
    /// </summary>
    static JObject Reply(JObject request, params int[] data)
        => new() { ["request_id"] = request["request_id"], ["success"] = true, ["data"] = new JArray(data) };

    /// <summary>The service pointed at the gateway and connected (the connect reads SID/BID through it).</summary>
    static async Task<MqttCommunicationService> ConnectTo(Mosquitto broker, Gateway gateway)
    {
        // Port and path are set in Settings before the service is created and connected.
        Settings.Default.MqttPort = broker.Port;
        Settings.Default.MqttPath = gateway.Path;
        var link = new MqttCommunicationService();
        // Connecting already sends the SID/BID read at address 0, so every script must answer
        // address 0 with 0x0100 and 0x0501.
        await link.ConnectAsync();
        Assert.True(link.GetConnectionStatus());
        return link;
    }

    /// <summary>
    /// Each request is followed by a reply with a foreign id, one without id, a 300 ms pause and
    /// the matched reply; only the last may complete the call. Addresses other than 0 echo address
    /// and address + 1, so the read at 40 returns 40 and 41.
    /// </summary>
    [Fact]
    public async Task Mqtt_RepliesAreMatchedByRequestId_AnUnmatchedReplyIsDropped()
    {
        using var broker = new Mosquitto();
        using var gateway = new Gateway(broker.Port, request =>
        {
            int address = (int)request["address"]!;
            return new[]
            {
                new JObject { ["request_id"] = "readH_999", ["success"] = true, ["data"] = new JArray(7, 7) },
                new JObject { ["success"] = true, ["data"] = new JArray(8, 8) },
                null,
                Reply(request, address == 0 ? new[] { 0x0100, 0x0501 } : new[] { address, address + 1 }),
            };
        });
        var link = await ConnectTo(broker, gateway);
        Assert.Equal((ushort)0x0100, link.GetSID());
        Assert.Equal((ushort)0x0501, link.GetBID());
        Assert.Equal(new ushort[] { 40, 41 }, await link.SafeMBM_ReadHoldingRegistersAsync(40, 2, default));
        // The service numbers its requests: readH_001 is the connect's SID/BID read and readH_002
        // the read at 40, so the stray replies caused no extra requests.
        Assert.Equal(new[] { "readH_001", "readH_002" }, gateway.Requests.Select(r => (string)r["request_id"]!));
        await link.DisconnectAsync();
    }

    /// <summary>
    /// Address 0 answers normally; address 1 returns success false with an error text that must
    /// become the exception message; any other address replies without a success field, and the
    /// write at 2 fails the same way.
    /// </summary>
    [Fact]
    public async Task Mqtt_AReplyWithSuccessFalseBecomesTheError()
    {
        using var broker = new Mosquitto();
        using var gateway = new Gateway(broker.Port, request => new[]
        {
            (int)request["address"]! switch
            {
                0 => Reply(request, 0x0100, 0x0501),
                1 => new JObject { ["request_id"] = request["request_id"], ["success"] = false, ["error"] = "Illegal data address" },
                _ => new JObject { ["request_id"] = request["request_id"] },   // no "success": a failure too
            },
        });
        var link = await ConnectTo(broker, gateway);
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => link.SafeMBM_ReadHoldingRegistersAsync(1, 2, default));
        Assert.Equal("Illegal data address", error.Message);
        await Assert.ThrowsAsync<InvalidOperationException>(() => link.SafeMBM_WriteSingleRegisterAsync(2, 5, default));
        // A failed reply leaves the connection up.
        Assert.True(link.GetConnectionStatus());
        await link.DisconnectAsync();
    }

    /// <summary>
    /// Address 1 is never answered: the call must give up between 15 and 20 seconds with a
    /// cancellation, and a reply sent afterwards must not complete the next call.
    /// </summary>
    [Fact]
    public async Task Mqtt_ARequestWithoutReplyTimesOutAfter15Seconds_ItsLateReplyIsDropped()
    {
        using var broker = new Mosquitto();
        using var gateway = new Gateway(broker.Port, request => (int)request["address"]! switch
        {
            0 => new[] { Reply(request, 0x0100, 0x0501) },
            1 => Array.Empty<JObject>(),   // never answered
            _ => new[] { Reply(request, 3, 4) },
        });
        var link = await ConnectTo(broker, gateway);
        var clock = Stopwatch.StartNew();
        // ThrowsAnyAsync also accepts subclasses such as TaskCanceledException.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => link.SafeMBM_ReadHoldingRegistersAsync(1, 2, default));
        Assert.InRange(clock.Elapsed.TotalSeconds, 15, 20);

        // The reply that comes too late finds no waiter; the next request gets its own reply.
        await gateway.SendAsync(Reply(gateway.Requests.Last(), 1, 1));
        // Address 2 answers 3 and 4; getting exactly those shows that the late reply to address 1,
        // carrying 1 and 1, was not handed to this request.
        Assert.Equal(new ushort[] { 3, 4 }, await link.SafeMBM_ReadHoldingRegistersAsync(2, 2, default));
        Assert.True(link.GetConnectionStatus());
        await link.DisconnectAsync();
    }

    /// <summary>
    /// Computes the CRC-16 of Modbus RTU bit by bit over the first count bytes: start at 0xFFFF,
    /// xor each byte in, then shift right eight times, xoring the reflected polynomial 0xA001
    /// whenever a 1 bit drops out.
    /// </summary>
    static ushort Crc(byte[] data, int count)
    {
        ushort crc = 0xFFFF;
        for (int i = 0; i < count; i++)
        {
            crc ^= data[i];
            for (int bit = 0; bit < 8; bit++)
                crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
        }
        return crc;
    }

    /// <summary>
    /// Checks the NModbus RTU master directly, without the program: the device end answers the
    /// first read with a broken CRC and the second with a correct one.
    /// </summary>
    [Fact]
    public void Rtu_AReplyWithABadCrcIsRejected()
    {
        using var pty = new PtyPair();
        var requests = new List<byte[]>();
        // The device end: answers two FC3 requests with SID/BID, the first with a corrupted CRC.
        var responder = Task.Run(() =>
        {
            // A buffer size of 1 leaves the FileStream effectively unbuffered, so replies reach
            // the pty at once.
            using var device = new FileStream(pty.Device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            foreach (bool goodCrc in new[] { false, true })
            {
                var request = new byte[8];
                // An FC3 request is 8 bytes: unit, function, start address, count and CRC; Read
                // may return fewer, so it loops until all have arrived.
                for (int done = 0; done < request.Length;) done += device.Read(request, done, request.Length - done);
                requests.Add(request);
                // The reply echoes the unit, then function 3, byte count 4 and registers 0x0100
                // and 0x0501 high byte first; the two CRC bytes are filled in below.
                var reply = new byte[] { request[0], 3, 4, 0x01, 0x00, 0x05, 0x01, 0, 0 };
                ushort crc = Crc(reply, 7);
                reply[7] = (byte)crc;
                // The CRC goes low byte first; xoring 0x5A into the high byte on the first pass
                // makes that reply fail its check.
                reply[8] = (byte)((crc >> 8) ^ (goodCrc ? 0 : 0x5A));
                device.Write(reply, 0, reply.Length);
                device.Flush();
            }
        });

        using var port = new SerialPort(pty.Host, 19200, Parity.None, 8, StopBits.One);
        port.Open();
        using var master = ModbusSerialMaster.CreateRtu(port);
        // With no retries the bad reply surfaces as the exception instead of being asked for
        // again; the read timeout is in milliseconds.
        master.Transport.Retries = 0;
        master.Transport.ReadTimeout = 2000;
        var bad = Assert.ThrowsAny<IOException>(() => master.ReadHoldingRegisters(1, 0, 2));
        Assert.Contains("CRC", bad.Message);
        // The second read gets the good reply, so the master recovers after rejecting a frame.
        Assert.Equal(new ushort[] { 0x0100, 0x0501 }, master.ReadHoldingRegisters(1, 0, 2));
        // The responder ends after two replies; Wait rethrows anything that failed on its side.
        Assert.True(responder.Wait(5000));
        // The master's own frames: unit, FC3, start 0, count 2, and a CRC that checks.
        Assert.Equal(new byte[] { 1, 3, 0, 0, 0, 2 }, requests[0].Take(6));
        // The request's CRC is taken low byte first, the same order used for the replies above.
        Assert.Equal(Crc(requests[0], 6), requests[0][6] | requests[0][7] << 8);
    }
}
