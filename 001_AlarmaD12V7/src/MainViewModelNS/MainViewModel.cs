using EvtenexConf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Text;
using AlarmaD12V7.Firmware;
using AlarmaD12V7.Persistence;
using AlarmaD12V7.DeviceCommandsNS;

namespace AlarmaD12V7.MainViewModelNS
{
    /// <summary>Parameter the device rejected during a batch write.</summary>
    public sealed class WriteRejection
    {
        /// <summary>
        /// The parameter the device refused; set for every rejection, so never null once reported.
        /// </summary>
        public Parameter Parameter { get; init; } = null!;
        /// <summary>
        /// Modbus exception code from the device reply, e.g. 2 for an address or 3 for a value it
        /// does not accept.
        /// </summary>
        public byte ExceptionCode { get; init; }
    }

    /// <summary>
    /// Outcome of <see cref="MainViewModel.WriteAllToDeviceAsync"/>. A rejected block is rewritten parameter
    /// by parameter and the rejected ones reported here, without cancelling the whole write.
    /// </summary>
    public sealed class WriteReport
    {
        public int BlocksWritten { get; set; }
        public List<WriteRejection> Rejected { get; } = new();
    }

    public class MainViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly IConfigPersistenceService? _persistenceService;
        private readonly IModbusCommunicator? _communicator;
        private readonly IKUIService? _uiService;
        private readonly SynchronizationContext? _uiContext;

        private ConfigurationModel? _configModel;
        private ushort _firmwareSid;
        /// <summary>Firmware the configuration is built for. Follows the device SID once connected, unless the
        /// user picks a version explicitly.</summary>
        private string _targetId;
        private bool _targetChosenByUser;

        private readonly System.Timers.Timer _statusPollingTimer;
        private readonly System.Timers.Timer _keepAliveTimer;
        private bool _isPolling;
        /// <summary>
        /// Counter, not a flag: each exclusive operation increments it and decrements it in
        /// finally, so nested or overlapping operations keep polling paused until all finish.
        /// </summary>
        private int _exclusive;
        private CancellationTokenSource? _pollingCts;
        private bool _isOnline;
        private bool _liveUpdate;
        private int _refreshInterval;

        public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

        public ConfigurationModel? CurrentConfig
        {
            get => _configModel;
            set
            {
                _configModel = value;
                HasDeviceStatus = false;
                OnPropertyChanged(nameof(CurrentConfig));
            }
        }

        public ushort FirmwareSID
        {
            get => _firmwareSid;
            private set
            {
                _firmwareSid = value;
                OnPropertyChanged(nameof(FirmwareSID));
            }
        }

        /// <summary>Firmware the open configuration is built for; drives the model and every firmware-dependent minimum.</summary>
        public FirmwareVersionInfo TargetVersion => FirmwareCatalog.ById(_targetId) ?? FirmwareCatalog.Latest;

        /// <summary>Firmware whose SID the connected device reports, or null before connecting.</summary>
        public FirmwareVersionInfo? DetectedVersion =>
            _firmwareSid != 0 ? FirmwareCatalog.Resolve(_firmwareSid) : null;

        /// <summary>True when the target version is known and differs from the connected device, so the UI must warn.</summary>
        public bool IsTargetMismatch => IsOnline && _firmwareSid != 0 && !TargetVersion.MatchesSid(_firmwareSid);

        /// <summary>Outcome of the last migration; null until a configuration loads.</summary>
        public MigrationResult? LastMigration { get; private set; }

        /// <summary>Version declared by the last loaded file; null when loading produced no configuration yet.</summary>
        public string? LastLoadedFileVersion { get; private set; }

        public bool IsOnline
        {
            get => _isOnline;
            private set
            {
                _isOnline = value;
                OnPropertyChanged(nameof(IsOnline));
            }
        }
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

        public bool HasDeviceStatus { get; private set; }

        /// <summary>
        /// Null when there is no configuration, the name is not in the map, or the value is unset;
        /// callers supply their own fallback.
        /// </summary>
        private int? Raw(string name) => (int?)ParamCatalog.Raw(CurrentConfig?.GetParameter(name)?.Value);

        public int ConfiguredFunction => Raw("Funcion") ?? DeviceCommands.FUNC_GENERAL;
        /// <summary>Function the device is operating with right now; falls back to the configured one until read.</summary>
        public int ActiveFunction => HasDeviceStatus ? (Raw("Funcion_Activa") ?? ConfiguredFunction) : ConfiguredFunction;
        public int DeviceWarnings => HasDeviceStatus ? (Raw("Config_Errores") ?? 0) : 0;
        public bool IsInConfigMode => HasDeviceStatus && (Raw("Modo_Configuracion") ?? 0) != 0;

