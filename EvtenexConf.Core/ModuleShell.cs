using System.Reflection;
using EvtenexConf.Core.Firmware;

namespace EvtenexConf.Core;

/// <summary>The controls a module hands to <see cref="ModuleShell.Attach"/>.</summary>
public class ModuleShellParts
{
    public MenuStrip Menu { get; set; } = null!;
    public StatusStrip Status { get; set; } = null!;
    /// <summary>Configuration tabs; the live and calibration tabs are added to it.</summary>
    public TabControl Tabs { get; set; } = null!;
    public Button NewButton { get; set; } = null!;
    public Button OpenButton { get; set; } = null!;
    public Button SaveButton { get; set; } = null!;
    public Button AboutButton { get; set; } = null!;
    /// <summary>"Current file:" caption.</summary>
    public Label FileCaption { get; set; } = null!;
    /// <summary>Current file name, written by the module.</summary>
    public Label FileName { get; set; } = null!;
    public Button ConnectButton { get; set; } = null!;
    public Button DisconnectButton { get; set; } = null!;
    public Button SettingsButton { get; set; } = null!;
    public CheckBox? LiveCheck { get; set; }
    /// <summary>Group of device commands.</summary>
    public Control CommandGroup { get; set; } = null!;
    public ProgressBar? Progress { get; set; }
    /// <summary>Controls hidden for good (the old SID/BID labels the badge replaces).</summary>
    public Control[] Hidden { get; set; } = Array.Empty<Control>();
    /// <summary>Status banners shown full width under the header; the module toggles their Visible.</summary>
    public Control[] Banners { get; set; } = Array.Empty<Control>();
    /// <summary>Minimum size of the configuration tabs; empty = the form's size at attach time is its minimum.</summary>
    public Size ContentMinimum { get; set; } = Size.Empty;
    /// <summary>Old live-status group, hidden (the live tabs replace it).</summary>
    public Control? LegacyStatusGroup { get; set; }
    public DeviceGlyph Glyph { get; set; }
}

/// <summary>
/// Common frame of a module window: header (glyph, device badge, connection buttons, live switch), quick file
/// actions at the left, tabs and device commands in the middle, file name, progress and info in the footer;
/// plus the busy lock and the close/save and language-switch dialogs.
/// </summary>
public sealed class ModuleShell
{
    private readonly Form _form;
    private readonly ModuleShellParts _parts;
    private readonly DeviceBadge _badge = new() { Name = "shellBadge", Dock = DockStyle.Fill };
    private readonly Label _info = new()
    {
        Name = "shellInfo", Dock = DockStyle.Fill, AutoSize = false, TextAlign = ContentAlignment.MiddleLeft,
        Padding = new Padding(16, 0, 0, 0), UseMnemonic = false,
    };
    private bool _online, _busy, _commandsEnabled, _saveOnLanguageReload;
    private string? _busyText;
    private bool[] _fileButtonsEnabled = Array.Empty<bool>();
    private ushort _bid;
    private Panel _header = null!;
    private ToolTip _tips = null!;
    // Firmware update: what EnableFirmwareUpdate was given, and its header button and Help-menu item.
    private (IModbusCommunicator Communicator, FirmwareUpdateTarget Target, Action? OnFlashed)? _firmware;
    private Button? _firmwareButton;
    private ToolStripMenuItem? _firmwareItem;

    private ModuleShell(Form form, ModuleShellParts parts)
    {
        _form = form;
        _parts = parts;
        _commandsEnabled = parts.CommandGroup.Enabled;
    }

    private Button[] FileButtons => new[] { _parts.NewButton, _parts.OpenButton, _parts.SaveButton };

    /// <summary>Re-arranges <paramref name="parts"/> of <paramref name="form"/> into the common layout.</summary>
    public static ModuleShell Attach(Form form, ModuleShellParts parts)
    {
        var shell = new ModuleShell(form, parts);
        shell.Build();
        return shell;
    }

