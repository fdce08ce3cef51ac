using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using EvtenexConf.Core;
using AlarmaD12V7.Firmware;

namespace AlarmaD12V7.Persistence
{
    /// <summary>
    /// Save/load of configuration JSON files. The default map is the latest catalogued version
    /// (<see cref="FirmwareCatalog.Latest"/>); other versions are built through
    /// <see cref="CreateConfiguration"/>.
    /// </summary>
    public class JsonFilePersistenceService : IConfigPersistenceService
    {
        public async Task SaveAsync(ConfigurationModel model, string filePath)
        {
            var options = new JsonSerializerOptions { WriteIndented = true };
            string json = JsonSerializer.Serialize(model, options);
            await File.WriteAllTextAsync(filePath, json);
        }

        /// <summary>
        /// Loads a file without any migration: the parameters carry the values the file had and <see cref="ConfigurationModel.Version"/>
        /// says which firmware version it belongs to. Null when the file does not exist or holds no parameters.
        /// </summary>
        public async Task<ConfigurationModel?> LoadRawAsync(string filePath)
        {
            // A missing file returns null rather than throwing; an unreadable JSON body still
            // throws.
            if (!File.Exists(filePath)) return null;

            var json = await File.ReadAllTextAsync(filePath);
            var loaded = JsonSerializer.Deserialize<ConfigurationModel>(json)!;
            if (loaded?.Parameters == null)
                return null;

            foreach (var param in loaded.Parameters)
            {
                // Deserialization into an object property leaves a JsonElement, which must become
                // the declared type before encoding.
                if (param.Value is JsonElement element)
                {
                    try
                    {
                        param.Value = ConvertJsonElement(element, param.DataType);
                    }
                    catch (Exception)
                    {
                        // A value that does not fit its type, e.g. 300 for a byte, becomes null
                        // instead of failing the whole load.
                        param.Value = null;
                        // Failed to convert JSON element
                    }
                }
            }
            return loaded;
        }

        /// <summary>Loads a file as is, or the default configuration when nothing could be loaded; levelling to
        /// another version is done by the caller with <see cref="ConfigMigrationService"/>.</summary>
        public async Task<ConfigurationModel> LoadAsync(string filePath)
            => (await LoadRawAsync(filePath)) ?? GetDefaultConfiguration();

        private static object? ConvertJsonElement(JsonElement element, string dataType)
        {
            switch (dataType)
            {
                case "byte": return element.GetByte();
                case "sbyte": return element.GetSByte();
                case "short": return element.GetInt16();
                case "ushort": return element.GetUInt16();
                case "uint": return element.GetUInt32();
                case "bool":
                    // Both 0/1 numbers and true/false literals load as booleans.
                    return element.ValueKind == JsonValueKind.Number
                        ? element.GetInt32() != 0
                        : element.GetBoolean();
                case "float": return element.GetSingle();
                case "string": return element.GetString();
                default: return null;
            }
        }

        /// <summary>
        /// Without an explicit version, defaults are always the latest catalogued map.
        /// </summary>
        public ConfigurationModel GetDefaultConfiguration() => FirmwareCatalog.CreateModel(FirmwareCatalog.Latest.Id);

        /// <summary>
        /// Model for a catalogued version id.
        /// </summary>
        public ConfigurationModel CreateConfiguration(string firmwareId) => FirmwareCatalog.CreateModel(firmwareId);
    }
}
