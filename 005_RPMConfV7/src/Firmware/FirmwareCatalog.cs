using System.Collections.Generic;
using EvtenexConf.Core;

namespace RPMConfV7.Firmware
{
    /// <summary>
    /// The RPM V7 firmware versions this build knows: a facade over the shared <see cref="FirmwareMapCatalog"/>
    /// reading the maps embedded in this assembly under ".FirmwareMaps.".
    /// </summary>
    public static class FirmwareCatalog
    {
        private static readonly FirmwareMapCatalog _catalog =
            new(typeof(FirmwareCatalog).Assembly, "RPM V7", ".FirmwareMaps.");

        public static IReadOnlyList<FirmwareVersionInfo> Versions => _catalog.Versions;
        public static FirmwareVersionInfo Latest => _catalog.Latest;
        public static FirmwareVersionInfo? ById(string id) => _catalog.ById(id);
        public static IEnumerable<ushort> AllKnownSids() => _catalog.AllKnownSids();
        /// <summary>Always a version (the nearest one for an unknown SID).</summary>
        public static FirmwareVersionInfo Resolve(ushort sid) => _catalog.Resolve(sid);
        public static ConfigurationModel CreateModel(ushort sid) => _catalog.CreateModel(sid);
        public static ConfigurationModel CreateModel(string id) => _catalog.CreateModel(id);
    }
}
