using EvtenexConf.Core;
using MultinV5.Firmware;
using System.IO;
using System.Text.Json;

namespace MultinV5.Persistence
{
    public class JsonFilePersistenceService : IConfigPersistenceService
    {
        public async Task SaveAsync(ConfigurationModel model, string filePath)
        {
            var options = new JsonSerializerOptions { WriteIndented = true };
            var jsonString = JsonSerializer.Serialize(model, options);
            await File.WriteAllTextAsync(filePath, jsonString);
        }

        public async Task<ConfigurationModel> LoadAsync(ConfigurationModel targetModel, string filePath)
        {
            // A missing file is not an error: the caller's model comes back unchanged, with its
            // defaults.
            if (!File.Exists(filePath))
            {
                return targetModel;
            }

            try
            {
                var jsonString = await File.ReadAllTextAsync(filePath);
                var loadedModel = JsonSerializer.Deserialize<ConfigurationModel>(jsonString);

                if (loadedModel?.Parameters != null && targetModel?.Parameters != null)
                {
                    // ToDictionary throws on a duplicate Name; the outer catch then swallows that
                    // and the target keeps its defaults.
                    var paramDict = targetModel.Parameters.ToDictionary(p => p.Name);
                    // Only parameters present in the target model are filled; file entries with
                    // unknown names are skipped, and target entries absent from the file keep
                    // their default values.
                    foreach (var loadedParam in loadedModel.Parameters)
                    {
                        if (paramDict.TryGetValue(loadedParam.Name, out var existingParam))
                        {
                            // JSON deserializes 'object' values as 'JsonElement'. We need to convert them back to their actual type.
                            if (loadedParam.Value is JsonElement element)
                            {
                                try
                                {
                                    // The target's DataType decides the conversion, not the
                                    // file's, so a value that no longer fits (e.g. 300 into
                                    // "byte") throws and is skipped for that parameter alone.
                                    existingParam.Value = ConvertJsonElement(element, existingParam.DataType);
                                }
                                catch (Exception)
                                {
                                    // Ignore conversion errors, leave the default value in place.
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // If the file is corrupted or has a wrong format, ignore it and return the default model.
            }

            return targetModel;
        }

        /// <summary>
        /// Loads a config file exactly as stored: no default pre-fill, no firmware
        /// filtering. Used for firmware migration, where "raw" means the file's own
        /// firmware version and its own parameter set.
        /// </summary>
        public async Task<ConfigurationModel?> LoadRawAsync(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            // Unlike LoadAsync, read and parse errors propagate to the caller here.
            var jsonString = await File.ReadAllTextAsync(filePath);
            var model = JsonSerializer.Deserialize<ConfigurationModel>(jsonString);
            if (model?.Parameters == null)
            {
                return null;
            }

            foreach (var p in model.Parameters)
            {
                if (p.Value is JsonElement element)
                {
                    // A value that cannot be read as its own declared type becomes null rather
                    // than aborting the whole load.
                    try { p.Value = ConvertJsonElement(element, p.DataType); }
                    catch (Exception) { p.Value = null; }
                }
            }

            return model;
        }

        public async Task<ConfigurationModel> LoadAsync(string filePath)
        {
            // Create a model with default values
            var defaultModel = GetDefaultConfiguration();
            // Call the other LoadAsync method with the default model
            return await LoadAsync(defaultModel, filePath);
        }

        private object? ConvertJsonElement(JsonElement element, string dataType)
        {
            // Unknown type names yield null; the Get* calls throw when the JSON value is the wrong
            // kind or out of range for the type.
            return dataType switch
            {
                "byte" => element.GetByte(),
                "sbyte" => element.GetSByte(),
                "short" => element.GetInt16(),
                "ushort" => element.GetUInt16(),
                "uint" => element.GetUInt32(),
                "bool" => element.GetBoolean(),
                "float" => element.GetSingle(),
                "string" => element.GetString(),
                _ => null
            };
        }

        /// <summary>
        /// Builds the configuration model for the catalog entry matching a device SID.
        /// </summary>
        public ConfigurationModel CreateDefaultConfiguration(ushort sid)
        {
            return FirmwareCatalog.CreateModel(sid);
        }

        /// <summary>
        /// Builds the configuration model for an explicit catalog entry id (e.g. a
        /// migration target chosen by the user, or an offline selection).
        /// </summary>
        public ConfigurationModel CreateConfiguration(string firmwareId)
        {
            return FirmwareCatalog.CreateModel(firmwareId);
        }

        public ConfigurationModel GetDefaultConfiguration()
        {
            // The fallback default configuration is the catalog entry resolved from SID 1392.
            return CreateDefaultConfiguration(1392);
        }
    }
}
