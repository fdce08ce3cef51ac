/*
 * Checks two host rules. FormFactory scans a plugin folder copied into a temp directory and picks
 * a form by device type and version, or falls back to the latest one. ModbusCommunicationService
 * reacts when the simulated device goes away during a session. The Modbus test points the shared
 * Settings.Default at the simulator's port, so it resets settings both before and after.
 */
using EvtenexConf.Core;
using JalneFen;
using JalneFen.Properties;
using Xunit;

namespace EvtenexConf.Tests;

/// <summary>The rules the program's jobs rest on: the choice of plugin, and the Modbus error paths.</summary>
public class HostRulesTests
{
    [Fact]
    public void FormFactory_PicksTheExactVersionOrTheLatestPlugin()
    {
        var dir = Path.Combine(Path.GetTempPath(), "evtenex-factory-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        // The test assembly goes in a subfolder and the core assembly sits in the root, so the
        // forms asserted below are found one level down.
        File.Copy(typeof(HostRulesTests).Assembly.Location, Path.Combine(dir, "sub", "TestPlugins.dll"));
        File.Copy(typeof(IConfigurationForm).Assembly.Location, Path.Combine(dir, "EvtenexConf.Core.dll"));
        // The factory builds forms: as in the program, on the UI thread.
        Ui.Run(() =>
        {
            var factory = new FormFactory(dir);

            Assert.Empty(factory.LoadErrors);
            string? Made(IConfigurationForm? form) { using (form as Form) return form?.GetType().Name; }
            // Type 0x7A01 at exact version 0x0110 gives OldPlugin, while version 0x0300 has no
            // match and gives null, not a fallback.
            Assert.Equal("OldPlugin", Made(factory.GetForm(0x7A01, 0x0110)));
            Assert.Equal("NewPlugin", Made(factory.GetForm(0x7A02, 0x0200)));
            Assert.Null(factory.GetForm(0x7A01, 0x0300));
            Assert.Equal("NewPlugin", Made(factory.GetFormLatestVersion(0x7A01)));
            Assert.Null(factory.GetFormLatestVersion(0x7A09));
            Assert.Equal(new ushort[] { 0x7A01, 0x7A02 }, factory.GetSupportedDeviceTypes(0x7A01));
            Assert.Equal(DeviceGlyph.Sieg, factory.GetGlyph(0x7A02));
            // Without an attribute, or with one that cannot be read, the form itself is asked.
            Assert.Equal("PluginWithoutAttribute", Made(factory.GetForm(0x0501, 0x0100)));
            Assert.Equal(DeviceGlyph.Banks, factory.GetGlyph(0x0501));
            Assert.Equal(new ushort[] { 0x7A03 }, factory.GetSupportedDeviceTypes(0x7A03));
            Assert.Equal(("Old bus", "LegacyPlugin"), factory.LegacyModules.Select(m => (m.DisplayName, m.FormType.Name)).Single());
        });
    }

    [Fact]
    public async Task Modbus_ADeadLinkIsDroppedAfterOneReconnectTry()
    {
        Settings.Default.Reset();
        var sim = new DeviceSim("--bid", "0x0501", "--sid", "0x0100");
        Settings.Default.IPPort = sim.Port;
        var link = new ModbusCommunicationService();
        var changes = new List<bool>();
        link.ConnectionStatusChanged += (_, up) => changes.Add(up);
        try
        {
            await link.ConnectAsync();
            Assert.True(link.GetConnectionStatus());

            sim.Dispose();
            // Once the simulator is gone, the first read raises IOException with the
            // not-responding text. The link is then marked down, and the handler sees exactly one
            // false after the earlier true.
            var silent = await Assert.ThrowsAsync<IOException>(() => link.SafeMBM_ReadHoldingRegistersAsync(0, 2, default));
            Assert.Equal(Strings.ErrorDeviceNotResponding, silent.Message);
            Assert.False(link.GetConnectionStatus());
            Assert.Equal(new[] { true, false }, changes);
            // A read on the dropped link returns null instead of throwing again.
            Assert.Null(await link.SafeMBM_ReadHoldingRegistersAsync(0, 2, default));
        }
        finally
        {
            sim.Dispose();
            Settings.Default.Reset();
        }
    }
}
