using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvtenexConf.Core;
using JalneFen.Properties;

namespace JalneFen.Forms
{
    public partial class FrmMain : Form
    {
        private IModbusCommunicator _communicator;
        private readonly ISettingsService _settingsService;
        private readonly FormFactory _formFactory;

        // Módulo abierto; se guarda para reabrirlo al cambiar de idioma.
        private IConfigurationForm _activeConfigForm;
        private ushort _activeBid;
        private ushort? _activeSid;
        private Type _activeLegacyType;

        // tarjeta (DeviceTile) -> BIDs de los plugins que la sostienen.
        private readonly Dictionary<DeviceTile, ushort[]> _deviceButtonMap = new Dictionary<DeviceTile, ushort[]>();
        // Tarjetas en orden de aparición en la grilla; para re-aplicar el rótulo al cambiar de idioma.
        private readonly List<DeviceTile> _tiles = new List<DeviceTile>();

        /// <summary>
        /// The ErIO flag means this tile is left out entirely when no plugin supports it. Every
        /// other known device keeps a tile, disabled, even without a plugin.
        /// </summary>
        private static readonly (string Name, string Text, ushort Bid, bool ErIO)[] KnownDevices =
        {
            ("btnMultin", "Multin", 0x0902, false),
            ("btnK1W16", "K1W16", 0x1201, false),
            ("btnRPM", "RPM V5 / V6", 0x0401, false),
            ("btnRPMV7", "RPM V7", 0x0403, false),
            ("btnVdcMon", "VDCMon", 0x0501, false),
            ("btnVelraFen", "VelraFen", 0xCA01, false),
            ("btnBufferAS", "Buffer AutoSense", 0x0601, false),
            ("btnAlarmaD12", "Alarma d12 V7", 0x0D01, false),
            ("btnAlarmaD6", "Alarma d6 V4", 0x0D06, false),
            ("btnERIO", "ErIO", 0x3301, true),
        };

        public FrmMain()
        {
            InitializeComponent();

            _settingsService = new SettingsService();
            _communicator = CreateCommunicator();

            // The plugin folder is relative to the executable's folder, with "Plugins" used when
            // the setting is null.
            var pluginPath = Path.Combine(AppContext.BaseDirectory, Settings.Default.PluginPath ?? "Plugins");
            _formFactory = new FormFactory(pluginPath);

            buttonConnect.Image = EvtenexConf.Core.Properties.Resources.icons8_connected_32;
            buttonDisconnect.Image = EvtenexConf.Core.Properties.Resources.icons8_disconnected_32;
            buttonSettings.Image = EvtenexConf.Core.Properties.Resources.icons8_settings_32;

            BuildDeviceTiles();
            BuildLegacyMenu();
            ApplyTexts();

            EvtenexTheme.Apply(this);
            EvtenexTheme.ThemeChanged += OnThemeChanged;
            UpdateThemeChecks();
        }

        private IModbusCommunicator CreateCommunicator()
        {
            // The transport is fixed when the communicator is created. A later settings change
            // takes effect only through ReplaceCommunicatorIfNeeded.
            IModbusCommunicator communicator = Settings.Default.UseMqtt
                ? new MqttCommunicationService()
                : new ModbusCommunicationService();

            communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
            communicator.StatusUpdated += OnStatusUpdated;

            return communicator;
        }

        /// <summary>
        /// Reemplaza el comunicador si cambio la configuración de conexión. No toca uno conectado:
        /// mientras haya conexión con un módulo abierto, el cambio esperará al próximo arranque.
        /// </summary>
        /// <returns>false si aun requiere reiniciar la aplicación.</returns>
        private bool ReplaceCommunicatorIfNeeded()
        {
            bool useMqttWanted = Settings.Default.UseMqtt;
            bool isMqtt = _communicator is MqttCommunicationService;
            // Nothing happens when the chosen transport already matches the live one.
            if (useMqttWanted == isMqtt) return true;

            // The communicator counts as busy if it is connected, or if a module window is still
            // alive that was handed this communicator through SetCommunicator.
            bool busy = _communicator.GetConnectionStatus()
                        || (_activeConfigForm is Form f && !f.IsDisposed);
            if (busy) return false;

            // Handlers are detached before disposing so the old communicator can no longer raise
            // status events into this form.
            _communicator.ConnectionStatusChanged -= OnConnectionStatusChanged;
            _communicator.StatusUpdated -= OnStatusUpdated;
            (_communicator as IDisposable)?.Dispose();
            _communicator = CreateCommunicator();
            return true;
        }

