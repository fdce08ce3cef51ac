namespace EvtenexConf.Core;

/// <summary>Moves the values of one configuration into a model of another firmware version, by parameter name.</summary>
public static class ConfigMigrationService
{
    /// <summary>
    /// Copies every writable parameter of <paramref name="target"/> from the same-named one of <paramref name="source"/>,
    /// converted to the target's type (migrated); a value that does not convert keeps the default (failed), a name the
    /// source lacks keeps the default (defaulted); writable source parameters the target lacks are dropped.
    /// </summary>
    public static MigrationResult Migrate(ConfigurationModel source, ConfigurationModel target)
    {
        var result = new MigrationResult();
        foreach (Parameter p in target.Parameters.Where(p => !p.IsReadOnly))
        {
            Parameter? from = source.GetParameter(p.Name);
            if (from == null) result.Defaulted.Add(p.Name);
            else if (ValueConversion.TryConvert(from.Value, p.DataType, p.MaxLength, out object? value))
            {
                p.Value = value;
                result.Migrated.Add(p.Name);
            }
            else result.Failed.Add(p.Name);
        }
        foreach (Parameter p in source.Parameters.Where(p => !p.IsReadOnly && target.GetParameter(p.Name) == null))
            result.Dropped.Add(p.Name);
        return result;
    }
}

/// <summary>What a migration did, parameter by parameter.</summary>
public class MigrationResult
{
    /// <summary>Group headings of <see cref="ToSummary"/>, in the module's language.</summary>
    public class SummaryLabels
    {
        public string Migrated { get; set; } = "";
        public string Dropped { get; set; } = "";
        public string Defaulted { get; set; } = "";
        public string Failed { get; set; } = "";
        /// <summary>Line for the names not shown; <c>{0}</c> or <c>{count}</c> is replaced by their number.</summary>
        public string More { get; set; } = "";
    }

    internal List<string> Migrated { get; } = new();
    internal List<string> Dropped { get; } = new();
    internal List<string> Defaulted { get; } = new();
    internal List<string> Failed { get; } = new();

    /// <summary>Something was dropped or did not convert.</summary>
    public bool HasLosses => Dropped.Count > 0 || Failed.Count > 0;

    /// <summary>Each non-empty group (migrated, dropped, defaulted, failed): its label, then at most
    /// <paramref name="maxLines"/> indented names and the <see cref="SummaryLabels.More"/> line for the rest.</summary>
    public string ToSummary(SummaryLabels labels, int maxLines = 15)
    {
        var lines = new List<string>();
        foreach (var (label, names) in new[] { (labels.Migrated, Migrated), (labels.Dropped, Dropped), (labels.Defaulted, Defaulted), (labels.Failed, Failed) })
        {
            if (names.Count == 0) continue;
            lines.Add(label);
            lines.AddRange(names.Take(maxLines).Select(n => "  " + n));
            if (names.Count > maxLines)
            {
                string rest = (names.Count - maxLines).ToString();
                lines.Add("  " + labels.More.Replace("{0}", rest).Replace("{count}", rest));
            }
        }
        return string.Join("\n", lines);
    }
}