    private void Build()
    {
        ModuleShellParts p = _parts;
        Form form = _form;
        Size sizeAtAttach = form.Size;
        List<Control> originals = form.Controls.Cast<Control>().ToList();
        var hidden = new HashSet<Control>(p.Hidden ?? Array.Empty<Control>());
        if (p.LegacyStatusGroup != null) hidden.Add(p.LegacyStatusGroup);
        foreach (Control c in hidden) c.Visible = false;

        // Lay out the designer's containers first, so that a group docked to fill has its real size.
        var chain = new List<Control>();
        for (Control? c = p.CommandGroup.Parent; c != null; c = c.Parent) chain.Insert(0, c);
        foreach (Control c in chain) c.PerformLayout();
        Size commandsSize = p.CommandGroup.Size;

        form.SuspendLayout();
        ApplyTexts();

        // Header: glyph | badge | settings, connect, disconnect, live switch.
        int tallest = new Control[] { p.SettingsButton, p.ConnectButton, p.DisconnectButton }.Max(c => c.Height);
        var header = _header = new Panel { Name = "shellHeader", Dock = DockStyle.Top, Height = Math.Max(64, tallest + 16), Padding = new Padding(8, 4, 8, 4) };
        int inner = header.Height - header.Padding.Vertical;
        var glyph = new DeviceTile { Name = "shellGlyph", Glyph = p.Glyph, Dock = DockStyle.Left, Width = 56, TabStop = false };
        glyph.Cursor = Cursors.Default;
        var connection = new Panel { Name = "shellConnection", Dock = DockStyle.Right };
        int x = 0;
        foreach (Control? c in new Control?[] { p.SettingsButton, p.ConnectButton, p.DisconnectButton, p.LiveCheck })
        {
            if (c == null) continue;
            Place(connection, c, new Point(x, Math.Max(0, (inner - c.Height) / 2)));
            // The live switch gets room for its longest text: modules re-apply their own texts afterwards.
            x += (c == p.LiveCheck ? Math.Max(c.Width, 150) : c.Width) + 6;
        }
        connection.Width = x;
        header.Controls.Add(_badge);
        header.Controls.Add(glyph);
        header.Controls.Add(connection);

        // Quick file actions at the left.
        var quick = new FlowLayoutPanel
        {
            Name = "shellQuickActions", Dock = DockStyle.Left, FlowDirection = FlowDirection.TopDown,
            WrapContents = false, Padding = new Padding(6),
        };
        Button[] quickButtons = { p.NewButton, p.OpenButton, p.SaveButton, p.AboutButton };
        foreach (Button b in quickButtons)
        {
            b.Dock = DockStyle.None;
            b.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            b.Margin = new Padding(3);
            quick.Controls.Add(b);
        }
        quick.Width = quickButtons.Max(b => b.Width) + quick.Padding.Horizontal + 6;

        // Footer: caption, file name, info text, progress.
        var footer = new Panel { Name = "shellFooter", Dock = DockStyle.Bottom, Height = 26, Padding = new Padding(6, 2, 6, 2) };
        _info.ForeColor = EvtenexBrand.Muted;
        footer.Controls.Add(_info);
        if (p.Progress != null)
        {
            p.Progress.Dock = DockStyle.Right;
            p.Progress.Width = 160;
            footer.Controls.Add(p.Progress);
        }
        foreach (Label label in new[] { p.FileName, p.FileCaption })
        {
            label.AutoSize = true;
            label.Dock = DockStyle.Left;
            label.TextAlign = ContentAlignment.MiddleLeft;
            footer.Controls.Add(label);
        }

        // Content: tabs, with the device commands below (or at the right when the group is taller than wide).
        var content = new Panel { Name = "shellContent", Dock = DockStyle.Fill, Padding = new Padding(0, 4, 6, 0) };
        Control commands = p.CommandGroup;
        bool commandsRight = commandsSize.Width < commandsSize.Height;
        p.Tabs.Dock = DockStyle.Fill;
        content.Controls.Add(p.Tabs);
        commands.Dock = commandsRight ? DockStyle.Right : DockStyle.Bottom;
        commands.Size = commandsSize;
        content.Controls.Add(commands);

        // Root: docked from the last child to the first: header, banners, footer, help panel (right), quick actions.
        var root = new Panel { Name = "shellRoot", Dock = DockStyle.Fill };
        root.Controls.Add(content);
        root.Controls.Add(quick);
        Control? help = form.Controls.Cast<Control>().FirstOrDefault(c => c.Name == HelpPanelManager.PanelName);
        if (help != null) root.Controls.Add(help);
        root.Controls.Add(footer);
        Control[] banners = p.Banners ?? Array.Empty<Control>();
        for (int i = banners.Length - 1; i >= 0; i--)
        {
            banners[i].Dock = DockStyle.Top;
            root.Controls.Add(banners[i]);
        }
        root.Controls.Add(header);

        // Form: menu and status strip docked first, then the root filling the rest.
        form.Controls.Add(root);
        root.BringToFront();
        foreach (Control strip in new Control[] { p.Status, p.Menu })
        {
            if (strip.Parent != form) form.Controls.Add(strip);
            form.Controls.SetChildIndex(strip, form.Controls.Count - 1);
        }

        // The module's old containers are left empty: hide them.
        foreach (Control c in originals)
            if (c.Parent == form && c != p.Menu && c != p.Status && !HasContent(c, hidden))
                c.Visible = false;

        Size frame = form.Size - form.ClientSize;
        Size chrome = new(
            frame.Width + quick.Width + content.Padding.Horizontal + (commandsRight ? commands.Width : 0),
            frame.Height + p.Menu.Height + p.Status.Height + header.Height + footer.Height + content.Padding.Vertical
            + (commandsRight ? 0 : commands.Height));
        // The header keeps room for the badge.
        int headerWidth = frame.Width + header.Padding.Horizontal + glyph.Width + connection.Width + 200;
        Size minimum = p.ContentMinimum.IsEmpty ? sizeAtAttach : p.ContentMinimum + chrome;
        form.MinimumSize = new Size(Math.Max(minimum.Width, headerWidth), minimum.Height);

        EvtenexTheme.Apply(form);
        form.ResumeLayout(true);

        EventHandler onLiveSetting = (_, _) =>
        {
            if (_online && p.LiveCheck != null) p.LiveCheck.Checked = LiveUpdateSetting.Enabled;
        };
        LiveUpdateSetting.Changed += onLiveSetting;
        form.Disposed += (_, _) => LiveUpdateSetting.Changed -= onLiveSetting;
    }