        public MainViewModel(IConfigPersistenceService? persistenceService, IModbusCommunicator? communicator,
                             IKUIService? uiService, ushort sid)
        {
            _uiContext = SynchronizationContext.Current;
            UiThreadHelper.SetContext(_uiContext);
            _persistenceService = persistenceService;
            _uiService = uiService;
            _communicator = communicator;
            _firmwareSid = sid;
            // Until a device is connected or the user picks a version, the target follows the SID
            // given at construction.
            _targetId = FirmwareCatalog.Resolve(sid).Id;

            if (communicator != null)
            {
                _communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
                IsOnline = _communicator.GetConnectionStatus();
                if (IsOnline) _pollingCts = new CancellationTokenSource();
                _refreshInterval = _communicator.GetRefreshInterval();
            }
            else
            {
                IsOnline = false;
            }

            // Any interval under 100 ms, including the 0 left when there is no communicator,
            // becomes 500 ms before the timer is built.
            if (_refreshInterval < 100) _refreshInterval = 500;
            _statusPollingTimer = new System.Timers.Timer(RefreshInterval);
            _statusPollingTimer.Elapsed += OnStatusTimerElapsed;
            _statusPollingTimer.AutoReset = true;

            _keepAliveTimer = new System.Timers.Timer(DeviceCommands.KEEP_ALIVE_INTERVAL_MS);
            _keepAliveTimer.Elapsed += OnKeepAliveTimerElapsed;
            _keepAliveTimer.AutoReset = true;

            ResetConfigurationToDefaults();
            UpdatePollingStatus();
        }

        public void OpenSettings() => _uiService?.ShowSettingsDialog();

        private void OnConnectionStatusChanged(object? sender, bool isConnected)
        {
            // The event can come from a communicator thread, so the token and flags change only on
            // the UI context.
            _uiContext.Post(_ =>
            {
                // A fresh token is made only when there is none or the old one is cancelled, so a
                // running poll keeps its token across repeated connect events.
                if (isConnected && (_pollingCts == null || _pollingCts.IsCancellationRequested))
                {
                    _pollingCts?.Dispose();
                    _pollingCts = new CancellationTokenSource();
                }
                if (!isConnected)
                {
                    _pollingCts?.Cancel();
                    HasDeviceStatus = false;
                }

                IsOnline = isConnected;
                UpdatePollingStatus();
            }, null);
        }

        public async Task LoadConfigurationAsync(string filePath)
        {
            /* Build the target model first so the file is migrated onto it: the declared version is kept in
             * LastLoadedFileVersion and the migration outcome in LastMigration. */
            var target = CreateModelForId(_targetId);
            // Cleared first so a missing or empty file leaves both null instead of showing the
            // previous file's data.
            LastMigration = null;
            LastLoadedFileVersion = null;
            // Only the file-based service can return the raw file; any other service simply gets
            // the empty target model.
            if (_persistenceService is JsonFilePersistenceService json)
            {
                var source = await json.LoadRawAsync(filePath);
                if (source != null)
                {
                    LastLoadedFileVersion = source.Version;
                    LastMigration = ConfigMigrationService.Migrate(source, target);
                }
            }
            // Assigned even when nothing loaded, so a failed load resets to defaults for the
            // target version.
            CurrentConfig = target;
        }

        public async Task SaveConfigurationAsync(string filePath)
        {
            if (CurrentConfig != null) await _persistenceService!.SaveAsync(CurrentConfig, filePath);
        }

        public void ResetConfigurationToDefaults() => CurrentConfig = CreateModelForId(_targetId);

        /// <summary>Model for the selected target: the catalog version's map when the persistence service is the
        /// file-based one; the injected default parameter set otherwise (e.g. in tests).</summary>
        private ConfigurationModel CreateModelForId(string firmwareId) =>
            _persistenceService is JsonFilePersistenceService json
                ? json.CreateConfiguration(firmwareId)
                : _persistenceService!.GetDefaultConfiguration();

