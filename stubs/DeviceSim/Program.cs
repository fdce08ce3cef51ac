// Stand-in for the field devices: command line, values file and the Modbus TCP front end.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;

namespace DeviceSim;

public static class Program
{
    private static readonly object LogLock = new();

    public static int Main(string[] args)
    {
        var stdout = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
        Console.SetOut(TextWriter.Synchronized(stdout));

        string bind = "127.0.0.1", units = "1";
        int port = 502;
        int? sid = null, bid = null;
        string? valuesFile = null, rtu = null, user = null, password = null;
        bool mqtt = false;
        string broker = "127.0.0.1", path = "ships/KExpress/plc/Multin571/rpc/";
        int brokerPort = 1883, baud = 9600, bootEntry = 11, bootBlock = 64;
        int? bootSid = null;
        string? bootImage = null;
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            switch (args[i])
            {
                case "--bind": bind = Next(); break;
                case "--port": port = Num(Next()); break;
                case "--unit": units = Next(); break;
                case "--sid": sid = Num(Next()); break;
                case "--bid": bid = Num(Next()); break;
                case "--values": valuesFile = Next(); break;
                case "--rtu": rtu = Next(); break;
                case "--baud": baud = Num(Next()); break;
                case "--mqtt": mqtt = true; break;
                case "--broker": broker = Next(); break;
                case "--broker-port": brokerPort = Num(Next()); break;
                case "--path": path = Next(); break;
                case "--user": user = Next(); break;
                case "--password": password = Next(); break;
                case "--boot-entry": bootEntry = Num(Next()); break;
                case "--boot-block": bootBlock = Num(Next()); break;
                case "--boot-sid": bootSid = Num(Next()); break;
                case "--boot-image": bootImage = Next(); break;
                default:
                    Console.Error.WriteLine($"Unknown argument {args[i]}");
                    Console.Error.WriteLine("Usage: DeviceSim [--bind 127.0.0.1] [--port 502] [--unit 1[,2,...]] [--sid N] [--bid N] [--values file.json]\n" +
                        "                 [--rtu <serial device> --baud 9600]\n" +
                        "                 [--mqtt --broker 127.0.0.1 --broker-port 1883 --path P [--user U --password W]]\n" +
                        "                 [--boot-entry 11] [--boot-block 64] [--boot-sid N] [--boot-image flash.bin]");
                    return 2;
            }
        }

        var values = valuesFile is null ? null : JObject.Parse(File.ReadAllText(valuesFile));
        var unitMap = values?["units"] as JObject;
        List<byte> ids = unitMap is not null && !args.Contains("--unit")
            ? unitMap.Properties().Select(p => (byte)Num(p.Name)).ToList()
            : units.Split(',').Select(s => (byte)Num(s.Trim())).ToList();
        var bank = new Dictionary<byte, Unit>();
        foreach (byte id in ids)
        {
            var unit = new Unit();
            var config = unitMap is null ? values
                : unitMap.Properties().FirstOrDefault(p => Num(p.Name) == id)?.Value as JObject;
            if (config is not null) unit.Load(config);
            if (sid is int s) unit.Holding[0] = (ushort)s;
            if (bid is int b) unit.Holding[1] = (ushort)b;
            bank[id] = unit;
        }
        var slave = new Slave(bank, ids[0])
        {
            BootEntry = bootEntry, BootBlock = bootBlock, BootSid = bootSid, BootImage = bootImage is null ? null : Path.GetFullPath(bootImage),
        };

        var listener = new TcpListener(IPAddress.Parse(bind), port);
        listener.Start();
        var endpoint = (IPEndPoint)listener.LocalEndpoint;
        Log($"serving units {string.Join(",", ids)} (first also as 252)");
        Console.WriteLine($"DeviceSim listening on {endpoint.Address}:{endpoint.Port}");
        try
        {
            if (mqtt)
                Console.WriteLine($"DeviceSim gateway on {MqttGateway.Start(slave, ids[0], broker, brokerPort, path, user, password)}");
            if (rtu is not null)
            {
                RtuFrontEnd.Start(slave, rtu, baud);
                Console.WriteLine($"DeviceSim RTU on {rtu}");
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"DeviceSim: {ex.Message}");
            return 1;
        }
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client, slave)) { IsBackground = true }.Start();
        }
    }

    /// <summary>Serves one Modbus TCP connection: MBAP frames in order until the peer closes.</summary>
    private static void Serve(TcpClient client, Slave slave)
    {
        string peer = client.Client.RemoteEndPoint?.ToString() ?? "?";
        Log($"client {peer} connected");
        try
        {
            using (client)
            {
                client.NoDelay = true;
                var stream = client.GetStream();
                while (true)
                {
                    byte[]? header = Read(stream, 7);
                    if (header is null) break;
                    int length = (header[4] << 8) | header[5];
                    if (header[2] != 0 || header[3] != 0 || length < 2 || length > 254)
                    {
                        Log($"client {peer}: bad MBAP header, closing");
                        break;
                    }
                    byte[]? pdu = Read(stream, length - 1);
                    if (pdu is null) break;
                    byte[]? reply = slave.Handle(header[6], pdu);
                    if (reply is null) continue;
                    var frame = new byte[7 + reply.Length];
                    Buffer.BlockCopy(header, 0, frame, 0, 4);
                    frame[4] = (byte)((reply.Length + 1) >> 8);
                    frame[5] = (byte)(reply.Length + 1);
                    frame[6] = header[6];
                    Buffer.BlockCopy(reply, 0, frame, 7, reply.Length);
                    stream.Write(frame, 0, frame.Length);
                }
            }
        }
        catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
        {
            Log($"client {peer}: {ex.Message}");
        }
        Log($"client {peer} disconnected");
    }

    /// <summary>Reads exactly <paramref name="count"/> bytes; null when the stream ends first.</summary>
    private static byte[]? Read(Stream stream, int count)
    {
        var buffer = new byte[count];
        for (int done = 0; done < count;)
        {
            int n = stream.Read(buffer, done, count - done);
            if (n == 0) return null;
            done += n;
        }
        return buffer;
    }

    /// <summary>A number in decimal or 0x hex, from the command line or the values file.</summary>
    public static int Num(string text)
    {
        text = text.Trim();
        return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
            ? int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
            : int.Parse(text, CultureInfo.InvariantCulture);
    }

    public static int Num(JToken token) => token.Type == JTokenType.String ? Num((string)token!) : (int)token;

    public static void Log(string line)
    {
        lock (LogLock) Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {line}");
    }
}
