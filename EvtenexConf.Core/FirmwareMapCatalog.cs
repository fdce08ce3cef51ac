/*
 * Loads firmware maps embedded as assembly resources, one per firmware version, and turns each
 * into a FirmwareVersionInfo holding its id, label, SIDs, optional folders and model, and template
 * parameters with typed defaults. The constructor parses every matching resource and throws a
 * FormatException on any malformed map. It then sorts the versions by lowest SID and then id, so
 * the last one is the newest. Resolve picks a version for a device SID through a chain of
 * fallbacks, and CreateModel builds a ConfigurationModel whose parameters are new objects built
 * from the chosen version's templates.
 */
using System.Globalization;
using System.Reflection;

namespace EvtenexConf.Core;

/// <summary>One firmware version, read from one firmware map.</summary>
public sealed class FirmwareVersionInfo
{
    internal FirmwareVersionInfo(string id, string label, ushort[] sids, string[] folders, string? model, List<Parameter> parameters)
    {
        Id = id;
        Label = label;
        Sids = sids;
        Folders = folders;
        Model = model;
        Parameters = parameters;
    }

    /// <summary>Stable short identifier (map <c>id</c>), persisted as <see cref="ConfigurationModel.Version"/>.</summary>
    public string Id { get; }
    public string Label { get; }
    public IEnumerable<string> Folders { get; }
    /// <summary>
    /// Every parsed map has at least one SID, because Parse rejects an empty sids value and every
    /// comma-separated entry must parse; only the placeholder Latest has none.
    /// </summary>
    internal ushort[] Sids { get; }
    internal string? Model { get; }
    /// <summary>The map's parameter lines with their defaults; copied for every new model.</summary>
    internal List<Parameter> Parameters { get; }

    public bool MatchesSid(ushort sid) => Sids.Contains(sid);

    /// <summary>Menu text: the label and the SIDs in hex, e.g. <c>V7.1  (0x0710)</c>.</summary>
    public override string ToString()
        => Sids.Length == 0 ? Label : $"{Label}  ({string.Join(", ", Sids.Select(s => $"0x{s:X4}"))})";
}

/// <summary>
/// The firmware versions a module knows, read from the maps embedded in its assembly (one resource per version,
/// one tab-separated line per parameter), and the factory of their default models.
/// </summary>
public class FirmwareMapCatalog
{
    /// <summary>
    /// The accepted values of the type column, matched exactly and case-sensitively; ParseDefault
    /// has a branch for each.
    /// </summary>
    private static readonly string[] Types = { "bool", "byte", "sbyte", "short", "ushort", "uint", "float", "string" };
    private readonly List<FirmwareVersionInfo> _versions = new();
    private readonly string _product;

    /// <summary>Reads every resource of <paramref name="assembly"/> whose name contains <paramref name="resourceSegment"/>;
    /// a malformed map throws <see cref="FormatException"/> naming the resource and line.</summary>
    public FirmwareMapCatalog(Assembly assembly, string product, string resourceSegment)
    {
        // Resources are parsed in ordinal name order, so the result does not depend on the order
        // the assembly lists them; this order also decides which of two maps sharing an id is
        // reported as the duplicate.
        foreach (string name in assembly.GetManifestResourceNames().Where(n => n.Contains(resourceSegment)).OrderBy(n => n, StringComparer.Ordinal))
        {
            using Stream stream = assembly.GetManifestResourceStream(name)!;
            using var reader = new StreamReader(stream, System.Text.Encoding.UTF8, true);
            var lines = new List<string>();
            for (string? line; (line = reader.ReadLine()) != null;) lines.Add(line);
            // Parse checks each new id against the versions already added, so each map must be
            // added before the next one is parsed.
            _versions.Add(Parse(name, lines));
        }
        // Min never sees an empty array here, because only parsed versions are in the list.
        // Example: a map with SIDs 0x0700 and 0x0720 sorts before one with 0x0710, since 0x0700 is
        // lower. Equal lowest SIDs fall back to ordinal id order.
        _versions.Sort((a, b) => a.Sids.Min() != b.Sids.Min() ? a.Sids.Min().CompareTo(b.Sids.Min()) : string.CompareOrdinal(a.Id, b.Id));
        _product = product;
        // The placeholder has an empty id, no SIDs and no parameters, so models made from it carry
        // only the product name.
        Latest = _versions.Count > 0 ? _versions[_versions.Count - 1]
            : new FirmwareVersionInfo("", product, Array.Empty<ushort>(), Array.Empty<string>(), null, new List<Parameter>());
    }

    /// <summary>All versions, oldest first (by lowest SID, then Id).</summary>
    public IReadOnlyList<FirmwareVersionInfo> Versions => _versions;

    /// <summary>The newest version; with no maps, a placeholder with an empty model.</summary>
    public FirmwareVersionInfo Latest { get; }

    public FirmwareVersionInfo? ById(string id) => _versions.FirstOrDefault(v => string.Equals(v.Id, id, StringComparison.Ordinal));

