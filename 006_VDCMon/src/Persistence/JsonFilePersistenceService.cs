/*
 * Saves a device configuration to a JSON file and loads it back, falling back to a built-in
 * default layout when the file is missing or deserializes to null. On load, any parameter Value
 * that comes back as a JsonElement is converted to the CLR type named by its DataType string. The
 * defaults from CreateDefaultConfiguration already hold values of those types. SaveAsync and
 * LoadAsync share no state beyond the file path each caller passes in.
 */
using System.Text.Json;
using EvtenexConf.Core;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System;
using Param = EvtenexConf.Core.Parameter;

namespace VDCMon.Persistence {
    public class JsonFilePersistenceService : IConfigPersistenceService {
        
        public async Task SaveAsync(ConfigurationModel model, string filePath) {
            // Indented output puts one field per line in the saved file, and LoadAsync reads it
            // the same way as compact JSON.
            var options = new JsonSerializerOptions { WriteIndented = true };
            var jsonString = JsonSerializer.Serialize(model, options);
            await File.WriteAllTextAsync(filePath, jsonString);
        }

        public async Task<ConfigurationModel> LoadAsync(string filePath) {
            // A missing file is not treated as an error: the caller gets the defaults, and nothing
            // is written to disk here.
            if (!File.Exists(filePath)) {
                return CreateDefaultConfiguration();
            }

            var jsonString = await File.ReadAllTextAsync(filePath);
            // Deserialize returns null when the file holds the JSON literal null, and that case is
            // covered by the fallback in the return statement.
            var model = JsonSerializer.Deserialize<ConfigurationModel>(jsonString);
            
            if (model?.Parameters != null) {
                foreach (var param in model.Parameters) {
                    // Values that are already typed skip conversion, so only raw JSON elements are
                    // touched.
                    if (param.Value is JsonElement element) {
                        // A conversion that throws, such as 300 under "byte" (GetByte rejects
                        // values outside 0–255), leaves that parameter's JsonElement unchanged and
                        // the loop moves on to the next parameter.
                        try {
                            // Saved JSON 1 with DataType "byte" becomes (byte)1. A DataType not
                            // listed here leaves the JsonElement as it is.
                            switch (param.DataType) {
                                case "byte": param.Value = element.GetByte(); break;
                                case "ushort": param.Value = element.GetUInt16(); break;
                                case "bool": param.Value = element.GetBoolean(); break;
                                case "float": param.Value = element.GetSingle(); break;
                                case "string": param.Value = element.GetString(); break;
                            }
                        } catch (Exception) {
                        }
                    }
                }
            }
            
            return model ?? CreateDefaultConfiguration();
        }

        /// <summary>
        /// Each call builds a new list, so callers can change the returned model without affecting
        /// later defaults.
        /// </summary>
        public ConfigurationModel GetDefaultConfiguration() {
            return CreateDefaultConfiguration();
        }

        private static ConfigurationModel CreateDefaultConfiguration() {
            // General parameters sit at fixed holding-register addresses below 0x0064, which is
            // the first channel block.
            var parameters = new List<Param> {
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x0000, Name = "SID", DataType = "ushort", Description = "Software ID", Value = (ushort)0x0000, IsReadOnly = true },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x0001, Name = "BID", DataType = "ushort", Description = "Board ID", Value = (ushort)0x0501, IsReadOnly = true },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x000B, Name = "BaudRate", DataType = "ushort", Description = "Baud rate (0-5)", Value = (ushort)0x0002, IsReadOnly = false },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x000C, Name = "MBS_Address", DataType = "byte", Description = "Modbus address 1-247", Value = (byte)1, IsReadOnly = false },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x000D, Name = "Buzz_Enabled", DataType = "bool", Description = "Buzzer enabled", Value = true, IsReadOnly = false },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x000E, Name = "Auto_ACK", DataType = "bool", Description = "Auto ACK on alarm clear", Value = false, IsReadOnly = false },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x0014, Name = "Version_Firmware", DataType = "string", MaxLength = 26, Description = "Firmware version", Value = "", IsReadOnly = true }
            };

            // There are four channels in blocks 0x64 apart: Channel1 starts at 0x0064 (100),
            // Channel2 at 0x00C8, Channel3 at 0x012C and Channel4 at 0x0190 (400).
            for (int i = 0; i < 4; i++) {
                var baseAddr = (ushort)(0x0064 + i * 0x64);
                var prefix = $"Channel{i + 1}";

                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = baseAddr, Name = $"{prefix}_Habilitado", DataType = "byte", Description = "Channel enabled", Value = (byte)1, IsReadOnly = false });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 0x01), Name = $"{prefix}_Status", DataType = "byte", Description = "Status", Value = (byte)0, IsReadOnly = true });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 0x02), Name = $"{prefix}_Error_com", DataType = "byte", Description = "Communication errors", Value = (byte)0, IsReadOnly = true });
                // Float fields are spaced two addresses apart. Vdc_Actual at base+3 is followed by
                // base+5, and the byte Delay at base+9 is followed by Hysteresis at base+0x0A.
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 0x03), Name = $"{prefix}_Vdc_Actual", DataType = "float", Description = "Actual Vdc", Value = 0.0f, IsReadOnly = true });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 0x05), Name = $"{prefix}_Vdc_BajoVoltaje", DataType = "float", Description = "Under-voltage alarm (V)", Value = 21.11f, IsReadOnly = false });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 0x07), Name = $"{prefix}_Vdc_AltoVoltaje", DataType = "float", Description = "Over-voltage alarm (V)", Value = 28.15f, IsReadOnly = false });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 0x09), Name = $"{prefix}_Delay", DataType = "byte", Description = "Delay (s)", Value = (byte)5, IsReadOnly = false });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 0x0A), Name = $"{prefix}_Hysteresis", DataType = "float", Description = "Hysteresis (V)", Value = 0.5f, IsReadOnly = false });
            }

            // DeviceModel and Version are fixed strings stored with the saved model.
            return new ConfigurationModel {
                DeviceModel = "VDCMon",
                Version = "1.0",
                Parameters = parameters
            };
        }
    }
}
