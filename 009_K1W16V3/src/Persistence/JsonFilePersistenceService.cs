using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using K1W16V3.Firmware;
using EvtenexConf.Core;

namespace K1W16V3.Persistence
{
    /// <summary>
    /// Concrete implementation of IConfigPersistenceService using JSON file serialization.
    /// Loading is version-agnostic: ConfigMigrationService maps whatever the file holds
    /// onto the catalog for the requested firmware version.
    /// </summary>
    public class JsonFilePersistenceService : IConfigPersistenceService
    {
        /// <summary>
        /// Saves the current configuration state to a local JSON file.
        /// </summary>
        public async Task SaveAsync(ConfigurationModel model, string filePath)
        {
            // Value is stored as an object, so it is read back as a JsonElement and converted in
            // LoadRawAsync.
            var options = new JsonSerializerOptions { WriteIndented = true };
            string jsonString = JsonSerializer.Serialize(model, options);
            await File.WriteAllTextAsync(filePath, jsonString);
        }

        /// <summary>
        /// Loads a ConfigurationModel exactly as it is stored on disk (Value may be a
        /// JsonElement), returning null when the file is missing or unreadable.
        /// Used by the UI to run migration against the targeted version.
        /// </summary>
        public async Task<ConfigurationModel?> LoadRawAsync(string filePath)
        {
            if (!File.Exists(filePath))
                return null;

            string jsonString = await File.ReadAllTextAsync(filePath);

            ConfigurationModel? model;
            try
            {
#pragma warning disable IL2026, IL3050
                model = JsonSerializer.Deserialize<ConfigurationModel>(jsonString);
#pragma warning restore IL2026, IL3050
            }
            catch (JsonException)
            {
                return null;
            }

            // A file that parses to null, or has no parameter list, is treated the same as a
            // missing file.
            if (model == null || model.Parameters == null)
                return null;

            foreach (var param in model.Parameters)
            {
                if (param.Value is JsonElement element)
                {
                    try
                    {
                        // A value that fails to convert becomes null instead of failing the whole
                        // load. Migration then sees a parameter with no value.
                        param.Value = ConvertJsonElement(element, param.DataType);
                    }
                    catch (Exception)
                    {
                        param.Value = null!;
                    }
                }
            }

            return model;
        }

        /// <inheritdoc />
        public async Task<ConfigurationModel> LoadAsync(string filePath)
        {
            // The fallback is the latest catalog version, not a detected device version.
            return await LoadRawAsync(filePath) ?? CreateDefaultConfiguration();
        }

        private static object? ConvertJsonElement(JsonElement element, string dataType)
        {
            return dataType switch
            {
                "byte" => element.GetByte(),
                "sbyte" => element.GetSByte(),
                "short" => element.GetInt16(),
                "ushort" => element.GetUInt16(),
                "uint" => element.GetUInt32(),
                "bool" => element.ValueKind == JsonValueKind.Number
                        ? element.GetInt32() != 0
                        : element.GetBoolean(),
                "float" => element.GetSingle(),
                "string" => element.GetString(),
                _ => null
            };
        }

        /// <inheritdoc />
        public ConfigurationModel GetDefaultConfiguration()
        {
            return CreateDefaultConfiguration();
        }

        private ConfigurationModel CreateDefaultConfiguration()
        {
            return FirmwareCatalog.CreateModel(FirmwareCatalog.Latest.Id);
        }

        /// <summary>Fresh defaults for a detected device SID.</summary>
        public ConfigurationModel CreateDefaultConfiguration(ushort sid)
        {
            return FirmwareCatalog.CreateModel(sid);
        }

        /// <summary>Fresh defaults for an explicit firmware version id.</summary>
        public ConfigurationModel CreateConfiguration(string firmwareId)
        {
            return FirmwareCatalog.CreateModel(firmwareId);
        }
    }
}
