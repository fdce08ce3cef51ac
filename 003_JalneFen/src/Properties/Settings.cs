/*
 * Keeps the program's user settings with .NET's ApplicationSettingsBase: each typed property reads
 * and writes the indexer under its own name, so every access passes through one lock on the
 * instance, which Save also takes. Defaults come from the DefaultSettingValue attributes,
 * converted to each property's type.
 */
using System.Configuration;

namespace JalneFen.Properties;

/// <summary>The program's user settings; the defaults point at a device on this machine (Modbus TCP 127.0.0.1:502).</summary>
internal sealed class Settings : ApplicationSettingsBase
{
    /// <summary>
    /// The single shared instance the program reads, wrapped by Synchronized before any caller gets
    /// it.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>Mono saves a setting not set in this run as an empty value, which breaks the next start: each is set first.</summary>
    public override void Save()
    {
        // The same lock the indexer takes, so no other thread changes a value between the copy
        // loop and the write.
        lock (this)
        {
            // Reading a setting that was never set yields its default, and writing that back marks
            // it as set, so the default is what gets saved.
            foreach (SettingsProperty property in Properties) this[property.Name] = this[property.Name];
            base.Save();
        }
    }

    /// <summary>The link's pool threads read the settings too, and Mono's synchronized settings do not lock their values.</summary>
    public override object this[string propertyName]
    {
        get { lock (this) return base[propertyName]; }
        set { lock (this) base[propertyName] = value; }
    }

    /// <summary>
    /// The default is a culture name stored as text; nothing here checks that it names a real
    /// culture.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("en-US")]
    public string UserLanguage { get => (string)this[nameof(UserLanguage)]; set => this[nameof(UserLanguage)] = value; }

    [UserScopedSetting, DefaultSettingValue("System")]
    public string Theme { get => (string)this[nameof(Theme)]; set => this[nameof(Theme)] = value; }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool LiveUpdate { get => (bool)this[nameof(LiveUpdate)]; set => this[nameof(LiveUpdate)] = value; }

    [UserScopedSetting, DefaultSettingValue("Plugins")]
    public string PluginPath { get => (string)this[nameof(PluginPath)]; set => this[nameof(PluginPath)] = value; }

    /// <summary>
    /// The bool defaults are the texts "False" and "True", converted to bool when the setting is
    /// first read.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool UseMqtt { get => (bool)this[nameof(UseMqtt)]; set => this[nameof(UseMqtt)] = value; }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool DefaultCommIP { get => (bool)this[nameof(DefaultCommIP)]; set => this[nameof(DefaultCommIP)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutoAddress { get => (bool)this[nameof(AutoAddress)]; set => this[nameof(AutoAddress)] = value; }

    /// <summary>
    /// The getter unboxes with a (byte) cast, so the stored value must be a byte; the provider
    /// converts the default text "1" to byte 1.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("1")]
    public byte Address { get => (byte)this[nameof(Address)]; set => this[nameof(Address)] = value; }

    [UserScopedSetting, DefaultSettingValue("COM1")]
    public string ComPort { get => (string)this[nameof(ComPort)]; set => this[nameof(ComPort)] = value; }

    /// <summary>
    /// Baudrate, the IP and MQTT ports, Refresh and DelayBetweenPackets are plain ints with no
    /// range check here; any int that is set is saved as it is.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("9600")]
    public int Baudrate { get => (int)this[nameof(Baudrate)]; set => this[nameof(Baudrate)] = value; }

    [UserScopedSetting, DefaultSettingValue("127.0.0.1")]
    public string IPAdd { get => (string)this[nameof(IPAdd)]; set => this[nameof(IPAdd)] = value; }

    [UserScopedSetting, DefaultSettingValue("502")]
    public int IPPort { get => (int)this[nameof(IPPort)]; set => this[nameof(IPPort)] = value; }

    [UserScopedSetting, DefaultSettingValue("500")]
    public int Refresh { get => (int)this[nameof(Refresh)]; set => this[nameof(Refresh)] = value; }

    [UserScopedSetting, DefaultSettingValue("50")]
    public int DelayBetweenPackets { get => (int)this[nameof(DelayBetweenPackets)]; set => this[nameof(DelayBetweenPackets)] = value; }

    [UserScopedSetting, DefaultSettingValue("127.0.0.1")]
    public string MqttBrokerIp { get => (string)this[nameof(MqttBrokerIp)]; set => this[nameof(MqttBrokerIp)] = value; }

    [UserScopedSetting, DefaultSettingValue("1883")]
    public int MqttPort { get => (int)this[nameof(MqttPort)]; set => this[nameof(MqttPort)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string MqttUsername { get => (string)this[nameof(MqttUsername)]; set => this[nameof(MqttUsername)] = value; }

    [UserScopedSetting, DefaultSettingValue("")]
    public string MqttPassword { get => (string)this[nameof(MqttPassword)]; set => this[nameof(MqttPassword)] = value; }

    [UserScopedSetting, DefaultSettingValue("ships/KExpress/plc/Multin571/rpc/")]
    public string MqttPath { get => (string)this[nameof(MqttPath)]; set => this[nameof(MqttPath)] = value; }
}
