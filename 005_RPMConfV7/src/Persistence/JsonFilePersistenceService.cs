using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using EvtenexConf.Core;
using RPMConfV7.Firmware;

namespace RPMConfV7.Persistence
{
    /// <summary>
    /// Configuration files as indented JSON. Loading keeps whatever the file holds; the view model migrates it
    /// onto the model of the firmware version being edited.
    /// </summary>
    public class JsonFilePersistenceService : IConfigPersistenceService
    {
        public async Task SaveAsync(ConfigurationModel model, string filePath)
        {
            string json = JsonSerializer.Serialize(model, new JsonSerializerOptions { WriteIndented = true });
            await File.WriteAllTextAsync(filePath, json);
        }

        /// <summary>The file as stored, values converted to their DataType; null when the file is missing or holds no model.</summary>
        public async Task<ConfigurationModel?> LoadRawAsync(string filePath)
        {
            if (!File.Exists(filePath)) return null;
            var model = JsonSerializer.Deserialize<ConfigurationModel>(await File.ReadAllTextAsync(filePath));
            if (model?.Parameters == null) return null;
            foreach (var p in model.Parameters)
                if (p.Value is JsonElement e) p.Value = FromJson(e, p.DataType);
            return model;
        }

        public async Task<ConfigurationModel> LoadAsync(string filePath)
            => await LoadRawAsync(filePath) ?? GetDefaultConfiguration();

        public ConfigurationModel GetDefaultConfiguration() => FirmwareCatalog.CreateModel(FirmwareCatalog.Latest.Id);

        /// <summary>Defaults of the firmware version <paramref name="firmwareId"/>.</summary>
        public ConfigurationModel CreateConfiguration(string firmwareId) => FirmwareCatalog.CreateModel(firmwareId);

        /// <summary>A stored value as its DataType; null when it does not fit (the migration then keeps the default).</summary>
        private static object? FromJson(JsonElement e, string dataType)
        {
            try
            {
                return dataType switch
                {
                    "bool" => e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean(),
                    "byte" => e.GetByte(),
                    "sbyte" => e.GetSByte(),
                    "short" => e.GetInt16(),
                    "ushort" => e.GetUInt16(),
                    "uint" => e.GetUInt32(),
                    "float" => e.GetSingle(),
                    "string" => e.GetString(),
                    _ => null,
                };
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException)
            {
                return null;
            }
        }
    }
}
