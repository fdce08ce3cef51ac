/*
 * Holds a single Modbus master link, either TCP or RTU serial, chosen and configured from
 * application settings. ConnectAsync goes through ConnectCoreAsync to ConnectTcpAsync or
 * ConnectSerialAsync; each of these confirms the device by reading two holding registers from
 * address 0 and keeps them as SID and BID. Every public read and write then runs through
 * ExecuteWithRetriesAsync, which allows one operation at a time via a semaphore, spaces packets,
 * retries, and drops the link when the device stops answering. The connection state, the ok/error
 * counters and the master are shared by all these paths. StatusUpdated carries a formatted status
 * line, and ConnectionStatusChanged fires on connect and disconnect.
 */
using EvtenexConf.Core;
using Microsoft.Win32;
using Modbus;
using Modbus.Device;
using System.IO.Ports;
using System.Net.Sockets;

namespace JalneFen
{
    public class ModbusCommunicationService : IModbusCommunicator, IMultiDropCommunicator, EvtenexConf.Core.Firmware.IFirmwareLinkProvider
    {
        /// <summary>
        /// Builds the link description from current settings, using slave 252 when AutoAddress is
        /// set, the same rule ConnectCoreAsync applies.
        /// </summary>
        public EvtenexConf.Core.Firmware.FirmwareLink GetFirmwareLink()
        {
            var s = Properties.Settings.Default;
            byte slave = s.AutoAddress ? (byte)252 : s.Address;
            return new EvtenexConf.Core.Firmware.FirmwareLink(
                s.DefaultCommIP, s.ComPort, s.Baudrate, s.IPAdd, s.IPPort, slave);
        }
        /// <summary>
        /// Admits one Modbus transaction at a time; acquired and released only in
        /// ExecuteWithRetriesAsync.
        /// </summary>
        private readonly SemaphoreSlim _operationLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Cancelled and cleared by DisconnectCoreAsync; replaced on every ConnectAsync.
        /// </summary>
        private CancellationTokenSource? _connectionCts;
        private TcpClient? _client;
        private enum ConnectionStatus { Disconnected, Connected, Connecting, Failed }
        private SerialPort? _serialPort;
        private byte _slaveAddress;
        private ushort _bid;
        private ushort _sid;
        /// <summary>
        /// Success and failure counts per attempt, shown in the status line; disconnecting does not
        /// reset them.
        /// </summary>
        private uint _mbmOkCntr;
        private uint _mbmErrorCntr;
        private ConnectionStatus _currentStatus;
        /// <summary>
        /// Attempts per call for the single-device SafeMBM_ methods.
        /// </summary>
        private const uint NUM_RETRIES = 3U;

        /// <summary>
        /// Attempts per call for the *At methods that name their own slave address.
        /// </summary>
        private const int SHARED_BUS_RETRIES = 2;

        /// <summary>
        /// Extra retries allowed for transient slave exceptions; these do not consume normal
        /// attempts. The delay grows by GATEWAY_RETRY_DELAY_MS per retry.
        /// </summary>
        private const int GATEWAY_RETRIES = 4;
        private const int GATEWAY_RETRY_DELAY_MS = 400;

        private IModbusMaster? _mbMaster;
        private string? _comString1;
        private string? _comString2;
        private string? _comStatus;

        public event EventHandler<bool>? ConnectionStatusChanged;
        public event EventHandler<string>? StatusUpdated;

        /// <summary>
        /// Modbus exception codes 6 (server busy), 10 (gateway path unavailable) and 11 (gateway
        /// target failed to respond), which ExecuteWithRetriesAsync retries with backoff.
        /// </summary>
        private static bool IsTransientException(byte code)
            => code == 6
            || code == 10
            || code == 11;

