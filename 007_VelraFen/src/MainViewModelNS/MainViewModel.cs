// VelraFen/MainViewModel.cs
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvtenexConf.Core;
using System.Runtime.CompilerServices;
using VelraFen.DeviceCommandsNS;
using System.Timers; // Para System.Timers.Timer

namespace VelraFen.MainViewModelNS
{
	/// <summary>
	/// ViewModel específico de la aplicación para VelraFen.
	/// Contiene la lógica y propiedades aplicando el patrón MVVM.
	/// </summary>
	public class MainViewModel : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Supplies the loaded, saved and default configurations; the constructor calls
		/// ResetConfigurationToDefaults through it, so it must be non-null at construction.
		/// </summary>
		private readonly IConfigPersistenceService _persistenceService;
		private readonly IHexFileService? _hexFileService; // Anulable si no se usa directamente
		/// <summary>
		/// Link to the device; its ConnectionStatusChanged event drives IsOnline and the polling
		/// token, and Dispose detaches the handler again.
		/// </summary>
		private readonly IModbusCommunicator _communicator;
		private readonly IKUIService? _uiService;
		/// <summary>
		/// Context captured at construction. Property-change notifications and connection-status
		/// handling are posted through it, so they run on that thread after the caller returns, not
		/// inline.
		/// </summary>
		private readonly SynchronizationContext _uiContext;

		// Plantilla de configuración cargada
		private ConfigurationModel _configModel = null!;

		// Controles en segundo plano
		private readonly System.Timers.Timer _statusPollingTimer;
		/// <summary>
		/// Re-entrancy guard for OnStatusTimerElapsed: System.Timers.Timer raises Elapsed on pool
		/// threads, so a new tick could arrive while a read is still awaiting the device.
		/// </summary>
		private bool _isPolling;
		/// <summary>
		/// Source of the token that live reads run under; once cancelled, polling neither reads nor
		/// restarts the timer until a connect creates a new source.
		/// </summary>
		private CancellationTokenSource? _pollingCts;

		// Estado de UI y de Conexión
		private bool _isOnline;
		private bool _liveUpdate;
		private int _refreshInterval;

		/// <summary>
		/// Returns CancellationToken.None when no source exists yet, e.g. when the view model was
		/// created while offline.
		/// </summary>
		public CancellationToken PollingToken => _pollingCts?.Token ?? CancellationToken.None;

