/*
 * Edits a device configuration held by a MainViewModel and moves it between the form,
 * configuration files and the device over Modbus, for device types 1027 and 1028. SetCommunicator
 * has to run before the form is shown, because the Load handler and most click handlers use
 * _viewModel, which is created only there. Each control is bound to a named parameter of
 * CurrentConfig through BindParam or MakeBinding, and controls whose parameter is missing from the
 * current schema are disabled. View-model notifications are marshalled with Invoke to refresh
 * connection-dependent enabling and firmware menu marks, or to rebind everything when
 * CurrentConfig is replaced. The shared flags _isLoading and _isDirty decide when edits add the
 * "*" to the title and when saves, loads and reads clear it.
 */
namespace RPMConfV7
{
    using EvtenexConf.Core;
    using RPMConfV7.MainViewModelNS;
    using RPMConfV7.Persistence;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    
    [EvtenexConf.Core.ConfigurationPlugin(new ushort[] { 1027, 1028 }, //1027 = RPMv7.0
                                                                     //1028 = RPMv7.0D
      VersionsMember = nameof(KnownVersions),
      Glyph = DeviceGlyph.RPM)]
    public partial class RPMv7Conf : Form, EvtenexConf.Core.IConfigurationForm
    {
        // Created in SetCommunicator; it is still null during the constructor, which is why the
        // constructor hands lambdas, not values, to the calibration and live tabs.
        private MainViewModel _viewModel;
        // Live-tab host attached to tabConfig; RpmLive.Build receives a lambda so the view model
        // is read when needed rather than captured as null at construction.
        private EvtenexConf.Core.Live.LiveTabsHost _live;
        // Static so the plugin attribute can name it through VersionsMember; it returns every SID
        // listed in FirmwareCatalog, and SupportedVersions returns the same array.
        public static ushort[] KnownVersions() =>
            RPMConfV7.Firmware.FirmwareCatalog.AllKnownSids().ToArray();
        // Set in SetCommunicator; UpdateDeviceBadge, the calibration lambdas and UpdateV7Ui check
        // it for null, while UpdateUiForConnectionStatus and the settings handler use it directly.
        private EvtenexConf.Core.IModbusCommunicator _communicator;
        private EvtenexConf.Core.ISettingsService _settingsService;
        // True once a bound control changes outside a load; it drives the "*" title suffix and is
        // passed to the shell's closing and language-switch flows so they can offer to save.
        private bool _isDirty = false;
        // Suppresses OnConfigurationChanged while values are pushed into controls by code (startup
        // load, device read, rebinding), so those pushes do not mark the configuration as edited.
        private bool _isLoading = false;
        private string _currentFilePath;
        // Becomes true only inside the language-switch callback, just before LanguageChanged is
        // raised, and is passed to HandleClosing when the form later closes.
        private bool _isReloadingForLanguage = false;
        private EvtenexConf.Core.ModuleShell _shell;
        private EvtenexConf.Core.HelpPanelManager _helpPanelManager;

        // Fixed list that repeats the device types given to the plugin attribute above.
        public ushort[] SupportedDeviceTypes => new ushort[] { 1027, 1028 };
        public ushort[] SupportedVersions => KnownVersions();
        public event EventHandler LanguageChanged;

        // Propiedad para manejar la ruta del archivo actual y actualizar la UI
        private string CurrentFilePath
        {
            get => _currentFilePath;
            // An empty or null path shows the localized "NewFile" caption; any other value shows
            // only the file name, so a path ending in cfg\pump.cfg shows pump.cfg.
            set
            {
                _currentFilePath = value;
                // Actualizar el label lblCurrentFile
                this.lblCurrentFile.Text = string.IsNullOrEmpty(_currentFilePath)
                    ? EvtenexConf.Core.ChromeText.Get("NewFile")
                    : System.IO.Path.GetFileName(_currentFilePath);
            }
        }

        // v3.0: Insignia de conexión.
        private void UpdateDeviceBadge()
        {
            // The constructor reaches this through AttachShell before SetCommunicator, when both
            // fields may still be null, so the badge is simply not updated then.
            if (_communicator == null || _shell == null) return;
            // Prefers the view model's IsOnline and falls back to the communicator's own status
            // while no view model exists.
            bool online = _viewModel?.IsOnline ?? _communicator.GetConnectionStatus();
            ushort bid = _communicator.GetBID();
            // BID 1028 gets the "D" model label and any other BID the plain one; the detected
            // firmware label is passed only while online, otherwise null.
            _shell.SetDevice(online, _communicator.GetSID(), bid,
                bid == 1028 ? "RPM V7.0D" : "RPM V7.0",
                online ? _viewModel?.DetectedVersion?.Label : null,
                _communicator.GetStatusString());
        }

        public RPMv7Conf()
        {
            InitializeComponent();
            // Inserts the generated pages at tab index 2 onward, so the two designer pages
            // (general and relays) must already exist.
            BuildV7Ui();
            BuildFirmwareMenu();
            _helpPanelManager = new EvtenexConf.Core.HelpPanelManager(this);
            // Runs after BuildV7Ui so the recursive help walk also reaches the generated "v7_"
            // controls.
            RegisterHelpStrings();
            // Assigning null goes through the setter and shows the "new file" caption before any
            // file is loaded.
            CurrentFilePath = null;
            EvtenexConf.Core.EvtenexTheme.Apply(this);
            // v7.1: pestaña de calibración.
            tabConfig.TabPages.Add(EvtenexConf.Core.Calibration.CalibrationPage.CreateTab(
                new EvtenexConf.Core.Calibration.CalibrationPage.Options
                {
                    Communicator = () => _communicator,
                    IsOnline = () => _viewModel?.IsOnline ?? false,
                    Pickups = () => _communicator != null
                                    && _communicator.GetBID() == 1028 ? 2 : 1,
                    MinSid = 1808,
                    MinVersionText = "7.1",
                }));
            // v7.1: pestañas en vivo.
            _live = EvtenexConf.Core.Live.LiveTabsHost.Attach(tabConfig,
                RpmLive.Build(() => _viewModel));
            // The calibration options above are lambdas because _communicator and _viewModel stay
            // null until SetCommunicator; Pickups yields 2 only when the BID is 1028, otherwise 1.
            // The shell is attached last, after every tab has been added.
            AttachShell();
        }

