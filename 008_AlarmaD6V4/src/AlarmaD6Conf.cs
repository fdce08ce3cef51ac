/*
 * A live-view-only form for one board type, found by the host through ConfigurationPlugin. The
 * constructor builds its controls in code and hands them to ModuleShell, which lays them out and
 * hides the file and command parts. It also attaches LiveTabsHost to the tab control using a
 * LiveDefinition built by AlarmaLive. The host then calls SetCommunicator, which creates the
 * MainViewModel; until that happens, every handler returns early on a null _viewModel. The view
 * model's PropertyChanged events drive the connection controls, the warning banner and the
 * rebuilding of the tiles, and status is read only after CheckBoard confirms the board's BID.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlarmaD6V4.Firmware;
using AlarmaD6V4.MainViewModelNS;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;

namespace AlarmaD6V4
{
    /// <summary>
    /// Alarma d6 V4 (BID 0x0D06): the board's live view only. The common frame comes from <see cref="ModuleShell"/>,
    /// the tiles and trends from <see cref="AlarmaLive"/> over <see cref="LiveTabsHost"/>. No configuration editing.
    /// </summary>
    [ConfigurationPlugin(new ushort[] { 0x0D06 }, VersionsMember = "KnownVersions", Glyph = DeviceGlyph.Alarma)]
    public class AlarmaD6Conf : Form, IConfigurationForm
    {
        // Copied from MainViewModel, so the board check and SupportedDeviceTypes compare against
        // the same BID the view model uses.
        private const ushort BID_ALARMA_D6 = MainViewModel.BID_ALARMA_D6;

        private MainViewModel? _viewModel;
        private IModbusCommunicator? _communicator;
        private IKUIService? _uiService;
        private readonly ModuleShell _shell;
        private readonly LiveDefinition _liveDef;
        private readonly LiveTabsHost _live;
        // Function the live tiles show, so they are rebuilt only when it changes.
        private int _liveFunction = -1;

        private readonly MenuStrip menuStrip1 = new() { Name = "menuStrip1" };
        private readonly ToolStripMenuItem mnuConnect = new() { Name = "mnuConnect" };
        private readonly ToolStripMenuItem mnuDisconnect = new() { Name = "mnuDisconnect" };
        private readonly ToolStripMenuItem mnuSettings = new() { Name = "mnuSettings" };
        private readonly StatusStrip stsMain = new() { Name = "stsMain" };
        private readonly ToolStripStatusLabel stsLabel = new() { Name = "stsLabel" };
        private readonly TabControl tabConfig = new() { Name = "tabConfig" };
        private readonly Panel pnlBanner = new() { Name = "pnlBanner", Height = 38, Padding = new Padding(8, 4, 8, 4), Visible = false };
        private readonly Label lblBanner = new() { Name = "lblBanner", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Button btnNew = new() { Name = "btnNew", Size = new Size(42, 42) };
        private readonly Button btnLoadFromFile = new() { Name = "btnLoadFromFile", Size = new Size(42, 42) };
        private readonly Button btnSaveToFile = new() { Name = "btnSaveToFile", Size = new Size(42, 42) };
        private readonly Button btnAbout = new() { Name = "btnAbout", Size = new Size(42, 42) };
        private readonly Label lblCurrentFileCaption = new() { Name = "lblCurrentFileCaption" };
        private readonly Label lblCurrentFile = new() { Name = "lblCurrentFile" };
        // These buttons come from NewShellButton because they share one image-left, text-right
        // layout and size.
        private readonly Button buttonSettings = NewShellButton("buttonSettings", EvtenexConf.Core.Properties.Resources.icons8_settings_32);
        private readonly Button buttonConnect = NewShellButton("buttonConnect", EvtenexConf.Core.Properties.Resources.icons8_connected_32);
        private readonly Button buttonDisconnect = NewShellButton("buttonDisconnect", EvtenexConf.Core.Properties.Resources.icons8_disconnected_32);
        private readonly CheckBox cbLiveUpdate = new() { Name = "cbLiveUpdate", AutoSize = true };
        private readonly GroupBox gbOnlineCommands = new() { Name = "gbOnlineCommands", Size = Size.Empty };

        // The attribute names this method through VersionsMember, so renaming it must be matched
        // there.
        public static ushort[] KnownVersions() => FirmwareCatalog.AllKnownSids().ToArray();
        public ushort[] SupportedDeviceTypes => new ushort[] { BID_ALARMA_D6 };
        public ushort[] SupportedVersions => KnownVersions();
        // No language menu in this module: it never asks the host to reopen it.
        public event EventHandler? LanguageChanged { add { } remove { } }

        // Static because it is called from field initializers, which cannot call instance methods.
        private static Button NewShellButton(string name, Image image) => new()
        {
            Name = name, Image = image, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleRight,
            Size = new Size(140, 43),
        };

        public AlarmaD6Conf()
        {
            Text = Strings.FormTitle;
            ClientSize = new Size(1100, 720);
            StartPosition = FormStartPosition.CenterScreen;

            // The Communications menu holds Connect, Disconnect and Settings, and these share
            // click handlers with the matching buttons.
            var comms = new ToolStripMenuItem(ChromeText.Get("Menu_Communications")) { Name = "mnuComms" };
            comms.DropDownItems.AddRange(new ToolStripItem[] { mnuConnect, mnuDisconnect, mnuSettings });
            menuStrip1.Items.Add(comms);
            stsMain.Items.Add(stsLabel);
            pnlBanner.Controls.Add(lblBanner);
            Controls.AddRange(new Control[] { tabConfig, pnlBanner, btnNew, btnLoadFromFile, btnSaveToFile, btnAbout,
                lblCurrentFileCaption, lblCurrentFile, buttonSettings, buttonConnect, buttonDisconnect, cbLiveUpdate,
                gbOnlineCommands, stsMain, menuStrip1 });
            // Setting MainMenuStrip makes menuStrip1 the form's main menu, which takes part in
            // keyboard menu access.
            MainMenuStrip = menuStrip1;

            buttonConnect.Click += MnuFileConnect_Click;
            mnuConnect.Click += MnuFileConnect_Click;
            buttonDisconnect.Click += MnuFileDisConnect_Click;
            mnuDisconnect.Click += MnuFileDisConnect_Click;
            buttonSettings.Click += MnuFileSettings_Click;
            mnuSettings.Click += MnuFileSettings_Click;
            cbLiveUpdate.CheckedChanged += cbLiveUpdate_CheckedChanged;
            Load += AlarmaD6Conf_Load;

            EvtenexTheme.Apply(this);
            // The status banner takes the soft-warning accent, as in Alarma d12.
            pnlBanner.BackColor = Color.FromArgb(255, 247, 230);
            lblBanner.ForeColor = Color.FromArgb(31, 41, 55);

            // Through a lambda: the view model is made later, in SetCommunicator.
            _liveDef = AlarmaLive.Build(() => _viewModel!);
            // The tiles are attached to tabConfig before ModuleShell takes over the frame.
            _live = LiveTabsHost.Attach(tabConfig, _liveDef);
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
                // Live view only: no files and no device commands.
                Hidden = new Control[] { btnNew, btnLoadFromFile, btnSaveToFile, btnAbout, lblCurrentFileCaption, lblCurrentFile, gbOnlineCommands },
                Banners = new Control[] { pnlBanner },
                ContentMinimum = new Size(900, 460),
                Glyph = DeviceGlyph.Alarma,
            });
            // Copied after ModuleShell.Attach, so each menu item shows the text its button has at
            // that point.
            mnuConnect.Text = buttonConnect.Text;
            mnuDisconnect.Text = buttonDisconnect.Text;
            mnuSettings.Text = buttonSettings.Text;
        }

        // PropertyChanged is subscribed before the first UI refresh, so later connection changes
        // reach the handler. Until this call, _viewModel and _communicator are null.
        public void SetCommunicator(IModbusCommunicator communicator, ISettingsService settingsService, IKUIService uiService)
        {
            _communicator = communicator;
            _uiService = uiService;
            _viewModel = new MainViewModel(communicator);
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            UpdateUiForConnectionStatus();
        }

        // The pattern test also covers a null view model. Status is read once only if the device
        // is online and CheckBoard accepts the board.
        private async void AlarmaD6Conf_Load(object? sender, EventArgs e)
        {
            UpdateUiForConnectionStatus();
            if (_viewModel is not { IsOnline: true } || !CheckBoard()) return;
            try
            {
                await _viewModel.ReadStatusAsync(_viewModel.PollingToken);
            }
            catch (Exception)
            {
                // The module opens anyway; live update reads again.
            }
        }

        private void MnuFileSettings_Click(object? sender, EventArgs e)
        {
            if (_viewModel == null) return;
            _uiService?.ShowSettingsDialog();
            _viewModel.UpdateRefreshInterval();
        }

        // There are three ways to stop before reading: ConnectAsync throws, the communicator still
        // reports no connection, or CheckBoard rejects the board. Each shows its own message or
        // returns.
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
                                ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!_communicator!.GetConnectionStatus())
            {
                MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()) + Strings.ConnectHint,
                                ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!CheckBoard()) return;
            try
            {
                await _viewModel.ReadStatusAsync(_viewModel.PollingToken);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Only an Alarma d6 V4 is read; another board stays connected but untouched, and the user is told.</summary>
        private bool CheckBoard()
        {
            // The wrong board's BID is put into WrongBoardMessage, and the connection is left
            // open.
            ushort bid = _communicator!.GetBID();
            if (bid == BID_ALARMA_D6) return true;
            MessageBox.Show(string.Format(Strings.WrongBoardMessage, bid),
                            ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        private async void MnuFileDisConnect_Click(object? sender, EventArgs e)
        {
            // Exceptions from DisconnectAsync are shown to the user; the button and menu states
            // follow the view model's IsOnline change.
            if (_viewModel == null) return;
            try
            {
                await _viewModel.DisconnectAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbLiveUpdate_CheckedChanged(object? sender, EventArgs e) =>
            _viewModel?.SetLiveUpdateStatus(cbLiveUpdate.Checked);

        // The handler updates the controls directly in whatever thread raised the event. The
        // HasDeviceStatus event refreshes both the banner and the tiles.
        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed || Disposing || _viewModel == null) return;
            switch (e.PropertyName)
            {
                case nameof(MainViewModel.IsOnline):
                    UpdateUiForConnectionStatus();
                    break;
                case nameof(MainViewModel.HasDeviceStatus):
                    UpdateBanner();
                    UpdateLiveSections();
                    break;
            }
        }

        /// <summary>Re-describes the live tiles when the device's active function changes.</summary>
        private void UpdateLiveSections()
        {
            // With no view model, the tiles fall back to FUNC_GENERAL. Populate and Refresh run
            // only when the function differs from the one last shown.
            int function = _viewModel?.ActiveFunction ?? MainViewModel.FUNC_GENERAL;
            if (function == _liveFunction) return;
            _liveFunction = function;
            AlarmaLive.Populate(_liveDef, () => _viewModel!, function);
            _live.Refresh();
        }

        /// <summary>The banner shows the warnings of the device's status bits while online.</summary>
        private void UpdateBanner()
        {
            // The text is null when offline or without a device status, which hides the banner. A
            // null result from WarningsText hides it too.
            string? text = _viewModel is { IsOnline: true, HasDeviceStatus: true }
                ? AlarmaLive.WarningsText(_viewModel.DeviceWarnings)
                : null;
            pnlBanner.Visible = text != null;
            lblBanner.Text = "⚠  " + text;
        }

        private void UpdateUiForConnectionStatus()
        {
            if (_viewModel == null || _communicator == null) return;
            // board records whether the view model sees this module's board. It decides whether
            // the module's name, firmware label and Live Update are offered.
            bool online = _viewModel.IsOnline, board = _viewModel.IsAlarmaD6;
            stsLabel.Text = _communicator.GetStatusString();
            // Another board is shown by its BID, without this module's name or firmware.
            _shell.SetDevice(online, _communicator.GetSID(), _communicator.GetBID(), board ? "Alarma d6 V4" : null,
                online && board ? FirmwareCatalog.Resolve(_communicator.GetSID()).Label : null, _communicator.GetStatusString());

            // Each button and its menu item are set together from the same connection state.
            buttonConnect.Enabled = mnuConnect.Enabled = !online;
            buttonSettings.Enabled = mnuSettings.Enabled = !online;
            buttonDisconnect.Enabled = mnuDisconnect.Enabled = online;
            cbLiveUpdate.Enabled = online && board;
            // Live update cannot stay on while offline or on another board; unticking tells the model.
            if (!cbLiveUpdate.Enabled && cbLiveUpdate.Checked) cbLiveUpdate.Checked = false;
            UpdateBanner();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Unsubscribed before Dispose, so events raised while the view model shuts down no
            // longer reach the closed form.
            if (_viewModel != null) _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            _viewModel?.Dispose();
            base.OnFormClosed(e);
        }
    }
}
