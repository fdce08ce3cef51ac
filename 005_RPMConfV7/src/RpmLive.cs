/*
 * Builds the live-view and trend definition for the 7D from values in the current configuration,
 * plus helpers that turn the device's integer state codes into localized text and severities.
 * Build takes a view-model accessor rather than a model, and every tile and signal is a lambda
 * that looks up its value again on each evaluation, so later configuration changes show without
 * rebuilding. Values that are absent come back as null and are shown as blank or default states.
 * Sections hold display tiles, while Signals holds the matching trend lines, keyed by value name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using RPMConfV7.MainViewModelNS;

namespace RPMConfV7;

/// <summary>
/// Live/trend definition for the 7D in its native units (rpm, V). The error
/// bits in <c>Estado_Pickups</c> are labelled per P1/P2.
/// </summary>
internal static class RpmLive
{
    /// <summary>
    /// Bit masks for Estado_Pickups; EST_ALARMAS is the union of the four bits
    /// (0x01|0x02|0x04|0x08), so any set alarm bit makes it non-zero.
    /// </summary>
    private const int EST_FALLA_P1 = 0x01;
    private const int EST_FALLA_P2 = 0x02;
    private const int EST_DISCREPANCIA = 0x04;
    private const int EST_SENTIDO_ERR = 0x08;
    private const int EST_ALARMAS = 0x0F;

    /// <summary>
    /// A missing resource returns the key itself, so a lookup never yields null.
    /// </summary>
    private static string S(string key) => Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;

    /// <summary>Relay output state as text.</summary>
    public static string RelayText(int s) => s switch
    {
        0 => Strings.StatusOff,
        1 => Strings.StatusStarting,
        2 => Strings.StatusRunning,
        3 => Strings.StatusStopping,
        4 => Strings.StatusError,
        _ => Strings.StatusUnknown,
    };

    /// <summary>State→severity: off is off, running is normal, an error is a
    /// danger; every other state is a warning.</summary>
    public static LiveSeverity RelaySeverity(int s) => s switch
    {
        0 => LiveSeverity.Off,
        2 => LiveSeverity.Normal,
        4 => LiveSeverity.Danger,
        _ => LiveSeverity.Warning,
    };

    /// <summary>
    /// Measurement mode: 0 is frequency, 1 is period, and any other code is unknown.
    /// </summary>
    public static string ModeText(int s) => s switch
    {
        0 => Strings.ModeFrequency,
        1 => Strings.ModePeriod,
        _ => Strings.StatusUnknown,
    };

    /// <summary>
    /// Only 1 and 2 have texts; 0 and any other code show a dash.
    /// </summary>
    public static string DirectionText(int s) => s switch
    {
        1 => S("V7_Live_Forward"),
        2 => S("V7_Live_Reverse"),
        _ => "—",
    };

    /// <summary>
    /// Lists the set alarm bits in a fixed order, joined by commas; bits above 0x08 are ignored.
    /// For example, 5 (0x01|0x04) gives the P1 fault text, then the discrepancy text.
    /// </summary>
    public static string AlarmText(int estado)
    {
        var list = new List<string>();
        if ((estado & EST_FALLA_P1) != 0) list.Add(S("V7_Live_FaultP1"));
        if ((estado & EST_FALLA_P2) != 0) list.Add(S("V7_Live_FaultP2"));
        if ((estado & EST_DISCREPANCIA) != 0) list.Add(S("V7_Live_Discrepancy"));
        if ((estado & EST_SENTIDO_ERR) != 0) list.Add(S("V7_Live_SequenceError"));
        return list.Count == 0 ? S("V7_Live_NoAlarms") : string.Join(", ", list);
    }

    public static LiveDefinition Build(Func<MainViewModel?> vm)
    {
        // Re-read on every call so that the lambdas below follow whichever configuration the view
        // model currently holds.
        ConfigurationModel? Cfg() => vm()?.CurrentConfig;
        double? Num(string name) => LiveValues.Num(Cfg(), name);
        // The double is cast by truncation, so 2.7 becomes 2.
        int? Int(string name) => Num(name) is double v ? (int)v : null;
        // Any non-zero Pickup_Modo counts as two-pickup mode; the direction detail further down
        // needs exactly 2.
        bool PickupMode() => Int("Pickup_Modo") is int m && m != 0;
        // A missing status counts as 0, meaning no alarms.
        int Alarmas() => Int("Estado_Pickups") ?? 0;

        var d = new LiveDefinition
        {
            IsLive = () => vm()?.IsOnline == true && vm()!.LiveUpdate,
            AlwaysPolled = true,
        };

        var speed = new LiveSection { Title = Strings.Live_Speed, Style = LiveTileStyle.Summary };
        // Shows the signed speed when present and falls back to unsigned RPM otherwise.
        speed.Tiles.Add(new LiveTile
        {
            Title = () => "RPM",
            Value = () => LiveValues.Fmt(Num("RPM_Signo") ?? Num("RPM"), 0, "rpm"),
            Detail = () =>
            {
                var detail = Int("Modo_M_Actual") is int mode ? ModeText(mode) : "";
                if (Int("Pickup_Modo") == 2 && Int("Sentido") is int dir) detail += " · " + DirectionText(dir);
                if (Int("75p_activo") is int sim && sim != 0) detail += " · " + Strings.Live_Sim75;
                return detail;
            },
            Severity = () => Int("75p_activo") is int sim && sim != 0 ? LiveSeverity.Warning : LiveSeverity.Normal,
        });
        d.Sections.Add(speed);
        d.Signals.Add(new TrendSignal { Key = "RPM", Group = Strings.Live_Speed, Name = () => "RPM", Unit = "rpm", Decimals = 0, Read = () => Num("RPM"), DefaultOn = true });
        d.Signals.Add(new TrendSignal { Key = "RPM_Signo", Group = Strings.Live_Speed, Name = () => "RPM ±", Unit = "rpm", Decimals = 0, Read = () => Num("RPM_Signo") });
        d.Signals.Add(new TrendSignal { Key = "Sentido", Group = Strings.Live_Speed, Name = () => S("V7_Live_Direction"), Kind = TrendKind.Text, Read = () => Num("Sentido"), Text = v => DirectionText((int)v) });
        d.Signals.Add(new TrendSignal { Key = "75p_activo", Group = Strings.Live_Speed, Name = () => Strings.Live_Sim75, Kind = TrendKind.Boolean, Read = () => Num("75p_activo"), Text = v => v != 0 ? ChromeText.Get("On") : ChromeText.Get("Off") });

        var pickups = new LiveSection { Title = S("V7_Live_Pickups"), Style = LiveTileStyle.Status };
        for (int p = 1; p <= 2; p++)
        {
            // The for loop shares one variable p, so without this copy every lambda would see its
            // final value 3.
            int pCapture = p;
            int falla = pCapture == 1 ? EST_FALLA_P1 : EST_FALLA_P2;
            pickups.Tiles.Add(new LiveTile
            {
                Title = () => string.Format(S("V7_Live_Pickup"), pCapture),
                Value = () => LiveValues.Fmt(Num($"RPM_P{pCapture}"), 0, "rpm"),
                Detail = () =>
                {
                    // A fault outranks the in-use note, and with neither the detail is null.
                    if ((Alarmas() & falla) != 0) return S(pCapture == 1 ? "V7_Live_FaultP1" : "V7_Live_FaultP2");
                    return PickupMode() && Int("Pickup_Activo") == pCapture ? S("V7_Live_InUse") : null;
                },
                Severity = () => (Alarmas() & falla) != 0 ? LiveSeverity.Danger : LiveSeverity.Normal,
                Enabled = () => pCapture == 1 || PickupMode(),
            });
            // DefaultOn is evaluated once, here during Build, so P2 trends by default only if
            // two-pickup mode was set when the definition was built.
            d.Signals.Add(new TrendSignal
            {
                Key = $"RPM_P{pCapture}", Group = S("V7_Live_Pickups"),
                Name = () => string.Format(S("V7_Live_Pickup"), pCapture),
                Unit = "rpm", Decimals = 0, Read = () => Num($"RPM_P{pCapture}"),
                DefaultOn = pCapture == 2 && PickupMode(),
            });
        }
        // One alarm tile and trend line for Estado_Pickups, with the four
        // bits decoded.
        pickups.Tiles.Add(new LiveTile
        {
            Title = () => S("V7_Live_Alarms"),
            Value = () => Int("Estado_Pickups") is int s ? AlarmText(s) : null,
            Severity = () => (Alarmas() & EST_ALARMAS) != 0 ? LiveSeverity.Danger : LiveSeverity.Normal,
            Enabled = () => PickupMode(),
        });
        // Collapses the four alarm bits to 1 or 0; for example 0x05 reads as 1 and 0x10 as 0.
        d.Signals.Add(new TrendSignal
        {
            Key = "Alarmas", Group = S("V7_Live_Pickups"), Name = () => S("V7_Live_Alarms"),
            Kind = TrendKind.Boolean, Read = () => Num("Estado_Pickups") is double v ? ((int)v & EST_ALARMAS) != 0 ? 1 : 0 : null,
            Text = v => v != 0 ? ChromeText.Get("On") : ChromeText.Get("Off"),
        });
        d.Sections.Add(pickups);

        var relays = new LiveSection { Title = Strings.Live_Relays, Style = LiveTileStyle.Status };
        for (int r = 0; r < 4; r++)
        {
            // Same capture copy as for the pickups; otherwise every relay lambda would see 4.
            int rCapture = r;
            relays.Tiles.Add(new LiveTile
            {
                Title = () => string.Format(Strings.Live_Relay, rCapture),
                Value = () => Int($"LiveStatus_r{rCapture}") is int s ? RelayText(s) : null,
                Detail = () => Num($"Livetmr_r{rCapture}") is double t ? string.Format(Strings.Live_Timer, t) : null,
                Severity = () => Int($"LiveStatus_r{rCapture}") is int s ? RelaySeverity(s) : LiveSeverity.Off,
                Enabled = () => !(Num($"R{rCapture}_Tipo") is double rt && rt == 0),
            });
            // Only relays 0 and 1 trend by default.
            d.Signals.Add(new TrendSignal
            {
                Key = $"LiveStatus_r{rCapture}", Group = Strings.Live_Relays,
                Name = () => string.Format(Strings.Live_Relay, rCapture),
                Kind = TrendKind.Text, Read = () => Num($"LiveStatus_r{rCapture}"),
                Text = v => RelayText((int)v),
                DefaultOn = rCapture < 2,
            });
        }
        d.Sections.Add(relays);

        // The 0..10 V outputs from their DAC counts; an output whose source
        // is 0 is shown as disabled.
        var analog = new LiveSection { Title = S("V7_Live_Analog"), Style = LiveTileStyle.Status };
        foreach (var letter in new[] { "A", "B" })
        {
            // Scales counts to volts over 1024 steps: 512 counts gives 5.00 V, and 1023 gives
            // about 9.99 V. foreach gives each iteration its own letter, so no copy is needed.
            double? VoltsOrNull() => Num("DAC_" + letter + "_Cuentas") is double v ? v * 10.0 / 1024.0 : null;
            analog.Tiles.Add(new LiveTile
            {
                Title = () => string.Format(S("V7_Live_Output"), letter),
                Value = () => LiveValues.Fmt(VoltsOrNull(), 2, "V"),
                Detail = () => Num("DAC_" + letter + "_Cuentas") is double c ? $"{c:0} / 1023" : null,
                Severity = () => Num("DAC_" + letter + "_Fuente") is double f && f == 0 ? LiveSeverity.Off : LiveSeverity.Normal,
                Enabled = () => !(Num("DAC_" + letter + "_Fuente") is double f && f == 0),
            });
            // The trend reuses the same volts conversion as the tile, so both show identical
            // values.
            d.Signals.Add(new TrendSignal
            {
                Key = "DAC_" + letter, Group = S("V7_Live_Analog"),
                Name = () => string.Format(S("V7_Live_Output"), letter),
                Unit = "V", Decimals = 2, Read = VoltsOrNull,
            });
        }
        d.Sections.Add(analog);

        // The definition holds no values, only lambdas, which are evaluated when the view polls
        // them.
        return d;
    }
}
