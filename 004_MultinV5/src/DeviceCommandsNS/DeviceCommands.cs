using EvtenexConf.Core;

namespace MultinV5.DeviceCommandsNS
{
	/// <summary>Device command map for the "Multin V5".</summary>
	public static class DeviceCommands
	{
		// --- Reset Device
		public const ushort RESET_DEVICE_REGISTER = 0x0008;   // 8
		/// <summary>
		/// Only this value, written to the reset register, triggers the reset.
		/// </summary>
		public const ushort RESET_DEVICE_VALUE    = 0xDEAD;   // 57005

		// --- Coils (FC 0x05)
		public const ushort READ_FIRMWARE_DEFAULTS_COIL = 0x0101;   // 257
		/// <summary>
		/// Both load coils replace the values in the device's working memory, so unsaved edits are
		/// lost.
		/// </summary>
		public const ushort READ_CONFIG_FROM_EEPROM_COIL = 0x0102;   // 258
		/// <summary>
		/// Writes the working configuration to EEPROM so it survives power loss.
		/// </summary>
		public const ushort SAVE_TO_EEPROM_COIL = 0x0100;   // 256
		/// <summary>Coil 0x00FF - acknowledge alarms.</summary>
		public const ushort ACK_ALARMS_COIL = 0x00FF;   // 255
		/// <summary>
		/// Neighbours the acknowledge coil; the two addresses must not be swapped.
		/// </summary>
		public const ushort OVERRIDE_SHUTDOWN_COIL = 0x00FE;   // 254

		// --- Internal EEPROM (1024 bytes)
		public const int EEPROM_START_ADDRESS = 0x1E000;   // 122880
		/// <summary>
		/// The Modbus base address is separate from the internal EEPROM start address.
		/// </summary>
		public const ushort EEPROM_MODBUS_BASE_ADDRESS  = 0x0DAC;
		/// <summary>
		/// Reading 1024 bytes in 16-byte blocks takes 64 transfers.
		/// </summary>
		public const int EEPROM_TOTAL_BYTES = 1024;
		/// <summary>
		/// EEPROM_TOTAL_BYTES must stay a multiple of this size so the last block is full.
		/// </summary>
		public const int EEPROM_BLOCK_SIZE = 16;
	}

}