        /// <summary>
        /// Selects the firmware version the configuration is built for and migrates the open one onto it.
        /// Subsequent saves use its map and the target no longer follows the connected device.
        /// </summary>
        public MigrationResult SelectFirmwareVersion(string firmwareId)
        {
            var target = FirmwareCatalog.ById(firmwareId) ?? FirmwareCatalog.Latest;
            var model = CreateModelForId(target.Id);
            // Migration runs before _targetId changes, so the old model is still the source if
            // CreateModelForId throws.
            var migration = CurrentConfig != null ? ConfigMigrationService.Migrate(CurrentConfig, model) : new MigrationResult();
            _targetId = target.Id;
            _targetChosenByUser = true;
            LastMigration = migration;
            CurrentConfig = model;     // also resets the device-status snapshot (function, warnings)
            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
            return migration;
        }

        /// <summary>
        /// Writes the parameters this firmware family has as defaults for <paramref name="function"/>
        /// (<see cref="ParamCatalog.FunctionDefaults"/>) into the loaded configuration.
        /// </summary>
        public void ApplyFunctionDefaults(int function)
        {
            foreach (var (name, value) in ParamCatalog.FunctionDefaults(function))
                ParamCatalog.SetRaw(CurrentConfig!.GetParameter(name), value);
        }

        public async Task ConnectAsync()
        {
            // A new token is made before connecting so polling started by the connection event has
            // a live token.
            _pollingCts = new CancellationTokenSource();
            await _communicator!.ConnectAsync();
            FirmwareSID = _communicator.GetSID();
            // The target follows the device only until SelectFirmwareVersion sets
            // _targetChosenByUser; after that the mismatch warning covers the difference.
            if (!_targetChosenByUser)
            {
                var detectedId = FirmwareCatalog.Resolve(FirmwareSID).Id;  // target follows the device
                if (detectedId != _targetId)
                {
                    var model = CreateModelForId(detectedId);
                    LastMigration = CurrentConfig != null ? ConfigMigrationService.Migrate(CurrentConfig, model) : new MigrationResult();
                    _targetId = detectedId;
                    CurrentConfig = model;
                }
            }
            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
        }

        public async Task DisconnectAsync()
        {
            // Cancelling first stops pending reads from starting while the link is closing; the
            // 100 ms delay gives an in-flight read time to end before disconnecting.
            _pollingCts?.Cancel();
            UpdatePollingStatus();
            await Task.Delay(100);
            await _communicator!.DisconnectAsync();
        }

        public void SetLiveUpdateStatus(bool isLive)
        {
            LiveUpdate = isLive;
            UpdatePollingStatus();
        }

        private void UpdatePollingStatus()
        {
            if (IsOnline && LiveUpdate)
                _statusPollingTimer.Start();
            else
                _statusPollingTimer.Stop();

            if (IsOnline) _keepAliveTimer.Start(); else _keepAliveTimer.Stop();
        }

        public void SetRefreshrate(int refreshRate)
        {
            // Clamped to at least 100 ms, e.g. a request for 20 becomes 100.
            RefreshInterval = Math.Max(100, refreshRate);
            _statusPollingTimer.Interval = RefreshInterval;
        }

        /// <summary>
        /// Polling is paused while _exclusive is non-zero, so restart and factory-default sequences
        /// own the link.
        /// </summary>
        private bool CanPoll => IsOnline && Volatile.Read(ref _exclusive) == 0 && _pollingCts is { IsCancellationRequested: false };

