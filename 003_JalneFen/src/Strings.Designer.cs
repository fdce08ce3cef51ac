// Strongly typed access to Strings.resx (ResX designer shape, compact form).
#nullable enable
namespace JalneFen;

[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.Runtime.CompilerServices.CompilerGenerated]
internal class Strings
{
    private static global::System.Resources.ResourceManager? resourceMan;
    private static global::System.Globalization.CultureInfo? resourceCulture;

    internal Strings() { }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager =>
        resourceMan ??= new global::System.Resources.ResourceManager("JalneFen.Strings", typeof(Strings).Assembly);

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo? Culture
    {
        get => resourceCulture;
        set => resourceCulture = value;
    }

    internal static string ErrorDeveloperButtonMessage => ResourceManager.GetString("ErrorDeveloperButtonMessage", resourceCulture)!;
    internal static string ErrorDeveloperTitle => ResourceManager.GetString("ErrorDeveloperTitle", resourceCulture)!;
    internal static string ErrorDeviceNotResponding => ResourceManager.GetString("ErrorDeviceNotResponding", resourceCulture)!;
    internal static string ErrorFailedToConnectMessage => ResourceManager.GetString("ErrorFailedToConnectMessage", resourceCulture)!;
    internal static string ErrorFailedToConnectTitle => ResourceManager.GetString("ErrorFailedToConnectTitle", resourceCulture)!;
    internal static string ErrorNoConfigFoundMessage => ResourceManager.GetString("ErrorNoConfigFoundMessage", resourceCulture)!;
    internal static string ErrorNoConfigFoundTitle => ResourceManager.GetString("ErrorNoConfigFoundTitle", resourceCulture)!;
    internal static string ErrorNotConnected => ResourceManager.GetString("ErrorNotConnected", resourceCulture)!;
    internal static string ErrorPluginDiscoveryMessage => ResourceManager.GetString("ErrorPluginDiscoveryMessage", resourceCulture)!;
    internal static string ErrorPluginDiscoveryTitle => ResourceManager.GetString("ErrorPluginDiscoveryTitle", resourceCulture)!;
    internal static string ErrorUnexpectedMessage => ResourceManager.GetString("ErrorUnexpectedMessage", resourceCulture)!;
    internal static string ErrorUnexpectedTitle => ResourceManager.GetString("ErrorUnexpectedTitle", resourceCulture)!;
    internal static string ExitPromptMessage => ResourceManager.GetString("ExitPromptMessage", resourceCulture)!;
    internal static string ExitPromptTitle => ResourceManager.GetString("ExitPromptTitle", resourceCulture)!;
    internal static string Settings_Auto => ResourceManager.GetString("Settings_Auto", resourceCulture)!;
    internal static string Settings_Baudrate => ResourceManager.GetString("Settings_Baudrate", resourceCulture)!;
    internal static string Settings_Broker => ResourceManager.GetString("Settings_Broker", resourceCulture)!;
    internal static string Settings_Cancel => ResourceManager.GetString("Settings_Cancel", resourceCulture)!;
    internal static string Settings_CommandDelay => ResourceManager.GetString("Settings_CommandDelay", resourceCulture)!;
    internal static string Settings_ConnectionType => ResourceManager.GetString("Settings_ConnectionType", resourceCulture)!;
    internal static string Settings_ConnectionTypeRestart => ResourceManager.GetString("Settings_ConnectionTypeRestart", resourceCulture)!;
    internal static string Settings_Connections => ResourceManager.GetString("Settings_Connections", resourceCulture)!;
    internal static string Settings_DeviceAddress => ResourceManager.GetString("Settings_DeviceAddress", resourceCulture)!;
    internal static string Settings_General => ResourceManager.GetString("Settings_General", resourceCulture)!;
    internal static string Settings_IP => ResourceManager.GetString("Settings_IP", resourceCulture)!;
    internal static string Settings_Interface => ResourceManager.GetString("Settings_Interface", resourceCulture)!;
    internal static string Settings_InvalidTitle => ResourceManager.GetString("Settings_InvalidTitle", resourceCulture)!;
    internal static string Settings_InvalidValue => ResourceManager.GetString("Settings_InvalidValue", resourceCulture)!;
    internal static string Settings_LiveUpdate => ResourceManager.GetString("Settings_LiveUpdate", resourceCulture)!;
    internal static string Settings_LiveUpdateHint => ResourceManager.GetString("Settings_LiveUpdateHint", resourceCulture)!;
    internal static string Settings_Milliseconds => ResourceManager.GetString("Settings_Milliseconds", resourceCulture)!;
    internal static string Settings_ModbusRtu => ResourceManager.GetString("Settings_ModbusRtu", resourceCulture)!;
    internal static string Settings_ModbusTcp => ResourceManager.GetString("Settings_ModbusTcp", resourceCulture)!;
    internal static string Settings_MqttPath => ResourceManager.GetString("Settings_MqttPath", resourceCulture)!;
    internal static string Settings_Ok => ResourceManager.GetString("Settings_Ok", resourceCulture)!;
    internal static string Settings_Password => ResourceManager.GetString("Settings_Password", resourceCulture)!;
    internal static string Settings_PluginPath => ResourceManager.GetString("Settings_PluginPath", resourceCulture)!;
    internal static string Settings_Port => ResourceManager.GetString("Settings_Port", resourceCulture)!;
    internal static string Settings_Refresh => ResourceManager.GetString("Settings_Refresh", resourceCulture)!;
    internal static string Settings_RefreshEvery => ResourceManager.GetString("Settings_RefreshEvery", resourceCulture)!;
    internal static string Settings_SerialPort => ResourceManager.GetString("Settings_SerialPort", resourceCulture)!;
    internal static string Settings_ShowPassword => ResourceManager.GetString("Settings_ShowPassword", resourceCulture)!;
    internal static string Settings_Theme => ResourceManager.GetString("Settings_Theme", resourceCulture)!;
    internal static string Settings_Title => ResourceManager.GetString("Settings_Title", resourceCulture)!;
    internal static string Settings_Username => ResourceManager.GetString("Settings_Username", resourceCulture)!;
    internal static string StatusAuto => ResourceManager.GetString("StatusAuto", resourceCulture)!;
    internal static string StatusBaud => ResourceManager.GetString("StatusBaud", resourceCulture)!;
    internal static string StatusBroker => ResourceManager.GetString("StatusBroker", resourceCulture)!;
    internal static string StatusConnected => ResourceManager.GetString("StatusConnected", resourceCulture)!;
    internal static string StatusConnectedMqtt => ResourceManager.GetString("StatusConnectedMqtt", resourceCulture)!;
    internal static string StatusConnectedSerial => ResourceManager.GetString("StatusConnectedSerial", resourceCulture)!;
    internal static string StatusConnectedTcp => ResourceManager.GetString("StatusConnectedTcp", resourceCulture)!;
    internal static string StatusConnecting => ResourceManager.GetString("StatusConnecting", resourceCulture)!;
    internal static string StatusConnectingAttempt => ResourceManager.GetString("StatusConnectingAttempt", resourceCulture)!;
    internal static string StatusConnectingMqtt => ResourceManager.GetString("StatusConnectingMqtt", resourceCulture)!;
    internal static string StatusConnectingSerial => ResourceManager.GetString("StatusConnectingSerial", resourceCulture)!;
    internal static string StatusDisconnected => ResourceManager.GetString("StatusDisconnected", resourceCulture)!;
    internal static string StatusFailed => ResourceManager.GetString("StatusFailed", resourceCulture)!;
    internal static string StatusFailedRetries => ResourceManager.GetString("StatusFailedRetries", resourceCulture)!;
    internal static string StatusIp => ResourceManager.GetString("StatusIp", resourceCulture)!;
    internal static string StatusLine => ResourceManager.GetString("StatusLine", resourceCulture)!;
    internal static string StatusLineMqtt => ResourceManager.GetString("StatusLineMqtt", resourceCulture)!;
    internal static string StatusMqttFailed => ResourceManager.GetString("StatusMqttFailed", resourceCulture)!;
    internal static string StatusPath => ResourceManager.GetString("StatusPath", resourceCulture)!;
    internal static string StatusPort => ResourceManager.GetString("StatusPort", resourceCulture)!;
    internal static string StatusReady => ResourceManager.GetString("StatusReady", resourceCulture)!;
    internal static string StatusRetrying => ResourceManager.GetString("StatusRetrying", resourceCulture)!;
    internal static string StatusSerialFailed => ResourceManager.GetString("StatusSerialFailed", resourceCulture)!;
    internal static string StatusTimedOut => ResourceManager.GetString("StatusTimedOut", resourceCulture)!;
    internal static string WarningNoConfigFoundUseDefaultMessage => ResourceManager.GetString("WarningNoConfigFoundUseDefaultMessage", resourceCulture)!;
    internal static string WarningNoConfigFoundUseDefaultTitle => ResourceManager.GetString("WarningNoConfigFoundUseDefaultTitle", resourceCulture)!;
}
