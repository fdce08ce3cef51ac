/*
 * Loads configuration-form plugins from every DLL under a folder, searched recursively, once when
 * the object is built. Only assemblies that reference the assembly defining IConfigurationForm are
 * scanned. Concrete form types marked with LegacyModuleAttribute go to a display-name list. All
 * other form types become PluginInfo records with device types, versions and a glyph. Failures are
 * recorded per file in LoadErrors instead of being thrown. Later lookups query those records by
 * device type, and every Get*Form call builds a new form instance through Activator.
 */
using EvtenexConf.Core;
using System.Reflection;

namespace JalneFen
{
    public class FormFactory
    {
        /// <summary>
        /// Metadata gathered once per non-legacy form type, so device-type lookups never have to
        /// instantiate the form.
        /// </summary>
        private sealed class PluginInfo
        {
            public Type FormType;
            public ushort[] DeviceTypes = Array.Empty<ushort>();
            /// <summary>
            /// Defaults to an empty array rather than null, so Contains and the Max in FindLatest
            /// run without null checks; a record with no versions ranks as version 0.
            /// </summary>
            public ushort[] Versions = Array.Empty<ushort>();
            public DeviceGlyph Glyph;
        }

        private readonly List<PluginInfo> _plugins = new();
        /// <summary>
        /// Legacy forms are kept apart from _plugins, so the device-type lookups never return them;
        /// they are reached only through LegacyModules and CreateLegacyForm.
        /// </summary>
        private readonly List<(string DisplayName, Type FormType)> _legacyModules = new();

        public IReadOnlyList<(string DisplayName, Type FormType)> LegacyModules => _legacyModules;

        public IConfigurationForm CreateLegacyForm(Type formType)
            => (IConfigurationForm)Activator.CreateInstance(formType)!;
        /// <summary>
        /// One entry per DLL that failed to load or to be inspected, holding its file name and a
        /// short reason; scanning goes on with the next file.
        /// </summary>
        public List<(string FileName, string Error)> LoadErrors { get; } = new();

        public FormFactory(string pluginPath)
        {
            LoadFormsFromPlugins(pluginPath);
        }

        private void LoadFormsFromPlugins(string path)
        {
            // A missing plugin folder leaves both lists empty and records no error.
            if (!Directory.Exists(path)) return;

            foreach (var dllFile in Directory.GetFiles(path, "*.dll", SearchOption.AllDirectories))
            {
                try
                {
                    var pluginAssembly = Assembly.LoadFrom(dllFile);

                    // Matches by simple assembly name only. The DLL is already loaded by LoadFrom
                    // even when it is skipped here.
                    bool dependsOnCore = pluginAssembly
                        .GetReferencedAssemblies()
                        .Any(a => a.Name == typeof(IConfigurationForm).Assembly.GetName().Name);
                    if (!dependsOnCore) continue;

                    foreach (var type in pluginAssembly.GetTypes()
                        .Where(t => typeof(IConfigurationForm).IsAssignableFrom(t)
                                    && !t.IsInterface
                                    && !t.IsAbstract))
                    {
                        // A type already recorded in either list is not added a second time.
                        if (_plugins.Any(p => p.FormType == type) ||
                            _legacyModules.Any(m => m.FormType == type))
                            continue;

                        var legacy = type.GetCustomAttribute<LegacyModuleAttribute>();
                        if (legacy is not null)
                            _legacyModules.Add((legacy.Name, type));
                        else
                        {
                            var meta = ReadInfo(type);
                            if (meta is not null) _plugins.Add(meta);
                        }
                    }
                }
                catch (ReflectionTypeLoadException rtle)
                {
                    // Keeps at most three distinct non-null loader messages joined by "; ", so one
                    // broken dependency repeated across many types gives a short reason.
                    var reason = string.Join("; ",
                        rtle.LoaderExceptions.Where(e => e is not null)
                            .Select(e => e!.Message).Distinct().Take(3));
                    LoadErrors.Add((Path.GetFileName(dllFile), reason));
                }
                catch (Exception ex)
                {
                    LoadErrors.Add((Path.GetFileName(dllFile), ex.Message));
                }
            }
        }

        /// <summary>
        /// Prefers the metadata from ConfigurationPluginAttribute.Read; if that returns null or
        /// throws, it falls back to creating an instance and reading its Supported* properties. It
        /// returns null, dropping the type, when the constructor or those properties throw. The
        /// temporary instance is disposed in the finally block if it is IDisposable.
        /// </summary>
        private static PluginInfo? ReadInfo(Type formType)
        {
            try
            {
                var attr = ConfigurationPluginAttribute.Read(formType);
                if (attr != null)
                    return new PluginInfo
                    {
                        FormType = formType,
                        DeviceTypes = attr.Value.DeviceTypes,
                        Versions = attr.Value.Versions,
                        Glyph = attr.Value.Glyph,
                    };
            }
            catch { }

            IConfigurationForm? form = null;
            try
            {
                form = (IConfigurationForm)Activator.CreateInstance(formType)!;
                if (form is null) return null;

                // The glyph comes from the first listed device type; with no device types it is
                // DeviceGlyph.Sieg.
                var deviceTypes = form.SupportedDeviceTypes?.ToArray() ?? Array.Empty<ushort>();
                return new PluginInfo
                {
                    FormType = formType,
                    DeviceTypes = deviceTypes,
                    Versions = form.SupportedVersions?.ToArray() ?? Array.Empty<ushort>(),
                    Glyph = deviceTypes.Length > 0
                        ? DeviceGlyphs.ForBoard(deviceTypes[0])
                        : DeviceGlyph.Sieg,
                };
            }
            catch { return null; }
            finally { (form as IDisposable)?.Dispose(); }
        }

        public ushort[]? GetSupportedDeviceTypes(ushort deviceType)
            => FindLatest(deviceType)?.DeviceTypes;

        /// <summary>
        /// With no matching plugin, the glyph is derived directly from the requested device type.
        /// </summary>
        public DeviceGlyph GetGlyph(ushort deviceType)
            => FindLatest(deviceType)?.Glyph
               ?? DeviceGlyphs.ForBoard(deviceType);

        public bool HasForm(ushort deviceType)
            => FindLatest(deviceType) != null;

        public IEnumerable<ushort> AllDeviceTypes()
            => _plugins.SelectMany(p => p.DeviceTypes).Distinct();

        /// <summary>
        /// Requires an exact device-type and version match and takes the first such record in load
        /// order, not the highest version.
        /// </summary>
        public IConfigurationForm? GetForm(ushort deviceType, ushort version)
        {
            var p = _plugins.FirstOrDefault(p =>
                p.DeviceTypes.Contains(deviceType) && p.Versions.Contains(version));
            if (p != null) return (IConfigurationForm)Activator.CreateInstance(p.FormType)!;
            return null;
        }

        public IConfigurationForm? GetFormLatestVersion(ushort deviceType)
        {
            var p = FindLatest(deviceType);
            if (p != null)
                return (IConfigurationForm)Activator.CreateInstance(p.FormType)!;
            return null;
        }

        /// <summary>
        /// Among the plugins listing the device, it picks the one whose highest version is largest.
        /// For example, A with versions {1,3} beats B with {2}. The sort is stable, so ties keep
        /// load order.
        /// </summary>
        private PluginInfo? FindLatest(ushort deviceType)
        {
            return _plugins
                .Where(p => p.DeviceTypes.Contains(deviceType))
                .OrderByDescending(p => p.Versions.Length == 0 ? 0 : p.Versions.Max())
                .FirstOrDefault();
        }
    }
}
