/*
 * Holds the Modbus register and coil addresses, plus one register value, that MainViewModel writes
 * to trigger device commands.
 */
namespace VelraFen.DeviceCommandsNS
{
    public static class DeviceCommands
    {
        public const ushort RESET_DEVICE_REGISTER = 0x0005;
        public const ushort RESET_DEVICE_VALUE = 0xDEAD;
        public const ushort READ_FIRMWARE_DEFAULTS_COIL = 0x000B;
        public const ushort READ_CONFIG_FROM_EEPROM_COIL = 0x000C;
        public const ushort SAVE_TO_EEPROM_COIL = 0x000A;
    }
}
