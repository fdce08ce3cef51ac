namespace EvtenexConf.Core;

/// <summary>Start-up splash of the host, shown on the UI thread before the message loop runs.</summary>
public class SplashForm : Form
{
    private SplashForm()
    {
        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.CenterScreen;
        ShowInTaskbar = false;
        Size = new Size(340, 120);
        var product = new Label
        {
            Text = Application.ProductName, Dock = DockStyle.Top, Height = 60,
            TextAlign = ContentAlignment.BottomCenter, Font = new Font(Font.FontFamily, 16f, FontStyle.Bold),
        };
        var loading = new Label { Text = ChromeText.Get("SplashLoading"), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        Controls.Add(loading);
        Controls.Add(product);
        EvtenexTheme.Apply(this);
    }

    /// <summary>Creates, shows and paints the splash.</summary>
    public static SplashForm Begin()
    {
        var splash = new SplashForm();
        splash.Show();
        splash.Refresh();
        return splash;
    }

    /// <summary>Closes the splash; safe to call more than once.</summary>
    public void Finish()
    {
        if (!IsDisposed) Close();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        using var pen = new Pen(EvtenexBrand.Muted);
        e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
    }
}
