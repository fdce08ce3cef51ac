/*
 * A Windows Forms configuration window that edits one device type's parameters, syncs them with
 * the device through the view model and saves or loads them as files. The constructor lays out the
 * screen: it moves the five parameter group boxes into a tab, then attaches the live-monitoring
 * tabs and the shared module shell. The host must then call SetCommunicator, which creates the
 * view model, before Load reads default_config.json and binds every control to a parameter. Data
 * bindings carry edits into parameter objects, and the view model's PropertyChanged events drive
 * rebinding and button states. The _isLoading and _isDirty flags decide when a value change counts
 * as an unsaved edit.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using VelraFen.Persistence;

namespace VelraFen
{
    [ConfigurationPlugin(new ushort[] { 51713 }, Versions = new ushort[] { 2 }, Glyph = DeviceGlyph.PSU)]
    public partial class VelraFen_FRM : Form, IConfigurationForm
    {
        // These repeat the device type and version lists given in the ConfigurationPlugin
        // attribute, so the two must be kept in step.
        public ushort[] SupportedDeviceTypes => new ushort[] { 51713 };
        public ushort[] SupportedVersions => new ushort[] { 2 };

        // Created by WrapConfigInTabs in the constructor; the live tabs host and the shell both
        // receive this same instance.
        private TabControl tabConfig;

        /// <summary>Encapsula los cinco grupos de configuración en una pestaña, reubicando los
        /// controles in situ. Devuelve el TabControl creado para que el LiveTabsHost agregue sus
        /// pestañas de supervisión.</summary>
        private TabControl WrapConfigInTabs()
        {
            // The five group boxes are measured in form coordinates, before any of them is moved,
            // so their shared bounding box can size the new tab.
            var grouped = new Control[] { groupBox1, groupBox2, groupBox3, groupBox4, groupBox5 };
            int left = grouped.Min(g => g.Left), top = grouped.Min(g => g.Top);
            int right = grouped.Max(g => g.Right), bottom = grouped.Max(g => g.Bottom);

            var tabs = new TabControl { Name = "tabConfig" };
            var cfg = new TabPage(ChromeText.Get("Configuration")) { Name = "tabPageConfig" };
            tabs.TabPages.Add(cfg);
            // The tab sits 12 pixels left of and 42 pixels above the groups, leaving room for its
            // border and header. Example: groups spanning left 20, top 60, right 500, bottom 400
            // give a tab at (8, 18) sized 504 by 394.
            tabs.Location = new System.Drawing.Point(left - 8 - 4, top - 34 - 8);
            tabs.Size = new System.Drawing.Size(right - left + 16 + 8, bottom - top + 34 + 16 + 4);
            // Nunca por debajo del panel fijo de comandos (que era su límite natural en el diseñador):
            // el desbordamiento de la configuración se resuelve con scroll interno, no tapando comandos.
            if (tabs.Bottom > gbLiveCommands.Top - 4)
            {
                // Example: with gbLiveCommands.Top at 380 and tabs.Top at 18, the height is cut to
                // 358.
                tabs.Height = gbLiveCommands.Top - 4 - tabs.Top;
            }
            tabs.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            foreach (var g in grouped)
            {
                // Each group keeps its offset from the bounding box plus an 8-pixel margin, so the
                // box at left 20, top 60 lands at (8, 8) inside the page.
                var pos = new System.Drawing.Point(g.Left - left + 8, g.Top - top + 8);
                Controls.Remove(g);
                g.Location = pos;
                cfg.Controls.Add(g);
            }
            Controls.Add(tabs);
            // Brings the tab to the front of the form's z-order so it draws above other controls
            // it overlaps.
            tabs.BringToFront();
            return tabs;
        }

        // Raised from the language-switch callback in MnuLanguage_Click, after
        // _isReloadingForLanguage is set.
        public event EventHandler LanguageChanged;

        // Null until SetCommunicator runs; the live-tabs loader reads it later through a lambda
        // for that reason.
        private MainViewModelNS.MainViewModel _viewModel;
        private LiveTabsHost _live;
        private IModbusCommunicator _communicator;
        private ISettingsService _settingsService;
        // True once any bound value has been edited since the last load, save or rebind; it also
        // controls the trailing asterisk in the window title.
        private Boolean _isDirty;
        // While true, OnConfigurationChanged ignores ValueChanged events, so values pushed in by
        // binding are not counted as user edits.
        private Boolean _isLoading;
        private string _currentFilePath;
        // Passed to the shell's closing logic, so a close that follows a language switch can be
        // told apart from an ordinary close.
        private Boolean _isReloadingForLanguage;
        private ModuleShell _shell;

        private string CurrentFilePath
        {
            get => _currentFilePath;
            set
            {
                // The label shows only the file name. A null or empty path shows the localized
                // "NewFile" text, which marks a configuration not yet saved to a file.
                _currentFilePath = value;
                lblCurrentFile.Text = string.IsNullOrEmpty(_currentFilePath) ? ChromeText.Get("NewFile") : System.IO.Path.GetFileName(_currentFilePath);
            }
        }

        private void UpdateDeviceBadge()
        {
            // The constructor reaches this through AttachShell before any communicator is set, so
            // that first call returns at once; SetCommunicator calls it again once both exist.
            if (_communicator == null || _shell == null)
            {
                return;
            }
            // Prefers the view model's online flag and asks the communicator directly only while
            // no view model exists.
            Boolean online = _viewModel?.IsOnline ?? _communicator.GetConnectionStatus();
            ushort bid = _communicator.GetBID();
            _shell.SetDevice(online, _communicator.GetSID(), bid, "VelraFen", null, _communicator.GetStatusString());
        }

        private HelpPanelManager _helpPanelManager;

        public VelraFen_FRM()
        {
            // The order matters. Controls must exist before the help strings and tab wrapping,
            // tabConfig must exist before LiveTabsHost.Attach, and AttachShell comes last because
            // it takes tabConfig and the other controls.
            InitializeComponent();
            _helpPanelManager = new HelpPanelManager(this);
            RegisterHelpStrings();
            // Setting the property, not the field, also fills lblCurrentFile with the new-file
            // text.
            CurrentFilePath = null;
            EvtenexTheme.Apply(this);
            tabConfig = WrapConfigInTabs();
            // The loader gets a lambda instead of the view model itself, because _viewModel is
            // still null at this point.
            _live = LiveTabsHost.Attach(tabConfig, CargadorLive.Build(() => _viewModel));
            AttachShell();
        }

        private void AttachShell()
        {
            // The shell takes over the standard toolbar, menu, status bar and command group. The
            // four SID and BID controls are handed over as hidden parts. Progress is looked up by
            // name across all child controls and is null when no such ProgressBar exists.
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
                Hidden = new Control[] { lblSID, lblBID, Ind_SID, Ind_BID },
                LegacyStatusGroup = gbLiveUpdates,
                Glyph = DeviceGlyph.PSU
            });
            UpdateDeviceBadge();
        }

        // Looks up the resource key "Help_" plus the control name in the current Strings culture;
        // for example, nudVMinMM reads "Help_nudVMinMM". An empty name, a missing key or a missing
        // resource manager all give an empty string.
        private static string GetHelp(string controlName) =>
            string.IsNullOrEmpty(controlName) ? "" : Strings.ResourceManager?.GetString("Help_" + controlName, Strings.Culture) ?? "";

        private void RegisterHelpStrings()
        {
            // Buttons and the two indicator labels are registered one by one, because the
            // recursive pass below covers only data-entry control types.
            _helpPanelManager.SetHelp(btnSendConfigToDevice, GetHelp("btnSendConfigToDevice"));
            _helpPanelManager.SetHelp(btnReadFromDevice, GetHelp("btnReadFromDevice"));
            _helpPanelManager.SetHelp(buttonConnect, GetHelp("buttonConnect"));
            _helpPanelManager.SetHelp(buttonDisconnect, GetHelp("buttonDisconnect"));
            _helpPanelManager.SetHelp(buttonSettings, GetHelp("buttonSettings"));
            _helpPanelManager.SetHelp(btnAbout, GetHelp("btnAbout"));
            _helpPanelManager.SetHelp(btnNew, GetHelp("btnNew"));
            _helpPanelManager.SetHelp(btnLoadFromFile, GetHelp("btnLoadFromFile"));
            _helpPanelManager.SetHelp(btnSaveToFile, GetHelp("btnSaveToFile"));
            _helpPanelManager.SetHelp(Ind_BID, GetHelp("Ind_BID"));
            _helpPanelManager.SetHelp(Ind_SID, GetHelp("Ind_SID"));
            RegisterHelpForDataControls(this);
        }

        private void RegisterHelpForDataControls(Control parent)
        {
            // Walks every descendant, including the controls inside group boxes and tab pages. A
            // control gets help only when it is a NumericUpDown, ComboBox, CheckBox or TextBox and
            // a non-empty help text exists for its name.
            foreach (Control c in parent.Controls)
            {
                string text = GetHelp(c.Name);
                if (!string.IsNullOrEmpty(text) && (c is NumericUpDown || c is ComboBox || c is CheckBox || c is TextBox))
                {
                    _helpPanelManager.SetHelp(c, text);
                }
                RegisterHelpForDataControls(c);
            }
        }

        private void MnuHelpShowPanel_Click(object sender, EventArgs e)
        {
            // Toggles the panel and mirrors its state in the menu checkmark.
            _helpPanelManager.Enabled = !_helpPanelManager.Enabled;
            showHelpPanelToolStripMenuItem.Checked = _helpPanelManager.Enabled;
        }

        // Entry point for the host. It stores the services, builds the view model over a JSON
        // persistence service and subscribes to its changes. Load and most handlers dereference
        // _viewModel and _communicator, so this must run before the form is shown.
        public void SetCommunicator(IModbusCommunicator communicator, ISettingsService settingsService, IKUIService uiService)
        {
            _communicator = communicator;
            _settingsService = settingsService;

            var persistenceService = new JsonFilePersistenceService();
            _viewModel = new MainViewModelNS.MainViewModel(persistenceService, _communicator, uiService);

            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            // Copies the communicator's polling interval into the view model;
            // MnuFileSettings_Click repeats this after the settings dialog.
            _viewModel.SetRefreshrate(_communicator.GetRefreshInterval());

            UpdateUiForConnectionStatus();
            UpdateLanguageCheckmark();
            UpdateDeviceBadge();
        }

        private async void VelraFen_FRM_Load(object sender, EventArgs e)
        {
            try
            {
                // Set before loading so the ValueChanged events fired while bindings fill the
                // controls do not mark the configuration dirty.
                _isLoading = true;
                await _viewModel.LoadConfigurationAsync("default_config.json");
                // The form may have been closed while the file was loading, so touching its
                // controls afterwards is skipped.
                if (IsDisposed || Disposing)
                {
                    return;
                }
                BindControlsToViewModel();
                UpdateUiForConnectionStatus();
            }
            finally
            {
                // The flag is cleared only on a live form, including when the load throws.
                if (!IsDisposed && !Disposing)
                {
                    _isLoading = false;
                }
            }
        }

        private void MnuFileSettings_Click(object sender, EventArgs e)
        {
            _viewModel.OpenSettings();
            // The settings dialog may change the polling interval, so it is read again from the
            // communicator.
            _viewModel.SetRefreshrate(_communicator.GetRefreshInterval());
        }

        private async void MnuFileConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // Connection can fail in two ways. ConnectAsync may throw, handled in the catch
                // below, or it may return while the communicator still reports it is offline,
                // handled just after.
                await _viewModel.ConnectAsync();

                // Si el comunicador reportó desconexión sin lanzar, mostramos el motivo real
                if (_communicator != null && !_communicator.GetConnectionStatus())
                {
                    MessageBox.Show(
                        string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()),
                        ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), ex.Message), ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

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

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A form already being disposed skips the shell's checks and the base handler
            // entirely.
            if (IsDisposed || Disposing)
            {
                return;
            }
            // Cerrado estructurado del shell; luego libera el VM y los handlers del plugin.
            if (!_shell.HandleClosing(e, _isDirty, _isReloadingForLanguage, () => SaveOnClose()))
            {
                // When the shell returns false, only the base handler runs and the view model
                // stays subscribed and undisposed.
                base.OnFormClosing(e);
                return;
            }
            if (_viewModel != null)
            {
                // Unsubscribes before disposing so no later PropertyChanged can reach a form that
                // is closing.
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            _viewModel?.Dispose();
            base.OnFormClosing(e);
        }

        /// <summary>Guarda el archivo abierto (o pregunta la ruta) al cerrar; devuelve false si el
        /// usuario aborta.</summary>
        private Boolean SaveOnClose()
        {
            // With no view model there is nothing to save, and true lets the close go ahead.
            if (_viewModel == null)
            {
                return true;
            }
            var path = CurrentFilePath;
            // The path goes in by ref so the shell can replace it with one the user picks. The
            // form's path is updated only when the shell reports a successful save.
            Boolean saved = _shell.SaveOnClose(ref path, p => _viewModel.SaveConfigurationAsync(p), Strings.FileFilter, Strings.SaveConfigTitle);
            if (saved)
            {
                CurrentFilePath = path;
            }
            return saved;
        }

        private void ShowCommandResult(bool ok, string successMessage, string title = null)
        {
            // On failure a fixed, localized failure text is shown and successMessage is not used.
            if (ok)
            {
                MessageBox.Show(this, successMessage, title ?? Strings.CommandSentTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, ChromeText.Get("CommandFailed"), Strings.CommandFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Muestra un aviso en la barra de estado durante unos segundos.</summary>
        private async Task FlashInfoAsync(string text)
        {
            // The notice is cleared after 2.5 seconds, unless the form has been disposed during
            // the wait.
            _shell.SetInfo(text);
            await Task.Delay(2500);
            if (!IsDisposed)
            {
                _shell.SetInfo(null);
            }
        }

        private void MnuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            AboutDialog.ShowAbout(this, "Norvale VelraFen", null);
        }

        // Device values are stored in tenths. For display in a NumericUpDown, a stored 250 becomes
        // 25.0.
        private void FixedPoint_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is IConvertible)
            {
                e.Value = Convert.ToDecimal(e.Value) / 10.0m;
            }
        }

        // Same tenths scaling as FixedPoint_Format, but it gives text for labels; for example, a
        // stored 123 shows as "12.3".
        private void FixedPoint_FormatString(object sender, ConvertEventArgs e)
        {
            if (e.Value is IConvertible)
            {
                e.Value = (Convert.ToDecimal(e.Value) / 10.0m).ToString();
            }
        }

        // The reverse of FixedPoint_Format: an entry of 27.5 is stored as ushort 275. A negative
        // result, or one above 65535, makes Convert.ToUInt16 throw OverflowException.
        private void FixedPoint_Parse(object sender, ConvertEventArgs e)
        {
            if (e.Value is IConvertible)
            {
                decimal val = Convert.ToDecimal(e.Value);
                e.Value = Convert.ToUInt16(val * 10.0m);
            }
        }

        private void BindFixedPointControl(Control control, string propertyName, string parameterKey)
        {
            // The bindings are cleared first because this runs again on every configuration
            // change, and WinForms rejects a second binding on the same control property.
            control.DataBindings.Clear();
            var param = _viewModel.CurrentConfig.GetParameter(parameterKey);
            // If the configuration has no such parameter, the control is left with no binding at
            // all.
            if (param != null)
            {
                // With OnPropertyChanged, each edit reaches the parameter immediately, without
                // waiting for the control to lose focus.
                var binding = new System.Windows.Forms.Binding(propertyName, param, "Value", true, DataSourceUpdateMode.OnPropertyChanged);
                binding.Format += FixedPoint_Format;
                binding.Parse += FixedPoint_Parse;
                control.DataBindings.Add(binding);
            }
        }

        private void ChargingModeBinding_Format(object sender, ConvertEventArgs e)
        {
            // Maps the mode number to a localized text. Values from 0 to 4 each have their own
            // string, and any larger value shows the same text as 4. A value that is not a ushort
            // passes through unchanged.
            if (e.Value is ushort val)
            {
                switch (val)
                {
                    case 0: e.Value = Strings.Status_0; break;
                    case 1: e.Value = Strings.Status_1; break;
                    case 2: e.Value = Strings.Status_2; break;
                    case 3: e.Value = Strings.Status_3; break;
                    case 4: e.Value = Strings.Status_4; break;
                    default: e.Value = Strings.Status_4; break;
                }
            }
        }

        private void BindControl(Control control, string propertyName, string parameterKey, bool formattingEnabled = false, string formatString = null)
        {
            control.DataBindings.Clear();
            var param = _viewModel.CurrentConfig.GetParameter(parameterKey);
            if (param != null)
            {
                // Unlike BindFixedPointControl, no scaling is applied; the format arguments are
                // passed through so callers can turn on WinForms formatting.
                control.DataBindings.Add(propertyName, param, "Value", formattingEnabled, DataSourceUpdateMode.OnPropertyChanged, null, formatString);
            }
        }

        private void BindControlsToViewModel()
        {
            // These parameters are held in tenths and use the fixed-point converters; the PWM and
            // oversample values below are bound unscaled.
            BindFixedPointControl(nudVMinMM, "Value", "V_min_MM");
            BindFixedPointControl(nudVLimSupCCM, "Value", "V_lim_sup_CCM");
            BindFixedPointControl(nudILimSupCVM, "Value", "I_lim_sup_CVM");
            BindFixedPointControl(nudILimInfCVM, "Value", "I_lim_inf_CVM");
            BindFixedPointControl(nudVLimSupCVM, "Value", "V_lim_sup_CVM");
            BindFixedPointControl(nudILimSupFLM, "Value", "I_lim_sup_FLM");
            BindFixedPointControl(nudILimInfFLM, "Value", "I_lim_inf_FLM");
            BindFixedPointControl(nudVLimSupFLM, "Value", "V_lim_sup_FLM");
            BindFixedPointControl(nudVLimInfFLM, "Value", "V_lim_inf_FLM");

            BindControl(nudPWMICCM, "Value", "PWM_I_CCM");
            BindControl(nudPWMVCCM, "Value", "PWM_V_CCM");
            BindControl(nudPWMICVM, "Value", "PWM_I_CVM");
            BindControl(nudPWMVCVM, "Value", "PWM_V_CVM");
            BindControl(nudPWMIFLM, "Value", "PWM_I_FLM");
            BindControl(nudPWMVFLM, "Value", "PWM_V_FLM");
            BindControl(nudADCOversample, "Value", "adc_oversample");
            // The three timing and fan temperature values use the same tenths scaling, although
            // they sit among the unscaled bindings.
            BindFixedPointControl(nudTminModeChange, "Value", "tmin_mode_change");

            BindFixedPointControl(nudTeFanOn, "Value", "te_fan_on");
            BindFixedPointControl(nudTeFanHyst, "Value", "te_fan_hyst");

            // SID and BID come from the configuration's parameter list, like every other setting.
            BindControl(Ind_SID, "Text", "SID");
            BindControl(Ind_BID, "Text", "BID");
            lblModoActual.DataBindings.Clear();
            // The charging mode label is read-only and needs only the Format converter, so it gets
            // no Parse handler.
            var modeBinding = new System.Windows.Forms.Binding("Text", _viewModel.CurrentConfig.GetParameter("modoDeCarga"), "Value", true, DataSourceUpdateMode.OnPropertyChanged);
            modeBinding.Format += ChargingModeBinding_Format;
            lblModoActual.DataBindings.Add(modeBinding);

            lblVoltaje.DataBindings.Clear();
            lblCurrent.DataBindings.Clear();
            lblTemperature.DataBindings.Clear();
            var vBind = new System.Windows.Forms.Binding("Text", _viewModel.CurrentConfig.GetParameter("voltajeActual"), "Value", true, DataSourceUpdateMode.OnPropertyChanged);
            var iBind = new System.Windows.Forms.Binding("Text", _viewModel.CurrentConfig.GetParameter("corrienteActual"), "Value", true, DataSourceUpdateMode.OnPropertyChanged);
            var tempBind = new System.Windows.Forms.Binding("Text", _viewModel.CurrentConfig.GetParameter("temperaturaActual"), "Value", true, DataSourceUpdateMode.OnPropertyChanged);
            // Voltage, current and temperature are shown in tenths as text.
            vBind.Format += FixedPoint_FormatString;
            iBind.Format += FixedPoint_FormatString;
            tempBind.Format += FixedPoint_FormatString;
            lblVoltaje.DataBindings.Add(vBind);
            lblCurrent.DataBindings.Add(iBind);
            lblTemperature.DataBindings.Add(tempBind);

            cntrMB_CRCNOK.DataBindings.Clear();
            cntrMB_IA.DataBindings.Clear();
            cntrMB_NMA.DataBindings.Clear();
            cntrMB_OK.DataBindings.Clear();
            cntrMB_PTS.DataBindings.Clear();
            cntrMB_WA.DataBindings.Clear();

            // The Modbus error counters are bound with formatting disabled, so the raw parameter
            // value is shown as text.
            cntrMB_CRCNOK.DataBindings.Add("Text", _viewModel.CurrentConfig.GetParameter("MBS_ErCount_BadCRC"), "Value", false, DataSourceUpdateMode.OnPropertyChanged);
            cntrMB_IA.DataBindings.Add("Text", _viewModel.CurrentConfig.GetParameter("MBS_ErCount_IllegalAction"), "Value", false, DataSourceUpdateMode.OnPropertyChanged);
            cntrMB_NMA.DataBindings.Add("Text", _viewModel.CurrentConfig.GetParameter("MBS_ErCount_NotMyAddress"), "Value", false, DataSourceUpdateMode.OnPropertyChanged);
            cntrMB_OK.DataBindings.Add("Text", _viewModel.CurrentConfig.GetParameter("MBS_ErCount_OK"), "Value", false, DataSourceUpdateMode.OnPropertyChanged);
            cntrMB_PTS.DataBindings.Add("Text", _viewModel.CurrentConfig.GetParameter("MBS_ErCount_PacketTooShort"), "Value", false, DataSourceUpdateMode.OnPropertyChanged);
            cntrMB_WA.DataBindings.Add("Text", _viewModel.CurrentConfig.GetParameter("MBS_ErCount_WrongAddress"), "Value", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events can arrive while the form is closing, and Invoke on a disposed form would
            // fail.
            if (IsDisposed || Disposing)
            {
                return;
            }
            if (e.PropertyName == nameof(MainViewModelNS.MainViewModel.IsOnline))
            {
                // Invoke runs the update on the form's UI thread and waits for it, so this handler
                // can be raised from any thread. Disposal is checked again inside because the form
                // may close before the delegate runs.
                Invoke((MethodInvoker)(() =>
                {
                    if (IsDisposed || Disposing)
                    {
                        return;
                    }
                    UpdateUiForConnectionStatus();
                }));
            }
            if (e.PropertyName == nameof(MainViewModelNS.MainViewModel.CurrentConfig))
            {
                Invoke((MethodInvoker)(() =>
                {
                    if (IsDisposed || Disposing)
                    {
                        return;
                    }
                    try
                    {
                        // A new configuration object replaces any edits. Rebinding happens with
                        // _isLoading set, then the dirty flag and the title asterisk are cleared.
                        _isLoading = true;
                        BindControlsToViewModel();
                        _isDirty = false;
                        // TrimEnd removes every trailing asterisk, not just one.
                        Text = Text.TrimEnd('*');
                    }
                    finally
                    {
                        _isLoading = false;
                    }
                }));
            }
        }

        private void UpdateUiForConnectionStatus()
        {
            bool isOnline = _viewModel.IsOnline;
            bool live = cbLiveUpdate.Checked;
            stsLabel.Text = _communicator.GetStatusString();
            UpdateDeviceBadge();
            // Connect and settings are offered only when offline and disconnect only when online.
            // The live checkbox needs a connection, and the legacy status group needs both a
            // connection and a checked live box.
            buttonConnect.Enabled = !isOnline;
            buttonSettings.Enabled = !isOnline;
            buttonDisconnect.Enabled = isOnline;
            conectarToolStripMenuItem.Enabled = !isOnline;
            desconectarToolStripMenuItem.Enabled = isOnline;
            ajustesToolStripMenuItem.Enabled = !isOnline;
            _shell.SetCommandsEnabled(isOnline);
            cbLiveUpdate.Enabled = isOnline;
            gbLiveUpdates.Enabled = isOnline && live;
        }

        private async void btnWriteAllToDevice(object sender, EventArgs e)
        {
            if (_viewModel.IsOnline)
            {
                var result = MessageBox.Show(Strings.WriteConfirmMessage, Strings.WriteConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result != DialogResult.Yes)
                {
                    return;
                }
                try
                {
                    // Both calls use the view model's polling token, so a cancellation ends up in
                    // the silent catch below.
                    var written = await _viewModel.WriteAllToDeviceAsync(_viewModel.PollingToken);
                    // The EEPROM save runs only if the write succeeded, because && short-circuits.
                    // The reported result is the outcome of the whole sequence.
                    var eep = written && await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken);
                    ShowCommandResult(eep, Strings.WriteSuccessMessage, Strings.WriteToDeviceTitle);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    // The offline case is handled separately below, because the write is never
                    // attempted without a connection.
                    MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(Strings.OfflineWriteError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private async void btnReadFromDevice_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineReadError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var result = MessageBox.Show(Strings.ReadConfirmMessage, Strings.ReadConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                try
                {
                    // The path is cleared before the read because the data will no longer match
                    // any file; it stays cleared even if the read fails or is cancelled.
                    CurrentFilePath = null;
                    await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken);
                    MessageBox.Show(Strings.ReadSuccessMessage, Strings.ReadFromDeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnNewConfig_Click(object sender, EventArgs e)
        {
            // Asks the user to confirm. Only a Yes answer discards the file path and resets the
            // configuration to defaults.
            var result = MessageBox.Show(Strings.NewConfigConfirmMessage, Strings.NewConfigConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                CurrentFilePath = null;
                _viewModel.ResetConfigurationToDefaults();
                MessageBox.Show(Strings.NewConfigCompleteMessage, Strings.NewConfigCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private async void saveButton_Click(object sender, EventArgs e)
        {
            // With no file yet, Save falls back to Save As so the user picks a path.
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
            using (var saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = Strings.FileFilter;
                saveDialog.Title = Strings.SaveConfigTitle;
                // Adds ".cfg" when the user types a name with no extension.
                saveDialog.DefaultExt = "cfg";
                saveDialog.AddExtension = true;
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // The path is stored before saving, so it is kept even if the save then fails.
                    CurrentFilePath = saveDialog.FileName;
                    await SaveConfigurationAsync(CurrentFilePath);
                }
            }
        }

        private async Task SaveConfigurationAsync(string filePath)
        {
            try
            {
                // Errors are shown and not rethrown, so callers such as Save and Save As always
                // finish normally. The dirty flag and the asterisk are cleared only after a
                // successful save.
                await _viewModel.SaveConfigurationAsync(filePath);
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
            openDialog.Filter = Strings.FileFilter;
            openDialog.Title = Strings.OpenConfigTitle;
            // The dialog only lets the user confirm an existing file.
            openDialog.CheckFileExists = true;
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    await _viewModel.LoadConfigurationAsync(openDialog.FileName);
                    // The path is set only after the load succeeds, so a failed load keeps the previous path.
                    CurrentFilePath = openDialog.FileName;
                    MessageBox.Show(Strings.LoadSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async void btnDeviceForceDefaults_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show(Strings.ReadDefaultsConfirmMessage, Strings.ReadDefaultsConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                try
                {
                    // The view model reports success or failure as a bool and ShowCommandResult
                    // shows the matching message; exceptions are reported here instead, and
                    // cancellation is ignored.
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

        private async void btnDeviceReadConfigEEPROM_click(object sender, EventArgs e)
        {
            var result = MessageBox.Show(Strings.ReadEepromConfirmMessage, Strings.ReadEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                try
                {
                    // Same flow as the defaults command: a bool result goes to ShowCommandResult,
                    // an exception gets its own message, and cancellation is silent.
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

        private async void btnDeviceSaveConfigEEPROM_click(object sender, EventArgs e)
        {
            var result = MessageBox.Show(Strings.SaveEepromConfirmMessage, Strings.SaveEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                try
                {
                    // Live polling is paused while the EEPROM save runs and is then restored to
                    // match the checkbox. If the save throws, the finally below restores it, or
                    // polling would stay off while the checkbox shows it on.
                    _viewModel.SetLiveUpdateStatus(false);
                    ShowCommandResult(await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken), Strings.SaveEepromSuccess);
                    _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally { _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked); }
            }
        }

        private void cbLiveUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // Buttons and groups are refreshed before polling changes, so gbLiveUpdates follows
            // the new checkbox state.
            UpdateUiForConnectionStatus();
            _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
        }

        private void UpdateLanguageCheckmark()
        {
            // Only "en-US" and "es-UY" are recognised; any other stored value leaves both items
            // unchecked.
            string current = _settingsService.UserLanguage;
            englishToolStripMenuItem.Checked = (current == "en-US");
            spanishToolStripMenuItem.Checked = (current == "es-UY");
        }

        private void MnuLanguage_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null) return;

            // Any sender other than the two language items gives an empty target language.
            var targetLang = (item == englishToolStripMenuItem) ? "en-US" :
                             (item == spanishToolStripMenuItem) ? "es-UY" : "";

            // The callback runs only if the shell goes ahead with the switch. It sets the reload
            // flag before raising LanguageChanged, so a close that follows passes that flag to
            // HandleClosing.
            if (!_shell.SwitchLanguage(targetLang, _isDirty, _settingsService, () =>
                {
                    _isReloadingForLanguage = true;
                    LanguageChanged?.Invoke(this, EventArgs.Empty);
                }))
            {
                // When the switch does not happen, the checkmarks are reset from the stored
                // language setting.
                UpdateLanguageCheckmark();
            }
        }

        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            // Every parameter NumericUpDown routes its ValueChanged here; changes made while
            // loading or rebinding do not count as edits.
            if (_isLoading)
                return;

            if (!_isDirty)
            {
                // The asterisk is added only on the first edit; later edits leave the title alone
                // until a save or rebind clears it.
                _isDirty = true;
                Text += "*";
            }
        }

        // Explicit interface implementation that forwards the host's close request to Form.Close,
        // so the normal OnFormClosing checks still run.
        void IConfigurationForm.Close()
        {
            Close();
        }
    }
}
