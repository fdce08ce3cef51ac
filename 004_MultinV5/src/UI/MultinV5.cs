/*
 * Configuration window for device type 2306, registered as a plugin through its class attribute.
 * The constructor builds the controls, registers help texts, attaches the live tabs and the shared
 * module shell, but it creates no view model. SetCommunicator, which the host calls later, creates
 * the view model from the communicator's SID, loads the default configuration, binds the controls
 * and refreshes the menus and device badge. A dirty flag and the current file path are kept on the
 * form. On closing, the shell decides whether to prompt, and it can call SaveOnClose to write the
 * file.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using MultinV5.Firmware;
using MultinV5.MainViewModelNS;
using MultinV5.Persistence;
using MultinV5.UI;

namespace MultinV5.UI
{
    [ConfigurationPluginAttribute(new ushort[] { 2306 }, VersionsMember = nameof(KnownVersions), Glyph = DeviceGlyph.Multin)]
    public partial class MultinV5 : Form, IConfigurationForm
    {
        // Returns a new array on each access, holding the same single type as the plugin
        // attribute.
        public ushort[] SupportedDeviceTypes => new ushort[] { 2306 };

        // Static because the attribute names it through nameof(KnownVersions). Union drops
        // duplicates and keeps first-seen order, so catalog SIDs come first and a fixed value
        // appears only if the catalog lacks it; for example, if the catalog already contains 1362,
        // that value appears once, in the catalog's position.
        public static ushort[] KnownVersions() => FirmwareCatalog.AllKnownSids()
            .Union(new ushort[] { 1362, 1361, 1296, 1344, 1360, 1376, 1392, 1393, 1394, 1408 }).ToArray();
        // Recomputed on every access, so catalog changes are reflected without caching.
        public ushort[] SupportedVersions => KnownVersions();

        // Stays null until SetCommunicator runs, despite the null-forgiving initializer, which is
        // why several members use ?. or a null check before touching it.
        private MainViewModel _viewModel = null!;
        public event EventHandler? LanguageChanged;

        // Live tabs are attached after InitializeComponent.
        private EvtenexConf.Core.Live.LiveTabsHost? _live;
        // Set only in SetCommunicator; until then UpdateDeviceBadge returns without doing
        // anything.
        private IModbusCommunicator? _communicator;
        private ISettingsService? _settingsService;
        // Becomes true on the first edit after loading and is handed to the shell when closing, so
        // it can decide whether to offer a save.
        private bool _isDirty = false;
        private string? _currentFilePath;
        // Passed to the shell's closing logic alongside the dirty flag.
        private bool _isReloadingForLanguage = false;
        // Assigned by AttachShell at the end of the constructor, so any member used after
        // construction can rely on it.
        private EvtenexConf.Core.ModuleShell _shell = null!;
        // Created in the constructor before RegisterHelpStrings, which depends on it.
        private EvtenexConf.Core.HelpPanelManager _helpPanelManager = null!;

        // Designer-created controls. Their Name values matter at run time: help texts are looked
        // up as "Help_" plus the control name, and progressBar1 is found by name in AttachShell,
        // so renaming a control silently changes these lookups.
        private ToolStripMenuItem firmwareToolStripMenuItem;
        private IContainer components;
        private StatusStrip stsMain;
        private ToolStripStatusLabel stsLabel;
        private Button buttonSettings;
        private Button buttonConnect;
        private Button buttonDisconnect;
        private Button btnRefresh;
        private ProgressBar progressBar1;
        private TabPage tabPageRPMs;
        private TabPage tabPageGenerales;
        private Label lblBID;
        private Label lblSID;
        private Label Ind_BID;
        private Label Ind_SID;
        private Label lblMBcntr6;
        private Label lblMBcntr5;
        private Label lblMBcntr4;
        private Label lblMBcntr3;
        private Label lblMBcntr2;
        private Label lblMBcntr1;
        private TextBox cntrMB_OK;
        private TextBox cntrMB_IA;
        private TextBox cntrMB_NMA;
        private TextBox cntrMB_WA;
        private TextBox cntrMB_PTS;
        private TextBox cntrMB_CRCNOK;
        private TabControl tabConfig;
        private Button btnSendConfigToDevice;
        private Button btnReadFromDevice;
        private Button btnLoadFromFile;
        private Button btnSaveToFile;
        private Button btnDeviceForceDefaults;
        private Button btnDeviceSaveConfigEEPROM;
        private Button btnDeviceForceReadEepromCfg;
        private Button btnRestoreEEPROMFromHex;
        private Button btnBackupEEPROMToHex;
        private Button btnNew;
        private Button btnAbout;
        private Button btnDeviceReset;
        private CheckBox cbLiveUpdate;
        private GroupBox gbGeneralLiveUpdates;
        private GroupBox gbLiveCommands;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem comunicacionesToolStripMenuItem;
        private ToolStripMenuItem ayudaToolStripMenuItem;
        private ToolStripMenuItem showHelpPanelToolStripMenuItem;
        private ToolStripMenuItem nuevoToolStripMenuItem;
        private ToolStripMenuItem abrirToolStripMenuItem;
        private ToolStripMenuItem guardarToolStripMenuItem;
        private ToolStripMenuItem salirToolStripMenuItem;
        private ToolStripMenuItem acercaDeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem idiomaToolStripMenuItem;
        private ToolStripMenuItem spanishToolStripMenuItem;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem conectarToolStripMenuItem;
        private ToolStripMenuItem desconectarToolStripMenuItem;
        private ToolStripMenuItem ajustesToolStripMenuItem;
        private Label lblCurrentFile;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private Label label9;
        private TabPage tabPageAnalog;
        private Label label56;
        private Label label55;
        private Label label2;
        private NumericUpDown nudRPMShutdownCoilMaxTime;
        private CheckBox cbRPMEnabled;
        private Label label45;
        private Label label40;
        private TextBox tbRPMName;
        private Label label31;
        private ComboBox cbRPMSelectedChannel;
        private Label label17;
        private ComboBox cbRPMShutdownRelay;
        private Label label26;
        private Label label28;
        private Label label29;
        private Label label30;
        private ComboBox cbRPMAlarmRelay;
        private NumericUpDown nudRPMOSDelay;
        private NumericUpDown nudRPMEngineOnDelay;
        private GroupBox gb1WireLiveUpdates;
        private Label lbl1WMaxSPBytes;
        private Label label53;
        private Label label12;
        private Label label5;
        private Label label7;
        private Label label35;
        private NumericUpDown nudAnaRangeDown;
        private Label label34;
        private NumericUpDown nudAnaRangeUp;
        private TextBox tbAnaName;
        private ComboBox cbAnaAlarmType;
        private NumericUpDown nudAnaShutdownDelay;
        private NumericUpDown nudAnaAlarmDelay;
        private Label label19;
        private ComboBox cbAnaSelectedChannel;
        private Label label14;
        private NumericUpDown nudAnaLowShutdown;
        private Label label15;
        private NumericUpDown nudAnaLowAlarm;
        private Label label16;
        private NumericUpDown nudAnaHighAlarm;
        private Label label18;
        private NumericUpDown nudAnaHighShutdown;
        private Label lblAnaADCCValue;
        private Label label78;
        private Label label75;
        private NumericUpDown nudAnaADCDown;
        private Label label76;
        private NumericUpDown nudAnaADCUp;
        private ComboBox cbDigContactType;
        private GroupBox groupBox1;
        private Label lblDigAnatmrRl;
        private Label lblDigAnatmrSd;
        private Label lblDigAnatmrAl;
        private Label lblDigAnaStatus;
        private Label lblAnaValue;
        private Label label49;
        private Label label50;
        private Label label51;
        private Label label52;
        private GroupBox gbAnalogLiveUpdates;
        private Button button1;
        private TabPage tabPageDigital;
        private Label label73;
        private ComboBox cbDigitalSelectedChannel;
        private Label label74;
        private Label label79;
        private Label label80;
        private Label label85;
        private Label label86;
        private Label label87;
        private ComboBox cbDigOutNmbr;
        private TextBox tbDigName;
        private ComboBox cbDigAlarmRelay;
        private NumericUpDown nudDigShutdownDelay;
        private NumericUpDown nudDigAlarmDelay;
        private GroupBox gbDigitalLiveUpdates;
        private Label label20;
        private Label label22;
        private Label lblDigtmrSd;
        private Label lblDigtmrAl;
        private Label label27;
        private Label lblDigStatus;
        private Label label33;
        private Label lblDigValue;
        private Label label43;
        private Label label44;
        private Label lblAnaTmrShutdown;
        private Label lblAnaTmrAlarma;
        private Label lblAnaStatus;
        private ComboBox cbDigAlarmLevel;
        private Label label21;
        private NumericUpDown nudGralBaudRateUART2;
        private Label label8;
        private NumericUpDown nudGralBaudRateUART1;
        private Label label1;
        private NumericUpDown nudGral_MBS_Address;
        private ComboBox cbGrallocalAckInput;
        private ComboBox cbGrallocalORSInput;
        private ComboBox cbGralrelayAlarmaGeneral;
        private NumericUpDown nudGrallocalORSLenght;
        private ComboBox cbGrallocalORSLEDOutput;
        private Label label41;
        private Label label32;
        private Label label25;
        private Label label23;
        private Label label47;
        private ComboBox cbDigShutdownEngine;
        private ComboBox cbDigEnabler;
        private Label label24;
        private ComboBox cbAnaShutdownEngine;
        private Label label57;
        private Label label11;
        private ComboBox cbAnaOutNmbr;
        private ComboBox cbAnaEnabler;
        private Label label13;
        private Label label58;
        private Label label63;
        private ComboBox cbAnaAlarmRelay;
        private ComboBox cbAnaSensorType;
        private Label label65;
        private ComboBox cbRPMSPLedOut;
        private NumericUpDown nudRPMSPRPM;
        private NumericUpDown nudRPMOSRPM;
        private ComboBox cbRPMSelectedSP;
        private CheckBox cbRPMSPEnabled;
        private ComboBox cbRPMLAlEnableLED;
        private ComboBox cbRPMOSLed;
        private NumericUpDown nudRPMPpt;
        private NumericUpDown nudRPMSPDelay;
        private ComboBox cbRPMLAlEnableIn;
        private CheckBox cbRPMOSEnabled;
        private NumericUpDown nudRPMEngineOnRPM;
        private Label label3;
        private Label label4;
        private Label label6;
        private Label label36;
        private Label label37;
        private Label label38;
        private Label label46;
        private Label label42;
        private Label label39;
        private Label label48;
        private Label lblRPMEOFFtmr;
        private Label lblRPMEONtmr;
        private Label label60;
        private Label lblRPMStatus;
        private Label label62;
        private Label lblRPMs;
        private Label label66;
        private Label lblRPMSP4;
        private Label label88;
        private Label lblRPMSP3;
        private Label label83;
        private Label lblRPMSP2;
        private Label label81;
        private Label lblRPMSP1;
        private Label label72;
        private Label lblRPMSP0;
        private Label label92;
        private Label lblRPMEOStmr;
        private Label label70;
        private Label label67;
        private Label lblRPMStatusOS;
        private Label label10;
        private Label label61;
        private ComboBox cbGrallocalTestLights;
        private Label label59;
        private ComboBox cbGrallocalAckEstados;
        private Label label54;
        private ComboBox cbGrallocalAckLevel;
        private Label label64;
        private CheckBox cbAnaEnableZoneAlarm;
        private NumericUpDown nudAnaLowShutdownSP5;
        private NumericUpDown nudAnaHighShtdwnSP5;
        private NumericUpDown nudAnaLowAlarmSP5;
        private NumericUpDown nudAnaHighAlarmSP5;
        private NumericUpDown nudAnaLowShutdownSP4;
        private NumericUpDown nudAnaHighShtdwnSP4;
        private NumericUpDown nudAnaLowAlarmSP4;
        private NumericUpDown nudAnaHighAlarmSP4;
        private NumericUpDown nudAnaLowShutdownSP3;
        private NumericUpDown nudAnaHighShtdwnSP2;
        private NumericUpDown nudAnaLowAlarmSP3;
        private NumericUpDown nudAnaHighAlarmSP3;
        private NumericUpDown nudAnaLowShutdownSP1;
        private NumericUpDown nudAnaHighShtdwnSP1;
        private NumericUpDown nudAnaLowAlarmSP1;
        private NumericUpDown nudAnaHighAlarmSP1;
        private NumericUpDown nudAnaLowShutdownSP0;
        private NumericUpDown nudAnaHighShtdwnSP0;
        private NumericUpDown nudAnaLowAlarmSP0;
        private NumericUpDown nudAnaHighAlarmSP0;
        private Label label82;
        private Label label71;
        private Label label77;
        private Label label69;
        private Label label68;
        private Label label84;
        private ComboBox cbGralModeUART2;

        private string? CurrentFilePath
        {
            get => _currentFilePath;
            set
            {
                _currentFilePath = value;
                lblCurrentFile.Text = string.IsNullOrEmpty(_currentFilePath)
                    ? EvtenexConf.Core.ChromeText.Get("NewFile")
                    : System.IO.Path.GetFileName(_currentFilePath);
            }
        }

        // Device badge: master state + BID + version chip + status line.
        private void UpdateDeviceBadge()
        {
            // The constructor reaches this through AttachShell before any communicator exists, so
            // the first real badge is drawn from SetCommunicator.
            if (_communicator == null || _shell == null) return;
            // The ?. turns IsOnline into a nullable value, so the communicator's own status is
            // used only when no view model exists yet.
            bool online = _viewModel?.IsOnline ?? _communicator.GetConnectionStatus();
            ushort bid = _communicator.GetBID();
            // The version chip gets a label only while online; offline it receives null, so a
            // stale firmware label is not shown for a disconnected device.
            _shell.SetDevice(online, _communicator.GetSID(), bid, "Multin V5",
                online ? _viewModel?.DetectedVersion?.Label : null,
                _communicator.GetStatusString());
        }

        // Starts true, so change events raised while controls are first filled do not mark the
        // form dirty. It is cleared in the finally block of InitializeConfigurationAsync, which
        // also runs on that method's early return.
        private bool _isLoading = true;

        public MultinV5()
        {
            // The controls must exist before anything below touches them. The help manager must
            // exist before RegisterHelpStrings, and combo boxes are filled here so that later
            // SelectedIndex = 0 assignments have an item to select. The live tabs receive a
            // delegate instead of the view model because the view model is only created in
            // SetCommunicator.
            InitializeComponent();
            _helpPanelManager = new EvtenexConf.Core.HelpPanelManager(this);
            RegisterHelpStrings();
            // Assigning null goes through the setter, so the file label shows the "NewFile" text
            // from the start.
            CurrentFilePath = null;
            EvtenexConf.Core.EvtenexTheme.Apply(this);
            InitializeComboBoxes();
            BuildFirmwareMenu();
            btnAbout.Image = EvtenexConf.Core.Properties.Resources.icons8_info_popup_32;
            btnNew.Image = EvtenexConf.Core.Properties.Resources.icons8_new_file_32;
            btnSaveToFile.Image = EvtenexConf.Core.Properties.Resources.icons8_save_32;
            btnLoadFromFile.Image = EvtenexConf.Core.Properties.Resources.icons8_opened_folder_32;
            buttonConnect.Image = EvtenexConf.Core.Properties.Resources.icons8_connected_32;
            buttonDisconnect.Image = EvtenexConf.Core.Properties.Resources.icons8_disconnected_32;
            buttonSettings.Image = EvtenexConf.Core.Properties.Resources.icons8_settings_32;
            btnReadFromDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_import_32;
            btnSendConfigToDevice.Image = EvtenexConf.Core.Properties.Resources.icons8_export_32;

            // Attach the Multin-specific live tabs on top of the shared host.
            _live = EvtenexConf.Core.Live.LiveTabsHost.Attach(tabConfig, MultinLive.Build(() => _viewModel));
            // Runs last, after the icons and live tabs are in place, so the shell receives fully
            // prepared controls.
            AttachShell();
        }

        private void AttachShell()
        {
            // Hands existing controls to the shared shell. Progress is found by a recursive name
            // search and becomes null if no ProgressBar with that name exists. The SID and BID
            // labels are passed as Hidden, while the badge carries those values instead.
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
                Progress = this.Controls.Find("progressBar1", true).FirstOrDefault() as ProgressBar,
                Hidden = new Control[] { lblSID, lblBID, Ind_SID, Ind_BID },
                LegacyStatusGroup = null,
                Glyph = DeviceGlyph.Multin
            });
            // At this point _communicator is still null, so this call returns at once.
            UpdateDeviceBadge();
        }


        // Returns "" for unnamed controls and for missing resources, so callers only need an
        // emptiness check. For example, a control named nudRPMPpt reads the key "Help_nudRPMPpt"
        // in Strings.Culture.
        private static string GetHelp(string controlName)
        {
            if (string.IsNullOrEmpty(controlName))
                return "";

            return Strings.ResourceManager?.GetString("Help_" + controlName, Strings.Culture) ?? "";
        }

        private void RegisterHelpStrings()
        {
            // Buttons, the tab control and the ID labels are registered explicitly because the
            // recursive pass below only accepts input controls.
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
            RegisterHelpForDataControls(this);
        }

        // Walks the whole control tree depth-first, descending into every control, including tab
        // pages and group boxes. Help is attached only to NumericUpDown, ComboBox, CheckBox and
        // TextBox controls whose lookup returns non-empty text.
        private void RegisterHelpForDataControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                string help = GetHelp(c.Name);
                if (!string.IsNullOrEmpty(help) && (c is NumericUpDown || c is ComboBox || c is CheckBox || c is TextBox))
                    _helpPanelManager.SetHelp(c, help);
                RegisterHelpForDataControls(c);
            }
        }

        // Toggles the panel and mirrors the new state in the menu check mark.
        private void MnuHelpShowPanel_Click(object? sender, EventArgs e)
        {
            _helpPanelManager.Enabled = !_helpPanelManager.Enabled;
            showHelpPanelToolStripMenuItem.Checked = _helpPanelManager.Enabled;
        }

        // Deliberately empty: loading needs the view model, which cannot exist before the host
        // supplies a communicator.
        private async void MultinV5_Load(object sender, EventArgs e)
        {
            // Configuration is loaded from SetCommunicator.
        }

        private async Task InitializeConfigurationAsync()
        {
            try
            {
                // Set again here so that the index resets and default binding below do not mark
                // the form dirty.
                _isLoading = true;

                // Returning here still runs the finally block, so _isLoading is cleared even when
                // nothing was loaded.
                if (_viewModel == null)
                    return;

                // Load default configuration into the ViewModel.
                await _viewModel.LoadConfigurationAsync("default_config.json");
                // The form may have been closed during the await, and touching disposed controls
                // would throw.
                if (IsDisposed || Disposing)
                    return;

                // Selects the first channel and setpoint so each per-channel panel has a valid
                // selection before binding. Setting SelectedIndex to 0 on an empty ComboBox throws
                // ArgumentOutOfRangeException, so this depends on InitializeComboBoxes having
                // filled them.
                cbRPMSelectedChannel.SelectedIndex = 0;
                cbRPMSelectedSP.SelectedIndex = 0;
                cbAnaSelectedChannel.SelectedIndex = 0;
                cbDigitalSelectedChannel.SelectedIndex = 0;

                tabConfig.SelectedIndex = 0;

                BindAllTabsToDefault();

                UpdateUiForConnectionStatus();
                UpdateLiveParameterList();
            }
            catch (Exception ex)
            {
                // Any failure is shown and swallowed, so SetCommunicator still goes on to bind
                // controls and refresh the badge.
                MessageBox.Show(
                    string.Format(Strings.LoadErrorMessage, ex.Message),
                    Strings.CommunicationErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // Left unchanged on a disposed form, because nothing would read it any more.
                if (!IsDisposed && !Disposing)
                    _isLoading = false;
            }
        }


        // Entry point from the host. The order matters: the view model must exist before its
        // defaults are loaded, PropertyChanged is subscribed before loading so load-time
        // notifications reach the handler, and controls are bound only after the defaults are in
        // place.
        public async void SetCommunicator(IModbusCommunicator communicator, ISettingsService settingsService, IKUIService uiService)
        {
            _communicator = communicator;
            _settingsService = settingsService;

            // The refresh callback reads _viewModel when it is invoked, not now; at this point the
            // field has not been assigned yet, hence the ?.
            _shell.EnableFirmwareUpdate(communicator, new EvtenexConf.Core.Firmware.FirmwareUpdateTarget
            {
                DeviceName = "Multin",
                Bids = new ushort[] { 2306 },
                Mcu = "PIC18F46K22",
                EntryRegister = 11,
                EntryValue = 85  // 0x55
            }, () => _viewModel?.RefreshDetectedFirmware(true));


            var persistenceService = new JsonFilePersistenceService();
            var sid = _communicator.GetSID();
            // The SID is read once here, and the view model is built with that value.
            _viewModel = new MainViewModel(persistenceService, _communicator, uiService, sid);

            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            await InitializeConfigurationAsync();
            BindControlsToViewModel();
            UpdateUiForConnectionStatus();
            UpdateLanguageCheckmark();
            UpdateFirmwareMenuChecks();
            UpdateDeviceBadge();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // If the window does not close (cancel / reload for language),
            // do not tear down the view model yet.
            if (IsDisposed || Disposing)
                return;

            // When the shell reports that the window stays open, or is reloading for language, the
            // view model is kept, but base.OnFormClosing still runs so FormClosing subscribers see
            // e as the shell left it. The disposed check above returns without calling the base at
            // all.
            if (!_shell.HandleClosing(e, _isDirty, _isReloadingForLanguage, SaveOnClose))
            {
                base.OnFormClosing(e);
                return;
            }

            // Unsubscribing before Dispose keeps the form from reacting to notifications raised
            // during or after teardown.
            if (_viewModel != null)
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;

            _viewModel?.Dispose();
            base.OnFormClosing(e);
        }

        // Returns true when there is no view model, so closing is not blocked by a form that never
        // loaded.
        private bool SaveOnClose()
        {
            if (_viewModel == null)
                return true;

            // The path goes by ref so the shell can ask for a new one when none is set. The label
            // is updated only if the save reports success, so a cancelled dialog keeps the old
            // name.
            var path = CurrentFilePath;
            bool done = _shell.SaveOnClose(ref path, p => _viewModel.SaveConfigurationAsync(p),
                Strings.FileFilter, Strings.SaveConfigTitle);
            if (done) CurrentFilePath = path;
            return done;
        }

        // The title defaults to CommandSentTitle. On failure, both successMessage and title are
        // ignored in favour of the generic failure text and title.
        private void ShowCommandResult(bool ok, string successMessage, string title = null)
        {
            if (ok)
                MessageBox.Show(this, successMessage, title ?? Strings.CommandSentTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(this, EvtenexConf.Core.ChromeText.Get("CommandFailed"), Strings.CommandFailedTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Shows the text for 2500 ms, then clears it unless the form has been disposed.
        // Overlapping calls are not coordinated: each clears the text 2500 ms after its own start.
        private async Task FlashInfoAsync(string text)
        {
            _shell.SetInfo(text);
            await Task.Delay(2500);
            if (!IsDisposed) _shell.SetInfo(null);
        }

        // Ignored while loading. The first real change sets the flag and appends one "*" (for
        // example "Title" becomes "Title*"); later changes leave the title untouched because
        // _isDirty is already true.
        private void OnConfigurationChanged(object? sender, EventArgs e)
        {
            if (_isLoading) // Ignora eventos durante la carga inicial
                return;


            if (!_isDirty)
            {
                _isDirty = true;
                this.Text = this.Text + "*";
            }
        }

        // The communicator's refresh interval is read after OpenSettings returns and then passed
        // on to the view model.
        private void MnuFileSettings_Click(object? sender, EventArgs e)
        {
            _viewModel.OpenSettings();
            _viewModel.SetRefreshrate(_communicator.GetRefreshInterval());
        }
    }
}
