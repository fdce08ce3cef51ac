/*
 * Binds a device configuration editor to a Modbus link. It holds a configuration model for a
 * target firmware version. It migrates values between version models when the user picks a
 * version, when a file is loaded, or when the connected device's SID calls for it, and it tracks
 * whether target and device disagree. A timer polls two fixed register windows while the link is
 * online and live update is on. Bulk reads and writes group contiguous parameters into blocks that
 * grow only while they stay within 100 registers, and device commands and EEPROM hex backup and
 * restore go through the communicator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvtenexConf.Core;
using RPMConfV7.Firmware;
using K1W16V3.HexFileServiceNS;
using RPMConfV7.Persistence;
using System.Text;
using System.Timers;

namespace RPMConfV7.MainViewModelNS;

/// <summary>
/// PropertyChanged is raised only through the context captured at construction, and Dispose must
/// run to stop the timer and unhook the communicator's status event.
/// </summary>
public class MainViewModel : INotifyPropertyChanged, IDisposable
{
    private readonly IConfigPersistenceService _persistenceService;
    private readonly IHexFileService _hexFileService;
    private readonly IModbusCommunicator _communicator;
    private readonly IKUIService _uiService;
    /// <summary>
    /// Captured from the constructing thread; every property notification and every
    /// connection-status update is posted to it, so when it is null no PropertyChanged is raised at
    /// all.
    /// </summary>
    private readonly SynchronizationContext _uiContext;

    private ConfigurationModel _configModel;
    /// <summary>
    /// SID last read from the device; 0 means none has been read, which keeps DetectedVersion null
    /// and IsTargetMismatch false.
    /// </summary>
    private ushort _firmwareSid;
    /// <summary>
    /// Id of the firmware version being edited; TargetVersion falls back to the latest catalog
    /// entry when this id is not found.
    /// </summary>
    private string _targetId;
    /// <summary>
    /// Set by SelectFirmwareVersion; while true, device detection leaves the target alone unless
    /// RefreshDetectedFirmware is called with followDevice. FollowDeviceVersion clears it again.
    /// </summary>
    private bool _targetChosenByUser;

    private readonly System.Timers.Timer _statusPollingTimer;
    /// <summary>
    /// Re-entry guard for OnStatusTimerElapsed, since System.Timers.Timer callbacks run on pool
    /// threads and can overlap.
    /// </summary>
    private bool _isPolling;
    /// <summary>
    /// Created on connect and cancelled on disconnect or Dispose; a tick only reads while a source
    /// exists and is not cancelled.
    /// </summary>
    private CancellationTokenSource _pollingCts;
    /// <summary>
    /// Returns CancellationToken.None when no source exists, for example when the view model
    /// started offline and has never connected.
    /// </summary>
    public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

    public ConfigurationModel CurrentConfig
    {
        get => _configModel;
        set
        {
            _configModel = value;
            OnPropertyChanged(nameof(CurrentConfig));
        }
    }

    /// <summary>The real SID advertised by the connected device (0 when offline / unread).</summary>
    public ushort FirmwareSID
    {
        get => _firmwareSid;
        private set { _firmwareSid = value; OnPropertyChanged(nameof(FirmwareSID)); }
    }

    /// <summary>The firmware version the user is editing / saving.</summary>
    public FirmwareVersionInfo TargetVersion =>
        FirmwareCatalog.ById(_targetId) ?? FirmwareCatalog.Latest;

    /// <summary>Version resolved from the connected device's SID (null when offline).</summary>
    public FirmwareVersionInfo DetectedVersion => _firmwareSid != 0 ? FirmwareCatalog.Resolve(_firmwareSid) : null;

    /// <summary>
    /// True only when online, a SID has been read and the target version does not match that SID;
    /// offline it is always false.
    /// </summary>
    public bool IsTargetMismatch => IsOnline && _firmwareSid != 0 && !TargetVersion.MatchesSid(_firmwareSid);

    // Outcome of the most recent config load/migration — consumed by the shell to notify the user.
    public MigrationResult LastMigration { get; private set; }
    /// <summary>
    /// Version string of the last file read; null when nothing was loaded or the persistence
    /// service cannot read raw files.
    /// </summary>
    public string LastLoadedFileVersion { get; private set; }

    private bool _isOnline;
    public bool IsOnline
    {
        get => _isOnline;
        private set { _isOnline = value; OnPropertyChanged(nameof(IsOnline)); }
    }

    private bool _liveUpdate;
    public bool LiveUpdate
    {
        get => _liveUpdate;
        private set { _liveUpdate = value; OnPropertyChanged(nameof(LiveUpdate)); }
    }

    private int _refreshInterval;
    public int RefreshInterval
    {
        get => _refreshInterval;
        private set { _refreshInterval = value; OnPropertyChanged(nameof(RefreshInterval)); }
    }

    /// <summary>
    /// Must be constructed on the thread whose SynchronizationContext should receive notifications.
    /// sid picks the initial target before any device read, and the polling source is created only
    /// when the link is already up.
    /// </summary>
    public MainViewModel(IConfigPersistenceService persistenceService, IModbusCommunicator communicator, IKUIService uiService, ushort sid)
    {
        _uiContext = SynchronizationContext.Current;
        UiThreadHelper.SetContext(_uiContext);
        _persistenceService = persistenceService;
        _hexFileService = new HexFileService();

        _uiService = uiService;

        _communicator = communicator;
        _firmwareSid = sid;
        _targetId = FirmwareCatalog.Resolve(sid).Id;

        if (_communicator != null)
        {
            _communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
            IsOnline = _communicator.GetConnectionStatus();
            if (IsOnline)
            {
                _pollingCts = new CancellationTokenSource();
            }
        }
        else
        {
            IsOnline = false;
        }

        // The field is still 0 here, so the first interval is always 500 ms; the private setter is
        // bypassed, so no change notification is raised.
        if (_refreshInterval < 100) _refreshInterval = 500;

        // The polling timer persists for the application's lifetime, with its interval adjusted by settings
        _statusPollingTimer = new System.Timers.Timer(RefreshInterval);
        _statusPollingTimer.Elapsed += OnStatusTimerElapsed;
        _statusPollingTimer.AutoReset = true;

        // The default model is built for the target resolved from sid.
        ResetConfigurationToDefaults();
        // LiveUpdate starts false, so this call leaves the timer stopped until SetLiveUpdateStatus
        // turns live update on.
        UpdatePollingStatus();
    }

    public void OpenSettings() => _uiService?.ShowSettingsDialog();

    private void OnConnectionStatusChanged(object sender, bool isConnected)
    {
        // Posting moves the handling onto the captured context, so the polling source, timer and
        // bound properties change there rather than on the thread that raised the event.
        _uiContext.Post(_ =>
        {
            if (isConnected)
            {
                // A missing or already cancelled source is replaced; a live one is reused so a
                // running poll keeps its token.
                if (_pollingCts == null || _pollingCts.IsCancellationRequested)
                {
                    _pollingCts?.Dispose();
                    _pollingCts = new CancellationTokenSource();
                }
            }
            if (!isConnected)
            {
                // Cancelling makes a poll in progress stop at its next token check and keeps the
                // tick handler's finally block from restarting the timer.
                _pollingCts?.Cancel();
            }
            if (isConnected)
            {
                // Pick up the connected device's SID. A target version chosen by the user
                // is kept, so the user keeps editing the configuration for that version.
                RefreshDetectedFirmware(followDevice: false);
            }

            // IsOnline is set after the SID refresh, so UpdatePollingStatus sees the new state.
            IsOnline = isConnected;
            UpdatePollingStatus();
        }, null);
    }

    /// <summary>
    /// Builds a model for the current target first, so the result is that target's defaults when
    /// the file yields nothing or the service is not JSON-based.
    /// </summary>
    public async Task LoadConfigurationAsync(string filePath)
    {
        var target = CreateModelForId(_targetId);

        LastMigration = null;
        LastLoadedFileVersion = null;

        // Migrate the loaded content into the model for the version being edited,
        // so the user always works with parameters the selected firmware understands.
        if (_persistenceService is JsonFilePersistenceService json)
        {
            var loaded = await json.LoadRawAsync(filePath);
            if (loaded != null)
            {
                LastLoadedFileVersion = loaded.Version;
                // The file's own version does not change the target; its values are mapped into
                // the target model and the outcome is kept in LastMigration.
                LastMigration = ConfigMigrationService.Migrate(loaded, target);
            }
        }

        CurrentConfig = target;
    }

    /// <summary>
    /// Does nothing when no configuration is held.
    /// </summary>
    public async Task SaveConfigurationAsync(string filePath)
    {
        if (CurrentConfig != null)
            await _persistenceService.SaveAsync(CurrentConfig, filePath);
    }

    public void ResetConfigurationToDefaults()
    {
        CurrentConfig = CreateModelForId(_targetId);
    }

    /// <summary>
    /// The JSON service builds a model for the given firmware id; any other service returns its one
    /// default model and ignores the id.
    /// </summary>
    private ConfigurationModel CreateModelForId(string firmwareId)
    {
        if (_persistenceService is JsonFilePersistenceService json)
        {
            return json.CreateConfiguration(firmwareId);
        }
        return _persistenceService.GetDefaultConfiguration();
    }

    /// <summary>
    /// Switches the configuration editor to another firmware version, migrating the in-memory
    /// configuration so no setting is silently lost. Returns the migration outcome.
    /// </summary>
    public MigrationResult SelectFirmwareVersion(string firmwareId)
    {
        // An unknown id falls back to the latest version, and the returned migration describes the
        // move from the current model to that version.
        var target = FirmwareCatalog.ById(firmwareId) ?? FirmwareCatalog.Latest;
        var newModel = CreateModelForId(target.Id);
        var migration =
            CurrentConfig != null
                ? ConfigMigrationService.Migrate(CurrentConfig, newModel)
                : new MigrationResult();

        _targetId = target.Id;
        _targetChosenByUser = true;   // only a forced device follow overrides this choice
        LastMigration = migration;
        CurrentConfig = newModel;

        // TargetVersion and IsTargetMismatch are computed, so they need explicit notifications
        // after the id changes.
        OnPropertyChanged(nameof(TargetVersion));
        OnPropertyChanged(nameof(IsTargetMismatch));
        return migration;
    }

    /// <summary>
    /// Reads the SID advertised by the connected device (for the status bar / mismatch check).
    /// </summary>
    public void RefreshDetectedFirmware(bool followDevice)
    {
        // A missing communicator or a SID of 0 leaves FirmwareSID and the target unchanged.
        var sid = _communicator?.GetSID() ?? 0;
        if (sid == 0) return;
        FirmwareSID = sid;   // setter raises OnPropertyChanged

        var detected = FirmwareCatalog.Resolve(sid);
        // followDevice forces the device's version even over a user choice; otherwise the device
        // is followed only while the user has not picked a version. The connection handler passes
        // false.
        if (followDevice || !_targetChosenByUser)
            FollowDeviceVersion(detected.Id);
        OnPropertyChanged(nameof(TargetVersion));       // now reflects detection
        OnPropertyChanged(nameof(IsTargetMismatch));
    }

    /// <summary>Makes the device's version the target, migrating the current values into its model.</summary>
    private void FollowDeviceVersion(string deviceId)
    {
        // The same id means nothing to migrate, and the user flag stays as it was.
        if (deviceId == _targetId) return;
        var newModel = CreateModelForId(deviceId);
        if (CurrentConfig != null)
            LastMigration = ConfigMigrationService.Migrate(CurrentConfig, newModel);
        _targetId = deviceId;
        // Following the device counts as automatic, so a later detection may move the target
        // again.
        _targetChosenByUser = false;
        CurrentConfig = newModel;
    }

    /// <summary>
    /// A new polling source is created before the link is opened.
    /// </summary>
    public async Task ConnectAsync()
    {
        _pollingCts = new CancellationTokenSource();
        await _communicator.ConnectAsync();

        // The SID is read right after connecting; the connection-status handler also refreshes it
        // when its event fires.
        FirmwareSID = _communicator.GetSID();
        // As in RefreshDetectedFirmware, a user-selected target survives a connect. Otherwise the
        // current values are migrated into a model for the device's version.
        if (!_targetChosenByUser) FollowDeviceVersion(FirmwareCatalog.Resolve(FirmwareSID).Id);

        OnPropertyChanged(nameof(TargetVersion));
        OnPropertyChanged(nameof(IsTargetMismatch));
    }

    public async Task DisconnectAsync()
    {
        _pollingCts?.Cancel(); // stop polling
        // The timer is stopped here only if IsOnline or LiveUpdate is already false; otherwise the
        // cancelled token makes the next tick skip its read and leave the timer stopped.
        UpdatePollingStatus();
        // The pause sits between cancellation and closing the link, giving a read in progress time
        // to see the cancelled token.
        await Task.Delay(100);
        await _communicator.DisconnectAsync();
    }

    /// <summary>
    /// Toggling live update starts or stops the timer at once, provided the link is online.
    /// </summary>
    public void SetLiveUpdateStatus(bool isLive)
    {
        LiveUpdate = isLive;
        UpdatePollingStatus();
    }

    /// <summary>
    /// The timer runs only while both online and live update hold; this method and the tick
    /// handler's finally block are the only places that start it.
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

    public void SetRefreshrate(int refreshRate)
    {
        // Example: 20 gives 100 and 750 stays 750. Setting Interval on a running
        // System.Timers.Timer takes effect at once.
        RefreshInterval = Math.Max(100, refreshRate); // Minimum 100ms for safety
        _statusPollingTimer.Interval = RefreshInterval;
    }

    /// <summary>
    /// async void because it is a timer event handler; nothing awaits it, so exceptions are caught
    /// here.
    /// </summary>
    private async void OnStatusTimerElapsed(object sender, ElapsedEventArgs e)
    {
        // A tick that arrives while another poll is still running is dropped.
        if (_isPolling)
            return;

        try
        {
            _isPolling = true;
            // Stop the timer during the poll to prevent the next tick from firing mid-poll
            _statusPollingTimer.Stop();

            // With no source, or a cancelled one, the tick does nothing but the restart check.
            if (_pollingCts != null && !_pollingCts.IsCancellationRequested)
            {
                await ReadLiveParametersAsync(_pollingCts.Token);
            }
        }
        catch (OperationCanceledException)
        {
            // Normal when disconnecting
        }
        catch (Exception)
        {
        }
        finally
        {
            _isPolling = false;
            // The timer restarts only while every polling condition still holds, so a disconnect
            // or a live-update switch during the poll leaves it stopped.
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

        // Only writable parameters are read, sorted by address so the block grouping can merge
        // neighbours.
        var paramsToRead = CurrentConfig.Parameters.Where(p => !p.IsReadOnly).OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();
        await ReadParameterBlocksAsync(paramsToRead, token);
    }

    public async Task ReadLiveParametersAsync(CancellationToken token)
    {
        token.ThrowIfCancellationRequested();

        // Returns quietly when live update is off, the link is offline or no model is loaded.
        if (!LiveUpdate || !IsOnline || CurrentConfig == null) return;

        // Read live data block (Holding Registers 80 to 97)
        ushort liveDataStartAddr = 80;
        ushort liveDataEndAddr = 97;
        var liveParams = CurrentConfig.Parameters
            .Where(p => p.ModbusHoldingRegisterAddress >= liveDataStartAddr && p.ModbusHoldingRegisterAddress <= liveDataEndAddr)
            .OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();
        // With no parameter in 80–97 the method returns before the 10–18 range as well, so neither
        // range is read.
        if (!liveParams.Any()) return;

        await ReadParameterBlocksAsync(liveParams, token);

        // Also read instantaneous measurement registers 10 through 18
        liveDataStartAddr = 10;
        liveDataEndAddr = 18;
        var instantaneousParams = CurrentConfig.Parameters
            .Where(p => p.ModbusHoldingRegisterAddress >= liveDataStartAddr && p.ModbusHoldingRegisterAddress <= liveDataEndAddr)
            .OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();

        if (!instantaneousParams.Any()) return;

        await ReadParameterBlocksAsync(instantaneousParams, token);
    }

    /// <summary>
    /// Expects the list sorted by address; a gap or the 100-register cap starts a new block.
    /// Example: parameters at 80 (1 register), 81 (2), 83 (1) and 90 (1) give one read of 4
    /// registers at 80 and one read of 1 register at 90.
    /// </summary>
    private async Task ReadParameterBlocksAsync(List<Parameter> paramsToRead, CancellationToken token)
    {
        // Read logic minimizes round trips by grouping contiguous holding registers
        int i = 0;
        while (i < paramsToRead.Count)
        {
            token.ThrowIfCancellationRequested();

            // Find the length of the contiguous block starting at index i
            List<Parameter> currentBlock = new List<Parameter>();
            Parameter firstParam = paramsToRead[i];
            currentBlock.Add(firstParam);

            ushort blockStartAddr = firstParam.ModbusHoldingRegisterAddress;
            ushort totalRegistersInBlock = firstParam.GetRegisterCount();

            int j = i + 1;
            while (j < paramsToRead.Count)
            {
                Parameter nextParam = paramsToRead[j];
                // The next parameter must start at the block start plus the registers gathered so
                // far.
                ushort expectedAddr = (ushort)(blockStartAddr + totalRegistersInBlock);

                // If it is contiguous and within the block read register limit (100 registers per message)
                if (nextParam.ModbusHoldingRegisterAddress == expectedAddr && (totalRegistersInBlock + nextParam.GetRegisterCount()) <= 100)
                {
                    currentBlock.Add(nextParam);
                    totalRegistersInBlock += nextParam.GetRegisterCount();
                    j++;
                }
                else
                {
                    break;
                }
            }

            // If the link drops mid-loop, the remaining blocks are skipped without a read and
            // their values stay as they were.
            if (!IsOnline)
            {
                i = j;
                continue;
            }

            // Read the block
            ushort[] blockData = await _communicator.SafeMBM_ReadHoldingRegistersAsync(blockStartAddr, totalRegistersInBlock, token);

            // A null or short reply leaves every parameter of the block unchanged instead of
            // filling part of it.
            if (blockData != null && blockData.Length >= totalRegistersInBlock)
            {
                // Demux the block back to individual parameters
                int offset = 0;
                foreach (var param in currentBlock)
                {
                    ushort regCount = param.GetRegisterCount();
                    // Each parameter takes its own register count from the running offset; in the
                    // example above, the parameter at 81 receives elements 1 and 2.
                    ushort[] paramRegs = blockData.Skip(offset).Take(regCount).ToArray();
                    ParseParameterValue(param, paramRegs);
                    offset += regCount;
                }
            }

            i = j;
        }
    }

    private void ParseParameterValue(Parameter param, ushort[] data)
    {
        // Too few registers skip the parameter, and an unknown DataType leaves its value
        // untouched.
        if (data == null || data.Length < param.GetRegisterCount()) return;

        switch (param.DataType)
        {
            case "bool":
                param.Value = data[0] != 0;
                break;
            case "byte":
                // Only the low byte is kept: 0x1234 gives 0x34.
                param.Value = (byte)(data[0] & 0xFF);
                break;
            case "sbyte":
                // The register is read as signed, then cut to its low byte: 0xFFFE gives -2.
                param.Value = unchecked((sbyte)(short)data[0]);
                break;
            case "short":
                param.Value = (short)data[0];
                break;
            case "ushort":
                param.Value = data[0];
                break;
            case "float":
                // The first register is the low word. Example: registers 0x0000 and 0x3F80 combine
                // to 0x3F800000, which is 1.0f.
                uint floatVal = ((uint)data[1] << 16) | data[0];
                param.Value = BitConverter.ToSingle(BitConverter.GetBytes(floatVal), 0);
                break;
            case "uint":
                // Same word order as float: registers 0x0002 and 0x0001 give 0x00010002, which is
                // 65538.
                uint uintVal = ((uint)data[1] << 16) | data[0];
                param.Value = uintVal;
                break;
            case "string":
                // Each register is split in BitConverter's byte order (low byte first on
                // little-endian machines), so register 0x4241 becomes "AB"; trailing NUL padding
                // is trimmed.
                byte[] bytes = data.SelectMany(BitConverter.GetBytes).ToArray();
                param.Value = Encoding.ASCII.GetString(bytes).TrimEnd('\0');
                break;
        }
    }

    /// <summary>
    /// Returns false when offline or when a block write fails; blocks written before the failure
    /// stay written on the device.
    /// </summary>
    public async Task<bool> WriteAllToDeviceAsync(CancellationToken token)
    {
        token.ThrowIfCancellationRequested();

        if (!IsOnline) return false;

        var parametersToWrite = CurrentConfig.Parameters.Where(p => !p.IsReadOnly).OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();

        // Write in optimized contiguous blocks to improve communication speed
        int i = 0;
        while (i < parametersToWrite.Count)
        {
            Parameter firstParam = parametersToWrite[i];
            List<ushort> combinedData = new List<ushort>();
            ushort blockStartAddr = firstParam.ModbusHoldingRegisterAddress;
            ushort totalRegistersWritten = 0;

            int j = i;
            while (j < parametersToWrite.Count)
            {
                Parameter curr = parametersToWrite[j];
                ushort expectedAddr = (ushort)(blockStartAddr + totalRegistersWritten);
                ushort[] currData = GetParameterData(curr);

                // The first parameter of a block is always taken, even beyond 100 registers; later
                // ones must be contiguous and keep the block within 100. Block length follows the
                // encoded data, not GetRegisterCount.
                if (curr.ModbusHoldingRegisterAddress == expectedAddr && (j == i || (totalRegistersWritten + currData.Length) <= 100))
                {
                    combinedData.AddRange(currData);
                    totalRegistersWritten += (ushort)currData.Length;
                    j++;
                }
                else
                {
                    break;
                }
            }

            // A block made only of empty encodings (unknown types) is skipped without a write.
            if (combinedData.Any())
            {
                if (!await _communicator.SafeMBM_WriteMultipleRegistersAsync(blockStartAddr, combinedData.ToArray(), token)) return false;
                // Give the device reasonable time to process/save
                await Task.Delay(50);
            }


            i = j;
        }
        return true;
    }

    /// <summary>
    /// Encodes a value in the layout ParseParameterValue decodes; an unknown type gives an empty
    /// array.
    /// </summary>
    private ushort[] GetParameterData(Parameter param)
    {
        switch (param.DataType)
        {
            case "bool":
                return new ushort[] { Convert.ToUInt16(param.Value) };
            case "byte":
                return new ushort[] { Convert.ToByte(param.Value) };
            case "ushort":
                return new ushort[] { Convert.ToUInt16(param.Value) };
            case "short":
                // unchecked keeps the two's-complement bits: -2 becomes 0xFFFE.
                return new ushort[] { unchecked((ushort)Convert.ToInt16(param.Value)) };
            case "sbyte":
                return new ushort[] { unchecked((ushort)(short)Convert.ToSByte(param.Value)) };
            case "uint":
                uint uintVal = Convert.ToUInt32(param.Value);
                // Low word first, matching the read side: 65538 gives 0x0002 and then 0x0001.
                return new ushort[] { (ushort)(uintVal & 0xFFFF), (ushort)(uintVal >> 16) };
            case "float":
                uint floatVal = BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToSingle(param.Value)), 0);
                return new ushort[] { (ushort)(floatVal & 0xFFFF), (ushort)(floatVal >> 16) };
            case "string":
                string str = param.Value as string ?? "";
                // Without MaxLength the whole string is sent, and ASCII encoding turns non-ASCII
                // characters into '?'. Example: "ABC" gives 3 bytes, padded to 4, so registers
                // 0x4241 and 0x0043 on a little-endian machine.
                int maxLen = param.MaxLength ?? str.Length;
                if (str.Length > maxLen) str = str.Substring(0, maxLen);
                byte[] bytes = Encoding.ASCII.GetBytes(str);
                if (bytes.Length % 2 != 0)
                {
                    Array.Resize(ref bytes, bytes.Length + 1);
                }

                ushort[] regs = new ushort[bytes.Length / 2];
                for (int i = 0; i < regs.Length; i++)
                {
                    regs[i] = BitConverter.ToUInt16(bytes, i * 2);
                }
                return regs;
            default:
                return Array.Empty<ushort>();
        }
    }

    /// <summary>
    /// Offline state, a read-only parameter or an empty encoding sends nothing, and the write's
    /// result is not returned to the caller.
    /// </summary>
    public async Task WriteParameterToDeviceAsync(Parameter param, CancellationToken token)
    {
        token.ThrowIfCancellationRequested();

        if (!IsOnline) return;

        if (param.IsReadOnly)
        {
            return;
        }

        ushort[] data = GetParameterData(param);
        if (data == null || data.Length == 0) return;

        await _communicator.SafeMBM_WriteMultipleRegistersAsync(param.ModbusHoldingRegisterAddress, data, token);
    }

    /// <summary>
    /// Unlike the device command methods below, being offline returns false here instead of
    /// throwing.
    /// </summary>
    public async Task<bool> WriteRegisterAsync(ushort address, ushort value, CancellationToken token)
    {
        token.ThrowIfCancellationRequested();

        if (!IsOnline) return false;

        return await _communicator.SafeMBM_WriteSingleRegisterAsync(address, value, token);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Subscribers run later on the captured context, not inline in the setter that raised the
    /// change.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        _uiContext?.Post(_ =>
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }, null);
    }

    /// <summary>
    /// Polling is cancelled and the source nulled before the timer stops, so a poll in progress
    /// fails the restart check; unhooking the event means no later status update is posted.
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

    /// <summary>
    /// Each device command is one coil or register write whose result is returned, and an offline
    /// call throws InvalidOperationException.
    /// </summary>
    public async Task<bool> SaveConfigurationToDeviceEepromAsync(CancellationToken token)
    {
        if (!IsOnline) throw new InvalidOperationException(Strings.OfflineCommandError);
        return await _communicator.SafeMBM_WriteSingleCoilAsync(12, true, token);
    }

    public async Task<bool> ReadConfigurationDefaultsAsync(CancellationToken token)
    {
        if (!IsOnline) throw new InvalidOperationException(Strings.OfflineCommandError);
        return await _communicator.SafeMBM_WriteSingleCoilAsync(10, true, token);
    }

    public async Task<bool> ReadConfigurationEEPROMAsync(CancellationToken token)
    {
        if (!IsOnline) throw new InvalidOperationException(Strings.OfflineCommandError);
        return await _communicator.SafeMBM_WriteSingleCoilAsync(11, true, token);
    }

    public async Task<bool> ResetDeviceAsync(CancellationToken token)
    {
        if (!IsOnline) throw new InvalidOperationException(Strings.OfflineCommandError);
        return await _communicator.SafeMBM_WriteSingleRegisterAsync(6, 0xDEAD, token);
    }

    /// <summary>
    /// The read callback maps a byte offset to register 100 + offset/2 and returns 16 bytes; on a
    /// failed read it returns null to the hex service.
    /// </summary>
    public async Task BackupEepromToHexAsync(string filePath, IProgress<int> progress, CancellationToken token)
    {
        if (!IsOnline) throw new InvalidOperationException("Device is not online.");
        string hexContent = await _hexFileService.GenerateHexContentAsync(async (byteOffset) =>
        {
            ushort modbusAddr = (ushort)(100 + (byteOffset / 2));
            ushort regCount = 8; // 8 registers = 16 bytes

            ushort[] regs = await _communicator.SafeMBM_ReadHoldingRegistersAsync(modbusAddr, regCount, token);
            if (regs == null) return null;

            byte[] byteArray = new byte[16];
            // Copies the registers' raw memory, so each register's two bytes land in machine byte
            // order.
            Buffer.BlockCopy(regs, 0, byteArray, 0, 16);

            // Example: offset 0 reports 1 and offset 1008 reports 100.
            progress?.Report((byteOffset + 16) * 100 / 1024);
            // A 50 ms pause follows every 16-byte read.
            await Task.Delay(50);

            return byteArray;
        }, 1024, 16, 122880);

        // The file is written only after the whole hex content has been generated.
        File.WriteAllText(filePath, hexContent);
    }

    public async Task RestoreEepromFromHexAsync(string filePath, IProgress<int> progress, CancellationToken token)
    {
        if (!IsOnline) throw new InvalidOperationException("Device is not online.");
        string hexContent = File.ReadAllText(filePath);

        await _hexFileService.ParseAndWriteHexContentAsync(hexContent, async (physicalAddress, data) =>
        {
            // Only addresses from 122880 up to 122880 + 1023 are written, and others are ignored.
            // Example: 122880 + 32 gives offset 32 and register 116.
            int offset = physicalAddress - 122880;

            if (offset >= 0 && offset < 1024)
            {
                ushort modbusAddr = (ushort)(100 + (offset / 2));
                // The register count is rounded up, so a trailing odd byte fills the low half of
                // the last register and its high half stays zero.
                ushort[] regsToWrite = new ushort[(data.Length + 1) / 2];
                Buffer.BlockCopy(data, 0, regsToWrite, 0, data.Length);

                await _communicator.SafeMBM_WriteMultipleRegistersAsync(modbusAddr, regsToWrite, token);
            }
        }, progress);
    }
}
