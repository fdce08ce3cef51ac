using System.Globalization;

namespace EvtenexConf.Core;

/// <summary>Saving and loading configuration files (each module has its own JSON implementation).</summary>
public interface IConfigPersistenceService
{
    Task SaveAsync(ConfigurationModel model, string filePath);
    Task<ConfigurationModel> LoadAsync(string filePath);
    ConfigurationModel GetDefaultConfiguration();
}

public static class ConfigPersistenceExtensions
{
    /// <summary>
    /// Loads <paramref name="filePath"/> into <paramref name="target"/>: each saved value goes into the target parameter
    /// of the same name, converted to its type; values that do not convert, a missing file or an unreadable one leave
    /// the target's defaults. Returns <paramref name="target"/>.
    /// </summary>
    public static async Task<ConfigurationModel> LoadAsync(this IConfigPersistenceService service, ConfigurationModel target, string filePath)
    {
        if (!File.Exists(filePath)) return target;
        ConfigurationModel loaded;
        try
        {
            loaded = await service.LoadAsync(filePath);
        }
        catch (Exception)
        {
            return target;
        }
        foreach (Parameter source in loaded?.Parameters ?? new List<Parameter>())
        {
            Parameter? p = target.GetParameter(source.Name);
            if (p != null && ValueConversion.TryConvert(source.Value, p.DataType, p.MaxLength, out object? value))
                p.Value = value;
        }
        return target;
    }
}

/// <summary>Converts a stored or bound value to the CLR type named by a parameter's DataType.</summary>
internal static class ValueConversion
{
    /// <summary>
    /// Accepts boxed numbers, bool, numeric or boolean text and JsonElement (through its text). Integers are
    /// range-checked and must be whole; bool takes non-zero as true; string takes the text cut to <paramref name="maxLength"/>.
    /// </summary>
    public static bool TryConvert(object? value, string dataType, int? maxLength, out object? result)
    {
        result = null;
        if (value == null) return false;
        if (value.GetType().FullName == "System.Text.Json.JsonElement") value = value.ToString() ?? "";

        if (dataType == "string")
        {
            string text = value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString() ?? "";
            if (maxLength is int max && text.Length > max) text = text.Substring(0, Math.Max(0, max));
            result = text;
            return true;
        }

        if (!TryNumber(value, out double x)) return false;
        bool whole = Math.Floor(x) == x;
        switch (dataType)
        {
            case "bool": result = x != 0; return true;
            case "float":
                if (Math.Abs(x) > float.MaxValue) return false;
                result = (float)x;
                return true;
            case "byte" when whole && x >= byte.MinValue && x <= byte.MaxValue: result = (byte)x; return true;
            case "sbyte" when whole && x >= sbyte.MinValue && x <= sbyte.MaxValue: result = (sbyte)x; return true;
            case "short" when whole && x >= short.MinValue && x <= short.MaxValue: result = (short)x; return true;
            case "ushort" when whole && x >= ushort.MinValue && x <= ushort.MaxValue: result = (ushort)x; return true;
            case "uint" when whole && x >= uint.MinValue && x <= uint.MaxValue: result = (uint)x; return true;
            default: return false;
        }
    }

    private static bool TryNumber(object value, out double x)
    {
        x = 0;
        switch (value)
        {
            case bool b:
                x = b ? 1 : 0;
                return true;
            case string s:
                s = s.Trim();
                if (bool.TryParse(s, out bool flag)) { x = flag ? 1 : 0; return true; }
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out x) && !double.IsNaN(x) && !double.IsInfinity(x);
            case byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal:
                x = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return !double.IsNaN(x) && !double.IsInfinity(x);
            default:
                return false;
        }
    }
}
