// Stand-in for the MQTTnet v4 client: a small MQTT 3.1.1 client over TCP.
using System.Net.Sockets;
using System.Text;
using MQTTnet.Packets;
using MQTTnet.Protocol;

namespace MQTTnet.Client
{
    internal sealed class MqttClient : IMqttClient
    {
        /// <summary>
        /// The keep-alive is fixed at 15 s here, whatever the options say, whereas MQTTnet sends
        /// the KeepAlivePeriod set in the client options.
        /// </summary>
        private static readonly TimeSpan KeepAlive = TimeSpan.FromSeconds(15);

        private readonly object _writeLock = new object();
        private readonly Dictionary<ushort, TaskCompletionSource<byte[]>> _pending = new Dictionary<ushort, TaskCompletionSource<byte[]>>();
        private TcpClient? _tcp;
        private NetworkStream? _stream;
        private System.Threading.Timer? _keepAliveTimer;
        private TimeSpan _timeout = TimeSpan.FromSeconds(10);
        private DateTime _lastSend;
        private DateTime? _pingSentAt;
        private ushort _lastPacketId;
        private Task _dispatchTail = Task.CompletedTask;
        private volatile bool _connected;

        /// <summary>
        /// Unlike MQTTnet's client, which also raises ConnectedAsync and DisconnectedAsync, this
        /// stub has only the message event, so a lost connection shows up only as failed sends and
        /// failed pending waits.
        /// </summary>
        public event Func<MqttApplicationMessageReceivedEventArgs, Task>? ApplicationMessageReceivedAsync;

        public async Task<MqttClientConnectResult> ConnectAsync(MqttClientOptions options, CancellationToken cancellationToken = default)
        {
            if (_connected) throw new InvalidOperationException("The MQTT client is already connected.");
            _timeout = options.Timeout;
            var tcp = new TcpClient();
            _tcp = tcp;
            try
            {
                await Within(tcp.ConnectAsync(options.Server, options.Port), cancellationToken, $"Connecting to {options.Server}:{options.Port}").ConfigureAwait(false);
                _stream = tcp.GetStream();
                _stream.WriteTimeout = (int)_timeout.TotalMilliseconds;

                // CONNECT: protocol "MQTT", level 4, clean session, keep-alive, client id, credentials.
                var body = new List<byte>();
                PutString(body, "MQTT");
                body.Add(4);
                byte flags = 0x02;
                if (options.UserName != null) flags |= 0x80 | 0x40;
                body.Add(flags);
                PutUInt16(body, (ushort)KeepAlive.TotalSeconds);
                // The session is always clean and the client id is always a fresh random one,
                // whereas MQTTnet takes CleanSession and ClientId from the client options.
                PutString(body, "stub" + Guid.NewGuid().ToString("N").Substring(0, 19));
                if (options.UserName != null)
                {
                    PutString(body, options.UserName);
                    PutString(body, options.Password ?? "");
                }
                Send(Packet(0x10, body));

                var read = ReadPacketAsync(_stream);
                await Within(read, cancellationToken, "Waiting for CONNACK").ConfigureAwait(false);
                var connAck = read.Result;
                if (connAck.Header != 0x20 || connAck.Body.Length < 2)
                    throw new IOException("The broker did not answer CONNECT with CONNACK.");

                var result = ToResult(connAck.Body[1]);
                if (result.ResultCode != MqttClientConnectResultCode.Success)
                {
                    CloseSocket();
                    return result;
                }

                _connected = true;
                _ = Task.Run(ReceiveLoopAsync);
                _keepAliveTimer = new System.Threading.Timer(OnKeepAliveTimer, null, 1000, 1000);
                return result;
            }
            catch
            {
                CloseSocket();
                throw;
            }
        }

        /// <summary>
        /// MQTTnet's SubscribeAsync returns a result that carries each filter's result code. This
        /// stub returns nothing and throws when the broker answers the one filter with 0x80.
        /// </summary>
        public async Task SubscribeAsync(MqttTopicFilter topicFilter, CancellationToken cancellationToken = default)
        {
            var id = NextPacketId();
            var body = new List<byte>();
            PutUInt16(body, id);
            PutString(body, topicFilter.Topic);
            body.Add((byte)topicFilter.QualityOfServiceLevel);
            var subAck = await RequestAsync(Packet(0x82, body), id, cancellationToken).ConfigureAwait(false);
            if (subAck.Length < 3 || subAck[2] == 0x80)
                throw new Exception($"The broker refused the subscription to '{topicFilter.Topic}'.");
        }

