using System.Text.Json;
using EvtenexConf.Core;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System;
using Param = EvtenexConf.Core.Parameter;

namespace BufferASConfig.Persistence {
    public class JsonFilePersistenceService : IConfigPersistenceService {

        public async Task SaveAsync(ConfigurationModel model, string filePath) {
            var jsonString = JsonSerializer.Serialize(model, new JsonSerializerOptions { WriteIndented = true });
            using var writer = new StreamWriter(filePath);
            await writer.WriteAsync(jsonString).ConfigureAwait(false);
        }

        public async Task<ConfigurationModel> LoadAsync(string filePath) {
            string jsonString;
            using (var reader = new StreamReader(filePath))
                jsonString = await reader.ReadToEndAsync().ConfigureAwait(false);

            // Saved values are merged by Name into the default model, so every parameter the form binds exists
            // with its CLR type. Numbers are read as decimal (a NumericUpDown writes back decimal); a value that
            // does not convert, and an unknown name, keep the default.
            var model = CreateDefaultConfiguration();
            foreach (var saved in JsonSerializer.Deserialize<ConfigurationModel>(jsonString)?.Parameters ?? new List<Param>()) {
                if (model.GetParameter(saved.Name) is not { } param || saved.Value is not JsonElement element) continue;
                try {
                    param.Value = param.DataType switch {
                        "bool" => element.GetBoolean(),
                        "string" => element.GetString() ?? "",
                        _ => Convert.ToUInt16(element.GetDecimal()),
                    };
                } catch (Exception) {
                }
            }
            return model;
        }

        public ConfigurationModel GetDefaultConfiguration() {
            return CreateDefaultConfiguration();
        }

        // Register map shared with stubs/DeviceSim/bufferas.json: HR0/HR1 (SID/BID, and HR0 the
        // EEPROM-save command) and HR11 (bootloader entry) are left free. Read and written as 0x10..0x21 (18
        // registers) and 0x22..0x53 (the sentence list, 100 ASCII bytes low byte first).
        private static ConfigurationModel CreateDefaultConfiguration() {
            var parameters = new List<Param> {
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x0010, Name = "Mode", DataType = "ushort", Description = "0 active port, 1 best of 3, 2 filter", Value = (ushort)0 },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x0011, Name = "T_PCO", DataType = "ushort", Description = "Minimum port change time", Value = (ushort)1000 },
                new() { Category = "General", ModbusHoldingRegisterAddress = 0x0012, Name = "T_PS", DataType = "ushort", Description = "Silent port timeout", Value = (ushort)3000 },
            };

            for (int i = 0; i < 3; i++) {
                // Port n takes 5 registers from 0x13 + 5(n-1): ABR, BR (bps/100), VCS, VSC, VCL.
                var baseAddr = (ushort)(0x0013 + i * 5);
                var prefix = $"U{i + 1}";
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = baseAddr, Name = $"{prefix}_ABR", DataType = "bool", Description = "Auto baud rate", Value = true });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 1), Name = $"{prefix}_BR", DataType = "ushort", Description = "Baud rate / 100", Value = (ushort)48 });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 2), Name = $"{prefix}_VCS", DataType = "bool", Description = "Validate checksums", Value = true });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 3), Name = $"{prefix}_VSC", DataType = "bool", Description = "Validate sentences", Value = false });
                parameters.Add(new() { Category = prefix, ModbusHoldingRegisterAddress = (ushort)(baseAddr + 4), Name = $"{prefix}_VCL", DataType = "bool", Description = "Filter with list", Value = false });
            }

            parameters.Add(new() { Category = "Sentences", ModbusHoldingRegisterAddress = 0x0022, Name = "ListaSentencias", DataType = "string", MaxLength = 100, Description = "Valid sentences", Value = "" });

            return new ConfigurationModel {
                DeviceModel = "BufferAS",
                Version = "1.0",
                Parameters = parameters
            };
        }
    }
}
