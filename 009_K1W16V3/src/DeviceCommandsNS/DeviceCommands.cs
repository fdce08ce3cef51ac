// Device-level control constants: the reset register, the command coils and the
// fixed EEPROM layout (file ↔ address translation).

namespace K1W16V3.DeviceCommandsNS;

public static class DeviceCommands
{
    /// <summary>
    /// Holding register; the reset only happens when RESET_DEVICE_VALUE is written to it.
    /// </summary>
    public const ushort RESET_DEVICE_REGISTER = 50;
    /// <summary>Value written to <see cref="RESET_DEVICE_REGISTER"/> to reset the device.</summary>
    public const ushort RESET_DEVICE_VALUE = 0xDEAD;

    /// <summary>Coil — copy the compiled firmware defaults into the working memory.</summary>
    public const ushort READ_FIRMWARE_DEFAULTS_COIL = 0x101;

    /// <summary>Coil — pull the persisted configuration back from EEPROM. Destructive:
    /// unsaved changes are lost.</summary>
    public const ushort READ_CONFIG_FROM_EEPROM_COIL = 0x102;

    /// <summary>Coil — persist the working registers to EEPROM.</summary>
    public const ushort SAVE_TO_EEPROM_COIL = 0x100;

    /// <summary>Coil — acknowledge alarms.</summary>
    public const ushort ACK_ALARMS_COIL = 0xFF;

    // ---- EEPROM layout --------------------------------------------------------------------------

    /// <summary>EEPROM start offset (byte address).</summary>
    public const int EEPROM_START_ADDRESS = 122880;

    /// <summary>Modbus holding-register base of the EEPROM window — pairs with <see cref="EEPROM_START_ADDRESS"/>.</summary>
    public const ushort EEPROM_MODBUS_BASE_ADDRESS = 100;

    /// <summary>Total EEPROM bytes and bytes per block. A 1024-byte read = 64 blocks.</summary>
    public const int EEPROM_TOTAL_BYTES = 1024;
    /// <summary>
    /// 1024 / 16 = 64 blocks per full EEPROM transfer.
    /// </summary>
    public const int EEPROM_BLOCK_SIZE = 16;
}
