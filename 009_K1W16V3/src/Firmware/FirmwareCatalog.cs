using System.Collections.Generic;
using EvtenexConf.Core;

namespace K1W16V3.Firmware;

/// <summary>K1W16 firmware registry — thin facade over the shared
/// <see cref="FirmwareMapCatalog"/> (KalilConf.Core), reading the firmware maps
/// embedded under the `".FirmwareMaps."` resource prefix.</summary>
public static class FirmwareCatalog
{
    /// <summary>
    /// Built once per process; the resource prefix must match where the firmware maps are embedded
    /// in this assembly.
    /// </summary>
    private static readonly FirmwareMapCatalog _catalog =
        new(typeof(FirmwareCatalog).Assembly, "K1W16", ".FirmwareMaps.");

    /// <summary>
    /// All members delegate unchanged to the shared catalog.
    /// </summary>
    public static IReadOnlyList<FirmwareVersionInfo> Versions => _catalog.Versions;
    public static FirmwareVersionInfo Latest => _catalog.Latest;
    public static FirmwareVersionInfo ById(string id) => _catalog.ById(id);
    public static IEnumerable<ushort> AllKnownSids() => _catalog.AllKnownSids();
    /// <summary>
    /// Maps a device-reported sid to its firmware version; CreateModel builds a configuration model
    /// from that same catalog.
    /// </summary>
    public static FirmwareVersionInfo Resolve(ushort sid) => _catalog.Resolve(sid);
    public static ConfigurationModel CreateModel(ushort sid) => _catalog.CreateModel(sid);
    public static ConfigurationModel CreateModel(string id) => _catalog.CreateModel(id);
}
