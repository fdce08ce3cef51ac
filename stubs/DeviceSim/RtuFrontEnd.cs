// Stand-in for the field devices: the Modbus RTU front end on a serial device (e.g. one end of a socat pty pair).
using System.Collections.Concurrent;
using System.Diagnostics;

namespace DeviceSim;

/// <summary>
/// Serves RTU frames (unit, PDU, CRC-16/MODBUS low byte first) through the shared <see cref="Slave"/>.
/// Frames end at a 3.5-character silence; a frame with a bad CRC gets no reply. The device is opened
/// with plain file I/O because Mono's SerialPort cannot open a pty.
/// </summary>
public static class RtuFrontEnd
{
    public static void Start(Slave slave, string device, int baud)
    {
        var stty = Process.Start(new ProcessStartInfo("stty", $"-F \"{device}\" raw -echo {baud}") { UseShellExecute = false })!;
        stty.WaitForExit();
        if (stty.ExitCode != 0) throw new IOException($"stty could not set up {device}");
        var input = new FileStream(device, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
        var output = new FileStream(device, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        // 3.5 characters of 11 bits; above 19200 baud the fixed 1.75 ms of the Modbus spec (rounded up).
        int silenceMs = baud > 19200 ? 2 : (int)Math.Ceiling(3.5 * 11 * 1000 / baud);

        var chunks = new BlockingCollection<byte[]>();
        new Thread(() =>
        {
            var buffer = new byte[512];
            try
            {
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0) chunks.Add(buffer.Take(n).ToArray());
            }
            catch (IOException ex) { Program.Log($"rtu {device}: {ex.Message}"); }
            Program.Log($"rtu {device}: closed");
            chunks.CompleteAdding();
        }) { IsBackground = true }.Start();

        new Thread(() =>
        {
            var frame = new List<byte>();
            while (true)
            {
                if (chunks.TryTake(out var chunk, frame.Count == 0 ? Timeout.Infinite : silenceMs))
                {
                    frame.AddRange(chunk);
                    continue;
                }
                if (frame.Count == 0) break;   // the reader has stopped
                byte[] request = frame.ToArray();
                frame.Clear();
                int n = request.Length;
                if (n < 4 || Crc(request, n - 2) != (request[n - 2] | request[n - 1] << 8))
                {
                    Program.Log($"rtu: dropped a {n}-byte frame (bad CRC or too short)");
                    continue;
                }
                byte[]? pdu = slave.Handle(request[0], request.Skip(1).Take(n - 3).ToArray());
                if (pdu is null) continue;
                var reply = new byte[pdu.Length + 3];
                reply[0] = request[0];
                Buffer.BlockCopy(pdu, 0, reply, 1, pdu.Length);
                ushort crc = Crc(reply, reply.Length - 2);
                reply[reply.Length - 2] = (byte)crc;
                reply[reply.Length - 1] = (byte)(crc >> 8);
                output.Write(reply, 0, reply.Length);
                output.Flush();
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>CRC-16/MODBUS (init 0xFFFF, reflected polynomial 0xA001) of the first <paramref name="count"/> bytes.</summary>
    private static ushort Crc(byte[] data, int count)
    {
        ushort crc = 0xFFFF;
        for (int i = 0; i < count; i++)
        {
            crc ^= data[i];
            for (int bit = 0; bit < 8; bit++)
                crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
        }
        return crc;
    }
}
