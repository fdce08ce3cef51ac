using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using Modbus.Device;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EvtenexConf.Tests;

/// <summary>
/// Runs test bodies on one UI thread with a WinForms message loop, as the program does, one after
/// the other for the whole test run.
/// </summary>
static class Ui
{
    static readonly SynchronizationContext Context = StartUiThread();

    static SynchronizationContext StartUiThread()
    {
        // Mono's file dialogs open on the desktop folder and complain in a box when a fresh home lacks it.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        SynchronizationContext? context = null;
        using var ready = new ManualResetEventSlim();
        var thread = new Thread(() =>
        {
            context = new WindowsFormsSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(context);
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.Wait();
        return context!;
    }

    public static void Run(Func<Task> body)
    {
        var done = new TaskCompletionSource<bool>();
        // Each test starts in the program's default language, whatever an earlier
        // one chose; set from the message loop, as the program's start sets them.
        using (ExecutionContext.SuppressFlow()) Context.Post(_ =>
        {
            var english = new System.Globalization.CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = english;
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = english;
            JalneFen.Properties.Settings.Default.UserLanguage = "en-US";
        }, null);
        Context.Post(async _ =>
        {
            try { await body(); done.SetResult(true); }
            catch (Exception ex) { done.SetException(ex); }
        }, null);
        if (!done.Task.Wait(TimeSpan.FromMinutes(2))) throw new TimeoutException("UI test did not finish");
    }

    /// <summary>Runs <paramref name="action"/> from the message loop, as a user's click runs: outside the test's flowing context.</summary>
    public static void FromLoop(Control control, Action action)
    {
        using (ExecutionContext.SuppressFlow()) control.BeginInvoke(action);
    }

    public static void Run(Action body) => Run(() => { body(); return Task.CompletedTask; });

    public static T Field<T>(object owner, string name)
        => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)!.GetValue(owner)!;

    public static object? Call(object owner, string name, params object?[] args)
        => owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(owner, args);

    /// <summary>Waits, pumping the UI thread, until the condition holds.</summary>
    public static async Task Until(Func<bool> condition, int seconds = 30)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end) throw new TimeoutException("condition not reached");
            await Task.Delay(50);
        }
    }
}

/// <summary>
/// Answers the modal boxes and dialogs that open on the UI thread, keeping each one's type, owner and title in
/// <see cref="Forms"/> and the "title\ntext" of each box in <see cref="Shown"/>: Mono's file dialog gets <see cref="File"/>
/// typed into its name box and is accepted, any other form is answered with <see cref="Reply"/> to its text, or else
/// <see cref="Answer"/>, at each tick until it has gone. A firmware update's progress window is left alone.
/// </summary>
sealed class Boxes : IDisposable
{
    // Only the newest answerer answers: one still open around a nested one would otherwise race it for the box.
    private static readonly List<Boxes> Live = new();
    private readonly System.Windows.Forms.Timer _timer = new() { Interval = 100 };
    private readonly HashSet<Form> _seen = new();
    public List<string> Shown { get; } = new();
    public List<(string Type, Form? Owner, string Title)> Forms { get; } = new();
    public DialogResult Answer { get; set; }
    public string? File { get; set; }
    public Func<string, DialogResult>? Reply { get; set; }
    public string All => string.Join("\n---\n", Shown);

    public Boxes(DialogResult answer = DialogResult.Yes, string? file = null)
    {
        Answer = answer;
        File = file;
        _timer.Tick += (_, _) =>
        {
            if (Live[Live.Count - 1] != this) return;
            // A modal form is answered once it is on screen (Visible).
            var open = Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.Name != "firmwareProgress").ToList();
            _seen.IntersectWith(open);
            foreach (var form in open)
            {
                bool first = _seen.Add(form);
                if (first) Forms.Add((form.GetType().Name, form.Owner, form.Text));
                var controls = Descendants(form).ToList();
                if (form.GetType().Name == "DialogForm" && File != null)
                {
                    // Mono's file dialog: type the name into the "File name" box and press Open or Save.
                    controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = File;
                    controls.OfType<Button>().First(b => b.Text is "Open" or "Save" or "&Open" or "&Save").PerformClick();
                    continue;
                }
                // Mono draws a message box's text itself: it is kept in a private field.
                var text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;
                text = form.Text + "\n" + (text ?? string.Join("\n", controls.Select(c => c.Text).Where(t => t.Length > 0)));
                if (first) Shown.Add(text);
                form.DialogResult = Reply?.Invoke(text) ?? Answer;
                form.Close();
            }
        };
        Live.Add(this);
        _timer.Start();
    }

    /// <summary>Waits until a box holding <paramref name="text"/> was answered and no modal box is open any more.</summary>
    public Task Answered(string text, int seconds = 30)
        => Ui.Until(() => All.Contains(text) && !Application.OpenForms.Cast<Form>().Any(f => f.Modal), seconds);

    private static IEnumerable<Control> Descendants(Control c)
        => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));

    public void Dispose() { Live.Remove(this); _timer.Dispose(); }
}

