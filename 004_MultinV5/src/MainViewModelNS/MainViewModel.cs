/*
 * Holds the configuration being edited for one firmware target and moves its parameter values
 * between files, defaults and a Modbus device. The target is a catalog id in _targetId. It follows
 * the SID the device reports unless the user picked a version, and every switch migrates the
 * current values into a fresh model for the new id. Reads and writes group address-contiguous
 * parameters into blocks of at most 100 registers. A timer re-reads the live parameters while the
 * device is online and LiveUpdate is on, guarded by a polling flag and a cancellation source.
 * Property notifications and connection-status handling are posted to the SynchronizationContext
 * captured at construction, so the object must be created where one is current.
 */
using EvtenexConf.Core;
using MultinV5.DeviceCommandsNS;
using MultinV5.Firmware;
using K1W16V3.HexFileServiceNS;
using MultinV5.Persistence;
using SharedResources = MultinV5;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace MultinV5.MainViewModelNS
{
    /// <summary>
    /// Also exposes device commands and EEPROM backup/restore through a hex file service, all of
    /// which require the device to be online.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly IConfigPersistenceService _persistenceService;
        private readonly IHexFileService _hexFileService;
        private readonly IModbusCommunicator _communicator;
        /// <summary>
        /// Captured once in the constructor; OnPropertyChanged and OnConnectionStatusChanged post
        /// through it, so handlers run on the thread that created this object.
        /// </summary>
        private SynchronizationContext? _uiContext;
        /// <summary>
        /// Created when the device is online at construction, on ConnectAsync, or on a connect
        /// event after a cancel. It is cancelled on disconnect. The timer tick checks it before
        /// reading and again before restarting.
        /// </summary>
        private CancellationTokenSource? _pollingCts;
        /// <summary>
        /// Replaced by the constructor argument; OpenSettings still calls through a
        /// null-conditional in case that argument was null.
        /// </summary>
        private readonly IKUIService _uiService = null!;
        /// <summary>
        /// Backing field for CurrentConfig; the setter stores whatever it is given, including null,
        /// despite the non-nullable field type.
        /// </summary>
        ConfigurationModel _configModel;

        /// <summary>
        /// Setting this always raises a change notification; LoadConfigurationAsync raises a second
        /// one right after assigning it.
        /// </summary>
        public ConfigurationModel? CurrentConfig
        {
            get { return _configModel; }
            set
            {
                _configModel = value!;
                OnPropertyChanged("CurrentConfig");
            }
        }

        private ushort _firmwareSid = 0;   // SID read from the device (0 = not read yet)
        private string _targetId;          // catalog id the user is configuring for
        /// <summary>
        /// Set to true only by SelectFirmwareVersion and cleared only by FollowDeviceVersion;
        /// ConnectAsync and RefreshDetectedFirmware(false) leave the target alone while it is true.
        /// </summary>
        private bool _targetChosenByUser;  // true = user picked it explicitly, don't follow the device

        /// <summary>
        /// Private setter so only connection logic changes it; polling start/stop and all device
        /// operations read it.
        /// </summary>
        public bool IsOnline { get => _isOnline; private set { _isOnline = value; OnPropertyChanged(nameof(IsOnline)); } }
        public ushort FirmwareSID { get => _firmwareSid; private set { _firmwareSid = value; OnPropertyChanged(nameof(FirmwareSID)); } }

        /// <summary>The firmware version the settings panel is currently configuring for
        /// (defaults to the device's detected version).</summary>
        public FirmwareVersionInfo TargetVersion =>
            FirmwareCatalog.ById(_targetId) ?? FirmwareCatalog.Latest;

        /// <summary>The version reported by the device (null when offline / not read).</summary>
        public FirmwareVersionInfo? DetectedVersion =>
            _firmwareSid != 0 ? FirmwareCatalog.Resolve(_firmwareSid) : null;

        /// <summary>True when a device is online but the configured target does not
        /// match the device's real firmware.</summary>
        public bool IsTargetMismatch =>
            IsOnline && _firmwareSid != 0 && !TargetVersion.MatchesSid(_firmwareSid);

        /// <summary>Result of the most recent version switch (resets, drops, defaults), for the UI report.</summary>
        public MigrationResult? LastMigration { get; private set; }

        /// <summary>Firmware version stored in the last loaded config file (empty = legacy file).</summary>
        public string? LastLoadedFileVersion { get; private set; }
        
        /// <summary>
        /// Only changed through SetLiveUpdateStatus, which also starts or stops the polling timer
        /// to match.
        /// </summary>
        public bool LiveUpdate
        {
            get => _liveUpdate;
            private set
            {
                _liveUpdate = value;
                OnPropertyChanged(nameof(LiveUpdate));
            }
        }

        /// <summary>
        /// The constructor writes the backing field directly, so the initial 500 ms value raises no
        /// notification; SetRefreshrate is the only path that goes through this setter.
        /// </summary>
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
        /// Returns CancellationToken.None when no polling source exists yet, so callers never
        /// receive a null token.
        /// </summary>
        public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread; the
        /// handler stops it during each read so AutoReset cannot stack ticks.
        /// </summary>
        private readonly System.Timers.Timer _statusPollingTimer;
        /// <summary>
        /// Re-entrancy guard: a tick that arrives while a read is still running returns
        /// immediately.
        /// </summary>
        private bool _isPolling;
        bool _isOnline;
        bool _liveUpdate;
        int _refreshInterval;
        
        /// <summary>
        /// Replaced as a whole by SetLiveParameters and read on every timer tick; values read from
        /// the device are written into these same Parameter objects.
        /// </summary>
        private List<Parameter> _liveParametersToUpdate = new();


        public MainViewModel(IConfigPersistenceService persistenceService, IModbusCommunicator communicator, IKUIService uiService, ushort sid)
        {
            // Must come first: the property setters below post notifications through this context.
            this._uiContext = SynchronizationContext.Current;
            UiThreadHelper.SetContext(_uiContext);

            this._persistenceService = persistenceService;
            this._hexFileService = new HexFileService();
            this._uiService = uiService;
            this._communicator = communicator;
            // Assigned to the field directly, so no FirmwareSID notification is raised during
            // construction.
            this._firmwareSid = sid;
            // The initial target is the catalog entry resolved from the SID passed in, and
            // _targetChosenByUser stays false so a later device SID may replace it.
            this._targetId = FirmwareCatalog.Resolve(sid).Id;

            // With no communicator the model stays offline for good; later device calls
            // dereference _communicator without a check.
            if (this._communicator != null)
            {
                this._communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
                this.IsOnline = this._communicator.GetConnectionStatus();
                if (this.IsOnline)
                {
                    this._pollingCts = new CancellationTokenSource();
                }
            }
            else
            {
                this.IsOnline = false;
            }

            // The field still holds its default 0 here, so the interval always becomes 500 ms at
            // construction.
            if (_refreshInterval < 100)
            {
                _refreshInterval = 500;
            }

            // Created stopped; it only runs once UpdatePollingStatus sees both IsOnline and
            // LiveUpdate true.
            _statusPollingTimer = new System.Timers.Timer(this.RefreshInterval);
            _statusPollingTimer.Elapsed += OnStatusTimerElapsed;
            _statusPollingTimer.AutoReset = true;

            // Builds the factory-default model for _targetId, which was set above, so this must
            // follow that assignment.
            ResetConfigurationToDefaults();
            // LiveUpdate is still false here, so this call leaves the timer stopped.
            UpdatePollingStatus();
        }

        public void OpenSettings()
        {
            _uiService?.ShowSettingsDialog();
        }

        /// <summary>
        /// The event may arrive on any thread, so all state changes are marshalled onto the UI
        /// context before touching fields or raising notifications.
        /// </summary>
        private void OnConnectionStatusChanged(object? sender, bool isConnected)
        {
            _uiContext!.Post(_ =>
            {
                if (isConnected)
                {
                    // A source that was cancelled by an earlier disconnect cannot be reused, so a
                    // new one is made. Without it the timer tick would see IsCancellationRequested
                    // and never read.
                    if (_pollingCts == null || _pollingCts.IsCancellationRequested)
                    {
                        // The old cancelled source is disposed before its reference is
                        // overwritten.
                        _pollingCts?.Dispose();
                        _pollingCts = new CancellationTokenSource();
                    }
                }
                if (!isConnected)
                {
                    _pollingCts?.Cancel();
                }

                if (isConnected)
                {
                    // A user-chosen target is kept; otherwise the device's firmware is
                    // followed with a migrated default config.
                    RefreshDetectedFirmware(followDevice: false);
                }
                // IsOnline is updated only after the token and firmware handling above, and
                // UpdatePollingStatus follows so the timer matches the new state.
                IsOnline = isConnected;
                UpdatePollingStatus();
            }, null);
        }

        /// <summary>
        /// Builds fresh defaults for the current target, then fills them from the file. With the
        /// JSON service, a missing file or a file without parameters leaves the defaults and
        /// LastMigration null. A malformed file throws out of LoadRawAsync to the caller.
        /// </summary>
        public async Task LoadConfigurationAsync(string filePath)
        {
            // A new model rather than CurrentConfig, so a failed load never leaves half-migrated
            // values in the open configuration.
            ConfigurationModel target = CreateModelForId(_targetId);
            LastMigration = null;
            LastLoadedFileVersion = null;

            if (_persistenceService is JsonFilePersistenceService jsonSvc)
            {
                // Load raw so the file's own firmware version (and parameter set) is
                // known and can be migrated explicitly — no silent drops.
                var raw = await jsonSvc.LoadRawAsync(filePath);
                if (raw != null)
                {
                    // The version recorded in the file itself, kept so the UI can show which
                    // firmware the file was saved for.
                    LastLoadedFileVersion = raw.Version;
                    LastMigration = ConfigMigrationService.Migrate(raw, target);
                }
            }
            else
            {
                // Other services fill the passed model in place; the returned model is not used.
                await _persistenceService.LoadAsync(target, filePath);
            }

            CurrentConfig = target;
            OnPropertyChanged(nameof(CurrentConfig));
        }
        
        public async Task SaveConfigurationAsync(string filePath)
        {
            // Nothing is written when no configuration is loaded.
            if (CurrentConfig != null)
            {
                await _persistenceService.SaveAsync(CurrentConfig, filePath);
            }
        }
        
        public void ResetConfigurationToDefaults()
        {
            CurrentConfig = CreateModelForId(_targetId);
        }

        /// <summary>Builds a factory-default config model for the given catalog entry.</summary>
        private ConfigurationModel CreateModelForId(string firmwareId)
        {
            // Only the JSON service can build a model for a specific catalog id; any other service
            // returns its single default configuration whatever id is asked for.
            if (_persistenceService is JsonFilePersistenceService jsonSvc)
                return jsonSvc.CreateConfiguration(firmwareId);
            return _persistenceService.GetDefaultConfiguration();
        }

        /// <summary>
        /// Selects a firmware version to configure for and switches the model to
        /// factory defaults of that version, migrating the current parameters over.
        /// Returns what could not be migrated (reset to default or dropped).
        /// </summary>
        public MigrationResult SelectFirmwareVersion(string firmwareId)
        {
            // An unknown id falls back to the latest catalog entry, and that entry's id, not the
            // requested one, becomes _targetId.
            var target = FirmwareCatalog.ById(firmwareId) ?? FirmwareCatalog.Latest;
            var newModel = CreateModelForId(target.Id);
            // Migration copies the open values into the new defaults before the model is swapped;
            // with no open config an empty result is reported.
            var result = CurrentConfig != null
                ? ConfigMigrationService.Migrate(CurrentConfig, newModel)
                : new MigrationResult();

            _targetId = target.Id;
            // Marks the choice as explicit so a later connect or device refresh does not switch
            // the target back to the device's version.
            _targetChosenByUser = true;
            LastMigration = result;
            CurrentConfig = newModel;
            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
            return result;
        }

        /// <summary>
        /// Reads the SID from the connected device and updates FirmwareSID/DetectedVersion.
        /// <paramref name="followDevice"/> follows the device's actual firmware even when the
        /// user had picked a target manually.
        /// </summary>
        public void RefreshDetectedFirmware(bool followDevice)
        {
            // A missing communicator or a device that returns 0 means no SID was read; the method
            // then returns without changing the SID, target or notifications.
            var sid = _communicator?.GetSID() ?? 0;
            if (sid == 0) return;
            FirmwareSID = sid;

            string deviceId = FirmwareCatalog.Resolve(sid).Id;
            // With followDevice false, a user-chosen target is kept and only FirmwareSID and the
            // mismatch flag update.
            if (followDevice || !_targetChosenByUser)
                FollowDeviceVersion(deviceId);

            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
        }

        /// <summary>Makes the device's version the target, migrating the open values into its model.</summary>
        private void FollowDeviceVersion(string deviceId)
        {
            // Same id means no model swap, so open values and the previous LastMigration are kept.
            if (deviceId == _targetId) return;
            var newModel = CreateModelForId(deviceId);
            if (CurrentConfig != null)
                LastMigration = ConfigMigrationService.Migrate(CurrentConfig, newModel);
            _targetId = deviceId;
            // Following the device clears any earlier user choice, so later refreshes keep
            // tracking the device.
            _targetChosenByUser = false;
            CurrentConfig = newModel;
        }

        public async Task ConnectAsync()
        {
            // A new source on every connect so polling is not blocked by a token cancelled in a
            // previous session.
            _pollingCts = new CancellationTokenSource();
            await _communicator.ConnectAsync();
            // Read after the connection is up; the target follows it only when the user has not
            // picked one.
            FirmwareSID = _communicator.GetSID();
            if (!_targetChosenByUser) FollowDeviceVersion(FirmwareCatalog.Resolve(FirmwareSID).Id);
            OnPropertyChanged(nameof(TargetVersion));
            OnPropertyChanged(nameof(IsTargetMismatch));
            // Online state comes from the communicator after connecting, and the timer is started
            // only if LiveUpdate is also on.
            IsOnline = _communicator.GetConnectionStatus();
            UpdatePollingStatus();
        }

        public async Task DisconnectAsync()
        {
            // Cancel first so a running tick stops at its next token check and the finally block
            // does not restart the timer.
            _pollingCts?.Cancel();
            UpdatePollingStatus();
            await Task.Delay(100); // Give time for the _isPolling flag to be reset
            // The Modbus link is closed only after polling has been told to stop and given 100 ms
            // to finish.
            await _communicator.DisconnectAsync();
            IsOnline = _communicator.GetConnectionStatus();
            // Re-evaluated after the link state changes so the timer stays stopped when the device
            // is offline.
            UpdatePollingStatus();
        }

        public void SetLiveUpdateStatus(bool isLive)
        {
            this.LiveUpdate = isLive;
            UpdatePollingStatus(); // Timer starts/stops automatically
        }
        
        /// <summary>
        /// Timer starts/stops based on LiveUpdate and IsOnline.
        /// </summary>
        private void UpdatePollingStatus()
        {
            // Both conditions are needed: the timer runs only for an online device with live
            // updates enabled.
            if (IsOnline && LiveUpdate)
            {
                _statusPollingTimer.Start();
            }
            else
            {
                _statusPollingTimer.Stop();
            }
        }

        public void SetLiveParameters(IEnumerable<Parameter> parametersToPoll)
        {
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection are not seen. The Parameter objects themselves are shared.
            _liveParametersToUpdate = parametersToPoll.ToList();
        }

        public void SetRefreshrate(int refreshRate)
        {
            // Values below 100 ms are raised to 100, e.g. 50 becomes 100 while 1000 stays 1000.
            this.RefreshInterval = Math.Max(100, refreshRate);
            _statusPollingTimer.Interval = this.RefreshInterval;
        }

        /// <summary>
        /// "Light" endless polling process for the live parameters.
        /// Triggered every RefreshInterval milliseconds.
        /// </summary>
        private async void OnStatusTimerElapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            // Prevent multiple processes from running simultaneously
            if (_isPolling) return;

            // All exceptions are swallowed, so a failed or cancelled read only skips that tick and
            // the finally block still decides whether to restart.
            try
            {
                _isPolling = true;
                // Stopping the AutoReset timer keeps ticks from piling up while a slow Modbus read
                // is in flight.
                _statusPollingTimer.Stop(); // Pause timer until we finish

                if (_pollingCts != null && !_pollingCts.IsCancellationRequested)
                {
                    // ReadLiveParametersAsync itself returns at once when LiveUpdate is off, the
                    // device is offline, no config is open, or the live list is empty.
                    await ReadLiveParametersAsync(_pollingCts.Token, null);
                }
            }
            catch (OperationCanceledException) {}
            catch (Exception) {}
            finally
            {
                // Restart is decided after the read, so a disconnect or a LiveUpdate change during
                // the read leaves the timer stopped.
                _isPolling = false;
                // Restart timer only if we are still online, LiveUpdate is true, and polling was not canceled
                if (IsOnline && LiveUpdate && _pollingCts != null && !_pollingCts.IsCancellationRequested)
                {
                    _statusPollingTimer.Start();
                }
            }
        }

        /// <summary>
        /// "Heavy" process: reads all writable parameters of the current configuration,
        /// reporting progress.
        /// </summary>
        public async Task ReadAllFromDeviceAsync(CancellationToken token, IProgress<int>? progress)
        {
            // Throws if already cancelled. Being offline or having no config returns quietly
            // without any progress report.
            token.ThrowIfCancellationRequested();
            if (!IsOnline || CurrentConfig == null) return;

            // Sorting by address is required: the block builder only merges neighbouring list
            // entries whose addresses are contiguous.
            var parametersToRead = CurrentConfig.Parameters
                .Where(p => !p.IsReadOnly)
                .OrderBy(p => p.ModbusHoldingRegisterAddress)
                .ToList();
                
            if (parametersToRead.Count == 0) 
            {
                // An empty set still reports 100 so a progress bar completes.
                progress?.Report(100);
                return;
            }

            await ReadParameterBlocksAsync(parametersToRead, token, progress);
        }
        
        /// <summary>
        /// "Light" process: reads only the parameters passed to SetLiveParameters.
        /// </summary>
        public async Task ReadLiveParametersAsync(CancellationToken token, IProgress<int>? progress)
        {
            token.ThrowIfCancellationRequested();
            if (!LiveUpdate || !IsOnline || CurrentConfig == null)                
            {
                return;
            }
            if (!_liveParametersToUpdate.Any()) return;
            
            // The live list is not sorted here, so blocks only merge where the caller's order is
            // already ascending and contiguous.
            var paramsToRead = _liveParametersToUpdate;

            await ReadParameterBlocksAsync(paramsToRead, token, progress);
        }

        /// <summary>
        /// Common reading logic for blocks (up to 100 registers).
        /// </summary>
        private async Task ReadParameterBlocksAsync(List<Parameter> paramsToRead, CancellationToken token, IProgress<int>? progress)
        {
            // Blocks are built greedily. For parameters at 10 (1 register), 11 (2), 13 (1) and 20
            // (1), the first block starts at 10 with 4 registers and holds three parameters. The
            // second block starts at 20 with 1 register.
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
                while (j < paramsToRead.Count)
                {
                    var nextParam = paramsToRead[j];
                    // Where the next parameter must start for the block to stay contiguous: block
                    // start plus the registers gathered so far.
                    ushort expectedNextAddress = (ushort)(startAddress + totalRegistersInBlock);

                    // A block is cut at any address gap or when adding the next parameter would
                    // exceed 100 registers.
                    if (nextParam.ModbusHoldingRegisterAddress != expectedNextAddress ||
                        totalRegistersInBlock + nextParam.GetRegisterCount() > 100)
                    {
                        break; // Gap in addresses or block size limit reached.
                    }

                    currentBlock.Add(nextParam);
                    totalRegistersInBlock += nextParam.GetRegisterCount();
                    j++;
                }

                // If the device went offline mid-run, the remaining blocks are skipped without
                // reading or reporting progress.
                if (!IsOnline)
                {
                    i = j;
                    continue; 
                }

                ushort[]? allRegisters;
                // Addresses above 10000 are read as input registers at address minus 10000, e.g.
                // 10005 reads input register 5. An address of exactly 10000 is read as a holding
                // register.
                if (startAddress > 10000)
                    allRegisters = await _communicator!.SafeMBM_ReadInputRegistersAsync((ushort)(startAddress- 10000), totalRegistersInBlock, token);
                else
                    allRegisters = await _communicator!.SafeMBM_ReadHoldingRegistersAsync(startAddress, totalRegistersInBlock, token);

                // A null or short reply leaves these parameters' values untouched and reports no
                // progress for them.
                if (allRegisters == null || allRegisters.Length < totalRegistersInBlock)
                {
                    i = j;
                    continue; // Skip block if reading was canceled or failed.
                }

                // Each parameter takes its own slice of the reply. For the block at 10 above, the
                // slices are [0], [1..2] and [3].
                int registerOffset = 0;
                foreach (var param in currentBlock)
                {
                    var registerCount = param.GetRegisterCount();
                    var paramData = allRegisters.Skip(registerOffset).Take(registerCount).ToArray();

                    ParseParameterValue(param, paramData);

                    registerOffset += registerCount;
                    parametersProcessed++;
                }

                if (progress != null && totalParameters > 0)
                {
                    // Integer percentage of parameters parsed so far, e.g. 7 of 9 gives 77.
                    int percentage = (parametersProcessed * 100) / totalParameters;
                    progress.Report(percentage);
                }

                i = j;
            }
        }

        /// <summary>
        /// Converts raw Modbus data into strongly typed Parameter.Value.
        /// The value is stored raw, without scaling.
        /// </summary>
        private void ParseParameterValue(Parameter param, ushort[] data)
        {
            // Too few registers leaves the value unchanged; an unknown DataType also falls through
            // the switch without touching it.
            if (data == null || data.Length < param.GetRegisterCount()) return;

            // Two-register values arrive low word first.
            switch (param.DataType)
            {
                case "bool":
                    param.Value = data[0] != 0;
                    break;
                case "byte":
                    // Keeps only the low 8 bits, e.g. 0x1234 gives 0x34.
                    param.Value = (byte)(data[0] & 0xFF);
                    break;
                case "sbyte":
                    // The low byte is reinterpreted as signed, e.g. 0x00FF gives -1.
                    param.Value = (sbyte)(short)data[0];
                    break;
                case "ushort":
                    param.Value = data[0];
                    break;
                case "short":
                    param.Value = (short)data[0];
                    break;
                case "float":
                    // data[0] is the low word, e.g. {0x0000, 0x3F80} gives bits 0x3F800000, which
                    // is 1.0f.
                    uint floatRaw = ((uint)data[1] << 16) | data[0];
                    param.Value = BitConverter.ToSingle(BitConverter.GetBytes(floatRaw), 0);
                    break;

                case "uint":
                    uint uintRaw = ((uint)data[1] << 16) | data[0];
                    param.Value = uintRaw;
                    break;
                
                case "string":
                    // Each register becomes two bytes in BitConverter order (low byte first on
                    // little-endian machines), and trailing NUL padding is trimmed.
                    var stringBytes = data.SelectMany(BitConverter.GetBytes).ToArray();
                    param.Value = System.Text.Encoding.ASCII.GetString(stringBytes).TrimEnd('\0');
                    break;
            }
        }

        public async Task<bool> WriteAllToDeviceAsync(CancellationToken token, IProgress<int>? progress)
        {
            token.ThrowIfCancellationRequested();
            if (!IsOnline) return false;

            // Read-only parameters are skipped and the rest sorted by address so contiguous ones
            // can share one write.
            List<Parameter> parametersToWrite = CurrentConfig!.Parameters
                .Where(p => !p.IsReadOnly)
                .OrderBy(p => p.ModbusHoldingRegisterAddress)
                .ToList();

            int parametersProcessed = 0;
            int totalParameters = parametersToWrite.Count;

            int i = 0;
            while (i < parametersToWrite.Count)
            {
                var firstParam = parametersToWrite[i];
                List<ushort> blockData = new List<ushort>();
                ushort startAddress = firstParam.ModbusHoldingRegisterAddress;
                ushort currentBlockSize = 0;

                // Starts at i, and the size check is skipped for an empty block, so the first
                // parameter is always taken and each outer pass advances.
                int j = i;
                while (j < parametersToWrite.Count)
                {
                    var param = parametersToWrite[j];
                    ushort expectedAddress = (ushort)(startAddress + currentBlockSize);
                    ushort[] paramData = GetParameterData(param);
                    
                    // Same gap and 100-register rules as the read path, applied to the encoded
                    // register data.
                    if (param.ModbusHoldingRegisterAddress != expectedAddress || (currentBlockSize > 0 && currentBlockSize + paramData.Length > 100))
                    {
                        break; 
                    }

                    blockData.AddRange(paramData);
                    currentBlockSize += (ushort)paramData.Length;
                    j++;
                    parametersProcessed++;
                }

                if (blockData.Any())
                {
                    // The first failed block write ends the whole operation with false; blocks
                    // already written stay on the device.
                    if (!await _communicator.SafeMBM_WriteMultipleRegistersAsync(startAddress, blockData.ToArray(), token)) return false;
                    await Task.Delay(50); // Small delay between block sends.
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
        /// Converts the value (param.Value) into raw Modbus data (ushort[]).
        /// The value is sent raw, without scaling.
        /// </summary>
        private ushort[] GetParameterData(Parameter param)
        {
            // Encoding mirrors ParseParameterValue so a value read and written back yields the
            // same registers.
            switch (param.DataType)
            {
                // Two-register values are sent low word first.
                case "bool":
                    return new ushort[] { Convert.ToUInt16(param.Value) };
                case "byte":
                    return new ushort[] { Convert.ToByte(param.Value) };
                case "sbyte":
                    // Negative values wrap to their 16-bit two's complement, e.g. -1 becomes
                    // 0xFFFF.
                    return new ushort[] { (ushort)Convert.ToSByte(param.Value) };
                case "ushort":
                    return new ushort[] { Convert.ToUInt16(param.Value) };
                case "short":
                    return new ushort[] { (ushort)Convert.ToInt16(param.Value) };
                case "uint":
                    uint uintVal = Convert.ToUInt32(param.Value);
                    // Low word first, e.g. 0x12345678 becomes {0x5678, 0x1234}.
                    return new ushort[] { (ushort)(uintVal & 0xFFFF), (ushort)(uintVal >> 16) };
                case "float":
                    uint floatAsUint = BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToSingle(param.Value)), 0);
                    return new ushort[] { (ushort)(floatAsUint & 0xFFFF), (ushort)(floatAsUint >> 16) };

                case "string":
                    string strValue = (param.Value as string ?? "");
                    // The field size is MaxLength bytes when set, otherwise the string's own
                    // length.
                    int maxBytes = param.MaxLength ?? strValue.Length;

                    if (strValue.Length > maxBytes) strValue = strValue.Substring(0, maxBytes);
                    // Shorter strings are zero-padded to the field size. E.g. MaxLength 5 with
                    // "AB" gives A, B, 0, 0, 0.
                    byte[] bytes = new byte[maxBytes];
                    System.Text.Encoding.ASCII.GetBytes(strValue, 0, strValue.Length, bytes, 0);

                    if (bytes.Length % 2 != 0)
                    {
                        // An odd byte count gets one extra zero byte, so the 5-byte example
                        // becomes 6 bytes and 3 registers.
                        Array.Resize(ref bytes, bytes.Length + 1);
                    }

                    ushort[] data = new ushort[bytes.Length / 2];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = BitConverter.ToUInt16(bytes, i * 2);
                    }
                    return data;
                default:
                    // Unknown types produce no registers. A single write is then skipped, and a
                    // block write adds nothing for that parameter.
                    return Array.Empty<ushort>();
            }
        }

        public async Task WriteParameterToDeviceAsync(Parameter param, CancellationToken token, IProgress<int>? progress)
        {
            token.ThrowIfCancellationRequested();
            // Offline, read-only and unencodable parameters all return without writing and without
            // signalling the caller.
            if (!IsOnline) return;
            if (param.IsReadOnly)
                return;

            ushort[] dataToWrite = GetParameterData(param);
            if (dataToWrite == null || dataToWrite.Length == 0) return;

            await _communicator.SafeMBM_WriteMultipleRegistersAsync(param.ModbusHoldingRegisterAddress, dataToWrite, token);
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Handlers run later on the captured context, not inside the setter. With no captured
            // context, no notification is raised.
            _uiContext?.Post(_ => { PropertyChanged?.Invoke(sender: this, new PropertyChangedEventArgs(propertyName)); }, null);
        }
        
        /// <summary>
        /// Stops polling and detaches from the communicator's event so status changes no longer
        /// reach this object. The communicator itself is not disconnected here.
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

        public async Task<bool> SaveConfigurationToDeviceEepromAsync(CancellationToken token)
        {
            // Each device command throws when offline instead of returning false; the returned
            // flag is the communicator's result for the single coil or register write.
            if (!IsOnline) throw new InvalidOperationException(SharedResources.Strings.OfflineCommandError);
            return await _communicator!.SafeMBM_WriteSingleCoilAsync(DeviceCommands.SAVE_TO_EEPROM_COIL, true, token);
        }

        public async Task<bool> ReadConfigurationDefaultsAsync(CancellationToken token)
        {
            if (!IsOnline) throw new InvalidOperationException(SharedResources.Strings.OfflineCommandError);
            return await _communicator!.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_FIRMWARE_DEFAULTS_COIL, true, token);
        }

        public async Task<bool> ReadConfigurationEEPROMAsync(CancellationToken token)
        {
            if (!IsOnline) throw new InvalidOperationException(SharedResources.Strings.OfflineCommandError);
            return await _communicator!.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_CONFIG_FROM_EEPROM_COIL, true, token);
        }

        public async Task<bool> ResetDeviceAsync(CancellationToken token)
        {
            if (!IsOnline) throw new InvalidOperationException(SharedResources.Strings.OfflineCommandError);
            return await _communicator!.SafeMBM_WriteSingleRegisterAsync(DeviceCommands.RESET_DEVICE_REGISTER, DeviceCommands.RESET_DEVICE_VALUE, token);
        }

        public async Task<bool> ACKDeviceAsync(CancellationToken token)
        {
            if (!IsOnline) throw new InvalidOperationException(SharedResources.Strings.OfflineCommandError);
            return await _communicator!.SafeMBM_WriteSingleCoilAsync(DeviceCommands.ACK_ALARMS_COIL, true, token);
        }

        public async Task BackupEepromToHexAsync(string filePath, IProgress<int>? progress, CancellationToken token)
        {
            if (!IsOnline) throw new InvalidOperationException("Device is not online.");

            // The hex service calls the read callback once per record at increasing byte offsets
            // and turns the returned bytes into hex text.
            string hexContent = await _hexFileService.GenerateHexContentAsync(
                readChunkFunc: async (byteOffset) =>
                {
                    // Two EEPROM bytes per register, so byte offset 32 maps to base address plus
                    // 16.
                    ushort modbusAddress = (ushort)(DeviceCommands.EEPROM_MODBUS_BASE_ADDRESS + (byteOffset / 2));
                    ushort registerCount = 8; // 16 bytes = 8 registers
                    ushort[]? registers = await _communicator!.SafeMBM_ReadHoldingRegistersAsync(modbusAddress, registerCount, token);
                    // Returning null reports the failed read to the hex service.
                    if (registers == null) return null;

                    var byteArray = new byte[DeviceCommands.EEPROM_BLOCK_SIZE];
                    // Copies the register memory as bytes, so each register contributes its bytes
                    // in machine order.
                    Buffer.BlockCopy(registers, 0, byteArray, 0, DeviceCommands.EEPROM_BLOCK_SIZE);

                    // 1024 bytes total EEPROM
                    progress?.Report((
                    byteOffset + DeviceCommands.EEPROM_BLOCK_SIZE) * 100 / DeviceCommands.EEPROM_TOTAL_BYTES);
                    await Task.Delay(50); // Small delay between reads to give device breathing room
                    return byteArray;
                },
                totalSize: DeviceCommands.EEPROM_TOTAL_BYTES,
                recordSize: DeviceCommands.EEPROM_BLOCK_SIZE,
                baseAddress: DeviceCommands.EEPROM_START_ADDRESS
            );

            // Writes the file only after every chunk was read, replacing any existing file.
            File.WriteAllText(filePath, hexContent);
        }
        
        public async Task RestoreEepromFromHexAsync(string filePath, IProgress<int>? progress, CancellationToken token)
        {
            if (!IsOnline) throw new InvalidOperationException("Device is not online.");

            // The whole file is read before anything is sent, so a missing file throws before the
            // device is touched.
            string hexContent = File.ReadAllText(filePath);

            // Byte offsets come from the order and lengths of the chunks, not from the record
            // addresses, so records are placed back to back from the EEPROM start.
            int nextByteOffset = 0;
            await _hexFileService.ParseAndWriteHexContentAsync(
                hexContent,
                writeChunkFunc: async (physicalAddress, data) =>
                {
                    int byteOffset = nextByteOffset;
                    nextByteOffset += data.Length;

                    if (byteOffset >= DeviceCommands.EEPROM_TOTAL_BYTES) return;           // ignore foreign blocks
                    // A chunk crossing the end is cut. For example, with a 1024-byte total, an
                    // 8-byte chunk at offset 1020 writes only 4 bytes.
                    int cappedLength = Math.Min(data.Length, DeviceCommands.EEPROM_TOTAL_BYTES - byteOffset);
                    // Only an empty chunk reaches this point with nothing to write.
                    if (cappedLength <= 0) return;

                    ushort modbusAddress = (ushort)(DeviceCommands.EEPROM_MODBUS_BASE_ADDRESS + (byteOffset / 2));
                    // An odd byte count leaves the last register's high byte zero.
                    var registerData = new ushort[(cappedLength + 1) / 2];
                    // Copies the chunk's bytes into registers; an odd byte count such as 5 fills 3
                    // registers.
                    Buffer.BlockCopy(data, 0, registerData, 0, cappedLength);

                    await _communicator.SafeMBM_WriteMultipleRegistersAsync(modbusAddress, registerData, token);
                },
                progress: progress
            );
        }
    }
}
