/*
 * Windows Forms window that reads a chain of alarm boards over Modbus RTU, shows each board's
 * configuration and live channel state, and keeps the board list in a JSON system file. The
 * constructor loads that file and fills the board grid. SetCommunicator then wires in the host's
 * link and builds an AcdcClient only for multi-drop links. "Read the whole system" sweeps every
 * board and stores a snapshot on its entry; "Refresh state" (button, or the 2 s timer that follows
 * the global live setting) re-reads state only for boards whose configuration is known. _busy and
 * _cts let one sweep run at a time through RunBusyAsync, and _loadingUi mutes grid and textbox
 * events while code fills them. Edits, sweeps, language changes and closing all write back to
 * _systemPath.
 */
namespace LegacyACDC;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvtenexConf.Core;

/// <summary>
/// Lector Modbus RTU de los tableros de alarma Velmenix ACDC Piscator.
/// </summary>
[LegacyModule("Velmenix ACDC Piscator")]
public class frmLegacyAcdc : Form, IConfigurationForm
{
    /// <summary>
    /// Link supplied by the host through SetCommunicator; while null, connect and disconnect return
    /// at once and IsConnected is false.
    /// </summary>
    private IModbusCommunicator? _communicator;
    private ISettingsService? _settingsService;
    private IKUIService? _uiService;
    /// <summary>
    /// Built only when the communicator implements IMultiDropCommunicator; when null, EnsureReady
    /// shows a message and blocks every read.
    /// </summary>
    private AcdcClient? _client;
    /// <summary>
    /// Board list with each board's last snapshot; opening a file replaces the whole object.
    /// </summary>
    private AcdcSystem _system;
    /// <summary>
    /// Fixed save target: sweeps, name and address edits, opening a file and closing all write
    /// here.
    /// </summary>
    private readonly string _systemPath;

    /// <summary>
    /// Exists only while RunBusyAsync runs; disconnect and closing cancel it to stop a sweep.
    /// </summary>
    private CancellationTokenSource? _cts;
    /// <summary>
    /// True for the length of a sweep: buttons stay disabled, timer ticks are skipped and socket
    /// status text is not shown.
    /// </summary>
    private bool _busy;
    /// <summary>
    /// Set while code repopulates the grids or the name box, so CurrentCellChanged and TextChanged
    /// handlers ignore the events that causes.
    /// </summary>
    private bool _loadingUi;
    /// <summary>
    /// Number of the board whose channels fill dgvChannels; -1 forces RebuildChannelRows to rebuild
    /// the rows.
    /// </summary>
    private int _shownBoard = -1;

    public ushort[] SupportedDeviceTypes => [];
    public ushort[] SupportedVersions => [];
    /// <summary>
    /// Raised after MnuLanguage_Click switches culture; this form does not call ApplyTexts on that
    /// path, so re-localizing is left to the listener.
    /// </summary>
    public event EventHandler? LanguageChanged;

    public frmLegacyAcdc()
        : this(AcdcSystem.DefaultPath)
    {
    }

    public frmLegacyAcdc(string systemPath)
    {
        // Controls must exist before any line below touches them.
        InitializeComponent();
        _systemPath = systemPath;
        // The system is loaded before BuildBoardRows, which reads _system.Boards.
        _system = AcdcSystem.Load(systemPath);
        lblConnection.Font = new Font(Font, FontStyle.Bold);
        ApplyTexts();
        BuildBoardRows();
        EvtenexTheme.Apply(this);
        lblHint.ForeColor = EvtenexBrand.Muted;
        EvtenexTheme.ThemeChanged += OnThemeChanged;
        UpdateConnectionUi();
        chkAutoRefresh.Visible = false; // el polling lo gobierna el switch global del menú
        // Copies the global live setting once at start. Checking the hidden box enables tmrAuto
        // through chkAutoRefresh_CheckedChanged, so polling follows the setting.
        ApplyLiveSetting(null, EventArgs.Empty);
        // Static event; OnFormClosing removes this handler so it stops reaching a closed form.
        LiveUpdateSetting.Changed += ApplyLiveSetting;
    }

    /// <summary>
    /// The IsDisposed guard covers the static event firing after this form is gone.
    /// </summary>
    private void ApplyLiveSetting(object? sender, EventArgs e)
    { if (!IsDisposed) chkAutoRefresh.Checked = LiveUpdateSetting.Enabled; }

    private void ApplyTexts()
    {
        // Generic localization runs first so the specific captions set below take precedence.
        ChromeText.Localize(this);
        Text = Strings.FormTitle;
        gbBoards.Text = Strings.GroupBoards;
        gbChannels.Text = Strings.GroupChannels;
        gbChannelDetail.Text = Strings.GroupChannelDetail;
        gbBoardDetail.Text = Strings.GroupBoardDetail;
        colBoard.HeaderText = Strings.ColBoard;
        colBoardType.HeaderText = Strings.ColBoardType;
        colBoardAddress.HeaderText = Strings.ColBoardAddress;
        colBoardStatus.HeaderText = Strings.ColBoardStatus;
        colChannel.HeaderText = Strings.ColChannel;
        colChannelName.HeaderText = Strings.ColChannelName;
        colChannelPin.HeaderText = Strings.ColChannelPin;
        colChannelAlarmOn.HeaderText = Strings.ColChannelAlarmOn;
        colChannelFilter.HeaderText = Strings.ColChannelFilter;
        colChannelOnlyMotor.HeaderText = Strings.ColChannelOnlyMotor;
        colChannelShutdown.HeaderText = Strings.ColChannelShutdown;
        colChannelReduce.HeaderText = Strings.ColChannelReduce;
        colChannelState.HeaderText = Strings.ColChannelState;

        capName.Text = Strings.CapName;
        capInput.Text = Strings.CapInput;
        capAlarmOn.Text = Strings.CapAlarmOn;
        capFilter.Text = Strings.CapFilter;
        capOnlyMotor.Text = Strings.CapOnlyMotor;
        capShutdown.Text = Strings.CapShutdown;
        capReduce.Text = Strings.CapReduce;
        capState.Text = Strings.CapState;
        capTimer.Text = Strings.CapTimer;
        capBoardKind.Text = Strings.CapBoardKind;
        capBoardAddress.Text = Strings.CapBoardAddress;
        capBoardSolenoid.Text = Strings.CapBoardSolenoid;
        capBoardShutTimer.Text = Strings.CapBoardShutTimer;
        capBoardOutputs.Text = Strings.CapBoardOutputs;
        capBoardRead.Text = Strings.CapBoardRead;

        btnInterrogate.Text = Strings.BtnInterrogate;
        btnRefreshState.Text = Strings.BtnRefreshState;
        chkAutoRefresh.Text = Strings.ChkAutoRefresh;
        lblHint.Text = Strings.ConnectHint;

        // Any Spanish UI culture checks Spanish; every other culture checks English.
        spanishToolStripMenuItem.Checked = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es";
        englishToolStripMenuItem.Checked = !spanishToolStripMenuItem.Checked;
    }

    /// <summary>
    /// Red and StatusColor depend on EvtenexTheme.IsDark, so colored cells and the detail label
    /// have to be repainted when the theme flips.
    /// </summary>
    private void OnThemeChanged(object? sender, EventArgs e)
    {
        if (IsDisposed)
            return;

        lblHint.ForeColor = EvtenexBrand.Muted;
        RefreshChannelCells();
        ShowChannelDetail();
    }

    public void SetCommunicator(IModbusCommunicator communicator, ISettingsService? settingsService, IKUIService? uiService)
    {
        _communicator = communicator;
        _settingsService = settingsService;
        _uiService = uiService;
        // The pattern match decides if reads are possible at all.
        _client = communicator is IMultiDropCommunicator multiDrop ? new AcdcClient(multiDrop) : null;
        // Both handlers are removed in OnFormClosing.
        communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
        communicator.StatusUpdated += OnStatusUpdated;
        UpdateConnectionUi();
    }

    /// <summary>
    /// Can be raised off the UI thread, so work is posted with BeginInvoke, which needs a created
    /// handle. The inner IsDisposed check covers the form closing between posting and running.
    /// </summary>
    private void OnConnectionStatusChanged(object? sender, bool connected)
    {
        if (IsDisposed || !IsHandleCreated)
            return;

        BeginInvoke(new Action(() =>
        {
            if (IsDisposed)
                return;

            UpdateConnectionUi();
        }));
    }

    private void OnStatusUpdated(object? sender, string text)
    {
        if (IsDisposed || !IsHandleCreated)
            return;

        BeginInvoke(new Action(() =>
        {
            if (IsDisposed)
                return;

            if (_busy)
                return; // un barrido en curso tiene prioridad sobre el texto del socket

            // Socket text is shown only while the link reports connected; otherwise the label
            // falls back to the disconnected text.
            lblConnection.Text = _communicator?.GetConnectionStatus() == true
                ? text
                : Strings.Disconnected;
        }));
    }

