using System.Collections.Generic;
using EvtenexConf.Core;

namespace AlarmaD6V4.Firmware
{
    /// <summary>
    /// The firmware versions this build knows, read by the shared EvtenexConf.Core.FirmwareMapCatalog from this
    /// assembly's embedded maps.
    /// </summary>
    public static class FirmwareCatalog
    {
        private static readonly FirmwareMapCatalog _catalog =
            new(typeof(FirmwareCatalog).Assembly, "Alarma d6 V4", ".FirmwareMaps.");

        public static IEnumerable<ushort> AllKnownSids() => _catalog.AllKnownSids();
        /// <summary>Always returns a version, so a device with an unknown SID still gets a model.</summary>
        public static FirmwareVersionInfo Resolve(ushort sid) => _catalog.Resolve(sid);
        public static ConfigurationModel CreateModel(ushort sid) => _catalog.CreateModel(sid);
    }
}