    private static void Place(Control parent, Control c, Point location)
    {
        c.Dock = DockStyle.None;
        c.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        parent.Controls.Add(c);
        c.Location = location;
    }

    /// <summary>Whether <paramref name="c"/> still shows anything: a non-container control not hidden by the shell.</summary>
    private static bool HasContent(Control c, HashSet<Control> hidden)
    {
        if (hidden.Contains(c)) return false;
        if (c is Panel || c is GroupBox) return c.Controls.Cast<Control>().Any(child => HasContent(child, hidden));
        return true;
    }

    private void ApplyTexts()
    {
        ModuleShellParts p = _parts;
        p.ConnectButton.Text = ChromeText.Get("Btn_Connect");
        p.DisconnectButton.Text = ChromeText.Get("Btn_Disconnect");
        p.SettingsButton.Text = ChromeText.Get("Btn_Settings");
        if (p.LiveCheck != null) p.LiveCheck.Text = ChromeText.Get("Chk_LiveUpdate");
        p.CommandGroup.Text = ChromeText.Get("Grp_OnlineCommands");
        p.FileCaption.Text = ChromeText.Get("Lbl_CurrentFile");
        ToolTip tips = _tips = FindToolTip(_form);
        tips.SetToolTip(p.NewButton, ChromeText.Get("Tip_New"));
        tips.SetToolTip(p.OpenButton, ChromeText.Get("Tip_Open"));
        tips.SetToolTip(p.SaveButton, ChromeText.Get("Tip_Save"));
        tips.SetToolTip(p.AboutButton, ChromeText.Get("Tip_About"));
    }

