/*
 * Carries Modbus-style register and coil operations over MQTT by publishing JSON requests to
 * "<path>request" and matching JSON replies from "<path>response" by their "request_id".
 * ConnectAsync must succeed first: it builds the client, subscribes to the response topic, marks
 * the service connected and reads holding registers 0 and 1 as SID and BID. Each public read or
 * write goes through ExecuteAsync, which runs one request at a time under a semaphore, spaces
 * requests by a minimum delay and turns "success": false into an exception. PublishRequestAsync
 * parks a TaskCompletionSource per request id, and OnMqttMessageReceived completes it when the
 * matching reply arrives.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalneFen
{
    public class MqttCommunicationService : EvtenexConf.Core.IModbusCommunicator
    {
        /// <summary>
        /// Created fresh by each ConnectAsync, and set to null again after a failed connect or a
        /// disconnect.
        /// </summary>
        private IMqttClient _mqttClient;
        /// <summary>
        /// Admits one ExecuteAsync call at a time, so only one request is awaiting its reply at any
        /// moment.
        /// </summary>
        private readonly SemaphoreSlim _operationLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Applies only to waiting for the reply, counted after the publish completes; expiry
        /// surfaces as a cancellation exception from PublishRequestAsync.
        /// </summary>
        private const int RequestTimeoutMs = 15000;
        /// <summary>
        /// Keyed by request_id. PublishRequestAsync adds entries, and they are removed either by
        /// the receive handler on a match or by PublishRequestAsync's finally block.
        /// </summary>
        private readonly Dictionary<string, TaskCompletionSource<JObject>> _pendingResponses = new Dictionary<string, TaskCompletionSource<JObject>>();
        /// <summary>
        /// The receive callback and the request path touch the dictionary from different threads,
        /// so every access takes this lock.
        /// </summary>
        private readonly object _pendingLock = new object();

        private string _comStatus = Strings.StatusDisconnected;
        /// <summary>
        /// Filled from holding register 1 (BID) and register 0 (SID) during ConnectAsync, and reset
        /// to 0 when that read throws or on disconnect.
        /// </summary>
        private ushort _bid;
        private ushort _sid;
        /// <summary>
        /// Display text for GetStatusString, set only after a successful broker connect.
        /// </summary>
        private string _comString1;
        private string _comString2;
        private bool _isConnected = false;
        /// <summary>
        /// Shared source of request ids, incremented atomically by NextRequestId.
        /// </summary>
        private int _requestCounter = 0;

        public event EventHandler<bool> ConnectionStatusChanged;
        public event EventHandler<string> StatusUpdated;
        
        public async Task ConnectAsync()
        {
            // A failed attempt leaves _isConnected false, so calling again retries from scratch.
            if (_isConnected) return;

            // Trailing slashes are trimmed and exactly one is added back, e.g. "site/dev//"
            // becomes "site/dev/" and "" becomes "/".
            string path = (Properties.Settings.Default.MqttPath ?? "").TrimEnd('/');
            if (!path.EndsWith("/")) path += "/";
            string topicRequest = path + "request";
            string topicResponse = path + "response";

            var factory = new MqttFactory();

            // Any client left from an earlier attempt is disposed before it is replaced.
            _mqttClient?.Dispose();
            _mqttClient = factory.CreateMqttClient();

            var optionsBuilder = new MqttClientOptionsBuilder()
                .WithTcpServer(Properties.Settings.Default.MqttBrokerIp,Properties.Settings.Default.MqttPort)
                .WithTimeout(TimeSpan.FromSeconds(10));

            string user = Properties.Settings.Default.MqttUsername ?? "";
            // Stored values with the "dpapi:" prefix are decrypted, other values pass through
            // unchanged, and a value that cannot be decrypted yields "".
            string pass = SecretProtector.Unprotect(Properties.Settings.Default.MqttPassword ?? "");
            // Credentials are sent only when a username is set; a password without a username is
            // ignored.
            if (!string.IsNullOrEmpty(user))
                optionsBuilder.WithCredentials(user, pass);

            _comStatus = Strings.StatusConnectingMqtt;
            OnStatusUpdated();

            try
            {
                // Attached before subscribing so replies are handled as soon as the subscription
                // is active.
                _mqttClient.ApplicationMessageReceivedAsync += OnMqttMessageReceived;

                var connectResult = await _mqttClient.ConnectAsync(optionsBuilder.Build()).ConfigureAwait(false);
                if (connectResult.ResultCode != MqttClientConnectResultCode.Success)
                {
                    // This status is reported here, which is why the catch below skips its own
                    // report for InvalidOperationException.
                    _comStatus = string.Format(Strings.StatusMqttFailed, connectResult.ReasonString);
                    OnStatusUpdated();
                    throw new InvalidOperationException(_comStatus);
                }

                // Only the response topic is subscribed.
                await _mqttClient.SubscribeAsync(
                    new MQTTnet.MqttTopicFilterBuilder()
                        .WithTopic(topicResponse)
                        .Build()).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Cleanup errors are ignored so the original exception is the one rethrown.
                try { _mqttClient.ApplicationMessageReceivedAsync -= OnMqttMessageReceived; _mqttClient.Dispose(); }
                catch { }
                _mqttClient = null;

                if (ex is not InvalidOperationException)
                {
                    _comStatus = string.Format(Strings.StatusMqttFailed, ex.Message);
                    OnStatusUpdated();
                }
                throw;
            }


            _comString1 = string.Format(Strings.StatusBroker, Properties.Settings.Default.MqttBrokerIp);
            _comString2 = string.Format(Strings.StatusPath, path);

            // Must be set before the register read, because ExecuteAsync and PublishRequestAsync
            // refuse to run while it is false.
            _isConnected = true;

            try
            {
                // Read first two holding registers (SID/BID info, FC03)
                var info = await SafeMBM_ReadHoldingRegistersAsync(0, 2, default).ConfigureAwait(false);
                // If the read returns null or fewer than two values, SID and BID keep their
                // previous values. A failed read does not fail the connect.
                if (info != null && info.Length >= 2)
                {
                    _sid = info[0];
                    _bid = info[1];
                }
            }
            catch { _sid = 0; _bid = 0; }

            // The connected status and event are raised only after the identification read has
            // finished.
            _comStatus = Strings.StatusConnectedMqtt;
            OnStatusUpdated();
            ConnectionStatusChanged?.Invoke(this, true);
        }

        private Task OnMqttMessageReceived(MQTTnet.Client.MqttApplicationMessageReceivedEventArgs e)
        {
            try
            {
                // Decodes only the segment's slice of the underlying buffer, using its offset and
                // count.
                string payloadStr = System.Text.Encoding.UTF8.GetString(e.ApplicationMessage.PayloadSegment.Array!, e.ApplicationMessage.PayloadSegment.Offset, e.ApplicationMessage.PayloadSegment.Count);
                var response = JObject.Parse(payloadStr);
                string reqId = response["request_id"]?.ToString();
                // Messages without a request_id cannot be matched and are ignored.
                if (string.IsNullOrEmpty(reqId)) return Task.CompletedTask;

                lock (_pendingLock)
                {
                    // Replies whose id is no longer pending, for example after a timeout, are
                    // dropped.
                    if (_pendingResponses.TryGetValue(reqId, out var tcs))
                    {
                        _pendingResponses.Remove(reqId);
                        tcs.TrySetResult(response);
                    }
                }
            }
            catch { /* swallow parse errors */ }
            // The handler never throws; malformed JSON is swallowed above.
            return Task.CompletedTask;
        }

        public async Task DisconnectAsync()
        {
            // Returns without touching state if there is no client or the service is not marked
            // connected.
            if (_mqttClient == null || !_isConnected) return;
            try
            {
                _mqttClient.ApplicationMessageReceivedAsync -= OnMqttMessageReceived;
                await _mqttClient.DisconnectAsync().ConfigureAwait(false);
                _mqttClient.Dispose();
            }
            catch { }
            _mqttClient = null;
            _isConnected = false;
            _comStatus = Strings.StatusDisconnected;
            _sid = 0;
            _bid = 0;
            OnStatusUpdated();
            ConnectionStatusChanged?.Invoke(this, false);
        }

        // ---------------- Helpers ----------------
        private string NextRequestId(string prefix)
        {
            // Interlocked keeps ids unique across threads. The uint cast keeps the printed number
            // non-negative after int wraparound. D3 pads to at least three digits, e.g. 7 gives
            // "readH_007" and 1234 gives "readH_1234".
            var id = (uint)Interlocked.Increment(ref _requestCounter);
            return $"{prefix}_{id:D3}";
        }

        private async Task<JObject?> PublishRequestAsync(JObject request, CancellationToken token)
        {
            if (!_isConnected || _mqttClient == null)
                throw new InvalidOperationException(Strings.ErrorNotConnected);

            var requestId = request["request_id"]?.ToString();
            if (string.IsNullOrEmpty(requestId))
                throw new ArgumentException("request_id required.");

            // TrySetResult runs inside _pendingLock on the MQTT callback, so continuations are
            // forced onto another thread instead of running inline there.
            var tcs = new TaskCompletionSource<JObject?>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Registered before publishing so that a fast reply finds its entry; a repeated id
            // replaces the earlier waiter.
            lock (_pendingLock) { _pendingResponses[requestId] = tcs; }

            try
            {
                string path = (Properties.Settings.Default.MqttPath ?? "").TrimEnd('/');
                if (!path.EndsWith("/")) path += "/";
                string topicRequest = path + "request";

                var msg = new MQTTnet.MqttApplicationMessageBuilder()
                    .WithTopic(topicRequest)
                    .WithPayload(request.ToString())
                    .WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.AtLeastOnce)
                    .Build();

                await _mqttClient.PublishAsync(msg, token).ConfigureAwait(false);

                // The linked source ends the wait on caller cancellation or after
                // RequestTimeoutMs, whichever comes first.
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(token);
                cts.CancelAfter(RequestTimeoutMs);
                return await tcs.Task.WaitAsync(cts.Token).ConfigureAwait(false);
            }
            finally
            {
                // Runs on success, timeout and publish failure; removing an id the handler already
                // removed is harmless.
                lock (_pendingLock) { _pendingResponses.Remove(requestId); }
            }
        }

        private async Task<T?> ExecuteAsync<T>(
            Func<JObject> buildRequest,
            Func<JObject, T?> parseResponse,
            CancellationToken token)
        {
            // When not connected, returns default without throwing: null for the array reads and
            // false for the writes.
            if (!_isConnected) return default;

            await _operationLock.WaitAsync(token).ConfigureAwait(false);
            try
            {
                // Waits at least 300 ms before each request, e.g. a setting of 100 waits 300 ms
                // and 500 waits 500 ms. Since the wait happens inside the semaphore, it spaces
                // consecutive requests apart.
                await Task.Delay(Math.Max(Properties.Settings.Default.DelayBetweenPackets, 300), token).ConfigureAwait(false);
                
                var req = buildRequest();
                var resp = await PublishRequestAsync(req, token).ConfigureAwait(false);
                if (resp == null) return default;

                // A reply without a "success" field counts as a failure; the message comes from
                // "error", or "Request failed." if there is none.
                bool success = resp["success"]?.Value<bool>() ?? false;
                if (!success)
                    throw new InvalidOperationException(resp["error"]?.ToString() ?? "Request failed.");

                return parseResponse(resp);
            }
            finally
            {
                _operationLock.Release();
            }
        }

        // ---------------- Generic MBM Messaging ----------------
        public async Task<ushort[]?> SafeMBM_ReadHoldingRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token)
        {
            return await ExecuteAsync(
                () => new JObject
                {
                    ["request_id"] = NextRequestId("readH"),
                    ["action"] = "read",
                    ["fc"] = 3,
                    ["address"] = baseAddress,
                    ["quantity"] = numRegisters
                },
                resp =>
                {
                    // Array length follows the reply, not numRegisters. The cast wraps
                    // out-of-range ints in the default unchecked context, e.g. -1 becomes 65535.
                    if (resp["data"] is JArray arr)
                    {
                        var registers = new ushort[arr.Count];

                        for (int i = 0; i < arr.Count; i++)
                            registers[i] = (ushort)arr[i].Value<int>();

                        return registers;
                    }
                    return null;
                },
                token
            ).ConfigureAwait(false);
        }

        public async Task<ushort[]?> SafeMBM_ReadInputRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token)
        {
            // Same flow as the holding-register read, with function code 4 and the "readI" id
            // prefix.
            return await ExecuteAsync(
                () => new JObject
                {
                    ["request_id"] = NextRequestId("readI"),
                    ["action"] = "read",
                    ["fc"] = 4,
                    ["address"] = baseAddress,
                    ["quantity"] = numRegisters
                },
                resp =>
                {
                    if (resp["data"] is JArray arr)
                    {
                        var registers = new ushort[arr.Count];

                        for (int i = 0; i < arr.Count; i++)
                            registers[i] = (ushort)arr[i].Value<int>();

                        return registers;
                    }
                    return null;
                },
                token
            ).ConfigureAwait(false);
        }

        public async Task<bool[]?> SafeMBM_ReadCoilsAsync(ushort coilAddress, ushort numCoils, CancellationToken token)
        {
            // Coils use function code 1; each reply element is read as a bool, and a reply without
            // a "data" array gives null.
            return await ExecuteAsync(
                () => new JObject
                {
                    ["request_id"] = NextRequestId("readC"),
                    ["action"] = "read",
                    ["fc"] = 1,
                    ["address"] = coilAddress,
                    ["quantity"] = numCoils
                },
                resp =>
                {
                    if (resp["data"] is JArray arr)
                    {
                        var bits = new bool[arr.Count];
                        for (int i = 0; i < arr.Count; i++)
                            bits[i] = arr[i].Value<bool>();
                        return bits;
                    }
                    return null;
                },
                token
            ).ConfigureAwait(false);
        }

        public async Task<bool[]?> SafeMBM_ReadDigitalInputsAsync(ushort inputAddress, ushort numInputs, CancellationToken token)
        {
            // Function code 2 with the "readD" prefix, parsed like the coil read.
            return await ExecuteAsync(
                () => new JObject
                {
                    ["request_id"] = NextRequestId("readD"),
                    ["action"] = "read",
                    ["fc"] = 2,
                    ["address"] = inputAddress,
                    ["quantity"] = numInputs
                },
                resp =>
                {
                    if (resp["data"] is JArray arr)
                    {
                        var inputs = new bool[arr.Count];
                        for (int i = 0; i < arr.Count; i++)
                            inputs[i] = arr[i].Value<bool>();
                        return inputs;
                    }
                    return null;
                },
                token
            ).ConfigureAwait(false);
        }

        public async Task<bool> SafeMBM_WriteSingleCoilAsync(ushort coilAddress, bool status, CancellationToken token)
        {
            // Returns true whenever the reply reports success; a failed reply throws, and a
            // disconnected service returns false.
            return await ExecuteAsync(
                () => new JObject
                {
                    ["request_id"] = NextRequestId("coil"),
                    ["action"] = "write",
                    ["fc"] = 5,
                    ["address"] = coilAddress,
                    ["value"] = status
                },
                _ => true,
                token
            ).ConfigureAwait(false);
        }

        public async Task<bool> SafeMBM_WriteSingleRegisterAsync(ushort regAddress, ushort value, CancellationToken token)
        {
            // Function code 6 with one "value"; the result follows the same rules as the coil
            // write.
            return await ExecuteAsync(
                () => new JObject
                {
                    ["request_id"] = NextRequestId("write"),
                    ["action"] = "write",
                    ["fc"] = 6,
                    ["address"] = regAddress,
                    ["value"] = value
                },
                _ => true,
                token
            ).ConfigureAwait(false);
        }

        public async Task<bool> SafeMBM_WriteMultipleRegistersAsync(ushort regAddress, ushort[] data, CancellationToken token)
        {
            // The JSON array is built once outside the request builder; null data sends an empty
            // "values" array.
            var arr = new JArray();
            if (data != null)
            {
                foreach (var v in data) arr.Add(v);
            }

            return await ExecuteAsync(
                () => new JObject
                {
                    ["request_id"] = NextRequestId("writeM"),
                    ["action"] = "write",
                    ["fc"] = 16,
                    ["address"] = regAddress,
                    ["values"] = arr
                },
                _ => true,
                token
            ).ConfigureAwait(false);
        }

        // ---------------- Status Helpers ----------------
        private void OnStatusUpdated() => StatusUpdated?.Invoke(this, _comStatus);
        /// <summary>
        /// These getters report cached values only and send no request.
        /// </summary>
        public bool GetConnectionStatus() => _isConnected;
        public ushort GetBID() => _bid;
        public ushort GetSID() => _sid;

        
        /// <summary>
        /// Read directly from the application settings on each call.
        /// </summary>
        public int GetRefreshInterval() => Properties.Settings.Default.Refresh;

        public string GetStatusString()
        {
            // With AutoAddress on, the status text is shown instead of the numeric Address
            // setting.
            string addrStr = Properties.Settings.Default.AutoAddress
                ? Strings.StatusAuto
                : Properties.Settings.Default.Address.ToString();

            // Before the first successful connect, the broker and path strings are null and
            // string.Format renders them as empty.
            return string.Format(Strings.StatusLineMqtt,
                _comString1, _comString2, addrStr, _comStatus);
        }
    }
}
