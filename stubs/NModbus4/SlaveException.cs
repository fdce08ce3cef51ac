// Stand-in for NModbus4's Modbus.SlaveException (the exception reply of a Modbus slave).
namespace Modbus;

/// <summary>The slave answered with an exception reply (function code | 0x80, exception code).</summary>
public class SlaveException : Exception
{
    public SlaveException(byte functionCode, byte slaveExceptionCode)
        : base($"Function Code: {functionCode}, Exception Code: {slaveExceptionCode} - {Describe(slaveExceptionCode)}")
    {
        FunctionCode = functionCode;
        SlaveExceptionCode = slaveExceptionCode;
    }

    /// <summary>Function code of the request, without the 0x80 flag.</summary>
    public byte FunctionCode { get; }

    public byte SlaveExceptionCode { get; }

    private static string Describe(byte code) => code switch
    {
        1 => "Illegal function",
        2 => "Illegal data address",
        3 => "Illegal data value",
        4 => "Slave device failure",
        5 => "Acknowledge",
        6 => "Slave device busy",
        8 => "Memory parity error",
        10 => "Gateway path unavailable",
        11 => "Gateway target device failed to respond",
        _ => "Unknown exception code",
    };
}
