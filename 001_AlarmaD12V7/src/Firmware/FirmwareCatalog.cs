using System.Collections.Generic;
using System.Reflection;
using AlarmaD12V7.MainViewModelNS;
using EvtenexConf.Core;

namespace AlarmaD12V7.Firmware
{
    /// <summary>
    /// The firmware versions this build knows and the maps that match them. The catalog is a shared component
    /// (EvtenexConf.Core.FirmwareMapCatalog); this product supplies its assembly and the product name, so its
    /// own embedded maps apply.
    /// </summary>
    public static class FirmwareCatalog
    {
        /// <summary>
        /// Maps are looked up among this assembly's embedded resources under the given name
        /// segment.
        /// </summary>
        private static readonly FirmwareMapCatalog _catalog =
            new(typeof(FirmwareCatalog).Assembly, "Alarma d12 V7", ".FirmwareMaps.");

        public static IReadOnlyList<FirmwareVersionInfo> Versions => _catalog.Versions;
        public static FirmwareVersionInfo Latest => _catalog.Latest;
        public static FirmwareVersionInfo? ById(string id) => _catalog.ById(id);
        public static IEnumerable<ushort> AllKnownSids() => _catalog.AllKnownSids();
        /// <summary>
        /// Always returns a version, unlike ById, so callers use its Id without null checks.
        /// </summary>
        public static FirmwareVersionInfo Resolve(ushort sid) => _catalog.Resolve(sid);
        public static ConfigurationModel CreateModel(ushort sid) => _catalog.CreateModel(sid);
        public static ConfigurationModel CreateModel(string id) => _catalog.CreateModel(id);
    }
}
