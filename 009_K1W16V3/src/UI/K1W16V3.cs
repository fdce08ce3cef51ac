/*
 * Edits one device's configuration through a view model. The constructor builds the controls, the
 * firmware menu and the help texts, and hands the shared controls to a module shell.
 * SetCommunicator must then run before the form loads: it creates the MainViewModel that Load and
 * every handler use, and it binds the general controls. Each data control is bound by WinForms
 * data binding to a named parameter of _viewModel.CurrentConfig. The channel combo boxes and tab
 * switches rebind the same controls to other parameter keys and change which parameters are polled
 * live. _isLoading stops rebinding from marking edits, and _isDirty plus a trailing "*" in the
 * title track unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using K1W16V3.MainViewModelNS;
using K1W16V3.Persistence;
using K1W16V3.Firmware;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using EvtenexConf.Core.Firmware;

namespace K1W16V3.UI
{
    [ConfigurationPlugin(new ushort[] { 4609 }, VersionsMember = nameof(KnownVersions),
                         Glyph = DeviceGlyph.Monitor)]
    public partial class K1W16V3 : Form, IConfigurationForm
    {
        // Created only in SetCommunicator, so it is null from construction until that call.
        private MainViewModel _viewModel;
        // While it is active, live polling covers what K1W16Live marks as polled instead of the
        // per-tab sets.
        private LiveTabsHost? _live;
        private IModbusCommunicator _communicator;
        private ISettingsService _settingsService;
        // Set by user edits and firmware switches. Cleared after a successful save or when
        // CurrentConfig is replaced. The shell reads it on closing and on a language switch.
        private bool _isDirty = false;
        // True while bindings are being rebuilt. Values that the bindings push into controls then
        // neither mark the form dirty nor start a channel rebind.
        private bool _isLoading = false;
        private string _currentFilePath;
        // Set just before LanguageChanged is raised, and passed to the shell when the form later
        // closes.
        private bool _isReloadingForLanguage = false;
        private ModuleShell _shell;
        private HelpPanelManager _helpPanelManager;
        // Created in code by BuildFirmwareMenu rather than by the designer.
        private ToolStripMenuItem firmwareToolStripMenuItem;

        // The attribute names this method through VersionsMember. Union drops duplicates, so a
        // fixed SID that the catalog also lists appears only once.
        public static ushort[] KnownVersions()
            => FirmwareCatalog.AllKnownSids()
                 .Union(new ushort[] { 837, 838, 839, 848 })
                 .ToArray();

        // Matches the device type given in the ConfigurationPlugin attribute.
        public ushort[] SupportedDeviceTypes => new ushort[] { 4609 };
        public ushort[] SupportedVersions => KnownVersions();

        // The order matters. InitializeComponent creates the controls used by every later step,
        // and the help manager must exist before RegisterHelpStrings. The communicator is not
        // known yet, so nothing here may touch _communicator or _viewModel directly.
        public K1W16V3()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it looks up the Help menu item to insert
            // before it.
            BuildFirmwareMenu();

            // Help-panel wiring
            _helpPanelManager = new HelpPanelManager(this);

            RegisterHelpStrings();
            // Going through the property sets the file label to the "new file" caption.
            this.CurrentFilePath = null;
            EvtenexTheme.Apply(this);
            btnAbout.Image = EvtenexConf.Core.Properties.Resources.icons8_info_popup_32;
            btnNew.Image = EvtenexConf.Core.Properties.Resources.icons8_new_file_32;
            this.btnSaveToFile.Image = EvtenexConf.Core.Properties.Resources.icons8_save_32;
            this.btnLoadFromFile.Image = EvtenexConf.Core.Properties.Resources.icons8_opened_folder_32;
            this.buttonConnect.Image = EvtenexConf.Core.Properties.Resources.icons8_connected_32;
            this.buttonDisconnect.Image = EvtenexConf.Core.Properties.Resources.icons8_disconnected_32;
            this.buttonSettings.Image = EvtenexConf.Core.Properties.Resources.icons8_settings_32;
            this.btnReadFromDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_import_32;
            this.btnSendConfigToDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_export_32;
            // The live builder gets a lambda rather than the view model itself, because _viewModel
            // is still null here and is read only when the lambda runs.
            _live = LiveTabsHost.Attach(tabConfig, K1W16Live.Build(() => this._viewModel));
            AttachShell();

        }

        private void AttachShell()
        {
            // The shell takes over the shared chrome. The listed labels are handed over to be
            // hidden, and the progress bar is found by name anywhere in the control tree (null if
            // absent).
            _shell = ModuleShell.Attach(this, new ModuleShellParts
            {
                Menu = menuStrip1,
                Status = stsMain,
                Tabs = tabConfig,
                NewButton = btnNew,
                OpenButton = btnLoadFromFile,
                SaveButton = btnSaveToFile,
                AboutButton = btnAbout,
                FileCaption = label9,
                FileName = lblCurrentFile,
                ConnectButton = buttonConnect,
                DisconnectButton = buttonDisconnect,
                SettingsButton = buttonSettings,
                LiveCheck = cbLiveUpdate,
                CommandGroup = gbLiveCommands,
                Progress = Controls.Find("progressBar1", true).FirstOrDefault() as ProgressBar,
                // Old plugin-private labels showing the module's own BID and SID.
                Hidden = new Control[] { lblSID, lblBID, Ind_SID, Ind_BID },
                LegacyStatusGroup = null,
                Glyph = EvtenexConf.Core.DeviceGlyph.Monitor
            });
            // Returns at once at this point, because _communicator is not set yet. SetCommunicator
            // calls it again.
            UpdateDeviceBadge();
        }

        // Looks up "Help_" plus the control name in the Strings resources for the current Strings
        // culture. For example, nudGralMBAddress reads Help_nudGralMBAddress. It returns "" for an
        // empty name, a missing resource manager or a missing key.
        private static string GetHelp(string controlName)
        {
            if (string.IsNullOrEmpty(controlName)) return "";
            return Strings.ResourceManager?.GetString("Help_" + controlName, Strings.Culture) ?? "";
        }

        // Buttons, the tab control and the indicator labels are registered by hand, because the
        // recursive scan below only picks up input controls.
        private void RegisterHelpStrings()
        {
            _helpPanelManager.SetHelp(btnSendConfigToDevice, GetHelp("btnSendConfigToDevice"));
            _helpPanelManager.SetHelp(btnReadFromDevice, GetHelp("btnReadFromDevice"));
            _helpPanelManager.SetHelp(buttonConnect, GetHelp("buttonConnect"));
            _helpPanelManager.SetHelp(buttonDisconnect, GetHelp("buttonDisconnect"));
            _helpPanelManager.SetHelp(buttonSettings, GetHelp("buttonSettings"));
            _helpPanelManager.SetHelp(btnAbout, GetHelp("btnAbout"));
            _helpPanelManager.SetHelp(btnNew, GetHelp("btnNew"));
            _helpPanelManager.SetHelp(btnLoadFromFile, GetHelp("btnLoadFromFile"));
            _helpPanelManager.SetHelp(btnSaveToFile, GetHelp("btnSaveToFile"));
            _helpPanelManager.SetHelp(tabConfig, GetHelp("tabConfig"));
            _helpPanelManager.SetHelp(Ind_BID, GetHelp("Ind_BID"));
            _helpPanelManager.SetHelp(Ind_SID, GetHelp("Ind_SID"));
            // Starts at the form, so the scan reaches controls nested in tab pages and group
            // boxes.
            RegisterHelpForDataControls(this);
        }

        // Data-entry controls pick up their help text by control name.
        private void RegisterHelpForDataControls(Control parent)
        {
            // Every child is descended into, even when it gets no help itself. This is what lets
            // the scan reach inputs inside containers.
            foreach (Control child in parent.Controls)
            {
                // A control with no help resource is skipped, so the help panel shows nothing for
                // it.
                string help = GetHelp(child.Name);
                if (!string.IsNullOrEmpty(help) &&
                    (child is NumericUpDown || child is ComboBox || child is CheckBox || child is TextBox))
                {
                    _helpPanelManager.SetHelp(child, help);
                }
                RegisterHelpForDataControls(child);
            }
        }

        // Toggles the help panel and keeps the menu check mark in step with it.
        private void MnuHelpShowPanel_Click(object sender, EventArgs e)
        {
            _helpPanelManager.Enabled = !_helpPanelManager.Enabled;
            showHelpPanelToolStripMenuItem.Checked = _helpPanelManager.Enabled;
        }

        // The shell's device badge shows online state, SID, BID, module name, detected firmware
        // label and status text.
        private void UpdateDeviceBadge()
        {
            if (_communicator == null || _shell == null) return;
            // The view model's IsOnline wins once it exists. Before that, the communicator's own
            // connection status is used.
            bool online = _viewModel?.IsOnline ?? _communicator.GetConnectionStatus();
            ushort bid = _communicator.GetBID();
            _shell.SetDevice(online, _communicator.GetSID(),
                bid, "K1W16",
                online ? _viewModel?.DetectedVersion?.Label : null,
                _communicator.GetStatusString());
        }

        // Controls the active firmware has no parameter for, kept so they can be re-enabled.
        private readonly System.Collections.Generic.HashSet<System.Windows.Forms.Control> _disabledByFirmware
            = new System.Collections.Generic.HashSet<System.Windows.Forms.Control>();

        // A control the active firmware has no register for: disabled, never hidden.
        // It is kept so it can be restored when that firmware is selected again.
        private void SetPresence(Control c, bool present)
        {
            if (!present)
            {
                // Only controls that this method disables are recorded. A control that was already
                // disabled for another reason is not recorded, so it is not re-enabled later.
                // On Mono a modal box disables the form (rebinding can run under it), so a control whose parent
                // is disabled counts as enabled here.
                if (c.Enabled || c.Parent?.Enabled == false) { c.Enabled = false; _disabledByFirmware.Add(c); }
                return;
            }
            // Remove succeeds only for controls this method disabled itself. For example, a
            // control disabled under one firmware is re-enabled when a firmware that has its
            // parameter is bound.
            if (_disabledByFirmware.Remove(c)) c.Enabled = true;
        }

        // Adds a Firmware menu with one item per catalog version, in the reverse of catalog order.
        // Each item's Tag holds the version Id string, which the click handler and the check-mark
        // update read back.
        private void BuildFirmwareMenu()
        {
            firmwareToolStripMenuItem = new ToolStripMenuItem(Strings.MenuFirmware) { Name = "firmwareToolStripMenuItem" };
            foreach (var v in FirmwareCatalog.Versions.Reverse())
            {
                var item = new ToolStripMenuItem(v.ToString()) { Tag = v.Id, ToolTipText = string.Join(", ", v.Folders) };
                item.Click += MnuFirmware_Click;
                firmwareToolStripMenuItem.DropDownItems.Add(item);
            }
            int i = menuStrip1.Items.IndexOf(ayudaToolStripMenuItem);
            // IndexOf gives -1 when the Help menu is absent, and the menu is then appended at the
            // end.
            menuStrip1.Items.Insert(i < 0 ? menuStrip1.Items.Count : i, firmwareToolStripMenuItem);
        }

        // Checks the item of the target version. It appends the "detected" suffix to the item
        // whose version matches the device SID, and only while online. SID 0 is used offline.
        private void UpdateFirmwareMenuChecks()
        {
            if (firmwareToolStripMenuItem == null) return;
            var target = _viewModel?.TargetVersion;
            ushort sid = _viewModel != null && _viewModel.IsOnline ? _viewModel.FirmwareSID : (ushort)0;
            foreach (ToolStripMenuItem it in firmwareToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
            {
                // Items whose Tag is not a string, or whose Id is no longer in the catalog, are
                // left as they are.
                if (!(it.Tag is string id)) continue;
                var v = FirmwareCatalog.ById(id);
                if (v == null) continue;
                it.Checked = target != null && target.Id == id;
                // The text is rebuilt from the version each time, so the suffix never piles up
                // across calls.
                it.Text = v + (v.MatchesSid(sid) ? Strings.FirmwareDetectedSuffix : "");
            }
        }

        // Localized captions for the migration summary, shared by the firmware switch and the file
        // load.
        private static MigrationResult.SummaryLabels MigrationLabels() => new MigrationResult.SummaryLabels
        {
            Migrated = Strings.FirmwareMigratedLabel,
            Dropped = Strings.FirmwareDroppedLabel,
            Defaulted = Strings.FirmwareDefaultedLabel,
            Failed = Strings.FirmwareFailedLabel,
            More = Strings.FirmwareMoreLabel
        };



        // After a firmware switch: refresh the live list and menu, and flag the configuration as changed.
        private void MarkDirtyAfterRebind()
        {
            // BeginInvoke runs this after the current message finishes. A CurrentConfig update
            // raised during the switch, which clears _isDirty, therefore cannot undo this mark.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || Disposing) return;
                UpdateLiveParameterList();
                UpdateFirmwareMenuChecks();
                _isDirty = true;
                // Guards against a second "*" when the title is already marked.
                if (!this.Text.EndsWith("*")) this.Text += "*";
            }));
        }

        // Switches the configuration's target firmware. The view model migrates the parameters and
        // reports what was migrated, dropped, defaulted or failed.
        private void MnuFirmware_Click(object sender, EventArgs e)
        {
            // Does nothing before SetCommunicator, or for a sender or Tag of an unexpected type.
            if (_viewModel == null || !(sender is ToolStripMenuItem it) || !(it.Tag is string id)) return;
            var v = FirmwareCatalog.ById(id);
            if (v == null) return;
            // Picking the version that is already the target only refreshes the check marks, and
            // no migration runs.
            if (id == _viewModel.TargetVersion.Id) { UpdateFirmwareMenuChecks(); return; }

            if (MessageBox.Show(string.Format(Strings.FirmwareSwitchConfirmMessage, v.Label), Strings.FirmwareSwitchTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // The result describes the migration, and HasLosses picks a warning icon instead of an
            // information icon.
            var result = _viewModel.SelectFirmwareVersion(id);
            MarkDirtyAfterRebind();
            MessageBox.Show(result.ToSummary(MigrationLabels()), Strings.FirmwareMigrationTitle,
                MessageBoxButtons.OK, result.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }

        // The path of the file the configuration was last loaded from or saved to, or null for an
        // unsaved configuration.
        private string CurrentFilePath
        {
            get => _currentFilePath;
            set
            {
                _currentFilePath = value;
                // An empty or null path shows the "new file" text. Otherwise only the file name is
                // shown: a path ending in plant.cfg shows "plant.cfg".
                lblCurrentFile.Text = string.IsNullOrEmpty(_currentFilePath) ? ChromeText.Get("NewFile") : System.IO.Path.GetFileName(_currentFilePath);
            }
        }
        // Relies on SetCommunicator having already run, because _viewModel is used immediately.
        // Everything runs with _isLoading set, so the default values and selections pushed into
        // controls neither mark the form dirty nor trigger the channel handlers.
        private async void K1W16V3_Load(object sender, EventArgs e)
        {
            try
            {
                _isLoading = true;
                // The form may close during this await, and the check below stops work on a
                // disposed form.
                await _viewModel.LoadConfigurationAsync("default_config.json");
                if (IsDisposed || Disposing) return;

                // These set off the channel handlers, which return early because _isLoading is
                // true. BindAllTabsToDefault then binds channel 0 explicitly.
                cb1WSelectedChannel.SelectedIndex = 0;
                cbAnaSelectedChannel.SelectedIndex = 0;
                cbDigitalSelectedChannel.SelectedIndex = 0;
                tabConfig.SelectedIndex = 0;

                // Binds channel 0 of each tab directly, rather than reading the combo boxes.
                BindAllTabsToDefault();

                UpdateUiForConnectionStatus();
                UpdateLiveParameterList();
            }
            finally
            {
                // Not reset on a disposed form, where nothing is left to guard.
                if (!IsDisposed && !Disposing)
                    _isLoading = false;
            }
        }

        // Must run after the constructor, because it uses _shell. It must also run before Load,
        // which needs the view model created here.
        public void SetCommunicator(IModbusCommunicator communicator, ISettingsService settingsService, IKUIService uiService)
        {
            _communicator = communicator;
            _settingsService = settingsService;
            // The firmware-update target values are passed through as given. The callback makes
            // the view model re-read the detected firmware after an update.
            _shell.EnableFirmwareUpdate(communicator, new FirmwareUpdateTarget
            {
                DeviceName = "K1W16", Bids = new[] { (ushort)4609 }, Mcu = "PIC18F46K22",
                EntryRegister = 0x000B, EntryValue = 0x0055
            }, () => _viewModel?.RefreshDetectedFirmware(true));

            var persistenceService = new JsonFilePersistenceService();
            // The device SID is read from the communicator once, when the view model is created.
            _viewModel = new MainViewModel(persistenceService, _communicator, uiService, _communicator.GetSID());

            // Subscribed before binding, so that later CurrentConfig, IsOnline and firmware
            // changes reach the form.
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            // Before Load the channel combo boxes have no selection (index -1), so this binds only
            // the general controls.
            BindControlsToViewModel();
            UpdateUiForConnectionStatus();
            // Needs _settingsService, which is assigned above.
            UpdateLanguageCheckmark();
            UpdateFirmwareMenuChecks();
            UpdateDeviceBadge();
        }

        // The shell decides whether closing may go ahead, asking to save through SaveOnClose when
        // the form is dirty. It returns false when the view model should be kept.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (IsDisposed || Disposing)
            {
                // The form is already gone: there is nothing left to close.
                return;
            }
            if (!_shell.HandleClosing(e, _isDirty, _isReloadingForLanguage, SaveOnClose))
            {
                base.OnFormClosing(e);
                return;
            }

            // Unsubscribing before Dispose keeps property changes raised during disposal from
            // reaching a closing form.
            if (_viewModel != null) _viewModel.PropertyChanged -= ViewModel_PropertyChanged;

            _viewModel?.Dispose();
            base.OnFormClosing(e);
        }

        // Passed to the shell as its save callback. With no view model there is nothing to save,
        // so it reports success.
        private bool SaveOnClose()
        {
            if (_viewModel == null) return true;
            var path = CurrentFilePath;
            bool ok = _shell.SaveOnClose(ref path, p => _viewModel.SaveConfigurationAsync(p),
                                         Strings.FileFilter, Strings.SaveConfigTitle);
            // The remembered path and the clean state change only when the save succeeded. The shell
            // may have asked for a new path.
            if (ok) { CurrentFilePath = path; _isDirty = false; this.Text = this.Text.TrimEnd('*'); }
            return ok;
        }

        // On failure the success message is ignored and a generic failure box is shown. The title
        // defaults to the "command sent" title.
        private void ShowCommandResult(bool ok, string successMessage, string title = null)
        {
            if (ok)
                MessageBox.Show(this, successMessage, title ?? Strings.CommandSentTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(this, ChromeText.Get("CommandFailed"), Strings.CommandFailedTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Shows the text in the shell's info area for 2.5 seconds, then clears it, unless the form
        // has been disposed meanwhile.
        private async Task FlashInfoAsync(string text)
        {
            _shell.SetInfo(text);
            await Task.Delay(2500);
            if (!IsDisposed) _shell.SetInfo(null);
        }





        // The designer wires this to the change event of every editable configuration control. It
        // marks the form dirty only for user edits, not while bindings are being rebuilt.
        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            // Checking _isDirty first keeps the title to a single trailing "*".
            if (!_isDirty)
            {
                _isDirty = true;
                this.Text += "*";
            }
        }

        // The refresh interval is read back after the settings dialog, so a changed value reaches
        // the view model.
        private void MnuFileSettings_Click(object sender, EventArgs e)
        {
            _viewModel.OpenSettings();
            _viewModel.SetRefreshrate(_communicator.GetRefreshInterval());
        }

        // Both an exception and a failed open that throws nothing end in a message box, with error
        // and warning icons respectively.
        private async void MnuFileConnect_Click(object sender, EventArgs e)
        {
            try
            {
                await _viewModel.ConnectAsync();
                // ConnectAsync reports a failed open by leaving the comms non-connected, not by
                // throwing, so a catch alone shows nothing. Say so explicitly.
                if (_communicator != null && !_communicator.GetConnectionStatus())
                    MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()),
                        ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), ex.Message),
                    ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Errors from disconnecting are shown, not rethrown, because this is an async void
        // handler.
        private async void MnuFileDisConnect_Click(object sender, EventArgs e)
        {
            try
            {
                await _viewModel.DisconnectAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void MnuFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            EvtenexConf.Core.AboutDialog.ShowAbout(this, "Evtenex K1W16", null);
        }



        // Needs a connection. After optional confirmations it writes every parameter with
        // progress, then asks the device to store them in EEPROM.
        private async void btnWriteAllToDevice(object sender, EventArgs e)
        {
            if (_viewModel.IsOnline)
            {
                // Asks only when the configuration targets a firmware other than the detected one.
                // Answering No cancels the write.
                if (_viewModel.IsTargetMismatch &&
                    MessageBox.Show(string.Format(Strings.FirmwareMismatchWriteMessage, _viewModel.DetectedVersion.Label, _viewModel.TargetVersion.Label),
                        Strings.FirmwareSwitchTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
                if (MessageBox.Show(Strings.WriteConfirmMessage, Strings.WriteConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    progressBar1.Visible = true;
                    progressBar1.Value = 0;
                    // Progress<int> created on the UI thread posts its callbacks back to that
                    // thread, so setting progressBar1.Value from it is allowed.
                    var progress = new Progress<int>(percent =>
                    {
                        progressBar1.Value = percent;
                    });

                    try
                    {
                        bool written = await _viewModel.WriteAllToDeviceAsync(_viewModel.PollingToken, progress);
                        // Forces a full bar even if the last report was below 100.
                        progressBar1.Value = 100;

                        // Written values are committed to device EEPROM only after every block was
                        // written; both results decide which message is shown.
                        var eepromok = written && await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken);
                        // The && short-circuits: when writing failed, no EEPROM save is attempted
                        // and the failure message is shown.
                        ShowCommandResult(eepromok, Strings.WriteSuccessMessage, Strings.WriteToDeviceTitle);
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
                        // The bar is hidden in every outcome, including cancellation, which shows
                        // no message.
                        progressBar1.Visible = false;
                    }
                }

            }
            else
            {
                MessageBox.Show(Strings.OfflineWriteError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // Replaces the configuration with the values read from the device, after a connection
        // check and a confirmation.
        private async void btnReadFromDevice_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineReadError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show(Strings.ReadConfirmMessage, Strings.ReadConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                progressBar1.Visible = true;
                progressBar1.Value = 0;
                var progress = new Progress<int>(percent =>
                {
                    progressBar1.Value = percent;
                });

                try
                {
                    // Cleared before reading, so values from the device are not later saved
                    // silently over the previous file; Save will ask for a name.
                    CurrentFilePath = null;
                    await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken, progress);
                    progressBar1.Value = 100;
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

        // After confirmation, the file path is forgotten and the view model resets the
        // configuration to defaults.
        private void btnNewConfig_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.NewConfigConfirmMessage, Strings.NewConfigConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                CurrentFilePath = null;
                _viewModel.ResetConfigurationToDefaults();
                MessageBox.Show(Strings.NewConfigCompleteMessage, Strings.NewConfigCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        // Without a remembered path this behaves as Save As.
        private async void saveButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CurrentFilePath))
            {
                await SaveConfigurationAsAsync();
            }
            else
            {
                await SaveConfigurationAsync(CurrentFilePath);
            }
        }

        private async void saveAsButton_Click(object sender, EventArgs e)
        {
            await SaveConfigurationAsAsync();
        }

        // With DefaultExt "cfg" and AddExtension, a name typed as "plant" is saved as "plant.cfg".
        private async Task SaveConfigurationAsAsync()
        {
            using (var saveDialog = new SaveFileDialog
            {
                Filter = Strings.FileFilter,
                Title = Strings.SaveConfigTitle,
                DefaultExt = "cfg",
                AddExtension = true
            })
            {
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // The path is set before the save runs, so it holds the chosen name even when
                    // the save then fails.
                    this.CurrentFilePath = saveDialog.FileName;
                    await SaveConfigurationAsync(this.CurrentFilePath);
                }
            }
        }

        // _isDirty and the "*" are cleared only when the save completes. Errors are shown here and
        // not rethrown, so callers go on either way.
        private async Task SaveConfigurationAsync(string filePath)
        {
            try
            {
                await _viewModel.SaveConfigurationAsync(filePath);
                _isDirty = false;
                this.Text = this.Text.TrimEnd('*');
                MessageBox.Show(Strings.SaveSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // The file path is remembered and success reported only after the view model has loaded
        // the file.
        private async void loadButton_Click(object sender, EventArgs e)
        {
            var openDialog = new OpenFileDialog { Filter = Strings.FileFilter, Title = Strings.OpenConfigTitle, CheckFileExists = true };
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    await _viewModel.LoadConfigurationAsync(openDialog.FileName);
                    // The path is set after the load, so a failed load keeps the previous one.
                    this.CurrentFilePath = openDialog.FileName;
                    MessageBox.Show(Strings.LoadSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // Migration left an account behind: say so rather than loading it silently.
                    var fileVersion = _viewModel.LastLoadedFileVersion;
                    var migration = _viewModel.LastMigration;
                    // Shown when a migration happened and either it lost something or the file's
                    // version string differs from the loaded configuration's version. For example,
                    // a file version "1.2" loaded as "1.3" shows the message even without losses.
                    if (migration != null && (migration.HasLosses || (!string.IsNullOrEmpty(fileVersion) && fileVersion != _viewModel.CurrentConfig.Version)))
                        MessageBox.Show(string.Format(Strings.FirmwareFileMigratedMessage, fileVersion, _viewModel.TargetVersion.Label)
                            + "\n\n" + migration.ToSummary(MigrationLabels()), Strings.FirmwareMigrationTitle,
                            MessageBoxButtons.OK, migration.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Each device command follows the same pattern: confirm, await a bool from the view model,
        // then show success or failure. Cancellation is silent.
        private async void btnDeviceForceDefaults_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.ReadDefaultsConfirmMessage, Strings.ReadDefaultsConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    ShowCommandResult(await _viewModel.ReadConfigurationDefaultsAsync(_viewModel.PollingToken), Strings.ReadDefaultsSuccess);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Makes the device read its configuration from EEPROM, using the shared command pattern.
        private async void btnDeviceReadConfigEEPROM_click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.ReadEepromConfirmMessage, Strings.ReadEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    ShowCommandResult(await _viewModel.ReadConfigurationEEPROMAsync(_viewModel.PollingToken), Strings.ReadEepromSuccess);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Stores the device's current configuration in its EEPROM.
        private async void btnDeviceSaveConfigEEPROM_click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.SaveEepromConfirmMessage, Strings.SaveEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    ShowCommandResult(await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken), Strings.SaveEepromSuccess);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Live updates are switched off and the checkbox cleared first, so no polling talks to the
        // device while it restarts.
        private async void btnDeviceReset_click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.ResetDeviceConfirmMessage, Strings.ResetDeviceConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                _viewModel.SetLiveUpdateStatus(false);
                cbLiveUpdate.Checked = false;
                // Refreshes the live group boxes, which follow the now-unchecked live checkbox.
                UpdateUiForConnectionStatus();
                try
                {
                    // A successful reset shows no message box, only the shell's busy state for 5
                    // seconds.
                    if (await _viewModel.ResetDeviceAsync(_viewModel.PollingToken))
                    {
                        // The reset drops the device off the bus; give it time to come back.
                        _shell.SetBusy(true, ChromeText.Get("Restarting"));
                        try { await Task.Delay(5000); } finally { if (!IsDisposed) _shell.SetBusy(false); }
                    }
                    else
                    {
                        // Only the failure box is shown here; the success text passed in is never
                        // displayed.
                        ShowCommandResult(false, Strings.ResetDeviceSuccess);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Success is shown briefly in the info area rather than in a message box. A failed ACK
        // shows the generic failure box.
        private async void btnDeviceACK_click(object sender, EventArgs e)
        {
            UpdateUiForConnectionStatus();
            try
            {
                if (await _viewModel.ACKDeviceAsync(_viewModel.PollingToken))
                    await FlashInfoAsync(ChromeText.Get("CommandSent"));
                else
                    ShowCommandResult(false, "");
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Writes the device EEPROM to a hex file with progress. Live polling is paused for the
        // duration and restored afterwards.
        private async void btnBackupEEPROMToHex_Click(object sender, EventArgs e)
        {
            using (var saveDialog = new SaveFileDialog
            {
                Filter = Strings.EepromHexFilter,
                Title = Strings.EepromBackupTitle
            })
            {
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // The progress callbacks run on the UI thread, for the same reason as in the
                    // write handler.
                    var progress = new Progress<int>(value => { progressBar1.Value = value; });
                    progressBar1.Value = 0;
                    progressBar1.Visible = true;
                    try
                    {
                        // Pause live polling so its reads do not interleave with the EEPROM reads.
                        _viewModel.SetLiveUpdateStatus(false);

                        await _viewModel.BackupEepromToHexAsync(saveDialog.FileName, progress, _viewModel.PollingToken);

                        MessageBox.Show(Strings.EepromBackupSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.EepromBackupErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        progressBar1.Visible = false;
                        // Polling follows the checkbox again, whether the backup succeeded or not.
                        if (!IsDisposed) _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
                    }
                }
            }
        }

        // Writes a hex file back into the device EEPROM. Polling is paused and then restored from
        // the checkbox, as in the backup.
        private async void btnRestoreEEPROMFromHex_Click(object sender, EventArgs e)
        {
            using (var openDialog = new OpenFileDialog
            {
                Filter = Strings.EepromHexFilter,
                Title = Strings.EepromRestoreTitle
            })
            {
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    var progress = new Progress<int>(value => { progressBar1.Value = value; });
                    progressBar1.Value = 0;
                    progressBar1.Visible = true;
                    try
                    {
                        // Stops live reads from interleaving with the EEPROM writes.
                        _viewModel.SetLiveUpdateStatus(false);

                        await _viewModel.RestoreEepromFromHexAsync(openDialog.FileName, progress, _viewModel.PollingToken);

                        MessageBox.Show(Strings.EepromRestoreSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.EepromRestoreErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        progressBar1.Visible = false;
                        // Polling is restored in every outcome, unless the form has been disposed.
                        if (!IsDisposed) _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
                    }
                }
            }
        }

        // Only "en-US" and "es-UY" are recognized; any other stored culture leaves both items
        // unchecked.
        private void UpdateLanguageCheckmark()
        {
            var language = _settingsService.UserLanguage;
            englishToolStripMenuItem.Checked = (language == "en-US");
            spanishToolStripMenuItem.Checked = (language == "es-UY");
        }

        private void MnuLanguage_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem clickedItem)) return;
            // An item other than the two language items gives an empty culture string.
            string newCulture = (clickedItem == englishToolStripMenuItem) ? "en-US" : (clickedItem == spanishToolStripMenuItem) ? "es-UY" : "";
            // Before raising LanguageChanged, the callback sets _isReloadingForLanguage, so a
            // later OnFormClosing passes that state to the shell. When the shell does not switch,
            // the check marks are restored to the stored language.
            if (!_shell.SwitchLanguage(newCulture, _isDirty, _settingsService,
                    () => { _isReloadingForLanguage = true; LanguageChanged?.Invoke(this, EventArgs.Empty); }))
                UpdateLanguageCheckmark();
        }

        // Raised from the language-switch callback once the shell accepts the new culture.
        public event EventHandler LanguageChanged;

        // Used by Load, where the combo boxes have just been set to 0. It binds channel 0 without
        // reading them.
        private void BindAllTabsToDefault()
        {
            BindGeneralControls();
            Bind1WireControlsToChannel(0);
            BindAnalogControlsToChannel(0);
            BindDigitalControlsToChannel(0);
        }

        // Rebinds every tab to its current selection. A combo box with no selection (-1) leaves
        // that tab's controls bound as they were.
        private void BindControlsToViewModel()
        {
            BindGeneralControls();
            if (cb1WSelectedChannel.SelectedIndex > -1) Bind1WireControlsToChannel(cb1WSelectedChannel.SelectedIndex);
            if (cbAnaSelectedChannel.SelectedIndex > -1) BindAnalogControlsToChannel(cbAnaSelectedChannel.SelectedIndex);
            if (cbDigitalSelectedChannel.SelectedIndex > -1) BindDigitalControlsToChannel(cbDigitalSelectedChannel.SelectedIndex);

        }

        // Rebinds the 1-Wire controls to one channel. The zero-based index becomes a one-based
        // key, so index 3 binds keys such as "1W_Ch4_Name". Each bind first clears the control's
        // previous binding.
        private void Bind1WireControlsToChannel(int channelIndex)
        {
            int channelNum = channelIndex + 1;

            BindControl(tb1WName, "Text", $"1W_Ch{channelNum}_Name");
            BindControl(cb1WEnabled, "Checked", $"1W_Ch{channelNum}_Enabled");
            BindControl(cb1WSensorType, "SelectedIndex", $"1W_Ch{channelNum}_Sensor_Type");
            BindControl(cb1WAlarmLevel, "SelectedIndex", $"1W_Ch{channelNum}_AlarmLevel");
            BindControl(nud1WAlarmDelay, "Value", $"1W_Ch{channelNum}_AlarmDelay");
            BindControl(nud1WShutdownDelay, "Value", $"1W_Ch{channelNum}_ShutdownDelay");
            BindControl(nud1WShutdownCoilTime, "Value", $"1W_Ch{channelNum}_ShutdownCoilTime");

            // The offset is the only 1-Wire value bound in tenths through BindFixedPointControl.
            BindFixedPointControl(nud1WOffset, "Value", $"1W_Ch{channelNum}_Offset");
            BindControl(nud1WErrorValue, "Value", $"1W_Ch{channelNum}_ErrorValue");
            BindControl(nud1WHighShutdownLevel, "Value", $"1W_Ch{channelNum}_HighShutdownLevel");
            BindControl(nud1WHighAlarmLevel, "Value", $"1W_Ch{channelNum}_HighAlarmLevel");
            BindControl(nud1WLowAlarmLevel, "Value", $"1W_Ch{channelNum}_LowAlarmLevel");
            BindControl(nud1WLowShutdownLevel, "Value", $"1W_Ch{channelNum}_LowShutdownLevel");

            // The live value is shown with two decimals, for example 23.5 as "23.50".
            BindControl(lbl1WValue, "Text", $"1W_Ch{channelNum}_Value", formattingEnabled: true, formatString: "F2");
            // The status byte is turned into a localized text by ChannelStatusBinding_Format.
            BindStatusControl(lbl1WStatus, "Text", $"1W_Ch{channelNum}_Status");
            BindControl(lbl1WDebounce, "Text", $"1W_Ch{channelNum}_Debounce");
            BindControl(lbl1WDebounceShutdown, "Text", $"1W_Ch{channelNum}_DebounceShutdown");
            BindControl(lbl1WtmrCoil, "Text", $"1W_Ch{channelNum}_tmrCoil");
            BindControl(lbl1WSupplyStatus, "Text", $"1W_Ch{channelNum}_SupplyStatus");
            BindControl(lbl1WDebounceReadError, "Text", $"1W_Ch{channelNum}_DebounceReadError");
            BindControl(lbl1WDSCntrErrorIllegalTemp, "Text", $"1W_Ch{channelNum}_DScntrErrorIllegalTemp");
            BindControl(lbl1WDSCntrErrorVcc, "Text", $"1W_Ch{channelNum}_DScntrErrorVcc");
            BindControl(lbl1WDSCntrErrorNotPresent, "Text", $"1W_Ch{channelNum}_DScntrErrorNotPresent");
            BindControl(lbl1WDSCntrErrorNotReady, "Text", $"1W_Ch{channelNum}_DScntrErrorNotReady");
            BindControl(lbl1WDSCntrErrorCRC, "Text", $"1W_Ch{channelNum}_DScntrErrorCRC");
            BindControl(lbl1WDSCntrErrorUnknown, "Text", $"1W_Ch{channelNum}_DScntrErrorUnknown");
            BindControl(lbl1WDSCntrErrorABS, "Text", $"1W_Ch{channelNum}_DScntrErrorAbs");
            BindControl(lbl1WDSCntrOK, "Text", $"1W_Ch{channelNum}_DScntrOK");
        }

        // Same scheme for analog channels, with keys such as "AI_Ch2_RangeHigh" for index 1. Range
        // and level values are bound directly, without fixed-point conversion.
        private void BindAnalogControlsToChannel(int channelIndex)
        {
            int channelNum = channelIndex + 1;

            BindControl(tbAnaName, "Text", $"AI_Ch{channelNum}_Name");
            BindControl(cbAnaEnabled, "Checked", $"AI_Ch{channelNum}_Enabled");
            BindControl(cbAnaAlarmType, "SelectedIndex", $"AI_Ch{channelNum}_AlarmLevel");
            BindControl(nudAnaAlarmDelay, "Value", $"AI_Ch{channelNum}_AlarmDelay");
            BindControl(nudAnaShutdownDelay, "Value", $"AI_Ch{channelNum}_ShutdownDelay");
            BindControl(nudAnaShutdownCoilTime, "Value", $"AI_Ch{channelNum}_ShutdownCoilTime");

            BindControl(nudAnaRangeUp, "Value", $"AI_Ch{channelNum}_RangeHigh");
            BindControl(nudAnaRangeDown, "Value", $"AI_Ch{channelNum}_RangeLow");
            BindControl(nudAnaHighShtdwn, "Value", $"AI_Ch{channelNum}_HighShutdownLevel");
            BindControl(nudAnaHighAlarm, "Value", $"AI_Ch{channelNum}_HighAlarmLevel");
            BindControl(nudAnaLowAlarm, "Value", $"AI_Ch{channelNum}_LowAlarmLevel");
            BindControl(nudAnaLowShutdown, "Value", $"AI_Ch{channelNum}_LowShutdownLevel");
            BindControl(nudAnaADCUp, "Value", $"AI_Ch{channelNum}_ADCRangeHigh");
            BindControl(nudAnaADCDown, "Value", $"AI_Ch{channelNum}_ADCRangeLow");

            BindControl(lblAnaValue, "Text", $"AI_Ch{channelNum}_Value", formattingEnabled: true, formatString: "F2");
            BindControl(lblAnaADCCValue, "Text", $"AI_Ch{channelNum}_ValueHEX");
            BindStatusControl(lblAnaStatus, "Text", $"AI_Ch{channelNum}_Status");
            BindControl(lblAnaTmrAlarma, "Text", $"AI_Ch{channelNum}_Debounce");
            BindControl(lblAnaTmrShutdown, "Text", $"AI_Ch{channelNum}_DebounceShutdown");
            BindControl(lblAnaTmrCoil, "Text", $"AI_Ch{channelNum}_tmrCoil");
        }

        // Same scheme for digital channels, with keys of the form "DI_ChN_…".
        private void BindDigitalControlsToChannel(int channelIndex)
        {
            int channelNum = channelIndex + 1;

            BindControl(tbDigName, "Text", $"DI_Ch{channelNum}_Name");
            BindControl(cbDigEnabled, "Checked", $"DI_Ch{channelNum}_Enabled");
            BindControl(cbDigAlarmLevel, "SelectedIndex", $"DI_Ch{channelNum}_AlarmLevel");
            BindControl(nudDigAlarmDelay, "Value", $"DI_Ch{channelNum}_AlarmDelay");
            BindControl(nudDigShutdownDelay, "Value", $"DI_Ch{channelNum}_ShutdownDelay");
            BindControl(nudDigShutdownCoilTime, "Value", $"DI_Ch{channelNum}_ShutdownCoilTime");
            BindControl(cbDigContactType, "SelectedIndex", $"DI_Ch{channelNum}_Type");

            BindControl(lblDigValue, "Text", $"DI_Ch{channelNum}_Value");
            BindStatusControl(lblDigStatus, "Text", $"DI_Ch{channelNum}_Status");
            BindControl(lblDigtmrAl, "Text", $"DI_Ch{channelNum}_Debounce");
            BindControl(lblDigtmrSd, "Text", $"DI_Ch{channelNum}_DebounceShutdown");
            BindControl(lblDigtmrRl, "Text", $"DI_Ch{channelNum}_tmrCoil");
        }

        // Binds controls whose keys do not depend on a channel. They are rebound on every tab
        // switch together with the channel controls.
        private void BindGeneralControls()
        {
            BindControl(cbGralAutoDetectSensors, "Checked", "Init_AutoDetect");
            BindControl(cbGralAlarmLatching, "Checked", "AlarmLatching");
            // SetPresence may have just disabled the checkbox when the firmware lacks the
            // parameter, and the label copies that state. It is updated only here, at bind time.
            lblGralAlarmLatching.Enabled = cbGralAlarmLatching.Enabled;
            BindControl(cbGralSPBaudRate, "SelectedIndex", "BaudRate");
            BindControl(nudGralMBAddress, "Value", "MBS_Address");
            BindControl(cbDisplayEnabled, "Checked", "Flag_Display_Enabled");

            BindControl(nudGralTdisplay, "Value", "Tiempo_Barrido");
            // The Modbus counters are bound to text boxes; their values come from live polling on
            // the general tab.
            BindControl(cntrMB_CRCNOK, "Text", "MBS_ErCount_BadCRC");
            BindControl(cntrMB_PTS, "Text", "MBS_ErCount_PacketTooShort");
            BindControl(cntrMB_WA, "Text", "MBS_ErCount_WrongAddress");
            BindControl(cntrMB_NMA, "Text", "MBS_ErCount_NotMyAddress");
            BindControl(cntrMB_IA, "Text", "MBS_ErCount_IllegalAction");
            BindControl(cntrMB_OK, "Text", "MBS_ErCount_OK");
        }

        // Mono leaves a removed binding hooked to its control and its parameter, so it would keep copying values
        // between them (e.g. into the previous channel): it is switched off before it is removed.
        private static void ClearBindings(Control control)
        {
            foreach (Binding old in control.DataBindings)
            {
                old.ControlUpdateMode = ControlUpdateMode.Never;
                old.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            }
            control.DataBindings.Clear();
        }

        // When the key is missing from the current configuration, the control is disabled through
        // SetPresence and left unbound. Otherwise the control property is bound to the parameter's
        // Value, and edits are written back as soon as the property changes.
        private void BindControl(Control control, string propertyName, string parameterKey, bool formattingEnabled = false, string formatString = null)
        {
            ClearBindings(control);

            var parameter = _viewModel.CurrentConfig.GetParameter(parameterKey);
            SetPresence(control, parameter != null);
            if (parameter != null)
            {
                // formatString takes effect only when formattingEnabled is true, as for the F2
                // value labels.
                control.DataBindings.Add (propertyName, parameter, "Value", formattingEnabled, DataSourceUpdateMode.OnPropertyChanged, null, formatString);

            }

        }

        // Formatting defaults to on, because the Format handler is what turns the raw status into
        // text.
        private void BindStatusControl(Control control, string propertyName, string parameterKey, bool formattingEnabled = true)
        {
            ClearBindings(control);

            var parameter = _viewModel.CurrentConfig.GetParameter(parameterKey);
            SetPresence(control, parameter != null);
            if (parameter != null)
            {
                var binding = new Binding(propertyName, parameter, "Value", formattingEnabled, DataSourceUpdateMode.OnPropertyChanged);
                binding.Format += new ConvertEventHandler(ChannelStatusBinding_Format);
                control.DataBindings.Add(binding);
            }

        }

        // Binds a control to a parameter that stores integer tenths, converting both ways through
        // the Format and Parse handlers.
        private void BindFixedPointControl(Control control, string propertyName, string parameterKey)
        {
            if (_viewModel is null || _viewModel.CurrentConfig is null) { control.Enabled = false; return; }
            ClearBindings(control);

            var parameter = _viewModel.CurrentConfig.GetParameter(parameterKey);
            SetPresence(control, parameter != null);
            if (parameter != null)
            {
                // The parameter holds integer tenths; the control shows the decimal value.
                var binding = new Binding(propertyName, parameter, "Value", true, DataSourceUpdateMode.OnPropertyChanged);
                binding.Format += FixedPoint_Format;
                binding.Parse += FixedPoint_Parse;
                control.DataBindings.Add(binding);
            }
            else control.Enabled = false;
        }

        // Parameter to control: 25 becomes 2.5.
        private void FixedPoint_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is IConvertible) e.Value = Convert.ToDecimal(e.Value) / 10.0m;
        }

        // Control to parameter: 2.5 becomes 25. The designer limits nud1WOffset to -10..10, so the
        // result stays within -100..100 and fits Int16.
        private void FixedPoint_Parse(object sender, ConvertEventArgs e)
        {
            if (e.Value is IConvertible) e.Value = Convert.ToInt16(Convert.ToDecimal(e.Value) * 10.0m);
        }

        // Only a byte value is translated: codes 0 to 7 map to status texts and any other byte to
        // "unknown". Values of any other type pass through unchanged.
        private void ChannelStatusBinding_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is byte statusByte)
            {
                switch (statusByte)
                {
                    case 0: e.Value = Strings.StatusNormal; break;
                    case 1: e.Value = Strings.StatusAlarmNACK; break;
                    case 2: e.Value = Strings.StatusAlarmACK; break;
                    case 3: e.Value = Strings.StatusShutdownDelay; break;
                    case 4: e.Value = Strings.StatusShutdownNACK; break;
                    case 5: e.Value = Strings.StatusShutdownACK; break;
                    case 6: e.Value = Strings.StatusReadErrorNACK; break;
                    case 7: e.Value = Strings.StatusReadErrorACK; break;
                    default: e.Value = Strings.StatusUnknown; break;
                }
            }
        }

        // Tells the view model which parameters to poll, based on the live host or, failing that,
        // on the visible tab and the selected channel.
        private void UpdateLiveParameterList()
        {
            if (_viewModel.CurrentConfig is null) return;

            // While the live host is active, poll what its descriptors mark as live.
            // Otherwise fall back to the per-tab sets below.
            if (_live != null && _live.IsActive)
            {
                _viewModel.SetLiveParameters(
                    _viewModel.CurrentConfig.Parameters.Where(K1W16Live.IsPolled));
                return;
            }

            IEnumerable<Parameter> paramsToWatch;
            if (tabConfig.SelectedTab == tabPageGenerales)
            {
                paramsToWatch = _viewModel.CurrentConfig.Parameters
                    .Where(p => p.Category == "ModbusCounters");
            }
            else if (tabConfig.SelectedTab == tabPage1Wire)
            {
                // The trailing underscore in the prefix matters: "1W_Ch1_" does not match the
                // "1W_Ch10_" or "1W_Ch16_" parameters.
                var channelPrefix = $"1W_Ch{cb1WSelectedChannel.SelectedIndex + 1}_";
                paramsToWatch = _viewModel.CurrentConfig.Parameters
                    .Where(p => p.IsReadOnly && p.Name.StartsWith(channelPrefix, StringComparison.Ordinal));
            }
            else if (tabConfig.SelectedTab == tabPageAnalog)
            {
                // Index 1 gives the prefix "AI_Ch2_". Only read-only parameters are polled, so
                // configured values are not overwritten by live reads.
                var channelPrefix = $"AI_Ch{cbAnaSelectedChannel.SelectedIndex + 1}_";
                paramsToWatch = _viewModel.CurrentConfig.Parameters
                    .Where(p => p.IsReadOnly && p.Name.StartsWith(channelPrefix, StringComparison.Ordinal));
            }
            else if (tabConfig.SelectedTab == tabPageDigital)
            {
                var channelPrefix = $"DI_Ch{cbDigitalSelectedChannel.SelectedIndex + 1}_";
                paramsToWatch = _viewModel.CurrentConfig.Parameters
                    .Where(p => p.IsReadOnly && p.Name.StartsWith(channelPrefix, StringComparison.Ordinal));
            }
            else
            {
                // Any other tab polls nothing.
                paramsToWatch = Enumerable.Empty<Parameter>();
            }
            _viewModel.SetLiveParameters(paramsToWatch);
        }

        // The view model may raise changes from another thread, so each reaction runs on the UI
        // thread through Invoke and first checks that the form still exists.
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.IsDisposed || this.Disposing) return;

            if (e.PropertyName == nameof(MainViewModel.IsOnline))
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;
                    UpdateUiForConnectionStatus();
                }));
            }

            // IsOnline also refreshes the menu, because the "detected" suffix is shown only while
            // online.
            if (e.PropertyName == nameof(MainViewModel.TargetVersion) || e.PropertyName == nameof(MainViewModel.FirmwareSID) || e.PropertyName == nameof(MainViewModel.IsOnline))
                this.Invoke(new MethodInvoker(() => { if (IsDisposed || Disposing) return; UpdateFirmwareMenuChecks(); }));

            // A replaced configuration has new parameter objects, so every control must be rebound
            // to them. The freshly loaded values count as clean.
            if (e.PropertyName == nameof(MainViewModel.CurrentConfig))
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;

                    _isLoading = true;
                    BindControlsToViewModel();
                    UpdateLiveParameterList();
                    _isDirty = false;
                    this.Text = this.Text.TrimEnd('*');
                    // The tab-switch handler defers _isLoading=false; mirror it here.
                    BeginInvoke(new Action(() => { if (!IsDisposed && !Disposing) _isLoading = false; }));
                }));
            }
        }

        #region UI Behavior and Event Handlers

        // Needs _communicator and _shell, so it can only run after SetCommunicator. Connection and
        // settings controls are enabled only while disconnected; device commands and the live
        // checkbox only while connected.
        private void UpdateUiForConnectionStatus()
        {
            bool isConnected = _viewModel.IsOnline;
            bool liveUpdateOn = cbLiveUpdate.Checked;

            stsLabel.Text = _communicator.GetStatusString();
            UpdateDeviceBadge();
            buttonConnect.Enabled = !isConnected;
            buttonSettings.Enabled = !isConnected;
            buttonDisconnect.Enabled = isConnected;
            conectarToolStripMenuItem.Enabled = !isConnected;
            desconectarToolStripMenuItem.Enabled = isConnected;
            ajustesToolStripMenuItem.Enabled = !isConnected;
            _shell.SetCommandsEnabled(isConnected);
            cbLiveUpdate.Enabled = isConnected;

            // The live group boxes are enabled only when the device is connected and live updates
            // are switched on.
            gbGeneralLiveUpdates.Enabled = isConnected &&liveUpdateOn;
            gbAnalogLiveUpdates.Enabled = isConnected &&liveUpdateOn;
            gb1WireLiveUpdates.Enabled = isConnected && liveUpdateOn;
            gbDigitalLiveUpdates.Enabled = isConnected && liveUpdateOn;
        }

        

        // Runs after tabConfig_Selecting has set _isLoading, so the rebinding does not mark the
        // form dirty.
        private void tabConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove binds from last selected tab and bind to current tab 
            BindControlsToViewModel();


            UpdateLiveParameterList();
            // _isLoading is released only after the queued messages, so change events raised while
            // the new bindings settle are still ignored.
            BeginInvoke(new Action(() => { if (!IsDisposed && !Disposing) _isLoading = false; }));

        }

        // Selecting fires before SelectedIndexChanged, so this opens the guard that the change
        // handler closes later.
        private void tabConfig_Selecting(object sender, TabControlCancelEventArgs e)
        {
            _isLoading = true;
        }

        // The group boxes are updated first, then polling is switched to match the checkbox.
        private void cbLiveUpdate_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUiForConnectionStatus();
            _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
        }

        // Event handlers for channel selection changes
        private void cb1WSelectedChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips rebinding during Load and bulk rebinds, where the channel controls are bound
            // explicitly.
            if (_isLoading) return;
            Bind1WireControlsToChannel(cb1WSelectedChannel.SelectedIndex);
            UpdateLiveParameterList();
        }

        // Rebinds the analog controls to the chosen channel and moves polling to that channel's
        // read-only parameters.
        private void cbAnaSelectedChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;

            BindAnalogControlsToChannel(cbAnaSelectedChannel.SelectedIndex);
            UpdateLiveParameterList();
        }

        // Same for digital channels.
        private void cbDigSelectedChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            BindDigitalControlsToChannel(cbDigitalSelectedChannel.SelectedIndex);
            UpdateLiveParameterList();
        }

        #endregion

        // Disposes the designer's component container before the base form.
        protected override void Dispose(bool disposing) { if (disposing && components != null) components.Dispose(); base.Dispose(disposing); }
        // Goes through Form.Close, so OnFormClosing and the shell's save prompt still apply.
        void IConfigurationForm.Close() => Close();
        // The form's own save (IConfigurationForm has no such member): it changes neither the remembered path nor the dirty flag.
        public Task SaveAsAsync(string filePath) => _viewModel.SaveConfigurationAsync(filePath);
    }
}