        private void AttachShell()
        {
            // Hands the designer's chrome controls to ModuleShell; the progress bar is found by
            // name with a recursive search, so renaming it would make Progress null. The SID/BID
            // labels go in as Hidden.
            _shell = EvtenexConf.Core.ModuleShell.Attach(this, new EvtenexConf.Core.ModuleShellParts
            {
                Menu = this.menuStrip1, Status = this.stsMain, Tabs = this.tabConfig,
                NewButton = this.btnNew, OpenButton = this.btnLoadFromFile,
                SaveButton = this.btnSaveToFile, AboutButton = this.btnAbout,
                FileCaption = this.label9, FileName = this.lblCurrentFile,
                ConnectButton = this.buttonConnect, DisconnectButton = this.buttonDisconnect,
                SettingsButton = this.buttonSettings,
                LiveCheck = this.cbLiveUpdate, CommandGroup = this.gbLiveCommands,
                Progress = this.Controls.Find("progressBar1", true).FirstOrDefault()
                           as System.Windows.Forms.ProgressBar,
                Hidden = new[] { this.lblSID, this.lblBID, this.Ind_SID, this.Ind_BID },
                LegacyStatusGroup = this.gbLiveUpdates,
                Glyph = EvtenexConf.Core.DeviceGlyph.RPM,
            });
            // Without a communicator yet this returns at once; the badge is refreshed again from
            // SetCommunicator and from every connection-status update.
            UpdateDeviceBadge();
        }

        // Looks up "Help_" plus the control name in Strings for the current culture; an empty
        // name, a missing resource manager or a missing key all give "", which the recursive pass
        // treats as no help.
        private static string GetHelp(string controlName)
        {
            if (string.IsNullOrEmpty(controlName)) return "";
            return Strings.ResourceManager?.GetString(
                "Help_" + controlName, Strings.Culture) ?? "";
        }

        // Registra las cadenas de ayuda de este formulario en el panel contextual.
        private void RegisterHelpStrings()
        {
            // These controls are registered one by one even when their help string is empty; the
            // recursive pass below skips empty strings.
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
            _helpPanelManager.SetHelp(cbLiveUpdate, GetHelp("cbLiveUpdate"));
            _helpPanelManager.SetHelp(Ind_BID, GetHelp("Ind_BID"));
            _helpPanelManager.SetHelp(Ind_SID, GetHelp("Ind_SID"));

            RegisterHelpForDataControls(this);
        }

        // Registra la ayuda de los controles de datos de forma recursiva.
        private void RegisterHelpForDataControls(Control parent)
        {
            // Recurses into every child, so controls inside tab pages and group boxes are reached,
            // but only NumericUpDown, ComboBox, CheckBox and TextBox receive help from this pass;
            // containers' own help keys are ignored here.
            foreach (Control c in parent.Controls)
            {
                string help = GetHelp(c.Name);
                if (!string.IsNullOrEmpty(help))
                {
                    if (c is NumericUpDown || c is ComboBox || c is CheckBox || c is TextBox)
                    {
                        _helpPanelManager.SetHelp(c, help);
                    }
                }
                RegisterHelpForDataControls(c);
            }
        }

        // Alterna la visibilidad del panel contextual de ayuda.
        private void MnuHelpShowPanel_Click(object sender, EventArgs e)
        {
            // The menu item's check mark is set from the manager's state after toggling, so the
            // two cannot drift apart.
            _helpPanelManager.Enabled = !_helpPanelManager.Enabled;
            showHelpPanelToolStripMenuItem.Checked = _helpPanelManager.Enabled;
        }

        // Recibe el comunicador y los servicios, crea el ViewModel y vincula los controles
        public void SetCommunicator(
            EvtenexConf.Core.IModbusCommunicator communicator,
            EvtenexConf.Core.ISettingsService settingsService,
            EvtenexConf.Core.IKUIService uiService)
        {
            // Both services are stored first: the firmware-update hook and the view model below
            // use the communicator, and UpdateLanguageCheckmark reads _settingsService.
            _communicator = communicator;
            _settingsService = settingsService;
            // Actualización de firmware del equipo.
            _shell.EnableFirmwareUpdate(communicator, new EvtenexConf.Core.Firmware.FirmwareUpdateTarget
            {
                DeviceName = "RPM V7",
                Bids = new ushort[] { 1027, 1028 },
                Mcu = "PIC18F46K22",
                EntryRegister = 7, EntryValue = 0x55,
            }, () => _viewModel?.RefreshDetectedFirmware(true));
            // Dependencias del ViewModel
            var persistenceService = new JsonFilePersistenceService();
            // The view model is given the communicator's SID as it stands now; the firmware-update
            // callback registered above reads _viewModel only when it runs, so it can be
            // registered before the view model exists.
            _viewModel = new MainViewModel(
              persistenceService, _communicator, uiService, _communicator.GetSID());


            // Suscribimos a los cambios de estado de comunicación
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            // Subscribing before binding means later CurrentConfig replacements are rebound
            // through ViewModel_PropertyChanged; this call binds the initial configuration.
            BindControlsToViewModel();
            // Needs both _viewModel and _communicator, so it can only run from this point on.
            UpdateUiForConnectionStatus();
            UpdateLanguageCheckmark();
            UpdateFirmwareMenuChecks();
            // Nota: BID y SID se actualizarán dentro del método UpdateUiForConnectionStatus()
            UpdateDeviceBadge();
        }

        private async void RPMv7Conf_Load(object sender, EventArgs e)
        {
            try
            {
                // Set before loading so values from the default file that reach the bound controls
                // do not mark the form dirty.
                _isLoading = true;
                // "default_config.json" is a relative path, so it is resolved against the
                // process's current directory.
                await _viewModel.LoadConfigurationAsync("default_config.json");
                // The form may close while the load is awaited; the handler then stops before
                // touching any control.
                if (IsDisposed || Disposing) return;
                // Recorre todas las pestañas y deja seleccionada la primera
                for (int i = tabConfig.TabCount - 1; i >= 0; i--)
                {
                    // Selects the tabs from the last one down to index 0, so each page is shown
                    // once and the form ends on the first tab; with four tabs the order is 3, 2,
                    // 1, 0.
                    tabConfig.SelectedIndex = i;
                }
                UpdateUiForConnectionStatus();
            }
            finally
            {
                // The finally also runs after the early return; on a disposed form the flag is
                // left as it is.
                if (!IsDisposed && !Disposing)
                    _isLoading = false;
            }
        }