/// <summary>A device module opened as a user opens it in the program.</summary>
static class Modules
{
    /// <summary>
    /// Starts the program's main window over the built Plugins folder, connects it to the device
    /// and clicks the device's tile; returns the main window and the module it opened.
    /// </summary>
    public static Task<(JalneFen.Forms.FrmMain Main, Form Module)> OpenAsync(DeviceSim sim, string tileName) => OpenAsync(sim.Port, tileName);

    /// <summary>As above, for the device stand-in listening on <paramref name="port"/>.</summary>
    public static async Task<(JalneFen.Forms.FrmMain Main, Form Module)> OpenAsync(int port, string tileName)
    {
        JalneFen.Properties.Settings.Default.Reset();
        JalneFen.Properties.Settings.Default.IPPort = port;
        var main = new JalneFen.Forms.FrmMain();
        main.Show();
        Ui.Field<Button>(main, "buttonConnect").PerformClick();
        await Ui.Until(() => Ui.Field<Button>(main, "buttonDisconnect").Enabled);
        return (main, ClickTile(main, tileName));
    }

    /// <summary>Starts the program's main window without connecting and clicks the device's tile; waits for the module's first (posted) binding.</summary>
    public static async Task<(JalneFen.Forms.FrmMain Main, Form Module)> OpenOfflineAsync(string tileName)
    {
        JalneFen.Properties.Settings.Default.Reset();
        var main = new JalneFen.Forms.FrmMain();
        main.Show();
        var module = ClickTile(main, tileName);
        await Task.Delay(300);
        return (main, module);
    }

    private static Form ClickTile(JalneFen.Forms.FrmMain main, string tileName)
    {
        var tile = Ui.Field<List<EvtenexConf.Core.DeviceTile>>(main, "_tiles").Single(t => t.Name == tileName);
        Ui.Call(main, "DeviceButton_Click", tile, EventArgs.Empty);
        return (Form)Ui.Field<EvtenexConf.Core.IConfigurationForm>(main, "_activeConfigForm");
    }

    /// <summary>Closes the module and the main window, answering their questions.</summary>
    public static void Close(JalneFen.Forms.FrmMain main, Form module, DialogResult answer = DialogResult.No)
    {
        using (new Boxes(answer)) module.Close();
        using (new Boxes(DialogResult.Yes)) main.Close();
        // A module left open would keep answering the program's events in later tests.
        Xunit.Assert.True(module.IsDisposed && main.IsDisposed, "the module or the main window did not close");
        main.Dispose();
    }
}

/// <summary>The device stand-in program, started on a free loopback port.</summary>
sealed class DeviceSim : IDisposable
{
    private readonly Process _process;
    public int Port { get; }

    public DeviceSim(params string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var exe = Path.Combine(AppContext.BaseDirectory, "DeviceSim.exe");
        _process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --port {Port} {string.Join(" ", args)}")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        })!;
        // Started once its last front end is up: the MQTT gateway subscribed, the RTU device open.
        string ready = args.Contains("--rtu") ? "RTU on" : args.Contains("--mqtt") ? "gateway on" : "listening";
        string? line;
        while ((line = _process.StandardOutput.ReadLine()) != null && !line.Contains(ready)) { }
        if (line == null) throw new InvalidOperationException("DeviceSim did not start");
        Task.Run(() => _process.StandardOutput.ReadToEnd());
    }

    public void Dispose()
    {
        try { _process.Kill(); } catch { }
        _process.Dispose();
    }
}

/// <summary>A free loopback TCP port.</summary>
static class FreePort
{
    public static int Next()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>Debian's mosquitto broker on a free loopback port; with a user, only that user and password get in.</summary>
sealed class Mosquitto : IDisposable
{
    private readonly Process _process;
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-mqtt-" + Guid.NewGuid().ToString("N"));
    public int Port { get; } = FreePort.Next();

    public Mosquitto(string? user = null, string? password = null)
    {
        Directory.CreateDirectory(_dir);
        var conf = $"listener {Port} 127.0.0.1\npersistence false\n";
        if (user is null) conf += "allow_anonymous true\n";
        else
        {
            var file = Path.Combine(_dir, "passwords");
            using (var passwd = Process.Start(new ProcessStartInfo("mosquitto_passwd", $"-b -c \"{file}\" {user} {password}") { UseShellExecute = false })!)
                passwd.WaitForExit();
            conf += $"allow_anonymous false\npassword_file {file}\n";
        }
        File.WriteAllText(Path.Combine(_dir, "mosquitto.conf"), conf);
        _process = Process.Start(new ProcessStartInfo("/usr/sbin/mosquitto", $"-c \"{Path.Combine(_dir, "mosquitto.conf")}\"")
        {
            UseShellExecute = false,
            RedirectStandardError = true,
        })!;
        Task.Run(() => _process.StandardError.ReadToEnd());
        for (var end = DateTime.UtcNow.AddSeconds(10); ; Thread.Sleep(50))
        {
            try { using var probe = new TcpClient("127.0.0.1", Port); return; }
            catch (SocketException) when (DateTime.UtcNow < end && !_process.HasExited) { }
        }
    }

