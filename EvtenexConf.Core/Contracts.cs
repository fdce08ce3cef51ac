using System.Collections;
using System.Reflection;

namespace EvtenexConf.Core;

/// <summary>The window of a device module that the host opens and hands its communicator.</summary>
public interface IConfigurationForm
{
    ushort[] SupportedDeviceTypes { get; }
    ushort[] SupportedVersions { get; }
    event EventHandler LanguageChanged;
    void SetCommunicator(IModbusCommunicator communicator, ISettingsService settingsService, IKUIService uiService);
    void Close();
}

/// <summary>The host's single shared device link (Modbus TCP/RTU or the MQTT gateway).</summary>
public interface IModbusCommunicator
{
    event EventHandler<bool> ConnectionStatusChanged;
    event EventHandler<string> StatusUpdated;
    Task ConnectAsync();
    Task DisconnectAsync();
    bool GetConnectionStatus();
    ushort GetBID();
    ushort GetSID();
    string GetStatusString();
    int GetRefreshInterval();
    Task<ushort[]?> SafeMBM_ReadHoldingRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token);
    Task<ushort[]?> SafeMBM_ReadInputRegistersAsync(ushort baseAddress, ushort numRegisters, CancellationToken token);
    Task<bool> SafeMBM_WriteSingleCoilAsync(ushort coilAddress, bool status, CancellationToken token);
    Task<bool> SafeMBM_WriteSingleRegisterAsync(ushort regAddress, ushort value, CancellationToken token);
    Task<bool> SafeMBM_WriteMultipleRegistersAsync(ushort regAddress, ushort[] data, CancellationToken token);
}

/// <summary>Reads at an explicit unit address on a shared bus.</summary>
public interface IMultiDropCommunicator
{
    Task<ushort[]?> ReadHoldingRegistersAtAsync(byte slaveAddress, ushort baseAddress, ushort numRegisters, CancellationToken token);
    Task<ushort[]?> ReadInputRegistersAtAsync(byte slaveAddress, ushort baseAddress, ushort numRegisters, CancellationToken token);
    Task<bool[]?> ReadCoilsAtAsync(byte slaveAddress, ushort coilAddress, ushort numCoils, CancellationToken token);
}

/// <summary>The device answered with a Modbus exception reply that is not retried.</summary>
public class ModbusDeviceException : IOException
{
    public ModbusDeviceException(byte functionCode, byte exceptionCode, string message, Exception innerException)
        : base(message, innerException)
    {
        FunctionCode = functionCode;
        ExceptionCode = exceptionCode;
    }

    public byte FunctionCode { get; }
    public byte ExceptionCode { get; }
}

public interface ISettingsService
{
    string UserLanguage { get; set; }
}

public interface IKUIService
{
    void ShowSettingsDialog();
}

public readonly struct ConfigurationPluginInfo
{
    public ConfigurationPluginInfo(ushort[] deviceTypes, ushort[] versions, DeviceGlyph glyph)
    {
        DeviceTypes = deviceTypes;
        Versions = versions;
        Glyph = glyph;
    }

    public ushort[] DeviceTypes { get; }
    public ushort[] Versions { get; }
    public DeviceGlyph Glyph { get; }
}

/// <summary>Lets the host list a module form by its boards and firmware versions without building it.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class ConfigurationPluginAttribute : Attribute
{
    public ConfigurationPluginAttribute(ushort[] deviceTypes) => DeviceTypes = deviceTypes ?? Array.Empty<ushort>();

    public ushort[] DeviceTypes { get; }
    public ushort[] Versions { get; set; } = Array.Empty<ushort>();
    /// <summary>Name of a public static parameterless method or property returning the version list.</summary>
    public string? VersionsMember { get; set; }
    public DeviceGlyph Glyph { get; set; }

    /// <summary>Null without the attribute; throws when <see cref="VersionsMember"/> is missing or throws.</summary>
    public static ConfigurationPluginInfo? Read(Type formType)
    {
        var attr = formType.GetCustomAttribute<ConfigurationPluginAttribute>();
        if (attr is null) return null;
        IEnumerable<ushort> versions = attr.Versions ?? Array.Empty<ushort>();
        if (!string.IsNullOrEmpty(attr.VersionsMember))
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            object? value = formType.GetMethod(attr.VersionsMember, flags, null, Type.EmptyTypes, null) is { } method
                ? method.Invoke(null, null)
                : (formType.GetProperty(attr.VersionsMember, flags)
                   ?? throw new MissingMemberException(formType.FullName, attr.VersionsMember)).GetValue(null);
            versions = versions.Concat((IEnumerable<ushort>?)value ?? Array.Empty<ushort>());
        }
        return new ConfigurationPluginInfo(attr.DeviceTypes, versions.Distinct().ToArray(), attr.Glyph);
    }
}

/// <summary>Marks a module opened from the host's Legacy menu instead of by BID/SID.</summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class LegacyModuleAttribute : Attribute
{
    public LegacyModuleAttribute(string name) => Name = name;
    public string Name { get; }
}

/// <summary>Picture drawn on device tiles and in the module header; the first member is the fallback.</summary>
public enum DeviceGlyph { Sieg, Alarma, Buffer, Multin, RPM, Banks, PSU, Monitor }

public static class DeviceGlyphs
{
    public static DeviceGlyph ForBoard(ushort bid) => bid switch
    {
        0x0902 => DeviceGlyph.Multin,
        0x1201 => DeviceGlyph.Monitor,
        0x0401 or 0x0403 or 0x0404 => DeviceGlyph.RPM,
        0x0501 => DeviceGlyph.Banks,
        0xCA01 => DeviceGlyph.PSU,
        0x0601 or 0x0B01 => DeviceGlyph.Buffer,
        0x0D01 or 0x0D06 => DeviceGlyph.Alarma,
        _ => DeviceGlyph.Sieg,
    };
}

/// <summary>The application-wide switch "read the device status while connected".</summary>
public static class LiveUpdateSetting
{
    private static bool _enabled = true;

    public static event EventHandler? Changed;

    public static bool Enabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value) return;
            _enabled = value;
            Changed?.Invoke(null, EventArgs.Empty);
        }
    }
}
