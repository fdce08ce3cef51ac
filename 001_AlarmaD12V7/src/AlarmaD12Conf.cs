/*
 * A Windows Forms window that configures one board type. It builds the parameter tabs, binds one
 * editor per parameter to the model's current configuration, and drives connect, read, write,
 * restart, acknowledge, factory-default and firmware-switch actions through a MainViewModel. The
 * constructor builds every page and menu but creates no model. SetCommunicator must be called
 * afterwards to create the model, bind the editors and start watching the parameters that change
 * the layout. Edits flow from ParamEditor.UserChanged into the dirty flag and into
 * ApplyFunctionLayout and ApplyLocks, which hide rows and tabs by function and lock fields by
 * enable values. Commands sent to a connected device go through RunDeviceAsync, while _isLoading
 * keeps model refreshes from counting as edits.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AlarmaD12V7.DeviceCommandsNS;
using AlarmaD12V7.Firmware;
using AlarmaD12V7.MainViewModelNS;
using AlarmaD12V7.Persistence;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;

namespace AlarmaD12V7
{
    /// <summary>
    /// The attribute registers the form for a single board ID and names KnownVersions by string
    /// through VersionsMember. Renaming that static method, or changing its signature, breaks the
    /// lookup without any compile error.
    /// </summary>
    [ConfigurationPlugin(new ushort[] { DeviceCommands.BID_ALARMA_D12 }, VersionsMember = "KnownVersions", Glyph = DeviceGlyph.Alarma)]
    public class AlarmaD12Conf : Form, IConfigurationForm
    {
        // Stays null until SetCommunicator runs. Most handlers return early while it is null, so
        // the form can be built and shown with no model behind it. It is reassigned on every
        // SetCommunicator call.
        private MainViewModel? _viewModel;
        private readonly LiveDefinition _liveDef;
        // Host of the live tabs attached to tabConfig. UpdateLiveSections calls its Refresh after
        // repopulating _liveDef for a new function.
        private readonly LiveTabsHost _live;
        private IModbusCommunicator? _communicator;
        private ISettingsService? _settingsService;
        // Set by MarkDirty and cleared by MarkClean or by a CurrentConfig replacement. Closing and
        // language switching hand it to the shell, which decides about unsaved changes.
        private bool _isDirty;
        // While true, OnConfigurationChanged ignores editor changes, so values pushed in by a
        // read, a rebind or factory defaults do not mark the file as modified. Every place that
        // sets it resets it in a finally block.
        private bool _isLoading;
        // True from SetBusy(true) to SetBusy(false) around each RunDeviceAsync command.
        // UpdateUiForConnectionStatus reads it when enabling the command group.
        private bool _isBusy;
        // Backing field only; assign through CurrentFilePath so the header label follows.
        private string? _currentFilePath;
        // Set inside the language-switch callback just before LanguageChanged is raised.
        // OnFormClosing passes it to the shell, so the close that follows a language switch is
        // reported as such.
        private bool _isReloadingForLanguage;
        // Assigned in the constructor, which is why later code dereferences it with the
        // null-forgiving operator.
        private ModuleShell? _shell;
        private readonly HelpPanelManager? _helpPanelManager;
        // The editor of the "Funcion" parameter. Editor_UserChanged compares the sender with it to
        // decide when to rebuild the tabs and offer function defaults.
        private ParamEditor? _functionEditor;

        // Public and static because the plugin attribute reaches it by name. It returns every SID
        // the firmware catalog knows, as a new array on each call.
        public static ushort[] KnownVersions() => FirmwareCatalog.AllKnownSids().ToArray();
        // Repeats the board ID given to the attribute, so the two declarations must be kept equal
        // by hand.
        public ushort[] SupportedDeviceTypes => new ushort[] { DeviceCommands.BID_ALARMA_D12 };
        // Delegates to KnownVersions so the interface and the attribute report the same list.
        public ushort[] SupportedVersions => KnownVersions();
        // Raised only from the callback in MnuLanguage_Click, after _isReloadingForLanguage has
        // been set.
        public event EventHandler? LanguageChanged;

        // Setting the path also refreshes the header label. A null or empty value shows the
        // localized "NewFile" text; otherwise only the file name is shown, so "configs/site.cfg"
        // shows "site.cfg".
        private string? CurrentFilePath
        {
            get => _currentFilePath;
            set
            {
                _currentFilePath = value;
                lblCurrentFile.Text = string.IsNullOrEmpty(_currentFilePath)
                    ? ChromeText.Get("NewFile")
                    : Path.GetFileName(_currentFilePath);
            }
        }

        // Needs both the communicator and the shell, so before SetCommunicator it does nothing.
        // Board ID, SID and status string always come from the transport. The version label is
        // passed only when online and may still be null if the model detected no version.
        private void UpdateDeviceBadge()
        {
            if (_communicator == null || _shell == null) return;
            // Sin modelo se usa el estado de conexion del transporte.
            bool online = _viewModel?.IsOnline ?? _communicator.GetConnectionStatus();
            ushort bid = _communicator.GetBID();
            _shell.SetDevice(online, _communicator.GetSID(), bid, "Alarma d12 V7",
                online ? _viewModel?.DetectedVersion?.Label : null,
                _communicator.GetStatusString());
        }

        // Funcion mostrada en las pestanas en vivo, para rearmarlas solo cuando
        // cambia la funcion.
        private int _liveFunction = -1;

        // Parametros que disparan el re-layout al cambiar su valor fuera de la UI
        // (carga de archivo, lectura del equipo).
        private readonly List<Parameter> _layoutParams = new List<Parameter>();
        // Every editor NewEditor creates, in creation order. BindEditors attaches them all to the
        // current configuration, and OnFormClosing detaches them.
        private readonly List<ParamEditor> _editors = new List<ParamEditor>();
        // Filas de la grilla pertenecientes a cada parametro.
        private readonly List<(string Param, Control[] Row)> _functionRows =
            new List<(string, Control[])>();
        // Pestanas que existen en cada configuracion de funcion.
        private readonly List<(TabPage Page, int[] Functions)> _configPages =
            new List<(TabPage, int[])>();
        // Indexed as [channel, field]. Channels count from 1, hence NUM_CHANNELS + 1 rows with row
        // 0 left empty. Column f matches ParamCatalog.ChannelFields[f], which ApplyLocks relies on
        // to pick each cell's lock rule.
        private readonly ParamEditor[,] _channelGrid =
            new ParamEditor[ParamCatalog.NUM_CHANNELS + 1, ParamCatalog.ChannelFields.Length];
        // Rows are zones 1 to 12, with row 0 unused. The four columns are enable, LED, type and
        // alarm delay, in the order BuildFirePage fills them.
        private readonly ParamEditor[,] _zoneGrid = new ParamEditor[13, 4];
        // Keyed by parameter name. BuildRpmPage fills it, and ApplyLocks picks each lock rule by
        // that name.
        private readonly Dictionary<string, ParamEditor> _rpmEditors =
            new Dictionary<string, ParamEditor>();

        // Funcion cuyo layout se esta mostrando. Solo cambia al cambiar el parametro
        // Funcion, no en cada ApplyFunctionLayout que llega por OnChanged/PropertyChanged.
        private int _layoutFunction = -1;

        // Order matters here. The pages and editors must exist before localization and help
        // registration. The theme is applied before the banner colour is set again. The live tabs
        // and the shell attach to tabConfig only after the configuration pages are in it.
        public AlarmaD12Conf()
        {
            InitializeComponent();
            _helpPanelManager = new HelpPanelManager(this);
            // Besides the tabs, this fills _editors, _functionRows and the editor grids that
            // BindEditors and ApplyLocks use later.
            BuildPages();
            // Must follow InitializeComponent, because the new menu is inserted relative to the
            // existing help menu item.
            BuildFirmwareMenu();
            ChromeText.Localize(this, toolTip1);
            LocalizePluginControls();   // sobrescribe lo que localiza el chrome
            // Needs _helpPanelManager, so it has to run after the manager is created.
            RegisterHelpStrings();
            // Going through the property puts the "new file" text into the header label.
            CurrentFilePath = null;
            EvtenexTheme.Apply(this);
            // El banner de estado lleva el acento melon de los avisos suaves, no azul.
            pnlBanner.BackColor = Color.FromArgb(255, 247, 230);

            // The factory gets a lambda rather than the model, because the model does not exist
            // yet and is replaced on each SetCommunicator call. The live definition reads whatever
            // _viewModel holds when the lambda runs.
            _liveDef = AlarmaLive.Build(() => _viewModel);
            _live = LiveTabsHost.Attach(tabConfig, _liveDef);

            // Marco comun: menu, estado, pestanas, acciones rapidas, comunicacion,
            // pie de pagina y perfil de tamano.
            _shell = ModuleShell.Attach(this, new ModuleShellParts
            {
                Menu = menuStrip1,
                Status = stsMain,
                Tabs = tabConfig,
                NewButton = btnNew, OpenButton = btnLoadFromFile,
                SaveButton = btnSaveToFile, AboutButton = btnAbout,
                FileCaption = lblCurrentFileCaption, FileName = lblCurrentFile,
                ConnectButton = buttonConnect, DisconnectButton = buttonDisconnect,
                SettingsButton = buttonSettings,
                LiveCheck = cbLiveUpdate,
                CommandGroup = gbOnlineCommands,
                Progress = progressBar1,
                Hidden = new Control[] { lblSID, lblBID, Ind_SID, Ind_BID },
                Banners = new Control[] { pnlBanner },
                ContentMinimum = new Size(1100, 505),
                Glyph = DeviceGlyph.Alarma,
            });
            btnAck.Text = Strings.CmdAck;
            btnExitConfigMode.Text = Strings.CmdExitConfigMode;
            // No transport has been supplied yet, so this returns at once; SetCommunicator and the
            // connection updates refresh the badge later.
            UpdateDeviceBadge();
        }

        /// <summary>
        /// Localiza el titulo y los botones propios del modulo con los recursos
        /// del modulo.
        /// </summary>
        private void LocalizePluginControls()
        {
            // This title is also the text that MarkDirty appends '*' to and MarkClean trims it
            // from.
            Text = Strings.FormTitle;
            btnAck.Text = Strings.CmdAck;
            btnDeviceForceDefaults.Text = Strings.CmdFactoryDefaults;
            btnExitConfigMode.Text = Strings.CmdExitConfigMode;
            btnDeviceReset.Text = Strings.CmdRestart;
            btnBannerRestart.Text = Strings.BannerRestartButton;
        }

        /// <summary>
        /// El texto de ayuda sale de los resources del ensamblado por el nombre del
        /// control ("Help_" + Name). Vacio si no hay entrada.
        /// </summary>
        private static string GetHelp(string? controlName)
            => Strings.ResourceManager.GetString(
                   "Help_" + (controlName ?? ""), Strings.Culture) ?? "";

        // Binds help only to the fixed buttons and indicators. Parameter editors get their help in
        // BindEditors, once their parameters are known. A control with no "Help_" resource entry
        // gets an empty string.
        private void RegisterHelpStrings()
        {
            var ctrls = new Control[]
            {
                btnSendConfigToDevice, btnReadFromDevice,
                buttonConnect, buttonDisconnect, buttonSettings, btnAbout,
                btnNew, btnLoadFromFile, btnSaveToFile, cbLiveUpdate, Ind_BID,
                Ind_SID, btnAck, btnDeviceForceDefaults, btnExitConfigMode,
                btnDeviceReset, btnBannerRestart
            };

            foreach (var c in ctrls)
            {
                _helpPanelManager?.SetHelp(c, GetHelp(c.Name));
            }
        }

        // Toggles the panel and keeps the menu check mark in step. The manager is created in the
        // constructor, so the null-forgiving operator holds.
        private void MnuHelpShowPanel_Click(object? sender, EventArgs e)
        {
            _helpPanelManager!.Enabled = !_helpPanelManager.Enabled;
            showHelpPanelToolStripMenuItem.Checked = _helpPanelManager.Enabled;
        }

        // Makes the form usable. It stores the transport and settings, and creates a new model
        // over a JsonFilePersistenceService and the transport, seeded with the SID the transport
        // reports. Editors are bound and layout parameters watched under _isLoading, so the first
        // push of values into the controls is not counted as an edit. The connection state,
        // language marks and firmware marks are refreshed afterwards.
        public void SetCommunicator(IModbusCommunicator communicator,
            ISettingsService settingsService, IKUIService uiService)
        {
            _communicator = communicator;
            _settingsService = settingsService;

            var persistenceService = new JsonFilePersistenceService();
            _viewModel = new MainViewModel(persistenceService, _communicator, uiService, _communicator.GetSID());
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            _isLoading = true;
            try
            {
                BindEditors();
                WatchLayoutParameters();
            }
            finally
            {
                // Clearing in finally keeps dirty tracking alive even if binding throws; left
                // true, every later edit would be ignored.
                _isLoading = false;
            }

            UpdateUiForConnectionStatus();
            UpdateLanguageCheckmark();
            UpdateFirmwareMenuChecks();
        }

        // If the model already reports online when the window loads, one status read runs with the
        // polling token. Any exception from it is swallowed so the window still opens.
        private async void AlarmaD12Conf_Load(object sender, EventArgs e)
        {
            UpdateUiForConnectionStatus();
            if (_viewModel != null && _viewModel.IsOnline)
            {
                try
                {
                    await _viewModel.ReadStatusAsync(_viewModel.PollingToken);
                }
                catch (Exception)
                {
                    // Ignoro el fallo del arranque normal del módulo.
                }
            }
        }

        // The interval is read back from the communicator after the dialog closes and handed to
        // the model straight away.
        private void MnuFileSettings_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            _viewModel.OpenSettings();
            // Aplica el nuevo intervalo de sondeo.
            _viewModel.SetRefreshrate(_communicator!.GetRefreshInterval());
        }

        // Connecting is a chain of guards. The call must not throw, the transport must then report
        // a connection, and the board ID must match this module. Each failure shows its own
        // message and stops. Only after all three does the user choose between a full
        // configuration read and a status-only read.
        private async void MnuFileConnect_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null || _viewModel.IsOnline) return;

            try
            {
                await _viewModel.ConnectAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), ex.Message) + Strings.ConnectHint,
                                ChromeText.Get("Error"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A connect that returns without throwing is still checked against the transport's own
            // status, and that status string goes into the warning.
            if (!_communicator!.GetConnectionStatus())
            {
                MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()) + Strings.ConnectHint,
                                ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Verifico que el módulo conectado sea Alarma d12 V7 (BID 0x0D01).
            ushort bid = _communicator.GetBID();
            // A board reporting any other ID gets the wrong-board message with the ID formatted
            // in, and no read is offered.
            if (bid != DeviceCommands.BID_ALARMA_D12)
            {
                MessageBox.Show(string.Format(Strings.WrongBoardMessage, bid),
                                ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show(ChromeText.Get("ConfirmReadOnConnect"), ChromeText.Get("ConfirmReadOnConnectTitle"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // ReadAllAsync manages _isLoading itself and, on success, drops the current file
                // path because the values now come from the device.
                await ReadAllAsync();
            }
            else
            {
                // A status-only read still goes through RunDeviceAsync, so progress and errors are
                // shown as for any other command.
                await RunDeviceAsync(t => _viewModel.ReadStatusAsync(t));
            }
        }

        // This handler updates no controls itself. The buttons change through the IsOnline case of
        // ViewModel_PropertyChanged when the model raises it. Errors are shown and not rethrown.
        private async void MnuFileDisConnect_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;

            try
            {
                await _viewModel.DisconnectAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Strings.CommunicationErrorTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Returns at once on a form already being disposed. The shell decides on the close,
        // receiving the dirty flag, the language-reload flag and SaveOnClose as the save callback.
        // When it returns false, only the base handler runs and every subscription stays in place.
        // When it returns true, the model handler, the layout-parameter handlers and each editor
        // are detached before the model is disposed.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (IsDisposed || Disposing) return;
            if (!_shell!.HandleClosing(e, _isDirty, _isReloadingForLanguage, SaveOnClose))
            {
                base.OnFormClosing(e);
                return;
            }
            if (_viewModel != null) _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            UnwatchLayoutParameters();
            foreach (var editor in _editors) editor.Detach();
            _viewModel?.Dispose();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Guarda en cierre o cambio de idioma. Devuelve si se guardo.
        /// </summary>
        private bool SaveOnClose()
        {
            // With no model there is nothing to save, so closing may continue.
            if (_viewModel == null) return true;
            string? path = CurrentFilePath;
            // The path goes by ref, so a file name chosen during the shell's save comes back here.
            // The header and the dirty flag change only when the shell reports success.
            bool ok = _shell!.SaveOnClose(ref path, p => _viewModel.SaveConfigurationAsync(p),
                Strings.FileFilter, Strings.SaveConfigTitle);
            if (ok)
            {
                CurrentFilePath = path;
                MarkClean();
            }
            return ok;
        }
        // Goes through Close, so OnFormClosing's unsaved-change handling still applies.
        private void MnuFileExit_Click(object sender, EventArgs e) => Close();
        private void btnAbout_Click(object? sender, EventArgs e) =>
            AboutDialog.ShowAbout(this, "Contoso Alarma d12 V7", null);

        // ------------------------------------------------------------------
        // Menu Firmware: versiones de firmware conocidas; las que corresponden
        // al SID de la placa conectada quedan anotadas.
        //
        // Al cambiar se migran por nombre los parametros que existan en el nuevo
        // (MainViewModel.SelectFirmwareVersion) y se informa lo que no encaja.
        // La decision de cambiar pasa siempre por un dialogo.
        // ------------------------------------------------------------------
        private ToolStripMenuItem? firmwareToolStripMenuItem;

        // Each item carries the version Id string in Tag, which MnuFirmware_Click and
        // UpdateFirmwareMenuChecks read back; the tooltip lists the version's folders. The menu is
        // inserted just before the help menu, or appended to the strip if that item is not found.
        private void BuildFirmwareMenu()
        {
            firmwareToolStripMenuItem = new ToolStripMenuItem(Strings.MenuFirmware) { Name = "firmwareToolStripMenuItem" };
            // Las versiones mas recientes arriba.
            foreach (FirmwareVersionInfo v in FirmwareCatalog.Versions.Reverse())
            {
                var item = new ToolStripMenuItem(v.ToString()) { Tag = v.Id };
                item.ToolTipText = string.Join(", ", v.Folders);
                item.Click += MnuFirmware_Click;
                firmwareToolStripMenuItem!.DropDownItems.Add(item);
            }
            // Antes de "Ayuda".
            int helpIndex = menuStrip1.Items.IndexOf(ayudaToolStripMenuItem);
            menuStrip1.Items.Insert(
                helpIndex < 0 ? menuStrip1.Items.Count : helpIndex,
                firmwareToolStripMenuItem);
        }

        /// <summary>
        /// Marca la version activa y anota las versiones que corresponden a la
        /// placa conectada.
        /// </summary>
        private void UpdateFirmwareMenuChecks()
        {
            if (firmwareToolStripMenuItem == null) return;
            var active = _viewModel?.TargetVersion;
            // Offline, the SID handed to MatchesSid is 0 rather than the last value the model
            // holds.
            ushort detectedSid = _viewModel?.IsOnline == true
                ? _viewModel.FirmwareSID
                : (ushort)0;
            foreach (var mi in firmwareToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
            {
                // Items whose Tag is not a string, or whose Id the catalog does not return, are
                // left untouched.
                if (!(mi.Tag is string id)) continue;
                var v = FirmwareCatalog.ById(id);
                if (v == null) continue;
                // Only the entry whose Id equals the model's target version is checked. The text
                // is rebuilt from the version each time, so the detected suffix never accumulates.
                mi.Checked = active != null && active.Id == id;
                mi.Text = v.ToString() + (v.MatchesSid(detectedSid) ? Strings.FirmwareDetectedSuffix : "");
            }
        }

        /// <summary>
        /// Textos del migrador con la localizacion del plugin.
        /// </summary>
        private static MigrationResult.SummaryLabels MigrationLabels() => new MigrationResult.SummaryLabels
        {
            Migrated = Strings.FirmwareMigratedLabel,
            Dropped = Strings.FirmwareDroppedLabel,
            Defaulted = Strings.FirmwareDefaultedLabel,
            Failed = Strings.FirmwareFailedLabel,
            More = Strings.FirmwareMoreLabel,
        };

        /// <summary>
        /// Tras cambiar de firmware, refresca el menu y marca el archivo como
        /// modificado, diferido en la cola de mensajes para que corra despues
        /// del rearmado de controles.
        /// </summary>
        private void MarkDirtyAfterRebind()
        {
            // If the switch replaced the configuration, the CurrentConfig case of
            // ViewModel_PropertyChanged has already cleared the dirty flag. Queuing MarkDirty
            // behind the pending messages keeps the switched configuration marked as modified. The
            // disposal check covers the form closing before the queued call runs.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || Disposing) return;
                UpdateFirmwareMenuChecks();
                MarkDirty();
            }));
        }

        // Picking the active version only refreshes the check marks. Any other version needs a Yes
        // in the confirmation. The model then migrates the configuration, the dirty mark is
        // queued, and the summary box uses a warning icon only when the result reports losses.
        private void MnuFirmware_Click(object? sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem item) || !(item.Tag is string id) || _viewModel == null)
                return;
            var newVersion = FirmwareCatalog.ById(id);
            if (newVersion == null) return;
            var current = _viewModel.TargetVersion;
            if (id == current.Id)
            {
                UpdateFirmwareMenuChecks();
                return;
            }
            if (MessageBox.Show(string.Format(Strings.FirmwareSwitchConfirmMessage, newVersion.Label),
                    Strings.FirmwareSwitchTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            MigrationResult r = _viewModel.SelectFirmwareVersion(id);
            // The queued update can run while the summary box below is open, because a modal
            // message box keeps processing posted messages.
            MarkDirtyAfterRebind();

            // Siempre se muestra el resumen: al menos se confirma que no hubo perdida.
            MessageBox.Show(
                r.ToSummary(MigrationLabels(), 15),
                Strings.FirmwareMigrationTitle,
                MessageBoxButtons.OK,
                r.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }

        // Looks up "Funcion", "RPM_Habilitador" and each channel's "Habilitador" and "Nivel",
        // which is 2 + 2 × NUM_CHANNELS names; names the configuration lacks are skipped. It
        // unsubscribes first, so calling it again after a configuration swap leaves a single
        // handler per parameter.
        private void WatchLayoutParameters()
        {
            UnwatchLayoutParameters();
            var cfg = _viewModel?.CurrentConfig;
            if (cfg == null) return;
            var watched = new List<string> { "Funcion", "RPM_Habilitador" };
            for (int n = 1; n <= ParamCatalog.NUM_CHANNELS; n++)
            {
                watched.Add(ParamCatalog.ChannelParam(n, "Habilitador"));
                watched.Add(ParamCatalog.ChannelParam(n, "Nivel"));
            }
            foreach (var p in watched.Select(cfg.GetParameter).Where(p => p != null))
            {
                p!.PropertyChanged += LayoutParameter_Changed;
                _layoutParams.Add(p);
            }
        }

        // Also called from OnFormClosing, so the configuration's parameters no longer hold a
        // handler pointing at the closing form.
        private void UnwatchLayoutParameters()
        {
            foreach (var p in _layoutParams) p.PropertyChanged -= LayoutParameter_Changed;
            _layoutParams.Clear();
        }

        // Any PropertyChanged on a watched parameter runs both passes, whatever property name it
        // carries. ApplyFunctionLayout stays light when the function has not changed, since it
        // then only resets row visibility.
        private void LayoutParameter_Changed(object? sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed || Disposing) return;
            ApplyFunctionLayout();
            ApplyLocks();
        }

        // Routes model notifications to the UI parts that depend on them; names not listed are
        // ignored. A new CurrentConfig means new parameter objects, so editors are rebound and
        // layout parameters rewatched under _isLoading. The dirty flag and the title's '*' are
        // then cleared directly.
        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed || Disposing || _viewModel == null) return;
            switch (e.PropertyName)
            {
                case nameof(MainViewModel.IsOnline):
                    UpdateUiForConnectionStatus();
                    UpdateFirmwareMenuChecks();
                    break;
                case nameof(MainViewModel.TargetVersion):
                case nameof(MainViewModel.FirmwareSID):
                    UpdateFirmwareMenuChecks();
                    break;
                case nameof(MainViewModel.HasDeviceStatus):
                    UpdateBanner();
                    UpdateLiveSections();
                    break;
                case nameof(MainViewModel.CurrentConfig):
                    try
                    {
                        _isLoading = true;
                        BindEditors();
                        WatchLayoutParameters();
                        UpdateBanner();
                        UpdateLiveSections();
                        _isDirty = false;
                        Text = Text.TrimEnd('*');
                    }
                    finally
                    {
                        _isLoading = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Rearma las secciones en vivo solo cuando cambia la funcion activa.
        /// </summary>
        private void UpdateLiveSections()
        {
            // With no model the function reads as 0. _liveFunction starts at -1, so the first call
            // always populates. After that, status and layout changes that keep the same function
            // skip repopulating.
            int function = _viewModel?.ActiveFunction ?? 0;
            if (function == _liveFunction) return;
            _liveFunction = function;
            AlarmaLive.Populate(_liveDef, () => _viewModel, function);
            _live.Refresh();
        }

        /// <summary>
        /// Faja de estado online: avisos del dispositivo y modo configuracion.
        /// El boton de reinicio aparece cuando el equipo pide reinicio.
        /// </summary>
        private void UpdateBanner()
        {
            // Builds up to two lines: the device warning text, when WarningsText returns one, and
            // the configuration-mode notice. The banner is hidden when both are absent. Offline or
            // before any status read, warnings count as 0, so the restart bit cannot be set. The
            // label text is rewritten even while the banner is hidden.
            if (_viewModel == null) return;
            bool online = _viewModel.IsOnline && _viewModel.HasDeviceStatus;
            int warnings = online ? _viewModel.DeviceWarnings : 0;
            var lines = new List<string>();
            if (online)
            {
                string? s = AlarmaLive.WarningsText(warnings, true);
                if (s != null) lines.Add(s);
            }
            if (online && _viewModel.IsInConfigMode) lines.Add(Strings.Banner_ConfigMode);
            pnlBanner.Visible = lines.Count > 0;
            lblBanner.Text = "⚠  " + string.Join(" ", lines);
            // The button lives inside pnlBanner, so it is only seen when the banner also has at
            // least one line.
            btnBannerRestart.Visible = (warnings & DeviceCommands.ERR_RESTART_PENDING) != 0;
        }

        // Connect and settings are enabled only offline, disconnect only online, and the menu
        // entries mirror these buttons. Unchecking the live box when going offline fires its
        // CheckedChanged handler, which switches live updates off in the model.
        private void UpdateUiForConnectionStatus()
        {
            if (_viewModel == null) return;
            bool online = _viewModel.IsOnline;
            // A model exists only after SetCommunicator, which sets _communicator first, so the
            // null-forgiving operator holds here.
            stsLabel.Text = _communicator!.GetStatusString();
            UpdateDeviceBadge();

            buttonConnect.Enabled = !online;
            buttonSettings.Enabled = !online;

            buttonDisconnect.Enabled = online;
            conectarToolStripMenuItem.Enabled = !online;
            desconectarToolStripMenuItem.Enabled = online;
            ajustesToolStripMenuItem.Enabled = !online;

            // Los comandos online exigen estar conectado y sin otro comando enviandose.
            _shell!.SetCommandsEnabled(online && !_isBusy);

            cbLiveUpdate.Enabled = online;
            if (!online && cbLiveUpdate.Checked) cbLiveUpdate.Checked = false;

            UpdateBanner();
        }

        /// <summary>Barra de progreso + candado de los comandos mientras un comando se envia.</summary>
        private void SetBusy(bool busy)
        {
            // The banner is disabled while busy, so its restart button cannot start a second
            // command. The final refresh re-evaluates the command lock with the new _isBusy value.
            _isBusy = busy;
            progressBar1.Visible = busy;
            _shell!.SetBusy(busy);
            pnlBanner.Enabled = !busy;
            UpdateUiForConnectionStatus();
        }

        // Codes 1 to 3 are the standard Modbus exception codes for illegal function, illegal data
        // address and illegal data value, each with its own text. Any other code, for example 4,
        // goes into the generic format with the number.
        private static string ExceptionText(byte code) => code switch
        {
            0x01 => Strings.Exc_1,
            0x02 => Strings.Exc_2,
            0x03 => Strings.Exc_3,
            _ => string.Format(Strings.Exc_Other, code),
        };

        // A device exception is wrapped in the rejection message with its code translated by
        // ExceptionText; any other exception shows its own Message.
        private static string ErrorText(Exception ex) =>
            ex is ModbusDeviceException dex
                ? string.Format(Strings.DeviceRejectedMessage, ExceptionText(dex.ExceptionCode))
                : ex.Message;

        /// <summary>
        /// Ejecuta un comando contra el equipo: enciende la barra de progreso y
        /// muestra los errores. Devuelve si termino bien.
        /// </summary>
        private async Task<bool> RunDeviceAsync(Func<CancellationToken, Task> operation,
            string? errorFormat = null)
        {
            // Offline, the operation never starts, a warning is shown and the result is false. The
            // operation receives the model's polling token. A cancellation returns false with no
            // message. Other exceptions format errorFormat, or the generic command text, with the
            // error text as {0}.
            if (_viewModel == null) return false;
            if (!_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineCommandError,
                    Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            SetBusy(true);
            try
            {
                await operation(_viewModel.PollingToken);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(errorFormat ?? Strings.CommandFailedMessage, ErrorText(ex)),
                    Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Tras cerrar el modulo el form ya fue eliminado: no tocar la UI.
                if (!IsDisposed) SetBusy(false);
            }
        }

        // Lee toda la configuracion del equipo y refresca el modelo.
        private async Task ReadAllAsync()
        {
            // _isLoading wraps the whole command, so the values streamed into the editors are not
            // counted as edits. On success the current file path is dropped and the form marked
            // clean; a failed read keeps both as they were.
            if (_viewModel == null) return;
            _isLoading = true;
            try
            {
                if (await RunDeviceAsync(t => _viewModel.ReadAllFromDeviceAsync(t),
                        Strings.LoadErrorMessage))
                {
                    CurrentFilePath = null;
                    MarkClean();
                }
            }
            finally
            {
                _isLoading = false;
            }
        }

        // The offline check is repeated here so the read-specific message appears instead of
        // RunDeviceAsync's generic one.
        private async void btnReadFromDevice_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            if (!_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineReadError, Strings.ConnectionErrorTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show(Strings.ReadConfirmMessage, Strings.ReadConfirmTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                await ReadAllAsync();
            }
        }

        // Asks up to two confirmations: first, when the model reports a target mismatch, one
        // naming the detected and target versions, then the plain write confirmation. The write
        // and a status read run as one command. A false result or a null report ends the flow,
        // since RunDeviceAsync has already shown any error.
        private async void btnWriteAllToDevice(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            if (!_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineWriteError, Strings.ConnectionErrorTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Si la placa tiene otro firmware, la confirmacion tiene que nombrar
            // el firmware real.
            if (_viewModel.IsTargetMismatch)
            {
                if (MessageBox.Show(
                        string.Format(Strings.FirmwareMismatchWriteMessage,
                            _viewModel.DetectedVersion?.Label, _viewModel.TargetVersion.Label),
                        Strings.FirmwareSwitchTitle,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
            }

            if (MessageBox.Show(Strings.WriteConfirmMessage, Strings.WriteConfirmTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            WriteReport? report = null;
            // The status read after writing refreshes DeviceWarnings, which the restart-pending
            // check below depends on.
            if (!await RunDeviceAsync(async t =>
                {
                    report = await _viewModel.WriteAllToDeviceAsync(t);
                    // Refresca el estado del equipo tras escribir.
                    await _viewModel.ReadStatusAsync(t);
                }, Strings.WriteErrorMessage) || report == null)
            {
                return;
            }

            // Rejections and the restart prompt can both appear. The success message shows only
            // when nothing was rejected and no restart is pending.
            if (report.Rejected.Count > 0) ShowRejected(report);
            if ((_viewModel.DeviceWarnings & DeviceCommands.ERR_RESTART_PENDING) != 0)
            {
                if (MessageBox.Show(Strings.RestartPendingAsk, Strings.WriteToDeviceTitle,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    await RestartAsync();
                }
            }
            else if (report.Rejected.Count == 0)
            {
                MessageBox.Show(Strings.WriteSuccessMessage,
                                Strings.WriteToDeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Detalle de los parametros que el equipo no acepto. Capado a 20 lineas.
        /// </summary>
        private static void ShowRejected(WriteReport report)
        {
            // Each line gives display name, value, register text and translated exception code.
            // For example, 25 rejections produce 20 lines plus a "more" line formatted with 5,
            // while the header still reports 25.
            var sb = new StringBuilder();
            foreach (WriteRejection r in report.Rejected.Take(20))
            {
                sb.AppendLine(string.Format(Strings.RejectLine,
                    ParamCatalog.DisplayName(r.Parameter.Name),
                    ParamCatalog.FormatValue(r.Parameter),
                    ParamCatalog.RegisterText(r.Parameter),
                    ExceptionText(r.ExceptionCode)));
            }
            if (report.Rejected.Count > 20)
                sb.AppendLine(string.Format(Strings.FirmwareMoreLabel, report.Rejected.Count - 20));
            MessageBox.Show(
                string.Format(Strings.WriteRejectedMessage, report.Rejected.Count, sb.ToString().TrimEnd()),
                Strings.WriteRejectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // On success the status strip shows the acknowledgment text; failures are already reported
        // by RunDeviceAsync.
        private async void btnAck_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            if (await RunDeviceAsync(t => _viewModel.SendAckAsync(t)))
                stsLabel.Text = Strings.AckSent;
        }

        // _isLoading covers the command, so values the defaults command places in the
        // configuration are not counted as user edits.
        private async void btnDeviceForceDefaults_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            if (MessageBox.Show(Strings.ReadDefaultsConfirmMessage, Strings.ReadDefaultsConfirmTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }
            _isLoading = true;
            try
            {
                if (await RunDeviceAsync(t => _viewModel.LoadFactoryDefaultsAsync(t)))
                {
                    // The values now come from the device, as after a read: a later Save must not overwrite the old file.
                    CurrentFilePath = null;
                    MarkClean();
                    MessageBox.Show(Strings.ReadDefaultsSuccess,
                                    Strings.CommandSentTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                _isLoading = false;
            }
        }

        // The success box appears only when RunDeviceAsync reports the command went through.
        private async void btnExitConfigMode_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            if (MessageBox.Show(Strings.ExitConfigConfirmMessage, Strings.ExitConfigConfirmTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            if (await RunDeviceAsync(t => _viewModel.ExitConfigModeAsync(t)))
            {
                MessageBox.Show(Strings.ExitConfigDone,
                                Strings.CommandSentTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        // Shared by the command group button and the banner's restart button. The confirmation is
        // asked here, not in RestartAsync, which lets the post-write prompt call RestartAsync
        // directly without asking twice.
        private async void btnDeviceReset_click(object? sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.ResetDeviceConfirmMessage, Strings.ResetDeviceConfirmTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                await RestartAsync();
        }

        /// <summary>
        /// Reinicia el equipo y, si responde, vuelve a leer toda la configuracion.
        /// Si no responde se informan la direccion y la velocidad configuradas.
        /// </summary>
        private async Task RestartAsync()
        {
            if (_viewModel == null) return;
            // Se detiene el sondeo online durante el reinicio.
            bool wasLive = cbLiveUpdate.Checked;
            // Unchecking fires cbLiveUpdate_CheckedChanged, which switches live updates off in the
            // model before the restart starts.
            cbLiveUpdate.Checked = false;
            // Direccion y velocidad actuales, para el aviso si el equipo no responde.
            string address = ParamCatalog.Raw(_viewModel.CurrentConfig.GetParameter("MBS_Address")?.Value)?.ToString() ?? "?";
            string baud = ParamCatalog.Raw(_viewModel.CurrentConfig.GetParameter("BaudRate")?.Value)?.ToString() ?? "?";
            bool responded = false;
            _isLoading = true;   // el re-pull redibuja los controles; no es edicion
            try
            {
                // The full read runs only when the restart reports a response, and it runs within
                // the same busy period.
                if (!await RunDeviceAsync(async t =>
                {
                    responded = await _viewModel.RestartDeviceAsync(t);
                    if (responded)
                        await _viewModel.ReadAllFromDeviceAsync(t);
                }))
                {
                    // When the command fails or is cancelled, live updates stay off and no message
                    // beyond RunDeviceAsync's is shown.
                    return;
                }
                if (responded)
                {
                    MarkClean();
                    MessageBox.Show(Strings.ResetDeviceSuccess,
                                    Strings.CommandSentTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Se restablece el sondeo online si estaba activo.
                    if (wasLive && _viewModel.IsOnline)
                        cbLiveUpdate.Checked = true;
                }
                else
                {
                    MessageBox.Show(string.Format(Strings.ResetNoResponse, address, baud),
                                    Strings.ResetDeviceConfirmTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            finally
            {
                _isLoading = false;
            }
        }

        // Every change of the box reaches the model, including the ones made in code by
        // UpdateUiForConnectionStatus and RestartAsync.
        private void cbLiveUpdate_CheckedChanged(object? sender, EventArgs e) =>
            _viewModel?.SetLiveUpdateStatus(cbLiveUpdate.Checked);

        // The path is cleared before the reset, so a later Save asks for a name instead of
        // overwriting the last file. The dirty flag is not changed here.
        private void btnNewConfig_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            if (MessageBox.Show(Strings.NewConfigConfirmMessage,
                Strings.NewConfigConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                == DialogResult.Yes)
            {
                CurrentFilePath = null;
                _viewModel.ResetConfigurationToDefaults();
                MessageBox.Show(Strings.NewConfigCompleteMessage,
                    Strings.NewConfigCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        // With no current file this becomes Save As.
        private async void saveButton_Click(object? sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CurrentFilePath)) await SaveConfigurationAsAsync();
            else await SaveConfigurationAsync(CurrentFilePath!);
        }
        private async void saveAsButton_Click(object? sender, EventArgs e) => await SaveConfigurationAsAsync();

        // With AddExtension and DefaultExt "cfg", a typed name "site" is saved as "site.cfg". The
        // chosen path becomes current before the write, so it stays the current file even if the
        // save then fails.
        private async Task SaveConfigurationAsAsync()
        {
            using var saveDialog = new SaveFileDialog
            {
                Filter = Strings.FileFilter, Title = Strings.SaveConfigTitle,
                DefaultExt = "cfg", AddExtension = true
            };
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                CurrentFilePath = saveDialog.FileName;
                await SaveConfigurationAsync(CurrentFilePath);
            }
        }

        // The form is marked clean only after the model's save completes. An exception shows its
        // message and leaves the dirty flag as it was.
        private async Task SaveConfigurationAsync(string filePath)
        {
            if (_viewModel == null) return;
            try
            {
                await _viewModel.SaveConfigurationAsync(filePath);
                MarkClean();
                MessageBox.Show(Strings.SaveSuccessMessage,
                    Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message),
                    Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // The migration box appears when the model returned a migration result and either
        // something was lost or the file declared a version other than the loaded configuration's.
        // A file with an empty version triggers it only on losses. For example, a file of version
        // A loaded into a version B configuration shows the notice even with no losses.
        private async void loadButton_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            using var openDialog = new OpenFileDialog
            {
                Filter = Strings.FileFilter, Title = Strings.OpenConfigTitle, CheckFileExists = true
            };
            if (openDialog.ShowDialog() != DialogResult.OK) return;
            try
            {
                await _viewModel.LoadConfigurationAsync(openDialog.FileName);
                // Only a file that loaded becomes the current file: after a failed load, Save must not overwrite it.
                CurrentFilePath = openDialog.FileName;
                MessageBox.Show(Strings.LoadSuccessMessage,
                    Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                string? sourceVersion = _viewModel.LastLoadedFileVersion;
                MigrationResult? mig = _viewModel.LastMigration;
                if (mig != null &&
                    (mig.HasLosses || (!string.IsNullOrEmpty(sourceVersion) &&
                                       sourceVersion != _viewModel.CurrentConfig.Version)))
                {
                    MessageBox.Show(
                        string.Format(Strings.FirmwareFileMigratedMessage, sourceVersion, _viewModel.TargetVersion.Label)
                        + "\n\n" + mig.ToSummary(MigrationLabels(), 15),
                        Strings.FirmwareMigrationTitle,
                        MessageBoxButtons.OK,
                        mig.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message),
                    Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Only "en-US" and "es-UY" map to a menu entry; any other stored language leaves both
        // entries unchecked.
        private void UpdateLanguageCheckmark()
        {
            var lang = _settingsService!.UserLanguage;
            englishToolStripMenuItem.Checked = lang == "en-US";
            spanishToolStripMenuItem.Checked = lang == "es-UY";
        }

        // A sender other than the two items maps to an empty culture string. When SwitchLanguage
        // returns false, the check marks are synchronised again from the stored setting.
        private void MnuLanguage_Click(object? sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem item)) return;
            var lang = item == englishToolStripMenuItem ? "en-US"
                       : item == spanishToolStripMenuItem ? "es-UY" : "";
            if (!_shell!.SwitchLanguage(lang, _isDirty, _settingsService!, () =>
            {
                _isReloadingForLanguage = true;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            })) UpdateLanguageCheckmark();
        }

        // The single gate between UI edits and the dirty flag.
        private void OnConfigurationChanged(object? sender, EventArgs e)
        {
            if (_isLoading) return;
            MarkDirty();
        }

        // Appends '*' only once, so "Title" becomes "Title*" and stays that way on further edits.
        private void MarkDirty()
        {
            if (_isDirty) return;
            _isDirty = true;
            Text = Text + "*";
        }

        // TrimEnd drops every trailing '*', so "Title*" goes back to "Title". Calling it on a
        // clean form changes nothing.
        private void MarkClean()
        {
            _isDirty = false;
            Text = Text.TrimEnd('*');
        }

        // components owns the tooltip and is disposed in Dispose. The control fields are created
        // in InitializeComponent, hence their null-forgiving initializers.
        private IContainer? components;
        private MenuStrip menuStrip1 = null!;
        private ToolStripMenuItem fileToolStripMenuItem = null!;
        private ToolStripMenuItem mnuFileNew = null!;
        private ToolStripMenuItem mnuFileOpen = null!;
        private ToolStripMenuItem mnuFileSave = null!;
        private ToolStripMenuItem mnuFileSaveAs = null!;
        private ToolStripSeparator toolStripSeparator1 = null!;
        private ToolStripMenuItem mnuFileExit = null!;
        private ToolStripMenuItem comunicacionesToolStripMenuItem = null!;
        private ToolStripMenuItem conectarToolStripMenuItem = null!;
        private ToolStripMenuItem desconectarToolStripMenuItem = null!;
        private ToolStripMenuItem ajustesToolStripMenuItem = null!;
        private ToolStripMenuItem idiomaToolStripMenuItem = null!;
        private ToolStripMenuItem spanishToolStripMenuItem = null!;
        private ToolStripMenuItem englishToolStripMenuItem = null!;
        private ToolStripMenuItem ayudaToolStripMenuItem = null!;
        private ToolStripMenuItem showHelpPanelToolStripMenuItem = null!;
        private ToolStripMenuItem acercaDeToolStripMenuItem = null!;
        private StatusStrip stsMain = null!;
        private ToolStripStatusLabel stsLabel = null!;
        private Panel pnlLeft = null!;
        private Button btnNew = null!;
        private Button btnLoadFromFile = null!;
        private Button btnSaveToFile = null!;
        private Button btnAbout = null!;
        private Panel pnlHeader = null!;
        private Label lblCurrentFileCaption = null!;
        private Label lblCurrentFile = null!;
        private Panel pnlBanner = null!;
        private Label lblBanner = null!;
        private Button btnBannerRestart = null!;
        private Panel pnlBottom = null!;
        private Button buttonSettings = null!;
        private Button buttonConnect = null!;
        private Button buttonDisconnect = null!;
        private CheckBox cbLiveUpdate = null!;
        private GroupBox gbOnlineCommands = null!;
        private Button btnReadFromDevice = null!;
        private Button btnSendConfigToDevice = null!;
        private Button btnAck = null!;
        private Button btnDeviceForceDefaults = null!;
        private Button btnExitConfigMode = null!;
        private Button btnDeviceReset = null!;
        private Label lblSID = null!;
        private Label Ind_SID = null!;
        private Label lblBID = null!;
        private Label Ind_BID = null!;
        private ProgressBar progressBar1 = null!;
        private TabControl tabConfig = null!;
        private ToolTip toolTip1 = null!;

        // Only the designer container is released here; the model was already disposed in
        // OnFormClosing.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Docked controls are laid out from the last added inward. Menu strip, status strip,
        // bottom panel and left panel take their edges first, then header and banner stack at the
        // top of what remains, and tabConfig fills the rest. Changing the Controls.Add order
        // changes that stacking. Menu items, buttons and the Load event are wired here to the
        // handlers above.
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
            comunicacionesToolStripMenuItem = new ToolStripMenuItem();
            conectarToolStripMenuItem = new ToolStripMenuItem();
            desconectarToolStripMenuItem = new ToolStripMenuItem();
            ajustesToolStripMenuItem = new ToolStripMenuItem();
            idiomaToolStripMenuItem = new ToolStripMenuItem();
            spanishToolStripMenuItem = new ToolStripMenuItem();
            englishToolStripMenuItem = new ToolStripMenuItem();
            ayudaToolStripMenuItem = new ToolStripMenuItem();
            showHelpPanelToolStripMenuItem = new ToolStripMenuItem();
            acercaDeToolStripMenuItem = new ToolStripMenuItem();
            stsMain = new StatusStrip();
            stsLabel = new ToolStripStatusLabel();
            pnlLeft = new Panel();
            btnNew = new Button();
            btnLoadFromFile = new Button();
            btnSaveToFile = new Button();
            btnAbout = new Button();
            pnlHeader = new Panel();
            lblCurrentFileCaption = new Label();
            lblCurrentFile = new Label();
            pnlBanner = new Panel();
            lblBanner = new Label();
            btnBannerRestart = new Button();
            pnlBottom = new Panel();
            buttonSettings = new Button();
            buttonConnect = new Button();
            buttonDisconnect = new Button();
            cbLiveUpdate = new CheckBox();
            gbOnlineCommands = new GroupBox();
            btnReadFromDevice = new Button();
            btnSendConfigToDevice = new Button();
            btnAck = new Button();
            btnDeviceForceDefaults = new Button();
            btnExitConfigMode = new Button();
            btnDeviceReset = new Button();
            lblSID = new Label();
            Ind_SID = new Label();
            lblBID = new Label();
            Ind_BID = new Label();
            progressBar1 = new ProgressBar();
            tabConfig = new TabControl();
            toolTip1 = new ToolTip(components);
            menuStrip1.SuspendLayout();
            stsMain.SuspendLayout();
            pnlLeft.SuspendLayout();
            pnlHeader.SuspendLayout();
            pnlBanner.SuspendLayout();
            pnlBottom.SuspendLayout();
            gbOnlineCommands.SuspendLayout();
            SuspendLayout();
            //
            // menuStrip1
            //
            menuStrip1.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, comunicacionesToolStripMenuItem, idiomaToolStripMenuItem, ayudaToolStripMenuItem });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(1240, 24);
            menuStrip1.TabIndex = 0;
            //
            // fileToolStripMenuItem
            //
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mnuFileNew, mnuFileOpen, mnuFileSave, mnuFileSaveAs, toolStripSeparator1, mnuFileExit });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(37, 20);
            fileToolStripMenuItem.Text = "File";
            //
            // mnuFileNew
            //
            mnuFileNew.Name = "mnuFileNew";
            mnuFileNew.Size = new Size(180, 22);
            mnuFileNew.Text = "New";
            mnuFileNew.Click += btnNewConfig_Click;
            //
            // mnuFileOpen
            //
            mnuFileOpen.Name = "mnuFileOpen";
            mnuFileOpen.Size = new Size(180, 22);
            mnuFileOpen.Text = "Open...";
            mnuFileOpen.Click += loadButton_Click;
            //
            // mnuFileSave
            //
            mnuFileSave.Name = "mnuFileSave";
            mnuFileSave.Size = new Size(180, 22);
            mnuFileSave.Text = "Save";
            mnuFileSave.Click += saveButton_Click;
            //
            // mnuFileSaveAs
            //
            mnuFileSaveAs.Name = "mnuFileSaveAs";
            mnuFileSaveAs.Size = new Size(180, 22);
            mnuFileSaveAs.Text = "Save as...";
            mnuFileSaveAs.Click += saveAsButton_Click;
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(177, 6);
            //
            // mnuFileExit
            //
            mnuFileExit.Name = "mnuFileExit";
            mnuFileExit.Size = new Size(180, 22);
            mnuFileExit.Text = "Exit";
            mnuFileExit.Click += MnuFileExit_Click;
            //
            // comunicacionesToolStripMenuItem
            //
            comunicacionesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { conectarToolStripMenuItem, desconectarToolStripMenuItem, ajustesToolStripMenuItem });
            comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
            comunicacionesToolStripMenuItem.Size = new Size(108, 20);
            comunicacionesToolStripMenuItem.Text = "Communications";
            //
            // conectarToolStripMenuItem
            //
            conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
            conectarToolStripMenuItem.Size = new Size(180, 22);
            conectarToolStripMenuItem.Text = "Connect";
            conectarToolStripMenuItem.Click += MnuFileConnect_Click;
            //
            // desconectarToolStripMenuItem
            //
            desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
            desconectarToolStripMenuItem.Size = new Size(180, 22);
            desconectarToolStripMenuItem.Text = "Disconnect";
            desconectarToolStripMenuItem.Click += MnuFileDisConnect_Click;
            //
            // ajustesToolStripMenuItem
            //
            ajustesToolStripMenuItem.Name = "ajustesToolStripMenuItem";
            ajustesToolStripMenuItem.Size = new Size(180, 22);
            ajustesToolStripMenuItem.Text = "Settings";
            ajustesToolStripMenuItem.Click += MnuFileSettings_Click;
            //
            // idiomaToolStripMenuItem
            //
            idiomaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { spanishToolStripMenuItem, englishToolStripMenuItem });
            idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
            idiomaToolStripMenuItem.Size = new Size(71, 20);
            idiomaToolStripMenuItem.Text = "Language";
            //
            // spanishToolStripMenuItem
            //
            spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            spanishToolStripMenuItem.Size = new Size(180, 22);
            spanishToolStripMenuItem.Text = "Español";
            spanishToolStripMenuItem.Click += MnuLanguage_Click;
            //
            // englishToolStripMenuItem
            //
            englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            englishToolStripMenuItem.Size = new Size(180, 22);
            englishToolStripMenuItem.Text = "English";
            englishToolStripMenuItem.Click += MnuLanguage_Click;
            //
            // ayudaToolStripMenuItem
            //
            ayudaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { showHelpPanelToolStripMenuItem, acercaDeToolStripMenuItem });
            ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
            ayudaToolStripMenuItem.Size = new Size(44, 20);
            ayudaToolStripMenuItem.Text = "Help";
            //
            // showHelpPanelToolStripMenuItem
            //
            showHelpPanelToolStripMenuItem.Name = "showHelpPanelToolStripMenuItem";
            showHelpPanelToolStripMenuItem.Size = new Size(180, 22);
            showHelpPanelToolStripMenuItem.Text = "Show Help Panel";
            showHelpPanelToolStripMenuItem.Click += MnuHelpShowPanel_Click;
            //
            // acercaDeToolStripMenuItem
            //
            acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
            acercaDeToolStripMenuItem.Size = new Size(180, 22);
            acercaDeToolStripMenuItem.Text = "About";
            acercaDeToolStripMenuItem.Click += btnAbout_Click;
            //
            // stsMain
            //
            stsMain.ImageScalingSize = new Size(20, 20);
            stsMain.Items.AddRange(new ToolStripItem[] { stsLabel });
            stsMain.Location = new Point(0, 778);
            stsMain.Name = "stsMain";
            stsMain.Size = new Size(1240, 22);
            stsMain.TabIndex = 6;
            //
            // stsLabel
            //
            stsLabel.Name = "stsLabel";
            stsLabel.Size = new Size(16, 17);
            stsLabel.Text = "...";
            //
            // pnlLeft
            //
            pnlLeft.Controls.Add(btnNew);
            pnlLeft.Controls.Add(btnLoadFromFile);
            pnlLeft.Controls.Add(btnSaveToFile);
            pnlLeft.Controls.Add(btnAbout);
            pnlLeft.Dock = DockStyle.Left;
            pnlLeft.Location = new Point(0, 24);
            pnlLeft.Name = "pnlLeft";
            pnlLeft.Size = new Size(60, 604);
            pnlLeft.TabIndex = 1;
            //
            // btnNew
            //
            btnNew.Image = EvtenexConf.Core.Properties.Resources.icons8_new_file_32;
            btnNew.Location = new Point(9, 8);
            btnNew.Name = "btnNew";
            btnNew.Size = new Size(42, 42);
            btnNew.TabIndex = 0;
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNewConfig_Click;
            //
            // btnLoadFromFile
            //
            btnLoadFromFile.Image = EvtenexConf.Core.Properties.Resources.icons8_opened_folder_32;
            btnLoadFromFile.Location = new Point(9, 56);
            btnLoadFromFile.Name = "btnLoadFromFile";
            btnLoadFromFile.Size = new Size(42, 42);
            btnLoadFromFile.TabIndex = 1;
            btnLoadFromFile.UseVisualStyleBackColor = true;
            btnLoadFromFile.Click += loadButton_Click;
            //
            // btnSaveToFile
            //
            btnSaveToFile.Image = EvtenexConf.Core.Properties.Resources.icons8_save_32;
            btnSaveToFile.Location = new Point(9, 104);
            btnSaveToFile.Name = "btnSaveToFile";
            btnSaveToFile.Size = new Size(42, 42);
            btnSaveToFile.TabIndex = 2;
            btnSaveToFile.UseVisualStyleBackColor = true;
            btnSaveToFile.Click += saveButton_Click;
            //
            // btnAbout
            //
            btnAbout.Image = EvtenexConf.Core.Properties.Resources.icons8_info_popup_32;
            btnAbout.Location = new Point(9, 152);
            btnAbout.Name = "btnAbout";
            btnAbout.Size = new Size(42, 42);
            btnAbout.TabIndex = 3;
            btnAbout.UseVisualStyleBackColor = true;
            btnAbout.Click += btnAbout_Click;
            //
            // pnlHeader
            //
            pnlHeader.Controls.Add(lblCurrentFile);
            pnlHeader.Controls.Add(lblCurrentFileCaption);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(60, 24);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(1180, 26);
            pnlHeader.TabIndex = 2;
            //
            // lblCurrentFileCaption
            //
            lblCurrentFileCaption.AutoSize = true;
            lblCurrentFileCaption.Location = new Point(4, 6);
            lblCurrentFileCaption.Name = "lblCurrentFileCaption";
            lblCurrentFileCaption.Size = new Size(70, 15);
            lblCurrentFileCaption.TabIndex = 0;
            lblCurrentFileCaption.Text = "Current file:";
            //
            // lblCurrentFile
            //
            lblCurrentFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblCurrentFile.AutoEllipsis = true;
            lblCurrentFile.Location = new Point(100, 6);
            lblCurrentFile.Name = "lblCurrentFile";
            lblCurrentFile.Size = new Size(1070, 15);
            lblCurrentFile.TabIndex = 1;
            lblCurrentFile.Text = "...";
            //
            // pnlBanner
            //
            pnlBanner.BackColor = Color.FromArgb(255, 247, 230);
            pnlBanner.Controls.Add(lblBanner);
            pnlBanner.Controls.Add(btnBannerRestart);
            pnlBanner.Dock = DockStyle.Top;
            pnlBanner.Location = new Point(60, 50);
            pnlBanner.Name = "pnlBanner";
            pnlBanner.Padding = new Padding(8, 4, 8, 4);
            pnlBanner.Size = new Size(1180, 38);
            pnlBanner.TabIndex = 3;
            pnlBanner.Visible = false;
            //
            // lblBanner
            //
            lblBanner.Dock = DockStyle.Fill;
            lblBanner.ForeColor = Color.FromArgb(31, 41, 55);
            lblBanner.Location = new Point(8, 4);
            lblBanner.Name = "lblBanner";
            lblBanner.Size = new Size(1004, 30);
            lblBanner.TabIndex = 0;
            lblBanner.Text = "...";
            lblBanner.TextAlign = ContentAlignment.MiddleLeft;
            //
            // btnBannerRestart
            //
            btnBannerRestart.Dock = DockStyle.Right;
            btnBannerRestart.Location = new Point(1012, 4);
            btnBannerRestart.Name = "btnBannerRestart";
            btnBannerRestart.Size = new Size(160, 30);
            btnBannerRestart.TabIndex = 1;
            btnBannerRestart.Text = "Restart now";
            btnBannerRestart.UseVisualStyleBackColor = true;
            btnBannerRestart.Click += btnDeviceReset_click;
            //
            // pnlBottom
            //
            pnlBottom.Controls.Add(buttonSettings);
            pnlBottom.Controls.Add(buttonConnect);
            pnlBottom.Controls.Add(buttonDisconnect);
            pnlBottom.Controls.Add(cbLiveUpdate);
            pnlBottom.Controls.Add(gbOnlineCommands);
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Location = new Point(0, 628);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Size = new Size(1240, 150);
            pnlBottom.TabIndex = 5;
            //
            // buttonSettings
            //
            buttonSettings.Image = EvtenexConf.Core.Properties.Resources.icons8_settings_32;
            buttonSettings.ImageAlign = ContentAlignment.MiddleLeft;
            buttonSettings.Location = new Point(9, 6);
            buttonSettings.Name = "buttonSettings";
            buttonSettings.Size = new Size(140, 43);
            buttonSettings.TabIndex = 0;
            buttonSettings.Text = "Com. Settings";
            buttonSettings.TextAlign = ContentAlignment.MiddleRight;
            buttonSettings.UseVisualStyleBackColor = true;
            buttonSettings.Click += MnuFileSettings_Click;
            //
            // buttonConnect
            //
            buttonConnect.Image = EvtenexConf.Core.Properties.Resources.icons8_connected_32;
            buttonConnect.ImageAlign = ContentAlignment.MiddleLeft;
            buttonConnect.Location = new Point(9, 53);
            buttonConnect.Name = "buttonConnect";
            buttonConnect.Size = new Size(140, 43);
            buttonConnect.TabIndex = 1;
            buttonConnect.Text = "Connect";
            buttonConnect.TextAlign = ContentAlignment.MiddleRight;
            buttonConnect.UseVisualStyleBackColor = true;
            buttonConnect.Click += MnuFileConnect_Click;
            //
            // buttonDisconnect
            //
            buttonDisconnect.Image = EvtenexConf.Core.Properties.Resources.icons8_disconnected_32;
            buttonDisconnect.ImageAlign = ContentAlignment.MiddleLeft;
            buttonDisconnect.Location = new Point(9, 100);
            buttonDisconnect.Name = "buttonDisconnect";
            buttonDisconnect.Size = new Size(140, 43);
            buttonDisconnect.TabIndex = 2;
            buttonDisconnect.Text = "Disconnect";
            buttonDisconnect.TextAlign = ContentAlignment.MiddleRight;
            buttonDisconnect.UseVisualStyleBackColor = true;
            buttonDisconnect.Click += MnuFileDisConnect_Click;
            //
            // cbLiveUpdate
            //
            cbLiveUpdate.AutoSize = true;
            cbLiveUpdate.Location = new Point(166, 8);
            cbLiveUpdate.Name = "cbLiveUpdate";
            cbLiveUpdate.Size = new Size(137, 19);
            cbLiveUpdate.TabIndex = 3;
            cbLiveUpdate.Text = "Enable OnLine Status";
            cbLiveUpdate.UseVisualStyleBackColor = true;
            cbLiveUpdate.CheckedChanged += cbLiveUpdate_CheckedChanged;
            //
            // gbOnlineCommands
            //
            gbOnlineCommands.Controls.Add(btnReadFromDevice);
            gbOnlineCommands.Controls.Add(btnSendConfigToDevice);
            gbOnlineCommands.Controls.Add(btnAck);
            gbOnlineCommands.Controls.Add(btnDeviceForceDefaults);
            gbOnlineCommands.Controls.Add(btnExitConfigMode);
            gbOnlineCommands.Controls.Add(btnDeviceReset);
            gbOnlineCommands.Controls.Add(lblSID);
            gbOnlineCommands.Controls.Add(Ind_SID);
            gbOnlineCommands.Controls.Add(lblBID);
            gbOnlineCommands.Controls.Add(Ind_BID);
            gbOnlineCommands.Controls.Add(progressBar1);
            gbOnlineCommands.Location = new Point(166, 32);
            gbOnlineCommands.Name = "gbOnlineCommands";
            gbOnlineCommands.Size = new Size(760, 114);
            gbOnlineCommands.TabIndex = 4;
            gbOnlineCommands.TabStop = false;
            gbOnlineCommands.Text = "OnLine Commands";
            //
            // btnReadFromDevice
            //
            btnReadFromDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_import_32;
            btnReadFromDevice.ImageAlign = ContentAlignment.MiddleLeft;
            btnReadFromDevice.Location = new Point(10, 20);
            btnReadFromDevice.Name = "btnReadFromDevice";
            btnReadFromDevice.Size = new Size(150, 43);
            btnReadFromDevice.TabIndex = 0;
            btnReadFromDevice.Text = "Read from device";
            btnReadFromDevice.TextAlign = ContentAlignment.MiddleRight;
            btnReadFromDevice.UseVisualStyleBackColor = true;
            btnReadFromDevice.Click += btnReadFromDevice_Click;
            //
            // btnSendConfigToDevice
            //
            btnSendConfigToDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_export_32;
            btnSendConfigToDevice.ImageAlign = ContentAlignment.MiddleLeft;
            btnSendConfigToDevice.Location = new Point(10, 66);
            btnSendConfigToDevice.Name = "btnSendConfigToDevice";
            btnSendConfigToDevice.Size = new Size(150, 43);
            btnSendConfigToDevice.TabIndex = 1;
            btnSendConfigToDevice.Text = "Send to device";
            btnSendConfigToDevice.TextAlign = ContentAlignment.MiddleRight;
            btnSendConfigToDevice.UseVisualStyleBackColor = true;
            btnSendConfigToDevice.Click += btnWriteAllToDevice;
            //
            // btnAck
            //
            btnAck.Location = new Point(170, 20);
            btnAck.Name = "btnAck";
            btnAck.Size = new Size(150, 43);
            btnAck.TabIndex = 2;
            btnAck.Text = "ACK";
            btnAck.UseVisualStyleBackColor = true;
            btnAck.Click += btnAck_Click;
            //
            // btnDeviceForceDefaults
            //
            btnDeviceForceDefaults.Location = new Point(170, 66);
            btnDeviceForceDefaults.Name = "btnDeviceForceDefaults";
            btnDeviceForceDefaults.Size = new Size(150, 43);
            btnDeviceForceDefaults.TabIndex = 3;
            btnDeviceForceDefaults.Text = "Factory defaults";
            btnDeviceForceDefaults.UseVisualStyleBackColor = true;
            btnDeviceForceDefaults.Click += btnDeviceForceDefaults_Click;
            //
            // btnExitConfigMode
            //
            btnExitConfigMode.Location = new Point(330, 20);
            btnExitConfigMode.Name = "btnExitConfigMode";
            btnExitConfigMode.Size = new Size(150, 43);
            btnExitConfigMode.TabIndex = 4;
            btnExitConfigMode.Text = "Exit configuration mode";
            btnExitConfigMode.UseVisualStyleBackColor = true;
            btnExitConfigMode.Click += btnExitConfigMode_Click;
            //
            // btnDeviceReset
            //
            btnDeviceReset.Location = new Point(330, 66);
            btnDeviceReset.Name = "btnDeviceReset";
            btnDeviceReset.Size = new Size(150, 43);
            btnDeviceReset.TabIndex = 5;
            btnDeviceReset.Text = "Restart board";
            btnDeviceReset.UseVisualStyleBackColor = true;
            btnDeviceReset.Click += btnDeviceReset_click;
            //
            // lblSID
            //
            lblSID.AutoSize = true;
            lblSID.Location = new Point(500, 28);
            lblSID.Name = "lblSID";
            lblSID.Size = new Size(70, 15);
            lblSID.TabIndex = 6;
            lblSID.Text = "Firmware ID:";
            //
            // Ind_SID
            //
            Ind_SID.AutoSize = true;
            Ind_SID.Location = new Point(620, 28);
            Ind_SID.Name = "Ind_SID";
            Ind_SID.Size = new Size(16, 15);
            Ind_SID.TabIndex = 7;
            Ind_SID.Text = "...";
            //
            // lblBID
            //
            lblBID.AutoSize = true;
            lblBID.Location = new Point(500, 50);
            lblBID.Name = "lblBID";
            lblBID.Size = new Size(55, 15);
            lblBID.TabIndex = 8;
            lblBID.Text = "Board ID:";
            //
            // Ind_BID
            //
            Ind_BID.AutoSize = true;
            Ind_BID.Location = new Point(620, 50);
            Ind_BID.Name = "Ind_BID";
            Ind_BID.Size = new Size(16, 15);
            Ind_BID.TabIndex = 9;
            Ind_BID.Text = "...";
            //
            // progressBar1
            //
            progressBar1.Location = new Point(500, 80);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(250, 18);
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.TabIndex = 10;
            progressBar1.Visible = false;
            //
            // tabConfig
            //
            tabConfig.Dock = DockStyle.Fill;
            tabConfig.Location = new Point(60, 88);
            tabConfig.Name = "tabConfig";
            tabConfig.SelectedIndex = 0;
            tabConfig.Size = new Size(1180, 540);
            tabConfig.TabIndex = 4;
            //
            // AlarmaD12Conf
            //
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1240, 800);
            Controls.Add(tabConfig);
            Controls.Add(pnlBanner);
            Controls.Add(pnlHeader);
            Controls.Add(pnlLeft);
            Controls.Add(pnlBottom);
            Controls.Add(stsMain);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            MinimumSize = new Size(960, 640);
            Name = "AlarmaD12Conf";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Contoso Alarma d12 V7";
            Load += AlarmaD12Conf_Load;
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            stsMain.ResumeLayout(false);
            stsMain.PerformLayout();
            pnlLeft.ResumeLayout(false);
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            pnlBanner.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            pnlBottom.PerformLayout();
            gbOnlineCommands.ResumeLayout(false);
            gbOnlineCommands.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        // ------------------------------------------------------------------
        // Construccion de las pestañas de configuracion; cada una lleva las
        // funciones en las que aplica.
        // ------------------------------------------------------------------
        private void BuildPages()
        {
            // Each page is paired with the functions it belongs to. ApplyFunctionLayout adds or
            // removes pages by these lists and keeps this order as the tab order. The general page
            // serves all three listed functions.
            _configPages.Add((BuildGeneralPage(), new[] { DeviceCommands.FUNC_GENERAL, DeviceCommands.FUNC_INCENDIO, DeviceCommands.FUNC_REPETIDOR }));
            _configPages.Add((BuildChannelsPage(), new[] { DeviceCommands.FUNC_GENERAL }));
            _configPages.Add((BuildRpmPage(), new[] { DeviceCommands.FUNC_GENERAL }));
            _configPages.Add((BuildFirePage(), new[] { DeviceCommands.FUNC_INCENDIO }));
            _configPages.Add((BuildRepeaterPage(), new[] { DeviceCommands.FUNC_REPETIDOR }));
            _configPages.Add((BuildLedMapPage(), new[] { DeviceCommands.FUNC_REPETIDOR }));
            // All pages start in the tab control; the first ApplyFunctionLayout removes those the
            // configured function does not use.
            foreach (var page in _configPages) tabConfig.TabPages.Add(page.Page);
        }

        // A missing resource key falls back to the key itself, so an untranslated title shows as
        // "Tab_General" rather than an empty tab.
        private static string S(string key) => Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;

        // The page is named "tab" plus the key, for example "tabTab_General". Everything on the
        // page goes into the returned flow panel, which wraps groups and scrolls.
        private static TabPage NewPage(string titleKey, out FlowLayoutPanel flow)
        {
            var page = new TabPage(S(titleKey)) { Name = "tab" + titleKey };
            flow = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill, AutoScroll = true, WrapContents = true,
                FlowDirection = FlowDirection.LeftToRight, Padding = new Padding(8),
                BackColor = Color.Transparent
            };
            page.Controls.Add(flow);
            return page;
        }

        // Every column sizes to its content. Controls added later fill rows left to right, so the
        // column count decides which cells form a row.
        private static TableLayoutPanel NewGrid(int columns)
        {
            var grid = new TableLayoutPanel
            {
                ColumnCount = columns, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(0), Margin = new Padding(0), BackColor = Color.Transparent
            };
            for (int i = 0; i < columns; i++)
                grid.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            return grid;
        }

        // Returns the inner grid, not the group box, and the optional note sits under that grid.
        // With three columns, each AddParamRow call fills exactly one row.
        private static TableLayoutPanel NewGroup(FlowLayoutPanel flow, string titleKey, int columns, string? noteKey = null)
        {
            var group = new GroupBox
            {
                Text = S(titleKey), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(10, 6, 10, 8), Margin = new Padding(6), Name = "grp" + titleKey
            };
            var inner = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown, WrapContents = false,
                AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Location = new Point(10, 20), Margin = new Padding(0),
                BackColor = Color.Transparent
            };
            var grid = NewGrid(columns);
            inner.Controls.Add(grid);
            if (noteKey != null) inner.Controls.Add(NewNote(S(noteKey)));
            group.Controls.Add(inner);
            flow.Controls.Add(group);
            return grid;
        }

        // A bold label gets a new Font built from DefaultFont; a plain one shares DefaultFont.
        private static Label NewLabel(string text, bool bold = false) => new Label
        {
            Text = text, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 7, 12, 3),
            Font = bold ? new Font(DefaultFont, FontStyle.Bold) : DefaultFont
        };

        // MaximumSize with height 0 caps only the width, so long notes wrap at 560 pixels and grow
        // downward.
        private static Label NewNote(string text, int width = 560) => new Label
        {
            Text = text, AutoSize = true, MaximumSize = new Size(width, 0),
            Margin = new Padding(3, 8, 3, 3), ForeColor = EvtenexBrand.Muted
        };

        // Metadata comes from the argument or from the catalog. An unknown name throws while the
        // pages are built, which means inside the constructor. Every editor is hooked to
        // Editor_UserChanged and kept in _editors, so binding and detaching reach it.
        private ParamEditor NewEditor(string name, ParamMeta? meta = null, string? checkText = null)
        {
            meta ??= ParamCatalog.Get(name)
                ?? throw new InvalidOperationException("Sin metadatos para el parametro '" + name + "'.");
            var editor = new ParamEditor(name, meta, toolTip1, checkText);
            editor.UserChanged += Editor_UserChanged;
            _editors.Add(editor);
            return editor;
        }

        /// <summary>Una fila de grid: etiqueta + editor + unidad.</summary>
        private ParamEditor AddParamRow(TableLayoutPanel grid, string name)
        {
            // The three controls per row match the three-column groups. The trio is also kept in
            // _functionRows, so ApplyFunctionLayout can hide a whole row by parameter name.
            var editor = NewEditor(name);
            var label = NewLabel(ParamCatalog.Label(name));
            var unit = NewLabel(editor.Meta.Unit);
            unit.ForeColor = EvtenexBrand.Muted;
            // Los parametros que se aplican al reiniciar llevan la marca junto a la unidad.
            if (ParamCatalog.AppliesOnRestart(name))
            {
                // For example, unit "s" becomes "s   ↻ " followed by the restart note, while an
                // empty unit shows only the mark and the note.
                unit.Text = string.IsNullOrEmpty(unit.Text)
                    ? "↻ " + S("Note_Restart")
                    : unit.Text + "   ↻ " + S("Note_Restart");
                toolTip1.SetToolTip(unit, S("Note_RestartTip"));
            }
            grid.Controls.Add(label);
            grid.Controls.Add(editor.Control);
            grid.Controls.Add(unit);
            _functionRows.Add((name, new Control[] { label, editor.Control, unit }));
            return editor;
        }
        private TabPage BuildGeneralPage()
        {
            var page = NewPage("Tab_General", out var flow);

            var board = NewGroup(flow, "Grp_Board", 3, "Note_Function");
            // Kept in _functionEditor because only edits through this editor trigger the tab
            // rebuild and the function-defaults offer.
            _functionEditor = AddParamRow(board, "Funcion");
            foreach (var p in new[] { "Rol", "MBS_Address", "BaudRate" }) AddParamRow(board, p);

            var link = NewGroup(flow, "Grp_Link", 3);
            foreach (var p in new[] { "Enlace_Direccion", "Enlace_Periodo", "Enlace_Timeout",
                       "Indicar_Falla_Enlace", "ACK_Desde_Remoto", "ACK_Hacia_Remoto" }) AddParamRow(link, p);

            var relays = NewGroup(flow, "Grp_Relays", 3);
            foreach (var p in new[] { "Rele_Alarma", "Rele_Alim_Sensores", "Rele_Alarma_General" }) AddParamRow(relays, p);

            var supplies = NewGroup(flow, "Grp_Supplies", 3);
            foreach (var p in new[] { "Fuente1_Monitoreo", "Fuente2_Monitoreo", "Fuente_V_Min",
                       "Fuente_V_Max", "Fuente_Activa_Alarma" }) AddParamRow(supplies, p);

            var indications = NewGroup(flow, "Grp_Indications", 3);
            foreach (var p in new[] { "LED_Prealarma", "LED_Fijo_Motor_Detenido" }) AddParamRow(indications, p);

            return page;
        }

        private TabPage BuildChannelsPage()
        {
            var page = NewPage("Tab_Channels", out var flow);
            var fields = ParamCatalog.ChannelFields;
            // One label column plus one per field. Headers come from channel 1's names and units,
            // and the same header serves every channel row.
            var grid = NewGroup(flow, "Grp_Channels", fields.Length + 1, "Note_Channels");
            grid.Controls.Add(NewLabel(S("Col_Channel"), bold: true));
            foreach (var f in fields)
            {
                var meta = ParamCatalog.Get(ParamCatalog.ChannelParam(1, f))!;
                string header = ParamCatalog.Label(ParamCatalog.ChannelParam(1, f))
                    + (meta.Unit.Length > 0 ? " (" + meta.Unit + ")" : "");
                grid.Controls.Add(NewLabel(header, bold: true));
            }
            for (int n = 1; n <= ParamCatalog.NUM_CHANNELS; n++)
            {
                grid.Controls.Add(NewLabel(string.Format(S("Live_Channel"), n)));
                for (int f = 0; f < fields.Length; f++)
                {
                    var editor = NewEditor(ParamCatalog.ChannelParam(n, fields[f]));
                    // Stored by channel and field index so ApplyLocks can lock cells without name
                    // lookups. These cells are not in _functionRows, so only the whole tab follows
                    // the function.
                    _channelGrid[n, f] = editor;
                    grid.Controls.Add(editor.Control);
                }
            }
            return page;
        }

        private TabPage BuildRpmPage()
        {
            var page = NewPage("Tab_Rpm", out var flow);
            var group = NewGroup(flow, "Grp_Rpm", 3, "Note_Rpm");
            // Stored by name in _rpmEditors, where ApplyLocks chooses each lock rule.
            foreach (var p in new[] { "RPM_Habilitador", "Pulsos_Por_Vuelta", "Max_RPM",
                       "Digital_Marcha", "SP1_RPM", "SP1_Delay", "SP2_RPM", "SP2_Delay",
                       "SP2_LED", "Rele_Alarma_RPM", "Rele_Apagado_RPM", "SP2_Tiempo_Rele" })
                _rpmEditors[p] = AddParamRow(group, p);
            return page;
        }

        private TabPage BuildFirePage()
        {
            var page = NewPage("Tab_Fire", out var flow);

            var panel = NewGroup(flow, "Grp_FirePanel", 3, "Note_FireRelays");
            foreach (var p in new[] { "Tiempo_Alarma_General", "Tiempo_Muestra_Alarma",
                       "Tiempo_Off_Sensor", "Tiempo_Ignorar_Sensores", "Intentos_Rearmado",
                       "Tiempo_Entre_Rearme" }) AddParamRow(panel, p);

            // Zonas en cuadricula: 5 columnas, una fila por zona.
            var zones = NewGroup(flow, "Grp_Zones", 5, "Note_Zones");
            zones.Controls.Add(NewLabel(S("Col_Zone"), bold: true));
            zones.Controls.Add(NewLabel(S("Col_Enabled"), bold: true));
            zones.Controls.Add(NewLabel(ParamCatalog.Label("C1_LED"), bold: true));
            zones.Controls.Add(NewLabel(ParamCatalog.Label("C1_Tipo"), bold: true));
            zones.Controls.Add(NewLabel(ParamCatalog.Label("C1_Demora_Alarma") + " (s)", bold: true));
            for (int n = 1; n <= 12; n++)
            {
                zones.Controls.Add(NewLabel(string.Format(S("Live_Zone"), n)));
                // The zone grid uses the channel parameter names, so zone n and channel n edit the
                // same parameters. Enable and delay get the ZoneEnabled and ZoneDelay metadata
                // instead of the catalog's entries, while LED and type use the catalog's.
                _zoneGrid[n, 0] = NewEditor(ParamCatalog.ChannelParam(n, "Habilitador"),
                                            ParamCatalog.ZoneEnabled);
                _zoneGrid[n, 1] = NewEditor(ParamCatalog.ChannelParam(n, "LED"));
                _zoneGrid[n, 2] = NewEditor(ParamCatalog.ChannelParam(n, "Tipo"));
                _zoneGrid[n, 3] = NewEditor(ParamCatalog.ChannelParam(n, "Demora_Alarma"),
                                            ParamCatalog.ZoneDelay);
                // Cells are added in enable, LED, type, delay order, the same column indices
                // ApplyLocks uses for _zoneGrid.
                for (int f = 0; f < 4; f++) zones.Controls.Add(_zoneGrid[n, f].Control);
            }
            return page;
        }

        private TabPage BuildRepeaterPage()
        {
            // Plain three-column rows, each shown or hidden by function through _functionRows.
            var page = NewPage("Tab_Repeater", out var flow);
            var group = NewGroup(flow, "Grp_RepeaterPolling", 3, "Note_Repeater");
            foreach (var p in new[] { "Leer_Digitales", "Reg_Inicio_Digitales", "Leer_Analogicos",
                       "Reg_Inicio_Analogicos", "Leer_RPM", "Reg_Inicio_RPM" }) AddParamRow(group, p);
            return page;
        }

        private TabPage BuildLedMapPage()
        {
            // These editors live only in _editors, so they are bound and given help text but never
            // locked. The header row is one LED column followed by one column per source.
            var page = NewPage("Tab_LedMap", out var flow);
            var group = NewGroup(flow, "Grp_LedMap", 4, "Note_LedMap");
            // Una fila por LED, una columna por fuente.
            group.Controls.Add(NewLabel(ParamCatalog.Label("C1_LED"), bold: true));
            for (int src = 1; src <= ParamCatalog.SOURCES_PER_LED; src++)
                group.Controls.Add(NewLabel(string.Format(S("Col_Source"), src), bold: true));
            for (int led = 1; led <= ParamCatalog.NUM_LEDS; led++)
            {
                group.Controls.Add(NewLabel(string.Format(S("Opt_Led"), led)));
                for (int src = 1; src <= ParamCatalog.SOURCES_PER_LED; src++)
                    group.Controls.Add(NewEditor(ParamCatalog.LedMapParam(led, src)).Control);
            }
            return page;
        }


        /// <summary>
        /// Engancha las grillas a la configuracion viva y alinea visibilidad y
        /// habilitacion con la funcion. Se llama al conectar y en cada recarga
        /// del modelo.
        /// </summary>
        private void BindEditors()
        {
            // Attach receives the current configuration, which may be null. Help text is looked up
            // per bound parameter and is empty when the editor has none. Layout and locks run
            // last, so visibility and locking match the values just bound.
            foreach (var editor in _editors)
            {
                editor.Attach(_viewModel?.CurrentConfig);
                _helpPanelManager?.SetHelp(editor.Control, editor.Parameter != null ? ParamCatalog.Help(editor.Parameter) : "");
            }
            ApplyFunctionLayout();
            ApplyLocks();
        }

        /// <summary>
        /// Edicion en la UI de las grillas: propaga el dirty del form y, si toco
        /// "Funcion", re-layouta y ofrece los defaults de la funcion elegida.
        /// </summary>
        private void Editor_UserChanged(object? sender, EventArgs e)
        {
            // The dirty mark comes first and is skipped while loading. For the function editor,
            // the re-layout happens at once, while the defaults offer is queued with BeginInvoke
            // so its dialog opens after the change event has finished. Locks are reapplied on
            // every edit.
            OnConfigurationChanged(sender, e);
            if (sender == _functionEditor)
            {
                ApplyFunctionLayout();
                BeginInvoke(new Action(OfferFunctionDefaults));
            }
            ApplyLocks();
        }

        /// <summary>
        /// Muestra solo las filas que aplican a la funcion configurada. Las
        /// pestañas de cada funcion se rearman solo al cambiar el parametro
        /// Funcion; la habilitacion por casillas la aplica <see cref="ApplyLocks"/>.
        /// </summary>
        private void ApplyFunctionLayout()
        {
            // Row visibility is recomputed on every call from ParamCatalog.AppliesTo. Tab
            // membership is rebuilt only when the function differs from _layoutFunction, which
            // starts at -1 so the first call always rebuilds.
            if (_viewModel == null) return;
            int f = _viewModel.ConfiguredFunction;
            foreach (var (param, row) in _functionRows)
            {
                bool visible = ParamCatalog.AppliesTo(param, f);
                foreach (var c in row) c.Visible = visible;
            }
            // Las pestañas de cada funcion se arman y desarman; se conserva la
            // que estaba abierta si sigue viva en la nueva maqueta.
            if (f == _layoutFunction) return;
            _layoutFunction = f;
            TabPage? openPage = tabConfig.SelectedTab;
            tabConfig.SuspendLayout();
            int index = 0;
            // index counts only wanted pages, so inserts keep the _configPages order. Going from
            // FUNC_GENERAL to FUNC_INCENDIO, General stays at 0, Channels and Rpm are removed, and
            // Fire is inserted at 1. A function in none of the lists removes every page.
            foreach (var (page, functions) in _configPages)
            {
                bool wanted = functions.Contains(f);
                bool present = tabConfig.TabPages.Contains(page);
                if (wanted && !present) tabConfig.TabPages.Insert(index, page);
                else if (!wanted && present) tabConfig.TabPages.Remove(page);
                if (wanted) index++;
            }
            tabConfig.ResumeLayout();
            // The previously open tab is reselected only if it is still present; otherwise the tab
            // control keeps its own selection.
            if (openPage != null && tabConfig.TabPages.Contains(openPage))
                tabConfig.SelectedTab = openPage;
            // The live tabs are repopulated for the new function right after the tab set changes.
            UpdateLiveSections();
        }

        /// <summary>
        /// Habilitacion de las grillas segun la configuracion: canal deshabilitado
        /// bloquea sus filas, y el habilitador de RPM las de RPM.
        /// </summary>
        private void ApplyLocks()
        {
            // Needs a configuration, because RawValue dereferences it. rpmEnabled is read once and
            // used both for channel 12 and for the RPM editors.
            if (_viewModel?.CurrentConfig == null) return;
            long rpmEnabled = RawValue("RPM_Habilitador");
            for (int n = 1; n <= ParamCatalog.NUM_CHANNELS; n++)
            {
                bool chanOff = RawValue(ParamCatalog.ChannelParam(n, "Habilitador")) == 0
                    || (n == 12 && rpmEnabled != 0);   // el canal 12 lo ocupa RPM
                long level = RawValue(ParamCatalog.ChannelParam(n, "Nivel"));
                for (int f = 0; f < ParamCatalog.ChannelFields.Length; f++)
                {
                    string field = ParamCatalog.ChannelFields[f];
                    // With the channel enabled, level 0 locks Rele_Alarma. Level 1 unlocks it but
                    // keeps Rele_Apagado, Demora_Apagado and Tiempo_Bobina locked, and level 2
                    // unlocks them all. The Habilitador cell is never locked by chanOff, so a
                    // disabled channel can be enabled again; only channel 12 with RPM on locks it.
                    bool locked = field switch
                    {
                        "Habilitador" => n == 12 && rpmEnabled != 0,
                        "Rele_Alarma" => chanOff || level == 0,
                        "Rele_Apagado" or "Demora_Apagado" or "Tiempo_Bobina" => chanOff || level != 2,
                        _ => chanOff,
                    };
                    // The null-conditional call skips cells the grid never filled.
                    _channelGrid[n, f]?.SetLocked(locked);
                }
                bool zoneOff = RawValue(ParamCatalog.ChannelParam(n, "Habilitador")) == 0;
                // Column 0, the zone enable, is never locked; the other three follow the channel's
                // Habilitador alone, without the RPM rule used for channel 12 above.
                for (int f = 1; f < 4; f++) _zoneGrid[n, f]?.SetLocked(zoneOff);
            }
            foreach (var (param, editor) in _rpmEditors)
            {
                // With rpmEnabled 0, everything except RPM_Habilitador is locked. With 1, only
                // Digital_Marcha is locked. With 2, Digital_Marcha and SP1_Delay stay open and the
                // rest are locked. RPM_Habilitador itself is never locked.
                bool locked = param == "RPM_Habilitador" ? false
                    : rpmEnabled == 0 ? true
                    : param == "Digital_Marcha" ? rpmEnabled != 2
                    : param == "SP1_Delay" ? false
                    : rpmEnabled == 2;
                editor.SetLocked(locked);
            }
        }

        /// <summary>Ofrece los valores de fabrica de la funcion elegida.</summary>
        private void OfferFunctionDefaults()
        {
            // Reads the function when the queued call runs, so it offers defaults for whatever is
            // configured then. Declining leaves the configuration unchanged.
            if (_viewModel == null) return;
            int f = _viewModel.ConfiguredFunction;
            if (MessageBox.Show(string.Format(Strings.FunctionDefaultsAsk, AlarmaLive.FunctionText(f)),
                    Strings.FunctionDefaultsTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _viewModel.ApplyFunctionDefaults(f);
            }
        }

        // The explicit interface member routes the host's close through Form.Close, so
        // OnFormClosing's save and teardown logic runs.
        void IConfigurationForm.Close() => Close();

        // A missing parameter or an absent raw value reads as 0, which ApplyLocks treats as
        // disabled. It needs a model, which ApplyLocks checks before calling.
        private long RawValue(string name) =>
            ParamCatalog.Raw(_viewModel!.CurrentConfig.GetParameter(name)?.Value).GetValueOrDefault();
    }
}
