using System;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using K1W16V3.MainViewModelNS;
using K1W16V3.UI;

namespace K1W16V3.UI;

/// <summary>K1W16-shaped source for the shared Live screen: the 16 one-wire sensors,
/// 2 analog inputs and 2 digital inputs. Every value is read from the current configuration
/// model, nothing is synthesised. Channel parameters use the `1W_Ch1_`/`AI_Ch1_`/`DI_Ch1_` prefixes
/// with the `Name`, `Value`, `Status` and `Enabled` suffixes.
/// Pure view-model — no WinForms references.</summary>
internal static class K1W16Live
{
    /// <summary>
    /// Channel counts must match the parameters present in the firmware maps, or tiles read nulls.
    /// </summary>
    public const int OneWire = 16;       // 1W_Ch1_…1W_Ch16_
    public const int AnalogInputs = 2;   // AI_Ch1_…AI_Ch2_
    public const int DigitalInputs = 2;  // DI_Ch1_…DI_Ch2_

    /// <summary>Auto-polled families — every `IsReadOnly` parameter in the 1-Wire, Analog and Digital categories.</summary>
    public static bool IsPolled(Parameter p)
        => p.IsReadOnly && (p.Category == "1-Wire" || p.Category == "Analog" || p.Category == "Digital");

    /// <summary>Channel status enumeration → UI text: 0 Normal, 1 Alarm (NACK), 2 Alarm (ACK), 3 Shutdown Delay,
    /// 4 Shutdown (NACK), 5 Shutdown (ACK), 6 Read Error (NACK), 7 Read Error (ACK); anything else is unknown.</summary>
    public static string ChannelText(int s) => s switch
    {
        0 => Strings.StatusNormal,
        1 => Strings.StatusAlarmNACK,
        2 => Strings.StatusAlarmACK,
        3 => Strings.StatusShutdownDelay,
        4 => Strings.StatusShutdownNACK,
        5 => Strings.StatusShutdownACK,
        6 => Strings.StatusReadErrorNACK,
        7 => Strings.StatusReadErrorACK,
        _ => Strings.StatusUnknown,
    };

    /// <summary>
    /// Unacknowledged states and the shutdown delay are alerts; acknowledged states and any unknown
    /// code fall back to warnings.
    /// </summary>
    public static LiveSeverity ChannelSeverity(int s) => s switch
    {
        0 => LiveSeverity.Ok,
        1 or 3 or 4 or 6 => LiveSeverity.Alert,
        _ => LiveSeverity.Warn,
    };

    /// <summary>Live tiles: 1-Wire + Analog + Digital polled status. Live whenever the app is connected
    /// and the Live switch is on.</summary>
    public static LiveDefinition Build(Func<MainViewModel?> vm)
    {
        // Polling is gated on a live view model, an online connection and the Live switch; a null
        // view model means not live.
        var def = new LiveDefinition
        {
            IsLive = () => { var v = vm(); return v is not null && v.IsOnline && v.LiveUpdate; },
        };

        // Section order here is the order the Live screen shows them.
        AddTiles(def, vm, "1W_Ch", OneWire, Strings.Live_OneWire, LiveTileStyle.Thermo, "°C");
        AddTiles(def, vm, "AI_Ch", AnalogInputs, Strings.Live_Analog, LiveTileStyle.Thermo, "");
        AddTiles(def, vm, "DI_Ch", DigitalInputs, Strings.Live_Digital, LiveTileStyle.Chips, "", digital: true);

        return def;
    }

    /// <summary>
    /// Adds one section with count tiles numbered from 1, plus two trend signals per tile; lambdas
    /// re-read the current configuration each call.
    /// </summary>
    private static void AddTiles(LiveDefinition def, Func<MainViewModel?> vm, string prefix, int count,
                                  string sectionTitle, LiveTileStyle style, string unit, bool digital = false)
    {
        var section = new LiveSection { Title = sectionTitle, Style = style };
        ConfigurationModel? Cfg() => vm()?.CurrentConfig;
        double? Num(string name) => LiveValues.Num(Cfg(), name);
        // Truncates toward zero, so a raw 2.9 is read as status 2; a missing value stays null so
        // the tile shows no detail.
        int? Int(string name) { var d = Num(name); return d.HasValue ? (int)d.Value : null; }

        for (int s = 1; s <= count; s++)
        {
            // Trailing underscore is part of the prefix, so "1W_Ch1_" cannot match "1W_Ch10_"
            // parameters.
            var p = $"{prefix}{s}_";
            // Fallback title when the Name parameter is missing or empty, e.g. "1W_Ch3" becomes
            // "1W 3" and "AI_Ch2" becomes "AI 2".
            string fallback = $"{prefix}{s}".Replace("_Ch", " ");
            section.Tiles.Add(new LiveTile
            {
                Title = () => LiveValues.Str(Cfg(), p + "Name") is { Length: > 0 } n ? n : fallback,
                Value = digital
                    ? () => { var d = Num(p + "Value"); return d is null ? null : (d.Value != 0 ? ChromeText.Get("On") : ChromeText.Get("Off")); }
                    : () => LiveValues.Fmt(Num(p + "Value"), 1, unit),
                Detail = () => { var st = Int(p + "Status"); return st is null ? null : ChannelText(st.Value); },
                Severity = () => Int(p + "Status") is { } st ? ChannelSeverity(st) : LiveSeverity.None,
                Enabled = () => { var d = Num(p + "Enabled"); return d is null || d.Value != 0; },
            });
            // Digital inputs trend as on/off with any non-zero value meaning On; other channels
            // trend numerically with one decimal.
            def.Signals.Add(digital
                ? new TrendSignal
                {
                    Key = p + "Value", Group = sectionTitle,
                    Name = () => (LiveValues.Str(Cfg(), p + "Name") is { Length: > 0 } n ? n : fallback) + " · " + Strings.Live_Input,
                    Kind = TrendKind.OnOff,
                    Read = () => Num(p + "Value"),
                    Text = v => v != 0 ? ChromeText.Get("On") : ChromeText.Get("Off"),
                }
                : new TrendSignal
                {
                    Key = p + "Value", Group = sectionTitle,
                    Name = () => LiveValues.Str(Cfg(), p + "Name") is { Length: > 0 } n ? n : fallback,
                    Unit = unit, Decimals = 1, Read = () => Num(p + "Value"),
                    // 1W channels 5..16 start hidden — only the first four are on by default.
                    DefaultOn = prefix == "1W_Ch" && s <= 4,
                });
            // Every channel also gets a status trend, keyed separately so value and status can be
            // toggled independently.
            def.Signals.Add(new TrendSignal
            {
                Key = p + "Status", Group = sectionTitle,
                Name = () => (LiveValues.Str(Cfg(), p + "Name") is { Length: > 0 } n ? n : fallback) + " · " + Strings.Live_Status,
                Kind = TrendKind.State, Read = () => Num(p + "Status"), Text = v => ChannelText((int)v),
            });
        }

        def.Sections.Add(section);
    }
}
