using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlarmaD6V4.Firmware;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;

namespace AlarmaD6V4.MainViewModelNS
{
    /// <summary>
    /// The board's live state for AlarmaLive: the firmware map's parameters, read from the device while the
    /// module is online (status on connect, the whole live set every round while live update is on).
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>The only board this model reads.</summary>
        public const ushort BID_ALARMA_D6 = 0x0D06;
        /* Function codes (Funcion_Activa) */
        public const int FUNC_GENERAL = 0;     /* Generador: RPM input and channels */
        public const int FUNC_INCENDIO = 1;    /* Incendio: fire panel and zones    */
        /// <summary>Most registers the device answers in one read.</summary>
        private const int MAX_CONTIGUOUS_REGISTERS = 19;

        private readonly IModbusCommunicator _communicator;
        private readonly SynchronizationContext? _uiContext;
        private CancellationTokenSource? _pollingCts;
        private bool _isOnline;
        private bool _liveUpdate;
        private bool _isPolling;
        /// <summary>The channel enablers (configuration) are read once per connection.</summary>
        private bool _configRead;

        public MainViewModel(IModbusCommunicator communicator)
        {
            _uiContext = SynchronizationContext.Current;
            _communicator = communicator;
            CurrentConfig = FirmwareCatalog.CreateModel(communicator.GetSID());
            // Nothing is known before the device answers: the live view shows dashes, not the map defaults.
            foreach (var p in CurrentConfig.Parameters) p.Value = null;
            _isOnline = communicator.GetConnectionStatus();
            if (_isOnline) _pollingCts = new CancellationTokenSource();
            RefreshInterval = Math.Max(100, communicator.GetRefreshInterval());
            _communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        public ConfigurationModel CurrentConfig { get; }

        public bool IsOnline
        {
            get => _isOnline;
            private set { _isOnline = value; OnPropertyChanged(nameof(IsOnline)); }
        }

        /// <summary>True when the connected board is an Alarma d6 V4; another board is never read.</summary>
        public bool IsAlarmaD6 => _communicator.GetBID() == BID_ALARMA_D6;

        public bool LiveUpdate
        {
            get => _liveUpdate;
            private set { _liveUpdate = value; OnPropertyChanged(nameof(LiveUpdate)); }
        }

        public int RefreshInterval { get; private set; }

        /// <summary>True once the status block was read on this connection.</summary>
        public bool HasDeviceStatus { get; private set; }

        private int? Raw(string name) => (int?)LiveValues.Num(CurrentConfig, name);

        /// <summary>The function the device runs (Funcion_Activa); Generador until the status was read.</summary>
        public int ActiveFunction => HasDeviceStatus ? (Raw("Funcion_Activa") ?? FUNC_GENERAL) : FUNC_GENERAL;
        /// <summary>The warning bits (Config_Errores); 0 until the status was read.</summary>
        public int DeviceWarnings => HasDeviceStatus ? (Raw("Config_Errores") ?? 0) : 0;

        /// <summary>Takes the refresh interval again, after the user changed the communication settings.</summary>
        public void UpdateRefreshInterval() => RefreshInterval = Math.Max(100, _communicator.GetRefreshInterval());

        private void OnConnectionStatusChanged(object? sender, bool isConnected)
        {
            // Raised on any thread: the token and flags change on the UI context only.
            Post(() =>
            {
                if (isConnected && (_pollingCts == null || _pollingCts.IsCancellationRequested))
                {
                    _pollingCts?.Dispose();
                    _pollingCts = new CancellationTokenSource();
                }
                if (!isConnected)
                {
                    _pollingCts?.Cancel();
                    HasDeviceStatus = false;
                    _configRead = false;
                    OnPropertyChanged(nameof(HasDeviceStatus));
                }
                IsOnline = isConnected;
                StartPolling();
            });
        }

        public async Task ConnectAsync()
        {
            // A fresh token before connecting, so the polling started by the connection event can read.
            _pollingCts = new CancellationTokenSource();
            await _communicator.ConnectAsync();
        }

        public async Task DisconnectAsync()
        {
            _pollingCts?.Cancel();
            await _communicator.DisconnectAsync();
        }

        public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

        public void SetLiveUpdateStatus(bool isLive)
        {
            LiveUpdate = isLive;
            StartPolling();
        }

        /// <summary>Reads the live set every <see cref="RefreshInterval"/> while online with live update on.</summary>
        private async void StartPolling()
        {
            if (_isPolling) return;
            _isPolling = true;
            try
            {
                while (IsOnline && LiveUpdate && IsAlarmaD6 && _pollingCts is { IsCancellationRequested: false } cts)
                {
                    try
                    {
                        await ReadLiveParametersAsync(cts.Token);
                        await Task.Delay(RefreshInterval, cts.Token);
                    }
                    catch (OperationCanceledException) { }
                    // A failed round is retried on the next one; losing the link ends the loop.
                    catch (Exception) { await Task.Delay(RefreshInterval); }
                }
            }
            finally
            {
                _isPolling = false;
            }
        }

        /// <summary>The status block (and, once per connection, the channel enablers).</summary>
        public async Task ReadStatusAsync(CancellationToken token)
        {
            var toRead = InCategory("Status");
            if (!_configRead) toRead.AddRange(InCategory("Config"));
            await ReadParameterBlocksAsync(toRead, token);
            _configRead = true;
            HasDeviceStatus = true;
            OnPropertyChanged(nameof(HasDeviceStatus));
        }

        /// <summary>The status, then the measurements of the active function and the channel (zone) states.</summary>
        public async Task ReadLiveParametersAsync(CancellationToken token)
        {
            await ReadStatusAsync(token);
            // Another function code reads the status block only.
            string? block = ActiveFunction switch { FUNC_GENERAL => "Generador", FUNC_INCENDIO => "Incendio", _ => null };
            if (block == null) return;
            await ReadParameterBlocksAsync(InCategory(block).Concat(InCategory("Canales")).ToList(), token);
        }

        private List<Parameter> InCategory(string category) =>
            CurrentConfig.Parameters.Where(p => p.Category == category).ToList();

        /// <summary>Reads the parameters in blocks of address-contiguous registers, at most 19 per read.</summary>
        private async Task ReadParameterBlocksAsync(List<Parameter> parameters, CancellationToken token)
        {
            var ordered = parameters.OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();
            for (int i = 0; i < ordered.Count;)
            {
                token.ThrowIfCancellationRequested();
                ushort start = ordered[i].ModbusHoldingRegisterAddress;
                int j = i + 1;
                while (j < ordered.Count && ordered[j].ModbusHoldingRegisterAddress == start + (j - i) && j - i < MAX_CONTIGUOUS_REGISTERS) j++;
                var data = await _communicator.SafeMBM_ReadHoldingRegistersAsync(start, (ushort)(j - i), token);
                // A short or missing reply fails the round rather than leaving the block half updated.
                if (data == null || data.Length < j - i) throw new IOException(string.Format(Strings.ReadBlockFailed, start));
                for (int k = i; k < j; k++)
                    ordered[k].Value = ordered[k].DataType == "byte" ? (object)(byte)(data[k - i] & 0xFF) : data[k - i];
                i = j;
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged(string propertyName) =>
            Post(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));

        private void Post(Action action)
        {
            if (_uiContext != null) _uiContext.Post(_ => action(), null);
            else action();
        }

        public void Dispose()
        {
            // Cancelled first, so a round in progress stops at its next read.
            _pollingCts?.Cancel();
            _communicator.ConnectionStatusChanged -= OnConnectionStatusChanged;
        }
    }
}