        /// <summary>
        /// MQTTnet's PublishAsync returns a publish result with the reason code and also publishes
        /// with QoS 2. This stub returns no result and throws NotSupportedException for QoS 2.
        /// </summary>
        public async Task PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken = default)
        {
            var qos = applicationMessage.QualityOfServiceLevel;
            var body = new List<byte>();
            PutString(body, applicationMessage.Topic);
            ushort id = 0;
            if (qos != MqttQualityOfServiceLevel.AtMostOnce)
            {
                id = NextPacketId();
                PutUInt16(body, id);
            }
            var payload = applicationMessage.PayloadSegment;
            if (payload.Array != null)
                body.AddRange(payload.Array.Skip(payload.Offset).Take(payload.Count));
            byte header = (byte)(0x30 | ((int)qos << 1) | (applicationMessage.Retain ? 1 : 0));
            var packet = Packet(header, body);

            if (qos == MqttQualityOfServiceLevel.AtMostOnce)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Send(packet);
            }
            else if (qos == MqttQualityOfServiceLevel.AtLeastOnce)
                await RequestAsync(packet, id, cancellationToken).ConfigureAwait(false);
            else
                throw new NotSupportedException("Publishing with QoS 2 is not supported by this client.");
        }

        public Task DisconnectAsync(CancellationToken cancellationToken = default)
        {
            if (!_connected) return Task.CompletedTask;
            try { Send(new byte[] { 0xE0, 0x00 }); }
            catch { /* the socket is closed below anyway */ }
            Close(new ObjectDisposedException(nameof(MqttClient), "The MQTT client was disconnected."));
            return Task.CompletedTask;
        }

        public void Dispose() =>
            Close(new ObjectDisposedException(nameof(MqttClient), "The MQTT client was disposed."));

        private async Task ReceiveLoopAsync()
        {
            try
            {
                var stream = _stream ?? throw new IOException("Not connected.");
                while (_connected)
                {
                    var (header, body) = await ReadPacketAsync(stream).ConfigureAwait(false);
                    switch (header >> 4)
                    {
                        case 3: OnPublish(header, body); break; // PUBLISH
                        case 4: case 9: Complete(ReadUInt16(body, 0), body); break; // PUBACK, SUBACK
                        case 6: Send(new byte[] { 0x70, 0x02, body[0], body[1] }); break; // PUBREL → PUBCOMP
                        case 13: lock (_writeLock) _pingSentAt = null; break; // PINGRESP
                    }
                }
            }
            catch (Exception ex) { Close(ex); }
        }

        private void OnPublish(byte header, byte[] body)
        {
            int qos = (header >> 1) & 3;
            int topicLength = ReadUInt16(body, 0);
            string topic = Encoding.UTF8.GetString(body, 2, topicLength);
            int offset = 2 + topicLength;
            if (qos > 0)
            {
                byte hi = body[offset], lo = body[offset + 1];
                offset += 2;
                // QoS 1 → PUBACK; QoS 2 → PUBREC (PUBCOMP follows the broker's PUBREL).
                Send(new byte[] { (byte)(qos == 1 ? 0x40 : 0x50), 0x02, hi, lo });
            }
            var message = new MqttApplicationMessage
            {
                Topic = topic,
                PayloadSegment = new ArraySegment<byte>(body, offset, body.Length - offset),
                QualityOfServiceLevel = (MqttQualityOfServiceLevel)qos,
                Retain = (header & 1) != 0
            };
            // Handlers run one message after another in arrival order, off the read loop, so a
            // handler may itself publish and wait for the PUBACK.
            _dispatchTail = DispatchAsync(_dispatchTail, new MqttApplicationMessageReceivedEventArgs(message));
        }

        private async Task DispatchAsync(Task previous, MqttApplicationMessageReceivedEventArgs args)
        {
            await Task.Yield();
            await previous.ConfigureAwait(false);
            var handlers = ApplicationMessageReceivedAsync;
            if (handlers == null) return;
            foreach (Func<MqttApplicationMessageReceivedEventArgs, Task> handler in handlers.GetInvocationList())
            {
                try { await handler(args).ConfigureAwait(false); }
                catch { /* handler errors do not stop the client */ }
            }
        }

        private void Complete(ushort id, byte[] body)
        {
            TaskCompletionSource<byte[]>? tcs;
            lock (_pending) _pending.TryGetValue(id, out tcs);
            tcs?.TrySetResult(body);   // RequestAsync removes the entry
        }

        /// <summary>Sends a packet and waits for the acknowledgement carrying the same packet id.</summary>
        private async Task<byte[]> RequestAsync(byte[] packet, ushort id, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (_pending) _pending[id] = tcs;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                Send(packet);
                await Within(tcs.Task, cancellationToken, $"Waiting for the acknowledgement of packet {id}").ConfigureAwait(false);
                return tcs.Task.Result;
            }
            finally
            {
                lock (_pending) _pending.Remove(id);
            }
        }

        /// <summary>Awaits a task within the options' timeout, honouring the caller's token.</summary>
        private async Task Within(Task task, CancellationToken cancellationToken, string what)
        {
            try { await task.WaitAsync(_timeout, cancellationToken).ConfigureAwait(false); }
            catch (TimeoutException) { throw new TimeoutException($"{what} timed out after {_timeout.TotalSeconds:0.#} s."); }
        }

        private void Send(byte[] packet)
        {
            lock (_writeLock)
            {
                var stream = _stream ?? throw new IOException("The MQTT client is not connected.");
                stream.Write(packet, 0, packet.Length);
                _lastSend = DateTime.UtcNow;
            }
        }

        private void OnKeepAliveTimer(object? state)
        {
            try
            {
                var now = DateTime.UtcNow;
                bool lost;
                lock (_writeLock)
                {
                    lost = _pingSentAt is DateTime sent && now - sent > _timeout;
                    if (!lost && _pingSentAt == null && now - _lastSend >= KeepAlive)
                    {
                        Send(new byte[] { 0xC0, 0x00 });
                        _pingSentAt = now;
                    }
                }
                if (lost) Close(new TimeoutException("The broker did not answer PINGREQ in time."));
            }
            catch (Exception ex) { Close(ex); }
        }

        private ushort NextPacketId()
        {
            lock (_pending)
            {
                if (++_lastPacketId == 0) _lastPacketId = 1;
                return _lastPacketId;
            }
        }

        /// <summary>Stops the loops, closes the socket and fails every pending wait.</summary>
        private void Close(Exception reason)
        {
            _connected = false;
            Interlocked.Exchange(ref _keepAliveTimer, null)?.Dispose();
            CloseSocket();

            List<TaskCompletionSource<byte[]>> waiters;
            lock (_pending)
            {
                waiters = _pending.Values.ToList();
                _pending.Clear();
            }
            foreach (var tcs in waiters)
                tcs.TrySetException(new IOException("The MQTT connection was closed: " + reason.Message, reason));
        }

        private void CloseSocket()
        {
            lock (_writeLock) _pingSentAt = null;
            try { Interlocked.Exchange(ref _stream, null)?.Dispose(); } catch { }
            try { Interlocked.Exchange(ref _tcp, null)?.Close(); } catch { }
        }

        private static MqttClientConnectResult ToResult(byte returnCode)
        {
            var (code, text) = returnCode switch
            {
                0 => (MqttClientConnectResultCode.Success, "Connection accepted"),
                1 => (MqttClientConnectResultCode.UnsupportedProtocolVersion, "Unacceptable protocol version"),
                2 => (MqttClientConnectResultCode.ClientIdentifierNotValid, "Client identifier rejected"),
                3 => (MqttClientConnectResultCode.ServerUnavailable, "Server unavailable"),
                4 => (MqttClientConnectResultCode.BadUserNameOrPassword, "Bad user name or password"),
                5 => (MqttClientConnectResultCode.NotAuthorized, "Not authorized"),
                _ => (MqttClientConnectResultCode.UnspecifiedError, $"Connection refused (code {returnCode})")
            };
            return new MqttClientConnectResult { ResultCode = code, ReasonString = text };
        }

        private static byte[] Packet(byte header, List<byte> body)
        {
            var packet = new List<byte>(body.Count + 5) { header };
            int length = body.Count;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                if (length > 0) digit |= 0x80;
                packet.Add(digit);
            } while (length > 0);
            packet.AddRange(body);
            return packet.ToArray();
        }

        private static void PutUInt16(List<byte> buffer, ushort value)
        {
            buffer.Add((byte)(value >> 8));
            buffer.Add((byte)value);
        }

        private static void PutString(List<byte> buffer, string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            PutUInt16(buffer, (ushort)bytes.Length);
            buffer.AddRange(bytes);
        }

        private static ushort ReadUInt16(byte[] buffer, int offset) => (ushort)((buffer[offset] << 8) | buffer[offset + 1]);

        private static async Task<(byte Header, byte[] Body)> ReadPacketAsync(Stream stream)
        {
            var one = new byte[1];
            await ReadExactAsync(stream, one, 1).ConfigureAwait(false);
            byte header = one[0];
            int length = 0, multiplier = 1;
            for (int i = 0; ; i++)
            {
                await ReadExactAsync(stream, one, 1).ConfigureAwait(false);
                length += (one[0] & 0x7F) * multiplier;
                if ((one[0] & 0x80) == 0) break;
                if (i == 3) throw new IOException("Malformed remaining length from the broker.");
                multiplier *= 128;
            }
            var body = new byte[length];
            await ReadExactAsync(stream, body, length).ConfigureAwait(false);
            return (header, body);
        }

        private static async Task ReadExactAsync(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = await stream.ReadAsync(buffer, read, count - read).ConfigureAwait(false);
                if (n == 0) throw new IOException("The broker closed the connection.");
                read += n;
            }
        }
    }
}
