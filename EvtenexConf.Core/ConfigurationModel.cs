namespace EvtenexConf.Core;

/// <summary>A device configuration: the ordered parameters of one firmware version plus identification.</summary>
public class ConfigurationModel
{
    public string? DeviceModel { get; set; }
    public string? Version { get; set; }
    public List<Parameter> Parameters { get; set; } = new();

    /// <summary>First parameter named <paramref name="name"/> (ordinal), or null.</summary>
    public Parameter? GetParameter(string name) =>
        Parameters.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.Ordinal));
}
