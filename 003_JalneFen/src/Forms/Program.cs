/*
 * Starts the application: picks a UI culture, applies theme and live-update settings from
 * environment variables or saved settings, routes unhandled errors to a log and dialog, then runs
 * the main form's message loop behind a splash screen.
 */
using System.Globalization;
using System.Threading.Tasks;
using EvtenexConf.Core;

namespace JalneFen.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        var lang = Environment.GetEnvironmentVariable("KCONF_LANG")
                   ?? Properties.Settings.Default.UserLanguage;
        // An environment variable set to an empty string still overrides the saved setting, since
        // ?? skips only null, and then lands here on en-US.
        if (string.IsNullOrEmpty(lang)) lang = "en-US";
        try
        {
            var ci = new CultureInfo(lang);
            Thread.CurrentThread.CurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            // Setting the defaults makes threads created later inherit the culture; the fallback
            // branch sets only the current thread.
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = ci;
        }
        catch (CultureNotFoundException)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        EvtenexTheme.SetMode(EvtenexTheme.ParseMode(
            Environment.GetEnvironmentVariable("KCONF_THEME")
            ?? Properties.Settings.Default.Theme));
        LiveUpdateSetting.Enabled = Properties.Settings.Default.LiveUpdate;

        // CatchException sends UI-thread exceptions to ThreadException instead of ending the
        // process.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        Application.ThreadException += (_, e) => ReportUnhandled(e.Exception);
        TaskScheduler.UnobservedTaskException += (_, e) =>
        {
            // Marked observed without logging.
            e.SetObserved();
        };

        using var splash = SplashForm.Begin();
        var main = new FrmMain();
        // Called after FrmMain's constructor returns, so the splash covers form construction.
        splash.Finish();
        Application.Run(main);
    }

    static void ReportUnhandled(Exception ex)
    {
        try
        {
            // Logging failures are swallowed so the message box is still shown.
            File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "kalilconf-error.log"),
                $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {ex}{Environment.NewLine}{Environment.NewLine}");
        }
        catch { }
        MessageBox.Show(string.Format(Strings.ErrorUnexpectedMessage, ex.Message),
            Strings.ErrorUnexpectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