        private async void OnStatusTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            // Shared with the keep-alive handler so the two timers never read at once.
            if (_isPolling) return;
            try
            {
                _isPolling = true;
                // Stopped during the read so a slow read does not let elapsed events pile up; the
                // finally block re-arms it.
                _statusPollingTimer.Stop();
                if (CanPoll) await ReadLiveParametersAsync(_pollingCts!.Token);
            }
            catch (OperationCanceledException) { /* token fue cancelado, es normal, ignorar */ }
            catch (Exception) { }
            finally
            {
                _isPolling = false;
                /* Re-arm only while live polling is still wanted. */
                if (IsOnline && LiveUpdate && _pollingCts is { IsCancellationRequested: false })
                    _statusPollingTimer.Start();
            }
        }

        private async void OnKeepAliveTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            /* Reads status even when live update is off */
            if (_isPolling || LiveUpdate || !CanPoll) return;
            try
            {
                _isPolling = true;
                await ReadStatusAsync(_pollingCts!.Token);
            }
            catch (Exception) { }
            finally { _isPolling = false; }
        }

        public async Task ReadAllFromDeviceAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // Read-only parameters are status, refreshed separately by ReadStatusAsync.
            if (!IsOnline || CurrentConfig == null) return;

            /* Read only the parameters that can be changed by the user */
            var paramsToRead = CurrentConfig.Parameters
                .Where(p => !p.IsReadOnly)
                .OrderBy(p => p.ModbusHoldingRegisterAddress)
                .ToList();
            await ReadParameterBlocksAsync(paramsToRead, token);
            await ReadStatusAsync(token);
        }


        public async Task ReadStatusAsync(CancellationToken token)
        {
            await ReadParameterBlocksAsync(ParametersIn(DeviceCommands.STATUS_FIRST_REGISTER,
                                                        DeviceCommands.STATUS_LAST_REGISTER), token);
            // Set only after every status block read without throwing, so ActiveFunction and
            // warnings use device values only once read.
            HasDeviceStatus = true;
            OnPropertyChanged(nameof(HasDeviceStatus));
        }

        /// <summary>
        /// Re-reads the parameters whose value moves while the device runs: the status block and, depending on
        /// the active function, its measurements and the per-channel status. Configuration parameters are not
        /// re-read.
        /// </summary>
        public async Task ReadLiveParametersAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!LiveUpdate || !IsOnline || CurrentConfig == null) return;

            await ReadStatusAsync(token);

            var paramsToRead = new List<Parameter>();
            // Unknown function codes read the status block only.
            switch (ActiveFunction)
            {
                case DeviceCommands.FUNC_GENERAL:
                    /* General purpose, measurements and statistics per communication channel */
                    paramsToRead.AddRange(ParametersIn(550, 552));
                    paramsToRead.AddRange(ChannelStatusParameters());
                    break;
                case DeviceCommands.FUNC_INCENDIO:
                    /* Fire alarm, measurements and statistics per communication channel */
                    paramsToRead.AddRange(ParametersIn(250, 251));
                    paramsToRead.AddRange(ChannelStatusParameters());
                    break;
                case DeviceCommands.FUNC_REPETIDOR:
                    /* Repeater, channel statistics */
                    paramsToRead.AddRange(ParametersIn(350, 377));
                    break;
            }
            await ReadParameterBlocksAsync(paramsToRead, token);
        }

        private List<Parameter> ParametersIn(ushort first, ushort last) =>
            CurrentConfig!.Parameters
                .Where(p => p.ModbusHoldingRegisterAddress >= first && p.ModbusHoldingRegisterAddress <= last)
                .OrderBy(p => p.ModbusHoldingRegisterAddress)
                .ToList();

        /// <summary>Channel status/statistics parameters of the 12 blocks (100 registers each, from 1700).
        /// The configuration parameters of each channel are not re-read.</summary>
        private IEnumerable<Parameter> ChannelStatusParameters()
        {
            for (var channel = 0; channel < ParamCatalog.NUM_CHANNELS; channel++)
            {
                // Channel n starts at 1700 + 100*n, so channel 3 reads status registers 2017 to
                // 2021.
                var baseAddress = (ushort)(1700 + 100 * channel);
                foreach (var p in ParametersIn((ushort)(baseAddress + 17), (ushort)(baseAddress + 21)))
                    yield return p;
            }
        }

        private async Task ReadParameterBlocksAsync(List<Parameter> paramsToRead, CancellationToken token)
        {
            foreach (var block in ContiguousBlocks(paramsToRead))
            {
                token.ThrowIfCancellationRequested();

                ushort startAddress = block[0].ModbusHoldingRegisterAddress;
                // Multi-register types count more than one, e.g. a float and a ushort give 3
                // registers.
                ushort totalRegistersInBlock = (ushort)block.Sum(p => p.GetRegisterCount());

                if (!IsOnline)
                    throw new IOException(Strings.OfflineReadError);

                var data = await _communicator!.SafeMBM_ReadHoldingRegistersAsync(startAddress, totalRegistersInBlock, token);

                // A short or null reply fails the whole read rather than leaving parameters half
                // updated.
                if (data == null || data.Length < totalRegistersInBlock)
                    throw new IOException(string.Format(Strings.ReadBlockFailed, startAddress));

                int dataIndex = 0;
                foreach (var param in block)
                {
                    ushort regCount = param.GetRegisterCount();
                    var paramData = data.Skip(dataIndex).Take(regCount).ToArray();
                    ParseParameterValue(param, paramData);
                    dataIndex += regCount;
                }
            }
        }

        /// <summary>
        /// Splits the parameters (ordered by address) into blocks of address-contiguous parameters that do not
        /// go over <see cref="DeviceCommands.MAX_CONTIGUOUS_REGISTERS"/> registers in total, which is what the
        /// device allows in a single multiple register transaction.
        /// </summary>
        private static IEnumerable<List<Parameter>> ContiguousBlocks(List<Parameter> ordered)
        {
            int i = 0;
            while (i < ordered.Count)
            {
                var block = new List<Parameter> { ordered[i] };
                int registers = ordered[i].GetRegisterCount();
                int j = i + 1;
                // A gap in addresses or exceeding the limit closes the block; e.g. 19
                // single-register parameters fill one block and the 20th starts a new one.
                while (j < ordered.Count
                       && ordered[j].ModbusHoldingRegisterAddress == ordered[i].ModbusHoldingRegisterAddress + registers
                       && registers + ordered[j].GetRegisterCount() <= DeviceCommands.MAX_CONTIGUOUS_REGISTERS)
                {
                    registers += ordered[j].GetRegisterCount();
                    block.Add(ordered[j]);
                    j++;
                }

                yield return block;
                i = j;
            }
        }

        private static void ParseParameterValue(Parameter param, ushort[] data)
        {
            // A slice shorter than the type needs leaves the value unchanged.
            if (data == null || data.Length < param.GetRegisterCount()) return;
            switch (param.DataType)
            {
                case "bool": param.Value = data[0] != 0; break;
                // Only the low byte is kept, e.g. 0x1234 reads as 0x34.
                case "byte": param.Value = (byte)(data[0] & 0xFF); break;
                case "sbyte": param.Value = (sbyte)data[0]; break;
                case "short": param.Value = (short)data[0]; break;
                case "ushort": param.Value = data[0]; break;
                // Low word first: registers {0x0000, 0x3F80} form 0x3F800000, which is 1.0f.
                case "float": uint floatBytes = (uint)((data[1] << 16) | data[0]); param.Value = BitConverter.ToSingle(BitConverter.GetBytes(floatBytes), 0); break;
                case "uint": param.Value = (uint)((data[1] << 16) | data[0]); break;
                case "string":
                    // Each register yields its two bytes in machine byte order; trailing NULs are
                    // stripped as padding.
                    var bytes = data.SelectMany(BitConverter.GetBytes).ToArray();
                    param.Value = Encoding.ASCII.GetString(bytes).TrimEnd('\0');
                    break;
            }
        }

        /// <summary>
        /// Writes the whole map to the device. The device answers the entire FC=0x10 transaction with a single
        /// error when ANY address inside it is not accepted, so a rejected block is rewritten one parameter at a
        /// time; a parameter the device also rejects is reported instead of aborting the save.
        /// </summary>
        public async Task<WriteReport> WriteAllToDeviceAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline) throw new IOException(Strings.OfflineWriteError);

            var report = new WriteReport();
            var paramsToWrite = CurrentConfig!.Parameters
                .Where(p => !p.IsReadOnly && GetParameterData(p).Length == p.GetRegisterCount())
                .OrderBy(p => p.ModbusHoldingRegisterAddress)
                .ToList();

            foreach (var block in ContiguousBlocks(paramsToWrite))
            {
                token.ThrowIfCancellationRequested();
                // Types without an encoding are left out above, so the block data matches its
                // register count.
                var data = block.SelectMany(GetParameterData).ToArray();
                try
                {
                    await WriteRegistersAsync(block[0].ModbusHoldingRegisterAddress, data, token);
                    report.BlocksWritten++;
                }
                catch (ModbusDeviceException ex) when ((ex.ExceptionCode == 2     /* illegal data address */
                                                        || ex.ExceptionCode == 3) /* illegal data value */
                                                       && block.Count > 1)
                {
                    /* Only rejections that mean "address/value not accepted" warrant the per-parameter retry. */
                    foreach (var param in block)
                    {
                        try
                        {
                            await WriteRegistersAsync(param.ModbusHoldingRegisterAddress, GetParameterData(param), token);
                        }
                        catch (ModbusDeviceException exParam)
                        {
                            report.Rejected.Add(new WriteRejection { Parameter = param, ExceptionCode = exParam.ExceptionCode });
                        }
                    }
                }
                catch (ModbusDeviceException ex)
                {
                    // For other codes, or a one-parameter block, only the block's first parameter
                    // is reported for the whole block.
                    report.Rejected.Add(new WriteRejection { Parameter = block[0], ExceptionCode = ex.ExceptionCode });
                }
            }
            return report;
        }

        /// <summary>Writes one transaction; a false result from the communicator is a lost connection and
        /// surfaces as an interruption rather than a per-parameter rejection.</summary>
        private async Task WriteRegistersAsync(ushort address, ushort[] data, CancellationToken token)
        {
            if (!await _communicator!.SafeMBM_WriteMultipleRegistersAsync(address, data, token))
                throw new IOException(Strings.OfflineWriteError);
        }

        private static ushort[] GetParameterData(Parameter param) => param.DataType switch
        {
            "bool" => new ushort[] { Convert.ToUInt16(param.Value) },
            "byte" => new ushort[] { Convert.ToByte(param.Value) },
            "ushort" => new ushort[] { Convert.ToUInt16(param.Value) },
            "short" => new ushort[] { unchecked((ushort)Convert.ToInt16(param.Value)) },
            "uint" => SplitTwoRegisters(Convert.ToUInt32(param.Value)),
            "float" => SplitTwoRegisters(BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToSingle(param.Value)), 0)),
            _ => Array.Empty<ushort>()
        };

        private static ushort[] SplitTwoRegisters(uint value)
            => new ushort[] { (ushort)(value & 0xFFFF), (ushort)(value >> 16) };

        private async Task SendCoilAsync(ushort coil, CancellationToken token)
        {
            if (!IsOnline) throw new IOException(Strings.OfflineCommandError);
            if (!await _communicator!.SafeMBM_WriteSingleCoilAsync(coil, true, token))
                throw new IOException(Strings.OfflineCommandError);
        }

        /// <summary>Sends the acknowledge command (ACK coil) to the device.</summary>
        public Task SendAckAsync(CancellationToken token)
            => SendCoilAsync(DeviceCommands.ACK_COIL, token);

        public async Task LoadFactoryDefaultsAsync(CancellationToken token)
        {
            Interlocked.Increment(ref _exclusive);
            try
            {
                await SendCoilAsync(DeviceCommands.READ_FIRMWARE_DEFAULTS_COIL, token);
                // Polling stays paused during the delay so no read sees the configuration while
                // the device rebuilds it.
                await Task.Delay(DeviceCommands.FACTORY_DEFAULTS_DELAY_MS, token);
                await ReadAllFromDeviceAsync(token);
            }
            finally
            {
                Interlocked.Decrement(ref _exclusive);
            }
        }

        public async Task ExitConfigModeAsync(CancellationToken token)
        {
            await SendCoilAsync(DeviceCommands.EXIT_CONFIG_MODE_COIL, token);
            // Disconnecting afterwards leaves the session closed once the device leaves
            // configuration mode.
            await DisconnectAsync();
        }

        /// <summary>
        /// Resets the device with the reset command and waits for it to come back; returns whether it came back.
        /// </summary>
        public async Task<bool> RestartDeviceAsync(CancellationToken token)
        {
            if (!IsOnline) throw new IOException(Strings.OfflineCommandError);
            Interlocked.Increment(ref _exclusive);
            try
            {
                if (!await _communicator!.SafeMBM_WriteSingleRegisterAsync(
                        DeviceCommands.RESET_DEVICE_REGISTER, DeviceCommands.RESET_DEVICE_VALUE, token))
                    throw new IOException(Strings.OfflineCommandError);
                // Cleared so the UI shows no stale status while the device is down.
                HasDeviceStatus = false;   // nothing is shown until the device comes back
                await Task.Delay(DeviceCommands.RESTART_DELAY_MS, token);
                try
                {
                    await ReadStatusAsync(token);
                }
                catch (IOException)
                {
                    // A read failing with IOException means the device is not yet back, which is
                    // reported as false rather than thrown.
                    return false;          // did not come back yet
                }
                return IsOnline;
            }
            finally
            {
                Interlocked.Decrement(ref _exclusive);
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName) =>
            _uiContext?.Post(_ => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)), null);

        public void Dispose()
        {
            // Cancelled before the timers are disposed so a handler already running stops at its
            // next token check.
            _pollingCts?.Cancel();
            _pollingCts?.Dispose();
            _pollingCts = null;
            _statusPollingTimer?.Stop();
            _statusPollingTimer?.Dispose();
            _keepAliveTimer?.Stop();
            _keepAliveTimer?.Dispose();
            if (_communicator != null) _communicator.ConnectionStatusChanged -= OnConnectionStatusChanged;
        }
    }
}
