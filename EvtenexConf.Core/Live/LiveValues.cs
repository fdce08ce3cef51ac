using System.Globalization;

namespace EvtenexConf.Core.Live;

/// <summary>Helpers the live definitions use to read parameters and format values.</summary>
public static class LiveValues
{
    /// <summary>The named parameter's value as a number, or <c>null</c> when missing, <c>null</c> or not numeric.</summary>
    public static double? Num(ConfigurationModel? model, string name)
    {
        object? value = model?.GetParameter(name)?.Value;
        switch (value)
        {
            case null: return null;
            case bool b: return b ? 1 : 0;
            case byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal:
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
        // Text, and values left as JsonElement by a loader, are read through their text.
        string text = value.ToString()?.Trim().TrimEnd('\0') ?? "";
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) return d;
        if (bool.TryParse(text, out bool flag)) return flag ? 1 : 0;
        return null;
    }

    /// <summary>The named parameter's value as text (trailing NULs removed), or <c>null</c> when missing.</summary>
    public static string? Str(ConfigurationModel? model, string name)
    {
        object? value = model?.GetParameter(name)?.Value;
        return value is string s ? s.TrimEnd('\0') : value?.ToString();
    }

    /// <summary><paramref name="value"/> with <paramref name="decimals"/> decimals in the current culture, then " unit"; <c>null</c> for <c>null</c>.</summary>
    public static string? Fmt(double? value, int decimals, string unit)
    {
        if (value is not double v) return null;
        string number = v.ToString("F" + Math.Max(0, decimals), CultureInfo.CurrentCulture);
        return string.IsNullOrEmpty(unit) ? number : number + " " + unit;
    }
}