    private bool IsConnected => _communicator?.GetConnectionStatus() == true;

    /// <summary>
    /// Derives control states from the link and _busy. Connect needs a communicator and no
    /// connection, settings need a UI service and no connection, and reads need a connection and no
    /// sweep running.
    /// </summary>
    private void UpdateConnectionUi()
    {
        bool connected = IsConnected;
        lblConnection.Text = connected ? _communicator!.GetStatusString() : Strings.Disconnected;
        conectarToolStripMenuItem.Enabled = !connected && _communicator is not null;
        desconectarToolStripMenuItem.Enabled = connected;
        ajustesToolStripMenuItem.Enabled = !connected && _uiService is not null;
        btnInterrogate.Enabled = !_busy && connected;
        btnRefreshState.Enabled = !_busy && connected;
        lblHint.Visible = !connected;
        // Only fills an empty status, so a sweep result or an error already in lblStatus is kept.
        if (string.IsNullOrEmpty(lblStatus.Text))
            lblStatus.Text = ChromeText.Get("StatusReady");
    }

    private async void MnuFileConnect_Click(object? sender, EventArgs e)
    {
        if (_communicator is null || IsConnected)
            return;

        lblStatus.Text = ChromeText.Get("DeviceConnecting");
        try
        {
            // ConnectAsync can return without throwing and still leave the link down; the check
            // below turns that case into a warning using the link's status string.
            await _communicator.ConnectAsync();
            if (!IsConnected)
            {
                MessageBox.Show(
                    this,
                    string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()),
                    ChromeText.Get("Error"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(
                this,
                string.Format(ChromeText.Get("ConnectionFailed"), ex.Message),
                ChromeText.Get("Error"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
        finally
        {
            // Runs after success, warning or exception alike, so the "connecting" text never
            // stays.
            lblStatus.Text = ChromeText.Get("StatusReady");
            if (!IsDisposed)
                UpdateConnectionUi();
        }
    }

    private async void MnuFileDisConnect_Click(object? sender, EventArgs e)
    {
        if (_communicator is null)
            return;

        // Cancels any running sweep first; its pending read then throws OperationCanceledException
        // and RunBusyAsync shows ReadCanceled.
        _cts?.Cancel();
        try
        {
            await _communicator.DisconnectAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        if (!IsDisposed)
            UpdateConnectionUi();
    }

    private void MnuFileSettings_Click(object? sender, EventArgs e)
    {
        _uiService?.ShowSettingsDialog();
        // Connection state is read again once the settings call returns.
        UpdateConnectionUi();
    }

    /// <summary>
    /// Checks run in order: a multi-drop client, then a live connection, each with a message. A
    /// running sweep returns false with no message.
    /// </summary>
    private bool EnsureReady()
    {
        if (_client is null)
        {
            MessageBox.Show(this, Strings.MqttUnsupported, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
        if (!IsConnected)
        {
            MessageBox.Show(this, Strings.NotConnected, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
        return !_busy;
    }

    /// <summary>
    /// Shared by both buttons and the timer. Only cancellation is caught here; any other exception
    /// goes back to the async void caller. The finally block always clears _busy, disposes the
    /// token source and hides the progress bar, whatever the outcome.
    /// </summary>
    private async Task RunBusyAsync(Func<CancellationToken, Task> work)
    {
        _busy = true;
        _cts = new CancellationTokenSource();
        // Buttons are disabled right away, because UpdateConnectionUi runs only in the finally
        // block.
        btnInterrogate.Enabled = btnRefreshState.Enabled = false;
        try
        {
            await work(_cts.Token);
        }
        catch (OperationCanceledException)
        {
            lblStatus.Text = Strings.ReadCanceled;
        }
        finally
        {
            _busy = false;
            _cts?.Dispose();
            _cts = null;
            progressBar1.Visible = false;
            if (!IsDisposed)
                UpdateConnectionUi();
        }
    }

    private async void btnInterrogate_Click(object? sender, EventArgs e)
    {
        if (!EnsureReady())
            return;

        // Reads boards one by one in list order. Each step updates the bar and every view, so
        // results appear as they arrive. Cancellation skips SaveSystem and the summary.
        await RunBusyAsync(async token =>
        {
            progressBar1.Visible = true;
            // One step per board. With 3 boards the maximum is 3 and the bar reaches 3 after the
            // last one; with none the loop is skipped and the summary reads 0 of 0.
            progressBar1.Maximum = _system.Boards.Count;
            progressBar1.Value = 0;
            int answered = 0;
            foreach (var entry in _system.Boards)
            {
                lblStatus.Text = string.Format(Strings.ReadingBoard, entry.Number);
                // Uses the entry's own number, kind and address, so an address edited in the grid
                // applies on the next sweep.
                var snapshot = await _client!.ReadBoardAsync(entry.Number, entry.Kind, entry.Address, token);
                if (snapshot.Responded)
                {
                    entry.Snapshot = snapshot;
                    answered++;
                }
                else if (entry.Snapshot is not null)
                {
                    // Un tablero que ya se leyó alguna vez no se borra por un corrimiento de
                    // cable: se marca caído y se conserva lo último para mirarlo.
                    entry.Snapshot.Responded = false;
                    entry.Snapshot.Error = snapshot.Error;
                }
                else
                {
                    // A board never read before keeps the failed snapshot, so it shows "no
                    // response" instead of "not read".
                    entry.Snapshot = snapshot;
                }
                // Math.Min keeps Value within Maximum.
                progressBar1.Value = Math.Min(progressBar1.Maximum, progressBar1.Value + 1);
                RefreshBoardCells();
                RefreshChannelCells();
                ShowChannelDetail();
                ShowBoardDetail();
            }
            // Saved once after the whole sweep, not per board.
            SaveSystem();
            lblStatus.Text = string.Format(Strings.ReadDone, answered, _system.Boards.Count);
        });
    }

    private async void btnRefreshState_Click(object? sender, EventArgs e)
    {
        if (!EnsureReady())
            return;

        await RunBusyAsync(RefreshStateAsync);
    }

    /// <summary>
    /// Updates live state on boards that already have a configuration. A failure marks the board as
    /// not responding, so the check below skips it on every later refresh until a full read
    /// succeeds again.
    /// </summary>
    private async Task RefreshStateAsync(CancellationToken token)
    {
        foreach (var entry in _system.Boards)
        {
            var snapshot = entry.Snapshot;
            if (snapshot is null || !snapshot.Responded || !snapshot.ConfigRead)
                continue; // sin configuración no hay contra qué medirlo (ni mostrar "en alarma")

            snapshot.Address = entry.Address; // se usa la dirección que la pantalla dice
            try
            {
                // ReadStateAsync gets the existing snapshot object; the grids read it again
                // afterwards.
                await _client!.ReadStateAsync(snapshot, token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the loop stops and RunBusyAsync reports it, instead
                // of marking the board down.
                throw;
            }
            catch (Exception ex)
            {
                // Si el tablero dejó de responder, el estado viejo no se repite como si fuera nuevo.
                snapshot.Responded = false;
                // IO errors get a fixed no-answer text; any other failure shows its own message.
                snapshot.Error = ex is System.IO.IOException ? "Sin respuesta" : ex.Message;
            }
        }

        // Views are refreshed once after all boards, not per board as in the full sweep.
        RefreshBoardCells();
        RefreshChannelCells();
        ShowChannelDetail();
        ShowBoardDetail();
    }

    private void chkAutoRefresh_CheckedChanged(object? sender, EventArgs e)
    {
        // Polling every 2000 ms runs exactly while the box is checked.
        tmrAuto.Enabled = chkAutoRefresh.Checked;
    }

    private async void tmrAuto_Tick(object? sender, EventArgs e)
    {
        // Skips the tick while a sweep runs or nothing can be read, so ticks never stack.
        if (_busy || _client is null || !IsConnected || IsDisposed)
            return;

        await RunBusyAsync(RefreshStateAsync);
    }

    /// <summary>
    /// Row tags hold board numbers, so the lookup is by number rather than row index and keeps
    /// working if row order changes.
    /// </summary>
    private BoardEntry? SelectedBoard => dgvBoards.CurrentRow?.Tag is int number
        ? _system.Boards.FirstOrDefault(b => b.Number == number)
        : null;

    private int? SelectedChannel => dgvChannels.CurrentRow?.Tag is int ch ? ch : null;

    private static string KindText(BoardKind kind) => kind == BoardKind.MotorSafety
        ? Strings.KindMotorSafety
        : Strings.KindAnnunciator;

    /// <summary>
    /// Status priority: never read, then not responding, then OK only when state was read,
    /// otherwise partial (configuration only).
    /// </summary>
    private static string BoardStatusText(BoardEntry entry)
    {
        var snap = entry.Snapshot;
        if (snap is null)
            return Strings.StatusNotRead;
        if (!snap.Responded)
            return Strings.StatusNoResponse;
        return snap.StateRead ? Strings.StatusOk : Strings.StatusPartial;
    }

    /// <summary>
    /// Refills the board grid from _system with the selection events muted, puts the cursor on row
    /// 0, then resets _shownBoard so the channel grid is rebuilt for the new selection.
    /// </summary>
    private void BuildBoardRows()
    {
        _loadingUi = true;
        try
        {
            dgvBoards.Rows.Clear();
            foreach (var entry in _system.Boards)
            {
                int row = dgvBoards.Rows.Add(
                    string.Format(Strings.BoardName, entry.Number),
                    KindText(entry.Kind),
                    entry.Address.ToString(),
                    BoardStatusText(entry));
                dgvBoards.Rows[row].Tag = entry.Number;
            }
            if (dgvBoards.Rows.Count > 0)
                dgvBoards.CurrentCell = dgvBoards.Rows[0].Cells[0];
        }
        finally
        {
            _loadingUi = false;
        }
        _shownBoard = -1;
        RebuildChannelRows();
        ShowBoardDetail();
    }

    /// <summary>
    /// Rewrites only the status column. Red marks boards whose snapshot exists but did not answer;
    /// never-read boards keep the default color.
    /// </summary>
    private void RefreshBoardCells()
    {
        foreach (DataGridViewRow row in dgvBoards.Rows)
        {
            if (row.Tag is not int number)
                continue;

            var entry = _system.Boards.First(b => b.Number == number);
            row.Cells[colBoardStatus.Index].Value = BoardStatusText(entry);
            row.Cells[colBoardStatus.Index].Style.ForeColor = entry.Snapshot is { Responded: false } ? Red : Color.Empty;
        }
    }

    private void dgvBoards_CurrentCellChanged(object? sender, EventArgs e)
    {
        if (_loadingUi)
            return;

        // Rebuilds the channel rows only when the selected board number changes; otherwise it just
        // refreshes them.
        RebuildChannelRows();
        ShowBoardDetail();
    }

    /// <summary>
    /// The address column is the only editable board column (SetupColumn makes the others
    /// read-only).
    /// </summary>
    private void dgvBoards_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.ColumnIndex != colBoardAddress.Index || e.RowIndex < 0)
            return;

        var row = dgvBoards.Rows[e.RowIndex];
        var entry = _system.Boards.FirstOrDefault(b => b.Number == (int)row.Tag!);
        if (entry is null)
            return;

        // Trimming first matters because NumberStyles.None accepts digits only, with no whitespace
        // or sign.
        string text = Convert.ToString(row.Cells[e.ColumnIndex].Value, CultureInfo.InvariantCulture)?.Trim() ?? "";
        // byte parsing rejects anything over 255, and the range test keeps Modbus unit addresses 1
        // to 247. Example: "248" parses but is refused, "0" is refused, "12" is stored and saved.
        if (byte.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out byte address)
            && address is >= 1 and <= 247)
        {
            entry.Address = address;
            SaveSystem();
        }
        else
        {
            MessageBox.Show(this, Strings.InvalidAddress, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // Always rewrites the cell from the entry, so refused input reverts and "007" shows as
        // "7".
        row.Cells[e.ColumnIndex].Value = entry.Address.ToString();
        ShowBoardDetail();
    }

    private static string YesNo(bool value) => value ? Strings.Yes : Strings.No;

    private static string LevelText(bool high) => high ? Strings.LevelHigh : Strings.LevelLow;

    private static Color Red => EvtenexTheme.IsDark
        ? Color.FromArgb(255, 107, 107)
        : Color.FromArgb(211, 47, 47);

    /// <summary>
    /// Color.Empty means "use the default color"; ShowChannelDetail swaps it for the theme text
    /// color.
    /// </summary>
    private static Color StatusColor(ChannelStatus s) => s switch
    {
        ChannelStatus.Alarm => Red,
        ChannelStatus.CausedShutdown => EvtenexTheme.IsDark ? Color.FromArgb(255, 82, 82) : Color.FromArgb(183, 28, 28),
        ChannelStatus.Filtering or ChannelStatus.Clearing => EvtenexTheme.IsDark ? Color.FromArgb(255, 183, 77) : Color.FromArgb(224, 138, 0),
        ChannelStatus.Acknowledged => EvtenexTheme.IsDark ? Color.FromArgb(255, 152, 0) : Color.FromArgb(192, 106, 0),
        _ => Color.Empty,
    };

    /// <summary>Canales que tienen entrada en el tablero (hasta el 14).</summary>
    private static IEnumerable<int> ChannelsOf(BoardEntry entry) =>
        Enumerable.Range(AcdcMap.FirstInputChannel(entry.Kind), AcdcMap.ChannelCount - AcdcMap.FirstInputChannel(entry.Kind));

    /// <summary>
    /// Keeps the previously selected channel number when the new board has it, or falls back to the
    /// first row. The shutdown and speed-reduction columns are shown only for motor-safety boards.
    /// </summary>
    private void RebuildChannelRows()
    {
        var entry = SelectedBoard;
        if (entry is null)
            return;
        if (_shownBoard == entry.Number)
        {
            RefreshChannelCells();
            ShowChannelDetail();
            return;
        }
        _shownBoard = entry.Number;

        bool motorSafety = entry.Kind == BoardKind.MotorSafety;
        colChannelShutdown.Visible = motorSafety;
        colChannelReduce.Visible = motorSafety;

        int? previous = SelectedChannel;
        _loadingUi = true;
        try
        {
            dgvChannels.Rows.Clear();
            foreach (int ch in ChannelsOf(entry))
            {
                int row = dgvChannels.Rows.Add();
                dgvChannels.Rows[row].Tag = ch;
            }
            var target = dgvChannels.Rows.Cast<DataGridViewRow>()
                             .FirstOrDefault(r => (int)r.Tag! == previous)
                         ?? dgvChannels.Rows[0];
            dgvChannels.CurrentCell = target.Cells[0];
        }
        finally
        {
            _loadingUi = false;
        }
        RefreshChannelCells();
        ShowChannelDetail();
    }

    /// <summary>
    /// Takes configuration columns from snapshot.Channels when ConfigRead, state from
    /// snapshot.States when StateRead, and shows "-" otherwise; both arrays are indexed by channel
    /// number. Alarm cells are also set in bold.
    /// </summary>
    private void RefreshChannelCells()
    {
        var entry = SelectedBoard;
        if (entry is null)
            return;

        var snap = entry.Snapshot;
        bool haveConfig = snap is { ConfigRead: true };
        foreach (DataGridViewRow row in dgvChannels.Rows)
        {
            int number = (int)row.Tag!;
            var cfg = haveConfig ? snap!.Channels[number] : null;
            var st = snap is { StateRead: true } ? snap.States[number] : null;

            row.Cells[colChannel.Index].Value = number;
            row.Cells[colChannelName.Index].Value = entry.DisplayName(number);
            // Pin labels come from AcdcMap and show even when no configuration was read.
            row.Cells[colChannelPin.Index].Value = AcdcMap.InputPins[number];
            row.Cells[colChannelAlarmOn.Index].Value = cfg is null ? "-" : LevelText(cfg.AlarmOnHigh);
            row.Cells[colChannelFilter.Index].Value = cfg is null ? "-" : cfg.FilterSeconds.ToString("0.0", CultureInfo.CurrentCulture);
            row.Cells[colChannelOnlyMotor.Index].Value = cfg is null ? "-" : YesNo(cfg.OnlyWithMotorRunning);
            row.Cells[colChannelShutdown.Index].Value = cfg is null ? "-" : YesNo(cfg.ShutsDownMotor);
            row.Cells[colChannelReduce.Index].Value = cfg is null ? "-" : YesNo(cfg.ReducesSpeed);
            var stateCell = row.Cells[colChannelState.Index];
            stateCell.Value = st is null ? "-" : StatusName(st.Status);
            stateCell.Style.ForeColor = st is null ? Color.Empty : StatusColor(st.Status);
            stateCell.Style.Font = st is { Status: ChannelStatus.Alarm }
                ? new Font(dgvChannels.Font, FontStyle.Bold)
                : null;
        }
    }

    /// <summary>
    /// Any status not listed, CausedShutdown included, maps to State5.
    /// </summary>
    private static string StatusName(ChannelStatus s) => s switch
    {
        ChannelStatus.Normal => Strings.State0,
        ChannelStatus.Filtering => Strings.State1,
        ChannelStatus.Alarm => Strings.State2,
        ChannelStatus.Acknowledged => Strings.State3,
        ChannelStatus.Clearing => Strings.State4,
        _ => Strings.State5,
    };

    private void dgvChannels_CurrentCellChanged(object? sender, EventArgs e)
    {
        if (_loadingUi)
            return;

        ShowChannelDetail();
    }

    /// <summary>
    /// Fills the right-hand channel panel for the selected board and channel, using the same
    /// config/state rules as the grid. It does nothing until both are selected.
    /// </summary>
    private void ShowChannelDetail()
    {
        var entry = SelectedBoard;
        var channel = SelectedChannel;
        if (entry is null || channel is null)
            return;

        int n = channel.Value;
        var snap = entry.Snapshot;
        var cfg = snap is { ConfigRead: true } ? snap.Channels[n] : null;
        var st = snap is { StateRead: true } ? snap.States[n] : null;
        bool motorSafety = entry.Kind == BoardKind.MotorSafety;

        _loadingUi = true;
        try
        {
            lblChannelTitle.Text = string.Format(Strings.ChannelTitle, entry.Number, n);
            // A focused name box is not overwritten, so a refresh or timer tick does not wipe text
            // being typed.
            if (!txtChannelName.Focused)
                txtChannelName.Text = entry.ChannelNames[n] ?? "";
            // net48 (and Mono) TextBox has no PlaceholderText: the grid shows the default name "Canal n".
        }
        finally
        {
            _loadingUi = false;
        }

        // Shows both the input pin and the lamp pin for the channel.
        valInput.Text = AcdcMap.InputPins[n] + "   (luz: " + AcdcMap.LampPins[n] + ")";
        valAlarmOn.Text = cfg is null ? "-" : LevelText(cfg.AlarmOnHigh);
        valFilter.Text = cfg is null ? "-" : string.Format(CultureInfo.CurrentCulture, Strings.FilterFormat, cfg.FilterSeconds, cfg.FilterUnits);
        valOnlyMotor.Text = cfg is null ? "-" : YesNo(cfg.OnlyWithMotorRunning);
        valShutdown.Text = motorSafety
            ? (cfg is null ? "-" : YesNo(cfg.ShutsDownMotor))
            : Strings.NotApplicable;
        valReduce.Text = motorSafety
            ? (cfg is null ? "-" : YesNo(cfg.ReducesSpeed))
            : Strings.NotApplicable;
        valState.Text = st is null ? "-" : StatusName(st.Status);
        valState.ForeColor = st is null || StatusColor(st.Status) == Color.Empty
            ? EvtenexBrand.Text
            : StatusColor(st.Status);
        // Shows raw units and their seconds, the second value being TimerUnits ×
        // AcdcMap.TimerUnitSeconds.
        valTimer.Text = st is null ? "-" : string.Format(CultureInfo.CurrentCulture, Strings.SecondsFormat, st.TimerUnits, st.TimerUnits * AcdcMap.TimerUnitSeconds);

        // Notes stack top-down: the no-data line first when there is no configuration, then the
        // ignored motor-flag note, then the names note. The motor-flag note appears only on
        // annunciator boards, channel 8 or above, with OnlyWithMotorRunning set.
        string note = Strings.NoteNames;
        if (!motorSafety && n >= 8 && cfg is { OnlyWithMotorRunning: true })
            note = Strings.NoteMotorFlagIgnored + note;
        if (cfg is null)
            note = Strings.NoteNoData + "\n" + note;
        lblChannelNote.Text = note;
        lblChannelNote.ForeColor = EvtenexBrand.Muted;
    }

    /// <summary>
    /// Stores the name in memory on every keystroke and updates just the current grid cell; the
    /// file is written later, on Validated, on a language switch or on close.
    /// </summary>
    private void txtChannelName_TextChanged(object? sender, EventArgs e)
    {
        if (_loadingUi)
            return;

        var entry = SelectedBoard;
        var ch = SelectedChannel;
        if (entry is null || ch is null)
            return;

        entry.SetName(ch.Value, txtChannelName.Text);
        if (dgvChannels.CurrentRow is { } row)
            row.Cells[colChannelName.Index].Value = entry.DisplayName(ch.Value);
    }

    private void txtChannelName_Validated(object? sender, EventArgs e) => SaveSystem();

    /// <summary>
    /// Solenoid time needs configuration and time left needs state. Both show "-" on motor-safety
    /// boards without data and "not applicable" on other kinds.
    /// </summary>
    private void ShowBoardDetail()
    {
        var entry = SelectedBoard;
        if (entry is null)
            return;

        var snap = entry.Snapshot;
        bool motorSafety = entry.Kind == BoardKind.MotorSafety;
        valBoardKind.Text = KindText(entry.Kind);
        // With configuration read, shows the address used by this window next to the one stored on
        // the board, so a mismatch is visible.
        valBoardAddress.Text = snap is { ConfigRead: true }
            ? string.Format(Strings.AddressFormat, entry.Address, snap.StoredAddress)
            : entry.Address.ToString();
        valBoardSolenoid.Text = motorSafety && snap is { ConfigRead: true }
            ? string.Format(CultureInfo.CurrentCulture, Strings.SecondsFormat, snap.SolenoidUnits, snap.SolenoidUnits * AcdcMap.TimerUnitSeconds)
            : (motorSafety ? "-" : Strings.NotApplicable);
        valBoardShutTimer.Text = motorSafety && snap is { StateRead: true }
            ? string.Format(CultureInfo.CurrentCulture, Strings.SecondsFormat, snap.ShutdownTimerUnits, snap.ShutdownTimerUnits * AcdcMap.TimerUnitSeconds)
            : (motorSafety ? "-" : Strings.NotApplicable);
        if (snap is { StateRead: true })
        {
            valBoardOutputs.Text = motorSafety
                ? string.Format(Strings.OutputsMotorSafety,
                    OnOffText(snap.AlarmRelayOn),
                    OnOffText(snap.ShutdownOutputOn),
                    OnOffText(snap.SpeedReductionOutputOn))
                : string.Format(Strings.OutputsAnnunciator, OnOffText(snap.AlarmRelayOn));
        }
        else
        {
            valBoardOutputs.Text = "-";
        }
        // Read time is kept in UTC and shown in local time.
        valBoardRead.Text = snap?.ReadAtUtc is { } at
            ? string.Format(CultureInfo.CurrentCulture, Strings.LastReadFormat, at.ToLocalTime())
            : Strings.NeverRead;

        var notes = new List<string>();
        if (motorSafety)
            notes.Add(Strings.NoteSolenoid);
        // Error and warnings come from the last snapshot; only the first four warnings are joined.
        if (snap is { Responded: false, Error: not null })
            notes.Add(Strings.StatusNoResponse + ": " + snap.Error);
        if (snap?.Warnings is { Count: > 0 } warnings)
            notes.Add(Strings.WarningsPrefix + " " + string.Join("; ", warnings.Take(4)));
        lblBoardNote.Text = string.Join("\n", notes);
        lblBoardNote.ForeColor = EvtenexBrand.Muted;
    }

    /// <summary>
    /// Runs often, so IO and permission errors go to the status bar instead of a dialog. Any other
    /// exception type propagates.
    /// </summary>
    private void SaveSystem()
    {
        try
        {
            _system.Save(_systemPath);
        }
        catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException)
        {
            lblStatus.Text = string.Format(Strings.FileError, ex.Message);
        }
    }

    private void MnuFileOpen_Click(object? sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog
        {
            Filter = Strings.SystemFilter,
            Title = Strings.OpenSystemTitle,
            CheckFileExists = true,
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        if (MessageBox.Show(this, Strings.OpenSystemConfirm, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        try
        {
            // A parse or read failure returns before assignment, so the current system stays in
            // place.
            _system = AcdcSystem.FromJson(System.IO.File.ReadAllText(dialog.FileName));
        }
        catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException or JsonException)
        {
            MessageBox.Show(this, string.Format(Strings.FileError, ex.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        // The opened system is written into _systemPath, replacing the working file, then both
        // grids are rebuilt.
        SaveSystem();
        BuildBoardRows();
    }

    private void MnuFileSave_Click(object? sender, EventArgs e)
    {
        using var dialog = new SaveFileDialog
        {
            Filter = Strings.SystemFilter,
            Title = Strings.SaveSystemTitle,
            DefaultExt = "acdc.json",
            AddExtension = true,
            FileName = "Velmenix ACDC.acdc.json",
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            // Writes a copy to the chosen file; _systemPath stays the working file.
            _system.Save(dialog.FileName);
        }
        catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException)
        {
            MessageBox.Show(this, string.Format(Strings.FileError, ex.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void MnuFileExit_Click(object? sender, EventArgs e) => Close();

    private void MnuHelpAbout_Click(object? sender, EventArgs e)
        => AboutDialog.ShowAbout(this, Strings.AboutName, Strings.AboutDetail);

    private void MnuLanguage_Click(object? sender, EventArgs e)
    {
        if (_settingsService is null || sender is not ToolStripMenuItem item)
            return;

        // Either menu item maps to a fixed culture; clicking the active language does nothing.
        string language = item == englishToolStripMenuItem ? "en-US" : "es-UY";
        if (_settingsService.UserLanguage == language)
            return;

        SaveSystem(); // por si quedó un nombre sin confirmar por foco
        _settingsService.UserLanguage = language;
        var culture = new CultureInfo(language);
        // Sets both the current thread and the process-wide defaults, so threads created later get
        // the same culture.
        Thread.CurrentThread.CurrentUICulture = culture;
        Thread.CurrentThread.CurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        CultureInfo.DefaultThreadCurrentCulture = culture;
        LanguageChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Stops polling and any sweep first, detaches the link and the static events, then saves the
    /// system while the form still exists.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        tmrAuto.Enabled = false;
        _cts?.Cancel();
        if (_communicator is not null)
        {
            _communicator.ConnectionStatusChanged -= OnConnectionStatusChanged;
            _communicator.StatusUpdated -= OnStatusUpdated;
        }
        EvtenexTheme.ThemeChanged -= OnThemeChanged;
        LiveUpdateSetting.Changed -= ApplyLiveSetting;
        SaveSystem();
        base.OnFormClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Explicit interface implementation that routes the host's close to Form.Close.
    /// </summary>
    void IConfigurationForm.Close() => Close();

    internal static string OnOffText(bool b) => b ? Strings.On : Strings.Off;

    /// <summary>
    /// Owns tmrAuto, so disposing it in Dispose also disposes the timer.
    /// </summary>
    private IContainer components = null!;
    private MenuStrip menuStrip1 = null!;
    private ToolStripMenuItem fileToolStripMenuItem = null!;
    private ToolStripMenuItem abrirToolStripMenuItem = null!;
    private ToolStripMenuItem guardarToolStripMenuItem = null!;
    private ToolStripMenuItem salirToolStripMenuItem = null!;
    private ToolStripMenuItem idiomaToolStripMenuItem = null!;
    private ToolStripMenuItem spanishToolStripMenuItem = null!;
    private ToolStripMenuItem englishToolStripMenuItem = null!;
    private ToolStripMenuItem comunicacionesToolStripMenuItem = null!;
    private ToolStripMenuItem conectarToolStripMenuItem = null!;
    private ToolStripMenuItem desconectarToolStripMenuItem = null!;
    private ToolStripMenuItem ajustesToolStripMenuItem = null!;
    private ToolStripMenuItem ayudaToolStripMenuItem = null!;
    private ToolStripMenuItem acercaDeToolStripMenuItem = null!;
    private ToolStripSeparator fileSep = null!;
    private StatusStrip statusStrip1 = null!;
    private ToolStripStatusLabel lblStatus = null!;
    private Panel pnlTop = null!;
    private Button btnInterrogate = null!;
    private Button btnRefreshState = null!;
    private CheckBox chkAutoRefresh = null!;
    private ProgressBar progressBar1 = null!;
    private Label lblConnection = null!;
    private Label lblHint = null!;
    private SplitContainer splitMain = null!;
    private SplitContainer splitLeft = null!;
    private GroupBox gbBoards = null!;
    private DataGridView dgvBoards = null!;
    private DataGridViewTextBoxColumn colBoard = null!;
    private DataGridViewTextBoxColumn colBoardType = null!;
    private DataGridViewTextBoxColumn colBoardAddress = null!;
    private DataGridViewTextBoxColumn colBoardStatus = null!;
    private GroupBox gbChannels = null!;
    private DataGridView dgvChannels = null!;
    private DataGridViewTextBoxColumn colChannel = null!;
    private DataGridViewTextBoxColumn colChannelName = null!;
    private DataGridViewTextBoxColumn colChannelPin = null!;
    private DataGridViewTextBoxColumn colChannelAlarmOn = null!;
    private DataGridViewTextBoxColumn colChannelFilter = null!;
    private DataGridViewTextBoxColumn colChannelOnlyMotor = null!;
    private DataGridViewTextBoxColumn colChannelShutdown = null!;
    private DataGridViewTextBoxColumn colChannelReduce = null!;
    private DataGridViewTextBoxColumn colChannelState = null!;
    private Panel pnlRight = null!;
    private GroupBox gbChannelDetail = null!;
    private TableLayoutPanel tblChannel = null!;
    private Label lblChannelTitle = null!;
    private Label capName = null!;
    private TextBox txtChannelName = null!;
    private Label capInput = null!;
    private Label valInput = null!;
    private Label capAlarmOn = null!;
    private Label valAlarmOn = null!;
    private Label capFilter = null!;
    private Label valFilter = null!;
    private Label capOnlyMotor = null!;
    private Label valOnlyMotor = null!;
    private Label capShutdown = null!;
    private Label valShutdown = null!;
    private Label capReduce = null!;
    private Label valReduce = null!;
    private Label capState = null!;
    private Label valState = null!;
    private Label capTimer = null!;
    private Label valTimer = null!;
    private Label lblChannelNote = null!;
    private GroupBox gbBoardDetail = null!;
    private TableLayoutPanel tblBoard = null!;
    private Label capBoardKind = null!;
    private Label valBoardKind = null!;
    private Label capBoardAddress = null!;
    private Label valBoardAddress = null!;
    private Label capBoardSolenoid = null!;
    private Label valBoardSolenoid = null!;
    private Label capBoardShutTimer = null!;
    private Label valBoardShutTimer = null!;
    private Label capBoardOutputs = null!;
    private Label valBoardOutputs = null!;
    private Label capBoardRead = null!;
    private Label valBoardRead = null!;
    private Label lblBoardNote = null!;
    private System.Windows.Forms.Timer tmrAuto = null!;

    /// <summary>
    /// Shared layout for the left-hand captions in both detail tables.
    /// </summary>
    private static void SetupCaption(Label label, string name, int tabIndex, string text)
    {
        label.Anchor = AnchorStyles.Left;
        label.AutoSize = true;
        label.Margin = new Padding(3, 3, 12, 3);
        label.Name = name;
        label.Size = new Size(100, 15);
        label.TabIndex = tabIndex;
        label.Text = text;
    }

    /// <summary>
    /// Value labels start as "-" until ShowChannelDetail or ShowBoardDetail fills them.
    /// </summary>
    private static void SetupValue(Label label, string name, int tabIndex)
    {
        label.Anchor = AnchorStyles.Left;
        label.AutoSize = true;
        label.Margin = new Padding(3, 3, 3, 3);
        label.Name = name;
        label.Size = new Size(40, 15);
        label.TabIndex = tabIndex;
        label.Text = "-";
    }

    /// <summary>
    /// Every column set up here is read-only and not sortable; a width of 0 makes the column fill
    /// the remaining space.
    /// </summary>
    private static void SetupColumn(DataGridViewTextBoxColumn column, string name, string header, int width)
    {
        column.HeaderText = header;
        column.Name = name;
        column.ReadOnly = true;
        column.SortMode = DataGridViewColumnSortMode.NotSortable;
        if (width > 0)
            column.Width = width;
        else
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
    }

    /// <summary>
    /// Builds the control tree, wires every handler and sets tmrAuto to 2000 ms. colBoardAddress is
    /// set up by hand without ReadOnly, which is what makes addresses editable. The English texts
    /// here are replaced by ApplyTexts right after construction.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        menuStrip1 = new MenuStrip();
        fileToolStripMenuItem = new ToolStripMenuItem();
        abrirToolStripMenuItem = new ToolStripMenuItem();
        guardarToolStripMenuItem = new ToolStripMenuItem();
        salirToolStripMenuItem = new ToolStripMenuItem();
        idiomaToolStripMenuItem = new ToolStripMenuItem();
        spanishToolStripMenuItem = new ToolStripMenuItem();
        englishToolStripMenuItem = new ToolStripMenuItem();
        comunicacionesToolStripMenuItem = new ToolStripMenuItem();
        conectarToolStripMenuItem = new ToolStripMenuItem();
        desconectarToolStripMenuItem = new ToolStripMenuItem();
        ajustesToolStripMenuItem = new ToolStripMenuItem();
        ayudaToolStripMenuItem = new ToolStripMenuItem();
        acercaDeToolStripMenuItem = new ToolStripMenuItem();
        fileSep = new ToolStripSeparator();
        statusStrip1 = new StatusStrip();
        lblStatus = new ToolStripStatusLabel();
        pnlTop = new Panel();
        btnInterrogate = new Button();
        btnRefreshState = new Button();
        chkAutoRefresh = new CheckBox();
        progressBar1 = new ProgressBar();
        lblConnection = new Label();
        lblHint = new Label();
        splitMain = new SplitContainer();
        splitLeft = new SplitContainer();
        gbBoards = new GroupBox();
        dgvBoards = new DataGridView();
        colBoard = new DataGridViewTextBoxColumn();
        colBoardType = new DataGridViewTextBoxColumn();
        colBoardAddress = new DataGridViewTextBoxColumn();
        colBoardStatus = new DataGridViewTextBoxColumn();
        gbChannels = new GroupBox();
        dgvChannels = new DataGridView();
        colChannel = new DataGridViewTextBoxColumn();
        colChannelName = new DataGridViewTextBoxColumn();
        colChannelPin = new DataGridViewTextBoxColumn();
        colChannelAlarmOn = new DataGridViewTextBoxColumn();
        colChannelFilter = new DataGridViewTextBoxColumn();
        colChannelOnlyMotor = new DataGridViewTextBoxColumn();
        colChannelShutdown = new DataGridViewTextBoxColumn();
        colChannelReduce = new DataGridViewTextBoxColumn();
        colChannelState = new DataGridViewTextBoxColumn();
        pnlRight = new Panel();
        gbChannelDetail = new GroupBox();
        tblChannel = new TableLayoutPanel();
        lblChannelTitle = new Label();
        capName = new Label();
        txtChannelName = new TextBox();
        capInput = new Label();
        valInput = new Label();
        capAlarmOn = new Label();
        valAlarmOn = new Label();
        capFilter = new Label();
        valFilter = new Label();
        capOnlyMotor = new Label();
        valOnlyMotor = new Label();
        capShutdown = new Label();
        valShutdown = new Label();
        capReduce = new Label();
        valReduce = new Label();
        capState = new Label();
        valState = new Label();
        capTimer = new Label();
        valTimer = new Label();
        lblChannelNote = new Label();
        gbBoardDetail = new GroupBox();
        tblBoard = new TableLayoutPanel();
        capBoardKind = new Label();
        valBoardKind = new Label();
        capBoardAddress = new Label();
        valBoardAddress = new Label();
        capBoardSolenoid = new Label();
        valBoardSolenoid = new Label();
        capBoardShutTimer = new Label();
        valBoardShutTimer = new Label();
        capBoardOutputs = new Label();
        valBoardOutputs = new Label();
        capBoardRead = new Label();
        valBoardRead = new Label();
        lblBoardNote = new Label();
        tmrAuto = new System.Windows.Forms.Timer(components);
        menuStrip1.SuspendLayout();
        statusStrip1.SuspendLayout();
        pnlTop.SuspendLayout();
        ((ISupportInitialize)splitMain).BeginInit();
        splitMain.Panel1.SuspendLayout();
        splitMain.Panel2.SuspendLayout();
        splitMain.SuspendLayout();
        ((ISupportInitialize)splitLeft).BeginInit();
        splitLeft.Panel1.SuspendLayout();
        splitLeft.Panel2.SuspendLayout();
        splitLeft.SuspendLayout();
        gbBoards.SuspendLayout();
        ((ISupportInitialize)dgvBoards).BeginInit();
        gbChannels.SuspendLayout();
        ((ISupportInitialize)dgvChannels).BeginInit();
        pnlRight.SuspendLayout();
        gbChannelDetail.SuspendLayout();
        tblChannel.SuspendLayout();
        gbBoardDetail.SuspendLayout();
        tblBoard.SuspendLayout();
        SuspendLayout();

        // menuStrip1
        menuStrip1.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, idiomaToolStripMenuItem, comunicacionesToolStripMenuItem, ayudaToolStripMenuItem });
        menuStrip1.Location = new Point(0, 0);
        menuStrip1.Name = "menuStrip1";
        menuStrip1.Size = new Size(1180, 24);
        menuStrip1.TabIndex = 0;
        menuStrip1.Text = "menuStrip1";

        fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { abrirToolStripMenuItem, guardarToolStripMenuItem, fileSep, salirToolStripMenuItem });
        fileToolStripMenuItem.Name = "fileToolStripMenuItem";
        fileToolStripMenuItem.Size = new Size(180, 22);
        fileToolStripMenuItem.Text = "File";

        abrirToolStripMenuItem.Name = "abrirToolStripMenuItem";
        abrirToolStripMenuItem.Size = new Size(180, 22);
        abrirToolStripMenuItem.Text = "Open";
        abrirToolStripMenuItem.Click += MnuFileOpen_Click;

        guardarToolStripMenuItem.Name = "guardarToolStripMenuItem";
        guardarToolStripMenuItem.Size = new Size(180, 22);
        guardarToolStripMenuItem.Text = "Save";
        guardarToolStripMenuItem.Click += MnuFileSave_Click;

        salirToolStripMenuItem.Name = "salirToolStripMenuItem";
        salirToolStripMenuItem.Size = new Size(180, 22);
        salirToolStripMenuItem.Text = "Exit";
        salirToolStripMenuItem.Click += MnuFileExit_Click;

        idiomaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { spanishToolStripMenuItem, englishToolStripMenuItem });
        idiomaToolStripMenuItem.Name = "idiomaToolStripMenuItem";
        idiomaToolStripMenuItem.Size = new Size(180, 22);
        idiomaToolStripMenuItem.Text = "Language";

        spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
        spanishToolStripMenuItem.Size = new Size(180, 22);
        spanishToolStripMenuItem.Text = "Español";
        spanishToolStripMenuItem.Click += MnuLanguage_Click;

        englishToolStripMenuItem.Name = "englishToolStripMenuItem";
        englishToolStripMenuItem.Size = new Size(180, 22);
        englishToolStripMenuItem.Text = "English";
        englishToolStripMenuItem.Click += MnuLanguage_Click;

        comunicacionesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { conectarToolStripMenuItem, desconectarToolStripMenuItem, ajustesToolStripMenuItem });
        comunicacionesToolStripMenuItem.Name = "comunicacionesToolStripMenuItem";
        comunicacionesToolStripMenuItem.Size = new Size(180, 22);
        comunicacionesToolStripMenuItem.Text = "Communications";

        conectarToolStripMenuItem.Name = "conectarToolStripMenuItem";
        conectarToolStripMenuItem.Size = new Size(180, 22);
        conectarToolStripMenuItem.Text = "Connect";
        conectarToolStripMenuItem.Click += MnuFileConnect_Click;

        desconectarToolStripMenuItem.Name = "desconectarToolStripMenuItem";
        desconectarToolStripMenuItem.Size = new Size(180, 22);
        desconectarToolStripMenuItem.Text = "Disconnect";
        desconectarToolStripMenuItem.Click += MnuFileDisConnect_Click;

        ajustesToolStripMenuItem.Name = "ajustesToolStripMenuItem";
        ajustesToolStripMenuItem.Size = new Size(180, 22);
        ajustesToolStripMenuItem.Text = "Settings";
        ajustesToolStripMenuItem.Click += MnuFileSettings_Click;

        ayudaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { acercaDeToolStripMenuItem });
        ayudaToolStripMenuItem.Name = "ayudaToolStripMenuItem";
        ayudaToolStripMenuItem.Size = new Size(180, 22);
        ayudaToolStripMenuItem.Text = "Help";

        acercaDeToolStripMenuItem.Name = "acercaDeToolStripMenuItem";
        acercaDeToolStripMenuItem.Size = new Size(180, 22);
        acercaDeToolStripMenuItem.Text = "About";
        acercaDeToolStripMenuItem.Click += MnuHelpAbout_Click;

        fileSep.Name = "fileSep";
        fileSep.Size = new Size(177, 6);

        // statusStrip1
        statusStrip1.Items.AddRange(new ToolStripItem[] { lblStatus });
        statusStrip1.Location = new Point(0, 698);
        statusStrip1.Name = "statusStrip1";
        statusStrip1.Size = new Size(1180, 22);
        statusStrip1.TabIndex = 1;

        lblStatus.Name = "lblStatus";
        lblStatus.Size = new Size(1165, 17);
        lblStatus.Spring = true;
        lblStatus.TextAlign = ContentAlignment.MiddleLeft;

        // pnlTop
        pnlTop.Controls.Add(btnInterrogate);
        pnlTop.Controls.Add(btnRefreshState);
        pnlTop.Controls.Add(chkAutoRefresh);
        pnlTop.Controls.Add(progressBar1);
        pnlTop.Controls.Add(lblConnection);
        pnlTop.Controls.Add(lblHint);
        pnlTop.Dock = DockStyle.Top;
        pnlTop.Location = new Point(0, 24);
        pnlTop.Name = "pnlTop";
        pnlTop.Size = new Size(1180, 74);
        pnlTop.TabIndex = 2;

        btnInterrogate.Location = new Point(12, 10);
        btnInterrogate.Name = "btnInterrogate";
        btnInterrogate.Size = new Size(170, 32);
        btnInterrogate.TabIndex = 0;
        btnInterrogate.Text = "Read the whole system";
        btnInterrogate.UseVisualStyleBackColor = true;
        btnInterrogate.Click += btnInterrogate_Click;

        btnRefreshState.Location = new Point(190, 10);
        btnRefreshState.Name = "btnRefreshState";
        btnRefreshState.Size = new Size(150, 32);
        btnRefreshState.TabIndex = 1;
        btnRefreshState.Text = "Refresh state";
        btnRefreshState.UseVisualStyleBackColor = true;
        btnRefreshState.Click += btnRefreshState_Click;

        chkAutoRefresh.AutoSize = true;
        chkAutoRefresh.Location = new Point(352, 16);
        chkAutoRefresh.Name = "chkAutoRefresh";
        chkAutoRefresh.Size = new Size(160, 19);
        chkAutoRefresh.TabIndex = 2;
        chkAutoRefresh.Text = "Refresh state every 2 s";
        chkAutoRefresh.UseVisualStyleBackColor = true;
        chkAutoRefresh.CheckedChanged += chkAutoRefresh_CheckedChanged;

        progressBar1.Location = new Point(12, 48);
        progressBar1.Name = "progressBar1";
        progressBar1.Size = new Size(328, 8);
        progressBar1.TabIndex = 3;
        progressBar1.Visible = false;

        lblConnection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblConnection.AutoEllipsis = true;
        lblConnection.Location = new Point(680, 12);
        lblConnection.Name = "lblConnection";
        lblConnection.Size = new Size(488, 28);
        lblConnection.TabIndex = 4;
        lblConnection.Text = "Disconnected";
        lblConnection.TextAlign = ContentAlignment.MiddleRight;

        lblHint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblHint.AutoEllipsis = true;
        lblHint.Location = new Point(352, 44);
        lblHint.Name = "lblHint";
        lblHint.Size = new Size(816, 22);
        lblHint.TabIndex = 5;
        lblHint.Text = "Communication settings: 9600 baud, 8N1 and the Modbus address of any of the boards.";

        // splitMain
        splitMain.Dock = DockStyle.Fill;
        splitMain.Location = new Point(0, 98);
        splitMain.Name = "splitMain";
        splitMain.Panel1.Controls.Add(splitLeft);
        splitMain.Panel1.Padding = new Padding(8, 0, 4, 8);
        splitMain.Panel2.Controls.Add(pnlRight);
        splitMain.Panel2.Padding = new Padding(4, 0, 8, 8);
        splitMain.Size = new Size(1180, 600);
        splitMain.SplitterDistance = 740;
        splitMain.TabIndex = 3;

        // splitLeft
        splitLeft.Dock = DockStyle.Fill;
        splitLeft.Location = new Point(8, 0);
        splitLeft.Name = "splitLeft";
        splitLeft.Orientation = Orientation.Horizontal;
        splitLeft.Panel1.Controls.Add(gbBoards);
        splitLeft.Panel2.Controls.Add(gbChannels);
        splitLeft.Size = new Size(728, 592);
        splitLeft.SplitterDistance = 170;
        splitLeft.TabIndex = 0;

        // gbBoards
        gbBoards.Controls.Add(dgvBoards);
        gbBoards.Dock = DockStyle.Fill;
        gbBoards.Location = new Point(0, 0);
        gbBoards.Name = "gbBoards";
        gbBoards.Padding = new Padding(8, 4, 8, 8);
        gbBoards.Size = new Size(728, 170);
        gbBoards.TabIndex = 0;
        gbBoards.TabStop = false;
        gbBoards.Text = "Boards";

        // dgvBoards
        dgvBoards.AllowUserToAddRows = false;
        dgvBoards.AllowUserToDeleteRows = false;
        dgvBoards.AllowUserToResizeRows = false;
        dgvBoards.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvBoards.Columns.AddRange(new DataGridViewColumn[] { colBoard, colBoardType, colBoardAddress, colBoardStatus });
        dgvBoards.Dock = DockStyle.Fill;
        dgvBoards.Location = new Point(8, 20);
        dgvBoards.MultiSelect = false;
        dgvBoards.Name = "dgvBoards";
        dgvBoards.RowHeadersVisible = false;
        dgvBoards.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvBoards.Size = new Size(712, 142);
        dgvBoards.TabIndex = 0;
        dgvBoards.CellEndEdit += dgvBoards_CellEndEdit;
        dgvBoards.CurrentCellChanged += dgvBoards_CurrentCellChanged;

        SetupColumn(colBoard, "colBoard", "Board", 70);
        SetupColumn(colBoardType, "colBoardType", "Type", 0);
        colBoardAddress.HeaderText = "Modbus address";
        colBoardAddress.Name = "colBoardAddress";
        colBoardAddress.SortMode = DataGridViewColumnSortMode.NotSortable;
        colBoardAddress.Width = 100;
        SetupColumn(colBoardStatus, "colBoardStatus", "Status", 170);

        // gbChannels
        gbChannels.Controls.Add(dgvChannels);
        gbChannels.Dock = DockStyle.Fill;
        gbChannels.Location = new Point(0, 0);
        gbChannels.Name = "gbChannels";
        gbChannels.Padding = new Padding(8, 4, 8, 8);
        gbChannels.Size = new Size(728, 418);
        gbChannels.TabIndex = 0;
        gbChannels.TabStop = false;
        gbChannels.Text = "Channels";

        // dgvChannels
        dgvChannels.AllowUserToAddRows = false;
        dgvChannels.AllowUserToDeleteRows = false;
        dgvChannels.AllowUserToResizeRows = false;
        dgvChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvChannels.Columns.AddRange(new DataGridViewColumn[] { colChannel, colChannelName, colChannelPin, colChannelAlarmOn, colChannelFilter, colChannelOnlyMotor, colChannelShutdown, colChannelReduce, colChannelState });
        dgvChannels.Dock = DockStyle.Fill;
        dgvChannels.Location = new Point(8, 20);
        dgvChannels.MultiSelect = false;
        dgvChannels.Name = "dgvChannels";
        dgvChannels.ReadOnly = true;
        dgvChannels.RowHeadersVisible = false;
        dgvChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvChannels.Size = new Size(712, 390);
        dgvChannels.TabIndex = 0;
        dgvChannels.CurrentCellChanged += dgvChannels_CurrentCellChanged;

        SetupColumn(colChannel, "colChannel", "Ch.", 44);
        SetupColumn(colChannelName, "colChannelName", "Name", 0);
        SetupColumn(colChannelPin, "colChannelPin", "Input", 50);
        SetupColumn(colChannelAlarmOn, "colChannelAlarmOn", "Alarm when", 110);
        SetupColumn(colChannelFilter, "colChannelFilter", "Filter (s)", 62);
        SetupColumn(colChannelOnlyMotor, "colChannelOnlyMotor", "Only engine on", 84);
        SetupColumn(colChannelShutdown, "colChannelShutdown", "Shuts down", 58);
        SetupColumn(colChannelReduce, "colChannelReduce", "Reduces", 62);
        SetupColumn(colChannelState, "colChannelState", "State", 130);

        // pnlRight
        pnlRight.AutoScroll = true;
        pnlRight.Controls.Add(gbChannelDetail);
        pnlRight.Controls.Add(gbBoardDetail);
        pnlRight.Dock = DockStyle.Fill;
        pnlRight.Location = new Point(4, 0);
        pnlRight.Name = "pnlRight";
        pnlRight.Size = new Size(424, 592);
        pnlRight.TabIndex = 0;

        // gbChannelDetail
        gbChannelDetail.Controls.Add(tblChannel);
        gbChannelDetail.Dock = DockStyle.Fill;
        gbChannelDetail.Location = new Point(0, 0);
        gbChannelDetail.Name = "gbChannelDetail";
        gbChannelDetail.Padding = new Padding(10, 4, 10, 8);
        gbChannelDetail.Size = new Size(404, 380);
        gbChannelDetail.TabIndex = 0;
        gbChannelDetail.TabStop = false;
        gbChannelDetail.Text = "Channel";

        // tblChannel
        tblChannel.AutoSize = true;
        tblChannel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        tblChannel.ColumnCount = 2;
        tblChannel.ColumnStyles.Add(new ColumnStyle());
        tblChannel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tblChannel.Controls.Add(lblChannelTitle, 0, 0);
        tblChannel.SetColumnSpan(lblChannelTitle, 2);
        tblChannel.Controls.Add(capName, 0, 1);
        tblChannel.Controls.Add(txtChannelName, 1, 1);
        tblChannel.Controls.Add(capInput, 0, 2);
        tblChannel.Controls.Add(valInput, 1, 2);
        tblChannel.Controls.Add(capAlarmOn, 0, 3);
        tblChannel.Controls.Add(valAlarmOn, 1, 3);
        tblChannel.Controls.Add(capFilter, 0, 4);
        tblChannel.Controls.Add(valFilter, 1, 4);
        tblChannel.Controls.Add(capOnlyMotor, 0, 5);
        tblChannel.Controls.Add(valOnlyMotor, 1, 5);
        tblChannel.Controls.Add(capShutdown, 0, 6);
        tblChannel.Controls.Add(valShutdown, 1, 6);
        tblChannel.Controls.Add(capReduce, 0, 7);
        tblChannel.Controls.Add(valReduce, 1, 7);
        tblChannel.Controls.Add(capState, 0, 8);
        tblChannel.Controls.Add(valState, 1, 8);
        tblChannel.Controls.Add(capTimer, 0, 9);
        tblChannel.Controls.Add(valTimer, 1, 9);
        tblChannel.Controls.Add(lblChannelNote, 0, 10);
        tblChannel.SetColumnSpan(lblChannelNote, 2);
        tblChannel.Dock = DockStyle.Top;
        tblChannel.Location = new Point(10, 20);
        tblChannel.Name = "tblChannel";
        tblChannel.RowCount = 11;
        for (int i = 0; i < 11; i++)
            tblChannel.RowStyles.Add(new RowStyle());
        tblChannel.Size = new Size(384, 250);
        tblChannel.TabIndex = 0;

        lblChannelTitle.AutoSize = true;
        lblChannelTitle.Dock = DockStyle.Fill;
        lblChannelTitle.Font = new Font("Segoe UI Semibold", 11.25F, FontStyle.Bold);
        lblChannelTitle.Margin = new Padding(3, 4, 3, 8);
        lblChannelTitle.Name = "lblChannelTitle";
        lblChannelTitle.Size = new Size(378, 20);
        lblChannelTitle.TabIndex = 0;
        lblChannelTitle.Text = "Board 1 · Channel 0";

        SetupCaption(capName, "capName", 1, "Name:");

        txtChannelName.Dock = DockStyle.Fill;
        txtChannelName.MaxLength = 32;
        txtChannelName.Name = "txtChannelName";
        txtChannelName.Size = new Size(250, 23);
        txtChannelName.TabIndex = 2;
        txtChannelName.TextChanged += txtChannelName_TextChanged;
        txtChannelName.Validated += txtChannelName_Validated;

        SetupCaption(capInput, "capInput", 3, "Input pin:");
        SetupValue(valInput, "valInput", 4);
        SetupCaption(capAlarmOn, "capAlarmOn", 5, "Alarm when:");
        SetupValue(valAlarmOn, "valAlarmOn", 6);
        SetupCaption(capFilter, "capFilter", 7, "Filter time:");
        SetupValue(valFilter, "valFilter", 8);
        SetupCaption(capOnlyMotor, "capOnlyMotor", 9, "Only with engine running:");
        SetupValue(valOnlyMotor, "valOnlyMotor", 10);
        SetupCaption(capShutdown, "capShutdown", 11, "Shuts the engine down:");
        SetupValue(valShutdown, "valShutdown", 12);
        SetupCaption(capReduce, "capReduce", 13, "Reduces speed:");
        SetupValue(valReduce, "valReduce", 14);
        SetupCaption(capState, "capState", 15, "State:");
        SetupValue(valState, "valState", 16);
        SetupCaption(capTimer, "capTimer", 17, "Filter timer:");
        SetupValue(valTimer, "valTimer", 18);

        lblChannelNote.AutoSize = true;
        lblChannelNote.Margin = new Padding(3, 8, 3, 3);
        lblChannelNote.MaximumSize = new Size(398, 0);
        lblChannelNote.Name = "lblChannelNote";
        lblChannelNote.Size = new Size(0, 15);
        lblChannelNote.TabIndex = 19;

        // gbBoardDetail
        gbBoardDetail.Controls.Add(tblBoard);
        gbBoardDetail.Dock = DockStyle.Bottom;
        gbBoardDetail.Location = new Point(0, 0);
        gbBoardDetail.Name = "gbBoardDetail";
        gbBoardDetail.Padding = new Padding(10, 4, 10, 8);
        gbBoardDetail.Size = new Size(404, 225);
        gbBoardDetail.TabIndex = 1;
        gbBoardDetail.TabStop = false;
        gbBoardDetail.Text = "Board";

        // tblBoard
        tblBoard.AutoSize = true;
        tblBoard.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        tblBoard.ColumnCount = 2;
        tblBoard.ColumnStyles.Add(new ColumnStyle());
        tblBoard.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tblBoard.Controls.Add(capBoardKind, 0, 0);
        tblBoard.Controls.Add(valBoardKind, 1, 0);
        tblBoard.Controls.Add(capBoardAddress, 0, 1);
        tblBoard.Controls.Add(valBoardAddress, 1, 1);
        tblBoard.Controls.Add(capBoardSolenoid, 0, 2);
        tblBoard.Controls.Add(valBoardSolenoid, 1, 2);
        tblBoard.Controls.Add(capBoardShutTimer, 0, 3);
        tblBoard.Controls.Add(valBoardShutTimer, 1, 3);
        tblBoard.Controls.Add(capBoardOutputs, 0, 4);
        tblBoard.Controls.Add(valBoardOutputs, 1, 4);
        tblBoard.Controls.Add(capBoardRead, 0, 5);
        tblBoard.Controls.Add(valBoardRead, 1, 5);
        tblBoard.Controls.Add(lblBoardNote, 0, 6);
        tblBoard.SetColumnSpan(lblBoardNote, 2);
        tblBoard.Dock = DockStyle.Top;
        tblBoard.Location = new Point(10, 20);
        tblBoard.Name = "tblBoard";
        tblBoard.RowCount = 7;
        for (int i = 0; i < 7; i++)
            tblBoard.RowStyles.Add(new RowStyle());
        tblBoard.Size = new Size(384, 250);
        tblBoard.TabIndex = 0;

        SetupCaption(capBoardKind, "capBoardKind", 1, "Type:");
        SetupValue(valBoardKind, "valBoardKind", 2);
        SetupCaption(capBoardAddress, "capBoardAddress", 3, "Modbus address:");
        SetupValue(valBoardAddress, "valBoardAddress", 4);
        SetupCaption(capBoardSolenoid, "capBoardSolenoid", 5, "Shutdown solenoid time:");
        SetupValue(valBoardSolenoid, "valBoardSolenoid", 6);
        SetupCaption(capBoardShutTimer, "capBoardShutTimer", 7, "Solenoid time left:");
        SetupValue(valBoardShutTimer, "valBoardShutTimer", 8);
        SetupCaption(capBoardOutputs, "capBoardOutputs", 9, "Outputs:");
        SetupValue(valBoardOutputs, "valBoardOutputs", 10);
        SetupCaption(capBoardRead, "capBoardRead", 11, "Last read:");
        SetupValue(valBoardRead, "valBoardRead", 12);

        lblBoardNote.AutoSize = true;
        lblBoardNote.Margin = new Padding(3, 8, 3, 3);
        lblBoardNote.MaximumSize = new Size(398, 0);
        lblBoardNote.Name = "lblBoardNote";
        lblBoardNote.Size = new Size(0, 15);
        lblBoardNote.TabIndex = 13;

        // tmrAuto
        tmrAuto.Interval = 2000;
        tmrAuto.Tick += tmrAuto_Tick;

        // frmLegacyAcdc
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1180, 720);
        Controls.Add(splitMain);
        Controls.Add(pnlTop);
        Controls.Add(statusStrip1);
        Controls.Add(menuStrip1);
        MainMenuStrip = menuStrip1;
        MinimumSize = new Size(900, 560);
        Name = "frmLegacyAcdc";
        Text = "Velmenix ACDC Piscator (legacy)";
        tblBoard.ResumeLayout(false);
        tblBoard.PerformLayout();
        gbBoardDetail.ResumeLayout(false);
        tblChannel.ResumeLayout(false);
        tblChannel.PerformLayout();
        gbChannelDetail.ResumeLayout(false);
        pnlRight.ResumeLayout(false);
        ((ISupportInitialize)dgvChannels).EndInit();
        gbChannels.ResumeLayout(false);
        ((ISupportInitialize)dgvBoards).EndInit();
        gbBoards.ResumeLayout(false);
        splitLeft.Panel1.ResumeLayout(false);
        splitLeft.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitLeft).EndInit();
        splitLeft.ResumeLayout(false);
        splitMain.Panel1.ResumeLayout(false);
        splitMain.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitMain).EndInit();
        splitMain.ResumeLayout(false);
        pnlTop.ResumeLayout(false);
        statusStrip1.ResumeLayout(false);
        statusStrip1.PerformLayout();
        menuStrip1.ResumeLayout(false);
        menuStrip1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