    /// <summary>The form's own tooltip component (so a button never gets two tips), or a new one.</summary>
    private static ToolTip FindToolTip(Form form)
    {
        foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (typeof(ToolTip).IsAssignableFrom(field.FieldType) && field.GetValue(form) is ToolTip tip)
                return tip;
        var created = new ToolTip();
        form.Disposed += (_, _) => created.Dispose();
        return created;
    }

    /// <summary>Updates the header badge like <see cref="DeviceBadge.SetDevice"/>; keeps the busy state.</summary>
    public void SetDevice(bool online, ushort sid, ushort bid, string? name, string? detail, string? statusText)
    {
        bool cameOnline = online && !_online;
        _online = online;
        _bid = bid;
        UpdateFirmwareCommand();
        _badge.SetDevice(online, sid, bid, name, detail, statusText);
        if (_busy) _badge.SetBusy(true, _busyText);
        if (cameOnline && LiveUpdateSetting.Enabled && _parts.LiveCheck != null) _parts.LiveCheck.Checked = true;
    }

    /// <summary>Enables the device commands when <paramref name="enabled"/> and not busy.</summary>
    public void SetCommandsEnabled(bool enabled)
    {
        _commandsEnabled = enabled;
        _parts.CommandGroup.Enabled = enabled && !_busy;
    }

    /// <summary>Locks the device commands and file actions and shows <paramref name="text"/> in the badge; false restores.</summary>
    public void SetBusy(bool busy, string? text = null)
    {
        if (busy)
        {
            if (!_busy) _fileButtonsEnabled = FileButtons.Select(b => b.Enabled).ToArray();
            _busy = true;
            _busyText = text ?? ChromeText.Get("Busy");
            foreach (Button b in FileButtons) b.Enabled = false;
            _parts.CommandGroup.Enabled = false;
            _badge.SetBusy(true, _busyText);
        }
        else
        {
            if (_busy)
            {
                Button[] buttons = FileButtons;
                for (int i = 0; i < buttons.Length && i < _fileButtonsEnabled.Length; i++) buttons[i].Enabled = _fileButtonsEnabled[i];
            }
            _busy = false;
            _busyText = null;
            _parts.CommandGroup.Enabled = _commandsEnabled;
            _badge.SetBusy(false);
        }
        _form.UseWaitCursor = busy;
        UpdateFirmwareCommand();
    }

    /// <summary>
    /// Adds the "Update firmware…" command (a header button beside the badge and the last item of the last menu,
    /// Help) for <paramref name="target"/>; enabled while online with one of its boards over a Modbus link and not
    /// busy. <paramref name="onFlashed"/> runs on the UI thread after a successful update.
    /// </summary>
    public void EnableFirmwareUpdate(IModbusCommunicator communicator, FirmwareUpdateTarget target, Action? onFlashed)
    {
        _firmware = (communicator, target, onFlashed);
        if (_firmwareButton == null)
        {
            string text = ChromeText.Get("FwMenu");
            _firmwareButton = new Button { Name = "shellFirmware", Text = text, AutoSize = true, Height = _parts.ConnectButton.Height };
            _firmwareButton.Click += FirmwareCommand_Click;
            var holder = new Panel { Name = "shellFirmwarePanel", Dock = DockStyle.Right };
            holder.Controls.Add(_firmwareButton);
            holder.Width = _firmwareButton.PreferredSize.Width + 12;
            _firmwareButton.Location = new Point(6, Math.Max(0, (_header.Height - _header.Padding.Vertical - _firmwareButton.Height) / 2));
            _header.Controls.Add(holder);
            _header.Controls.SetChildIndex(holder, 1); // docked after the connection buttons, before the badge fills
            _firmwareItem = new ToolStripMenuItem(text) { Name = "shellFirmwareMenuItem" };
            _firmwareItem.Click += FirmwareCommand_Click;
            if (_parts.Menu.Items.OfType<ToolStripMenuItem>().LastOrDefault() is { } help)
            {
                help.DropDownItems.Add(new ToolStripSeparator());
                help.DropDownItems.Add(_firmwareItem);
            }
        }
        UpdateFirmwareCommand();
    }

