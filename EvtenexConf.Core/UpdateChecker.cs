using System.Configuration;
using System.Net;

namespace EvtenexConf.Core;

/// <summary>Help › Check for updates: compares the version offered by the update source with the program's own.</summary>
public static class UpdateChecker
{
    /// <summary>
    /// Reads the newest version from the source in the application setting <c>UpdateSource</c> (a file path, or a
    /// file:// or http:// address whose content is a version such as "1.2.0") and tells the user the result.
    /// Never throws.
    /// </summary>
    public static async Task RunAsync(IWin32Window owner)
    {
        string message;
        var icon = MessageBoxIcon.Information;
        try
        {
            string? source = ConfigurationManager.AppSettings["UpdateSource"];
            Version current = Normalize(AboutDialog.OwnerAssembly(owner).GetName().Version ?? new Version(0, 0));
            if (string.IsNullOrWhiteSpace(source))
            {
                message = ChromeText.Get("UpdateNoSource");
            }
            else
            {
                string text = await Task.Run(() => Fetch(source!.Trim())).ConfigureAwait(true);
                Version latest = Normalize(Version.Parse(text));
                message = latest > current
                    ? string.Format(ChromeText.Get("UpdateAvailable"), text, current.ToString(3))
                    : string.Format(ChromeText.Get("UpdateLatest"), current.ToString(3));
            }
        }
        catch (Exception ex)
        {
            message = string.Format(ChromeText.Get("UpdateFailed"), ex.Message);
            icon = MessageBoxIcon.Warning;
        }

        try
        {
            MessageBox.Show(owner, message, ChromeText.Get("UpdateTitle"), MessageBoxButtons.OK, icon);
        }
        catch
        {
            // The owner may be gone by now; there is nobody left to tell.
        }
    }

    /// <summary>The trimmed text at <paramref name="source"/>; a relative path is taken from the program's folder.</summary>
    private static string Fetch(string source)
    {
        if (!Uri.TryCreate(source, UriKind.Absolute, out Uri? uri))
            uri = new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, source)));
        WebRequest request = WebRequest.Create(uri);
        request.Timeout = 10000;
        using WebResponse response = request.GetResponse();
        using var reader = new StreamReader(response.GetResponseStream()!);
        return reader.ReadToEnd().Trim().TrimStart('\uFEFF', 'v', 'V');
    }

    /// <summary>Missing build/revision parts count as 0, so "1.0" equals "1.0.0.0".</summary>
    private static Version Normalize(Version v) => new(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
}
