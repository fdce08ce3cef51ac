// Stand-in for NModbus4's Modbus.IO transports: Modbus TCP (MBAP) over a TcpClient and Modbus RTU over a SerialPort.
using System.IO.Ports;
using System.Net.Sockets;

namespace Modbus.IO;

/// <summary>
/// Carries one request PDU to a unit and returns the reply PDU, with retries and timeouts.
/// </summary>
public abstract class ModbusTransport : IDisposable
{
    private readonly object _sync = new();

    internal ModbusTransport() { }

    /// <summary>Extra attempts after the first one (timeout, I/O error or bad frame).</summary>
    public int Retries { get; set; } = 3;

    /// <summary>Milliseconds to wait for a reply; -1 = infinite.</summary>
    public int ReadTimeout { get; set; } = -1;

    /// <summary>Milliseconds allowed for sending; -1 = infinite.</summary>
    public int WriteTimeout { get; set; } = -1;

    public uint WaitToRetryMilliseconds { get; set; } = 250;

    /// <summary>
    /// Sends <paramref name="request"/> and returns the checked reply PDU. Exception replies
    /// throw <see cref="SlaveException"/> and are never retried.
    /// </summary>
    internal byte[] Transact(byte unit, byte[] request, Func<byte[], bool> isValid)
    {
        lock (_sync)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    byte[] reply = SendReceive(unit, request);
                    if (reply.Length >= 1 && reply[0] == (request[0] | 0x80))
                    {
                        if (reply.Length != 2) throw new BadFrameException("Exception reply of wrong length.");
                        throw new SlaveException(request[0], reply[1]);
                    }
                    if (reply.Length == 0 || reply[0] != request[0])
                        throw new BadFrameException($"Reply has function code {(reply.Length > 0 ? reply[0] : 0)}, expected {request[0]}.");
                    if (!isValid(reply))
                        throw new BadFrameException($"Reply to function code {request[0]} does not match the request.");
                    return reply;
                }
                catch (Exception ex) when (ex is TimeoutException || ex is IOException)
                {
                    if (attempt >= Retries) throw;
                    Thread.Sleep((int)WaitToRetryMilliseconds);
                }
            }
        }
    }

    /// <summary>One attempt: send the frame, read the reply frame, return its PDU.</summary>
    internal abstract byte[] SendReceive(byte unit, byte[] pdu);

    public abstract void Dispose();
}

/// <summary>A reply that does not fit the request (wrong ids, length, CRC or echo).</summary>
internal sealed class BadFrameException : IOException
{
    public BadFrameException(string message) : base("Invalid Modbus reply: " + message) { }
}

internal sealed class TcpTransport : ModbusTransport
{
    private readonly TcpClient _client;
    private readonly NetworkStream _stream;
    private ushort _transactionId;

    internal TcpTransport(TcpClient client)
    {
        _client = client;
        _stream = client.GetStream();
    }

    internal override byte[] SendReceive(byte unit, byte[] pdu)
    {
        ushort tid = unchecked(++_transactionId);
        var frame = new byte[7 + pdu.Length];
        frame[0] = (byte)(tid >> 8); frame[1] = (byte)tid;
        frame[4] = (byte)((pdu.Length + 1) >> 8); frame[5] = (byte)(pdu.Length + 1);
        frame[6] = unit;
        Buffer.BlockCopy(pdu, 0, frame, 7, pdu.Length);
        _stream.WriteTimeout = WriteTimeout <= 0 ? Timeout.Infinite : WriteTimeout;
        _stream.Write(frame, 0, frame.Length);

        DateTime? deadline = ReadTimeout < 0 ? null : DateTime.UtcNow.AddMilliseconds(ReadTimeout);
        while (true)
        {
            byte[] header = ReadExactly(7, deadline);
            int length = (header[4] << 8) | header[5];
            if (length < 2 || length > 254) throw new BadFrameException($"MBAP length {length}.");
            byte[] body = ReadExactly(length - 1, deadline);
            ushort replyTid = (ushort)((header[0] << 8) | header[1]);
            if (replyTid != tid) continue; // an older reply (e.g. after a timeout): skip it
            if (header[2] != 0 || header[3] != 0) throw new BadFrameException("MBAP protocol id is not 0.");
            if (header[6] != unit) throw new BadFrameException($"Reply from unit {header[6]}, expected {unit}.");
            return body;
        }
    }

