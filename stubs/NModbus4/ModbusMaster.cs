// Stand-in for NModbus4's Modbus.Device masters (IModbusMaster, ModbusIpMaster, ModbusSerialMaster).
using System.IO.Ports;
using System.Net.Sockets;
using Modbus.IO;

namespace Modbus.Device;

/// <summary>
/// Declares only these calls; NModbus4's IModbusMaster also has synchronous forms of each read and
/// write, multiple-coil writes and read/write-multiple-registers.
/// </summary>
public interface IModbusMaster : IDisposable
{
    ModbusTransport Transport { get; }
    ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<bool[]> ReadCoilsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<bool[]> ReadInputsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task WriteSingleCoilAsync(byte slaveAddress, ushort coilAddress, bool value);
    Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value);
    Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data);
}

/// <summary>Builds the request PDUs, checks the replies and decodes them; the transport moves the frames.</summary>
public abstract class ModbusMaster : IModbusMaster
{
    private bool _disposed;

    private protected ModbusMaster(ModbusTransport transport) => Transport = transport;

    public ModbusTransport Transport { get; }

    public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => ReadRegisters(3, slaveAddress, startAddress, numberOfPoints);

    public Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadRegisters(3, slaveAddress, startAddress, numberOfPoints));

    public Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadRegisters(4, slaveAddress, startAddress, numberOfPoints));

    public Task<bool[]> ReadCoilsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadBits(1, slaveAddress, startAddress, numberOfPoints));

    public Task<bool[]> ReadInputsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadBits(2, slaveAddress, startAddress, numberOfPoints));

    public Task WriteSingleCoilAsync(byte slaveAddress, ushort coilAddress, bool value)
        => Task.Run(() => WriteSingle(5, slaveAddress, coilAddress, value ? (ushort)0xFF00 : (ushort)0));

    public Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value)
        => Task.Run(() => WriteSingle(6, slaveAddress, registerAddress, value));

    public Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data)
    {
        if (data is null) throw new ArgumentNullException(nameof(data));
        if (data.Length < 1 || data.Length > 123)
            throw new ArgumentException("Between 1 and 123 registers can be written at once.", nameof(data));
        var pdu = new byte[6 + 2 * data.Length];
        pdu[0] = 16;
        Put(pdu, 1, startAddress);
        Put(pdu, 3, (ushort)data.Length);
        pdu[5] = (byte)(2 * data.Length);
        for (int i = 0; i < data.Length; i++) Put(pdu, 6 + 2 * i, data[i]);
        return Task.Run(() => Transport.Transact(slaveAddress, pdu,
            r => r.Length == 5 && r[1] == pdu[1] && r[2] == pdu[2] && r[3] == pdu[3] && r[4] == pdu[4]));
    }

    private ushort[] ReadRegisters(byte fc, byte slave, ushort start, ushort count)
    {
        Check(count, 125);
        byte[] reply = Transport.Transact(slave, Request(fc, start, count),
            r => r.Length >= 2 && r[1] == 2 * count && r.Length == 2 + 2 * count);
        var values = new ushort[count];
        for (int i = 0; i < count; i++) values[i] = (ushort)((reply[2 + 2 * i] << 8) | reply[3 + 2 * i]);
        return values;
    }

    private bool[] ReadBits(byte fc, byte slave, ushort start, ushort count)
    {
        Check(count, 2000);
        int bytes = (count + 7) / 8;
        byte[] reply = Transport.Transact(slave, Request(fc, start, count),
            r => r.Length >= 2 && r[1] == bytes && r.Length == 2 + bytes);
        var bits = new bool[count];
        for (int i = 0; i < count; i++) bits[i] = (reply[2 + i / 8] & (1 << (i % 8))) != 0;
        return bits;
    }

    private void WriteSingle(byte fc, byte slave, ushort address, ushort value)
    {
        byte[] pdu = Request(fc, address, value);
        Transport.Transact(slave, pdu, r => r.Length == 5 && r.SequenceEqual(pdu));
    }

    private static void Check(ushort count, int max)
    {
        if (count < 1 || count > max)
            throw new ArgumentOutOfRangeException("numberOfPoints", count, $"Must be between 1 and {max}.");
    }

    private static byte[] Request(byte fc, ushort a, ushort b)
    {
        var pdu = new byte[5];
        pdu[0] = fc;
        Put(pdu, 1, a);
        Put(pdu, 3, b);
        return pdu;
    }

    private static void Put(byte[] buffer, int offset, ushort value)
    {
        buffer[offset] = (byte)(value >> 8);
        buffer[offset + 1] = (byte)value;
    }

    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;
        Transport.Dispose();
    }
}

/// <summary>Modbus TCP master over a connected <see cref="TcpClient"/>.</summary>
public class ModbusIpMaster : ModbusMaster
{
    private ModbusIpMaster(ModbusTransport transport) : base(transport) { }

    public static ModbusIpMaster CreateIp(TcpClient tcpClient)
        => new(new TcpTransport(tcpClient ?? throw new ArgumentNullException(nameof(tcpClient))));
}

/// <summary>Modbus RTU master over an open <see cref="SerialPort"/>.</summary>
public class ModbusSerialMaster : ModbusMaster
{
    private ModbusSerialMaster(ModbusTransport transport) : base(transport) { }

    public static ModbusSerialMaster CreateRtu(SerialPort serialPort)
        => new(new RtuTransport(serialPort ?? throw new ArgumentNullException(nameof(serialPort))));
}