		public ConfigurationModel CurrentConfig
		{
			get => _configModel;
			set { _configModel = value; OnPropertyChanged(nameof(CurrentConfig)); }
		}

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
			private set { _liveUpdate = value; OnPropertyChanged(nameof(LiveUpdate)); }
		}

		public int RefreshInterval
		{
			get => _refreshInterval;
			private set { _refreshInterval = value; OnPropertyChanged(nameof(RefreshInterval)); }
		}

		public MainViewModel(
			IConfigPersistenceService persistenceService,
			IModbusCommunicator communicator,
			IKUIService uiService)
		{
			_uiContext = SynchronizationContext.Current!; // Capturar el contexto de UI actual
			UiThreadHelper.SetContext(_uiContext); // Pasar el contexto al helper estático

			_persistenceService = persistenceService;
			_uiService = uiService;
			_communicator = communicator;

			if (_communicator != null)
			{
				_communicator.ConnectionStatusChanged += OnConnectionStatusChanged;
				// Seeds IsOnline from the current state, since the handler subscribed above only
				// runs when the event fires.
				IsOnline = _communicator.GetConnectionStatus();

				if (IsOnline)
				{
					// A polling token is created here only for an already-connected communicator;
					// otherwise OnConnectionStatusChanged or ConnectAsync creates it.
					_pollingCts = new CancellationTokenSource();
				}
			}
			else
			{
				IsOnline = false;
			}

			// RefreshInterval is still 0 at this point, so this always picks 500 ms; the field is
			// written directly, so no change notification is posted.
			if (RefreshInterval < 100) _refreshInterval = 500;

			// The timer is created stopped; AutoReset keeps it ticking at each interval once
			// UpdatePollingStatus starts it.
			_statusPollingTimer = new System.Timers.Timer(RefreshInterval);
			_statusPollingTimer.Elapsed += OnStatusTimerElapsed;
			_statusPollingTimer.AutoReset = true;

			// Both calls come last: the template needs the persistence service, and
			// UpdatePollingStatus needs the timer. LiveUpdate is still false, so the timer stays
			// stopped until SetLiveUpdateStatus(true).
			ResetConfigurationToDefaults();
			UpdatePollingStatus();
		}

		public void OpenSettings() => _uiService?.ShowSettingsDialog();

		// Método llamado cuando el estado de la conexión cambia
		private void OnConnectionStatusChanged(object? sender, bool isConnected)
		{
			// The event may be raised on the communicator's thread; posting keeps every
			// _pollingCts and property change on the captured context.
			_uiContext.Post(_ =>
			{
				if (isConnected)
				{
					// A repeated connected notification keeps the live source; only a missing or
					// already-cancelled one is disposed and replaced.
					if (_pollingCts == null || _pollingCts.IsCancellationRequested)
					{
						_pollingCts?.Dispose();
						_pollingCts = new CancellationTokenSource();
					}
				}
				else
				{
					// Cancelling, not disposing, lets an in-flight read observe the token and
					// stops the timer callback from restarting itself.
					_pollingCts?.Cancel();
				}

				// IsOnline must be updated before UpdatePollingStatus, which reads it to start or
				// stop the timer.
				IsOnline = isConnected;
				UpdatePollingStatus();
			}, null);
		}

		// 1. OPERACIONES DE ARCHIVO Y CONFIGURACIÓN GENERAL
		public async Task LoadConfigurationAsync(string filePath)
		{
			// Replaces the whole model. With JsonFilePersistenceService, a missing file yields the
			// default template rather than an error.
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

		// 2. OPERACIONES DE COMUNICACIÓN (Modbus / RS485)
		public async Task ConnectAsync()
		{
			// A fresh source is made before connecting, so the connected notification finds an
			// uncancelled token and keeps it.
			_pollingCts = new CancellationTokenSource();
			await _communicator.ConnectAsync();
		}

		public async Task DisconnectAsync()
		{
			// Cancel and stop the timer first, then wait 100 ms so a read already in progress can
			// notice the cancellation before the link is closed.
			_pollingCts?.Cancel();
			UpdatePollingStatus();

			await Task.Delay(100);
			await _communicator.DisconnectAsync();
		}

		/// <summary>
		/// Activa o desactiva la actualización constante de parámetros en vivo.
		/// </summary>
		public void SetLiveUpdateStatus(bool isLive)
		{
			LiveUpdate = isLive;
			UpdatePollingStatus();
		}

		private void UpdatePollingStatus()
		{
			// Polling runs only while the device is connected and live updating is on; any other
			// combination stops the timer.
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
			// Floors the interval at 100 ms, e.g. 50 becomes 100 while 250 stays 250; the timer
			// takes the new interval directly.
			RefreshInterval = Math.Max(100, refreshRate);
			_statusPollingTimer.Interval = RefreshInterval;
		}

		/// <summary>
		/// async void because this is an event handler. Both catch blocks keep every failure
		/// inside, so nothing escapes onto a pool thread.
		/// </summary>
		private async void OnStatusTimerElapsed(object? sender, ElapsedEventArgs e)
		{
			if (_isPolling) return;

			try
			{
				_isPolling = true;
				// Stopping the timer during the read keeps ticks from queuing behind a slow
				// device; the finally block restarts it.
				_statusPollingTimer.Stop();

				if (_pollingCts != null && !_pollingCts.IsCancellationRequested)
				{
					await ReadLiveParametersAsync(_pollingCts.Token);
				}
			}
			catch (OperationCanceledException) { }
			catch (Exception) { }
			finally
			{
				_isPolling = false;
				// Restart only if polling is still wanted and the token survived, so a disconnect
				// or a live-update toggle during the read ends the cycle.
				if (IsOnline && LiveUpdate && _pollingCts != null && !_pollingCts.IsCancellationRequested)
				{
					_statusPollingTimer.Start();
				}
			}
		}

		// 3. LECTURAS Y ESCRITURAS POR LOTE (OPTIMIZACIÓN DE REGISTROS)

		public async Task ReadAllFromDeviceAsync(CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			if (!IsOnline || CurrentConfig == null) return;

			// Only writable parameters, sorted by address so ReadParameterBlocksAsync can merge
			// neighbours into one request.
			var sortedParameters = CurrentConfig.Parameters
				.Where(p => !p.IsReadOnly)
				.OrderBy(p => p.ModbusHoldingRegisterAddress)
				.ToList();

			await ReadParameterBlocksAsync(sortedParameters, token);
		}

		public async Task ReadLiveParametersAsync(CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			if (!LiveUpdate || !IsOnline || CurrentConfig == null) return;

			// Inclusive range. With the default template it covers the six counters at 0x08-0x0D
			// and the four live values at 0x0E-0x11.
			ushort liveDataStartAddr = 8;
			ushort liveDataEndAddr = 17;

			var liveParameters = CurrentConfig.Parameters
				.Where(p => p.ModbusHoldingRegisterAddress >= liveDataStartAddr && p.ModbusHoldingRegisterAddress <= liveDataEndAddr)
				.OrderBy(p => p.ModbusHoldingRegisterAddress)
				.ToList();

			if (!liveParameters.Any()) return;

			await ReadParameterBlocksAsync(liveParameters, token);
		}

		/// <summary>
		/// Walks the address-sorted list and merges each parameter that starts exactly where the
		/// previous one ended into one holding-register read of at most 100 registers. Example:
		/// addresses 8, 9 and 11 with one register each give a read of 2 at 8, then a read of 1 at
		/// 11.
		/// </summary>
		private async Task ReadParameterBlocksAsync(List<Parameter> paramsToRead, CancellationToken token)
		{
			int startIdx = 0;

			while (startIdx < paramsToRead.Count)
			{
				token.ThrowIfCancellationRequested();

				var currentBlock = new List<Parameter>();
				var firstParam = paramsToRead[startIdx];
				currentBlock.Add(firstParam);

				ushort baseAddress = firstParam.ModbusHoldingRegisterAddress;
				ushort totalRegistersInBlock = firstParam.GetRegisterCount();

				int nextIdx = startIdx + 1;
				while (nextIdx < paramsToRead.Count)
				{
					var nextParam = paramsToRead[nextIdx];
					// Address right after the block so far; any gap or overlap starts a new block.
					ushort expectedAddress = (ushort)(baseAddress + totalRegistersInBlock);

					if (nextParam.ModbusHoldingRegisterAddress != expectedAddress || (totalRegistersInBlock + nextParam.GetRegisterCount()) > 100)
						break;

					currentBlock.Add(nextParam);
					totalRegistersInBlock += nextParam.GetRegisterCount();
					nextIdx++;
				}

				// If the link dropped mid-walk, the remaining blocks are skipped without any
				// request, and their values stay as they were.
				if (!IsOnline)
				{
					startIdx = nextIdx;
					continue;
				}

				ushort[]? rawData = await _communicator.SafeMBM_ReadHoldingRegistersAsync(baseAddress, totalRegistersInBlock, token);

				// A failed or short reply leaves this block's values unchanged and moves on, so
				// one bad block does not stop the rest.
				if (rawData == null || rawData.Length < totalRegistersInBlock)
				{
					startIdx = nextIdx;
					continue;
				}

				int dataOffset = 0;
				foreach (var p in currentBlock)
				{
					ushort regLength = p.GetRegisterCount();
					// Slices each parameter's registers in list order; dataOffset counts the
					// registers already consumed.
					ushort[] paramRegisters = rawData.Skip(dataOffset).Take(regLength).ToArray();

					ParseParameterValue(p, paramRegisters);
					dataOffset += regLength;
				}

				startIdx = nextIdx;
			}
		}

		/// <summary>
		/// Decodes raw registers into Value by DataType. Too few registers or an unknown type
		/// leaves Value unchanged.
		/// </summary>
		private void ParseParameterValue(Parameter param, ushort[] data)
		{
			if (data == null || data.Length < param.GetRegisterCount()) return;

			switch (param.DataType)
			{
				case "bool": param.Value = (data[0] != 0); break;
				case "byte": param.Value = (byte)(data[0] & 0xFF); break;
				case "ushort": param.Value = data[0]; break;
				case "float":
					// Low word comes first: 1.0f is 0x3F800000 and arrives as data[0]=0x0000,
					// data[1]=0x3F80.
					uint combined = ((uint)data[1] << 16) | data[0];
					param.Value = BitConverter.ToSingle(BitConverter.GetBytes(combined), 0);
					break;
				case "string":
					// Each register becomes two bytes in machine byte order, matching
					// GetParameterData; trailing NUL padding is trimmed.
					byte[] bytes = data.SelectMany(BitConverter.GetBytes).ToArray();
					param.Value = System.Text.Encoding.ASCII.GetString(bytes).TrimEnd('\0');
					break;
			}
		}

		/// <summary>
		/// Sends writable parameters in runs of consecutive addresses of at most 5 registers each.
		/// Returns false at the first failed write and true once all runs are sent.
		/// </summary>
		public async Task<bool> WriteAllToDeviceAsync(CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			if (!IsOnline) return false;

			var parametersToWrite = CurrentConfig.Parameters
				.Where(p => !p.IsReadOnly)
				.OrderBy(p => p.ModbusHoldingRegisterAddress)
				.ToList();

			int startIdx = 0;

			while (startIdx < parametersToWrite.Count)
			{
				var currentParam = parametersToWrite[startIdx];
				var writeData = new List<ushort>();
				ushort baseAddress = currentParam.ModbusHoldingRegisterAddress;
				ushort currentWriteOffset = 0;

				// nextIdx starts at startIdx so the first parameter passes the same test. At
				// offset 0 its address always matches, so it is rejected only if its data exceeds
				// 5 registers.
				int nextIdx = startIdx;
				while (nextIdx < parametersToWrite.Count)
				{
					var nextParam = parametersToWrite[nextIdx];
					ushort nextExpectedAddr = (ushort)(baseAddress + currentWriteOffset);

					ushort[] paramValues = GetParameterData(nextParam);
					if (nextParam.ModbusHoldingRegisterAddress != nextExpectedAddr || (currentWriteOffset + paramValues.Length) > 5)
						break;

					writeData.AddRange(paramValues);
					currentWriteOffset += (ushort)paramValues.Length;
					nextIdx++;
				}

				// Un parámetro que no cabe en un bloque se escribe por separado
				if (nextIdx == startIdx)
				{
					// Such a parameter is sent alone with its full data, whatever its size.
					writeData.AddRange(GetParameterData(currentParam));
					nextIdx++;
				}

				// Empty when the block holds only parameters of an unknown DataType, which encode
				// to nothing; no request is sent then.
				if (writeData.Any())
				{
					if (!await _communicator.SafeMBM_WriteMultipleRegistersAsync(baseAddress, writeData.ToArray(), token)) return false;
					await Task.Delay(50);
				}

				startIdx = nextIdx;
			}
			return true;
		}

		/// <summary>
		/// Inverse of ParseParameterValue. bool, byte and ushort take one register each, a float
		/// splits into its low word then its high word, and unknown types give an empty array.
		/// </summary>
		private ushort[] GetParameterData(Parameter param)
		{
			switch (param.DataType)
			{
				case "bool": return new ushort[] { Convert.ToUInt16(param.Value) };
				case "byte": return new ushort[] { Convert.ToByte(param.Value) };
				case "ushort": return new ushort[] { Convert.ToUInt16(param.Value) };
				case "float":
					uint rawFloat = BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToSingle(param.Value)), 0);
					return new ushort[] { (ushort)(rawFloat & 0xFFFF), (ushort)(rawFloat >> 16) };
				case "string":
					// A null or non-string Value is written as empty; MaxLength, when set,
					// truncates the text first.
					string s = param.Value as string ?? "";
					int maxLen = param.MaxLength ?? s.Length;
					if (s.Length > maxLen) s = s.Substring(0, maxLen);
					byte[] bytes = System.Text.Encoding.ASCII.GetBytes(s);
					// An odd length gets a zero byte so the bytes pair into registers, e.g. "ABC"
					// becomes 41 42 43 00, which is two registers.
					if (bytes.Length % 2 != 0) Array.Resize(ref bytes, bytes.Length + 1);
					ushort[] result = new ushort[bytes.Length / 2];
					for (int i = 0; i < result.Length; i++) result[i] = BitConverter.ToUInt16(bytes, i * 2);
					return result;
				default: return Array.Empty<ushort>();
			}
		}

		/// <summary>
		/// Writes one parameter at its own address. Offline, read-only and empty-encoding cases
		/// return without any request.
		/// </summary>
		public async Task WriteParameterToDeviceAsync(Parameter param, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			if (!IsOnline) return;

			if (param.IsReadOnly) return;

			ushort[] data = GetParameterData(param);
			if (data == null || data.Length == 0) return;

			await _communicator.SafeMBM_WriteMultipleRegistersAsync(param.ModbusHoldingRegisterAddress, data, token);
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// Posts the event to the captured context, so subscribers run asynchronously on that
		/// thread; with no context, no event is raised.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			_uiContext?.Post(_ => {
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}, null);
		}

		/// <summary>
		/// Cancels before disposing so in-flight reads see the cancellation, then stops the timer
		/// and detaches from the communicator so it no longer calls back into this object.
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
			// Device commands throw when offline instead of returning false, so callers must
			// handle this exception separately from a false result.
			if (!IsOnline)
				throw new InvalidOperationException(Strings.OfflineCommandError);

			// Writes true to the save coil; the returned bool is the communicator's own result.
			return await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.SAVE_TO_EEPROM_COIL, true, token);
		}

		public async Task<bool> ReadConfigurationDefaultsAsync(CancellationToken token)
		{
			if (!IsOnline)
				throw new InvalidOperationException(Strings.OfflineCommandError);

			return await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_FIRMWARE_DEFAULTS_COIL, true, token);
		}

		public async Task<bool> ReadConfigurationEEPROMAsync(CancellationToken token)
		{
			if (!IsOnline)
				throw new InvalidOperationException(Strings.OfflineCommandError);

			return await _communicator.SafeMBM_WriteSingleCoilAsync(DeviceCommands.READ_CONFIG_FROM_EEPROM_COIL, true, token);
		}

		public async Task<bool> ResetDeviceAsync(CancellationToken token)
		{
			if (!IsOnline)
				throw new InvalidOperationException(Strings.OfflineCommandError);

			// Reset is a single-register write of a fixed value rather than a coil write.
			return await _communicator.SafeMBM_WriteSingleRegisterAsync(DeviceCommands.RESET_DEVICE_REGISTER, DeviceCommands.RESET_DEVICE_VALUE, token);
		}
	}
}