    private byte[] ReadExactly(int count, DateTime? deadline)
    {
        var buffer = new byte[count];
        for (int done = 0; done < count;)
        {
            int wait = Timeout.Infinite;
            if (deadline is DateTime d)
            {
                wait = (int)Math.Ceiling((d - DateTime.UtcNow).TotalMilliseconds);
                if (wait <= 0) throw new TimeoutException("No reply from the Modbus slave within the read timeout.");
            }
            _stream.ReadTimeout = wait;
            int n;
            try
            {
                n = _stream.Read(buffer, done, count - done);
            }
            catch (IOException ex) when (ex.InnerException is SocketException se
                && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
            {
                throw new TimeoutException("No reply from the Modbus slave within the read timeout.", ex);
            }
            if (n == 0)
                throw new IOException("The remote host closed the connection.",
                    new SocketException((int)SocketError.ConnectionReset));
            done += n;
        }
        return buffer;
    }

    public override void Dispose()
    {
        try { _stream.Dispose(); } catch (ObjectDisposedException) { }
        try { _client.Close(); } catch (ObjectDisposedException) { }
    }
}

internal sealed class RtuTransport : ModbusTransport
{
    private readonly SerialPort _port;

    internal RtuTransport(SerialPort port) => _port = port;

    internal override byte[] SendReceive(byte unit, byte[] pdu)
    {
        var frame = new byte[pdu.Length + 3];
        frame[0] = unit;
        Buffer.BlockCopy(pdu, 0, frame, 1, pdu.Length);
        ushort crc = Crc16(frame, frame.Length - 2);
        frame[frame.Length - 2] = (byte)crc; frame[frame.Length - 1] = (byte)(crc >> 8);

        _port.ReadTimeout = ReadTimeout < 0 ? SerialPort.InfiniteTimeout : ReadTimeout;
        _port.WriteTimeout = WriteTimeout < 0 ? SerialPort.InfiniteTimeout : WriteTimeout;
        _port.DiscardInBuffer();
        _port.Write(frame, 0, frame.Length);

        // unit, fc, then a byte count (reads) or the first byte of the echo; length follows from them
        var reply = new byte[256];
        Read(reply, 0, 3);
        byte fc = reply[1];
        int total = (fc & 0x80) != 0 ? 5 : fc >= 1 && fc <= 4 ? 3 + reply[2] + 2 : 8;
        Read(reply, 3, total - 3);
        ushort got = (ushort)(reply[total - 2] | (reply[total - 1] << 8));
        if (got != Crc16(reply, total - 2)) throw new BadFrameException("CRC mismatch.");
        if (reply[0] != unit) throw new BadFrameException($"Reply from unit {reply[0]}, expected {unit}.");
        var result = new byte[total - 3];
        Buffer.BlockCopy(reply, 1, result, 0, result.Length);
        return result;
    }

    /// <summary>Reads exactly <paramref name="count"/> bytes; SerialPort throws TimeoutException on silence.</summary>
    private void Read(byte[] buffer, int offset, int count)
    {
        while (count > 0)
        {
            int n = _port.Read(buffer, offset, count);
            offset += n; count -= n;
        }
    }

    /// <summary>CRC-16/MODBUS: reflected polynomial 0xA001, initial value 0xFFFF.</summary>
    internal static ushort Crc16(byte[] data, int length)
    {
        ushort crc = 0xFFFF;
        for (int i = 0; i < length; i++)
        {
            crc ^= data[i];
            for (int b = 0; b < 8; b++)
                crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
        }
        return crc;
    }

    public override void Dispose()
    {
        try { _port.Dispose(); } catch (ObjectDisposedException) { }
    }
}
