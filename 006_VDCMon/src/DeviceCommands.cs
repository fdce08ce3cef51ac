namespace VDCMon {
    /// <summary>Coil / holding-register addresses and command values of the device.</summary>
    public static class DeviceCommands {
        // Coil addresses within the board's Modbus coil space.
        public const ushort COIL_BUZZER = 0x0000;
        /// <summary>
        /// Coils 0x0000 to 0x0004 drive board outputs directly; the command coils that follow start
        /// at 0x0005.
        /// </summary>
        public const ushort COIL_RELAY = 0x0001;
        public const ushort COIL_LED_ERROR = 0x0002;
        public const ushort COIL_LED_STATUS = 0x0003;
        public const ushort COIL_RS485_DE = 0x0004;

        /// <summary>Coil that acknowledges latched alarms.</summary>
        public const ushort ACK_ALARMS_COIL = 0x0005;
        /// <summary>Coil that saves the current config to EEPROM.</summary>
        public const ushort SAVE_TO_EEPROM_COIL = 0x0006;
        /// <summary>Coil that reloads the config from EEPROM.</summary>
        public const ushort READ_CONFIG_FROM_EEPROM_COIL = 0x0007;
        /// <summary>Coil that restores the firmware defaults.</summary>
        public const ushort READ_FIRMWARE_DEFAULTS_COIL = 0x0008;

        /// <summary>Write <see cref="RESET_DEVICE_VALUE"/> here to reset the device.</summary>
        public const ushort RESET_DEVICE_REGISTER = 0x0050;
        /// <summary>
        /// The reset register acts only on this exact value, so writing any other value to 0x0050
        /// is not a reset request.
        /// </summary>
        public const ushort RESET_DEVICE_VALUE = 0xDEAD;
    }
}
