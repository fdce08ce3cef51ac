/*
 * Connects the designer controls of the device form (type 0x0501, version 0x100) to a
 * MainViewModel that holds the configuration and does all device, file and live-status work.
 * SetCommunicator creates the view model, subscribes to its PropertyChanged and binds each control
 * to a named Parameter of CurrentConfig. From then on, edits flow into the parameters through
 * WinForms bindings, and OnConfigurationChanged sets the dirty flag and appends '*' to the title.
 * The _isLoading flag stops that from happening while the form itself fills the controls. Online
 * handlers check IsOnline, await a view-model call with PollingToken, and rebind after reads; a
 * CurrentConfig change rebinds on the UI thread. The click handlers assume SetCommunicator has
 * already created the view model.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using EvtenexConf.Core;
using VDCMon.Persistence;
using EvtenexConf.Core.Live;
namespace VDCMon
{
    /// <summary>
    /// Ventana principal de la configuración del VDCMon (BID 0x0501).
    ///
    /// El esqueleto (barra de título con el cuadro SID/BID, paneles fijos
    /// arriba/izquierda/derecha y zona inferior) lo pone <see cref="ModuleShell"/>;
    /// los textos de chrome se sirven desde <see cref="ChromeText"/>.
    /// Aquí queda solo lo propio del dispositivo:
    /// la configuración (NEW/Open/Save) y el modo Live (<see cref="VdcLive"/>).
    /// </summary>
    [ConfigurationPlugin(new ushort[] { 0x0501 },
                         Versions = new ushort[] { 0x100 },
                         Glyph = DeviceGlyph.Banks)]
    public partial class frmVDCMon : Form, IConfigurationForm
    {
        //#═══════════════════════════════════════════════════════════════════════
        //#                            Campos privados
        //#═══════════════════════════════════════════════════════════════════════
        private MainViewModel? _viewModel;
        // Result of attaching the live tabs (built by VdcLive) to tabConfig in the constructor.
        private LiveTabsHost? _live;
        // Set in SetCommunicator and then queried for connection status, SID, BID, status text and
        // refresh interval; while it is null, UpdateDeviceBadge does nothing.
        private IModbusCommunicator? _communicator;
        // Supplies UserLanguage for the language checkmarks and is passed to SwitchLanguage; the
        // language handler returns early while it is null.
        private ISettingsService? _settingsService;
        // Set by OnConfigurationChanged on user edits and cleared after a successful save, a
        // device read, a CurrentConfig replacement and in OnShown; it is handed to the shell when
        // closing or switching language.
        private bool _isDirty = false;
        // Backing field; assign through CurrentFilePath so the file-name label stays in step.
        private string? _currentFilePath;
        // Starts true so that change events fired while the constructor and the first binding fill
        // the controls are not counted as user edits; OnShown's deferred callback clears it.
        private bool _isLoading = true;
        // Set just before LanguageChanged is raised and passed into HandleClosing, so the close
        // that follows a language switch can be told apart from a user close.
        private bool _isReloadingForLanguage = false;
        // Assigned in the constructor after the live tabs are attached;
        // UpdateUiForConnectionStatus calls it without a null check.
        private ModuleShell _shell = null!;
        // Created in the constructor before RegisterHelpStrings, which registers every help text
        // on it.
        private HelpPanelManager _helpPanelManager = null!;

        //#═══════════════════════════════════════════════════════════════════════
        //#            Arrays de controles localizables por índice de canal
        //#═══════════════════════════════════════════════════════════════════════
        private Label[] colHeaders = null!;
        // Each per-bank array is indexed by bank number minus one: index 0 is the row labelled
        // bank 1 and uses parameters prefixed "Channel1".
        private Label[] lblBankName = null!;
        private CheckBox[] chkChEnabled = null!;
        private NumericUpDown[] nudBankLowV = null!;
        private NumericUpDown[] nudBankHighV = null!;
        private NumericUpDown[] nudBankHyst = null!;
        private NumericUpDown[] nudBankDelay = null!;
        private Label[] lblBankStatus = null!;
        private Label[] lblChVdcActual = null!;
        private Label[] lblChErrorCom = null!;

        // Must run before ApplyTexts, BindControlsToViewModel and ClearAllBindings, which all
        // index these arrays.
        private void InitControlArrays()
        {
            // Nine headers, one per column of tblBanks (ColumnCount 9), in column order 0..8.
            colHeaders = new[] { lblCol0, lblCol1, lblCol2, lblCol3, lblCol4, lblCol5, lblCol6, lblCol7, lblCol8 };
            lblBankName = new[] { lblBankName0, lblBankName1, lblBankName2, lblBankName3 };
            chkChEnabled = new[] { chkCh0Enabled, chkCh1Enabled, chkCh2Enabled, chkCh3Enabled };
            nudBankLowV = new[] { nudBank0LowV, nudBank1LowV, nudBank2LowV, nudBank3LowV };
            nudBankHighV = new[] { nudBank0HighV, nudBank1HighV, nudBank2HighV, nudBank3HighV };
            nudBankHyst = new[] { nudBank0Hyst, nudBank1Hyst, nudBank2Hyst, nudBank3Hyst };
            nudBankDelay = new[] { nudBank0Delay, nudBank1Delay, nudBank2Delay, nudBank3Delay };
            lblBankStatus = new[] { lblBank0Status, lblBank1Status, lblBank2Status, lblBank3Status };
            lblChVdcActual = new[] { lblCh0VdcActual, lblCh1VdcActual, lblCh2VdcActual, lblCh3VdcActual };
            lblChErrorCom = new[] { lblCh0ErrorCom, lblCh1ErrorCom, lblCh2ErrorCom, lblCh3ErrorCom };
        }

        // Only these nine buttons get icons; the EEPROM, defaults, ACK and restart command buttons
        // stay text-only.
        private void SetImages()
        {
            btnNew.Image = EvtenexConf.Core.Properties.Resources.icons8_new_file_32;
            btnLoadFromFile.Image = EvtenexConf.Core.Properties.Resources.icons8_opened_folder_32;
            btnSaveToFile.Image = EvtenexConf.Core.Properties.Resources.icons8_save_32;
            btnAbout.Image = EvtenexConf.Core.Properties.Resources.icons8_info_popup_32;
            buttonSettings.Image = EvtenexConf.Core.Properties.Resources.icons8_settings_32;
            buttonConnect.Image = EvtenexConf.Core.Properties.Resources.icons8_connected_32;
            buttonDisconnect.Image = EvtenexConf.Core.Properties.Resources.icons8_disconnected_32;
            btnReadFromDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_import_32;
            btnWriteToDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_export_32;
        }

        //#═══════════════════════════════════════════════════════════════════════
        //#                            Textos e idioma
        //#═══════════════════════════════════════════════════════════════════════

        /// <summary>
        /// Textos y tooltips de los controles diseñados y de los generados
        /// (chrome desde <see cref="ChromeText"/> + recursos por idioma).
        /// </summary>
        private void ApplyTexts()
        {
            // Runs first, so the form-specific assignments below take precedence for any control
            // that both set.
            ChromeText.Localize(this, toolTip1);
            Text = Strings.Title;
            tabGeneral.Text = Strings.Tab_General;
            tabBanks.Text = Strings.Tab_Banks;
            
            lblAddress.Text = Strings.Lbl_Address;
            lblBaud.Text = Strings.Lbl_Baud;
            chkBuzzEnabled.Text = Strings.Chk_Buzzer;
            chkAutoACK.Text = Strings.Chk_AutoAck;
            // Placeholder until the Version_Firmware binding formats the real value in the same
            // "label: value" shape.
            lblVersionFirmware.Text = Strings.Lbl_Firmware + ": ---";
            
            
            // Order must match the lblCol0..lblCol8 order; the loop below reads headers[i] for
            // every header label, so this array needs nine entries.
            string[] headers = {
                Strings.Col_Bank,
                Strings.Chk_Enabled,
                Strings.Col_LowV,
                Strings.Col_HighV,
                Strings.Col_Hyst,
                Strings.Col_Delay,
                Strings.Col_Status,
                Strings.Col_Vdc,
                Strings.Col_ComErr
            };
            
            for (int i = 0; i < colHeaders.Length; i++)
            {
                colHeaders[i].Text = headers[i];
            }

            // Four banks are fixed; Row_Bank is formatted with i + 1, so index 0 is shown as bank
            // 1.
            for (int i = 0; i < 4; i++)
            {
                lblBankName[i].Text = string.Format(Strings.Row_Bank, i + 1);
            }

            btnLoadEeprom.Text = Strings.Cmd_LoadEeprom;
            btnLoadDefaults.Text = Strings.Cmd_LoadDefaults;
            btnAckAlarms.Text = Strings.Cmd_Ack;
            btnResetDevice.Text = Strings.Cmd_Restart;
        }

        // Builds the key "Help_" + control name and looks it up for Strings.Culture, for example
        // nameof(btnNew) gives "Help_btnNew"; an empty name, a missing resource or a null
        // ResourceManager all yield "".
        private static string GetHelp(string controlName) =>
            string.IsNullOrEmpty(controlName) ?
            "" : Strings.ResourceManager?.GetString("Help_" + controlName, Strings.Culture) ?? "";

        // Buttons and indicator labels are registered explicitly, even when their help text is
        // empty; data-entry controls are found by walking the control tree afterwards.
        private void RegisterHelpStrings()
        {
            _helpPanelManager.SetHelp(btnWriteToDevice, GetHelp(nameof(btnWriteToDevice)));
            _helpPanelManager.SetHelp(btnReadFromDevice, GetHelp(nameof(btnReadFromDevice)));
            _helpPanelManager.SetHelp(buttonConnect, GetHelp(nameof(buttonConnect)));
            _helpPanelManager.SetHelp(buttonDisconnect, GetHelp(nameof(buttonDisconnect)));
            _helpPanelManager.SetHelp(buttonSettings, GetHelp(nameof(buttonSettings)));
            _helpPanelManager.SetHelp(btnNew, GetHelp(nameof(btnNew)));
            _helpPanelManager.SetHelp(btnLoadFromFile, GetHelp(nameof(btnLoadFromFile)));
            _helpPanelManager.SetHelp(btnSaveToFile, GetHelp(nameof(btnSaveToFile)));
            _helpPanelManager.SetHelp(Ind_BID, GetHelp(nameof(Ind_BID)));
            _helpPanelManager.SetHelp(Ind_SID, GetHelp(nameof(Ind_SID)));
            RegisterHelpForDataControls(this);
        }

        // Recurses into every child, including those that matched, so controls nested in tab pages
        // and the bank table are reached. Only NumericUpDown, ComboBox, CheckBox and TextBox
        // controls with non-empty help are registered.
        private void RegisterHelpForDataControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                string help = GetHelp(control.Name);
                if (!string.IsNullOrEmpty(help) && (control is NumericUpDown || control is ComboBox || control is CheckBox || control is TextBox))
                {
                    _helpPanelManager.SetHelp(control, help);
                }
                RegisterHelpForDataControls(control);
            }
        }

        // Toggles the help panel and makes the menu checkmark mirror the manager's resulting
        // state.
        private void MnuHelpShowPanel_Click(object sender, EventArgs e)
        {
            _helpPanelManager.Enabled = !_helpPanelManager.Enabled;
            showHelpPanelToolStripMenuItem.Checked = _helpPanelManager.Enabled;
        }

        //#═══════════════════════════════════════════════════════════════════════
        //#                            Logica
        //#═══════════════════════════════════════════════════════════════════════

        public frmVDCMon()
        {
            // The order matters: controls must exist before the arrays, and the arrays before
            // ApplyTexts and help registration.
            this.InitializeComponent();
            InitControlArrays();
            SetImages();
            ApplyTexts();
            // Goes through the setter so the file label shows the localized "new file" text from
            // the start.
            CurrentFilePath = null;
            _helpPanelManager = new HelpPanelManager(this);
            RegisterHelpStrings();
            // Theme is applied after texts and images are in place.
            EvtenexTheme.Apply(this);

            // The lambda reads _viewModel each time it is called, so the live tabs see the view
            // model that SetCommunicator creates later; StatusText is passed in to turn status
            // codes into text.
            _live = LiveTabsHost.Attach(tabConfig, VdcLive.Build(() => _viewModel, StatusText));
            // Hands the designer's chrome controls to the shell; the SID/BID labels and indicators
            // are listed under Hidden.
            _shell = ModuleShell.Attach(this, new ModuleShellParts
            {
                Menu = menuStrip1, Status = stsMain, Tabs = tabConfig,
                NewButton = btnNew, OpenButton = btnLoadFromFile, SaveButton = btnSaveToFile, AboutButton = btnAbout,
                FileCaption = lblCurrentFileCaption, FileName = lblCurrentFile,
                ConnectButton = buttonConnect, DisconnectButton = buttonDisconnect, SettingsButton = buttonSettings,
                LiveCheck = cbLiveUpdate, CommandGroup = gbOnlineCommands, Progress = progressBar1,
                Hidden = new Control[] { lblSID, lblBID, Ind_SID, Ind_BID },
                ContentMinimum = new Size(820, 420),
                Glyph = DeviceGlyph.Banks
            });
            // At construction _communicator is still null, so this returns at once; the badge is
            // refreshed later through UpdateUiForConnectionStatus.
            UpdateDeviceBadge();
        }

        /// <summary>
        /// Refleja estado (TCP) + SID (firmware) + BID (placa) + etiqueta
        /// </summary>
        private void UpdateDeviceBadge()
        {
            // Both the communicator (from SetCommunicator) and the shell (from the constructor)
            // must exist first.
            if (_communicator == null || _shell == null) return;
            // The view model's IsOnline wins; the communicator's own status is used only while
            // there is no view model.
            bool online = _viewModel?.IsOnline ?? _communicator.GetConnectionStatus();
            ushort bid = _communicator.GetBID();
            _shell.SetDevice(online, _communicator.GetSID(),
                bid, "VDCMon", null, _communicator.GetStatusString());
        }

        // Null or empty shows the localized "NewFile" text; otherwise only the file name is shown,
        // e.g. a path ending in "site.cfg" shows "site.cfg".
        private string? CurrentFilePath
        {
            get => _currentFilePath;
            set
            {
                _currentFilePath = value;
                lblCurrentFile.Text = string.IsNullOrEmpty(_currentFilePath)
                    ? ChromeText.Get("NewFile")
                    : System.IO.Path.GetFileName(_currentFilePath);
            }
        }

        // Same device type as the ConfigurationPlugin attribute; a new array is returned on each
        // access.
        public ushort[] SupportedDeviceTypes => new ushort[] { 0x0501 }; // VDCMon
        // Same version list as the ConfigurationPlugin attribute.
        public ushort[] SupportedVersions => new ushort[] { 0x100 };

        // Builds a fresh view model over a JSON persistence service and the given communicator,
        // then binds and syncs the UI once.
        public void SetCommunicator(IModbusCommunicator communicator, ISettingsService settingsService, IKUIService uiService)
        {
            _communicator = communicator;
            _settingsService = settingsService;

            var persistenceService = new JsonFilePersistenceService();

                _viewModel = new MainViewModel(
                    persistenceService,
                    communicator,
                    uiService
                );

                // Detached again in OnFormClosing before the view model is disposed.
                _viewModel.PropertyChanged += ViewModel_PropertyChanged;
                // Polling rate comes from the communicator's refresh interval, or 500 if the
                // communicator is null.
                _viewModel.SetRefreshrate(_communicator?.GetRefreshInterval() ?? 500);
                
                try
                {
                    // Vincular y sincronizar la interfaz
                    _isLoading = true;
                    // Runs with _isLoading true so that values pushed into controls by the new
                    // bindings do not mark the form dirty.
                    BindControlsToViewModel();
                    UpdateUiForConnectionStatus();
                    UpdateLanguageCheckmark();
                }
                finally
                {
                    // If the form is not yet shown, loading stays true and OnShown's deferred
                    // callback clears it; if the handle already exists, edits count from here on.
                    _isLoading = !this.IsHandleCreated; // Liberar FFC pendientes
                }
            
        }

        // Selects each tab in turn so every page gets laid out at its final size, then restores
        // the previous selection; Math.Max maps an index of -1 to the first tab.
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Refresca el diseño de las pestañas tras el dimensionado
            int currentTab = tabConfig.SelectedIndex;
            for (int i = 0; i < tabConfig.TabCount; i++)
            {
                tabConfig.SelectedIndex = i;
            }
            tabConfig.SelectedIndex = Math.Max(0, currentTab);

            // Deferred with BeginInvoke so change events queued during layout run while _isLoading
            // is still true; afterwards the dirty flag and '*' are cleared and real edits start
            // counting.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || Disposing) return;
                
                _isDirty = false;
                // Limpia el título en caso de que Dirty = true
                this.Text = this.Text.TrimEnd('*');

                _isLoading = false;
            }));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (IsDisposed || Disposing) return;
            // Closing goes through the shell with the dirty flag and SaveOnClose. If it returns
            // false, only the base handler runs and the view model stays alive.
            if (!_shell.HandleClosing(e, _isDirty, _isReloadingForLanguage, SaveOnClose)) { base.OnFormClosing(e); return; }
            // Reached only when the shell lets the close go ahead: the form unsubscribes first,
            // then disposes the view model.
            if (_viewModel != null) _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            _viewModel?.Dispose();
            base.OnFormClosing(e);
        }
        // Callback for the shell's close handling; with no view model there is nothing to save, so
        // it returns true.
        private bool SaveOnClose()
        {
            if (_viewModel == null) return true;
            var p = CurrentFilePath;
            // The path is passed by ref so the shell can replace it; on success the chosen path
            // becomes current and the dirty mark is cleared.
            var ok = _shell.SaveOnClose(ref p, path => _viewModel!.SaveConfigurationAsync(path), Strings.FileFilter, Strings.SaveConfigTitle);
            if (ok) { CurrentFilePath = p; _isDirty = false; Text = Text.TrimEnd('*'); }
            return ok;
        }

        // Does nothing when already online. UI enabling is not done here but through the IsOnline
        // property change.
        private async void MnuFileConnect_Click(object sender, EventArgs e)
        {
            if (_viewModel.IsOnline) { return; }
            try
            {
                await _viewModel.ConnectAsync();
                // A ConnectAsync that returns normally but leaves the communicator disconnected is
                // still reported, as a warning with the communicator's status text.
                if (_communicator != null && !_communicator.GetConnectionStatus())
                {
                    MessageBox.Show(
                        string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()),
                        ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format(ChromeText.Get("ConnectionFailed"), ex.Message),
                    ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Errors from DisconnectAsync are shown in a dialog; the enabled state of the controls
        // again follows the IsOnline notification.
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

        private void ShowOffline(string message) =>
            MessageBox.Show(message, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

        private void ShowDeviceError(Exception ex) =>
            MessageBox.Show(ex.Message, Strings.DeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

        // The device command pattern: an offline check, an await with PollingToken, then a
        // confirmation dialog. Cancellation is excluded by the filter, so it never produces an
        // error dialog here.
        private async void MnuDeviceSaveToEeprom_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline) { ShowOffline(Strings.OfflineWriteError); return; }
            try
            {
                await _viewModel.SaveToEepromAsync(_viewModel.PollingToken);
                MessageBox.Show(Strings.EepromSaved, Strings.DeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) when (ex is not OperationCanceledException) { ShowDeviceError(ex); }
        }

        private async void MnuDeviceReadFromEeprom_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline) { ShowOffline(Strings.OfflineReadError); return; }
            try
            {
                await _viewModel.ReadFromEepromAsync(_viewModel.PollingToken);
                // Waits 500 ms after the EEPROM load command before reading back all parameters,
                // then rebinds so the controls show what was read.
                await Task.Delay(500);
                await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken);
                BindControlsToViewModel();
                MessageBox.Show(Strings.EepromRead, Strings.DeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) when (ex is not OperationCanceledException) { ShowDeviceError(ex); }
        }

        private async void MnuDeviceReadDefaults_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline) { ShowOffline(Strings.OfflineReadError); return; }
            // Asks for confirmation before telling the device to load firmware defaults; anything
            // but Yes aborts.
            if (MessageBox.Show(Strings.ConfirmDefaults, Strings.DeviceTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            try
            {
                await _viewModel.ReadFirmwareDefaultsAsync(_viewModel.PollingToken);
                await Task.Delay(500);
                // Same read-back sequence as the EEPROM load: 500 ms pause, full read, rebind.
                await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken);
                BindControlsToViewModel();
                MessageBox.Show(Strings.DefaultsLoaded, Strings.DeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) when (ex is not OperationCanceledException) { ShowDeviceError(ex); }
        }

        private async void MnuDeviceAckAlarms_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline) { ShowOffline(Strings.OfflineWriteError); return; }
            try
            {
                await _viewModel.AckAlarmsAsync(_viewModel.PollingToken);
                MessageBox.Show(Strings.AckSent, Strings.DeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) when (ex is not OperationCanceledException) { ShowDeviceError(ex); }
        }

        private async void MnuDeviceReset_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline) { ShowOffline(Strings.OfflineWriteError); return; }
            // Restart needs an explicit Yes, with a warning icon.
            if (MessageBox.Show(Strings.ConfirmReset, Strings.DeviceTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            try
            {
                await _viewModel.ResetDeviceAsync(_viewModel.PollingToken);
                MessageBox.Show(Strings.ResetSent, Strings.DeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) when (ex is not OperationCanceledException) { ShowDeviceError(ex); }
        }

        private void MnuFileSettings_Click(object sender, EventArgs e)
        {
            _viewModel.OpenSettings();
            // The interval is re-read after the settings dialog so a changed refresh rate reaches
            // the view model; the settings controls are enabled only while offline.
            _viewModel.SetRefreshrate(_communicator.GetRefreshInterval());
        }

        private void MnuFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void UpdateLanguageCheckmark()
        {
            var current = _settingsService?.UserLanguage;
            // Only "en-US" and "es-UY" are recognised; any other stored language leaves both items
            // unchecked.
            englishToolStripMenuItem.Checked = current == "en-US";
            spanishToolStripMenuItem.Checked = current == "es-UY";
        }

        private void MnuLanguage_Click(object sender, EventArgs e)
        {
            if (sender is not ToolStripMenuItem mi || _settingsService is null) return;
            // Any other sender maps to an empty target; only the English and Spanish items use
            // this handler.
            var target = mi == englishToolStripMenuItem ? "en-US"
                       : mi == spanishToolStripMenuItem ? "es-UY" : string.Empty;

            // The callback sets the reload flag before raising LanguageChanged, so the close that
            // follows is seen as a language reload; if the switch does not happen, the checkmarks
            // are restored.
            if (!_shell.SwitchLanguage(target, _isDirty, _settingsService, () =>
            {
                _isReloadingForLanguage = true;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            })) UpdateLanguageCheckmark();
        }

        // Raised only from the language-switch callback.
        public event EventHandler LanguageChanged;

        private void btnAbout_Click(object sender, EventArgs e) =>
            AboutDialog.ShowAbout(this, title: "Evtenex VDCMon", info: "BID: 0x0501");


        #region Configuración con datos de dispositivo online (VDCMon)

        /// <summary>
        /// Evento para marcar que hubo cambios en el formulario y debe salvarse la configuración antes de salir
        /// </summary>
        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            // Shared by every editable control's change event; ignored while loading, and the '*'
            // is appended only once.
            if (_isLoading) return;
            _isDirty = true;
            if (!this.Text.EndsWith("*")) this.Text += "*";
        }

        private void BindControlsToViewModel()
        {
            // Without a configuration the controls keep whatever bindings they had.
            if (_viewModel?.CurrentConfig == null) return;
            // Old bindings are removed first; adding a second binding for the same control
            // property throws in WinForms, so every rebind depends on this.
            ClearAllBindings();
            var config = _viewModel.CurrentConfig;

            // ── Tab General: Baud Rate (ComboBox) ────────────────────────────
            // El SelectedIndex del ComboBox se bindea directamente a Value.
            var baudParam = config.GetParameter("BaudRate");
            if (baudParam != null)
            {
                // SelectedIndex is bound straight to Value, so the stored value is an index into
                // cbBaud's list, e.g. 2 selects "19200", not the rate itself.
                cbBaud.DataBindings.Add("SelectedIndex", baudParam, nameof(baudParam.Value),
                    formattingEnabled: true,
                    updateMode: DataSourceUpdateMode.OnPropertyChanged);
            }

            // A parameter missing from the configuration leaves its control unbound, since the
            // Bind helpers return on null.
            BindNud(nudMBS_Address, config.GetParameter("MBS_Address"));
            BindCheck(chkBuzzEnabled, config.GetParameter("Buzz_Enabled"));
            BindCheck(chkAutoACK, config.GetParameter("Auto_ACK"));

            var fwParam = config.GetParameter("Version_Firmware");
            if (fwParam != null)
            {
                // One-way (Never): the label only displays; Format turns blank or whitespace into
                // "---".
                var fwBind = new Binding("Text", fwParam, nameof(fwParam.Value),
                    formattingEnabled: true,
                    dataSourceUpdateMode: DataSourceUpdateMode.Never);
                fwBind.Format += (s, e) =>
                {
                    var raw = Convert.ToString(e.Value)?.Trim();
                    e.Value = Strings.Lbl_Firmware + ": " +
                              (string.IsNullOrEmpty(raw) ? "---" : raw);
                };
                lblVersionFirmware.DataBindings.Add(fwBind);
            }

            // ── Tabs Banks de baterías (4x): habilitación + voltajes ─────────
            for (int i = 0; i < 4; i++)
            {
                // i = 0 gives "Channel1", so that bank's parameters are "Channel1_Habilitado",
                // "Channel1_Status" and so on.
                string p = $"Channel{i + 1}";

                // Habilitado: byte 1/0 ↔ bool del CheckBox.
                var enParam = config.GetParameter($"{p}_Habilitado");
                if (enParam != null)
                {
                    var enBind = new Binding("Checked", enParam, nameof(enParam.Value),
                        formattingEnabled: true,
                        dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
                    // The stored byte is shown as checked when non-zero; Parse writes back exactly
                    // 1 or 0.
                    enBind.Format += (s, e) => e.Value = Convert.ToByte(e.Value) != 0;
                    enBind.Parse += (s, e) => e.Value = (bool)e.Value ? (byte)1 : (byte)0;
                    chkChEnabled[i].DataBindings.Add(enBind);
                }

                // Status: entero → texto de estado.
                BindStatusLabel(lblBankStatus[i], config.GetParameter($"{p}_Status"));

                // Error (COM) acumulado: entero sin formato.
                var errParam = config.GetParameter($"{p}_Error_com");
                // Error counter shown raw and one-way; no formatting is applied.
                if (errParam != null)
                    lblChErrorCom[i].DataBindings.Add("Text", errParam, nameof(errParam.Value),
                        formattingEnabled: false,
                        updateMode: DataSourceUpdateMode.Never);

                // Voltios (Vdc Actual): medición del firmware, formato V.
                var vdcParam = config.GetParameter($"{p}_Vdc_Actual");
                if (vdcParam != null)
                {
                    var vdcBind = new Binding("Text", vdcParam, nameof(vdcParam.Value),
                        formattingEnabled: true,
                        dataSourceUpdateMode: DataSourceUpdateMode.Never);
                    // Shown with two decimals, e.g. 12.5 becomes "12.50 V"; one-way, since the
                    // reading comes from the device.
                    vdcBind.Format += (s, e) =>
                        e.Value = $"{Convert.ToSingle(e.Value):F2} V";
                    lblChVdcActual[i].DataBindings.Add(vdcBind);
                }

                // Voltage thresholds go through BindFloatNud; delay is an integer in seconds
                // (control maximum 255) bound with BindNud.
                BindFloatNud(nudBankLowV[i], config.GetParameter($"{p}_Vdc_BajoVoltaje"));
                BindFloatNud(nudBankHighV[i], config.GetParameter($"{p}_Vdc_AltoVoltaje"));
                BindFloatNud(nudBankHyst[i], config.GetParameter($"{p}_Hysteresis"));
                BindNud(nudBankDelay[i], config.GetParameter($"{p}_Delay"));
            }
        }

        /// <summary>Texto del estado del firmware para la tabla.</summary>
        private static string StatusText(int v) => v switch
        {
            0 => Strings.Status_Normal,
            1 => Strings.Status_UV,
            2 => Strings.Status_OV,
            3 => Strings.Status_UVAck,
            4 => Strings.Status_OVAck,
            5 => Strings.Status_ComError,
            6 => Strings.Status_ComErrorAck,
            _ => v.ToString()
        };

        /// <summary>
        /// Bindea un Label de Status de Bank: texto según el valor int32
        /// (convertidor Format, solo lectura).
        /// </summary>
        private static void BindStatusLabel(Label lbl, Parameter? param)
        {
            // A missing status parameter leaves the label's designer text "-".
            if (param == null) return;
            var b = new Binding("Text", param, nameof(param.Value),
                formattingEnabled: true,
                dataSourceUpdateMode: DataSourceUpdateMode.Never);
            b.Format += (s, e) =>
            {
                // E.g. 3 gives Status_UVAck, while an unlisted code such as 9 is shown as "9".
                e.Value = StatusText(Convert.ToInt32(e.Value)); // texto de estado resuelto
            };
            lbl.DataBindings.Add(b);
        }

        /// <summary>
        /// Bindea un NumericUpDown a un parámetro float (voltajes de Bank)
        /// con formato habilitado y push al ViewModel en cada cambio.
        /// </summary>
        private static void BindFloatNud(NumericUpDown nud, Parameter? param)
        {
            if (param == null) return;
            // Differs from BindNud only in formattingEnabled true, which lets the binding convert
            // between the float parameter and the control's decimal Value.
            nud.DataBindings.Add("Value", param, nameof(param.Value),
                formattingEnabled: true,
                updateMode: DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Bindea un NumericUpDown con push al ViewModel en cada cambio.
        /// OnPropertyChanged es crítico para que Ctrl+S recoja el valor en
        /// curso sin esperar la validación del control.
        /// </summary>
        private static void BindNud(NumericUpDown nud, Parameter? param)
        {
            if (param == null) return;
            nud.DataBindings.Add("Value", param, nameof(param.Value),
                formattingEnabled: false,
                updateMode: DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Bindea un CheckBox con push al ViewModel en cada cambio.
        /// Mismo criterio que BindNud: OnPropertyChanged garantiza que el
        /// valor vigente viaja al ViewModel sin esperar perder el foco.
        /// </summary>
        private static void BindCheck(CheckBox chk, Parameter? param)
        {
            if (param == null) return;
            chk.DataBindings.Add("Checked", param, nameof(param.Value),
                formattingEnabled: false,
                updateMode: DataSourceUpdateMode.OnPropertyChanged);
        }

        // Must list every control BindControlsToViewModel binds; one left out would get a
        // duplicate binding on the next rebind.
        private void ClearAllBindings()
        {
            foreach (var c in new Control[] {
                // Fijos
                cbBaud, nudMBS_Address, chkBuzzEnabled, chkAutoACK, lblVersionFirmware,
                // Arrays (por canal)
                chkChEnabled[0], chkChEnabled[1], chkChEnabled[2], chkChEnabled[3],
                lblBankStatus[0], lblBankStatus[1], lblBankStatus[2], lblBankStatus[3],
                lblChErrorCom[0], lblChErrorCom[1], lblChErrorCom[2], lblChErrorCom[3],
                lblChVdcActual[0], lblChVdcActual[1], lblChVdcActual[2], lblChVdcActual[3],
                nudBankLowV[0], nudBankLowV[1], nudBankLowV[2], nudBankLowV[3],
                nudBankHighV[0], nudBankHighV[1], nudBankHighV[2], nudBankHighV[3],
                nudBankHyst[0], nudBankHyst[1], nudBankHyst[2], nudBankHyst[3],
                nudBankDelay[0], nudBankDelay[1], nudBankDelay[2], nudBankDelay[3]
            })
            {
                c.DataBindings.Clear();
            }
        }

        /// <summary>
        /// Suscribir al viewmodel.
        /// </summary>
        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged may arrive after the form is gone, so it is checked before anything
            // else.
            if (IsDisposed || Disposing) return;

            if (e.PropertyName == "IsOnline")
            {
                // Invoke runs the update on the UI thread whatever thread raised the event, and
                // the disposal check is repeated inside.
                Invoke(new MethodInvoker(() =>
                {
                    if (!IsDisposed && !Disposing) UpdateUiForConnectionStatus();
                }));
            }

            if (e.PropertyName == "CurrentConfig")
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;
                    // A replaced configuration is rebound with loading on, so values pushed into
                    // controls are not edits; the dirty mark is cleared, and loading ends only
                    // after the queued change events have run.
                    _isLoading = true;
                    BindControlsToViewModel();
                    _isDirty   = false;
                    this.Text  = this.Text.TrimEnd('*');
                    BeginInvoke(new Action(() =>
                    {
                        if (!IsDisposed && !Disposing) _isLoading = false;
                    }));
                }));
            }
        }

        private void UpdateUiForConnectionStatus()
        {
            // With no view model the form is treated as offline.
            var online = _viewModel?.IsOnline ?? false;
            stsLabel.Text = _communicator?.GetStatusString() ?? string.Empty;
            UpdateDeviceBadge();
            buttonConnect.Enabled = !online;
            // Connect and Settings are available only offline, Disconnect only online; the
            // matching menu items and the live checkbox follow the same state.
            buttonSettings.Enabled = !online;
            buttonDisconnect.Enabled = online;

            conectarToolStripMenuItem.Enabled = !online;
            ajustesToolStripMenuItem.Enabled = !online;
            desconectarToolStripMenuItem.Enabled = online;
            _shell.SetCommandsEnabled(online); // Read/Write/CMDs online (flowCommands)
            cbLiveUpdate.Enabled = online;
        }

        private void cbLiveUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // Refresca la interfaz y activa/desactiva el modo live del ViewModel.
            UpdateUiForConnectionStatus();
            // Refreshes the connection-dependent UI, then passes the checkbox state to the view
            // model's live mode.
            _viewModel?.SetLiveUpdateStatus(cbLiveUpdate.Checked);
        }

        private async void btnWriteAllToDevice(object sender, EventArgs e)
        {
            // Needs Yes to the overwrite question. After all parameters are written,
            // SaveToEepromAsync is awaited too, so a failed write skips the EEPROM save.
            if (!_viewModel.IsOnline) { ShowOffline(Strings.OfflineWriteError); return; }
            if (MessageBox.Show(Strings.WriteConfirmMessage, Strings.WriteConfirmTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            try
            {
                await _viewModel.WriteAllToDeviceAsync(_viewModel.PollingToken);
                await _viewModel.SaveToEepromAsync(_viewModel.PollingToken);
                MessageBox.Show(Strings.WriteSuccessMessage, Strings.WriteToDeviceTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message),
                    Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void btnReadFromDevice_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline) { ShowOffline(Strings.OfflineReadError); return; }
            if (MessageBox.Show(Strings.ReadConfirmMessage, Strings.ReadConfirmTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            try
            {
                // Suprime OnConfigurationChanged durante la carga masiva.
                _isLoading       = true;
                // Clearing the path means a later Save asks for a new file instead of overwriting
                // the one that was open.
                CurrentFilePath  = null;
                await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken);
                BindControlsToViewModel();
                _isDirty         = false;
                this.Text        = this.Text.TrimEnd('*');
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message),
                    Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Always reset, whether the read succeeded, failed or was cancelled.
                _isLoading = false;
            }
        }

        private void btnNewConfig_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.NewConfigConfirmMessage, Strings.NewConfigConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            // The path is cleared before the view model resets the configuration to its defaults.
            CurrentFilePath = null;
            _viewModel.ResetConfigurationToDefaults();
            MessageBox.Show(Strings.NewConfigCompleteMessage, Strings.NewConfigCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private async void saveButton_Click(object sender, EventArgs e)
        {
            // With no current file, Save behaves like Save As.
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

        private async Task SaveConfigurationAsAsync()
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.Filter = Strings.FileFilter;
                dlg.Title = Strings.SaveConfigTitle;
                // AddExtension with DefaultExt appends ".cfg" when the user types a name without
                // an extension.
                dlg.DefaultExt = "cfg";
                dlg.AddExtension = true;

                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                // The chosen path becomes current as soon as the dialog is accepted, before the
                // save runs.
                CurrentFilePath = dlg.FileName;
                await SaveConfigurationAsync(CurrentFilePath);
            }
        }

        private async Task SaveConfigurationAsync(string path)
        {
            try
            {
                // The dirty flag and '*' are cleared only when this await completes without
                // throwing; any exception is shown with its message.
                await _viewModel.SaveConfigurationAsync(path);
                _isDirty = false;
                this.Text = this.Text.TrimEnd('*');
                MessageBox.Show(Strings.SaveSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void loadButton_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = Strings.FileFilter;
                dlg.Title = Strings.OpenConfigTitle;
                // The dialog accepts only existing files, so a missing path never reaches
                // LoadConfigurationAsync.
                dlg.CheckFileExists = true;

                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                try
                {
                    await _viewModel.LoadConfigurationAsync(dlg.FileName);
                    // Set only after loading, so a failed load keeps the previous file as the
                    // current one.
                    CurrentFilePath = dlg.FileName;
                    MessageBox.Show(Strings.LoadSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region Designer

        void IConfigurationForm.Close()
        {
            // Forwards to Form.Close, which runs OnFormClosing and its unsaved-changes handling.
            Close();
        }

        #endregion

    }
}