    public void Dispose()
    {
        try { _process.Kill(); _process.WaitForExit(); } catch { }
        _process.Dispose();
        try { Directory.Delete(_dir, true); } catch { }
    }
}

/// <summary>
/// A pseudo-terminal pair made by socat: <see cref="Host"/> for the program's serial port, <see cref="Device"/>
/// for the device end. The host end is linked as /dev/ttyUSB-evtenex-… (needs root), a name Mono's
/// SerialPort.GetPortNames lists like a USB serial adapter, so Com. settings offers it. Opening it with
/// SerialPort needs stubs/PtySerial preloaded (a pty has no modem lines).
/// </summary>
sealed class PtyPair : IDisposable
{
    private readonly Process _process;
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-pty-" + Guid.NewGuid().ToString("N"));
    public string Host { get; } = "/dev/ttyUSB-evtenex-" + Guid.NewGuid().ToString("N").Substring(0, 8);
    public string Device => Path.Combine(_dir, "device");

    public PtyPair()
    {
        if (!File.ReadAllText("/proc/self/maps").Contains("ptyserial"))
            throw new InvalidOperationException("Modbus RTU tests open a pty with SerialPort, which needs the stubs/PtySerial shim: " +
                "run them through .ci/run, or build it (cc -shared -fPIC -o ptyserial.so stubs/PtySerial/ptyserial.c -ldl) and " +
                "set LD_PRELOAD=<path>/ptyserial.so for dotnet test.");
        Directory.CreateDirectory(_dir);
        _process = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Host} pty,raw,echo=0,link={Device}")
        {
            UseShellExecute = false,
        })!;
        for (var end = DateTime.UtcNow.AddSeconds(10); !(File.Exists(Host) && File.Exists(Device)); Thread.Sleep(50))
            if (DateTime.UtcNow > end || _process.HasExited) throw new InvalidOperationException($"socat did not make the pty pair {Host}, {Device}");
    }

    public void Dispose()
    {
        try { _process.Kill(); _process.WaitForExit(); } catch { }
        _process.Dispose();
        File.Delete(Host);
        try { Directory.Delete(_dir, true); } catch { }
    }
}

/// <summary>
/// DeviceSim playing a board, keeping the program's requests from its log, with a second Modbus connection
/// (unit 252, the same registers) to read and change them.
/// </summary>
class LoggedSim : IDisposable
{
    private readonly Process _process;
    private readonly ConcurrentQueue<string> _log = new();
    public int Port { get; } = FreePort.Next();

    public LoggedSim(string bid, string sid, string values, params string[] args)
    {
        var exe = Path.Combine(AppContext.BaseDirectory, "DeviceSim.exe");
        _process = Process.Start(new ProcessStartInfo("mono",
            $"\"{exe}\" --port {Port} --bid {bid} --sid {sid} --values \"{values}\" {string.Join(" ", args)}")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        })!;
        string? line;
        while ((line = _process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
        if (line == null) throw new InvalidOperationException("DeviceSim did not start");
        new Thread(() => { string? l; while ((l = _process.StandardOutput.ReadLine()) != null) _log.Enqueue(l); }) { IsBackground = true }.Start();
    }

    /// <summary>The program's requests (unit 1) since the last call, as "FC3 0064x12".</summary>
    public List<string> Requests()
    {
        Thread.Sleep(200);
        var list = new List<string>();
        while (_log.TryDequeue(out var line))
        {
            var m = Regex.Match(line, @"unit=1 fc=(\d+) address=(\d+) count=(\d+)");
            if (m.Success) list.Add($"FC{m.Groups[1].Value} {int.Parse(m.Groups[2].Value):X4}x{m.Groups[3].Value}");
        }
        return list;
    }

    private T With<T>(Func<ModbusIpMaster, T> call)
    {
        using var client = new TcpClient("127.0.0.1", Port);
        using var master = ModbusIpMaster.CreateIp(client);
        return call(master);
    }

    public ushort[] Read(ushort address, ushort count) => With(m => m.ReadHoldingRegisters(252, address, count));
    public void Write(ushort address, params ushort[] data) => With(m => { m.WriteMultipleRegistersAsync(252, address, data).GetAwaiter().GetResult(); return 0; });
    public bool[] Coils(ushort address, ushort count) => With(m => m.ReadCoilsAsync(252, address, count).GetAwaiter().GetResult());

    public void Dispose()
    {
        try { _process.Kill(); _process.WaitForExit(); } catch { }
        _process.Dispose();
    }
}
