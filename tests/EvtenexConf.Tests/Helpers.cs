using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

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
        Context.Post(async _ =>
        {
            try { await body(); done.SetResult(true); }
            catch (Exception ex) { done.SetException(ex); }
        }, null);
        if (!done.Task.Wait(TimeSpan.FromMinutes(2))) throw new TimeoutException("UI test did not finish");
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
/// Answers the modal boxes (message boxes and dialogs) that open on the UI thread while it is in
/// use, keeping the texts each one showed.
/// </summary>
sealed class Modal : IDisposable
{
    private readonly System.Windows.Forms.Timer _timer = new() { Interval = 100 };
    public List<string> Shown { get; } = new();
    public DialogResult Answer { get; set; }

    public Modal(DialogResult answer = DialogResult.OK)
    {
        Answer = answer;
        _timer.Tick += (_, _) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                Shown.Add(TextOf(form));
                form.DialogResult = Answer;
                form.Close();
            }
        };
        _timer.Start();
    }

    public string All => string.Join("\n---\n", Shown);

    private static string TextOf(Form form)
    {
        var parts = new List<string> { form.Text };
        // Mono draws a message box's text itself: it is kept in a private field.
        if (form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) is string text)
            parts.Add(text);
        void Walk(Control c) { foreach (Control child in c.Controls) { parts.Add(child.Text); Walk(child); } }
        Walk(form);
        return string.Join("\n", parts.Where(p => !string.IsNullOrEmpty(p)));
    }

    public void Dispose() => _timer.Dispose();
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
        string? line;
        while ((line = _process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
        if (line == null) throw new InvalidOperationException("DeviceSim did not start");
        Task.Run(() => _process.StandardOutput.ReadToEnd());
    }

    public void Dispose()
    {
        try { _process.Kill(); } catch { }
        _process.Dispose();
    }
}
