using EvtenexConf.Core;
using K1W16V3.HexFileServiceNS;
using System.ComponentModel;
using K1W16V3.Persistence;
using System.IO;
using System.Text;
using K1W16V3.DeviceCommandsNS;
using K1W16V3.Firmware;
using System;
using System.Threading;
using System.Timers;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace K1W16V3.MainViewModelNS
{
    /// <summary>
    /// View model that owns the device session for the main window: the working configuration, the
    /// targeted firmware version, live polling, and the device commands. Property change events are
    /// always raised on the captured UI context.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly IConfigPersistenceService _persistenceService;
        private readonly IHexFileService _hexFileService;
        private readonly IModbusCommunicator _communicator;
        private readonly SynchronizationContext _uiContext;
        private readonly IKUIService _uiService;
        private ConfigurationModel _configModel;
        private ushort _firmwareSid;

        // The version the operator explicitly targeted. TargetVersion comes from the
        // catalog entry id and is only auto-promoted to the device hint until the
        // operator picks a target manually (SelectFirmwareVersion).
        private string _targetId;
        private bool _targetChosenByUser;

        private readonly System.Timers.Timer _statusPollingTimer;
        private bool _isPolling;
        private CancellationTokenSource? _pollingCts;
        private bool _isOnline;
        private bool _liveUpdate;
        private int _refreshInterval;

        public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

        public ConfigurationModel CurrentConfig
        {
            get => _configModel;
            set { _configModel = value; OnPropertyChanged(nameof(CurrentConfig)); }
        }

        public ushort FirmwareSID
        {
            get => _firmwareSid;
            private set { _firmwareSid = value; OnPropertyChanged(nameof(FirmwareSID)); }
        }

        /// <summary>The firmware version the UI is targeting (what CurrentConfig uses).</summary>
        public FirmwareVersionInfo TargetVersion =>
            FirmwareCatalog.ById(_targetId) ?? FirmwareCatalog.Latest;

        /// <summary>The firmware version the connected device hints at, or null when unknown.</summary>
        public FirmwareVersionInfo? DetectedVersion =>
            _firmwareSid == 0 ? null : FirmwareCatalog.Resolve(_firmwareSid);

        /// <summary>True when a device is online but does not match the targeted firmware version.</summary>
        public bool IsTargetMismatch
            => IsOnline && _firmwareSid != 0 && !TargetVersion.MatchesSid(_firmwareSid);

        /// <summary>Summary of the last legacy-file / device migration, shown by the UI.</summary>
        public MigrationResult? LastMigration { get; private set; }

        /// <summary>Version label found inside the last loaded file, when it carried one.</summary>
        public string? LastLoadedFileVersion { get; private set; }

        /// <summary>Convenience property for the UI to show/hide ACK button.</summary>
        public bool IsOnline
        {
            get => _isOnline;
            private set { _isOnline = value; OnPropertyChanged(nameof(IsOnline)); }
        }

        /// <summary>Indicates if periodic status polling is active (Toggled by button).</summary>
        public bool LiveUpdate
        {
            get => _liveUpdate;
            private set { _liveUpdate = value; OnPropertyChanged(nameof(LiveUpdate)); }
        }


        /// <summary>Interval in milliseconds for polling the device status.</summary>
        public int RefreshInterval
        {
            get => _refreshInterval;
            private set { _refreshInterval = value; OnPropertyChanged(nameof(RefreshInterval)); }
        }


        private List<Parameter> _liveParametersToUpdate = new List<Parameter>();


        public MainViewModel(IConfigPersistenceService persistenceService, IModbusCommunicator communicator, IKUIService uiService, ushort sid)
        {
            // The constructor must run on the UI thread. The captured context is used for every
            // PropertyChanged post and for connection events, and it is assumed non-null.
            _uiContext = SynchronizationContext.Current!;
            UiThreadHelper.SetContext(_uiContext);
            _persistenceService = persistenceService;
            _hexFileService = new K1W16V3.HexFileServiceNS.HexFileService();
            _uiService = uiService;

            _communicator = communicator;
            _firmwareSid = sid;
            // The initial target follows the SID passed in. _targetChosenByUser stays false, so a
            // later device hint can still move it.
            _targetId = FirmwareCatalog.Resolve(sid).Id;

            if (_communicator != null)
            {
                _communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
                
                // Initial sync
                IsOnline = _communicator.GetConnectionStatus();
                if (IsOnline)
                {
                    // The token source only exists while online. The polling loop does nothing
                    // until one is created here, in ConnectAsync, or on a connect event.
                    _pollingCts = new CancellationTokenSource();
                }
            }
            else
            {
                IsOnline = false;
            }

            // The interval field is still zero at this point, so polling always starts at 500 ms.
            // SetRefreshrate can change it later, with a floor of 100 ms.
            if (_refreshInterval < 100)
            {
                _refreshInterval = 500;
            }
            _statusPollingTimer = new System.Timers.Timer(RefreshInterval);
            _statusPollingTimer.Elapsed += OnStatusTimerElapsed;
            _statusPollingTimer.AutoReset = true;

            // Builds the starting model for the resolved target, so CurrentConfig is never null
            // after construction.
            ResetConfigurationToDefaults();
            UpdatePollingStatus();
        }

        public void OpenSettings()
        {
            _uiService?.ShowSettingsDialog();
        }

        private void OnConnectionStatusChanged(object? sender, bool isConnected)
        {
            // The communicator may raise this event from any thread. Posting keeps the token, the
            // migration and the IsOnline change on the UI thread, in the order they arrived.
            _uiContext.Post(_ =>
            {
                if (isConnected)
                {
                    // A cancelled source cannot be reused, so a new one replaces it on reconnect.
                    // An existing live source is kept, which preserves any token already handed
                    // out through PollingToken.
                    if (_pollingCts == null || _pollingCts.IsCancellationRequested)
                    {
                        _pollingCts?.Dispose();
                        _pollingCts = new CancellationTokenSource();
                    }
                }
                else
                {
                    _pollingCts?.Cancel();
                }

                // Established: pick up the device version.
                if (isConnected)
                {
                    // With followDevice false, an operator's explicit target survives a reconnect;
                    // only an unpinned target follows the device.
                    RefreshDetectedFirmware(followDevice: false);
                }

                // IsOnline is set after the firmware refresh. This keeps IsTargetMismatch false
                // until the new target is in place.
                IsOnline = isConnected;
                UpdatePollingStatus();
            }, null);
        }

        /// <summary>
        /// Opens a configuration file, migrating it to the targeted firmware version.
        /// Older files keep every compatible value and only fill the firmware delta.
        /// </summary>
        public async Task LoadConfigurationAsync(string filePath)
        {
            // The model is always built for the current target first. A missing or unreadable file
            // still replaces CurrentConfig with fresh defaults for that version.
            ConfigurationModel target = CreateModelForId(_targetId);
            LastMigration = null;
            LastLoadedFileVersion = null;

            if (_persistenceService is JsonFilePersistenceService jsonService)
            {
                ConfigurationModel? loaded = await jsonService.LoadRawAsync(filePath);
                if (loaded != null)
                {
                    LastLoadedFileVersion = loaded.Version;
                    // Values from the file are mapped onto the target catalog, which may belong to
                    // a different firmware version than the file.
                    LastMigration = ConfigMigrationService.Migrate(loaded, target);
                }
            }

            CurrentConfig = target;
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
            CurrentConfig = CreateModelForId(_targetId);
        }

        private ConfigurationModel CreateModelForId(string firmwareId)
        {
            // Version-specific models only come from the JSON service. Any other persistence
            // service yields its single default model, whatever the id.
            if (_persistenceService is JsonFilePersistenceService jsonService)
            {
                return jsonService.CreateConfiguration(firmwareId);
            }
            return _persistenceService.GetDefaultConfiguration();
        }

        /// <summary>Operator-driven version change.</summary>
        public MigrationResult SelectFirmwareVersion(string firmwareId)
        {
            // An unknown id falls back to the latest catalog entry, so the stored _targetId is
            // always a real catalog id.
            FirmwareVersionInfo version = FirmwareCatalog.ById(firmwareId) ?? FirmwareCatalog.Latest;
            ConfigurationModel target = CreateModelForId(version.Id);
            // Migration runs from the old model into a fresh one before the swap. The previous
            // values are carried into the new layout rather than reset.
            MigrationResult result = CurrentConfig != null
                ? ConfigMigrationService.Migrate(CurrentConfig, target)
                : new MigrationResult();

            _targetId = version.Id;
            // Pins the target. From now on, device hints only update FirmwareSID unless a caller
            // passes followDevice.
            _targetChosenByUser = true;
            LastMigration = result;
            CurrentConfig = target;

            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
            return result;
        }

        /// <summary>
        /// Re-reads the SID hint from the device. When the operator has not explicitly
        /// chosen a version (or followDevice is set), TargetVersion follows the device
        /// and the current model is migrated forward.
        /// </summary>
        public void RefreshDetectedFirmware(bool followDevice)
        {
            ushort sid = _communicator?.GetSID() ?? 0;
            // A SID of 0 means no usable hint. In that case the detected SID, the target and the
            // model are all left unchanged.
            if (sid == 0)
                return;

            FirmwareSID = sid;
            string detected = FirmwareCatalog.Resolve(sid).Id;

            if (followDevice || !_targetChosenByUser)
                FollowDeviceVersion(detected);

            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
        }

        public async Task ConnectAsync()
        {
            // A new token source is made without cancelling or disposing the previous one.
            _pollingCts = new CancellationTokenSource();
            await _communicator.ConnectAsync();
            FirmwareSID = _communicator.GetSID();
            // As in RefreshDetectedFirmware, CurrentConfig is migrated whenever the target id
            // moves, so the model stays in step with TargetVersion.
            if (!_targetChosenByUser)
                FollowDeviceVersion(FirmwareCatalog.Resolve(FirmwareSID).Id);
            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
        }

        /// <summary>Makes the device's version the target, migrating the open values into its model.</summary>
        private void FollowDeviceVersion(string detected)
        {
            if (detected == _targetId)
                return;

            ConfigurationModel target = CreateModelForId(detected);
            if (CurrentConfig != null)
            {
                LastMigration = ConfigMigrationService.Migrate(CurrentConfig, target);
            }
            _targetId = detected;
            // A target adopted from the device counts as unpinned, so the next device hint may
            // move it again.
            _targetChosenByUser = false;
            CurrentConfig = target;
        }


        public async Task DisconnectAsync()
        {
            _pollingCts?.Cancel();
            // Cancelling first stops the restart in OnStatusTimerElapsed's finally block. The
            // short delay lets an in-flight read return before the link closes.
            UpdatePollingStatus();

            // Give the polling task a chance to finish its current step before disconnecting
            await Task.Delay(100);

            await _communicator.DisconnectAsync();
        }

        /// <summary>Updated by the UI to reflect the status of the toggle button.</summary>
        public void SetLiveUpdateStatus(bool isLive)
        {
            LiveUpdate = isLive;
            UpdatePollingStatus();
        }

        /// <summary>
        /// The timer runs only while both online and live update hold true.
        /// </summary>
        private void UpdatePollingStatus()
        {
            if (IsOnline && LiveUpdate)
            {
                _statusPollingTimer.Start();
            }
            else
            {
                _statusPollingTimer.Stop();
            }
        }

        /// <summary>Used by UI to specify which parameters the polling loop should read.</summary>
        public void SetLiveParameters(IEnumerable<Parameter> parametersToPoll)
        {
            _liveParametersToUpdate = parametersToPoll.ToList();
        }

        /// <summary>Updates the polling interval rate.</summary>
        public void SetRefreshrate(int refreshRate)
        {
            // The rate is clamped to a 100 ms floor; for example, 20 becomes 100.
            RefreshInterval = Math.Max(100, refreshRate);
            _statusPollingTimer.Interval = RefreshInterval;
        }

        // UI thread safety context is handled in the main constructor.

        private async void OnStatusTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            // Timer events come from the thread pool and can overlap. This flag, together with
            // stopping the timer during the await, keeps at most one read in flight, and the
            // finally block re-arms the timer.
            if (_isPolling) return;
            try
            {
                _isPolling = true;
                _statusPollingTimer.Stop(); // Stop timer before awaiting
                if (_pollingCts != null && !_pollingCts.IsCancellationRequested)
                {
                    await ReadLiveParametersAsync(_pollingCts.Token);
                }
                
            }
            catch (OperationCanceledException)
            {
                // Expected during cancellation
            }
            catch (Exception)
            {
            }
            finally
            {
                _isPolling = false;
                // Restart timer if still online, live update active, and not cancelled
                if (IsOnline && LiveUpdate && _pollingCts != null && !_pollingCts.IsCancellationRequested)
                {
                    _statusPollingTimer.Start();
                }
            }
        }

        /// <summary>
        /// Reads all writable parameters from the device using optimized blocks
        /// Reports progress as a percentage (0-100).
        /// </summary>
        public async Task ReadAllFromDeviceAsync(CancellationToken token, IProgress<int>? progress = null)
        {
            token.ThrowIfCancellationRequested();

            if (!IsOnline || CurrentConfig == null)
            {
                return;
            }

            // Sort by Modbus address
            var paramsToRead = CurrentConfig.Parameters
                               .Where(p => !p.IsReadOnly)
                               .OrderBy(p => p.ModbusHoldingRegisterAddress)
                               .ToList();

            // With nothing to read, 100 is reported so a progress display still completes.
            if (paramsToRead.Count == 0)
            {
                progress?.Report(100);
                return;
            }

            await ReadParameterBlocksAsync(paramsToRead, token, progress);
        }

        /// <summary>
        /// Reads only the live parameters currently defined by the UI for status polling.
        /// Reports progress as a percentage (0-100).
        /// </summary>
        public async Task ReadLiveParametersAsync(CancellationToken token, IProgress<int>? progress = null)
        {
            token.ThrowIfCancellationRequested();

            // Check dependencies: Must be online, live update enabled, and have parameters to poll
            if (!LiveUpdate || !IsOnline || CurrentConfig == null)
            {
                return;
            }

            if (!_liveParametersToUpdate.Any())
            {
                return;
            }
            
            await ReadParameterBlocksAsync(_liveParametersToUpdate, token, progress);
        }

        /// <summary>
        /// The list must be sorted by address. Blocks group only parameters that continue exactly
        /// where the previous one ended, and hold at most 100 registers; for example, 40 + 40 + 30
        /// closes the first block after 80 registers. A failed or short read skips the whole block,
        /// so those parameters keep their old values and do not count toward progress.
        /// </summary>
        private async Task ReadParameterBlocksAsync(List<Parameter> paramsToRead, CancellationToken token, IProgress<int>? progress)
        {
            int parametersProcessed = 0;
            int totalParameters = paramsToRead.Count;
            int i = 0;

            while (i < paramsToRead.Count)
            {
                token.ThrowIfCancellationRequested();

                var currentBlock = new List<Parameter>();
                var firstParam = paramsToRead[i];
                currentBlock.Add(firstParam);
                ushort startAddress = firstParam.ModbusHoldingRegisterAddress;
                ushort totalRegistersInBlock = firstParam.GetRegisterCount();
                int j = i + 1;

                // Block grouping logic
                while (j < paramsToRead.Count)
                {
                    var nextParam = paramsToRead[j];
                    ushort expectedAddress = (ushort)(startAddress + totalRegistersInBlock);

                    // Break block if registers are not contiguous or if block is too large (100 register limit)
                    if (nextParam.ModbusHoldingRegisterAddress != expectedAddress ||
                        totalRegistersInBlock + nextParam.GetRegisterCount() > 100)
                    {
                        break;
                    }

                    currentBlock.Add(nextParam);
                    totalRegistersInBlock += nextParam.GetRegisterCount();
                    j++;
                }

                // Abort if still offline
                if (!IsOnline)
                {
                    i = j;
                    continue;
                }

                // Read the entire contiguous block
                var registers = await _communicator.SafeMBM_ReadHoldingRegistersAsync(startAddress, totalRegistersInBlock, token);

                if (registers == null || registers.Length < totalRegistersInBlock)
                {
                    i = j; // Skip block if read fails
                    continue;
                }

                // Parse data for each parameter in the block
                int currentOffset = 0;
                foreach (var param in currentBlock)
                {
                    ushort numRegs = param.GetRegisterCount();
                    // Each parameter takes its own slice of the block; for example, a float at
                    // offset 3 uses registers[3] and registers[4].
                    ushort[] paramData = registers.Skip(currentOffset).Take(numRegs).ToArray();

                    ParseParameterValue(param, paramData);

                    currentOffset += numRegs;
                    parametersProcessed++;
                }

                // Report progress as a percentage (0-100)
                if (progress != null && totalParameters > 0)
                {
                    int percentage = (parametersProcessed * 100) / totalParameters;
                    progress.Report(percentage);
                }

                i = j; // Move to the next block
            }
        }

        private void ParseParameterValue(Parameter param, ushort[] data)
        {
            // Short data leaves the value unchanged. An unknown DataType is also ignored.
            if (data == null || data.Length < param.GetRegisterCount())
                return;

            switch (param.DataType)
            {
                case "bool":
                    param.Value = data[0] != 0;
                    break;

                case "byte":
                    param.Value = (byte)(data[0] & 0xFF);
                    break;

                case "sbyte":
                    param.Value = (sbyte)(short)data[0];
                    break;

                case "ushort":
                    param.Value = data[0];
                    break;

                case "short":
                    param.Value = (short)data[0];
                    break;

                case "float":
                    // IEEE754 32-bit: low word reg[0], high word reg[1]
                    uint floatBits = ((uint)data[1] << 16) | data[0];
                    param.Value = BitConverter.ToSingle(BitConverter.GetBytes(floatBits), 0);
                    break;

                case "uint":
                    // Little-endian order for U32/Version: Low Register (reg[0]) is LSB
                    param.Value = ((uint)data[1] << 16) | data[0];
                    break;

                case "string":
                    // Convert ushorts to bytes, letting BitConverter handle the endianness
                    byte[] stringBytes = data
                        .SelectMany(BitConverter.GetBytes)
                        .ToArray();

                    // Trim trailing nulls
                    param.Value = Encoding.ASCII.GetString(stringBytes).TrimEnd('\0');
                    break;
            }
        }

        /// <summary>
        /// Writes all writable parameters to the device using optimized blocks.
        /// </summary>
        public async Task<bool> WriteAllToDeviceAsync(CancellationToken token, IProgress<int>? progress = null)
        {
            token.ThrowIfCancellationRequested();

            if (!IsOnline) return false;

            // Sort by address
            var parametersToWrite = CurrentConfig.Parameters
                                    .Where(p => !p.IsReadOnly)
                                    .OrderBy(p => p.ModbusHoldingRegisterAddress)
                                    .ToList();

            int parametersProcessed = 0;
            int totalParameters = parametersToWrite.Count;

            for (int i = 0; i < parametersToWrite.Count; )
            {
                var firstParam = parametersToWrite[i];
                var dataRegisters = new List<ushort>();

                ushort startAddress = firstParam.ModbusHoldingRegisterAddress;
                ushort totalRegistersInBlock = 0;
                int j = i;

                // Each parameter's data is built before the contiguity check. A parameter that
                // opens a new block is encoded once per attempt.
                while (j < parametersToWrite.Count)
                {
                    var nextParam = parametersToWrite[j];
                    ushort expectedAddress = (ushort)(startAddress + totalRegistersInBlock);

                    ushort[] nextData = GetParameterData(nextParam);

                    // Break block if registers are not contiguous or if block is too large (100 register limit)
                    if (nextParam.ModbusHoldingRegisterAddress != expectedAddress ||
                        (j > i && totalRegistersInBlock + nextData.Length > 100))
                    {
                        break;
                    }

                    dataRegisters.AddRange(nextData);
                    totalRegistersInBlock += (ushort)nextData.Length;
                    j++;
                    parametersProcessed++;
                }

                // An empty run sends nothing, and the same position is tried again as the start of
                // a new block.
                if (dataRegisters.Any())
                {
                    if (!await _communicator.SafeMBM_WriteMultipleRegistersAsync(startAddress, dataRegisters.ToArray(), token)) return false;

                    // Delay between blocks so the hardware device does not miss incoming Modbus requests
                    await Task.Delay(50);
                }

                // Report progress as a percentage (0-100)
                if (progress != null && totalParameters > 0)
                {
                    int percentage = (parametersProcessed * 100) / totalParameters;
                    progress.Report(percentage);
                }

                i = j;
            }
            return true;
        }

        private ushort[] GetParameterData(Parameter param)
        {
            switch (param.DataType)
            {
                case "bool":
                    return new ushort[] { Convert.ToUInt16(param.Value) };

                case "byte":
                    // Write as 8-bit byte: must write zero-padded word to 16-bit register!
                    return new ushort[] { Convert.ToByte(param.Value) };

                case "sbyte":
                    sbyte signedByte = Convert.ToSByte(param.Value);
                    // A negative value is stored as its 16-bit two's-complement form; for example,
                    // -1 becomes 0xFFFF.
                    return new ushort[] { (ushort)signedByte };

                case "ushort":
                    return new ushort[] { Convert.ToUInt16(param.Value) };

                case "short":
                    return new ushort[] { (ushort)Convert.ToInt16(param.Value) };

                case "uint":
                    // Little-endian write order
                    uint u32Value = Convert.ToUInt32(param.Value);
                    return new ushort[] {
                    (ushort)(u32Value & 0xFFFF),
                    (ushort)(u32Value >> 16)
                };

                case "float":
                    uint floatBits = BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToSingle(param.Value)), 0);
                    return new ushort[] {
                    (ushort)(floatBits & 0xFFFF),
                    (ushort)(floatBits >> 16)
                };

                case "string":
                    string strValue = param.Value as string ?? "";
                    // MaxLength limits the number of characters. An odd byte count gets a zero pad
                    // byte, so "ABC" becomes 2 registers.
                    int maxLen = param.MaxLength ?? strValue.Length;

                    // Trim or pad to required register length
                    if (strValue.Length > maxLen)
                        strValue = strValue.Substring(0, maxLen);
                    strValue = strValue.PadRight(maxLen, '\0');

                    byte[] strBytes = Encoding.ASCII.GetBytes(strValue);

                    if (strBytes.Length % 2 != 0)
                        Array.Resize(ref strBytes, strBytes.Length + 1);

                    var regs = new ushort[strBytes.Length / 2];
                    for (int k = 0; k < regs.Length; k++)
                    {
                        // Convert each pair of bytes to ushort
                        regs[k] = BitConverter.ToUInt16(strBytes, k * 2);
                    }
                    return regs;
                default:
                    return Array.Empty<ushort>();
            }
        }
        public async Task WriteParameterToDeviceAsync(Parameter param, CancellationToken token, IProgress<int>? progress = null)
        {
            token.ThrowIfCancellationRequested();

            if (!IsOnline)
                return;

            if (param.IsReadOnly)
                return;

            // A type with no encoding gives an empty array, and nothing is written.
            ushort[] data = GetParameterData(param);
            if (data == null || data.Length == 0)
                return;

            await _communicator.SafeMBM_WriteMultipleRegistersAsync(
                param.ModbusHoldingRegisterAddress, data, token);
        }



        // ========================================================================
        // Property change notification
        // ========================================================================

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string? propertyName)
        {
            // Posting makes notifications asynchronous even when raised on the UI thread. Handlers
            // always run after the setter has returned.
            _uiContext?.Post(_ =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }, null);
        }

        // ========================================================================
        // IDisposable implementation (Unsubscribe to prevent memory leaks)
        // ========================================================================
        public void Dispose()
        {
            _pollingCts?.Cancel();
            _pollingCts?.Dispose();
            _pollingCts = null;
            _statusPollingTimer?.Stop();
            _statusPollingTimer?.Dispose();

            if (_communicator != null)
            {
                // Unsubscribing releases this instance from the communicator, which can outlive
                // it.
                _communicator.ConnectionStatusChanged -= OnConnectionStatusChanged;
            }
        }

        // ========================================================================
        // Communication Commands (Mapped to Device Coils / Registers)
        // ========================================================================

        public async Task<bool> SaveConfigurationToDeviceEepromAsync(CancellationToken token)
        {
            if (!IsOnline)
                throw new InvalidOperationException(K1W16V3.Strings.OfflineCommandError);

            // Write Coil 0x0100 (SaveEeepromConfiguration) = ON (0xFF00)
            return await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.SAVE_TO_EEPROM_COIL, true, token);
        }

        public async Task<bool> ReadConfigurationDefaultsAsync(CancellationToken token)
        {
            if (!IsOnline)
                throw new InvalidOperationException(K1W16V3.Strings.OfflineCommandError);

            // Write Coil 0x0101 (Setting_RestoreFactoryDefaults) = ON (0xFF00)
            return await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_FIRMWARE_DEFAULTS_COIL, true, token);
        }

        public async Task<bool> ReadConfigurationEEPROMAsync(CancellationToken token)
        {
            if (!IsOnline)
                throw new InvalidOperationException(K1W16V3.Strings.OfflineCommandError);

            // Write Coil 0x0102 (Setting_LoadSavedConfigurationEeprom) = ON (0xFF00)
            return await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_CONFIG_FROM_EEPROM_COIL, true, token);
        }

        public async Task<bool> ResetDeviceAsync(CancellationToken token)
        {
            if (!IsOnline)
                throw new InvalidOperationException(K1W16V3.Strings.OfflineCommandError);

            // Write Page 0 Doorbell (0x0032) = 0xDEAD
            return await _communicator.SafeMBM_WriteSingleRegisterAsync(DeviceCommands.RESET_DEVICE_REGISTER, DeviceCommands.RESET_DEVICE_VALUE, token);
        }

        public async Task<bool> ACKDeviceAsync(CancellationToken token)
        {
            if (!IsOnline)
                throw new InvalidOperationException(K1W16V3.Strings.OfflineCommandError);

            // Write Coil 0x00FF (Device_Ack) = ON (0xFF00)
            return await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.ACK_ALARMS_COIL, true, token);
        }
        public async Task BackupEepromToHexAsync(string filePath, IProgress<int>? progress, CancellationToken token)
        {
            if (!IsOnline)
                throw new InvalidOperationException("Device is not online.");

            // The 1024-byte region is read in 16-byte chunks, 8 registers each, starting at
            // register 100. Byte offset 32 maps to register 116. The hex image places it at
            // 0x1E000.
            string content = await _hexFileService.GenerateHexContentAsync(async (byteOffset) =>
            {
                // Map byte byteOffset to EEPROM word address
                ushort eepromWordAddress = (ushort)(DeviceCommands.EEPROM_MODBUS_BASE_ADDRESS + (byteOffset / 2));

                // Read 8 words = 16 bytes
                ushort[] words = await _communicator.SafeMBM_ReadHoldingRegistersAsync(eepromWordAddress, 8, token);
                if (words == null)
                    return null;

                byte[] bytes = new byte[DeviceCommands.EEPROM_BLOCK_SIZE];
                // Words are copied in machine byte order, so on Windows each register's low byte
                // comes first.
                Buffer.BlockCopy(words, 0, bytes, 0, DeviceCommands.EEPROM_BLOCK_SIZE);

                progress?.Report((byteOffset + DeviceCommands.EEPROM_BLOCK_SIZE) * 100 / DeviceCommands.EEPROM_TOTAL_BYTES);

                // Small hardware delay to avoid missed commands
                await Task.Delay(50);
                return bytes;
            }, DeviceCommands.EEPROM_TOTAL_BYTES, DeviceCommands.EEPROM_BLOCK_SIZE, DeviceCommands.EEPROM_START_ADDRESS);

            File.WriteAllText(filePath, content);
        }

        public async Task RestoreEepromFromHexAsync(string filePath, IProgress<int>? progress, CancellationToken token)
        {
            if (!IsOnline)
                throw new InvalidOperationException("Device is not online.");

            string content = File.ReadAllText(filePath);
            await _hexFileService.ParseAndWriteHexContentAsync(content, async (physicalAddress, data) =>
            {
                int byteOffset = physicalAddress - DeviceCommands.EEPROM_START_ADDRESS;
                // Records outside the 1024-byte window at 0x1E000 are ignored. An odd byte count
                // leaves the last word padded with a zero byte.
                if (byteOffset >= 0 && byteOffset < DeviceCommands.EEPROM_TOTAL_BYTES)
                {
                    ushort eepromWordAddress = (ushort)(DeviceCommands.EEPROM_MODBUS_BASE_ADDRESS + (byteOffset / 2));

                    ushort[] words = new ushort[(data.Length + 1) / 2];
                    Buffer.BlockCopy(data, 0, words, 0, data.Length);

                    await _communicator.SafeMBM_WriteMultipleRegistersAsync(eepromWordAddress, words, token);
                }
            }, progress);
        }
    }
}
