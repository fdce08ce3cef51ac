// Stand-in for the field devices: the MQTT gateway front end (JSON requests and replies through a broker).
using System.Text;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeviceSim;

/// <summary>
/// Subscribes &lt;path&gt;request and answers each request on &lt;path&gt;response from one unit's banks,
/// through the same <see cref="Slave"/> handler as the Modbus front ends.
/// </summary>
public static class MqttGateway
{
    private sealed class RequestError(string message) : Exception(message);

    /// <summary>Connects and subscribes; returns the normalised path. Throws when the broker cannot be used.</summary>
    public static string Start(Slave slave, byte unit, string broker, int port, string path, string? user, string? password)
    {
        path = path.TrimEnd('/') + "/";   // like the host: trailing '/' trimmed, then one added
        var client = new MqttFactory().CreateMqttClient();
        var options = new MqttClientOptionsBuilder().WithTcpServer(broker, port).WithTimeout(TimeSpan.FromSeconds(10));
        if (!string.IsNullOrEmpty(user)) options.WithCredentials(user!, password ?? "");
        client.ApplicationMessageReceivedAsync += async e =>
        {
            var payload = e.ApplicationMessage.PayloadSegment;
            var reply = Answer(slave, unit, Encoding.UTF8.GetString(payload.Array!, payload.Offset, payload.Count));
            if (reply is null) return;
            await client.PublishAsync(new MqttApplicationMessageBuilder()
                .WithTopic(path + "response")
                .WithPayload(reply.ToString(Formatting.None))
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce)
                .Build()).ConfigureAwait(false);
        };
        var result = client.ConnectAsync(options.Build()).GetAwaiter().GetResult();
        if (result.ResultCode != MqttClientConnectResultCode.Success)
            throw new IOException($"the broker refused the connection: {result.ReasonString}");
        client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(path + "request").Build()).GetAwaiter().GetResult();
        return path;
    }

    /// <summary>The reply to one request, or null when the request carries no request_id.</summary>
    private static JObject? Answer(Slave slave, byte unit, string text)
    {
        JObject request;
        try { request = JObject.Parse(text); }
        catch (JsonException) { return null; }
        string? id = request["request_id"]?.ToString();
        if (string.IsNullOrEmpty(id)) return null;
        var reply = new JObject { ["request_id"] = id };
        try
        {
            string action = request["action"]?.ToString() ?? "";
            int fc = request["fc"]?.Type == JTokenType.Integer ? (int)request["fc"]! : 0;
            bool read = action == "read" && fc is >= 1 and <= 4;
            if (!read && !(action == "write" && fc is 5 or 6 or 16))
                throw new RequestError($"Unsupported request: action '{action}', fc {fc}");
            int address = Word(request["address"], "Illegal data address");
            var pdu = new List<byte> { (byte)fc, (byte)(address >> 8), (byte)address };
            if (fc == 16)
            {
                var values = (request["values"] as JArray ?? throw new RequestError("Illegal data value"))
                    .Select(v => Word(v, "Illegal data value")).ToList();
                pdu.AddRange(new[] { (byte)(values.Count >> 8), (byte)values.Count, (byte)(2 * values.Count) });
                foreach (int v in values) pdu.AddRange(new[] { (byte)(v >> 8), (byte)v });
            }
            else
            {
                int value = fc == 5 ? (ValueAsBool(request["value"]) ? 0xFF00 : 0)
                    : Word(request[read ? "quantity" : "value"], "Illegal data value");
                pdu.AddRange(new[] { (byte)(value >> 8), (byte)value });
            }

            byte[] answer = slave.Handle(unit, pdu.ToArray()) ?? throw new RequestError("No response from the device");
            if ((answer[0] & 0x80) != 0) throw new RequestError(ExceptionText(answer[1]));
            reply["success"] = true;
            if (fc is 3 or 4)
                reply["data"] = new JArray(Enumerable.Range(0, answer[1] / 2).Select(i => (answer[2 + 2 * i] << 8) | answer[3 + 2 * i]));
            else if (fc is 1 or 2)
            {
                int quantity = (int)request["quantity"]!;
                reply["data"] = new JArray(Enumerable.Range(0, quantity).Select(i => (answer[2 + i / 8] & (1 << (i % 8))) != 0));
            }
        }
        catch (Exception ex) when (ex is RequestError || ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException)
        {
            reply["success"] = false;
            reply["error"] = ex is RequestError ? ex.Message : "Malformed request: " + ex.Message;
        }
        return reply;
    }

    /// <summary>A 16-bit field; missing or outside 0..65535 fails with <paramref name="error"/>.</summary>
    private static int Word(JToken? token, string error)
    {
        if (token is null || token.Type != JTokenType.Integer) throw new RequestError(error);
        long value = (long)token;
        return value is >= 0 and <= 0xFFFF ? (int)value : throw new RequestError(error);
    }

    private static bool ValueAsBool(JToken? token) => token?.Type switch
    {
        JTokenType.Boolean => (bool)token,
        JTokenType.Integer => (long)token != 0,
        _ => throw new RequestError("Illegal data value")
    };

    private static string ExceptionText(byte code) => code switch
    {
        1 => "Illegal function",
        2 => "Illegal data address",
        3 => "Illegal data value",
        4 => "Slave device failure",
        _ => $"Modbus exception {code}"
    };
}
