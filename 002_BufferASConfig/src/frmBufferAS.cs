/*
 * Edits one device configuration: an operating mode, two timing values, five settings for each of
 * three input ports, and a sentence list. The controls are bound to parameters of the view model's
 * current configuration, and that configuration is filled from a file or read from the device.
 * SetCommunicator must run after construction, because it creates the view model that almost every
 * handler uses through a null-forgiving operator. Edits flow back through the data bindings and
 * mark the form dirty through OnConfigurationChanged, unless _isLoading suppresses it. A
 * one-second timer polls port counters for the Live tab, and ModuleShell owns the window chrome,
 * close prompts and language switching.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using BufferASConfig.Persistence;
using EvtenexConf.Core;
using EvtenexConf.Core.Firmware;
using EvtenexConf.Core.Live;
using EvtenexConf.Core.Properties;

namespace BufferASConfig;

/// <summary>
/// Declares device type 1537 and version 256 to the plugin host, the same values that
/// SupportedDeviceTypes and SupportedVersions return.
/// </summary>
[ConfigurationPlugin(new ushort[] { 1537 }, Versions = new ushort[] { 256 }, Glyph = DeviceGlyph.Buffer)]
public class frmBufferAS : Form, IConfigurationForm
{
    // Created in SetCommunicator and null until then; disposed in OnFormClosing.
    private MainViewModel? _viewModel;
    private IModbusCommunicator? _communicator;
    private ISettingsService? _settingsService;
    // Kept so that repeated clicks reuse one counters window until that window is closed.
    private FrmPortCounters? _frmPortCounters;

    // --- State ---
    private bool _isDirty = false;
    // Set just before LanguageChanged is raised, and passed to HandleClosing so the close that
    // follows a language reload can be handled differently from a user close.
    private bool _isReloadingForLanguage = false;

    // Modo de operación: un único parámetro, tres radio buttons.
    private Parameter? _modeParam;
    // Live tab host; its IsActive gates polling so counters are read only while that tab is
    // showing.
    private LiveTabsHost? _live;
    // Last successful bulk counter read; a failed or null read leaves the previous array in place.
    private ushort[]? _liveCounters;
    // Re-entrancy guard, because the timer keeps ticking while a read is still awaited.
    private bool _readingCounters;

    private ModuleShell? _shell;

    private HelpPanelManager? _helpPanelManager;
    private string? _currentFilePath;

    // Starts true so value-changed events raised during construction, binding and the first
    // display do not mark the form dirty; it is cleared only after OnShown's queued callback runs.
    private bool _isLoading = true;
    // WinForms timer, so Tick and the polling continuation run on the UI thread.
    private readonly System.Windows.Forms.Timer _countersTimer = new() { Interval = 1000 };
    // MinValue makes the four-second freshness check fail until the first successful read.
    private DateTime _liveCountersAt = DateTime.MinValue;

    public ushort[] SupportedDeviceTypes => [1537];
    public ushort[] SupportedVersions => [256];

    // Live counters: one bulk read per second while the Live tab is selected.
    private async Task PollLiveCountersAsync()
    {
        // Skips the tick when a read is already in flight, the Live tab is not selected, or the
        // view model is missing or offline.
        if (_readingCounters || _live is not { IsActive: true }
            || _viewModel?.IsOnline != true)
            return;

        _readingCounters = true;
        try
        {
            // Uses the view model's polling token, so a disconnect or shutdown that cancels it
            // ends here as OperationCanceledException.
            var counters = await _viewModel.ReadCountersAsync(_viewModel.PollingToken);
            if (counters != null)
            {
                // The timestamp is updated only together with data, so a string of null results
                // lets the Live tab's freshness predicate expire after four seconds.
                _liveCounters = counters;
                _liveCountersAt = DateTime.Now;
            }
        }
        catch (Exception ex) when (
            ex is OperationCanceledException or System.IO.IOException or InvalidOperationException)
        {
            // Transient: the next tick retries.
        }
        finally { _readingCounters = false; }
    }

    private void UpdateDeviceBadge()
    {
        if (_communicator == null || _shell == null) return;
        // Prefers the view model's state; when no view model exists yet it asks the communicator
        // directly.
        bool online = _viewModel?.IsOnline ?? _communicator.GetConnectionStatus();
        ushort bid = _communicator.GetBID();
        _shell.SetDevice(
            online, _communicator.GetSID(), bid,
            "Buffer AutoSense", null, _communicator.GetStatusString());
    }

    private string? CurrentFilePath
    {
        get => _currentFilePath;
        set
        {
            _currentFilePath = value;
            // A null or empty path shows the localized "NewFile" text; any other path shows only
            // its file name, so "D:\cfg\a.cfg" shows as "a.cfg".
            lblCurrentFile.Text = string.IsNullOrEmpty(_currentFilePath)
                ? ChromeText.Get("NewFile")
                : System.IO.Path.GetFileName(_currentFilePath);
        }
    }
    public event EventHandler? LanguageChanged;
    public frmBufferAS()
    {
        // Must come first, because SetImages, ApplyTexts and the help registration all touch
        // designer-created controls.
        InitializeComponent();

        SetImages();
        ApplyTexts();

        CurrentFilePath = null;

        _helpPanelManager = new HelpPanelManager(this);
        RegisterHelpStrings();

        EvtenexTheme.Apply(this);

        // The first lambda hands the Live tab the latest counters; the second treats them as
        // current only while online and less than four seconds old, so data read at 10:00:00
        // counts as current until 10:00:04.
        _live = LiveTabsHost.Attach(tabConfig, BufferLive.Build(
            () => _liveCounters,
            () => _viewModel?.IsOnline == true
                  && DateTime.Now - _liveCountersAt < TimeSpan.FromSeconds(4)));

        _shell = ModuleShell.Attach(this, new ModuleShellParts
        {
            Menu = menuStrip1, Status = stsMain, Tabs = tabConfig,
            NewButton = btnNew, OpenButton = btnLoadFromFile,
            SaveButton = btnSaveToFile, AboutButton = btnAbout,
            FileCaption = lblCurrentFileCaption, FileName = lblCurrentFile,
            ConnectButton = buttonConnect, DisconnectButton = buttonDisconnect,
            SettingsButton = buttonSettings, CommandGroup = gbOnlineCommands,
            Progress = progressBar1,
            Hidden = [lblSID, lblBID, Ind_SID, Ind_BID],
            ContentMinimum = new Size(780, 420),
            Glyph = DeviceGlyph.Buffer
        });

        bttnShowCounters.Text = Strings.Btn_ShowCounters;
        UpdateDeviceBadge();

        // Runs on every tick for the life of the form; PollLiveCountersAsync itself decides
        // whether a read happens.
        _countersTimer.Tick += async (_, _) => await PollLiveCountersAsync();
        _countersTimer.Start();
    }

    private void SetImages()
    {
        btnNew.Image = Resources.icons8_new_file_32;
        btnLoadFromFile.Image = Resources.icons8_opened_folder_32;
        btnSaveToFile.Image = Resources.icons8_save_32;
        btnAbout.Image = Resources.icons8_info_popup_32;
        buttonSettings.Image = Resources.icons8_settings_32;
        buttonConnect.Image = Resources.icons8_connected_32;
        buttonDisconnect.Image = Resources.icons8_disconnected_32;
        btnReadFromDevice.Image = Resources.icons8_import_32;
        btnSendConfigToDevice.Image = Resources.icons8_export_32;
    }

    // Can be called again after a culture change, because each text is taken from the resources at
    // the time of the call.
    private void ApplyTexts()
    {
        // 1. Form title + the generic chrome vocabulary (menus, buttons,
        //    dialogs, tooltips).
        ChromeText.Localize(this, toolTip1);

        Text = Strings.Title;

        // 2. Pestañas
        tabPageGeneral.Text = Strings.Tab_General;
        tabPagePorts.Text = Strings.Tab_Ports;

        // 3. Pestaña General
        gbMode.Text = Strings.Gb_Mode;
        mPA.Text = Strings.Mode_PA;
        mBO3.Text = Strings.Mode_BO3;
        mFilter.Text = Strings.Mode_Filter;
        gbTiming.Text = Strings.Gb_Timing;
        lblTPCO.Text = Strings.Lbl_TPCO;
        lblTPS.Text = Strings.Lbl_TPS;

        // 4. Pestaña Puertos de entrada
        foreach (var (lbl, n) in new[] { (lblPortHeader1, 1), (lblPortHeader2, 2), (lblPortHeader3, 3) })
            lbl.Text = string.Format(Strings.Lbl_Port, n);
        lblABR.Text = Strings.Lbl_ABR;
        lblBR.Text = Strings.Lbl_BR;
        lblVCS.Text = Strings.Lbl_VCS;
        lblVSC.Text = Strings.Lbl_VSC;
        lblVCL.Text = Strings.Lbl_VCL;
        lblSentences.Text = Strings.Lbl_Sentences;
        lblSentencesHint.Text = Strings.Lbl_SentencesHint;
        bttnShowCounters.Text = Strings.Btn_ShowCounters;
    }

    // Ayuda del panel derecho: la clave es Help_<nombre del control>,
    // servida desde Strings.
    private static string GetHelp(string? controlName)
    {
        if (string.IsNullOrEmpty(controlName)) return "";
        // The resource key is "Help_" plus the control name in the current Strings culture, for
        // example "Help_btnNew"; a missing key or a missing resource manager yields an empty
        // string.
        return Strings.ResourceManager?.GetString("Help_" + controlName,
                   Strings.Culture) ?? "";
    }

    private void RegisterHelpStrings()
    {
        // Buttons and indicator labels are registered one by one, because the recursive pass below
        // accepts only input controls.
        _helpPanelManager!.SetHelp(btnSendConfigToDevice,
            GetHelp(btnSendConfigToDevice.Name));
        _helpPanelManager.SetHelp(btnReadFromDevice,
            GetHelp(btnReadFromDevice.Name));
        _helpPanelManager.SetHelp(btnDeviceSaveConfigEEPROM,
            GetHelp(btnDeviceSaveConfigEEPROM.Name));

        _helpPanelManager.SetHelp(buttonConnect,
            GetHelp(buttonConnect.Name));
        _helpPanelManager.SetHelp(buttonDisconnect,
            GetHelp(buttonDisconnect.Name));
        _helpPanelManager.SetHelp(buttonSettings,
            GetHelp(buttonSettings.Name));

        _helpPanelManager.SetHelp(btnNew,
            GetHelp(btnNew.Name));
        _helpPanelManager.SetHelp(btnLoadFromFile,
            GetHelp(btnLoadFromFile.Name));
        _helpPanelManager.SetHelp(btnSaveToFile,
            GetHelp(btnSaveToFile.Name));

        _helpPanelManager.SetHelp(Ind_BID,
            GetHelp(Ind_BID.Name));
        _helpPanelManager.SetHelp(Ind_SID,
            GetHelp(Ind_SID.Name));

        RegisterHelpForDataControls(this);
    }

    private void RegisterHelpForDataControls(Control parent)
    {
        // Walks the whole control tree, including tab pages, group boxes and table layouts, and
        // registers only data-entry controls whose help text is non-empty.
        foreach (Control ctl in parent.Controls)
        {
            var help = GetHelp(ctl.Name);
            if (!string.IsNullOrEmpty(help)
                && (ctl is NumericUpDown or ComboBox or CheckBox or RadioButton or TextBox))
            {
                _helpPanelManager!.SetHelp(ctl, help);
            }
            RegisterHelpForDataControls(ctl);
        }
    }

    private void MnuHelpShowPanel_Click(object sender, EventArgs e)
    {
        // Toggles the panel and keeps the menu checkmark in step with it.
        _helpPanelManager!.Enabled = !_helpPanelManager.Enabled;
        showHelpPanelToolStripMenuItem.Checked = _helpPanelManager.Enabled;
    }

    public void SetCommunicator(IModbusCommunicator communicator,
        ISettingsService settingsService, IKUIService uiService)
    {
        _communicator = communicator;
        _settingsService = settingsService;
        // Firmware updating needs the communicator, so it can be enabled only here and not in the
        // constructor.
        _shell!.EnableFirmwareUpdate(communicator, new FirmwareUpdateTarget
        {
            DeviceName = "Buffer AutoSense",
            Bids = [2817, 1537],
            Mcu = "PIC18F66K40",
            EntryRegister = 11,
            EntryValue = 0x55,
            MinimumBootloaderSid = 304
        }, null);

        var persistenceService = new JsonFilePersistenceService();
        // A new view model is built on each call; the old one, if any, is not unsubscribed here.
        _viewModel = new MainViewModel(persistenceService, communicator, uiService);

        // Subscribed before binding, so a later CurrentConfig replacement rebinds the controls and
        // an IsOnline change refreshes the buttons.
        _viewModel.PropertyChanged += ViewModel_PropertyChanged;

        // The polling refresh rate comes from the communicator settings, with 500 as the fallback
        // when no communicator is available.
        _viewModel.SetRefreshrate(_communicator?.GetRefreshInterval() ?? 500);

        CurrentFilePath = null;
        _isDirty = false;

        try
        {
            // Binding pushes parameter values into the controls, which fires their change events;
            // the flag keeps those events from marking the form dirty.
            _isLoading = true;
            BindControlsToViewModel();
            UpdateUiForConnectionStatus();
            UpdateLanguageCheckmark();
        }
        finally
        {
            // If the form has no handle yet, the flag stays true and OnShown's queued callback
            // clears it; if the form is already shown, editing is enabled right away.
            _isLoading = !IsHandleCreated;
        }
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        // Visiting every tab makes WinForms create the controls on each page, which it otherwise
        // defers until a page is first shown, so bound values reach every control before the user
        // edits.
        int originalIndex = tabConfig.SelectedIndex;

        for (int i = 0; i < tabConfig.TabCount; i++)
        {
            tabConfig.SelectedIndex = i;
        }

        // Math.Max turns an index of -1, meaning no selection, into the first tab.
        tabConfig.SelectedIndex = Math.Max(0, originalIndex);

        // Queued behind the messages raised by the tab visits and bindings, so their change events
        // still see _isLoading as true; then the title asterisk and the dirty flag are reset.
        BeginInvoke(new Action(() =>
        {
            if (IsDisposed || Disposing)
                return;

            _isDirty = false;
            Text = Text.TrimEnd('*');
            _isLoading = false;
        }));
    }

    // ============================================================================
    // FORM CLOSING HANDLER
    // ============================================================================

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Already disposed: nothing left to tear down.
        if (IsDisposed || Disposing)
            return;

        // HandleClosing may prompt for unsaved changes and call SaveOnClose; when it returns
        // false, the teardown below is skipped and only the base handler runs.
        if (!_shell!.HandleClosing(e, _isDirty,
            _isReloadingForLanguage, SaveOnClose))
        {
            base.OnFormClosing(e);
            return;
        }

        // Handlers are detached before the view model is disposed, so late notifications do not
        // reach a closing form.
        if (_modeParam != null)
            _modeParam.PropertyChanged -= ModeParam_PropertyChanged;
        if (_viewModel != null)
            _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        _viewModel?.Dispose();

        // The counters window is closed along with this form, and the timer is stopped before
        // disposal so no further poll starts.
        _frmPortCounters?.Close();
        _countersTimer.Stop();
        _countersTimer.Dispose();

        base.OnFormClosing(e);
    }

    private bool SaveOnClose()
    {
        // With no view model there is nothing to save, so true lets the close go ahead.
        if (_viewModel == null)
            return true;

        var path = CurrentFilePath;
        // The shell may replace the path, for example after asking for a new file name, which is
        // why it is passed by reference and copied back only on success.
        bool saved = _shell!.SaveOnClose(ref path,
            p => _viewModel.SaveConfigurationAsync(p),
            Strings.FileFilter, Strings.SaveConfigTitle);
        if (saved)
        {
            CurrentFilePath = path;
            _isDirty = false;
            Text = Text.TrimEnd('*');
        }
        return saved;
    }

    private void OnConfigurationChanged(object? sender, EventArgs e)
    {
        // Only the first change after a clean state appends the asterisk, so the title never gets
        // two; each clean-up uses TrimEnd('*'), which removes every trailing asterisk.
        if (_isLoading) return;
        if (!_isDirty)
        {
            _isDirty = true;
            Text += "*";
        }
    }

    private void MnuFileSettings_Click(object sender, EventArgs e)
    {
        _viewModel!.OpenSettings();
        // Read again after the settings dialog, because the refresh interval can be changed there.
        _viewModel.SetRefreshrate(_communicator!.GetRefreshInterval());
    }

    private async void MnuFileConnect_Click(object sender, EventArgs e)
    {
        // The connect button and menu item share this handler, so a second trigger while online
        // does nothing.
        if (_viewModel!.IsOnline) return;

        try
        {
            await _viewModel.ConnectAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), ex.Message),
                ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // A connect that returns without throwing is still checked against the communicator's own
        // status, and its status string explains the failure.
        if (_communicator != null && !_communicator.GetConnectionStatus())
        {
            MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()), ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        var result = MessageBox.Show(this, ChromeText.Get("ConfirmReadOnConnect"),
            ChromeText.Get("ConfirmReadOnConnectTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        if (result == DialogResult.Yes)
        {
            // Checked again, because the link can drop while the confirmation dialog is open.
            if (_viewModel.IsOnline)
            {
                // Restores the defaults, then reads every block; the Progress callback set up next
                // drives the shared bar from 0 to 100.
                _viewModel.ResetConfigurationToDefaults();
                progressBar1.Visible = true;
                progressBar1.Value = 0;
                // Progress<int> created here posts each report back to the UI thread, so setting
                // progressBar1 in the callback is allowed.
                var progress = new Progress<int>(percent => { progressBar1.Value = percent; });

                try
                {
                    // The configuration now comes from the device, so it is no longer tied to the
                    // file that was loaded.
                    CurrentFilePath = null;
                    await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken, progress);
                    progressBar1.Value = 100;
                    // Rebinding after the read points the controls at the configuration that now
                    // holds the device values.
                    BindControlsToViewModel();
                    // The values the read put into the controls are the device's, not user edits.
                    _isDirty = false;
                    Text = Text.TrimEnd('*');
                    MessageBox.Show(Strings.ReadSuccessMessage, Strings.ReadFromDeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    progressBar1.Visible = false;
                }
            }
        }
    }

    private async void MnuFileDisConnect_Click(object sender, EventArgs e)
    {
        try
        {
            // Button and menu item both land here; the IsOnline change that follows updates the
            // buttons through ViewModel_PropertyChanged.
            await _viewModel!.DisconnectAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void MnuFileExit_Click(object sender, EventArgs e) => Close();

    private void btnAbout_Click(object sender, EventArgs e)
    {
        AboutDialog.ShowAbout(this, "Kalil Buffer AutoSense", null);
    }

    private async void btnWriteAllToDevice(object sender, EventArgs e)
    {
        if (_viewModel!.IsOnline)
        {
            // Anything but Yes cancels the write before the progress bar appears.
            if (MessageBox.Show(Strings.WriteConfirmMessage, Strings.WriteConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;

            progressBar1.Visible = true;
            progressBar1.Value = 0;
            // The bar stays at 100 while the EEPROM save runs, then the finally block hides it
            // whatever the outcome.
            var progress = new Progress<int>(percent => { progressBar1.Value = percent; });

            try
            {
                // The write goes to the device's working registers; the EEPROM save follows only
                // when every block was written, and both decide success or failure in the message.
                bool written = await _viewModel.WriteAllToDeviceAsync(_viewModel.PollingToken, progress);
                progressBar1.Value = 100;
                bool eepromSaved = written && await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken);

                if (eepromSaved)
                    MessageBox.Show(this, Strings.WriteSuccessMessage, Strings.WriteToDeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(this, ChromeText.Get("CommandFailed"), Strings.CommandFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                progressBar1.Visible = false;
            }
        }
        else
        {
            // Offline writes never reach the view model; only the warning is shown.
            MessageBox.Show(Strings.OfflineWriteError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    // Commits only what the device already holds in its working registers; nothing from the form
    // is sent first.
    private async void btnDeviceSaveConfigEEPROM_Click(object sender, EventArgs e)
    {
        if (!_viewModel!.IsOnline)
        {
            MessageBox.Show(Strings.OfflineCommandError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (MessageBox.Show(
            Strings.SaveEepromConfirmMessage,
            Strings.SaveEepromConfirmTitle,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            return;
        }

        try
        {
            bool eepromSaved = await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken);
            if (eepromSaved)
                MessageBox.Show(this, Strings.SaveEepromSuccess, Strings.CommandSentTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(this, ChromeText.Get("CommandFailed"), Strings.CommandFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            MessageBox.Show(
                string.Format(Strings.CommandFailedMessage, ex.Message),
                Strings.CommunicationErrorTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }

    private async void btnReadFromDevice_Click(object sender, EventArgs e)
    {
        if (!_viewModel!.IsOnline)
        {
            MessageBox.Show(Strings.OfflineReadError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (MessageBox.Show(Strings.ReadConfirmMessage, Strings.ReadConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            return;

        // Runs only after the user confirms, so a cancelled read keeps the current values.
        _viewModel.ResetConfigurationToDefaults();

        progressBar1.Visible = true;
        progressBar1.Value = 0;
        var progress = new Progress<int>(percent => { progressBar1.Value = percent; });

        try
        {
            // Cleared before the read, so even a failed read leaves the configuration marked as
            // not backed by a file.
            CurrentFilePath = null;
            await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken, progress);
            progressBar1.Value = 100;
            // The values the read put into the controls are the device's, not user edits.
            _isDirty = false;
            Text = Text.TrimEnd('*');
            MessageBox.Show(Strings.ReadSuccessMessage, Strings.ReadFromDeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            progressBar1.Visible = false;
        }
    }

    private void btnNewConfig_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show(Strings.NewConfigConfirmMessage, Strings.NewConfigConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
        {
            // The reset happens only after confirmation, and the user is told when it is done.
            CurrentFilePath = null;
            _viewModel!.ResetConfigurationToDefaults();
            MessageBox.Show(Strings.NewConfigCompleteMessage, Strings.NewConfigCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private async void saveButton_Click(object sender, EventArgs e)
    {
        // A configuration with no file behind it (new, or read from the device) goes through the
        // Save As dialog instead.
        if (string.IsNullOrEmpty(CurrentFilePath))
            await SaveConfigurationAsAsync();
        else
            await SaveConfigurationAsync(CurrentFilePath);
    }

    private async void saveAsButton_Click(object sender, EventArgs e)
    {
        await SaveConfigurationAsAsync();
    }

    private async Task SaveConfigurationAsAsync()
    {
        using var saveDialog = new SaveFileDialog
        {
            Filter = Strings.FileFilter,
            Title = Strings.SaveConfigTitle,
            DefaultExt = "cfg",
            AddExtension = true
        };

        // Cancelling the dialog leaves CurrentFilePath and the dirty flag unchanged.
        if (saveDialog.ShowDialog() == DialogResult.OK)
        {
            // The chosen path becomes current before the save runs, so it stays current even if
            // writing the file fails.
            CurrentFilePath = saveDialog.FileName;
            await SaveConfigurationAsync(CurrentFilePath);
        }
    }

    // Errors are shown rather than rethrown, so the async void callers never see them; on failure
    // the asterisk and dirty flag remain.
    private async Task SaveConfigurationAsync(string filePath)
    {
        try
        {
            await _viewModel!.SaveConfigurationAsync(filePath);
            _isDirty = false;
            Text = Text.TrimEnd('*');
            MessageBox.Show(Strings.SaveSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private async void loadButton_Click(object sender, EventArgs e)
    {
        var openDialog = new OpenFileDialog();

        try
        {
            openDialog.Filter = Strings.FileFilter;
            openDialog.Title = Strings.OpenConfigTitle;
            // The dialog refuses names of files that do not exist, so LoadConfigurationAsync is
            // only given an existing path.
            openDialog.CheckFileExists = true;

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The rebinding triggered by the new configuration clears the dirty flag, so
                    // there is no explicit reset here.
                    await _viewModel!.LoadConfigurationAsync(openDialog.FileName);
                    // Set only after loading, so a failed load keeps the previous file as the
                    // current one.
                    CurrentFilePath = openDialog.FileName;
                    MessageBox.Show(Strings.LoadSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        finally
        {
            openDialog?.Dispose();
        }
    }

    private void bttnShowCounters_Click(object sender, EventArgs e)
    {
        // A window the user closed is disposed, so a fresh one is created; otherwise the open one
        // is reused and brought to the front.
        if (_frmPortCounters == null || _frmPortCounters.IsDisposed)
            _frmPortCounters = new FrmPortCounters(_viewModel);

        _frmPortCounters.Show();
        _frmPortCounters.BringToFront();
    }

    private void UpdateLanguageCheckmark()
    {
        string? currentLang = _settingsService?.UserLanguage;
        // Only "en-US" and "es-UY" get a checkmark; any other stored language leaves both items
        // unchecked.
        englishToolStripMenuItem.Checked = currentLang == "en-US";
        spanishToolStripMenuItem.Checked = currentLang == "es-UY";
    }

    private void MnuLanguage_Click(object sender, EventArgs e)
    {
        if (sender is not ToolStripMenuItem item || _settingsService == null)
            return;

        // Any other menu item maps to an empty culture name.
        var newCulture = item == englishToolStripMenuItem ? "en-US"
                       : item == spanishToolStripMenuItem ? "es-UY"
                       : "";

        // When SwitchLanguage returns false the switch did not happen, so the checkmarks are reset
        // to the stored language that the click had changed.
        if (!_shell!.SwitchLanguage(newCulture, _isDirty, _settingsService,
            () =>
            {
                _isReloadingForLanguage = true;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            }))
        {
            UpdateLanguageCheckmark();
            return;
        }
    }
    private void mPA_Clicked(object sender, EventArgs e)
    {
        // Wired to Click rather than CheckedChanged, so UpdateModeRadios can set Checked in code
        // without writing the value back.
        SetModeParameter(0);
    }

    private void mBO3_Clicked(object sender, EventArgs e)
    {
        SetModeParameter(1);
    }

    private void mFilter_Clicked(object sender, EventArgs e)
    {
        SetModeParameter(2);
    }

    // Un único parámetro (Mode) con tres valores posibles: 0 PA, 1 BO3, 2 Filter.
    private void SetModeParameter(ushort value)
    {
        // The radios are not data-bound, so this is the only path from them to the Mode parameter;
        // the form is marked dirty even when no Mode parameter exists.
        var config = _viewModel?.CurrentConfig;
        var mode = config?.GetParameter("Mode");
        if (mode != null)
            mode.Value = value;
        OnConfigurationChanged(this, EventArgs.Empty);
    }

    private void UpdateModeRadios()
    {
        // A value outside 0 to 2, such as 3, unchecks all three radios.
        if (_modeParam?.Value == null) return;
        int v = Convert.ToInt32(_modeParam.Value);
        mPA.Checked = (v == 0);
        mBO3.Checked = (v == 1);
        mFilter.Checked = (v == 2);
    }

    private void ModeParam_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only Value changes matter here; other property notifications are ignored.
        if (e.PropertyName != nameof(Parameter.Value))
            return;

        if (IsDisposed || Disposing)
            return;

        // The parameter can change off the UI thread, for example during a device read, so the
        // radio update is marshalled back.
        if (InvokeRequired)
        {
            BeginInvoke(new Action(UpdateModeRadios));
            return;
        }

        UpdateModeRadios();
    }
    private void BindControlsToViewModel()
    {
        var config = _viewModel?.CurrentConfig;
        // With no configuration the earlier bindings stay in place.
        if (config == null) return;

        // ============================================================================
        // MODO (un único parámetro Mode, tres radio buttons)
        // ============================================================================

        if (_modeParam != null)
            _modeParam.PropertyChanged -= ModeParam_PropertyChanged;
        // Detaching from the previous Mode parameter first stops a replaced configuration from
        // still moving the radios.
        _modeParam = config.GetParameter("Mode");
        if (_modeParam != null)
        {
            _modeParam.PropertyChanged += ModeParam_PropertyChanged;
            UpdateModeRadios();  // reflejar el valor cargado
        }

        // ============================================================================
        // GENERAL TAB
        // ============================================================================

        BindNud(T_PCO, config.GetParameter("T_PCO"));
        BindNud(T_PS, config.GetParameter("T_PS"));

        // ============================================================================
        // PUERTOS (ABR, BR, VCS, VSC, VCL)
        // ============================================================================

        BindCheck(cU1_ABR, config.GetParameter("U1_ABR"));
        BindBR(cU1_BR, config.GetParameter("U1_BR"));
        BindCheck(cU1_VCS, config.GetParameter("U1_VCS"));
        BindCheck(cU1_VSC, config.GetParameter("U1_VSC"));
        BindCheck(cU1_VCL, config.GetParameter("U1_VCL"));

        BindCheck(cU2_ABR, config.GetParameter("U2_ABR"));
        BindBR(cU2_BR, config.GetParameter("U2_BR"));
        BindCheck(cU2_VCS, config.GetParameter("U2_VCS"));
        BindCheck(cU2_VSC, config.GetParameter("U2_VSC"));
        BindCheck(cU2_VCL, config.GetParameter("U2_VCL"));

        BindCheck(cU3_ABR, config.GetParameter("U3_ABR"));
        BindBR(cU3_BR, config.GetParameter("U3_BR"));
        BindCheck(cU3_VCS, config.GetParameter("U3_VCS"));
        BindCheck(cU3_VSC, config.GetParameter("U3_VSC"));
        BindCheck(cU3_VCL, config.GetParameter("U3_VCL"));

        // ============================================================================
        // LISTA DE SENTENCIAS
        // ============================================================================

        var pListaSentencias = config.GetParameter("ListaSentencias");
        if (pListaSentencias != null)
        {
            // Clearing first avoids adding a second binding to the same Text property when the
            // configuration is replaced.
            cListaSentencias.DataBindings.Clear();
            // OnPropertyChanged writes every keystroke to the parameter rather than waiting for
            // the control to lose focus.
            cListaSentencias.DataBindings.Add("Text", pListaSentencias, "Value", false, DataSourceUpdateMode.OnPropertyChanged);
        }
    }
    private static void BindNud(NumericUpDown nud, Parameter? p)
    {
        if (p == null) return;
        // WinForms rejects two bindings on one control property, so the old binding is removed
        // before the new one is added.
        nud.DataBindings.Clear();
        nud.DataBindings.Add("Value", p, "Value", false, DataSourceUpdateMode.OnPropertyChanged);
    }

    private static void BindCheck(CheckBox chk, Parameter? p)
    {
        if (p == null) return;
        chk.DataBindings.Clear();
        // Checked is bound to the parameter's Value, which therefore has to convert to and from
        // bool.
        chk.DataBindings.Add("Checked", p, "Value", false, DataSourceUpdateMode.OnPropertyChanged);
    }

    // BR: el dispositivo guarda BR/100; el usuario ve y edita bps reales.
    private static void BindBR(NumericUpDown nud, Parameter? p)
    {
        if (p == null) return;
        nud.DataBindings.Clear();
        // Format and Parse convert between the stored value and the value shown, so the control
        // always works in bits per second.
        var b = new Binding("Value", p, "Value", true, DataSourceUpdateMode.OnPropertyChanged);
        // Shown value is the stored value times 100, for example 96 becomes 9600.
        b.Format += (s, e) => e.Value = Convert.ToDecimal(e.Value) * 100m;
        // Divides by 100, rounds to even, and clamps to 0 to 65535: 9650 becomes 96, 9651 becomes
        // 97, and any value above 6553500 becomes 65535.
        b.Parse += (s, e) => e.Value = (ushort)Math.Min(65535m, Math.Max(0m,
            Math.Round(Convert.ToDecimal(e.Value) / 100m)));
        nud.DataBindings.Add(b);
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (IsDisposed || Disposing)
            return;

        if (e.PropertyName == nameof(MainViewModel.IsOnline))
        {
            // Invoke blocks the thread that raised the event until the UI has updated, and
            // disposal is checked again because the form may close in between.
            Invoke((MethodInvoker)(() =>
            {
                if (IsDisposed || Disposing)
                    return;

                UpdateUiForConnectionStatus();
            }));
        }

        if (e.PropertyName == nameof(MainViewModel.CurrentConfig))
        {
            Invoke((MethodInvoker)(() =>
            {
                if (IsDisposed || Disposing)
                    return;

                // Rebinding under the loading flag keeps the pushed values from marking the form
                // dirty; a new configuration starts clean.
                _isLoading = true;
                BindControlsToViewModel();
                _isDirty = false;
                Text = Text.TrimEnd('*');

                // Releasing the flag is queued so change events already posted by the rebinding
                // still see it set.
                BeginInvoke(new Action(() =>
                {
                    if (!IsDisposed && !Disposing)
                        _isLoading = false;
                }));
            }));
        }
    }
    private void UpdateUiForConnectionStatus()
    {
        bool isOnline = _viewModel?.IsOnline ?? false;

        // Shows "--" while no communicator exists.
        stsLabel.Text = _communicator?.GetStatusString() ?? "--";
        UpdateDeviceBadge();

        // Connect and settings work only offline, disconnect only online; the menu items below
        // follow the same rule.
        buttonConnect.Enabled = !isOnline;
        buttonSettings.Enabled = !isOnline;
        buttonDisconnect.Enabled = isOnline;

        mnuFileConnect.Enabled = !isOnline;
        mnuFileSettings.Enabled = !isOnline;
        mnuFileDisConnect.Enabled = isOnline;

        // The shell enables or disables the online command group as a whole.
        _shell!.SetCommandsEnabled(isOnline);
    }

    // Holds toolTip1, so disposing it in Dispose also frees the tooltip.
    private IContainer? components;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem fileToolStripMenuItem;
    private ToolStripMenuItem mnuFileNew;
    private ToolStripMenuItem mnuFileOpen;
    private ToolStripMenuItem mnuFileSave;
    private ToolStripMenuItem mnuFileSaveAs;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem mnuFileExit;
    private ToolStripMenuItem idiomaToolStripMenuItem;
    private ToolStripMenuItem spanishToolStripMenuItem;
    private ToolStripMenuItem englishToolStripMenuItem;
    private ToolStripMenuItem comunicacionesToolStripMenuItem;
    private ToolStripMenuItem mnuFileConnect;
    private ToolStripMenuItem mnuFileDisConnect;
    private ToolStripMenuItem mnuFileSettings;
    private ToolStripMenuItem ayudaToolStripMenuItem;
    private ToolStripMenuItem showHelpPanelToolStripMenuItem;
    private ToolStripMenuItem acercaDeToolStripMenuItem;
    private StatusStrip stsMain;
    private ToolStripStatusLabel stsLabel;
    private Panel pnlBottom;
    private ProgressBar progressBar1;
    private Panel pnlConnection;
    private Button buttonSettings;
    private Button buttonConnect;
    private Button buttonDisconnect;
    private Panel pnlSpacer;
    private GroupBox gbOnlineCommands;
    private FlowLayoutPanel flowCommands;
    private Button btnReadFromDevice;
    private Button btnSendConfigToDevice;
    private Button btnDeviceSaveConfigEEPROM;
    private Button bttnShowCounters;
    private Panel pnlIndicators;
    private Label Ind_SID;
    private Label Ind_BID;
    private Label lblSID;
    private Label lblBID;
    private Panel pnlLeft;
    private Button btnNew;
    private Button btnLoadFromFile;
    private Button btnSaveToFile;
    private Panel pnlTop;
    private Label lblCurrentFileCaption;
    private Label lblCurrentFile;
    private Button btnAbout;
    private Panel pnlCenter;
    private TabControl tabConfig;
    private TabPage tabPageGeneral;
    private GroupBox gbMode;
    private RadioButton mPA;
    private RadioButton mBO3;
    private RadioButton mFilter;
    private GroupBox gbTiming;
    private Label lblTPCO;
    private Label lblTPS;
    private NumericUpDown T_PCO;
    private NumericUpDown T_PS;
    private TabPage tabPagePorts;
    private TableLayoutPanel tblPorts;
    private Label lblPortHeader1;
    private Label lblPortHeader2;
    private Label lblPortHeader3;
    private Label lblABR;
    private CheckBox cU1_ABR;
    private CheckBox cU2_ABR;
    private CheckBox cU3_ABR;
    private Label lblBR;
    // Shows the port baud rate in bits per second; Maximum 6553500 is 65535 times 100 and
    // Increment 100 matches one stored unit, in line with BindBR.
    private NumericUpDown cU1_BR;
    private NumericUpDown cU2_BR;
    private NumericUpDown cU3_BR;
    private Label lblVCS;
    private CheckBox cU1_VCS;
    private CheckBox cU2_VCS;
    private CheckBox cU3_VCS;
    private Label lblVSC;
    private CheckBox cU1_VSC;
    private CheckBox cU2_VSC;
    private CheckBox cU3_VSC;
    private Label lblVCL;
    private CheckBox cU1_VCL;
    private CheckBox cU2_VCL;
    private CheckBox cU3_VCL;
    private Label lblSentences;
    private Label lblSentencesHint;
    // MaxLength 100 limits the text typed into the bound sentence list.
    private TextBox cListaSentencias;
    private ToolTip toolTip1;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    // Builds the whole control tree and wires every handler: menu items and buttons share the same
    // handlers, the radios use Click, and each value control feeds OnConfigurationChanged.
    private void InitializeComponent()
    {
        components = new Container();
        menuStrip1 = new MenuStrip();
        fileToolStripMenuItem = new ToolStripMenuItem();
        mnuFileNew = new ToolStripMenuItem();
        mnuFileOpen = new ToolStripMenuItem();
        mnuFileSave = new ToolStripMenuItem();
        mnuFileSaveAs = new ToolStripMenuItem();
        toolStripSeparator1 = new ToolStripSeparator();
        mnuFileExit = new ToolStripMenuItem();
        idiomaToolStripMenuItem = new ToolStripMenuItem();
        spanishToolStripMenuItem = new ToolStripMenuItem();
        englishToolStripMenuItem = new ToolStripMenuItem();
        comunicacionesToolStripMenuItem = new ToolStripMenuItem();
        mnuFileConnect = new ToolStripMenuItem();
        mnuFileDisConnect = new ToolStripMenuItem();
        mnuFileSettings = new ToolStripMenuItem();
        ayudaToolStripMenuItem = new ToolStripMenuItem();
        showHelpPanelToolStripMenuItem = new ToolStripMenuItem();
        acercaDeToolStripMenuItem = new ToolStripMenuItem();
        stsMain = new StatusStrip();
        stsLabel = new ToolStripStatusLabel();
        pnlBottom = new Panel();
        progressBar1 = new ProgressBar();
        pnlConnection = new Panel();
        buttonSettings = new Button();
        buttonConnect = new Button();
        buttonDisconnect = new Button();
        pnlSpacer = new Panel();
        gbOnlineCommands = new GroupBox();
        flowCommands = new FlowLayoutPanel();
        btnReadFromDevice = new Button();
        btnSendConfigToDevice = new Button();
        btnDeviceSaveConfigEEPROM = new Button();
        bttnShowCounters = new Button();
        pnlIndicators = new Panel();
        Ind_SID = new Label();
        Ind_BID = new Label();
        lblSID = new Label();
        lblBID = new Label();
        pnlLeft = new Panel();
        btnNew = new Button();
        btnLoadFromFile = new Button();
        btnSaveToFile = new Button();

        pnlTop = new Panel();
        lblCurrentFileCaption = new Label();
        lblCurrentFile = new Label();
        btnAbout = new Button();

        pnlCenter = new Panel();
        tabConfig = new TabControl();
        tabPageGeneral = new TabPage();
        gbMode = new GroupBox();
        mPA = new RadioButton();
        mBO3 = new RadioButton();
        mFilter = new RadioButton();
        gbTiming = new GroupBox();
        lblTPCO = new Label();
        lblTPS = new Label();
        T_PCO = new NumericUpDown();
        T_PS = new NumericUpDown();
        tabPagePorts = new TabPage();
        tblPorts = new TableLayoutPanel();
        lblPortHeader1 = new Label();
        lblPortHeader2 = new Label();
        lblPortHeader3 = new Label();
        lblABR = new Label();
        cU1_ABR = new CheckBox();
        cU2_ABR = new CheckBox();
        cU3_ABR = new CheckBox();
        lblBR = new Label();
        cU1_BR = new NumericUpDown();
        cU2_BR = new NumericUpDown();
        cU3_BR = new NumericUpDown();
        lblVCS = new Label();
        cU1_VCS = new CheckBox();
        cU2_VCS = new CheckBox();
        cU3_VCS = new CheckBox();
        lblVSC = new Label();
        cU1_VSC = new CheckBox();
        cU2_VSC = new CheckBox();
        cU3_VSC = new CheckBox();
        lblVCL = new Label();
        cU1_VCL = new CheckBox();
        cU2_VCL = new CheckBox();
        cU3_VCL = new CheckBox();
        lblSentences = new Label();
        lblSentencesHint = new Label();
        cListaSentencias = new TextBox();

        toolTip1 = new ToolTip(components);
        menuStrip1.SuspendLayout();
        stsMain.SuspendLayout();
        pnlBottom.SuspendLayout();
        pnlConnection.SuspendLayout();
        gbOnlineCommands.SuspendLayout();
        flowCommands.SuspendLayout();
        pnlCenter.SuspendLayout();
        tabConfig.SuspendLayout();
        tabPageGeneral.SuspendLayout();
        gbMode.SuspendLayout();
        gbTiming.SuspendLayout();
        tabPagePorts.SuspendLayout();
        tblPorts.SuspendLayout();
        SuspendLayout();
        Text = "Buffer AutoSense - Config";
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        MinimumSize = new Size(780, 640);
        ClientSize = new Size(900, 720);
        Name = "frmBufferAS";
        MainMenuStrip = menuStrip1;
        fileToolStripMenuItem.DropDownItems.AddRange([mnuFileNew, mnuFileOpen, mnuFileSave, mnuFileSaveAs, toolStripSeparator1, mnuFileExit]);
        fileToolStripMenuItem.Name = "fileToolStripMenuItem";
        fileToolStripMenuItem.Text = "File";
        mnuFileNew.Name = "mnuFileNew";
        mnuFileNew.ShortcutKeys = Keys.Control | Keys.N;
        mnuFileNew.Text = "New";
        mnuFileOpen.Name = "mnuFileOpen";
        mnuFileOpen.ShortcutKeys = Keys.Control | Keys.O;
        mnuFileOpen.Text = "Open";
        mnuFileSave.Name = "mnuFileSave";
        mnuFileSave.ShortcutKeys = Keys.Control | Keys.S;
        mnuFileSave.Text = "Save";
        mnuFileSaveAs.Name = "mnuFileSaveAs";
        mnuFileSaveAs.Text = "Save As";
        toolStripSeparator1.Name = "toolStripSeparator1";
        mnuFileExit.Name = "mnuFileExit";
        mnuFileExit.Text = "Exit";
        idiomaToolStripMenuItem.DropDownItems.AddRange([spanishToolStripMenuItem, englishToolStripMenuItem]);
        idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
        idiomaToolStripMenuItem.Text = "Language";
        spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
        spanishToolStripMenuItem.Text = "Español";
        englishToolStripMenuItem.Name = "englishToolStripMenuItem";
        englishToolStripMenuItem.Text = "English";
        comunicacionesToolStripMenuItem.DropDownItems.AddRange([mnuFileConnect, mnuFileDisConnect, mnuFileSettings]);
        comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
        comunicacionesToolStripMenuItem.Text = "Communications";
        mnuFileConnect.Name = "mnuFileConnect";
        mnuFileConnect.Text = "Connect";
        mnuFileDisConnect.Name = "mnuFileDisConnect";
        mnuFileDisConnect.Text = "Disconnect";
        mnuFileSettings.Name = "mnuFileSettings";
        mnuFileSettings.Text = "Settings";
        ayudaToolStripMenuItem.DropDownItems.AddRange([showHelpPanelToolStripMenuItem, acercaDeToolStripMenuItem]);
        ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
        ayudaToolStripMenuItem.Text = "Help";
        showHelpPanelToolStripMenuItem.Name = "showHelpPanelToolStripMenuItem";
        showHelpPanelToolStripMenuItem.ShortcutKeys = Keys.F1;
        showHelpPanelToolStripMenuItem.Text = "Show help panel";
        acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
        acercaDeToolStripMenuItem.Text = "About";
        menuStrip1.Items.AddRange([fileToolStripMenuItem, idiomaToolStripMenuItem, comunicacionesToolStripMenuItem, ayudaToolStripMenuItem]);
        menuStrip1.Location = new Point(0, 0);
        menuStrip1.Name = "menuStrip1";
        menuStrip1.Size = new Size(900, 24);
        menuStrip1.TabIndex = 0;
        menuStrip1.Text = "menuStrip1";
        stsLabel.Name = "stsLabel";
        stsLabel.Spring = true;
        stsLabel.Text = "COMx";
        stsLabel.TextAlign = ContentAlignment.MiddleLeft;
        stsMain.Items.AddRange([stsLabel]);
        stsMain.Location = new Point(0, 698);
        stsMain.Name = "stsMain";
        stsMain.Size = new Size(900, 22);
        stsMain.SizingGrip = true;
        stsMain.TabIndex = 4;
        stsMain.Text = "statusStrip1";
        pnlBottom.Controls.Add(gbOnlineCommands);
        pnlBottom.Controls.Add(pnlIndicators);
        pnlBottom.Controls.Add(pnlSpacer);
        pnlBottom.Controls.Add(pnlConnection);
        pnlBottom.Controls.Add(progressBar1);
        pnlBottom.Dock = DockStyle.Bottom;
        pnlBottom.Location = new Point(0, 508);
        pnlBottom.Name = "pnlBottom";
        pnlBottom.Padding = new Padding(12, 8, 12, 10);
        pnlBottom.Size = new Size(900, 190);
        pnlBottom.TabIndex = 3;
        progressBar1.Dock = DockStyle.Top;
        progressBar1.Name = "progressBar1";
        progressBar1.Size = new Size(10, 6);
        progressBar1.Style = ProgressBarStyle.Continuous;
        progressBar1.TabIndex = 3;
        progressBar1.Visible = false;
        pnlConnection.Controls.Add(buttonSettings);
        pnlConnection.Controls.Add(buttonConnect);
        pnlConnection.Controls.Add(buttonDisconnect);
        pnlConnection.Dock = DockStyle.Left;
        pnlConnection.Name = "pnlConnection";
        pnlConnection.Size = new Size(176, 172);
        pnlConnection.TabIndex = 2;
        buttonSettings.ImageAlign = ContentAlignment.MiddleLeft;
        buttonSettings.Location = new Point(8, 8);
        buttonSettings.Name = "buttonSettings";
        buttonSettings.Size = new Size(160, 42);
        buttonSettings.TabIndex = 0;
        buttonSettings.TextAlign = ContentAlignment.MiddleCenter;
        buttonSettings.TextImageRelation = TextImageRelation.ImageBeforeText;
        buttonSettings.UseVisualStyleBackColor = true;
        buttonConnect.ImageAlign = ContentAlignment.MiddleLeft;
        buttonConnect.Location = new Point(8, 56);
        buttonConnect.Name = "buttonConnect";
        buttonConnect.Size = new Size(160, 42);
        buttonConnect.TabIndex = 1;
        buttonConnect.TextAlign = ContentAlignment.MiddleCenter;
        buttonConnect.TextImageRelation = TextImageRelation.ImageBeforeText;
        buttonConnect.UseVisualStyleBackColor = true;
        buttonDisconnect.ImageAlign = ContentAlignment.MiddleLeft;
        buttonDisconnect.Location = new Point(8, 104);
        buttonDisconnect.Name = "buttonDisconnect";
        buttonDisconnect.Size = new Size(160, 42);
        buttonDisconnect.TabIndex = 2;
        buttonDisconnect.TextAlign = ContentAlignment.MiddleCenter;
        buttonDisconnect.TextImageRelation = TextImageRelation.ImageBeforeText;
        buttonDisconnect.UseVisualStyleBackColor = true;
        pnlSpacer.Dock = DockStyle.Left;
        pnlSpacer.Name = "pnlSpacer";
        pnlSpacer.Size = new Size(10, 172);
        pnlSpacer.TabIndex = 1;
        gbOnlineCommands.Controls.Add(flowCommands);
        gbOnlineCommands.Dock = DockStyle.Fill;
        gbOnlineCommands.Name = "gbOnlineCommands";
        gbOnlineCommands.Padding = new Padding(8, 6, 8, 8);
        gbOnlineCommands.TabIndex = 0;
        gbOnlineCommands.TabStop = false;
        gbOnlineCommands.Text = "OnLine Commands";
        flowCommands.AutoScroll = true;
        flowCommands.Controls.Add(btnReadFromDevice);
        flowCommands.Controls.Add(btnSendConfigToDevice);
        flowCommands.Controls.Add(btnDeviceSaveConfigEEPROM);
        flowCommands.Controls.Add(bttnShowCounters);
        flowCommands.Dock = DockStyle.Fill;
        flowCommands.Name = "flowCommands";
        flowCommands.TabIndex = 0;
        btnReadFromDevice.ImageAlign = ContentAlignment.MiddleLeft;
        btnReadFromDevice.Margin = new Padding(4);
        btnReadFromDevice.Name = "btnReadFromDevice";
        btnReadFromDevice.Size = new Size(128, 44);
        btnReadFromDevice.TabIndex = 0;
        btnReadFromDevice.Text = "Read param.\nFROM device";
        btnReadFromDevice.TextAlign = ContentAlignment.MiddleCenter;
        btnReadFromDevice.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnReadFromDevice.UseVisualStyleBackColor = true;
        btnSendConfigToDevice.ImageAlign = ContentAlignment.MiddleLeft;
        btnSendConfigToDevice.Margin = new Padding(4);
        btnSendConfigToDevice.Name = "btnSendConfigToDevice";
        btnSendConfigToDevice.Size = new Size(128, 44);
        btnSendConfigToDevice.TabIndex = 1;
        btnSendConfigToDevice.Text = "Send param.\nTO device";
        btnSendConfigToDevice.TextAlign = ContentAlignment.MiddleCenter;
        btnSendConfigToDevice.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnSendConfigToDevice.UseVisualStyleBackColor = true;
        btnDeviceSaveConfigEEPROM.Margin = new Padding(4);
        btnDeviceSaveConfigEEPROM.Name = "btnDeviceSaveConfigEEPROM";
        btnDeviceSaveConfigEEPROM.Size = new Size(128, 44);
        btnDeviceSaveConfigEEPROM.TabIndex = 2;
        btnDeviceSaveConfigEEPROM.Text = "CMD Save current\nparam. to EEPROM";
        btnDeviceSaveConfigEEPROM.TextAlign = ContentAlignment.MiddleCenter;
        btnDeviceSaveConfigEEPROM.UseVisualStyleBackColor = true;
        bttnShowCounters.Margin = new Padding(4);
        bttnShowCounters.Name = "bttnShowCounters";
        bttnShowCounters.Size = new Size(128, 44);
        bttnShowCounters.TabIndex = 3;
        bttnShowCounters.Text = "Show port counters";
        bttnShowCounters.TextAlign = ContentAlignment.MiddleCenter;
        bttnShowCounters.UseVisualStyleBackColor = true;

        pnlIndicators.Controls.Add(Ind_SID);
        pnlIndicators.Controls.Add(Ind_BID);
        pnlIndicators.Controls.Add(lblSID);
        pnlIndicators.Controls.Add(lblBID);
        pnlIndicators.Dock = DockStyle.Right;
        pnlIndicators.Name = "pnlIndicators";
        pnlIndicators.Padding = new Padding(0, 14, 0, 0);
        pnlIndicators.Size = new Size(200, 172);
        pnlIndicators.TabIndex = 4;
        Ind_SID.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Ind_SID.BackColor = Color.White;
        Ind_SID.BorderStyle = BorderStyle.FixedSingle;
        Ind_SID.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
        Ind_SID.ForeColor = Color.FromArgb(0, 74, 151);
        Ind_SID.Location = new Point(110, 14);
        Ind_SID.Name = "Ind_SID";
        Ind_SID.Size = new Size(70, 40);
        Ind_SID.TabIndex = 0;
        Ind_SID.Text = "XXXX";
        Ind_SID.TextAlign = ContentAlignment.MiddleCenter;
        Ind_BID.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Ind_BID.BackColor = Color.White;
        Ind_BID.BorderStyle = BorderStyle.FixedSingle;
        Ind_BID.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
        Ind_BID.ForeColor = Color.FromArgb(0, 74, 151);
        Ind_BID.Location = new Point(110, 66);
        Ind_BID.Name = "Ind_BID";
        Ind_BID.Size = new Size(70, 40);
        Ind_BID.TabIndex = 2;
        Ind_BID.Text = "XXXX";
        Ind_BID.TextAlign = ContentAlignment.MiddleCenter;
        lblSID.Font = new Font("Segoe UI", 10F);
        lblSID.ForeColor = Color.FromArgb(107, 114, 128);
        lblSID.Location = new Point(0, 14);
        lblSID.Name = "lblSID";
        lblSID.Size = new Size(104, 40);
        lblSID.TabIndex = 1;
        lblSID.Text = "Firmware ID";
        lblSID.TextAlign = ContentAlignment.MiddleRight;
        lblBID.Font = new Font("Segoe UI", 10F);
        lblBID.ForeColor = Color.FromArgb(107, 114, 128);
        lblBID.Location = new Point(0, 66);
        lblBID.Name = "lblBID";
        lblBID.Size = new Size(104, 40);
        lblBID.TabIndex = 3;
        lblBID.Text = "Board ID";
        lblBID.TextAlign = ContentAlignment.MiddleRight;
        pnlLeft.Controls.Add(btnNew);
        pnlLeft.Controls.Add(btnLoadFromFile);
        pnlLeft.Controls.Add(btnSaveToFile);
        pnlLeft.Dock = DockStyle.Left;
        pnlLeft.Name = "pnlLeft";
        pnlLeft.Padding = new Padding(12, 14, 0, 0);
        pnlLeft.Size = new Size(72, 100);
        pnlLeft.TabIndex = 2;
        btnNew.Location = new Point(12, 14);
        btnNew.Name = "btnNew";
        btnNew.Size = new Size(46, 46);
        btnNew.TabIndex = 0;
        btnNew.UseVisualStyleBackColor = true;
        btnLoadFromFile.Location = new Point(12, 70);
        btnLoadFromFile.Name = "btnLoadFromFile";
        btnLoadFromFile.Size = new Size(46, 46);
        btnLoadFromFile.TabIndex = 1;
        btnLoadFromFile.UseVisualStyleBackColor = true;
        btnSaveToFile.Location = new Point(12, 126);
        btnSaveToFile.Name = "btnSaveToFile";
        btnSaveToFile.Size = new Size(46, 46);
        btnSaveToFile.TabIndex = 2;
        btnSaveToFile.UseVisualStyleBackColor = true;

        pnlTop.Controls.Add(lblCurrentFileCaption);
        pnlTop.Controls.Add(lblCurrentFile);
        pnlTop.Controls.Add(btnAbout);
        pnlTop.Dock = DockStyle.Top;
        pnlTop.Location = new Point(0, 24);
        pnlTop.Name = "pnlTop";
        pnlTop.Size = new Size(900, 48);
        pnlTop.TabIndex = 1;
        lblCurrentFileCaption.AutoSize = true;
        lblCurrentFileCaption.Location = new Point(84, 14);
        lblCurrentFileCaption.Name = "lblCurrentFileCaption";
        lblCurrentFileCaption.Size = new Size(76, 15);
        lblCurrentFileCaption.TabIndex = 0;
        lblCurrentFileCaption.Text = "Current file:";
        lblCurrentFile.AutoSize = true;
        lblCurrentFile.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        lblCurrentFile.ForeColor = Color.FromArgb(0, 74, 151);
        lblCurrentFile.Location = new Point(176, 14);
        lblCurrentFile.Name = "lblCurrentFile";
        lblCurrentFile.Size = new Size(56, 15);
        lblCurrentFile.TabIndex = 1;
        lblCurrentFile.Text = "New file";
        btnAbout.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnAbout.Location = new Point(840, 4);
        btnAbout.Name = "btnAbout";
        btnAbout.Size = new Size(44, 40);
        btnAbout.TabIndex = 2;
        btnAbout.UseVisualStyleBackColor = true;

        pnlCenter.Controls.Add(tabConfig);
        pnlCenter.Dock = DockStyle.Fill;
        pnlCenter.Name = "pnlCenter";
        pnlCenter.Padding = new Padding(0, 0, 14, 4);
        pnlCenter.TabIndex = 0;
        tabConfig.Dock = DockStyle.Fill;
        tabConfig.Name = "tabConfig";
        tabConfig.SelectedIndex = 0;
        tabConfig.TabIndex = 0;

        tabPageGeneral.Location = new Point(4, 32);
        tabPageGeneral.Name = "tabPageGeneral";
        tabPageGeneral.Padding = new Padding(3);
        tabPageGeneral.Size = new Size(100, 100);
        tabPageGeneral.TabIndex = 0;
        tabPageGeneral.Text = "General";
        tabPageGeneral.UseVisualStyleBackColor = true;
        gbMode.Controls.Add(mPA);
        gbMode.Controls.Add(mBO3);
        gbMode.Controls.Add(mFilter);
        gbMode.Location = new Point(16, 16);
        gbMode.Name = "gbMode";
        gbMode.Size = new Size(540, 124);
        gbMode.TabIndex = 0;
        gbMode.TabStop = false;
        gbMode.Text = "Operating mode";
        mPA.AutoSize = true;
        mPA.Location = new Point(20, 28);
        mPA.Name = "mPA";
        mPA.Size = new Size(104, 19);
        mPA.TabIndex = 0;
        mPA.Text = "Active port";
        mPA.UseVisualStyleBackColor = true;
        mBO3.AutoSize = true;
        mBO3.Location = new Point(20, 56);
        mBO3.Name = "mBO3";
        mBO3.Size = new Size(104, 19);
        mBO3.TabIndex = 1;
        mBO3.Text = "Best of 3";
        mBO3.UseVisualStyleBackColor = true;
        mFilter.AutoSize = true;
        mFilter.Location = new Point(20, 84);
        mFilter.Name = "mFilter";
        mFilter.Size = new Size(104, 19);
        mFilter.TabIndex = 2;
        mFilter.Text = "Filter and combine";
        mFilter.UseVisualStyleBackColor = true;
        gbTiming.Controls.Add(lblTPCO);
        gbTiming.Controls.Add(lblTPS);
        gbTiming.Controls.Add(T_PCO);
        gbTiming.Controls.Add(T_PS);
        gbTiming.Location = new Point(16, 156);
        gbTiming.Name = "gbTiming";
        gbTiming.Size = new Size(540, 108);
        gbTiming.TabIndex = 1;
        gbTiming.TabStop = false;
        gbTiming.Text = "Timing";
        lblTPCO.Location = new Point(20, 30);
        lblTPCO.Name = "lblTPCO";
        lblTPCO.Size = new Size(380, 23);
        lblTPCO.TabIndex = 0;
        lblTPCO.Text = "Minimum port change time";
        lblTPCO.TextAlign = ContentAlignment.MiddleLeft;
        lblTPS.Location = new Point(20, 66);
        lblTPS.Name = "lblTPS";
        lblTPS.Size = new Size(380, 23);
        lblTPS.TabIndex = 1;
        lblTPS.Text = "Silent port timeout";
        lblTPS.TextAlign = ContentAlignment.MiddleLeft;
        T_PCO.Location = new Point(424, 30);
        T_PCO.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        T_PCO.Name = "T_PCO";
        T_PCO.Size = new Size(96, 23);
        T_PCO.TabIndex = 2;
        T_PCO.TextAlign = HorizontalAlignment.Right;
        T_PS.Location = new Point(424, 66);
        T_PS.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        T_PS.Name = "T_PS";
        T_PS.Size = new Size(96, 23);
        T_PS.TabIndex = 3;
        T_PS.TextAlign = HorizontalAlignment.Right;

        tabPagePorts.Location = new Point(4, 32);
        tabPagePorts.Name = "tabPagePorts";
        tabPagePorts.Padding = new Padding(3);
        tabPagePorts.Size = new Size(100, 100);
        tabPagePorts.TabIndex = 1;
        tabPagePorts.Text = "Input ports";
        tabPagePorts.UseVisualStyleBackColor = true;
        tblPorts.ColumnCount = 4;
        tblPorts.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190F));
        tblPorts.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
        tblPorts.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
        tblPorts.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
        tblPorts.Controls.Add(lblPortHeader1, 1, 0);
        tblPorts.Controls.Add(lblPortHeader2, 2, 0);
        tblPorts.Controls.Add(lblPortHeader3, 3, 0);
        tblPorts.Controls.Add(lblABR, 0, 1);
        tblPorts.Controls.Add(cU1_ABR, 1, 1);
        tblPorts.Controls.Add(cU2_ABR, 2, 1);
        tblPorts.Controls.Add(cU3_ABR, 3, 1);
        tblPorts.Controls.Add(lblBR, 0, 2);
        tblPorts.Controls.Add(cU1_BR, 1, 2);
        tblPorts.Controls.Add(cU2_BR, 2, 2);
        tblPorts.Controls.Add(cU3_BR, 3, 2);
        tblPorts.Controls.Add(lblVCS, 0, 3);
        tblPorts.Controls.Add(cU1_VCS, 1, 3);
        tblPorts.Controls.Add(cU2_VCS, 2, 3);
        tblPorts.Controls.Add(cU3_VCS, 3, 3);
        tblPorts.Controls.Add(lblVSC, 0, 4);
        tblPorts.Controls.Add(cU1_VSC, 1, 4);
        tblPorts.Controls.Add(cU2_VSC, 2, 4);
        tblPorts.Controls.Add(cU3_VSC, 3, 4);
        tblPorts.Controls.Add(lblVCL, 0, 5);
        tblPorts.Controls.Add(cU1_VCL, 1, 5);
        tblPorts.Controls.Add(cU2_VCL, 2, 5);
        tblPorts.Controls.Add(cU3_VCL, 3, 5);
        tblPorts.Location = new Point(16, 16);
        tblPorts.Name = "tblPorts";
        tblPorts.RowCount = 6;
        tblPorts.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
        tblPorts.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
        tblPorts.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
        tblPorts.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
        tblPorts.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
        tblPorts.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
        tblPorts.Size = new Size(640, 220);
        tblPorts.TabIndex = 0;
        lblPortHeader1.Dock = DockStyle.Fill;
        lblPortHeader1.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        lblPortHeader1.ForeColor = Color.FromArgb(0, 74, 151);
        lblPortHeader1.Name = "lblPortHeader1";
        lblPortHeader1.TabIndex = 1;
        lblPortHeader1.Text = "Port 1";
        lblPortHeader1.TextAlign = ContentAlignment.MiddleCenter;
        lblPortHeader2.Dock = DockStyle.Fill;
        lblPortHeader2.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        lblPortHeader2.ForeColor = Color.FromArgb(0, 74, 151);
        lblPortHeader2.Name = "lblPortHeader2";
        lblPortHeader2.TabIndex = 2;
        lblPortHeader2.Text = "Port 2";
        lblPortHeader2.TextAlign = ContentAlignment.MiddleCenter;
        lblPortHeader3.Dock = DockStyle.Fill;
        lblPortHeader3.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        lblPortHeader3.ForeColor = Color.FromArgb(0, 74, 151);
        lblPortHeader3.Name = "lblPortHeader3";
        lblPortHeader3.TabIndex = 3;
        lblPortHeader3.Text = "Port 3";
        lblPortHeader3.TextAlign = ContentAlignment.MiddleCenter;
        lblABR.Dock = DockStyle.Fill;
        lblABR.Name = "lblABR";
        lblABR.TabIndex = 11;
        lblABR.Text = "Auto baud rate";
        lblABR.TextAlign = ContentAlignment.MiddleRight;
        cU1_ABR.Anchor = AnchorStyles.None;
        cU1_ABR.AutoSize = true;
        cU1_ABR.Name = "cU1_ABR";
        cU1_ABR.Size = new Size(15, 14);
        cU1_ABR.TabIndex = 24;
        cU1_ABR.UseVisualStyleBackColor = true;
        cU2_ABR.Anchor = AnchorStyles.None;
        cU2_ABR.AutoSize = true;
        cU2_ABR.Name = "cU2_ABR";
        cU2_ABR.Size = new Size(15, 14);
        cU2_ABR.TabIndex = 25;
        cU2_ABR.UseVisualStyleBackColor = true;
        cU3_ABR.Anchor = AnchorStyles.None;
        cU3_ABR.AutoSize = true;
        cU3_ABR.Name = "cU3_ABR";
        cU3_ABR.Size = new Size(15, 14);
        cU3_ABR.TabIndex = 26;
        cU3_ABR.UseVisualStyleBackColor = true;
        lblBR.Dock = DockStyle.Fill;
        lblBR.Name = "lblBR";
        lblBR.TabIndex = 12;
        lblBR.Text = "Baud rate (bps)";
        lblBR.TextAlign = ContentAlignment.MiddleRight;
        cU1_BR.Anchor = AnchorStyles.None;
        cU1_BR.Increment = new decimal(new int[] { 100, 0, 0, 0 });
        cU1_BR.Maximum = new decimal(new int[] { 6553500, 0, 0, 0 });
        cU1_BR.Name = "cU1_BR";
        cU1_BR.Size = new Size(110, 23);
        cU1_BR.TabIndex = 27;
        cU1_BR.TextAlign = HorizontalAlignment.Right;
        cU2_BR.Anchor = AnchorStyles.None;
        cU2_BR.Increment = new decimal(new int[] { 100, 0, 0, 0 });
        cU2_BR.Maximum = new decimal(new int[] { 6553500, 0, 0, 0 });
        cU2_BR.Name = "cU2_BR";
        cU2_BR.Size = new Size(110, 23);
        cU2_BR.TabIndex = 28;
        cU2_BR.TextAlign = HorizontalAlignment.Right;
        cU3_BR.Anchor = AnchorStyles.None;
        cU3_BR.Increment = new decimal(new int[] { 100, 0, 0, 0 });
        cU3_BR.Maximum = new decimal(new int[] { 6553500, 0, 0, 0 });
        cU3_BR.Name = "cU3_BR";
        cU3_BR.Size = new Size(110, 23);
        cU3_BR.TabIndex = 29;
        cU3_BR.TextAlign = HorizontalAlignment.Right;
        lblVCS.Dock = DockStyle.Fill;
        lblVCS.Name = "lblVCS";
        lblVCS.TabIndex = 13;
        lblVCS.Text = "Validate checksums";
        lblVCS.TextAlign = ContentAlignment.MiddleRight;
        cU1_VCS.Anchor = AnchorStyles.None;
        cU1_VCS.AutoSize = true;
        cU1_VCS.Name = "cU1_VCS";
        cU1_VCS.Size = new Size(15, 14);
        cU1_VCS.TabIndex = 30;
        cU1_VCS.UseVisualStyleBackColor = true;
        cU2_VCS.Anchor = AnchorStyles.None;
        cU2_VCS.AutoSize = true;
        cU2_VCS.Name = "cU2_VCS";
        cU2_VCS.Size = new Size(15, 14);
        cU2_VCS.TabIndex = 31;
        cU2_VCS.UseVisualStyleBackColor = true;
        cU3_VCS.Anchor = AnchorStyles.None;
        cU3_VCS.AutoSize = true;
        cU3_VCS.Name = "cU3_VCS";
        cU3_VCS.Size = new Size(15, 14);
        cU3_VCS.TabIndex = 32;
        cU3_VCS.UseVisualStyleBackColor = true;
        lblVSC.Dock = DockStyle.Fill;
        lblVSC.Name = "lblVSC";
        lblVSC.TabIndex = 14;
        lblVSC.Text = "Validate sentences";
        lblVSC.TextAlign = ContentAlignment.MiddleRight;
        cU1_VSC.Anchor = AnchorStyles.None;
        cU1_VSC.AutoSize = true;
        cU1_VSC.Name = "cU1_VSC";
        cU1_VSC.Size = new Size(15, 14);
        cU1_VSC.TabIndex = 33;
        cU1_VSC.UseVisualStyleBackColor = true;
        cU2_VSC.Anchor = AnchorStyles.None;
        cU2_VSC.AutoSize = true;
        cU2_VSC.Name = "cU2_VSC";
        cU2_VSC.Size = new Size(15, 14);
        cU2_VSC.TabIndex = 34;
        cU2_VSC.UseVisualStyleBackColor = true;
        cU3_VSC.Anchor = AnchorStyles.None;
        cU3_VSC.AutoSize = true;
        cU3_VSC.Name = "cU3_VSC";
        cU3_VSC.Size = new Size(15, 14);
        cU3_VSC.TabIndex = 35;
        cU3_VSC.UseVisualStyleBackColor = true;
        lblVCL.Dock = DockStyle.Fill;
        lblVCL.Name = "lblVCL";
        lblVCL.TabIndex = 15;
        lblVCL.Text = "Filter with list";
        lblVCL.TextAlign = ContentAlignment.MiddleRight;
        cU1_VCL.Anchor = AnchorStyles.None;
        cU1_VCL.AutoSize = true;
        cU1_VCL.Name = "cU1_VCL";
        cU1_VCL.Size = new Size(15, 14);
        cU1_VCL.TabIndex = 36;
        cU1_VCL.UseVisualStyleBackColor = true;
        cU2_VCL.Anchor = AnchorStyles.None;
        cU2_VCL.AutoSize = true;
        cU2_VCL.Name = "cU2_VCL";
        cU2_VCL.Size = new Size(15, 14);
        cU2_VCL.TabIndex = 37;
        cU2_VCL.UseVisualStyleBackColor = true;
        cU3_VCL.Anchor = AnchorStyles.None;
        cU3_VCL.AutoSize = true;
        cU3_VCL.Name = "cU3_VCL";
        cU3_VCL.Size = new Size(15, 14);
        cU3_VCL.TabIndex = 38;
        cU3_VCL.UseVisualStyleBackColor = true;
        lblSentences.AutoSize = true;
        lblSentences.Location = new Point(16, 254);
        lblSentences.Name = "lblSentences";
        lblSentences.Size = new Size(83, 15);
        lblSentences.TabIndex = 1;
        lblSentences.Text = "Valid sentences";
        lblSentencesHint.AutoSize = true;
        lblSentencesHint.ForeColor = Color.FromArgb(107, 114, 128);
        lblSentencesHint.Location = new Point(16, 276);
        lblSentencesHint.Name = "lblSentencesHint";
        lblSentencesHint.Size = new Size(118, 15);
        lblSentencesHint.TabIndex = 2;
        lblSentencesHint.Text = "(max. 100 characters)";
        cListaSentencias.Location = new Point(206, 250);
        cListaSentencias.MaxLength = 100;
        cListaSentencias.Multiline = true;
        cListaSentencias.Name = "cListaSentencias";
        cListaSentencias.ScrollBars = ScrollBars.Vertical;
        cListaSentencias.Size = new Size(450, 92);
        cListaSentencias.TabIndex = 3;
        tabConfig.Controls.Add(tabPageGeneral);
        tabConfig.Controls.Add(tabPagePorts);
        tabPageGeneral.Controls.Add(gbMode);
        tabPageGeneral.Controls.Add(gbTiming);
        tabPagePorts.Controls.Add(tblPorts);
        tabPagePorts.Controls.Add(lblSentences);
        tabPagePorts.Controls.Add(lblSentencesHint);
        tabPagePorts.Controls.Add(cListaSentencias);
        Controls.Add(pnlCenter);
        Controls.Add(pnlLeft);
        Controls.Add(pnlTop);
        Controls.Add(pnlBottom);
        Controls.Add(stsMain);
        Controls.Add(menuStrip1);
        mnuFileNew.Click += btnNewConfig_Click;
        btnNew.Click += btnNewConfig_Click;
        mnuFileOpen.Click += loadButton_Click;
        btnLoadFromFile.Click += loadButton_Click;
        mnuFileSave.Click += saveButton_Click;
        btnSaveToFile.Click += saveButton_Click;
        mnuFileSaveAs.Click += saveAsButton_Click;
        mnuFileExit.Click += MnuFileExit_Click;
        spanishToolStripMenuItem.Click += MnuLanguage_Click;
        englishToolStripMenuItem.Click += MnuLanguage_Click;
        mnuFileConnect.Click += MnuFileConnect_Click;
        buttonConnect.Click += MnuFileConnect_Click;
        mnuFileDisConnect.Click += MnuFileDisConnect_Click;
        buttonDisconnect.Click += MnuFileDisConnect_Click;
        mnuFileSettings.Click += MnuFileSettings_Click;
        buttonSettings.Click += MnuFileSettings_Click;
        showHelpPanelToolStripMenuItem.Click += MnuHelpShowPanel_Click;
        acercaDeToolStripMenuItem.Click += btnAbout_Click;
        btnAbout.Click += btnAbout_Click;
        btnReadFromDevice.Click += btnReadFromDevice_Click;
        btnSendConfigToDevice.Click += btnWriteAllToDevice;
        btnDeviceSaveConfigEEPROM.Click += btnDeviceSaveConfigEEPROM_Click;
        bttnShowCounters.Click += bttnShowCounters_Click;
        mPA.Click += mPA_Clicked;
        mBO3.Click += mBO3_Clicked;
        mFilter.Click += mFilter_Clicked;
        T_PCO.ValueChanged += OnConfigurationChanged;
        T_PS.ValueChanged += OnConfigurationChanged;
        cU1_BR.ValueChanged += OnConfigurationChanged;
        cU2_BR.ValueChanged += OnConfigurationChanged;
        cU3_BR.ValueChanged += OnConfigurationChanged;
        cU1_ABR.CheckedChanged += OnConfigurationChanged;
        cU1_VCS.CheckedChanged += OnConfigurationChanged;
        cU1_VSC.CheckedChanged += OnConfigurationChanged;
        cU1_VCL.CheckedChanged += OnConfigurationChanged;
        cU2_ABR.CheckedChanged += OnConfigurationChanged;
        cU2_VCS.CheckedChanged += OnConfigurationChanged;
        cU2_VSC.CheckedChanged += OnConfigurationChanged;
        cU2_VCL.CheckedChanged += OnConfigurationChanged;
        cU3_ABR.CheckedChanged += OnConfigurationChanged;
        cU3_VCS.CheckedChanged += OnConfigurationChanged;
        cU3_VSC.CheckedChanged += OnConfigurationChanged;
        cU3_VCL.CheckedChanged += OnConfigurationChanged;
        cListaSentencias.TextChanged += OnConfigurationChanged;
        tblPorts.ResumeLayout(false);
        tabPagePorts.ResumeLayout(false);
        gbTiming.ResumeLayout(false);
        gbMode.ResumeLayout(false);
        tabPageGeneral.ResumeLayout(false);
        tabConfig.ResumeLayout(false);
        pnlCenter.ResumeLayout(false);
        flowCommands.ResumeLayout(false);
        gbOnlineCommands.ResumeLayout(false);
        pnlConnection.ResumeLayout(false);
        pnlBottom.ResumeLayout(false);
        stsMain.ResumeLayout(false);
        stsMain.PerformLayout();
        menuStrip1.ResumeLayout(false);
        menuStrip1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    // Forwards the interface call to Form.Close, so a host-requested close still goes through
    // OnFormClosing and its unsaved-changes prompt.
    void IConfigurationForm.Close() => base.Close();
}