    public IEnumerable<ushort> AllKnownSids() => _versions.SelectMany(v => v.Sids).Distinct();

    /// <summary>
    /// The newest version declaring <paramref name="sid"/>; else <see cref="Latest"/> for SID 0; else the newest
    /// version whose lowest SID is below it; else the oldest. Never null.
    /// </summary>
    public FirmwareVersionInfo Resolve(ushort sid)
    {
        // This guard is needed because the fallback below indexes _versions[0].
        if (_versions.Count == 0) return Latest;
        // Example with versions A (0x0700) and B (0x0710): 0x0710 gives B by exact match. 0x0715
        // has no match, and B is the last version whose lowest SID is below it, so it also gives
        // B. 0x0600 has no version below it and gives A, and 0 gives Latest. When several versions
        // declare the same SID, the one sorting last wins.
        return _versions.LastOrDefault(v => v.MatchesSid(sid))
            ?? (sid == 0 ? Latest : _versions.LastOrDefault(v => v.Sids.Min() < sid) ?? _versions[0]);
    }

    public ConfigurationModel CreateModel(ushort sid) => CreateModel(Resolve(sid).Id);

    /// <summary>A new model with new parameters at their defaults; an unknown id gives the latest version's model.</summary>
    public ConfigurationModel CreateModel(string id)
    {
        FirmwareVersionInfo v = ById(id) ?? Latest;
        // Each call creates new Parameter objects, so editing one model's parameters leaves the
        // catalog's templates and other models untouched.
        return new ConfigurationModel
        {
            DeviceModel = v.Model ?? _product,
            Version = v.Id,
            Parameters = v.Parameters.Select(p => new Parameter
            {
                Name = p.Name, Category = p.Category, ModbusHoldingRegisterAddress = p.ModbusHoldingRegisterAddress,
                DataType = p.DataType, IsReadOnly = p.IsReadOnly, MaxLength = p.MaxLength, Value = p.Value, Description = p.Description,
            }).ToList(),
        };
    }

    /// <summary>
    /// Blank lines and lines whose first non-blank character is '#' are skipped anywhere. Before a
    /// [parameters] line every line must be 'key = value'; after it every line is a parameter. Line
    /// numbers in errors are 1-based.
    /// </summary>
    private FirmwareVersionInfo Parse(string resource, List<string> lines)
    {
        var header = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var parameters = new List<Parameter>();
        // Links each parameter to its source line, so the overlap check, which walks an
        // address-sorted copy, can still report a line.
        var lineOf = new Dictionary<Parameter, int>();
        // SID and duplicate-id errors point at the id line, because the sids line is not recorded.
        int idLine = 0;
        bool inParameters = false;
        Exception Error(int line, string reason) => new FormatException($"{resource}:{line}: {reason}");

        for (int i = 0; i < lines.Count; i++)
        {
            int n = i + 1;
            string line = lines[i];
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal)) continue;
            if (!inParameters)
            {
                // After this line no header keys are accepted; a later 'key = value' line fails
                // the field count check.
                if (line.Trim().Equals("[parameters]", StringComparison.OrdinalIgnoreCase)) { inParameters = true; continue; }
                int eq = line.IndexOf('=');
                if (eq <= 0) throw Error(n, "expected 'key = value' or [parameters]");
                string key = line.Substring(0, eq).Trim();
                // Only the first '=' splits, so 'label = A=B' stores 'A=B'. A repeated key keeps
                // its last value, and keys compare case-insensitively.
                header[key] = line.Substring(eq + 1).Trim();
                if (key.Equals("id", StringComparison.OrdinalIgnoreCase)) idLine = n;
                continue;
            }

