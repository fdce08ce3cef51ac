namespace AlarmaD12V7.DeviceCommandsNS
{
    /// <summary>
    /// Map of the AlarmaD12-Config firmware protocol: fixed registers, host-to-device commands written with
    /// FC=0x05 (COILS) and the status flags reported by the device.
    /// </summary>
    public static class DeviceCommands
    {
        /* BID (Board ID) of the Alarma d12D device */
        public const ushort BID_ALARMA_D12 = 3329;

        /* ---- Device reset (FC=0x06 HOLDING REGISTERS on register 8) ---- */
        public const ushort RESET_DEVICE_REGISTER = 8;
        /// <summary>
        /// The reset happens only when this exact value is written to the reset register.
        /// </summary>
        public const ushort RESET_DEVICE_VALUE = 0xDEAD;

        /* ---- Status registers (FC=0x03 HOLDING REGISTERS) ---- */
        public const ushort STATUS_FIRST_REGISTER = 80;
        public const ushort STATUS_LAST_REGISTER = 92;
        public const int ERR_FACTORY = 0x0001;      /* factory settings loaded                              */
        public const int ERR_SANITIZED = 0x0002;    /* configuration sanitized to defaults                  */
        public const int ERR_SUPPLIES = 0x0004;     /* bus voltages out of range                            */
        public const int ERR_ADDRESSES = 0x0008;    /* two channels with the same configured address        */
        /// <summary>
        /// Bits of Config_Errores; several can be set at once, e.g. 0x0005 means factory settings
        /// loaded and supplies out of range.
        /// </summary>
        public const int ERR_RESTART_PENDING = 0x8000; /* config changed, restart pending */

        /* ---- Commands written to COILS (FC=0x05 ON/OFF) ---- */
        public const ushort ACK_COIL = 0x00FF;
        /// <summary>
        /// Coil numbers are written ON to trigger a command; the ON state itself carries no value.
        /// </summary>
        public const ushort SAVE_TO_EEPROM_COIL = 0x0100;
        public const ushort READ_FIRMWARE_DEFAULTS_COIL = 0x0101;
        public const ushort READ_CONFIG_FROM_EEPROM_COIL = 0x0102;
        public const ushort EXIT_CONFIG_MODE_COIL = 0x0103;

        /* ---- General ---- */
        public const int MAX_CONTIGUOUS_REGISTERS = 19;             /* max contiguous registers in one SAFE_MBM transaction */

        /* ---- Function codes (Funcion) ---- */
        public const int FUNC_GENERAL = 0;     /* General purpose Modbus */
        /// <summary>
        /// These values must match the Funcion parameter, as ActiveFunction picks which live blocks
        /// are read.
        /// </summary>
        public const int FUNC_INCENDIO = 1;    /* Fire alarm (M-Bus)     */
        public const int FUNC_REPETIDOR = 2;   /* Repeater               */

        /* ---- Timing ---- */
        /* Given to the device to build the factory configuration */
        public const int FACTORY_DEFAULTS_DELAY_MS = 2000;
        /* Device startup after a reset */
        public const int RESTART_DELAY_MS = 4000;
        /* Keep-alive status read while live update is off */
        public const int KEEP_ALIVE_INTERVAL_MS = 20000;

        /* Parameters the device restarts against: function, role and the Modbus link */
        public static readonly string[] RestartParameters = { "Funcion", "Rol", "MBS_Address", "BaudRate", "Enlace_Direccion" };
    }
}
