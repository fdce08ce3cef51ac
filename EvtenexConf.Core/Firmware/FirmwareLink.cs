namespace EvtenexConf.Core.Firmware;

/// <summary>What the bootloader needs to reopen the physical link; provided by the host.</summary>
public sealed class FirmwareLink
{
    /// <summary>
    /// Stores all six values as given, with no range or null checks; the serial and the TCP values
    /// are both kept whatever UseTcp says.
    /// </summary>
    public FirmwareLink(bool useTcp, string comPort, int baudRate, string ipAddress, int ipPort, byte slaveAddress)
    {
        UseTcp = useTcp;
        ComPort = comPort;
        BaudRate = baudRate;
        IpAddress = ipAddress;
        IpPort = ipPort;
        SlaveAddress = slaveAddress;
    }

    public bool UseTcp { get; }
    public string ComPort { get; }
    public int BaudRate { get; }
    public string IpAddress { get; }
    public int IpPort { get; }
    public byte SlaveAddress { get; }
}

public interface IFirmwareLinkProvider
{
    FirmwareLink GetFirmwareLink();
}
