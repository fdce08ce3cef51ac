/*
 * Bridges a configuration UI and a Modbus device: it holds the current configuration loaded from
 * persistence, tracks connection state, and reads or writes parameters as blocks of contiguous
 * holding registers. A timer-driven poll refreshes a chosen list of live parameters, but only
 * while the device is online and live update is on. Connection events, connect and disconnect
 * calls, and the live-update switch each re-evaluate that rule through a single helper. A
 * cancellation token source shared by these paths stops in-flight reads and keeps the timer from
 * rescheduling. Property-change notifications are posted to the UI synchronization context
 * captured at construction.
 */
using EvtenexConf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace BufferASConfig
{
    /// <summary>
    /// Must be constructed on the UI thread, because the current synchronization context captured
    /// in the constructor is where both notifications and connection callbacks are run.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly IConfigPersistenceService _persistenceService;
        private readonly IModbusCommunicator _communicator;
        private readonly IKUIService _uiService;
        private readonly SynchronizationContext _uiContext;

        /// <summary>
        /// Falls back to CancellationToken.None when no token source exists yet, for example when
        /// the device was offline at construction and no connect has happened.
        /// </summary>
        public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

        private ConfigurationModel _configModel;
        public ConfigurationModel CurrentConfig
        {
            get => _configModel;
            set
            {
                _configModel = value;
                OnPropertyChanged(nameof(CurrentConfig));
            }
        }

        private readonly Timer _statusPollingTimer;
        private bool _isPolling = false;
        /// <summary>
        /// Shared by connect, disconnect, connection events, the poll handler and Dispose; once
        /// cancelled it is replaced only by a later connect or a reported reconnection.
        /// </summary>
        private CancellationTokenSource _pollingCts;

        private bool _isOnline = false;
        public bool IsOnline
        {
            get => _isOnline;
            private set
            {
                _isOnline = value;
                OnPropertyChanged(nameof(IsOnline));
            }
        }

        // LIVE_UPDATE state
        private bool _liveUpdate = false;
        public bool LiveUpdate
        {
            get => _liveUpdate;
            private set
            {
                _liveUpdate = value;
                OnPropertyChanged(nameof(LiveUpdate));
            }
        }

        // Runtime setting for the refresh interval
        private int _refreshInterval;
        public int RefreshInterval
        {
            get => _refreshInterval;
            private set
            {
                _refreshInterval = value;
                OnPropertyChanged(nameof(RefreshInterval));
            }
        }
        // List of parameters to be polled when LiveUpdate is enabled
        private List<Parameter> _liveParametersToUpdate = new List<Parameter>();



        /// <summary>
        /// A null communicator is accepted and leaves the model offline; the persistence service is
        /// used at once to load defaults, so it must not be null.
        /// </summary>
        public MainViewModel(IConfigPersistenceService persistenceService, IModbusCommunicator communicator, IKUIService uiService)
        {
            // If there is no synchronization context here, property changes and connection
            // callbacks are posted nowhere and are dropped.
            _uiContext = SynchronizationContext.Current;
            UiThreadHelper.SetContext(_uiContext);

            _persistenceService = persistenceService;
            _uiService = uiService;
            _communicator = communicator;

            if (_communicator != null)
            {
                _communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
                IsOnline = _communicator.GetConnectionStatus();

                if (IsOnline)
                {
                    // A token source is only prepared when the device is already connected;
                    // otherwise the first connect or reconnection event creates it.
                    _pollingCts = new CancellationTokenSource();
                }
            }
            else
            {
                IsOnline = false;
            }

            // The backing field starts at 0, so the first poll interval is always 500 ms until
            // SetRefreshrate is called.
            if (_refreshInterval < 100) _refreshInterval = 500;

            _statusPollingTimer = new Timer(RefreshInterval);
            _statusPollingTimer.Elapsed += OnStatusTimerElapsed;
            _statusPollingTimer.AutoReset = true;

            ResetConfigurationToDefaults();
            // LiveUpdate is false at this point, so this call leaves the timer stopped.
            UpdatePollingStatus();
        }

        /// <summary>
        /// Method to be called when the Settings button is clicked.
        /// </summary>
        public void OpenSettings()
        {
            _uiService?.ShowSettingsDialog();
        }

        /// <summary>
        /// Runs the update on the UI context so IsOnline, the token source and the timer are
        /// changed on one thread.
        /// </summary>
        private void OnConnectionStatusChanged(object sender, bool isConnected)
        {
            _uiContext?.Post(_ =>
            {
                if (isConnected)
                {
                    // Keeps a live token source as it is; only a missing or cancelled one is
                    // disposed and replaced, so a repeated connect event does not break an active
                    // poll.
                    if (_pollingCts == null || _pollingCts.IsCancellationRequested)
                    {
                        _pollingCts?.Dispose();
                        _pollingCts = new CancellationTokenSource();
                    }
                }
                else
                {
                    // Cancel polling on disconnection
                    _pollingCts?.Cancel();
                }

                IsOnline = isConnected;
                UpdatePollingStatus();
            }, null);
        }
        public async Task LoadConfigurationAsync(string filePath)
        {
            // The loaded configuration replaces the current one outright, so earlier edits and
            // live parameter values are lost.
            CurrentConfig = await _persistenceService.LoadAsync(filePath);
        }

        public async Task SaveConfigurationAsync(string filePath)
        {
            if (CurrentConfig != null)
            {
                await _persistenceService.SaveAsync(CurrentConfig, filePath);
            }
        }

        public void ResetConfigurationToDefaults()
        {
            // Also called from the constructor, so CurrentConfig is never null right after
            // construction unless the service returns null.
            CurrentConfig = _persistenceService.GetDefaultConfiguration();
        }

        /// <summary>
        /// A new token source is created before connecting so that polling started by the following
        /// status update has a token that is not cancelled.
        /// </summary>
        public async Task ConnectAsync()
        {
            // Attempt connection before triggering polling state change
            _pollingCts = new CancellationTokenSource();

            await _communicator.ConnectAsync();

            // Update online status and polling state
            IsOnline = _communicator.GetConnectionStatus();
            UpdatePollingStatus();
        }

        public async Task DisconnectAsync()
        {
            // Signal cancellation to any running polls first
            _pollingCts?.Cancel();

            // Update polling state immediately (stops the timer)
            UpdatePollingStatus();

            // Small wait to let in-flight I/O abort
            await Task.Delay(100);

            await _communicator.DisconnectAsync();

            // Update online status after disconnect
            IsOnline = _communicator.GetConnectionStatus();
            // Once the communicator reports offline, the timer is stopped; the poll handler also
            // declines to restart it because the token is cancelled.
            UpdatePollingStatus();
        }

        public void SetLiveUpdateStatus(bool isLive)
        {
            LiveUpdate = isLive;
            UpdatePollingStatus();
        }

        /// <summary>
        /// Takes a snapshot list, so later changes to the caller's sequence are not seen; a null
        /// argument throws from ToList.
        /// </summary>
        public void SetLiveParameters(IEnumerable<Parameter> parametersToPoll)
        {
            _liveParametersToUpdate = parametersToPoll.ToList();
        }

        /// <summary>
        /// Values below 100 ms are raised to 100, so SetRefreshrate(50) gives an interval of 100.
        /// </summary>
        public void SetRefreshrate(int refreshRate)
        {
            RefreshInterval = Math.Max(100, refreshRate);
            _statusPollingTimer.Interval = RefreshInterval;
        }

        /// <summary>
        /// The single place that decides whether the timer runs; every state change that matters
        /// calls it.
        /// </summary>
        private void UpdatePollingStatus()
        {
            // Polling only runs when connected AND live update is enabled
            if (IsOnline && LiveUpdate)
                _statusPollingTimer.Start();
            else
                _statusPollingTimer.Stop();
        }

        /// <summary>
        /// The busy flag plus stopping the timer keep two polls from overlapping when one read
        /// outlasts the interval. Every exception is swallowed here, because an async void handler
        /// has no caller to receive it.
        /// </summary>
        private async void OnStatusTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            if (_isPolling) return;

            try
            {
                _isPolling = true;
                _statusPollingTimer.Stop();

                // Poll live parameters only if connection is still active
                if (_pollingCts != null && !_pollingCts.IsCancellationRequested)
                    await ReadLiveParametersAsync(_pollingCts.Token, null);
            }
            catch (OperationCanceledException) { }
            catch (Exception) { }
            finally
            {
                _isPolling = false;

                // Only reschedule if still online, live update enabled and not cancelled
                if (IsOnline && LiveUpdate && _pollingCts != null && !_pollingCts.IsCancellationRequested)
                    _statusPollingTimer.Start();
            }
        }

        /// <summary>
        /// Reads only parameters not marked read-only, sorted by address so that adjacent registers
        /// can be merged into blocks. An empty list still reports 100 % progress.
        /// </summary>
        public async Task ReadAllFromDeviceAsync(CancellationToken token, IProgress<int>? progress)
        {
            token.ThrowIfCancellationRequested();

            if (!IsOnline || CurrentConfig == null) return;

            var parametersToRead = CurrentConfig.Parameters
                .Where(p => !p.IsReadOnly)
                .OrderBy(p => p.ModbusHoldingRegisterAddress)
                .ToList();

            if (parametersToRead.Count == 0)
            {
                progress?.Report(100);
                return;
            }

            await ReadParameterBlocksAsync(parametersToRead, token, progress);
        }

        /// <summary>
        /// Does nothing unless live update is on, the device is online and a live list has been
        /// set.
        /// </summary>
        public async Task ReadLiveParametersAsync(CancellationToken token, IProgress<int>? progress)
        {
            token.ThrowIfCancellationRequested();

            if (!LiveUpdate || !IsOnline || CurrentConfig == null)
                return;

            if (!_liveParametersToUpdate.Any())
                return;

            await ReadParameterBlocksAsync(_liveParametersToUpdate, token, progress);
        }

        /// <summary>
        /// Groups consecutive parameters whose addresses follow on without a gap into one read of
        /// at most 60 registers. Example: parameters at 10 (1 register), 11 (2) and 13 (1) give one
        /// read of 4 registers from address 10; a parameter at 20 starts a new block.
        /// </summary>
        private async Task ReadParameterBlocksAsync(List<Parameter> paramsToRead, CancellationToken token, IProgress<int>? progress)
        {
            int parametersProcessed = 0;
            var totalParameters = paramsToRead.Count;

            // The loop index is advanced to j at the end of each pass, not in the header, so every
            // parameter belongs to exactly one block.
            for (int i = 0; i < paramsToRead.Count;)
            {
                token.ThrowIfCancellationRequested();

                var currentBlock = new List<Parameter> { paramsToRead[i] };
                ushort startAddress = paramsToRead[i].ModbusHoldingRegisterAddress;
                ushort totalRegistersInBlock = paramsToRead[i].GetRegisterCount();
                int j = i + 1;

                while (j < paramsToRead.Count)
                {
                    var nextParam = paramsToRead[j];
                    ushort expectedNextAddress = (ushort)(startAddress + totalRegistersInBlock);

                    if (nextParam.ModbusHoldingRegisterAddress != expectedNextAddress || (totalRegistersInBlock + nextParam.GetRegisterCount()) > 60)
                        break;

                    currentBlock.Add(nextParam);
                    totalRegistersInBlock += nextParam.GetRegisterCount();
                    j++;
                }

                // The token is passed on, so a cancelled poll can abort during the read itself.
                var registers = await _communicator.SafeMBM_ReadHoldingRegistersAsync(startAddress, totalRegistersInBlock, token);

                // A short or missing response leaves that block's values unchanged, but its
                // parameters are still counted so progress can reach 100 %.
                if (registers != null && registers.Length >= totalRegistersInBlock)
                {
                    int registerIndex = 0;
                    foreach (var param in currentBlock)
                    {
                        var registerCount = param.GetRegisterCount();
                        // Slices the response in block order; registerIndex advances by each
                        // parameter's register count, so the values stay aligned with their
                        // addresses.
                        var dataForParam = registers.Skip(registerIndex).Take(registerCount).ToArray();
                        ParseParameterValue(param, dataForParam);
                        registerIndex += registerCount;
                        parametersProcessed++;
                    }
                }
                else
                {
                    parametersProcessed += currentBlock.Count;
                }

                if (progress != null && totalParameters > 0)
                {
                    int percentage = (parametersProcessed * 100) / totalParameters;
                    progress.Report(percentage);
                }
                i = j;
            }
        }

        /// <summary>
        /// Data types not listed leave Value unchanged; "byte" keeps only the low 8 bits, so a
        /// register holding 0x1234 gives 0x34.
        /// </summary>
        private static void ParseParameterValue(Parameter param, ushort[] data)
        {
            if (data == null || data.Length < param.GetRegisterCount()) return;
            switch (param.DataType)
            {
                case "bool": param.Value = (data[0] != 0); break;
                case "byte": param.Value = (byte)(data[0] & 0xFF); break;
                case "ushort": param.Value = data[0]; break;
                case "string":
                    // Bytes come out in BitConverter order, which on little-endian machines is low
                    // byte first, the same layout GetParameterData writes; trailing NUL padding is
                    // trimmed.
                    var bytes = data.SelectMany(BitConverter.GetBytes).ToArray();
                    param.Value = Encoding.ASCII.GetString(bytes).TrimEnd('\0');
                    break;
            }
        }
        /// <summary>
        /// Returns false when offline or on the first failed block write; blocks written before the
        /// failure stay on the device.
        /// </summary>
        public async Task<bool> WriteAllToDeviceAsync(CancellationToken token, IProgress<int>? progress)
        {
            token.ThrowIfCancellationRequested();

            if (!IsOnline || CurrentConfig == null) return false;

            var parametersToWrite = CurrentConfig.Parameters
                .Where(p => !p.IsReadOnly)
                .OrderBy(p => p.ModbusHoldingRegisterAddress)
                .ToList();

            int parametersProcessed = 0;
            var totalParameters = parametersToWrite.Count;
            for (int i = 0; i < parametersToWrite.Count;)
            {
                var firstParam = parametersToWrite[i];
                var block = new List<ushort>();
                ushort startAddress = firstParam.ModbusHoldingRegisterAddress;
                ushort totalRegisters = 0;
                int j;

                for (j = i; j < parametersToWrite.Count;)
                {
                    var param = parametersToWrite[j];
                    ushort expectedAddress = (ushort)(startAddress + totalRegisters);
                    var paramData = GetParameterData(param);
                    // The j > i test always admits the first parameter, so a block can exceed 60
                    // registers only when a single parameter alone does.
                    if (j > i && (param.ModbusHoldingRegisterAddress != expectedAddress || (totalRegisters + paramData.Length) > 60))
                    {
                        break;
                    }
                    block.AddRange(paramData);
                    totalRegisters += (ushort)paramData.Length;
                    j++;
                    // Counts each parameter as soon as it is encoded, so progress moves ahead of
                    // the actual write of its block.
                    parametersProcessed++;
                }

                // A block is empty when its parameters encode to no registers; nothing is written
                // for it.
                if (block.Any())
                {
                    if (!await _communicator.SafeMBM_WriteMultipleRegistersAsync(startAddress, block.ToArray(), token)) return false;
                    // A small delay between write blocks can increase reliability on some devices
                    await Task.Delay(50);
                }

                if (progress != null && totalParameters > 0)
                {
                    int percentage = (parametersProcessed * 100) / totalParameters;
                    progress.Report(percentage);
                }
                i = j;
            }
            return true;
        }
        /// <summary>
        /// Encodes a value as registers: bool and byte take one register each (true becomes 1), and
        /// unknown types give no registers.
        /// </summary>
        private static ushort[] GetParameterData(Parameter param)
        {
            switch (param.DataType)
            {
                case "bool": return new ushort[] { Convert.ToUInt16(param.Value) };
                case "byte": return new ushort[] { Convert.ToByte(param.Value) };
                case "ushort": return new ushort[] { Convert.ToUInt16(param.Value) };
                case "string":
                    {
                        string s = (param.Value as string) ?? "";
                        // The register count comes from MaxLength rather than the text. Example:
                        // MaxLength 5 gives 3 registers; "AB" is padded with NULs to 6 characters,
                        // and longer text is cut to 6.
                        int byteLength = param.MaxLength ?? 0;
                        if (byteLength <= 0) return Array.Empty<ushort>();
                        int regCount = (byteLength + 1) / 2;
                        string padded = s.PadRight(regCount * 2, '\0');
                        var bytes = Encoding.ASCII.GetBytes(padded.Substring(0, regCount * 2));
                        var regs = new ushort[regCount];
                        // Packs the even byte into the low half and the odd byte into the high
                        // half of each register.
                        for (int i = 0; i < regCount; i++) regs[i] = (ushort)(bytes[i * 2] | (bytes[i * 2 + 1] << 8));
                        return regs;
                    }
                default: return Array.Empty<ushort>();
            }
        }

        /// <summary>
        /// Throws rather than returning false when offline; otherwise writes the fixed value to
        /// holding register 0 and returns the communicator's result.
        /// </summary>
        public async Task<bool> SaveConfigurationToDeviceEepromAsync(CancellationToken token)
        {
            if (!IsOnline) throw new InvalidOperationException(Strings.OfflineCommandError);
            ushort magicWord = (ushort)0x1234;
            ushort saveAddress = 0;
            return await _communicator.SafeMBM_WriteSingleRegisterAsync(saveAddress, magicWord, token);
        }

        /// <summary>
        /// Reads four input-register ranges in turn and joins them into one 36-element array:
        /// registers 20, 30 and 40 (10 each) fill indexes 0–29, and register 50 (6) fills 30–35.
        /// Any failed read makes the whole result null.
        /// </summary>
        public async Task<ushort[]> ReadCountersAsync(CancellationToken token)
        {
            if (!IsOnline) return null;

            var success = await _communicator.SafeMBM_ReadInputRegistersAsync(20, 10, token);
            var fail = await _communicator.SafeMBM_ReadInputRegistersAsync(30, 10, token);
            var i2c = await _communicator.SafeMBM_ReadInputRegistersAsync(40, 10, token);
            var errors = await _communicator.SafeMBM_ReadInputRegistersAsync(50, 6, token);

            if (success == null || fail == null || i2c == null || errors == null)
                return null;

            var counters = new ushort[36];
            Array.Copy(success, 0, counters, 0, 10);
            Array.Copy(fail, 0, counters, 10, 10);
            Array.Copy(i2c, 0, counters, 20, 10);
            Array.Copy(errors, 0, counters, 30, 6);

            return counters;
        }
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Always posts instead of raising directly, so handlers run later on the UI thread even
        /// when the change happened on a timer thread.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            _uiContext?.Post(_ =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }, null);
        }

        /// <summary>
        /// Cancels before disposing the token source so running reads see the cancellation, then
        /// stops the timer and unsubscribes so no callback reaches this object afterwards.
        /// </summary>
        public void Dispose()
        {
            _pollingCts?.Cancel();
            _pollingCts?.Dispose();
            _pollingCts = null;

            _statusPollingTimer?.Stop();
            _statusPollingTimer?.Dispose();

            if (_communicator != null)
            {
                _communicator.ConnectionStatusChanged -= OnConnectionStatusChanged;
            }
        }
    }
}