        /// <summary>
        /// Walks the whole InnerException chain looking for the listed socket errors or an
        /// ObjectDisposedException. After that it falls back to matching text in the outer message
        /// and the first inner message only. For example, an IOException saying "unable to read
        /// data from the transport connection" matches "transport" and counts as dead.
        /// </summary>
        private static bool IsTcpConnectionDead(Exception? ex)
        {
            if (ex is null) return false;

            for (Exception? e = ex; e is not null; e = e.InnerException)
            {
                if (e is SocketException se)
                {
                    switch (se.SocketErrorCode)
                    {
                        case SocketError.ConnectionReset:
                        case SocketError.ConnectionAborted:
                        case SocketError.NetworkReset:
                        case SocketError.NetworkDown:
                        case SocketError.NetworkUnreachable:
                        case SocketError.HostDown:
                        case SocketError.Shutdown:
                        case SocketError.NotConnected:
                        case SocketError.IsConnected:
                        case SocketError.NoBufferSpaceAvailable:
                            return true;
                    }
                }
                if (e is ObjectDisposedException) return true;
            }

            string msg = (ex.Message + " " + (ex.InnerException?.Message ?? string.Empty)).ToLowerInvariant();
            if (ex is System.IO.IOException &&
                (msg.Contains("connection") || msg.Contains("aborted") || msg.Contains("transport")))
                return true;
            if (ex is InvalidOperationException && msg.Contains("non-connected"))
                return true;
            return false;
        }
        /// <summary>
        /// Returns at once when already connected or connecting. Any exception from the connect
        /// path tears the link down and is rethrown to the caller.
        /// </summary>
        public async System.Threading.Tasks.Task ConnectAsync()
        {
            if (_currentStatus == ConnectionStatus.Connected || _currentStatus == ConnectionStatus.Connecting)
                return;

            _connectionCts?.Dispose();
            _connectionCts = new CancellationTokenSource();
            var token = _connectionCts.Token;

            try
            {
                await ConnectCoreAsync(token);
            }
            catch (Exception)
            {
                await DisconnectCoreAsync();
                throw;
            }
        }

