// VelraFen/Persistence/JsonFilePersistenceService.cs
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using EvtenexConf.Core;

namespace VelraFen.Persistence
{
    /// <summary>
    /// Implementación de la persistencia de configuración utilizando el formato JSON (System.Text.Json).
    /// </summary>
    public class JsonFilePersistenceService : IConfigPersistenceService
    {
        /// <summary>
        /// Serializa de forma asíncrona el modelo de configuración actual a un archivo JSON en disco.
        /// </summary>
        /// <param name="model">Modelo de configuración con los datos actuales.</param>
        /// <param name="filePath">Ruta física del archivo JSON de salida.</param>
        /// <returns>Una tarea asíncrona.</returns>
        public async Task SaveAsync(ConfigurationModel model, string filePath)
        {
            // Opciones de serialización (indentado para inspección de texto claro)
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                WriteIndented = true
            };

            // Serialización del objeto a texto con formato
            string jsonContent = JsonSerializer.Serialize(model, options);

            // Escritura asíncrona del archivo en la ruta seleccionada
            await System.IO.File.WriteAllTextAsync(filePath, jsonContent);
        }

        /// <summary>
        /// Carga de forma asíncrona el archivo de configuración JSON desde el disco.
        /// </summary>
        /// <param name="filePath">Ruta de búsqueda del archivo JSON.</param>
        /// <returns>Un ConfigurationModel configurado.</returns>
        public async Task<ConfigurationModel> LoadAsync(string filePath)
        {
            // A missing file is not an error: the caller gets a fresh default template, the same
            // outcome as a JSON document holding only null.
            if (!System.IO.File.Exists(filePath))
            {
                return CreateDefaultConfiguration();
            }

            // Lectura asíncrona del contenido
            string jsonContent = await System.IO.File.ReadAllTextAsync(filePath);

            // Deserialización del contenido a un objeto C#
            ConfigurationModel? loadedModel = JsonSerializer.Deserialize<ConfigurationModel>(jsonContent);

            // CORRECCIÓN DE TIPOS JSON -> TIPOS C#
            if (loadedModel?.Parameters != null)
            {
                // System.Text.Json stores a value read into an object-typed property as a
                // JsonElement. Each such Value is converted back to the CLR type its DataType
                // names, so MainViewModel.GetParameterData's Convert calls receive real numbers,
                // booleans and strings.
                foreach (var param in loadedModel.Parameters)
                {
                    // Si el valor es un JsonElement (lo más común tras deserializar en System.Text.Json en vez de Newtonsoft)
                    if (param.Value is JsonElement jsonElem)
                    {
                        // Errors are caught per parameter: e.g. 300 for a byte makes GetByte
                        // throw, so that one Value stays a JsonElement and loading continues with
                        // the next parameter.
                        try
                        {
                            // A DataType string that matches no case also keeps its JsonElement.
                            switch (param.DataType)
                            {
                                // GetByte accepts only whole numbers from 0 to 255: 16 works,
                                // while 16.5 or 256 throws.
                                case "byte": param.Value = jsonElem.GetByte(); break;
                                // GetUInt16 accepts whole numbers from 0 to 65535; a negative or
                                // fractional number throws.
                                case "ushort": param.Value = jsonElem.GetUInt16(); break;
                                // Requires a JSON true or false; a numeric 0 or 1 throws and stays
                                // a JsonElement.
                                case "bool": param.Value = jsonElem.GetBoolean(); break;
                                // Any JSON number is accepted and narrowed to float precision.
                                case "float": param.Value = jsonElem.GetSingle(); break;
                                // A JSON null gives a null string, which GetParameterData later
                                // writes as an empty string.
                                case "string": param.Value = jsonElem.GetString(); break;
                            }
                        }
                        catch (Exception) { /* Conservar el JsonElement en caso de error de parseo */ }
                    }
                }
            }

            // Deserialize returns null for a literal null document, which also falls back to the
            // defaults. Malformed JSON throws JsonException, and nothing here catches it, so it
            // reaches the caller of LoadAsync.
            return loadedModel ?? CreateDefaultConfiguration();
        }