            // The fields are name, category, address, type, access, maxlen, default and
            // description. There must be exactly eight, so the description can hold no tab, and an
            // empty description still needs its separating tab.
            string[] f = line.Split('\t');
            if (f.Length != 8) throw Error(n, $"expected 8 TAB-separated fields, found {f.Length}");
            string name = f[0].Trim();
            if (name.Length == 0 || name.Any(char.IsWhiteSpace)) throw Error(n, $"invalid name '{f[0]}'");
            // Names compare case-sensitively, so 'Speed' and 'speed' may coexist.
            if (parameters.Any(p => p.Name == name)) throw Error(n, $"duplicate name '{name}'");
            // Accepts decimal or 0x-prefixed hex: '0x0100' is 256, and '-1' parses but fails the
            // range check.
            if (!TryUShort(f[2].Trim(), out ushort address)) throw Error(n, $"address '{f[2]}' out of range 0-65535");
            string type = f[3].Trim();
            if (!Types.Contains(type)) throw Error(n, $"unknown type '{type}'");
            string access = f[4].Trim();
            if (access != "rw" && access != "ro") throw Error(n, $"unknown access '{access}' (rw or ro)");
            string maxText = f[5].Trim();
            int? maxLength = null;
            if (type == "string")
            {
                // NumberStyles.None allows digits only, with no sign, spaces or hex; 0 is refused
                // by the positive check.
                if (!int.TryParse(maxText, NumberStyles.None, CultureInfo.InvariantCulture, out int max) || max <= 0)
                    throw Error(n, "a string needs a positive maxlen");
                maxLength = max;
            }
            else if (maxText != "-") throw Error(n, "maxlen must be '-' for a non-string");
            var parameter = new Parameter
            {
                Name = name, Category = f[1].Trim().Length == 0 ? null : f[1].Trim(), ModbusHoldingRegisterAddress = address,
                DataType = type, IsReadOnly = access == "ro", MaxLength = maxLength, Description = f[7],
            };
            parameter.Value = ParseDefault(f[6], type) ?? throw Error(n, $"default '{f[6]}' is not a valid {type}");
            parameters.Add(parameter);
            lineOf[parameter] = n;
        }

        // These keys are checked only after the whole file is read, so a missing key is reported
        // at the last line. A map with no [parameters] section passes with zero parameters.
        foreach (string key in new[] { "id", "label", "sids" })
            if (!header.TryGetValue(key, out string? value) || value.Length == 0) throw Error(lines.Count, $"missing header key '{key}'");
        var sids = new List<ushort>();
        // For example, 'sids = 0x0710, 1809' gives 0x0710 and 0x0711. An empty entry left by a
        // trailing comma fails TryUShort.
        foreach (string s in header["sids"].Split(','))
        {
            if (!TryUShort(s.Trim(), out ushort sid)) throw Error(idLine, $"SID '{s.Trim()}' out of range 0-65535");
            sids.Add(sid);
        }
        string id = header["id"];
        // Only maps parsed earlier are checked, so the error names the later map in ordinal
        // resource order.
        if (_versions.Any(v => v.Id == id)) throw Error(idLine, $"duplicate id '{id}' (also in another map)");

        // Each parameter is checked against its neighbour in address order. For example, if the
        // parameter at 100 has a register count of 2, it reaches 102, so a next parameter at 101
        // is reported at whichever of the two lines comes later in the file.
        var ordered = parameters.OrderBy(p => p.ModbusHoldingRegisterAddress).ToList();
        for (int k = 1; k < ordered.Count; k++)
        {
            Parameter prev = ordered[k - 1], next = ordered[k];
            if (prev.ModbusHoldingRegisterAddress + prev.GetRegisterCount() > next.ModbusHoldingRegisterAddress)
                throw Error(Math.Max(lineOf[prev], lineOf[next]), $"registers of '{next.Name}' overlap '{prev.Name}'");
        }

        string[] folders = header.TryGetValue("folders", out string? fl)
            ? fl.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray() : Array.Empty<string>();
        // A missing or empty model becomes null, so CreateModel uses the product name instead.
        header.TryGetValue("model", out string? model);
        // Parameters keep file order, since only the overlap check used the sorted copy; repeated
        // SIDs collapse to one.
        return new FirmwareVersionInfo(id, header["label"], sids.Distinct().ToArray(), folders, string.IsNullOrEmpty(model) ? null : model, parameters);
    }

    /// <summary>
    /// Hex after '0x' takes no sign, while decimal allows a leading sign. Neither allows
    /// surrounding spaces, so callers trim first.
    /// </summary>
    private static bool TryLong(string text, out long value)
        => text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
            ? long.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)
            : long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);

    private static bool TryUShort(string text, out ushort value)
    {
        value = 0;
        // The text is parsed as a long first, so out-of-range text like '70000' fails the bounds
        // test instead of overflowing.
        if (!TryLong(text, out long v) || v < ushort.MinValue || v > ushort.MaxValue) return false;
        value = (ushort)v;
        return true;
    }

    /// <summary>The default typed for <paramref name="type"/>, or null when it does not parse or fit.</summary>
    private static object? ParseDefault(string text, string type)
    {
        // String defaults are kept untrimmed and may be empty.
        if (type == "string") return text;
        text = text.Trim();
        if (type == "bool")
            return text switch { "" or "0" or "false" => false, "1" or "true" => true, _ => null };
        if (type == "float")
            return text.Length == 0 ? 0f
                : float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : null;
        if (text.Length == 0) text = "0";
        if (!TryLong(text, out long v)) return null;
        // Each type has its own range check, and the value is boxed as that type. For example,
        // byte '0x1FF' is 511 and gives null, while sbyte '-5' gives (sbyte)-5.
        return type switch
        {
            "byte" when v is >= byte.MinValue and <= byte.MaxValue => (byte)v,
            "sbyte" when v is >= sbyte.MinValue and <= sbyte.MaxValue => (sbyte)v,
            "short" when v is >= short.MinValue and <= short.MaxValue => (short)v,
            "ushort" when v is >= ushort.MinValue and <= ushort.MaxValue => (ushort)v,
            "uint" when v is >= uint.MinValue and <= uint.MaxValue => (uint)v,
            _ => (object?)null,
        };
    }
}