        public async System.Threading.Tasks.Task DisconnectAsync()
        {
            try
            {
                await DisconnectCoreAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Status is Connecting for the whole attempt. Cancellation is swallowed, so a cancelled
        /// connect ends quietly as Disconnected. The finally block disconnects on every
        /// non-success, including thrown errors, and that clears partly built objects.
        /// </summary>
        private async System.Threading.Tasks.Task ConnectCoreAsync(CancellationToken token)
        {
            _currentStatus = ConnectionStatus.Connecting;
            OnStatusUpdated();

            // 252 is used when AutoAddress is set, otherwise the configured address; every
            // SafeMBM_ call then targets this address.
            _slaveAddress = Properties.Settings.Default.AutoAddress ? (byte)252 : Properties.Settings.Default.Address;
            var isConnected = false;

            try
            {
                if (Properties.Settings.Default.DefaultCommIP)
                {
                    isConnected = await ConnectTcpAsync(token);
                }
                else
                {
                    isConnected = await ConnectSerialAsync(token);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (isConnected)
                {
                    _currentStatus = ConnectionStatus.Connected;
                    ConnectionStatusChanged?.Invoke(this, true);
                    OnStatusUpdated();
                }
                else
                {
                    await DisconnectCoreAsync();
                }
            }
        }

        /// <summary>
        /// Makes up to five attempts, each with a new TcpClient, a 1500 ms connect window and a
        /// probe read. The worst case is 5 × 1500 + 4 × 750 = 10500 ms, plus the time the probe
        /// reads take.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ConnectTcpAsync(CancellationToken token)
        {
            _comString1 = string.Format(Strings.StatusIp, Properties.Settings.Default.IPAdd);
            _comString2 = string.Format(Strings.StatusPort, Properties.Settings.Default.IPPort);

            int maxRetries = 5;
            for (int attempt = 0; attempt < maxRetries; attempt++)
            {
                token.ThrowIfCancellationRequested();
                _client?.Dispose();
                _client = new TcpClient();
                _comStatus = string.Format(Strings.StatusConnectingAttempt, attempt + 1);
                try
                {
                    var connectTask = _client.ConnectAsync(Properties.Settings.Default.IPAdd, Properties.Settings.Default.IPPort);
                    // If the delay finishes first, the attempt is treated as a timeout and
                    // retried. This includes a cancelled token, which is then raised on the next
                    // loop pass or during the retry delay.
                    if (await System.Threading.Tasks.Task.WhenAny(connectTask, System.Threading.Tasks.Task.Delay(1500, token)) != connectTask)
                    {
                        throw new System.TimeoutException("Connection attempt timed out.");
                    }
                    await connectTask;

                    _client.SendTimeout = 5000;
                    _client.ReceiveTimeout = 5000;
                    _client.NoDelay = true;

                    _mbMaster = ModbusIpMaster.CreateIp(_client);
                    _mbMaster.Transport.ReadTimeout = 5000;
                    _mbMaster.Transport.WriteTimeout = 5000;
                    // NModbus's own retries are turned off, so retrying is left to
                    // ExecuteWithRetriesAsync.
                    _mbMaster.Transport.Retries = 0;
                    // The probe read must return at least two registers: register 0 becomes the
                    // SID and register 1 the BID.
                    var initialInfo = await _mbMaster.ReadHoldingRegistersAsync(_slaveAddress, 0, 2);
                    if (initialInfo == null || initialInfo.Length < 2)
                        throw new InvalidDataException("Device did not respond to initial read request.");
                    _sid = initialInfo[0];
                    _bid = initialInfo[1];
                    _comStatus = Strings.StatusConnectedTcp;
                    return true;
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    (_mbMaster as IDisposable)?.Dispose();
                    _mbMaster = null;
                    _client?.Dispose();
                    _client = null;

                    // The 750 ms pause applies only between attempts, not after the last one.
                    if (attempt < maxRetries - 1)
                    {
                        _comStatus = Strings.StatusRetrying;
                        await System.Threading.Tasks.Task.Delay(750, token);
                    }
                }
            }
            _comStatus = Strings.StatusFailedRetries;
            return false;
        }

        /// <summary>
        /// Makes a single attempt at 8 data bits, no parity and one stop bit. Failures return false
        /// instead of throwing, and ConnectCoreAsync then calls DisconnectCoreAsync, which clears
        /// the fields that CleanupConnection leaves set.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ConnectSerialAsync(CancellationToken token)
        {
            _comString1 = string.Format(Strings.StatusPort, Properties.Settings.Default.ComPort);
            _comString2 = string.Format(Strings.StatusBaud, Properties.Settings.Default.Baudrate);
            _comStatus = Strings.StatusConnectingSerial;

            try
            {
                token.ThrowIfCancellationRequested();
                _serialPort = new SerialPort
                {
                    PortName = Properties.Settings.Default.ComPort,
                    BaudRate = Properties.Settings.Default.Baudrate,
                    DataBits = 8,
                    Parity = Parity.None,
                    StopBits = StopBits.One,
                };
                _serialPort.Open();

                _mbMaster = ModbusSerialMaster.CreateRtu(_serialPort);
                _mbMaster.Transport.ReadTimeout = 1500;
                _mbMaster.Transport.WriteTimeout = 1500;
                // The synchronous read runs on the thread pool. The token only stops the work from
                // starting; it does not abort a read already in progress.
                var initialInfo = await System.Threading.Tasks.Task.Run(() => _mbMaster.ReadHoldingRegisters(_slaveAddress, 0, 2), token);

                if (initialInfo == null || initialInfo.Length < 2)
                    throw new InvalidOperationException("Device did not respond to initial read.");

                _sid = initialInfo[0];
                _bid = initialInfo[1];
                _comStatus = Strings.StatusConnectedSerial;
                return true;
            }
            catch (TimeoutException)
            {
                _comStatus = Strings.StatusTimedOut;
                CleanupConnection();
                return false;
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                _comStatus = Strings.StatusSerialFailed;
                CleanupConnection();
                return false;
            }
        }

        /// <summary>
        /// Safe to call repeatedly. It disposes the master, the socket and the serial port, then
        /// resets state and IDs. ConnectionStatusChanged(false) fires only when the previous state
        /// was not already Disconnected, while StatusUpdated always fires. It takes no lock, so
        /// ExecuteWithRetriesAsync can call it while holding _operationLock.
        /// </summary>
        private async System.Threading.Tasks.Task DisconnectCoreAsync()
        {
            if (_connectionCts is not null)
            {
                _connectionCts.Cancel();
                _connectionCts.Dispose();
                _connectionCts = null;
            }

            (_mbMaster as IDisposable)?.Dispose(); _mbMaster = null;
            _client?.Dispose(); _client = null;
            _serialPort?.Dispose(); _serialPort = null;

            var wasConnected = _currentStatus != ConnectionStatus.Disconnected;
            _currentStatus = ConnectionStatus.Disconnected;
            _comStatus = Strings.StatusDisconnected;
            _bid = 0;
            _sid = 0;

            if (wasConnected)
                ConnectionStatusChanged?.Invoke(this, false);
            OnStatusUpdated();
            await System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Disposes the objects but leaves the fields set and the status unchanged; the caller's
        /// later DisconnectCoreAsync finishes the teardown.
        /// </summary>
        private void CleanupConnection()
        {
            (_mbMaster as IDisposable)?.Dispose();
            _serialPort?.Dispose();
            _comStatus = Strings.StatusDisconnected;
        }
        /// <summary>
        /// Returns default (null arrays, false for writes) without waiting when not connected.
        /// Otherwise it waits for the lock, pauses before each attempt, and returns the first
        /// success. A non-transient slave exception is thrown at once as ModbusDeviceException.
        /// Other failures use up attempts, and a dead TCP link gets one reconnect on the first
        /// attempt. When attempts run out, the link is dropped, unless this is a shared-bus call
        /// whose link is still alive. Either way, it then throws ErrorDeviceNotResponding.
        /// </summary>
        private async System.Threading.Tasks.Task<T> ExecuteWithRetriesAsync<T>(
            Func<System.Threading.Tasks.Task<T>> asyncOperation, CancellationToken token, bool sharedBus = false)
        {
            if (_currentStatus != ConnectionStatus.Connected) return default(T)!;

            await _operationLock.WaitAsync(token).ConfigureAwait(false);
            int? previousNModbusRetries = null;
            try
            {
                if (sharedBus && _mbMaster is not null)
                {
                    // For shared-bus calls, NModbus retries are set to zero for this call; the
                    // finally block restores them on whatever master is current.
                    previousNModbusRetries = _mbMaster.Transport.Retries;
                    _mbMaster.Transport.Retries = 0;
                }

                int maxAttempts = sharedBus ? SHARED_BUS_RETRIES : (int)NUM_RETRIES;
                int delayMs = Properties.Settings.Default.DelayBetweenPackets;
                // On TCP the gap before each attempt is at least 300 ms. For example, a
                // DelayBetweenPackets of 100 gives three 300 ms gaps for a SafeMBM_ call.
                if (_client is not null) delayMs = Math.Max(delayMs, 300);

                int gatewayRetries = 0;
                bool linkDead = false;

                for (int i = 0; i < maxAttempts; i++)
                {
                    token.ThrowIfCancellationRequested();
                    if (_currentStatus != ConnectionStatus.Connected || _mbMaster is null)
                        throw new IOException(Strings.ErrorNotConnected);

                    await System.Threading.Tasks.Task.Delay(delayMs, token).ConfigureAwait(false);

                    try
                    {
                        T result = await asyncOperation().ConfigureAwait(false);
                        _mbmOkCntr++;
                        OnStatusUpdated();
                        // On TCP, a success is followed by a stream flush and a 400 ms pause while
                        // the lock is still held, which spaces out the next caller's request.
                        if (_client is not null)
                        {
                            try { _client.GetStream()?.Flush(); } catch { }
                            await System.Threading.Tasks.Task.Delay(GATEWAY_RETRY_DELAY_MS, token).ConfigureAwait(false);
                        }
                        return result;
                    }
                    catch (SlaveException ex)
                    {
                        _mbmErrorCntr++;
                        OnStatusUpdated();

                        // The i-- keeps the attempt count unchanged, so the backoff waits are 400,
                        // 800, 1200 and 1600 ms across the four allowed gateway retries.
                        if (IsTransientException(ex.SlaveExceptionCode) && gatewayRetries < GATEWAY_RETRIES)
                        {
                            gatewayRetries++;
                            await System.Threading.Tasks.Task.Delay(GATEWAY_RETRY_DELAY_MS * gatewayRetries, token).ConfigureAwait(false);
                            i--;
                            continue;
                        }
                        throw new ModbusDeviceException(ex.FunctionCode, ex.SlaveExceptionCode, ex.Message, ex);
                    }
                    catch (Exception ex) when (ex is not OperationCanceledException)
                    {
                        _mbmErrorCntr++;
                        OnStatusUpdated();

                        // Failures that do not mean a dead TCP link (a serial timeout, for
                        // example) fall through and just use up the attempt.
                        if (_client is not null && IsTcpConnectionDead(ex))
                        {
                            // Reconnects only on the first attempt. ConnectTcpAsync does not set
                            // the status itself, so it is set to Connected here. The continue then
                            // moves on to the next attempt number.
                            if (i == 0)
                            {
                                try
                                {
                                    await DisconnectCoreAsync().ConfigureAwait(false);
                                    if (await ConnectTcpAsync(token).ConfigureAwait(false))
                                    {
                                        _currentStatus = ConnectionStatus.Connected;
                    ConnectionStatusChanged?.Invoke(this, true);
                                        OnStatusUpdated();
                                        continue;
                                    }
                                }
                                catch { }
                            }
                            // If reconnecting failed, the status is already Disconnected, so the
                            // check below does not disconnect again.
                            linkDead = true;
                            break;
                        }
                    }
                }
                if ((!sharedBus || linkDead) && _currentStatus == ConnectionStatus.Connected)
                {
                    await DisconnectCoreAsync().ConfigureAwait(false);
                }
                throw new IOException(Strings.ErrorDeviceNotResponding);
            }
            finally
            {
                if (previousNModbusRetries is not null && _mbMaster is not null)
                    _mbMaster.Transport.Retries = previousNModbusRetries.Value;
                _operationLock.Release();
            }
        }

        /// <summary>
        /// The *At methods run in shared-bus mode: two attempts, no NModbus retries, and a node
        /// that stops answering does not close the connection for the others.
        /// </summary>
        public async System.Threading.Tasks.Task<ushort[]> ReadHoldingRegistersAtAsync(
            byte slaveAddress, ushort baseAddress, ushort numRegisters, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => await _mbMaster!.ReadHoldingRegistersAsync(slaveAddress, baseAddress, numRegisters), token, sharedBus: true);

        public async System.Threading.Tasks.Task<ushort[]> ReadInputRegistersAtAsync(
            byte slaveAddress, ushort baseAddress, ushort numRegisters, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => await _mbMaster!.ReadInputRegistersAsync(slaveAddress, baseAddress, numRegisters), token, sharedBus: true);

        public async System.Threading.Tasks.Task<bool[]> ReadCoilsAtAsync(
            byte slaveAddress, ushort coilAddress, ushort numCoils, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => await _mbMaster!.ReadCoilsAsync(slaveAddress, coilAddress, numCoils), token, sharedBus: true);

        /// <summary>
        /// The SafeMBM_ methods address the slave chosen at connect time. They get three attempts,
        /// and an unanswered call closes the connection.
        /// </summary>
        public async System.Threading.Tasks.Task<ushort[]> SafeMBM_ReadHoldingRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => await _mbMaster!.ReadHoldingRegistersAsync(_slaveAddress, baseAddress, numRegisters), token);

        public async System.Threading.Tasks.Task<ushort[]> SafeMBM_ReadInputRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => await _mbMaster!.ReadInputRegistersAsync(_slaveAddress, baseAddress, numRegisters), token);

        public async System.Threading.Tasks.Task<bool[]> SafeMBM_ReadCoilsAsync(ushort coilAddress, ushort numCoils, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => await _mbMaster!.ReadCoilsAsync(_slaveAddress, coilAddress, numCoils), token);

        public async System.Threading.Tasks.Task<bool[]> SafeMBM_ReadDigitalInputsAsync(ushort inputAddress, ushort numInputs, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => await _mbMaster!.ReadInputsAsync(_slaveAddress, inputAddress, numInputs), token);

        /// <summary>
        /// Returns true once the write completes; false means the call ran while not connected.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SafeMBM_WriteSingleCoilAsync(ushort coilAddress, bool status, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => { await _mbMaster!.WriteSingleCoilAsync(_slaveAddress, coilAddress, status); return true; }, token);

        public async System.Threading.Tasks.Task<bool> SafeMBM_WriteSingleRegisterAsync(ushort regAddress, ushort value, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => { await _mbMaster!.WriteSingleRegisterAsync(_slaveAddress, regAddress, value); return true; }, token);

        public async System.Threading.Tasks.Task<bool> SafeMBM_WriteMultipleRegistersAsync(ushort regAddress, ushort[] data, CancellationToken token)
            => await ExecuteWithRetriesAsync(async () => { await _mbMaster!.WriteMultipleRegistersAsync(_slaveAddress, regAddress, data); return true; }, token);

        public bool GetConnectionStatus()
            => _currentStatus == ConnectionStatus.Connected;

        public ushort GetBID()
            => _bid;

        public ushort GetSID()
            => _sid;

        public int GetRefreshInterval()
            => Properties.Settings.Default.Refresh;

        private string StatusText(ConnectionStatus status) => status switch
        {
            ConnectionStatus.Connected => Strings.StatusConnected,
            ConnectionStatus.Connecting => Strings.StatusConnecting,
            ConnectionStatus.Failed => Strings.StatusFailed,
            _ => Strings.StatusDisconnected,
        };

        /// <summary>
        /// Reads the settings on every call instead of using _comString1/_comString2, so the line
        /// shows current settings even if they change after connecting.
        /// </summary>
        private string BuildStatusLine()
        {
            string port, baud;
            if (Properties.Settings.Default.DefaultCommIP)
            {
                port = string.Format(Strings.StatusIp, Properties.Settings.Default.IPAdd);
                baud = string.Format(Strings.StatusPort, Properties.Settings.Default.IPPort);
            }
            else
            {
                port = string.Format(Strings.StatusPort, Properties.Settings.Default.ComPort);
                baud = string.Format(Strings.StatusBaud, Properties.Settings.Default.Baudrate);
            }
            string addr = Properties.Settings.Default.AutoAddress ? Strings.StatusAuto : Properties.Settings.Default.Address.ToString();
            return string.Format(Strings.StatusLine, addr, port, baud,
                StatusText(_currentStatus), _mbmOkCntr, _mbmErrorCntr);
        }
        public string GetStatusString()
        {
            return BuildStatusLine();
        }

        /// <summary>
        /// Raised on the caller's thread, sometimes from inside ExecuteWithRetriesAsync while
        /// _operationLock is held.
        /// </summary>
        private void OnStatusUpdated()
        {
            StatusUpdated?.Invoke(this, BuildStatusLine());
        }
    }
}