        private void MnuFileSettings_Click(object sender, EventArgs e)
        {
            _viewModel.OpenSettings();// Llama al método del ViewModel para abrir la ventana.
            // The communicator's refresh interval is passed to the view model after the settings
            // dialog closes, whether or not the user changed it.
            _viewModel.SetRefreshrate(_communicator.GetRefreshInterval()); // refresco del display
        }

        private async void MnuFileConnect_Click(object sender, EventArgs e)
        {
            try
            {
                await _viewModel.ConnectAsync();
                // Si el comunicador reporta desconectado, el ping falló
                // (dispositivo inaccesible o con otra SID) — avisar al usuario.
                if (_communicator != null && !_communicator.GetConnectionStatus())
                {
                    System.Windows.Forms.MessageBox.Show(
                        String.Format(EvtenexConf.Core.ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()),
                        EvtenexConf.Core.ChromeText.Get("Error"),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Thrown exceptions are reported with the error icon; a connect that finished
                // without throwing but left the communicator offline is reported above with the
                // warning icon.
                System.Windows.Forms.MessageBox.Show(
                    String.Format(EvtenexConf.Core.ChromeText.Get("ConnectionFailed"), ex.Message),
                    EvtenexConf.Core.ChromeText.Get("Error"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        private async void MnuFileDisConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // Disconnect errors are shown but not rethrown, so an async void handler never
                // surfaces an unhandled exception here.
                await _viewModel.DisconnectAsync();
            }
            catch (Exception ex) // Puerto ya cerrado, acceso denegado, etc.
            {
                // Se notifica al usuario en lugar de propagar la excepción a la UI.
                System.Windows.Forms.MessageBox.Show(  ex.Message,
                                                       Strings.CommunicationErrorTitle,
                                                       System.Windows.Forms.MessageBoxButtons.OK,
                                                       System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // On a form already disposing, this returns without calling base, so FormClosing
            // subscribers are not raised a second time.
            if (IsDisposed || Disposing) return;

            // v3.0: guardar, descartar o cancelar.
            if (!_shell.HandleClosing(e, _isDirty, _isReloadingForLanguage, SaveOnClose))
            {
                // When HandleClosing returns false, the view model is neither unsubscribed nor
                // disposed; base still runs so FormClosing subscribers see the event.
                base.OnFormClosing(e);
                return;
            }
            if (_viewModel != null)
            {
                // Unsubscribing before Dispose keeps notifications raised during disposal from
                // reaching a form that is closing.
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            _viewModel?.Dispose();
            base.OnFormClosing(e);
        }

        // v3.0: guardado con nombre para el cuadro de cierre.
        private bool SaveOnClose()
        {
            // With no view model there is nothing to save, and true is returned.
            if (_viewModel == null) return true;
            var path = CurrentFilePath;
            // The path is passed by ref so the shell can replace it with a name the user chooses;
            // CurrentFilePath changes only when the save succeeds, so a failed or cancelled save
            // keeps the old caption.
            bool ok = _shell.SaveOnClose(ref path,
                p => _viewModel.SaveConfigurationAsync(p),
                Strings.FileFilter, Strings.SaveConfigTitle);
            if (ok) CurrentFilePath = path;
            return ok;
        }

        // Resultado de comandos al dispositivo (v2.3.1): el ACK Modbus solo confirma
        // recepción; el éxito se informa aparte para dejar claro que el comando se ejecutó.
        private void ShowCommandResult(bool ok, string successMessage,
            string title = null)
        {
            // On failure successMessage is ignored and the generic "CommandFailed" text is shown;
            // a null title falls back to CommandSentTitle.
            if (ok)
                MessageBox.Show(this, successMessage, title
                    ?? Strings.CommandSentTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(this, EvtenexConf.Core.ChromeText.Get("CommandFailed"),
                    Strings.CommandFailedTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Shows the text in the shell for 2500 ms and then clears it, unless the form was disposed
        // during the wait.
        private async System.Threading.Tasks.Task FlashInfoAsync(string text)
        {
            _shell.SetInfo(text);
            await System.Threading.Tasks.Task.Delay(2500);
            if (!IsDisposed) _shell.SetInfo(null);
        }

        private void MnuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        // Nuevo evento handler para el botón Acerca de...
        private void btnAbout_Click(object sender, EventArgs e)
        {
            // Muestra el formulario existente, pasando la instancia de este como propietario.
            EvtenexConf.Core.AboutDialog.ShowAbout(this, "Evtenex RPM V7", null);
        }

        // Only byte values are translated; a value of any other type passes through unchanged.
        // Codes 0 to 4 map to off, starting, running, stopping and error, so 2 shows StatusRunning
        // and 7 shows StatusUnknown.
        private void RelayStatusBinding_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is byte status)
            {
                switch (status)
                {
                    case 0: e.Value = Strings.StatusOff; break;
                    case 1: e.Value = Strings.StatusStarting; break;
                    case 2: e.Value = Strings.StatusRunning; break;
                    case 3: e.Value = Strings.StatusStopping; break;
                    case 4: e.Value = Strings.StatusError; break;
                    default: e.Value = Strings.StatusUnknown; break;
                }
            }
        }

        // Byte 0 shows ModeFrequency, 1 ModePeriod and any other byte StatusUnknown; non-byte
        // values are left as they are.
        private void ModeStatusBinding_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is byte mode)
            {
                switch (mode)
                {
                    case 0: e.Value = Strings.ModeFrequency; break;
                    case 1: e.Value = Strings.ModePeriod; break;
                    default: e.Value = Strings.StatusUnknown; break;
                }
            }
        }

        // Any IConvertible is accepted, so a ushort 1 shows SimStatusActive and 0 an empty label;
        // values that cannot become an Int32, such as text or a number above Int32.MaxValue, throw
        // and show InvalidData.
        private void SimulationStatusBinding_Format(object sender, ConvertEventArgs e)
        {
            // El valor llega tipado (UINT16); se convierte de forma neutral para
            // interpretar los códigos del firmware (0/1/2) sin compararlo con un
            // literal de tipo distinto.
            if (e.Value is IConvertible)
            {
                try
                {
                    switch (Convert.ToInt32(e.Value))
                    {
                        case 0: e.Value = ""; break;
                        case 1: e.Value = Strings.SimStatusActive; break;
                        default: e.Value = Strings.SimStatusError; break;
                    }
                }
                catch { e.Value = Strings.InvalidData; }
            }
        }

        // ***** Vinculacion de Datos Automatizada *****

        // Pro-firmware (v3.1): un firmware más viejo puede no traer esquemas/registros
        // nuevos de la última release. El control se deshabilita y queda en el valor
        // por defecto (nunca se presenta un 0 falso ni se escribe).
        private readonly System.Collections.Generic.HashSet<Control> _disabledByFirmware
            = new System.Collections.Generic.HashSet<Control>();

        // The set makes sure a control is re-enabled only if this method disabled it; controls
        // disabled for other reasons, such as connection state, stay as they are when their
        // parameter is present.
        private void SetPresence(Control control, bool present)
        {
            if (!present)
            {
                if (_disabledByFirmware.Add(control))
                {
                    control.Enabled = false;
                }
            }
            else if (_disabledByFirmware.Remove(control))
            {
                control.Enabled = true;
            }
        }

        // Binds without formatting and writes back on every property change; when the parameter is
        // missing, the control is disabled, no binding is added and it keeps whatever value it
        // already shows.
        private void BindParam(Control control, string property, string parameterName)
        {
            var param = _viewModel.CurrentConfig.GetParameter(parameterName);
            SetPresence(control, param != null);
            if (param != null) control.DataBindings.Add(property, param, nameof(EvtenexConf.Core.Parameter.Value), false, DataSourceUpdateMode.OnPropertyChanged);
        }

        // Unlike BindParam, formatting is enabled so Format handlers the caller attaches actually
        // run; a missing parameter returns null, which AddBinding turns into a disabled control.
        private Binding MakeBinding(string property, string parameterName)
        {
            var param = _viewModel.CurrentConfig.GetParameter(parameterName);
            return param != null ? new Binding(property, param, nameof(EvtenexConf.Core.Parameter.Value), true, DataSourceUpdateMode.OnPropertyChanged)
                                 : null;
        }

        // Vincula un binding construido con MakeBinding y fija la presencia.
        private void AddBinding(Control control, Binding binding)
        {
            SetPresence(control, binding != null);
            if (binding != null) control.DataBindings.Add(binding);
        }

        // Menú de versiones de firmware.
        private System.Windows.Forms.ToolStripMenuItem firmwareToolStripMenuItem;

        // Lists the catalog versions in reverse order, each item's Tag holding the version Id that
        // MnuFirmware_Click and UpdateFirmwareMenuChecks look up, with the version's folders as
        // tooltip.
        private void BuildFirmwareMenu()
        {
            firmwareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(Strings.MenuFirmware)
            { Name = "firmwareToolStripMenuItem" };
            // Tope arriba.
            foreach (var v in System.Linq.Enumerable.Reverse(RPMConfV7.Firmware.FirmwareCatalog.Versions))
            {
                var item = new System.Windows.Forms.ToolStripMenuItem(v.ToString())
                {
                    Tag = v.Id,
                    ToolTipText = string.Join(", ", v.Folders),
                };
                item.Click += MnuFirmware_Click;
                firmwareToolStripMenuItem.DropDownItems.Add(item);
            }
            // The menu is inserted just before the help menu; if that menu is not in the strip,
            // IndexOf gives -1 and the menu is appended at the end.
            int idxAyuda = menuStrip1.Items.IndexOf(ayudaToolStripMenuItem);
            menuStrip1.Items.Insert(idxAyuda < 0 ? menuStrip1.Items.Count : idxAyuda,
                firmwareToolStripMenuItem);
        }

        // The item whose Id equals the target version is checked; the detected suffix is appended
        // to items whose info matches the device SID, and SID 0 is used while offline. Text is
        // rebuilt from info.ToString() each time, so the suffix never accumulates.
        private void UpdateFirmwareMenuChecks()
        {
            if (firmwareToolStripMenuItem == null) return;
            var target = _viewModel?.TargetVersion;
            ushort sid = (_viewModel != null && _viewModel.IsOnline)
                ? _viewModel.FirmwareSID : (ushort)0;
            foreach (var item in firmwareToolStripMenuItem.DropDownItems
                                   .OfType<System.Windows.Forms.ToolStripMenuItem>())
            {
                // Items without a string Tag, or whose Id is no longer in the catalog, are skipped
                // and keep their previous text and mark.
                if (!(item.Tag is string id)) continue;
                var info = RPMConfV7.Firmware.FirmwareCatalog.ById(id);
                if (info == null) continue;
                item.Checked = target != null && target.Id == id;
                item.Text = info.ToString() + (info.MatchesSid(sid)
                    ? Strings.FirmwareDetectedSuffix : "");
            }
        }

        private static EvtenexConf.Core.MigrationResult.SummaryLabels MigrationLabels() =>
            new EvtenexConf.Core.MigrationResult.SummaryLabels
            {
                Migrated = Strings.FirmwareMigratedLabel,
                Dropped = Strings.FirmwareDroppedLabel,
                Defaulted = Strings.FirmwareDefaultedLabel,
                Failed = Strings.FirmwareFailedLabel,
                More = Strings.FirmwareMoreLabel
            };

        // Tras rebindear el árbol, marcar como sucio para que el diálogo de cierre
        // ofrezca guardar (la configuración se migró).
        private void MarkDirtyAfterRebind()
        {
            // Deferred with BeginInvoke so it runs after any rebinding still being processed; the
            // CurrentConfig rebind path sets _isDirty to false and trims the asterisk, and the
            // migrated configuration must end up dirty.
            BeginInvoke((Action)(() =>
            {
                if (IsDisposed || Disposing) return;
                UpdateFirmwareMenuChecks();
                _isDirty = true;
                // The check keeps the title from getting two asterisks when the form was already
                // dirty.
                if (!this.Text.EndsWith("*")) this.Text += "*";
            }));
        }

        private void MnuFirmware_Click(object sender, EventArgs e)
        {
            if (_viewModel == null || !(sender is ToolStripMenuItem item)
                || !(item.Tag is string id)) return;
            var target = RPMConfV7.Firmware.FirmwareCatalog.ById(id);
            if (target == null) return;
            // Choosing the version that is already the target only refreshes the marks, without
            // asking or migrating.
            if (id == _viewModel.TargetVersion.Id)
            {
                UpdateFirmwareMenuChecks();
                return;
            }
            var confirm = MessageBox.Show(
                string.Format(Strings.FirmwareSwitchConfirmMessage, target.Label),
                Strings.FirmwareSwitchTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirm != DialogResult.Yes) return;
            // The migration result decides the summary's icon: a warning when something was lost,
            // information otherwise; the form is marked dirty either way.
            var migration = _viewModel.SelectFirmwareVersion(id);
            MarkDirtyAfterRebind();
            MessageBox.Show(migration.ToSummary(MigrationLabels(), 15),
                Strings.FirmwareMigrationTitle,
                MessageBoxButtons.OK, migration.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }

        // Every binding is cleared first because WinForms refuses a second binding on the same
        // control property, and the old bindings still point at the parameters of the previous
        // configuration.
        private void BindControlsToViewModel()
        {
            // Desvincula todos los controles del formulario en su estado inicial
            cbGralModo.DataBindings.Clear();
            nudGralPPV.DataBindings.Clear();
            nudGralMBAddress.DataBindings.Clear();
            cbGralSPBaudRate.DataBindings.Clear();

            nudR0RPM.DataBindings.Clear();
            nudR1RPM.DataBindings.Clear();
            nudR2RPM.DataBindings.Clear();
            nudR3RPM.DataBindings.Clear();
            cbR0Type.DataBindings.Clear();
            cbR1Type.DataBindings.Clear();
            cbR2Type.DataBindings.Clear();
            cbR3Type.DataBindings.Clear();
            nudR0RPMHyst.DataBindings.Clear();
            nudR1RPMHyst.DataBindings.Clear();
            nudR2RPMHyst.DataBindings.Clear();
            nudR3RPMHyst.DataBindings.Clear();
            nudR0DelayTon.DataBindings.Clear();
            nudR1DelayTon.DataBindings.Clear();
            nudR2DelayTon.DataBindings.Clear();
            nudR3DelayTon.DataBindings.Clear();
            nudR0DelayToff.DataBindings.Clear();
            nudR1DelayToff.DataBindings.Clear();
            nudR2DelayToff.DataBindings.Clear();
            nudR3DelayToff.DataBindings.Clear();
            nudR0Ton.DataBindings.Clear();
            nudR1Ton.DataBindings.Clear();
            nudR2Ton.DataBindings.Clear();
            nudR3Ton.DataBindings.Clear();
            cntrMB_CRCNOK.DataBindings.Clear();
            cntrMB_IA.DataBindings.Clear();
            cntrMB_NMA.DataBindings.Clear();
            cntrMB_OK.DataBindings.Clear();
            cntrMB_PTS.DataBindings.Clear();
            cntrMB_WA.DataBindings.Clear();

            lblRPMs.DataBindings.Clear();
            lblGralModoActual.DataBindings.Clear();
            lblWarning75p_2.DataBindings.Clear();

            lblR0Status.DataBindings.Clear();
            lblR1Status.DataBindings.Clear();
            lblR2Status.DataBindings.Clear();
            lblR3Status.DataBindings.Clear();
            lblWarning75p_2.DataBindings.Clear();
            lblGralModoActual.DataBindings.Clear();

            lblR0Tmr.DataBindings.Clear();
            lblR1Tmr.DataBindings.Clear();
            lblR2Tmr.DataBindings.Clear();
            lblR3Tmr.DataBindings.Clear();
            lblRPMs.DataBindings.Clear();

            //Establecer los enlaces de datos a los parámetros
            BindParam(cbGralModo, "SelectedIndex", "Modo_medida");
            // Combo boxes bind SelectedIndex, so a parameter value is a list position, while
            // spinners bind Value within the designer's limits: setpoints 1 to 9999, hysteresis 0
            // to 9999, delays and on-times 0 to 255, teeth 1 to 3600, Modbus address 1 to 247.
            BindParam(nudGralMBAddress, "Value", "MBS_Address");
            BindParam(nudGralPPV, "Value", "Dientes");
            BindParam(cbGralSPBaudRate, "SelectedIndex", "BaudRate");

            BindParam(cbR0Type, "SelectedIndex", "R0_Tipo");
            BindParam(cbR1Type, "SelectedIndex", "R1_Tipo");
            BindParam(cbR2Type, "SelectedIndex", "R2_Tipo");
            BindParam(cbR3Type, "SelectedIndex", "R3_Tipo");
            BindParam(nudR0RPM, "Value", "R0_RPM_sp");
            BindParam(nudR1RPM, "Value", "R1_RPM_sp");
            BindParam(nudR2RPM, "Value", "R2_RPM_sp");
            BindParam(nudR3RPM, "Value", "R3_RPM_sp");
            BindParam(nudR0RPMHyst, "Value", "R0_Hysteresis");
            BindParam(nudR1RPMHyst, "Value", "R1_Hysteresis");
            BindParam(nudR2RPMHyst, "Value", "R2_Hysteresis");
            BindParam(nudR3RPMHyst, "Value", "R3_Hysteresis");
            BindParam(nudR0DelayTon, "Value", "R0_Delay_On");
            BindParam(nudR1DelayTon, "Value", "R1_Delay_On");
            BindParam(nudR2DelayTon, "Value", "R2_Delay_On");
            BindParam(nudR3DelayTon, "Value", "R3_Delay_On");
            BindParam(nudR0DelayToff, "Value", "R0_Delay_Off");
            BindParam(nudR1DelayToff, "Value", "R1_Delay_Off");
            BindParam(nudR2DelayToff, "Value", "R2_Delay_Off");
            BindParam(nudR3DelayToff, "Value", "R3_Delay_Off");
            BindParam(nudR0Ton, "Value", "R0_T_On");
            BindParam(nudR1Ton, "Value", "R1_T_On");
            BindParam(nudR2Ton, "Value", "R2_T_On");
            BindParam(nudR3Ton, "Value", "R3_T_On");

            // Status labels go through MakeBinding so the Format handler can turn the device code
            // into text; the handler is attached only when the parameter exists.
            var statR0 = MakeBinding("Text", "LiveStatus_r0");
            var statR1 = MakeBinding("Text", "LiveStatus_r1");
            var statR2 = MakeBinding("Text", "LiveStatus_r2");
            var statR3 = MakeBinding("Text", "LiveStatus_r3");
            if (statR0 != null) statR0.Format += RelayStatusBinding_Format;
            if (statR1 != null) statR1.Format += RelayStatusBinding_Format;
            if (statR2 != null) statR2.Format += RelayStatusBinding_Format;
            if (statR3 != null) statR3.Format += RelayStatusBinding_Format;
            // AddBinding also disables a label whose live parameter is missing from the current
            // schema.
            AddBinding(lblR0Status, statR0);
            AddBinding(lblR1Status, statR1);
            AddBinding(lblR2Status, statR2);
            AddBinding(lblR3Status, statR3);
            // The simulation flag and the current measuring mode use their own Format handlers, so
            // their raw codes never reach the labels.
            var sim75p = MakeBinding("Text", "75p_activo");
            var simMod = MakeBinding("Text", "Modo_M_Actual");
            if (sim75p != null) sim75p.Format += SimulationStatusBinding_Format;
            if (simMod != null) simMod.Format += ModeStatusBinding_Format;
            AddBinding(lblWarning75p_2, sim75p);
            AddBinding(lblGralModoActual, simMod);

            // Relay timers, Modbus counters and the RPM reading bind straight to Text with no
            // Format handler, showing the raw parameter value.
            BindParam(lblR0Tmr, "Text", "Livetmr_r0");
            BindParam(lblR1Tmr, "Text", "Livetmr_r1");
            BindParam(lblR2Tmr, "Text", "Livetmr_r2");
            BindParam(lblR3Tmr, "Text", "Livetmr_r3");

            BindParam(cntrMB_CRCNOK, "Text", "MBS_ErCount_BadCRC");
            BindParam(cntrMB_IA, "Text", "MBS_ErCount_IllegalAction");
            BindParam(cntrMB_NMA, "Text", "MBS_ErCount_NotMyAddress");
            BindParam(cntrMB_OK, "Text", "MBS_ErCount_OK");
            BindParam(cntrMB_PTS, "Text", "MBS_ErCount_PacketTooShort");
            BindParam(cntrMB_WA, "Text", "MBS_ErCount_WrongAddress");

            BindParam(lblRPMs, "Text", "RPM");

            // v7.1: controles exclusivos de RPMv7.
            BindV7Controls();
            // The generated controls are rebound as well, and UpdateV7Ui runs last so the model
            // locks are applied on top of the presence flags just set.
            UpdateV7Ui(_viewModel.IsOnline);
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Notifications can arrive after the form is closed; nothing is marshalled then.
            if (IsDisposed || Disposing) return;
            // Cuando el Setter de IsOnline cambia se envia misma notificación
            if (e.PropertyName == nameof(MainViewModel.IsOnline))
            {
                // Actualizar el Enabled en el hilo de la UI para evitar "cross thread operation"
                this.Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;
                    UpdateUiForConnectionStatus();
                }));
            }
            // Cambios que afectan a las marcas de versión del menú.
            if (e.PropertyName == nameof(MainViewModel.TargetVersion)
             || e.PropertyName == nameof(MainViewModel.FirmwareSID)
             || e.PropertyName == nameof(MainViewModel.IsOnline))
            {
                // An IsOnline notification matches both this block and the one above, so it causes
                // two synchronous Invoke calls.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;
                    UpdateFirmwareMenuChecks();
                }));
            }
            // Cuando la carga de un archivo .cfg recrea la configuración,
            // los bindings actuales quedan desactualizados (el ViewModel ahora
            // edita los parámetros de la configuración nueva) — los reconstruimos.
            if (e.PropertyName == nameof(MainViewModel.CurrentConfig))
            {
                // Eventos llegan en un hilo arbitrario: delegar a la UI.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;
                    try
                    {
                        // Loading stays on while all bindings are rebuilt, so the values pushed
                        // into controls do not mark the form dirty; the new configuration is
                        // treated as unedited and the asterisk is removed.
                        _isLoading = true;
                        BindControlsToViewModel();
                        _isDirty = false;
                        this.Text = this.Text.TrimEnd('*');
                    }
                    finally
                    {
                        _isLoading = false;
                    }
                }));
            }
        }

        // Método para actualizar TODA la interfaz de usuario según el estado de la conexión.
        // Habilitar / deshabilitar botones de comando según el estado de la conexión
        private void UpdateUiForConnectionStatus()
        {
            // Reads _viewModel and _communicator without null checks, so this runs only after
            // SetCommunicator.
            bool isOnline = _viewModel.IsOnline;
            bool isLiveUpdate = cbLiveUpdate.Checked;

            // Actualizar textos e íconos de estado
            stsLabel.Text = _communicator.GetStatusString();
            UpdateDeviceBadge();

            // Habilitar o deshabilitar los controles según el estado de la conexión
            buttonConnect.Enabled = !isOnline;
            // Connection settings can change only while offline; the connect, disconnect and
            // settings buttons and their menu items are kept in step.
            buttonSettings.Enabled = !isOnline;
            buttonDisconnect.Enabled = isOnline;
            conectarToolStripMenuItem.Enabled = !isOnline;
            desconectarToolStripMenuItem.Enabled = isOnline;
            ajustesToolStripMenuItem.Enabled = !isOnline;

            // v3.0: cluster de escritura/disco con el candado global.
            _shell.SetCommandsEnabled(isOnline);
            // The live-update box works only online, and the status group needs both a connection
            // and the box checked.
            cbLiveUpdate.Enabled = isOnline;
            gbLiveUpdates.Enabled = isOnline & isLiveUpdate;
            // The generated controls are re-evaluated for the current connection and model on
            // every status update.
            UpdateV7Ui(isOnline);
        }

        private async void btnWriteAllToDevice(object sender, EventArgs e)
        {
            // Offline, nothing is written and a warning is shown instead.
            if (_viewModel.IsOnline)
            {
                // El panel manda — avisar antes de escribir un equipo cuya versión
                // no coincide con la elegida en el menú de firmware. No se bloquea la escritura.
                if (_viewModel.IsTargetMismatch)
                {
                    var mismatch = MessageBox.Show(
                        string.Format(Strings.FirmwareMismatchWriteMessage,
                            _viewModel.DetectedVersion.Label, _viewModel.TargetVersion.Label),
                        Strings.FirmwareSwitchTitle,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    // Declining the version-mismatch warning stops before the usual write
                    // confirmation; accepting it leads to that second dialog.
                    if (mismatch != DialogResult.Yes) return;
                }
                // Pedir confirmación antes de la escritura para evitar cambios accidentales
                var confirmWrite = MessageBox.Show(
                    Strings.WriteConfirmMessage,
                    Strings.WriteConfirmTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);
                if (confirmWrite == DialogResult.Yes)
                {
                    try
                    {
                        // The EEPROM save runs only when the write returned true, so a failed
                        // write or a failed save both show the generic failure message.
                        bool written = await _viewModel.WriteAllToDeviceAsync(_viewModel.PollingToken);
                        // Persistir a EEPROM inmediatamente: sin pulsar además "Guardar
                        // configuración", un corte de alimentación devolvía lo escrito.
                        bool eepromOk = written && await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken);
                        ShowCommandResult(eepromOk, Strings.WriteSuccessMessage,
                            Strings.WriteToDeviceTitle);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancelado por el usuario.
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.CommunicationErrorTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show(Strings.OfflineWriteError, Strings.ConnectionErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        private async void btnReadFromDevice_Click(object sender, EventArgs e)
        {
            // Read all registers from the device
            if (!_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineReadError, Strings.ConnectionErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var confirmRead = MessageBox.Show(Strings.ReadConfirmMessage, Strings.ReadConfirmTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirmRead != DialogResult.Yes) return;
            try
            {
                // Evita marcar cambios mientras se cargan los valores leídos
                _isLoading = true;
                // The path is cleared before the read starts, so a failed or cancelled read also
                // leaves the form showing "new file".
                CurrentFilePath = null;
                
                await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken);
                // Rebinds explicitly after the read and then marks the form clean, with loading
                // still on so the pushed values do not set it dirty again.
                BindControlsToViewModel();
                _isDirty = false;
                this.Text = this.Text.TrimEnd('*');
            }
            catch (OperationCanceledException)
            {
                // Lectura cancelada: no se carga la configuración.
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Restablece la configuración actual a los valores por defecto.
        /// </summary>
        private void btnNewConfig_Click(object sender, EventArgs e)
        {
            // The path is cleared before the reset, so a later Save opens the Save As dialog
            // instead of overwriting the old file.
            var result = MessageBox.Show(Strings.NewConfigConfirmMessage, Strings.NewConfigConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                CurrentFilePath = null; // Borrar la ruta del archivo y actualizar la UI
                _viewModel.ResetConfigurationToDefaults();
                MessageBox.Show(Strings.NewConfigCompleteMessage, Strings.NewConfigCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Maneja el click del botón de guardar - guarda en archivo actual
        /// </summary>
        private async void saveButton_Click(object sender, EventArgs e)
        {
            // No current file means Save behaves like Save As.
            if (string.IsNullOrEmpty(CurrentFilePath))
            {
                await SaveConfigurationAsAsync();
            }
            else
            {
                await SaveConfigurationAsync(CurrentFilePath);
            }
        }

        /// <summary>
        /// Maneja el click del botón Guardar Como
        /// </summary>
        private async void saveAsButton_Click(object sender, EventArgs e)
        {
            await SaveConfigurationAsAsync();
        }

        /// <summary>
        /// Guarda la configuración con un nuevo nombre de archivo
        /// </summary>
        private async Task SaveConfigurationAsAsync()
        {
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = Strings.FileFilter;
                saveDialog.Title = Strings.SaveConfigTitle;
                // With AddExtension and DefaultExt, a name typed without an extension gets ".cfg",
                // so "pump" is saved as "pump.cfg".
                saveDialog.DefaultExt = "cfg";
                saveDialog.AddExtension = true;

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // CurrentFilePath is assigned before the save is attempted, so the caption
                    // shows the new name even if saving then fails.
                    CurrentFilePath = saveDialog.FileName;
                    await SaveConfigurationAsync(CurrentFilePath);
                }
            }
        }

        /// <summary>
        /// Guarda la configuración en el archivo especificado
        /// </summary>
        private async Task SaveConfigurationAsync(string filePath)
        {
            try
            {
                // Only a completed save clears the dirty flag and the asterisk; on an exception
                // the message is shown and the form stays dirty.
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

        private async void loadButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = Strings.FileFilter;
            openDialog.Title = Strings.OpenConfigTitle;
            openDialog.CheckFileExists = true;

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    await _viewModel.LoadConfigurationAsync(openDialog.FileName);
                    // The path is recorded only after a successful load, so a file that fails to
                    // load leaves the previous caption in place.
                    CurrentFilePath = openDialog.FileName; // Guardar la ruta y actualizar UI
                    MessageBox.Show(Strings.LoadSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Informar si el archivo era de otra versión y se migró, o si hubo pérdidas.
                    if (_viewModel.LastMigration is EvtenexConf.Core.MigrationResult mig)
                    {
                        // The extra dialog appears when the migration lost data or when the file's
                        // version string is set and differs from the loaded configuration's
                        // version; equal or empty versions with no losses show nothing more.
                        string from = _viewModel.LastLoadedFileVersion;
                        if (mig.HasLosses
                            || (!string.IsNullOrEmpty(from) && from != _viewModel.CurrentConfig.Version))
                        {
                            MessageBox.Show(
                                string.Format(Strings.FirmwareFileMigratedMessage,
                                              from, _viewModel.TargetVersion.Label)
                                + "\n\n" + mig.ToSummary(MigrationLabels(), 15),
                                Strings.FirmwareMigrationTitle,
                                MessageBoxButtons.OK, mig.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async void btnDeviceForceDefaults_Click(object sender, EventArgs e)
        {
            var confirmResult = MessageBox.Show(Strings.ReadDefaultsConfirmMessage, Strings.ReadDefaultsConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirmResult == DialogResult.Yes)
            {
                try
                {
                    // The bool returned by the view model picks between the success text and the
                    // generic failure message; exceptions other than cancellation are shown with
                    // their message.
                    ShowCommandResult(await _viewModel.ReadConfigurationDefaultsAsync(_viewModel.PollingToken),
                        Strings.ReadDefaultsSuccess);
                }
                catch (OperationCanceledException)
                {
                    // Cancelado por el usuario.
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async void btnDeviceReadConfigEEPROM_click(object sender, EventArgs e)
        {
            var confirmResult = MessageBox.Show(Strings.ReadEepromConfirmMessage, Strings.ReadEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirmResult == DialogResult.Yes)
            {
                try
                {
                    // Same pattern as the defaults command: confirm, send with the polling token,
                    // then report success or failure.
                    ShowCommandResult(await _viewModel.ReadConfigurationEEPROMAsync(_viewModel.PollingToken),
                        Strings.ReadEepromSuccess);
                }
                catch (OperationCanceledException)
                {
                    // Cancelado por el usuario.
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async void btnDeviceSaveConfigEEPROM_click(object sender, EventArgs e)
        {
            var confirmResult = MessageBox.Show(Strings.SaveEepromConfirmMessage, Strings.SaveEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirmResult == DialogResult.Yes)
            {
                try
                {
                    // Confirm, send, then report; cancellation is silent and other exceptions are
                    // shown.
                    ShowCommandResult(await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken),
                        Strings.SaveEepromSuccess);
                }
                catch (OperationCanceledException)
                {
                    // Cancelado por el usuario.
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async void btnDeviceReset_click(object sender, EventArgs e)
        {
            var confirmResult = MessageBox.Show(Strings.ResetDeviceConfirmMessage, Strings.ResetDeviceConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirmResult == DialogResult.Yes)
            {
                // Pausa el sondeo y espera el reinicio del equipo.
                _viewModel.SetLiveUpdateStatus(false);
                // Unchecking raises CheckedChanged only if the box was checked, which repeats the
                // UI update and pauses polling again; polling stays off after the reset until the
                // user checks the box.
                cbLiveUpdate.Checked = false;
                UpdateUiForConnectionStatus();
                try
                {
                    // On success the shell shows busy for a fixed 5000 ms; the restart is not
                    // confirmed by polling, and busy is cleared in the finally unless the form was
                    // disposed.
                    if (await _viewModel.ResetDeviceAsync(_viewModel.PollingToken))
                    {
                        _shell.SetBusy(true, EvtenexConf.Core.ChromeText.Get("Restarting"));
                        try { await System.Threading.Tasks.Task.Delay(5000); }
                        finally { if (!IsDisposed) _shell.SetBusy(false, null); }
                    }
                    else
                    {
                        // ShowCommandResult ignores the success text when ok is false, so the
                        // generic failure message is shown.
                        ShowCommandResult(false, Strings.ResetDeviceSuccess);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancelado por el usuario.
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Copia la memoria EEPROM del equipo a un archivo hexadecimal
        private async void btnBackupEEPROMToHex_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = Strings.EepromHexFilter;
                saveDialog.Title = Strings.EepromBackupTitle;
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // Progress<int> is created on the UI thread, so its callbacks run on that
                    // thread and may set progressBar1 directly.
                    var progress = new Progress<int>(value =>
                    {
                        progressBar1.Value = value;
                    });

                    progressBar1.Value = 0;
                    progressBar1.Visible = true;

                    try
                    {
                        // Detener el scan/polling mientras se lee la memoria EEPROM
                        _viewModel.SetLiveUpdateStatus(false);
                        // Polling is stopped before the transfer and, in the finally, set back to
                        // what the checkbox says, so success, error and cancellation all resume
                        // the same way.
                        await _viewModel.BackupEepromToHexAsync(saveDialog.FileName, progress, _viewModel.PollingToken);
                        MessageBox.Show(Strings.EepromBackupSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (OperationCanceledException)
                    {
                        // Lectura cancelada por el usuario.
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.EepromBackupErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // The bar is hidden whatever the outcome; polling is not resumed on a
                        // disposed form.
                        progressBar1.Visible = false;
                        // Reanudar el polling según la casilla, haya salido bien o no
                        if (!IsDisposed) _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
                    }
                }
            }
        }

        // Escribe en la memoria EEPROM del equipo el contenido de un archivo hexadecimal
        private async void btnRestoreEEPROMFromHex_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Filter = Strings.EepromHexFilter;
                openDialog.Title = Strings.EepromRestoreTitle;
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    // The same progress and polling handling as the backup, used here for writing
                    // the hex file into EEPROM.
                    var progress = new Progress<int>(value =>
                    {
                        progressBar1.Value = value;
                    });

                    progressBar1.Value = 0;
                    progressBar1.Visible = true;

                    try
                    {
                        // Detener el scan/polling mientras se escribe en EEPROM
                        _viewModel.SetLiveUpdateStatus(false);
                        // The file and progress go to the view model, which performs the transfer
                        // with the polling token.
                        await _viewModel.RestoreEepromFromHexAsync(openDialog.FileName, progress, _viewModel.PollingToken);
                        MessageBox.Show(Strings.EepromRestoreSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (OperationCanceledException)
                    {
                        // Escritura cancelada por el usuario.
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.EepromRestoreErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        progressBar1.Visible = false;
                        // Reanudar el polling según la casilla, haya salido bien o no
                        if (!IsDisposed) _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
                    }
                }
            }
        }

        private void cbLiveUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // The UI is updated first so the status group's enabling follows the box, then polling
            // is paused or resumed to match.
            UpdateUiForConnectionStatus(); // habilita/deshabilita GroupBox lecturas del microcontrolador
            _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked); // Pausa/reanuda el polling si es necesario
        }

        private void UpdateLanguageCheckmark()
        {
            // Obtiene el idioma guardado para poner la marca
            var savedLang = _settingsService.UserLanguage;
            // Only the exact names "en-US" and "es-UY" check an item; any other saved value leaves
            // both unchecked.
            englishToolStripMenuItem.Checked = (savedLang == "en-US");
            spanishToolStripMenuItem.Checked = (savedLang == "es-UY");
        }

        private void MnuLanguage_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem clickedItem)) return;
            // Any other sender gives an empty language name. If SwitchLanguage returns false, the
            // check marks are reset from the saved language so they do not show an unapplied
            // choice.
            string newLang = (clickedItem == englishToolStripMenuItem) ? "en-US" :
                             (clickedItem == spanishToolStripMenuItem) ? "es-UY" : "";

            // v3.0: guardar + aviso + recargar con el flujo común.
            if (!_shell.SwitchLanguage(newLang, _isDirty, _settingsService, () =>
            {
                // Set inside the callback, just before LanguageChanged is raised, so the closing
                // flow receives true for a close that follows the language switch.
                _isReloadingForLanguage = true;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            })) UpdateLanguageCheckmark();
        }

        // Wired to the change events of every editable control; the first change after a load or
        // save appends one "*" and later changes leave the title alone because _isDirty is already
        // true.
        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            // Evitar disparar eventos durante la carga de valores desde el dispositivo
            if (_isLoading) return;

            if (!_isDirty)
            {
                _isDirty = true;
                this.Text += "*";
            }
        }
    }
}