        /// <summary>
        /// Genera y devuelve una configuración predeterminada basada en firmware.
        /// </summary>
        /// <returns>Objeto de configuración con los parámetros estándar del VelraFen.</returns>
        public ConfigurationModel GetDefaultConfiguration()
        {
            // Entry point used by MainViewModel.ResetConfigurationToDefaults. Each call builds a
            // new model and list, so edits to a previously returned model never carry into the
            // next one.
            return CreateDefaultConfiguration();
        }

        /// <summary>
        /// SID and BID at 0 and 1 are read-only and lie outside the 8-17 live range, so neither
        /// ReadAllFromDeviceAsync nor ReadLiveParametersAsync reads them. The counters and live
        /// values from 0x08 to 0x11 are contiguous, giving one live read of 10 registers if each
        /// takes one register.
        /// </summary>
        private ConfigurationModel CreateDefaultConfiguration()
        {
            // Each Value is cast to the type its DataType names, matching what LoadAsync restores.
            // Writable addresses run 0x19-0x1C, skip 0x1D, then run 0x1E-0x2C. If each type takes
            // one register, ReadAllFromDeviceAsync issues two reads (4 at 0x19, 15 at 0x1E), and
            // WriteAllToDeviceAsync sends four writes (4 at 0x19, then 5 each at 0x1E, 0x23 and
            // 0x28).
            return new ConfigurationModel
            {
                DeviceModel = "VelraFen",
                Version = "1.0",
                Parameters = new List<Parameter>
                {
                    // 1. MODBUS META (Solo Lectura)
                    new Parameter { Category = "General", ModbusHoldingRegisterAddress = 0, Name = "SID", DataType = "ushort", Description = "Software ID. Gives the software version number", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "General", ModbusHoldingRegisterAddress = 1, Name = "BID", DataType = "ushort", Description = "Board ID. Gives the hardware ID and version number", Value = (ushort)0, IsReadOnly = true },

                    new Parameter { Category = "ModbusCounters", ModbusHoldingRegisterAddress = 0x08, Name = "MBS_ErCount_BadCRC", DataType = "ushort", Description = "Contador de paquetes Modbus con error de CRC", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "ModbusCounters", ModbusHoldingRegisterAddress = 0x09, Name = "MBS_ErCount_PacketTooShort", DataType = "ushort", Description = "Contador de paquetes Modbus con error de muy corto", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "ModbusCounters", ModbusHoldingRegisterAddress = 0x0A, Name = "MBS_ErCount_WrongAddress", DataType = "ushort", Description = "Contador de paquetes Modbus con error de dirección", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "ModbusCounters", ModbusHoldingRegisterAddress = 0x0B, Name = "MBS_ErCount_NotMyAddress", DataType = "ushort", Description = "Contador de paquetes Modbus con error de 'no para mi'", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "ModbusCounters", ModbusHoldingRegisterAddress = 0x0C, Name = "MBS_ErCount_IllegalAction", DataType = "ushort", Description = "Contador de paquetes Modbus con error de Func.", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "ModbusCounters", ModbusHoldingRegisterAddress = 0x0D, Name = "MBS_ErCount_OK", DataType = "ushort", Description = "Contador de paquetes Modbus sin errores", Value = (ushort)0, IsReadOnly = true },

                    // 2. STATUS EN VIVO (Solo Lectura)
                    new Parameter { Category = "LiveStatus", ModbusHoldingRegisterAddress = 0x0E, Name = "voltajeActual", DataType = "ushort", Description = "Voltaje actual del cargador", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "LiveStatus", ModbusHoldingRegisterAddress = 0x0F, Name = "corrienteActual", DataType = "ushort", Description = "Corriente actual del cargador", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "LiveStatus", ModbusHoldingRegisterAddress = 0x10, Name = "modoDeCarga", DataType = "ushort", Description = "Modo actual del cargador", Value = (ushort)0, IsReadOnly = true },
                    new Parameter { Category = "LiveStatus", ModbusHoldingRegisterAddress = 0x11, Name = "temperaturaActual", DataType = "ushort", Description = "Temperatura actual del cargador", Value = (ushort)0, IsReadOnly = true },

                    // 3. PARÁMETROS DE CONFIGURACIÓN (Lectura/Escritura) // General
                    new Parameter { Category = "General", ModbusHoldingRegisterAddress = 0x19, Name = "adc_oversample", DataType = "byte", Description = "Cantidad de muestras por valor analog.", Value = (byte)16, IsReadOnly = false },
                    new Parameter { Category = "General", ModbusHoldingRegisterAddress = 0x1A, Name = "te_fan_on", DataType = "ushort", Description = "Valor de ADC para encender el fan", Value = (ushort)650, IsReadOnly = false },
                    new Parameter { Category = "General", ModbusHoldingRegisterAddress = 0x1B, Name = "te_fan_hyst", DataType = "ushort", Description = "Hysteresis para el mando del fan", Value = (ushort)100, IsReadOnly = false },
                    new Parameter { Category = "General", ModbusHoldingRegisterAddress = 0x1C, Name = "tmin_mode_change", DataType = "ushort", Description = "Tiempo minimo para cambiar de modos", Value = (ushort)50, IsReadOnly = false },
                    
                    new Parameter { Category = "Parametros de Carga - MM", ModbusHoldingRegisterAddress = 0x1E, Name = "V_min_MM", DataType = "ushort", Description = "V_min_MM", Value = (ushort)35, IsReadOnly = false },

                    new Parameter { Category = "Parametros de Carga - CCM", ModbusHoldingRegisterAddress = 0x1F, Name = "V_lim_sup_CCM", DataType = "ushort", Description = "V_lim_sup_CCM", Value = (ushort)250, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - CVM", ModbusHoldingRegisterAddress = 0x20, Name = "I_lim_sup_CVM", DataType = "ushort", Description = "I_lim_sup_CVM", Value = (ushort)200, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - CVM", ModbusHoldingRegisterAddress = 0x21, Name = "I_lim_inf_CVM", DataType = "ushort", Description = "I_lim_inf_CVM", Value = (ushort)10, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - CVM", ModbusHoldingRegisterAddress = 0x22, Name = "V_lim_sup_CVM", DataType = "ushort", Description = "V_lim_sup_CVM", Value = (ushort)270, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - FLM", ModbusHoldingRegisterAddress = 0x23, Name = "I_lim_sup_FLM", DataType = "ushort", Description = "I_lim_sup_FLM", Value = (ushort)100, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - FLM", ModbusHoldingRegisterAddress = 0x24, Name = "I_lim_inf_FLM", DataType = "ushort", Description = "I_lim_inf_FLM", Value = (ushort)2, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - FLM", ModbusHoldingRegisterAddress = 0x25, Name = "V_lim_sup_FLM", DataType = "ushort", Description = "V_lim_sup_FLM", Value = (ushort)280, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - FLM", ModbusHoldingRegisterAddress = 0x26, Name = "V_lim_inf_FLM", DataType = "ushort", Description = "V_lim_inf_FLM", Value = (ushort)255, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - CCM", ModbusHoldingRegisterAddress = 0x27, Name = "PWM_I_CCM", DataType = "byte", Description = "PWM_I_CCM", Value = (byte)87, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - CCM", ModbusHoldingRegisterAddress = 0x28, Name = "PWM_V_CCM", DataType = "byte", Description = "PWM_V_CCM", Value = (byte)167, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - CVM", ModbusHoldingRegisterAddress = 0x29, Name = "PWM_I_CVM", DataType = "byte", Description = "PWM_I_CVM", Value = (byte)87, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - CVM", ModbusHoldingRegisterAddress = 0x2A, Name = "PWM_V_CVM", DataType = "byte", Description = "PWM_V_CVM", Value = (byte)166, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - FLM", ModbusHoldingRegisterAddress = 0x2B, Name = "PWM_I_FLM", DataType = "byte", Description = "PWM_I_FLM", Value = (byte)50, IsReadOnly = false },
                    new Parameter { Category = "Parametros de Carga - FLM", ModbusHoldingRegisterAddress = 0x2C, Name = "PWM_V_FLM", DataType = "byte", Description = "PWM_V_FLM", Value = (byte)164, IsReadOnly = false }
                }
            };
        }
    }
}
