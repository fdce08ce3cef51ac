// Stand-in for the MQTTnet v4 public types the host uses (factory, options, messages, builders, results).
using System.Text;
using MQTTnet.Client;
using MQTTnet.Packets;
using MQTTnet.Protocol;

namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel { AtMostOnce = 0, AtLeastOnce = 1, ExactlyOnce = 2 }
}

namespace MQTTnet.Packets
{
    public class MqttTopicFilter
    {
        public string Topic { get; set; } = "";
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; } = MqttQualityOfServiceLevel.AtMostOnce;
    }
}

namespace MQTTnet
{
    public class MqttFactory
    {
        public IMqttClient CreateMqttClient() => new MqttClient();
    }

    public class MqttApplicationMessage
    {
        public string Topic { get; set; } = "";
        public ArraySegment<byte> PayloadSegment { get; set; } = new ArraySegment<byte>(new byte[0]);
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
        public bool Retain { get; set; }
    }

    public class MqttApplicationMessageBuilder
    {
        private string _topic = "";
        private byte[] _payload = new byte[0];
        private MqttQualityOfServiceLevel _qos;

        public MqttApplicationMessageBuilder WithTopic(string topic) { _topic = topic; return this; }

        /// <summary>Payload as UTF-8 text.</summary>
        public MqttApplicationMessageBuilder WithPayload(string payload) { _payload = Encoding.UTF8.GetBytes(payload ?? ""); return this; }

        public MqttApplicationMessageBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel qos) { _qos = qos; return this; }

        /// <summary>
        /// An empty topic builds here; MQTTnet's builder throws when neither a topic nor a topic
        /// alias is set.
        /// </summary>
        public MqttApplicationMessage Build() => new MqttApplicationMessage
        {
            Topic = _topic,
            PayloadSegment = new ArraySegment<byte>(_payload),
            QualityOfServiceLevel = _qos
        };
    }

    public class MqttTopicFilterBuilder
    {
        private string _topic = "";

        public MqttTopicFilterBuilder WithTopic(string topic) { _topic = topic; return this; }

        /// <summary>
        /// Builds even with an empty topic and always leaves QoS at AtMostOnce; MQTTnet's builder
        /// throws when the topic is not set.
        /// </summary>
        public MqttTopicFilter Build() => new MqttTopicFilter { Topic = _topic };
    }
}

namespace MQTTnet.Client
{
    public interface IMqttClient : IDisposable
    {
        event Func<MqttApplicationMessageReceivedEventArgs, Task>? ApplicationMessageReceivedAsync;
        Task<MqttClientConnectResult> ConnectAsync(MqttClientOptions options, CancellationToken cancellationToken = default);
        Task SubscribeAsync(MqttTopicFilter topicFilter, CancellationToken cancellationToken = default);
        Task PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken = default);
        Task DisconnectAsync(CancellationToken cancellationToken = default);
    }

    public class MqttClientOptions
    {
        internal string Server { get; set; } = "127.0.0.1";
        internal int Port { get; set; } = 1883;
        internal TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(10);
        internal string? UserName { get; set; }
        internal string? Password { get; set; }
        internal MqttClientOptions Copy() => (MqttClientOptions)MemberwiseClone();
    }

    public class MqttClientOptionsBuilder
    {
        private readonly MqttClientOptions _options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithTcpServer(string server, int? port = null)
        {
            _options.Server = server;
            _options.Port = port ?? 1883;
            return this;
        }

        public MqttClientOptionsBuilder WithTimeout(TimeSpan timeout) { _options.Timeout = timeout; return this; }

        public MqttClientOptionsBuilder WithCredentials(string username, string password)
        {
            _options.UserName = username;
            _options.Password = password ?? "";
            return this;
        }

        public MqttClientOptions Build() => _options.Copy();
    }

    /// <summary>MQTTnet v4 result codes (MQTT 5 reason code values).</summary>
    public enum MqttClientConnectResultCode
    {
        Success = 0,
        UnspecifiedError = 128,
        UnsupportedProtocolVersion = 132,
        ClientIdentifierNotValid = 133,
        BadUserNameOrPassword = 134,
        NotAuthorized = 135,
        ServerUnavailable = 136
    }

    public class MqttClientConnectResult
    {
        public MqttClientConnectResultCode ResultCode { get; internal set; }
        public string ReasonString { get; internal set; } = "";
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage applicationMessage) =>
            ApplicationMessage = applicationMessage;

        public MqttApplicationMessage ApplicationMessage { get; }
    }
}
