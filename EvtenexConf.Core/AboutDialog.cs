/*
 * Builds and shows a modal About box. It gathers the text lines: the optional info, the owner's
 * version when the owner is a Form, and always the core library's version. These go in a top-down
 * flow under a bold title, followed by a Close button, and the form is themed and shown modally
 * over the owner. OwnerAssembly picks which assembly stands for the owner, and VersionOf formats
 * its version.
 */
using System.Reflection;

namespace EvtenexConf.Core;

/// <summary>The common "About" box.</summary>
public static class AboutDialog
{
    /// <summary>Shows a modal box with the product name, <paramref name="info"/> and the versions of the owner and the core.</summary>
    public static void ShowAbout(IWin32Window owner, string title, string? info)
    {
        var lines = new List<string>();
        if (!string.IsNullOrEmpty(info)) lines.Add(info!);
        // Only a Form owner gets a version line; any other IWin32Window owner shows just the info
        // and the core version.
        if (owner is Form)
            lines.Add(string.Format(ChromeText.Get("AboutVersion"), VersionOf(OwnerAssembly(owner))));
        lines.Add("EvtenexConf.Core " + VersionOf(typeof(AboutDialog).Assembly));

        // The using disposes the form once ShowDialog returns.
        using var form = new Form
        {
            Text = string.Format(ChromeText.Get("AboutTitle"), title),
            FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterParent,
            MinimizeBox = false,
            MaximizeBox = false,
            ShowInTaskbar = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            Padding = new Padding(16),
        };
        var layout = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.TopDown,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            Location = new Point(16, 16),
        };
        var heading = new Label { Text = title, AutoSize = true, Margin = new Padding(0, 0, 0, 8) };
        // The label does not dispose a font assigned to it, so this bold font is disposed
        // explicitly after the dialog closes.
        heading.Font = new Font(form.Font.FontFamily, form.Font.Size + 4, FontStyle.Bold);
        layout.Controls.Add(heading);
        foreach (string line in lines)
            layout.Controls.Add(new Label { Text = line, AutoSize = true, MaximumSize = new Size(400, 0), Margin = new Padding(0, 0, 0, 4) });
        var close = new Button { Text = ChromeText.Get("Close"), AutoSize = true, DialogResult = DialogResult.OK, Margin = new Padding(0, 12, 0, 0) };
        layout.Controls.Add(close);
        form.Controls.Add(layout);
        // Enter and Esc both press Close, which returns OK.
        form.AcceptButton = close;
        form.CancelButton = close;
        EvtenexTheme.Apply(form);
        form.ShowDialog(owner);
        heading.Font.Dispose();
    }

    /// <summary>The assembly of the owner's form class; the entry assembly when it is not a derived form.</summary>
    internal static Assembly OwnerAssembly(IWin32Window owner)
    {
        Assembly? assembly = owner is Form form ? form.GetType().Assembly : null;
        // A plain Form, whose type lives in the WinForms assembly, says nothing about the module,
        // so the entry assembly is used, then the core's assembly if there is no entry assembly.
        return assembly == null || assembly == typeof(Form).Assembly ? Assembly.GetEntryAssembly() ?? typeof(AboutDialog).Assembly : assembly;
    }

    private static string VersionOf(Assembly assembly) => assembly.GetName().Version?.ToString(3) ?? "?";
}