        private void BuildLegacyMenu()
        {
            legacyToolStripMenuItem.DropDownItems.Clear();

            foreach (var module in _formFactory.LegacyModules.OrderBy(m => m.DisplayName))
            {
                var item = new ToolStripMenuItem(module.DisplayName)
                {
                    Name = "legacy_" + module.FormType.Name,
                    Tag = module.FormType,
                };
                item.Click += MnuLegacyModule_Click;
                legacyToolStripMenuItem.DropDownItems.Add(item);
            }

            // The Legacy menu stays hidden when no plugin offers a legacy module.
            legacyToolStripMenuItem.Visible = legacyToolStripMenuItem.DropDownItems.Count > 0;
        }

        private void MnuLegacyModule_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem item && item.Tag is Type formType)
                OpenLegacyModule(formType);
        }

        private void OpenLegacyModule(Type formType)
        {
            // Los módulos legacy solo leen textos en su propio constructor: al cambiar de idioma
            // hay que reabrirlos, igual que para los módulos metadata.
            CultureInfo previousUiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                CultureInfo culture = new CultureInfo(_settingsService.UserLanguage);
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;

                if (_activeConfigForm is Form current && !current.IsDisposed)
                {
                    current.Close();
                    // Si el móduló canceló el cierre, se queda quieto: no se abre un duplicado.
                    if (!current.IsDisposed && current.Visible)
                    {
                        current.Activate();
                        return;
                    }
                }

                IConfigurationForm form = _formFactory.CreateLegacyForm(formType);
                if (form is null) return;

                _activeConfigForm = form;
                _activeLegacyType = formType;
                // A BID of 0 with a set legacy type marks a legacy module. ReopenActiveModule
                // checks _activeLegacyType first and never reads this BID for legacy.
                _activeBid = 0;
                _activeSid = null;
                // The reopen is posted with BeginInvoke so the module's event handler returns
                // before that module is closed and replaced.
                // Queued without the caller's execution context: restoring it after the callback would
                // undo the culture that ApplyLanguageFromSettings sets.
                form.LanguageChanged += (s, args) => { using (ExecutionContext.SuppressFlow()) BeginInvoke(new Action(() =>
                {
                    ApplyLanguageFromSettings();
                    OpenLegacyModule(formType);
                })); };

                form.SetCommunicator(_communicator, _settingsService, new KUIService(this));
                ((Form)form).Show(this);
            }
            finally
            {
                // The thread's culture is put back even on early return or exception. Only module
                // construction sees the app language, and it does not leak into later UI-thread
                // code.
                Thread.CurrentThread.CurrentUICulture = previousUiCulture;
                Thread.CurrentThread.CurrentCulture = previousUiCulture;
            }
        }

        // --- La botonera ---------------------------------------------------------------------

        private void BuildDeviceTiles()
        {
            flowDevices.SuspendLayout();
            // Una construccion doble no puede dejar tarjetas duplicadas por delante del mapa.
            foreach (Control old in flowDevices.Controls.OfType<Control>().ToList())
            {
                flowDevices.Controls.Remove(old);
                old.Dispose();
            }
            _tiles.Clear();
            // The map and list are cleared along with the controls so that no entry points at a
            // disposed tile.
            _deviceButtonMap.Clear();

            // Los instrumentos de modelo conocido conservan su lugar y su rótulo, tengan o no
            // plugin: una tarjeta sin firmware avisa en vez de desaparecer.
            var covered = new HashSet<ushort>();
            foreach (var (name, text, bid, erio) in KnownDevices)
            {
                ushort[] types = _formFactory.GetSupportedDeviceTypes(bid);
                // Only ErIO is dropped when no plugin covers its BID. Other known devices fall
                // through to AddTile with null types, which gives a disabled tile captioned "no
                // plugin".
                if (erio && types is null) continue;
                AddTile(name, text, bid, types);
                if (types is not null)
                    foreach (ushort t in types) covered.Add(t);
            }

            // Y el resto de los tipos que traen los plugins: tarjeta propia con el BID como rótulo.
            foreach (ushort bid in _formFactory.AllDeviceTypes()
                                               .Where(b => !covered.Contains(b))
                                               .OrderBy(b => b))
            {
                ushort[] types = _formFactory.GetSupportedDeviceTypes(bid);
                // A plugin type is skipped if any BID in its group is already claimed by an
                // earlier tile. This keeps a BID from appearing on two tiles, which would make
                // DeviceNameFor and the highlight ambiguous.
                if (types is null || types.Any(covered.Contains)) continue;
                // The tile's name and caption come from the BID in four hex digits. For example,
                // 0x1234 gives "btnPlugin1234" and "BID 0x1234".
                AddTile($"btnPlugin{bid:X4}", $"BID 0x{bid:X4}", bid, types);
                foreach (ushort t in types) covered.Add(t);
            }

            flowDevices.ResumeLayout(true);
        }

        private DeviceTile AddTile(string name, string text, ushort bid, ushort[] types)
        {
            var tile = new DeviceTile
            {
                Name = name,
                Text = text,
                Tag = bid,
                Glyph = _formFactory.GetGlyph(bid),
                Enabled = types is not null,
            };
            tile.Click += DeviceButton_Click;
            flowDevices.Controls.Add(tile);
            _tiles.Add(tile);
            // Only tiles with a plugin go into the map. Disabled tiles are kept out of highlight,
            // name lookup and the connected-device match.
            if (types is not null) _deviceButtonMap[tile] = types;
            return tile;
        }

        /// <summary>Pie de las tarjetas: el rango de BID que acepta el módulo, o "sin plugin".</summary>
        private void UpdateTileCaptions()
        {
            foreach (DeviceTile tile in _tiles)
            {
                tile.Caption = _deviceButtonMap.TryGetValue(tile, out ushort[] types)
                    ? "BID " + string.Join(" / ", types.Select(t => $"0x{t:X4}"))
                    : ChromeText.Get("NoPlugin");
                tile.Invalidate();
            }
        }

        private string DeviceNameFor(ushort bid)
        {
            // The first tile whose BID list contains the given BID wins. A null result means the
            // connected BID has no tile and goes to the badge as-is.
            foreach (var kvp in _deviceButtonMap)
                if (kvp.Value.Contains(bid)) return kvp.Key.Text;
            return null;
        }

        /// <summary>Aplica el idioma vigente a TODA la superficie de la app: el chrome propio, el
        /// contenido de navegación (la grilla y el pie de las tarjetas) y el estado/insignia de la
        /// conexión con su texto de estado fijado. Único punto de entrada para los tres.</summary>
        private void ApplyTexts()
        {
            // Recorrido único de este form (menús, status strip, pastillas del header).
            ChromeText.Localize(this, toolTips: null);
            // Título del form: marca neutra, sin localizar.
            Text = "JalneFen";
            // Contenido de navegación: rótulo y pie de las tarjetas se ocupan acá explícito.
            lblDevices.Text = ChromeText.Get("Devices");
            lblDevicesHint.Text = ChromeText.Get("DevicesHint");
            lblDevicesHint.ForeColor = EvtenexBrand.Muted;
            UpdateTileCaptions();
            UpdateConnectionUI();
            // El texto de estado fijado al estado vigente (UpdateConnectionUI ya fija la insignia).
            stsLabel.Text = _communicator.GetConnectionStatus() ? _communicator.GetStatusString() : Strings.StatusReady;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            UpdateLanguageCheckmark();
            UpdateConnectionUI();

            // Un plugin que no cargó es solo una tarjeta que falta en la botonera. La app debe
            // seguir abriendo y sirviendo: el aviso lista cuáles y por qué, sin detenerse.
            if (_formFactory.LoadErrors.Count > 0)
            {
                string detalle = string.Join("\n",
                    _formFactory.LoadErrors.Select(x => x.FileName + ": " + x.Error));
                MessageBox.Show(this, string.Format(Strings.ErrorPluginDiscoveryMessage, detalle),
                    Strings.ErrorPluginDiscoveryTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void UpdateLanguageCheckmark()
        {
            string lang = Settings.Default.UserLanguage;
            englishToolStripMenuItem.Checked = lang == "en-US";
            spansihToolStripMenuItem.Checked = lang == "es-UY";
        }

        private void MnuLanguage_Click(object sender, EventArgs e)
        {
            // Un solo manejador para los dos ítems: el ítem de origen decide el idioma elegido,
            // sin comparar el texto de la etiqueta (que cambia con el idioma).
            if (!(sender is ToolStripMenuItem item)) return;
            // An unknown sender maps to an empty string, which only re-syncs the checkmarks and
            // changes nothing.
            string newLang = item == englishToolStripMenuItem ? "en-US"
                           : item == spansihToolStripMenuItem ? "es-UY"
                           : "";
            // Picking the language that is already active also takes the early path, so nothing is
            // saved or reopened.
            if (string.IsNullOrEmpty(newLang) || Settings.Default.UserLanguage == newLang)
            {
                UpdateLanguageCheckmark();
                return;
            }

            Settings.Default.UserLanguage = newLang;
            Settings.Default.Save();

            ApplyLanguageFromSettings();

            // Si había un módulo abierto, se recarga en el idioma nuevo sin exigir que el
            // usuario vuelva a elegirlo.
            if (_activeConfigForm is Form current && !current.IsDisposed)
                ReopenActiveModule();
        }

        // Al cambiar de idioma con un módulo abierto se lo reabre para que lea sus textos nuevos.
        private void ReopenActiveModule()
        {
            if (_activeLegacyType != null)
                OpenLegacyModule(_activeLegacyType);
            else
                LoadAndShowConfigForm(_activeBid, _activeSid);
        }

        private void ApplyLanguageFromSettings()
        {
            CultureInfo culture = new CultureInfo(_settingsService.UserLanguage);
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            // The process-wide defaults are also set, so threads created later start in the chosen
            // language. This differs from the temporary switch in the module openers.
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;

            // ApplyTexts re-pinta también la insignia de la conexión con su texto de estado fijado.
            ApplyTexts();
            UpdateLanguageCheckmark();
        }

        private void MnuTheme_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem item)) return;

            ThemeMode newMode = EvtenexTheme.ParseMode(item.Tag as string);
            Settings.Default.Theme = newMode.ToString();
            Settings.Default.Save();

            EvtenexTheme.SetMode(newMode);
        }

        private void UpdateThemeChecks()
        {
            themeSystemToolStripMenuItem.Checked = EvtenexTheme.Mode == ThemeMode.System;
            themeLightToolStripMenuItem.Checked = EvtenexTheme.Mode == ThemeMode.Light;
            themeDarkToolStripMenuItem.Checked = EvtenexTheme.Mode == ThemeMode.Dark;
        }

        private void OnThemeChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            UpdateThemeChecks();
            lblDevicesHint.ForeColor = EvtenexBrand.Muted;
            foreach (DeviceTile tile in _tiles) tile.Invalidate();
            badge.Invalidate();
        }

        private void OnConnectionStatusChanged(object sender, bool isConnected)
        {
            // BeginInvoke needs a window handle. Events can arrive from the communicator's own
            // threads before the handle exists, or during shutdown, so they are dropped there.
            if (IsDisposed || Disposing || !IsHandleCreated) return;

            BeginInvoke(new Action(() =>
            {
                // The form may have closed between queuing and running, so the check is repeated
                // on the UI thread.
                if (IsDisposed || Disposing) return;
                UpdateConnectionUI();
            }));
        }

        private void OnStatusUpdated(object sender, string statusMessage)
        {
            // This follows the same rule as OnConnectionStatusChanged: the event may come from
            // another thread and is marshalled to the UI thread only while a handle exists.
            if (IsDisposed || Disposing || !IsHandleCreated) return;
            BeginInvoke((Action)delegate
            {
                if (IsDisposed || Disposing) return;
                stsLabel.Text = statusMessage;
            });
        }

        private void UpdateConnectionUI()
        {
            bool isConnected = _communicator.GetConnectionStatus();
            ushort bid = _communicator.GetBID();
            ushort sid = _communicator.GetSID();

            buttonConnect.Enabled = !isConnected;
            mnuFileConnect.Enabled = !isConnected;
            buttonSettings.Enabled = !isConnected;
            mnuFileSettings.Enabled = !isConnected;
            buttonDisconnect.Enabled = isConnected;
            mnuFileDisConnect.Enabled = isConnected;

            badge.SetDevice(isConnected, sid, bid, DeviceNameFor(bid),
                            detail: null, statusText: isConnected ? _communicator.GetStatusString() : null);

            // El panel inferior siempre está visible (aun sin conexión); solo se resalta la
            // tarjeta del equipo conectado.
            UpdateDeviceButtonHighlight();
        }

        /// <summary>
        /// Resalta con el acento de marca la tarjeta cuyos BIDs incluyen el del equipo conectado.
        /// Sin conexión viva no se resalta nada.
        /// </summary>
        private void UpdateDeviceButtonHighlight()
        {
            ushort bid = _communicator.GetBID();
            bool connected = _communicator.GetConnectionStatus();
            foreach (var kvp in _deviceButtonMap)
            {
                bool active = connected && kvp.Value.Contains(bid);
                kvp.Key.SetActive(active);
            }
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user-initiated close asks for confirmation. Closes from Windows shutdown or
            // Application.Exit go straight to cleanup.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                var result = MessageBox.Show(this,
                    Strings.ExitPromptMessage,
                    Strings.ExitPromptTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // ThemeChanged is static, so it would otherwise keep this form reachable and keep
            // calling it after close.
            EvtenexTheme.ThemeChanged -= OnThemeChanged;
            (_communicator as IDisposable)?.Dispose();
        }

        private void MnuFileExit_Click(object sender, EventArgs e) => Close();

        private void LoadAndShowConfigForm(ushort bid, ushort? sid = null)
        {
            // El plugin resuelve sus cadenas con CurrentUICulture: hay que empujar el idioma de
            // la app mientras se crea el form, y restaurarlo después.
            CultureInfo previousUiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                CultureInfo culture = new CultureInfo(_settingsService.UserLanguage);
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;

                // Un solo módulo de device a la vez: abrir otro reemplaza al que hay. Si el módulo
                // abierto cancela el cierre, la app queda quieta y no abre el módulo nuevo encima.
                if (_activeConfigForm is Form current && !current.IsDisposed)
                {
                    current.Close();
                    if (!current.IsDisposed && current.Visible)
                    {
                        current.Activate();
                        return;
                    }
                }

                // Sin sid: la versión más reciente del módulo. Con sid: ese layout exacto, y si no
                // existe se ofrece abrir la versión más reciente.
                IConfigurationForm configForm = sid.HasValue
                    ? _formFactory.GetForm(bid, sid.Value)
                    : _formFactory.GetFormLatestVersion(bid);
                // The fallback prompt appears only when a specific SID was requested. A missing
                // latest version skips it and goes straight to the error below.
                if (configForm is null && sid.HasValue)
                {
                    string warning = string.Format(Strings.WarningNoConfigFoundUseDefaultMessage,
                        $"0x{bid:X4}", $"0x{sid.Value:X4}");

                    DialogResult result = MessageBox.Show(this,
                        warning,
                        Strings.WarningNoConfigFoundUseDefaultTitle,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning);

                    // Cancel leaves the current module closed and opens nothing.
                    if (result != DialogResult.OK) return;
                    configForm = _formFactory.GetFormLatestVersion(bid);
                }
                if (configForm is null)
                {
                    string message = string.Format(Strings.ErrorNoConfigFoundMessage,
                        $"0x{bid:X4}",
                        sid.HasValue ? $"0x{sid.Value:X4}" : "-");

                    MessageBox.Show(this,
                        message,
                        Strings.ErrorNoConfigFoundTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                _activeConfigForm = configForm;
                _activeLegacyType = null;
                _activeBid = bid;
                _activeSid = sid;
                // BID and SID are captured, so the reopen restores the same layout, not the latest
                // version.
                // Queued without the caller's execution context: restoring it after the callback would
                // undo the culture that ApplyLanguageFromSettings sets.
                configForm.LanguageChanged += (s, args) => { using (ExecutionContext.SuppressFlow()) BeginInvoke(new Action(() =>
                {
                    ApplyLanguageFromSettings();
                    LoadAndShowConfigForm(bid, sid);
                })); };

                configForm.SetCommunicator(_communicator, _settingsService, new KUIService(this));
                ((Form)configForm).Show(this);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = previousUiCulture;
                Thread.CurrentThread.CurrentCulture = previousUiCulture;
            }
        }

        private void DeviceButton_Click(object sender, EventArgs e)
        {
            ushort bid;
            if (!(sender is DeviceTile tile && tile.Tag is ushort tag))
            {
                MessageBox.Show(string.Format(Strings.ErrorDeveloperButtonMessage, (sender as Control)?.Name),
                    Strings.ErrorDeveloperTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }
            bid = tag;

            ushort? sid = null;

            // Con conexión viva y el equipo conectado perteneciente a esta tarjeta, se abre con
            // el BID y el SID reales del equipo.
            if (_communicator.GetConnectionStatus())
            {
                ushort connectedBid = _communicator.GetBID();
                // The live device counts as this tile's device when it matches the tile's own BID
                // or any BID the tile's plugin accepts. Only then is the real BID/SID used;
                // otherwise the latest version for the tile's BID opens.
                if (connectedBid == tag
                    || (_deviceButtonMap.TryGetValue(tile, out ushort[] types) && types.Contains(connectedBid)))
                {
                    bid = connectedBid;
                    // SID is read only while connected, so a disconnected open never asks for a
                    // layout by SID.
                    sid = _communicator.GetSID();
                }
            }

            LoadAndShowConfigForm(bid, sid);
        }

        public void OpenSettings()
        {
            using (var settings = new FrmSettings())
            {
                if (settings.ShowDialog(this) != DialogResult.OK) return;
            }

            // El comunicador vivo se reemplaza en caliente si cambió el tipo de conexión; con un
            // módulo abierto el cambio espera al próximo arranque para no cortar nada al vuelo.
            if (!ReplaceCommunicatorIfNeeded())
                MessageBox.Show(this, Strings.Settings_ConnectionTypeRestart, Strings.Settings_Title,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);

            UpdateConnectionUI();
            // The status text is refreshed after a possible communicator swap, so it reflects the
            // communicator now in use.
            stsLabel.Text = _communicator.GetConnectionStatus()
                ? _communicator.GetStatusString()
                : Strings.StatusReady;
        }

        private void buttonSettings_Click(object sender, EventArgs e) => OpenSettings();

        private async void buttonConnect_Click(object sender, EventArgs e)
        {
            // Both connect entry points are disabled up front so a second click cannot start
            // another ConnectAsync while the first is pending.
            buttonConnect.Enabled = false;
            mnuFileConnect.Enabled = false;
            // El badge muestra "conectando" mientras dura ConnectAsync, y al terminar pone su
            // estado final fijado.
            badge.SetBusy(true, ChromeText.Get("DeviceConnecting"));
            try
            {
                // ConfigureAwait(true) resumes on the UI thread, which the MessageBox and the
                // control updates below require.
                await _communicator.ConnectAsync().ConfigureAwait(true);
                // ConnectAsync can finish without throwing and still leave the link down. That
                // case is reported using the communicator's own status text.
                if (!_communicator.GetConnectionStatus())
                {
                    MessageBox.Show(this, Strings.ErrorFailedToConnectMessage + "\n\n" + _communicator.GetStatusString(),
                        Strings.ErrorFailedToConnectTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Strings.ErrorFailedToConnectMessage + "\n\n" + ex.Message,
                    Strings.ErrorFailedToConnectTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // La insignia toma el estado final (conectado o sin respuesta) fijado en
                // UpdateConnectionUI.
                if (!IsDisposed) UpdateConnectionUI();
            }
        }

        private async void buttonDisconnect_Click(object sender, EventArgs e)
        {
            try
            {
                await _communicator.DisconnectAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message,
                    Strings.ErrorFailedToConnectTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                if (!IsDisposed) UpdateConnectionUI();
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) => AboutDialog.ShowAbout(this, "JalneFen", null);

        private async void mnuHelpCheckForUpdates_Click(object sender, EventArgs e)
        {
            updateToolStripMenuItem.Enabled = false;
            // The status text is saved so it can be restored once the check finishes, whatever the
            // outcome.
            string previous = stsLabel.Text;
            stsLabel.Text = ChromeText.Get("UpdateChecking");
            try
            {
                await UpdateChecker.RunAsync(this).ConfigureAwait(true);
            }
            finally
            {
                if (!IsDisposed)
                {
                    updateToolStripMenuItem.Enabled = true;
                    stsLabel.Text = previous;
                }
            }
        }
    }
}
