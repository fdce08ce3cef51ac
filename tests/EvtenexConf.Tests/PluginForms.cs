/*
 * Test forms that declare their device types and versions in different ways: fixed arrays on the
 * attribute, an attribute naming a static method, overridden properties with no attribute, an
 * attribute naming a member the class lacks, and a legacy attribute alone.
 */
using EvtenexConf.Core;

namespace EvtenexConf.Tests;

// Module forms that FormFactory finds when this assembly lies in a plugin folder.
public abstract class PluginForm : Form, IConfigurationForm
{
    /// <summary>
    /// The base returns empty arrays, so a subclass that does not override these properties reports
    /// no device types or versions.
    /// </summary>
    public virtual ushort[] SupportedDeviceTypes => Array.Empty<ushort>();
    public virtual ushort[] SupportedVersions => Array.Empty<ushort>();
    /// <summary>
    /// The accessors are empty, so subscribing does nothing and the event never fires.
    /// </summary>
    public event EventHandler? LanguageChanged { add { } remove { } }
    public IModbusCommunicator? Communicator { get; private set; }
    /// <summary>
    /// Only the communicator is kept; the settings and UI services are dropped, and Communicator
    /// stays null until this is called.
    /// </summary>
    public void SetCommunicator(IModbusCommunicator communicator, ISettingsService settingsService, IKUIService uiService)
        => Communicator = communicator;
}

[ConfigurationPlugin(new ushort[] { 0x7A01 }, Versions = new ushort[] { 0x0100, 0x0110 }, Glyph = DeviceGlyph.PSU)]
public class OldPlugin : PluginForm { }

/// <summary>
/// Because nameof is used, renaming KnownVersions keeps this reference in step.
/// </summary>
[ConfigurationPlugin(new ushort[] { 0x7A01, 0x7A02 }, VersionsMember = nameof(KnownVersions))]
public class NewPlugin : PluginForm
{
    public static ushort[] KnownVersions() => new ushort[] { 0x0200 };
}

public class PluginWithoutAttribute : PluginForm
{
    public override ushort[] SupportedDeviceTypes => new ushort[] { 0x0501 };
    public override ushort[] SupportedVersions => new ushort[] { 0x0100 };
}

/// <summary>
/// No member named "Missing" exists on this class.
/// </summary>
[ConfigurationPlugin(new ushort[] { 0x7A03 }, VersionsMember = "Missing")]
public class PluginWithMissingVersions : PluginForm
{
    public override ushort[] SupportedDeviceTypes => new ushort[] { 0x7A03 };
}

[LegacyModule("Old bus")]
public class LegacyPlugin : PluginForm { }
