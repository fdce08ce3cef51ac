using System.Globalization;

namespace EvtenexConf.Core;

/// <summary>Brand colours that follow the current theme.</summary>
public static class EvtenexBrand
{
    /// <summary>Secondary text colour (hints, units).</summary>
    public static Color Muted => EvtenexTheme.Current.Muted;

    /// <summary>Normal text colour.</summary>
    public static Color Text => EvtenexTheme.Current.Fore;

    /// <summary>Accent of active tiles and the online dot.</summary>
    internal static Color Accent => EvtenexTheme.IsDark ? Color.FromArgb(77, 182, 172) : Color.FromArgb(0, 121, 107);

    public static bool IsSpanish => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es";
}
