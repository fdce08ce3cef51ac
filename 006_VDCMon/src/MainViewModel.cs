/*
 * Keeps a configuration of device parameters and moves their values to and from a Modbus device as
 * blocks of holding registers. The constructor subscribes to the communicator's connection events
 * and loads the default configuration. It also builds a timer that stays stopped until the view
 * model is both online and live updating. Connection events and property notifications are posted
 * to the synchronization context captured at construction. A cancellation token source created on
 * connect and cancelled on disconnect gates every timer cycle. Each cycle reads the read-only
 * parameters in address-ordered blocks and decodes them into Parameter.Value. Writes encode the
 * writable parameters back into registers with the same word and byte order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvtenexConf.Core;
using System.Timers;

namespace VDCMon
{
    public class MainViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly IConfigPersistenceService _persistenceService;
        private readonly IModbusCommunicator _communicator;
        private readonly IKUIService _uiService;
        /// <summary>
        /// Captured once in the constructor; every PropertyChanged raise and every
        /// connection-status update goes through Post on it, so they only run when a context
        /// existed at construction.
        /// </summary>
        private readonly SynchronizationContext? _uiContext;
        private ConfigurationModel _configModel;
        /// <summary>
        /// Elapsed is raised on a thread-pool thread because no SynchronizingObject is set; the
        /// handler stops the timer while it reads, so AutoReset only matters for the restart it
        /// does itself.
        /// </summary>
        private readonly System.Timers.Timer _statusPollingTimer;
        // --- Polling and Connection Control ---
        // VM internal control
        private bool _isPolling;
        /// <summary>
        /// Replaced with a fresh source on connect and cancelled on disconnect; a timer cycle reads
        /// only while this is non-null and not cancelled.
        /// </summary>
        private CancellationTokenSource? _pollingCts;
        /// <summary>
        /// With no source this gives CancellationToken.None, which never cancels, so callers
        /// holding it cannot be stopped by a disconnect.
        /// </summary>
        public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

        // UI-bound properties
        public ConfigurationModel CurrentConfig
        {
            get => _configModel;
            set
            {
                _configModel = value;
                OnPropertyChanged(nameof(CurrentConfig));
            }
        }

        private bool _isOnline;
        public bool IsOnline
        {
            get => _isOnline;
            private set
            {
                _isOnline = value;
                OnPropertyChanged(nameof(IsOnline));
            }
        }

        private bool _liveUpdate;
        public bool LiveUpdate
        {
            get => _liveUpdate;
            private set
            {
                _liveUpdate = value;
                OnPropertyChanged(nameof(LiveUpdate));
            }
        }
        public int RefreshInterval
        {
            get => _refreshInterval;
            private set
            {
                _refreshInterval = value;
                OnPropertyChanged(nameof(RefreshInterval));
            }
        }
        /// <summary>
        /// Default of 500 ms; the constructor and SetRefreshrate both clamp the interval to at
        /// least 100 ms.
        /// </summary>
        private int _refreshInterval = 500;
        public void OpenSettings()
        {
            _uiService?.ShowSettingsDialog();
        }
        public MainViewModel(IConfigPersistenceService persistenceService, IModbusCommunicator communicator, IKUIService uiService)
        {
            _uiContext = SynchronizationContext.Current;
            UiThreadHelper.SetContext(_uiContext);
            _persistenceService = persistenceService;
            _uiService = uiService;
            _communicator = communicator;
            if (_communicator != null)
            {
                // --- Event Subscription ---
                _communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
                // Update the local state to match the communicator's current state.
                IsOnline = _communicator.GetConnectionStatus();
                // Already connected at construction, so a live source is needed here, or the timer
                // handler would find it null and skip every read.
                if (IsOnline) _pollingCts = new CancellationTokenSource();
            }
            else
            {
                IsOnline = false;
            }

            _refreshInterval = Math.Max(100, _refreshInterval);
            _statusPollingTimer = new System.Timers.Timer(_refreshInterval);
            _statusPollingTimer.Elapsed += OnStatusTimerElapsed;
            _statusPollingTimer.AutoReset = true;
            ResetConfigurationToDefaults();
            // LiveUpdate starts false, so this leaves the timer stopped until
            // SetLiveUpdateStatus(true) is called while online.
            UpdatePollingStatus();
        }

        
        private void OnConnectionStatusChanged(object? sender, bool isConnected)
        {
            // The work is posted so that swapping the token source and changing IsOnline happen on
            // the UI context, in order with the other posted work.
            _uiContext?.Post(_ =>
            {
                // An existing uncancelled source, such as the one ConnectAsync just made, is kept,
                // so tokens already handed out stay valid; only a missing or cancelled one is
                // replaced.
                if (isConnected && (_pollingCts == null || _pollingCts.IsCancellationRequested))
                {
                    _pollingCts?.Dispose();
                    _pollingCts = new CancellationTokenSource();
                }
                else if (!isConnected)
                {
                    // The cancelled source stays in place until the next connect, which makes any
                    // running or later timer cycle skip its read and not restart the timer.
                    _pollingCts?.Cancel();
                }

                IsOnline = isConnected;
                UpdatePollingStatus();
            }, null);
        }

        // --- Configuration Action Methods ---
        public async Task LoadConfigurationAsync(string filePath)
        {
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
            CurrentConfig = _persistenceService.GetDefaultConfiguration();
        }

        // --- Connection and Polling Methods ---
        public async Task ConnectAsync()
        {
            // A fresh source is made before connecting so that, when the connected event arrives,
            // the check in OnConnectionStatusChanged sees a live source and keeps it.
            _pollingCts = new CancellationTokenSource();
            await _communicator.ConnectAsync();
            // We don't set IsOnline here directly. We wait for the ConnectionStatusChanged event.
        }

        public async Task DisconnectAsync()
        {
            // Cancelling first means a timer cycle that fires during the delay below skips its
            // read and, in its finally block, does not restart the timer.
            _pollingCts?.Cancel();
            UpdatePollingStatus(); // Stop timer immediately

            // Give a moment for any in-flight polling operations to see the cancellation
            await Task.Delay(100);

            await _communicator.DisconnectAsync();
            // The event from the communicator will set IsOnline to false.
            // The CancellationTokenSource is replaced on the next ConnectAsync or disposed on Dispose.
        }

        /// <summary>
        /// Enables or disables live updates and updates the polling status accordingly.
        /// </summary>
        public void SetLiveUpdateStatus(bool isLive)
        {
            // Turning this off stops the timer; a cycle already running finishes, and its finally
            // block sees LiveUpdate false and leaves the timer stopped.
            LiveUpdate = isLive;
            UpdatePollingStatus();
        }
        private void UpdatePollingStatus()
        {
            // Only poll if we are online AND live update is enabled
            if (IsOnline && LiveUpdate)
            {
                _statusPollingTimer.Start();
            }
            else
            {
                _statusPollingTimer.Stop();
            }
        }
        /// <summary>
        /// Changes the polling rate from the viewmodel
        /// </summary>
        public void SetRefreshrate(int refreshRate)
        {
            // Values under 100 are raised to 100, e.g. 50 becomes 100 and 250 stays 250; the new
            // interval applies to the running timer as well.
            RefreshInterval = Math.Max(100, refreshRate);    
            _statusPollingTimer.Interval = RefreshInterval;
        }

        // --- Device Interaction Methods (Async Wrappers) ---

        private async void OnStatusTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            // Prevent concurrent polling cycles if one is still in progress.
            if (_isPolling) return;

            // The handler is async void, so every exception is caught here; letting one escape
            // would end up on the thread pool, not with any caller.
            try
            {
                _isPolling = true;
                _statusPollingTimer.Stop(); // Stop the timer while we work.
                if (_pollingCts != null && !_pollingCts.IsCancellationRequested)
                {
                    await ReadLiveParametersAsync(_pollingCts.Token);
                }
            }
            catch (OperationCanceledException) { /* Ignore, we are shutting down */ }
            catch (Exception) { /* Ignore, will be retried on next cycle */ }
            finally
            {
                _isPolling = false;
                // Restart the timer only if we are still online and polling is desired
                if (IsOnline && LiveUpdate && _pollingCts != null && !_pollingCts.IsCancellationRequested)
                {
                    _statusPollingTimer.Start();
                }
            }
        }
        public async Task ReadAllFromDeviceAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline || CurrentConfig == null) return;

            // Block read all parameters by grouping consecutive addresses
            var allParams = CurrentConfig.Parameters.OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();
            await ReadParameterBlocksAsync(allParams, token);
        }

        public async Task ReadLiveParametersAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // Checked again here because the timer can fire after live update was switched off or
            // the connection dropped.
            if (!LiveUpdate || !IsOnline || CurrentConfig == null) return;

            // Poll only read-only parameters
            var liveParams = CurrentConfig.Parameters.Where(p => p.IsReadOnly).OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();
            if (liveParams.Any())
            {
                await ReadParameterBlocksAsync(liveParams, token);
            }
        }

        /// <summary>
        /// Walks the sorted list and greedily merges parameters whose addresses follow on without
        /// gaps into one read of at most 100 registers. For example, parameters at 10, 11, 13 and
        /// 20 with register counts 1, 2, 1 and 1 give one read of 4 registers from 10, then one
        /// read of 1 register from 20.
        /// </summary>
        private async Task ReadParameterBlocksAsync(List<Parameter> paramsToRead, CancellationToken token)
        {
            for (int i = 0; i < paramsToRead.Count;)
            {
                token.ThrowIfCancellationRequested();

                var currentBlock = new List<Parameter> { paramsToRead[i] };
                ushort startAddress = paramsToRead[i].ModbusHoldingRegisterAddress;
                ushort totalRegistersInBlock = paramsToRead[i].GetRegisterCount();
                int j = i + 1;

                // Look ahead for consecutive parameters
                while (j < paramsToRead.Count)
                {
                    var nextParam = paramsToRead[j];
                    // The sum is cast back to ushort, so it wraps: a block ending at 65535 expects
                    // the next address to be 0.
                    ushort expectedNextAddress = (ushort)(startAddress + totalRegistersInBlock);

                    // The first parameter is always in the block whatever its size; the
                    // 100-register limit only decides whether later ones are added.
                    if (nextParam.ModbusHoldingRegisterAddress == expectedNextAddress && (totalRegistersInBlock + nextParam.GetRegisterCount()) <= 100)
                    {
                        currentBlock.Add(nextParam);
                        totalRegistersInBlock += nextParam.GetRegisterCount();
                        j++;
                    }
                    else
                    {
                        break; // Non-consecutive or block too large, break the chain
                    }
                }

                var data = await _communicator.SafeMBM_ReadHoldingRegistersAsync(startAddress, totalRegistersInBlock, token);
                // A null or short reply skips the whole block, so those parameters keep their
                // previous values and the loop moves on to the next block.
                if (data != null && data.Length >= totalRegistersInBlock)
                {
                    int dataOffset = 0;
                    foreach (var param in currentBlock)
                    {
                        ushort paramRegisters = param.GetRegisterCount();
                        // Each parameter takes its own registers at a running offset; in the block
                        // above the offsets are 0, 1 and 3.
                        var paramData = data.Skip(dataOffset).Take(paramRegisters).ToArray();
                        ParseParameterValue(param, paramData);
                        dataOffset += paramRegisters;
                    }
                }
                // j is always at least i + 1, so every pass moves forward and the loop ends.
                i = j; // Move index to the start of the next potential block
            }
        }

        private static void ParseParameterValue(Parameter param, ushort[] data)
        {
            // Data types other than the five handled below fall through the switch and leave Value
            // unchanged.
            if (data == null || data.Length < param.GetRegisterCount()) return;

            switch (param.DataType)
            {
                case "bool": param.Value = data[0] != 0; break;
                // Only the low 8 bits are kept, e.g. register 0x1234 gives byte 0x34.
                case "byte": param.Value = (byte)(data[0] & 0xFF); break;
                case "ushort": param.Value = data[0]; break;
                case "float":
                    // The first register is the low word, e.g. [0x0000, 0x3F80] gives bits
                    // 0x3F800000, which reads as 1.0f; GetBytes and ToSingle use the same byte
                    // order, so the bits carry over unchanged.
                    uint combined = ((uint)data[1] << 16) | data[0]; // Low word first
                    param.Value = BitConverter.ToSingle(BitConverter.GetBytes(combined), 0);
                    break;
                case "string":
                    // Each register becomes two bytes in machine order, low byte first on
                    // little-endian hosts, which matches the packing in GetParameterData; trailing
                    // NUL padding is trimmed off.
                    var bytes = data.SelectMany<ushort, byte>(BitConverter.GetBytes).ToArray();
                    param.Value = System.Text.Encoding.ASCII.GetString(bytes).TrimEnd('\0');
                    break;
            }
        }

        public async Task WriteAllToDeviceAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline || CurrentConfig == null) return;

            // Only writable parameters are sent, sorted by address so that consecutive ones can be
            // merged into one write.
            var parametersToWrite = CurrentConfig.Parameters.Where(p => !p.IsReadOnly).OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();

            for (int i = 0; i < parametersToWrite.Count;)
            {
                var firstParam = parametersToWrite[i];
                var blockData = new List<ushort>();
                ushort startAddress = firstParam.ModbusHoldingRegisterAddress;
                ushort registersInBlock = 0;
                int j = i;

                // Look ahead for consecutive parameters
                while (j < parametersToWrite.Count)
                {
                    var nextParam = parametersToWrite[j];
                    ushort expectedNextAddress = (ushort)(startAddress + registersInBlock);
                    // Conversion errors thrown here, such as a ushort value above 65535, propagate
                    // to the caller and stop any remaining writes.
                    var nextData = GetParameterData(nextParam);

                    // For the first parameter the address test is always true, since
                    // registersInBlock is still 0, and j == i lets it in even when it alone is
                    // over 100 registers.
                    if (nextParam.ModbusHoldingRegisterAddress == expectedNextAddress && (j == i || (registersInBlock + nextData.Length) <= 100))
                    {
                        blockData.AddRange(nextData);
                        registersInBlock += (ushort)nextData.Length;
                        j++;
                    }
                    else
                    {
                        break; // Non-consecutive or block too large
                    }
                }

                // The block is empty when its first parameter encodes to nothing, such as an
                // unknown type or a string with no MaxLength; that parameter is then skipped
                // without a write.
                if (blockData.Any())
                {
                    await _communicator.SafeMBM_WriteMultipleRegistersAsync(startAddress, blockData.ToArray(), token);
                    // Fixed pause between block writes; it is not passed the token, so a cancel
                    // only takes effect at the next write.
                    await Task.Delay(50);
                }

                i = j; // Move to the next parameter not yet processed
            }
        }

        private static ushort[] GetParameterData(Parameter param)
        {
            switch (param.DataType)
            {
                case "bool":
                    return new[] { Convert.ToUInt16(param.Value) };
                case "byte":
                    // Convert.ToByte throws OverflowException for values outside 0 to 255.
                    return new ushort[] { Convert.ToByte(param.Value) };
                case "ushort":
                    return new[] { Convert.ToUInt16(param.Value) };
                case "float":
                    float f = Convert.ToSingle(param.Value);
                    uint u = BitConverter.ToUInt32(BitConverter.GetBytes(f), 0);
                    // Low word first, mirroring ParseParameterValue, e.g. 1.0f gives [0x0000,
                    // 0x3F80].
                    return new[] { (ushort)(u & 0xFFFF), (ushort)(u >> 16) };
                case "string":
                    string s = param.Value as string ?? "";
                    int maxLength = param.MaxLength ?? 0;
                    if (maxLength <= 0) return Array.Empty<ushort>(); // Cannot write a string with zero length

                    // MaxLength is halved, rounding up, to get the register count. For example,
                    // MaxLength 5 gives 3 registers and 6
                    // bytes, and the string is padded with NULs or cut to exactly 6 characters.
                    int registerCount = (maxLength + 1) / 2;
                    // ASCII encoding turns characters outside 0 to 127 into '?', so each character
                    // is exactly one byte and the array length stays registerCount * 2.
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(s.PadRight(registerCount * 2, '\0').Substring(0, registerCount * 2));
                    ushort[] shorts = new ushort[registerCount];
                    // The first character goes in the low byte and the second in the high byte,
                    // e.g. "AB" gives 0x4241.
                    for (int i = 0; i < registerCount; i++) shorts[i] = (ushort)(bytes[i * 2] | (bytes[i * 2 + 1] << 8));
                    return shorts;
            }
            // An unknown data type gives no registers, which the write loop treats as contributing
            // nothing.
            return Array.Empty<ushort>();
        }

        /// <summary>
        /// Like the three coil methods after it, this writes true to a command coil from
        /// DeviceCommands and does not depend on CurrentConfig.
        /// </summary>
        public async Task SaveToEepromAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline) return;
            await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.SAVE_TO_EEPROM_COIL, true, token);
        }

        public async Task ReadFromEepromAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline) return;
            await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_CONFIG_FROM_EEPROM_COIL, true, token);
        }

        public async Task ReadFirmwareDefaultsAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline) return;
            await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_FIRMWARE_DEFAULTS_COIL, true, token);
        }

        public async Task AckAlarmsAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline) return;
            await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.ACK_ALARMS_COIL, true, token);
        }

        /// <summary>
        /// The reset is sent as a one-register write-multiple-registers request rather than a coil
        /// write.
        /// </summary>
        public async Task ResetDeviceAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline) return;
            // Software reset command (0xDEAD = 57005)
            await _communicator.SafeMBM_WriteMultipleRegistersAsync(DeviceCommands.RESET_DEVICE_REGISTER, new ushort[] { DeviceCommands.RESET_DEVICE_VALUE }, token);
        }
        // --- INotifyPropertyChanged Implementation ---
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Post is asynchronous, so listeners are notified after the setter returns, even when it
        /// already runs on the UI thread.
        /// </summary>
        protected virtual void OnPropertyChanged(string? propertyName)
        {
            _uiContext?.Post(_ => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)), null);
        }

        /// <summary>
        /// Cancelling before disposing lets in-flight reads see the cancellation. Unsubscribing
        /// keeps later connection events from reaching this instance. The communicator itself is
        /// left undisposed.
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
