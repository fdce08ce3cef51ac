namespace EvtenexConf.Core;

/// <summary>Help side panel of a module form: shows the text registered for the control under the mouse or with the focus.</summary>
public class HelpPanelManager
{
    /// <summary>Name of the panel, so <see cref="ModuleShell"/> can keep it docked at the right.</summary>
    internal const string PanelName = "evtenexHelpPanel";

    private readonly Panel _panel;
    private readonly Label _text;
    private readonly Dictionary<Control, string> _help = new();
    private readonly HashSet<Control> _hooked = new();
    private bool _enabled;

    /// <summary>Creates the (hidden) panel docked at the right of <paramref name="owner"/>.</summary>
    public HelpPanelManager(Form owner)
    {
        _panel = new Panel { Name = PanelName, Dock = DockStyle.Right, Width = 260, Padding = new Padding(10), Visible = false };
        _text = new Label { Dock = DockStyle.Fill, AutoSize = false, Text = ChromeText.Get("HelpPanelEmpty"), UseMnemonic = false };
        var title = new Label
        {
            Dock = DockStyle.Top, AutoSize = false, Height = 28, Text = ChromeText.Get("HelpPanelTitle"),
            Font = new Font(owner.Font.FontFamily, owner.Font.Size + 2, FontStyle.Bold),
        };
        var line = new Label { Dock = DockStyle.Left, Width = 1, BackColor = EvtenexBrand.Muted };
        _panel.Controls.Add(_text);
        _panel.Controls.Add(title);
        _panel.Controls.Add(line);

        owner.Controls.Add(_panel);
        // Docked after menu, status strip and the other side panels, but before anything that fills.
        _panel.BringToFront();
        foreach (Control c in owner.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill).ToList()) c.BringToFront();
        EvtenexTheme.Apply(_panel);
    }

    /// <summary>Shows or hides the panel; hidden at first.</summary>
    public bool Enabled
    {
        get => _enabled;
        set => _panel.Visible = _enabled = value;
    }

    /// <summary>Registers or replaces the help of <paramref name="control"/>; an empty text removes it.</summary>
    public void SetHelp(Control control, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            _help.Remove(control);
            return;
        }
        _help[control] = text;
        if (_hooked.Add(control))
        {
            control.MouseEnter += (_, _) => Show(control);
            control.Enter += (_, _) => Show(control);
            control.Disposed += (_, _) => { _help.Remove(control); _hooked.Remove(control); };
        }
    }

    private void Show(Control control)
    {
        if (_help.TryGetValue(control, out string? text)) _text.Text = text;
    }
}
