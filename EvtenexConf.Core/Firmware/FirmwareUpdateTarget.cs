namespace EvtenexConf.Core.Firmware;

/// <summary>What a module's firmware update may flash: the boards, the microcontroller and the bootloader entry.</summary>
public class FirmwareUpdateTarget
{
    /// <summary>Name shown in the updater's texts.</summary>
    public string DeviceName { get; set; } = "";
    /// <summary>Boards this firmware fits; any other connected BID is refused.</summary>
    public ushort[] Bids { get; set; } = Array.Empty<ushort>();
    /// <summary>Microcontroller: selects the program-flash range and the block size.</summary>
    public string Mcu { get; set; } = "";
    /// <summary>Holding register that switches the application into its bootloader.</summary>
    public ushort EntryRegister { get; set; }
    /// <summary>Value written to <see cref="EntryRegister"/>.</summary>
    public ushort EntryValue { get; set; }
    /// <summary>Lowest bootloader version (its HR0) accepted; 0 = any.</summary>
    public ushort MinimumBootloaderSid { get; set; }
}