    private void UpdateFirmwareCommand()
    {
        if (_firmware is not { } fw || _firmwareButton == null || _firmwareItem == null) return;
        string? refusal = FirmwareUpdater.Refusal(fw.Communicator, fw.Target, _online, _bid);
        _firmwareButton.Enabled = _firmwareItem.Enabled = refusal == null && !_busy;
        _tips.SetToolTip(_firmwareButton, refusal ?? ChromeText.Get("FwTitle"));
        _firmwareItem.ToolTipText = refusal;
    }

    private async void FirmwareCommand_Click(object? sender, EventArgs e)
    {
        if (_firmware is not { } fw || _busy) return;
        try
        {
            await new FirmwareUpdater(_form, this, fw.Communicator, fw.Target, fw.OnFlashed).RunAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show(_form, string.Format(ChromeText.Get("FwFailed"), ex.Message), ChromeText.Get("FwTitle"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>Short text in the footer; null clears it.</summary>
    public void SetInfo(string? text) => _info.Text = text ?? "";

    /// <summary>
    /// Decides a close from the module's OnFormClosing: true lets it go ahead; false has set e.Cancel.
    /// Asks to save unsaved changes, except during a language reload (which saves if the user chose so).
    /// </summary>
    public bool HandleClosing(FormClosingEventArgs e, bool isDirty, bool isReloadingForLanguage, Func<bool> saveOnClose)
    {
        if (e.Cancel) return false;
        bool go;
        if (isReloadingForLanguage) go = !_saveOnLanguageReload || saveOnClose();
        else if (!isDirty) go = true;
        else
        {
            DialogResult answer = MessageBox.Show(_form, ChromeText.Get("UnsavedChangesMessage"), ChromeText.Get("UnsavedChangesTitle"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            go = answer == DialogResult.No || (answer == DialogResult.Yes && saveOnClose());
        }
        if (!go) e.Cancel = true;
        return go;
    }

    /// <summary>
    /// Saves synchronously while the form closes: asks for a file when <paramref name="path"/> is empty, runs
    /// <paramref name="save"/> on a worker and waits. On success sets <paramref name="path"/>; on failure tells the user.
    /// </summary>
    public bool SaveOnClose(ref string? path, Func<string, Task> save, string filter, string title)
    {
        string target = path ?? "";
        if (target.Length == 0)
        {
            using var dialog = new SaveFileDialog { Filter = filter, Title = title, AddExtension = true };
            string? extension = DefaultExtension(filter);
            if (extension != null) dialog.DefaultExt = extension;
            if (dialog.ShowDialog(_form) != DialogResult.OK) return false;
            target = dialog.FileName;
        }
        try
        {
            // On a worker the save's awaits do not resume on the (blocked) UI thread.
            Task.Run(() => save(target)).GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            MessageBox.Show(_form, string.Format(ChromeText.Get("SaveFailed"), ex.Message), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        path = target;
        return true;
    }

    private static string? DefaultExtension(string filter)
    {
        string[] sections = filter.Split('|');
        if (sections.Length < 2) return null;
        string pattern = sections[1].Split(';')[0].Trim();
        int dot = pattern.LastIndexOf('.');
        string extension = dot >= 0 ? pattern.Substring(dot + 1) : "";
        return extension.Length == 0 || extension.Contains("*") ? null : extension;
    }

    /// <summary>
    /// Switches the UI language to <paramref name="culture"/> ("en-US", "es-UY"): asks about unsaved changes, stores
    /// the setting, then invokes <paramref name="onSwitched"/> (the module reloads). False when nothing changed.
    /// </summary>
    public bool SwitchLanguage(string culture, bool isDirty, ISettingsService settings, Action onSwitched)
    {
        if (string.IsNullOrEmpty(culture) || string.Equals(culture, settings.UserLanguage, StringComparison.OrdinalIgnoreCase))
            return false;
        bool save = false;
        if (isDirty)
        {
            DialogResult answer = MessageBox.Show(_form, ChromeText.Get("LanguageSwitchUnsaved"), ChromeText.Get("LanguageSwitchTitle"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel) return false;
            save = answer == DialogResult.Yes;
        }
        _saveOnLanguageReload = save;
        settings.UserLanguage = culture;
        onSwitched();
        return true;
    }
}
