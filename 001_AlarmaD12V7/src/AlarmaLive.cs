/*
 * Builds the live-monitoring definition for the RX module: sections of tiles, plus a list of trend
 * signals, all read by parameter name from the view model's current configuration. Every tile and
 * signal property is a lambda, so values, texts and severities are worked out again each time they
 * are read rather than captured once. Build registers the signals once and calls Populate, which
 * clears the sections and lays them out again for a given function code. That layout is the board
 * and supply cards, one function-specific group, then the input and output grids. Display strings
 * come from the resource table, with a fallback when a key is missing.
 */
using System;
using System.Linq;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using AlarmaD12V7.DeviceCommandsNS;

namespace AlarmaD12V7
{
    /// <summary>
    /// The «Live» tab for the RX module — one definition shared by all three roles; Populate rebuilds
    /// it when the remote function changes. Translated live-status texts (the %LiveStatus .cts stems)
    /// are reproduced statically and keyed by the codes the firmware publishes.
    /// </summary>
    internal static class AlarmaLive
    {
        /// <summary>
        /// When a resource key has no translation, the key itself is returned, so a missing string
        /// shows up on screen as its key rather than as an empty label.
        /// </summary>
        private static string S(string key) => Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;
        /// <summary>
        /// Looks up prefix plus the numeric code, e.g. "Zone_" and 3 give key "Zone_3". An unknown
        /// code falls back to the Live_Code format filled with the number, so new firmware codes
        /// still show up as something readable.
        /// </summary>
        private static string Text(string prefix, int value) =>
            Strings.ResourceManager.GetString(prefix + value, Strings.Culture) ?? string.Format(S("Live_Code"), value);

        public static string FunctionText(int f) => Text("Opt_Func_", f);
        public static string ChannelStateText(int s) => Text("Ch_", s);
        public static string ZoneStateText(int s) => Text("Zone_", s);
        public static string PanelStateText(int s) => Text("Panel_", s);
        public static string SupplyStateText(int s) => Text("Supply_", s);

        /// <summary>
        /// Code 0 is Normal, 2 and 5 are Warn, and every other value, including codes not listed
        /// here, maps to Alarm.
        /// </summary>
        public static LiveSeverity ChannelSeverity(int s) => s switch { 0 => LiveSeverity.Normal, 2 or 5 => LiveSeverity.Warn, _ => LiveSeverity.Alarm };
        /// <summary>
        /// Same pattern as ChannelSeverity, except that only code 2 is a warning.
        /// </summary>
        public static LiveSeverity ZoneSeverity(int s) => s switch { 0 => LiveSeverity.Normal, 2 => LiveSeverity.Warn, _ => LiveSeverity.Alarm };

        /// <summary>
        /// Codes come in pairs: 1 and 3 share the Rem_Nack text and Alarm, 2 and 4 share Rem_Ack
        /// and Warn. Unknown codes fall to Normal here, while RemoteText shows them as a raw code.
        /// </summary>
        private static LiveSeverity RemoteSeverity(int s) => s switch { 1 or 3 => LiveSeverity.Alarm, 2 or 4 => LiveSeverity.Warn, _ => LiveSeverity.Normal };
        private static string RemoteText(int s) => s switch { 0 => S("Rem_0"), 1 or 3 => S("Rem_Nack"), 2 or 4 => S("Rem_Ack"), _ => string.Format(S("Live_Code"), s) };
        /// <summary>
        /// 1 and 3 are warnings and only 2 is an alarm; 0 and any other value are Normal.
        /// </summary>
        private static LiveSeverity OverspeedSeverity(int s) => s switch { 1 => LiveSeverity.Warn, 2 => LiveSeverity.Alarm, 3 => LiveSeverity.Warn, _ => LiveSeverity.Normal };

        /// <summary>
        /// Joins the long banner text of every set error flag with spaces, and returns null when
        /// none is set, so callers can hide the banner. Passing includeRestart false drops only the
        /// restart-pending flag.
        /// </summary>
        public static string? WarningsText(int errors, bool includeRestart = true)
        {
            var p = new System.Collections.Generic.List<string>();
            if ((errors & DeviceCommands.ERR_RESTART_PENDING) != 0 && includeRestart) p.Add(S("Banner_RestartPending"));
            if ((errors & DeviceCommands.ERR_ADDRESSES) != 0) p.Add(S("Banner_Addresses"));
            if ((errors & DeviceCommands.ERR_SUPPLIES) != 0) p.Add(S("Banner_Supplies"));
            if ((errors & DeviceCommands.ERR_SANITIZED) != 0) p.Add(S("Banner_Sanitized"));
            if ((errors & DeviceCommands.ERR_FACTORY) != 0) p.Add(S("Banner_Factory"));
            return p.Count == 0 ? null : string.Join(" ", p);
        }

        /// <summary>
        /// Short per-flag labels, checked in the same order as WarningsText. This version always
        /// includes restart-pending, and it returns a list, possibly empty, rather than null.
        /// </summary>
        private static System.Collections.Generic.List<string> WarningsShort(int errors)
        {
            var p = new System.Collections.Generic.List<string>();
            if ((errors & DeviceCommands.ERR_RESTART_PENDING) != 0) p.Add(S("Warn_RestartPending"));
            if ((errors & DeviceCommands.ERR_ADDRESSES) != 0) p.Add(S("Warn_Addresses"));
            if ((errors & DeviceCommands.ERR_SUPPLIES) != 0) p.Add(S("Warn_Supplies"));
            if ((errors & DeviceCommands.ERR_SANITIZED) != 0) p.Add(S("Warn_Sanitized"));
            if ((errors & DeviceCommands.ERR_FACTORY) != 0) p.Add(S("Warn_Factory"));
            return p;
        }

        public static LiveDefinition Build(Func<MainViewModelNS.MainViewModel?> vm)
        {
            // IsLive needs a view model that is both online and has live update turned on; a null
            // view model counts as not live.
            var def = new LiveDefinition
            {
                IsLive = () => { var m = vm(); return m is { IsOnline: true, LiveUpdate: true }; },
                NotLiveHint = () => S("Live_NotLiveHint")
            };
            // Board vitals and the trends are read though the link is down — board non rispondente is
            // itself a diagnostic.
            def.AlwaysPolled = true;
            // Signals are added only here, because Populate clears and rebuilds Sections but never
            // touches Signals, so the trend catalogue stays the same across function changes.
            AddSignals(def, vm);
            Populate(def, vm, 0);
            return def;
        }

        /// <summary>The card layout for a function. Called once, and again when the remote function changes.</summary>
        public static void Populate(LiveDefinition def, Func<MainViewModelNS.MainViewModel?> vm, int function)
        {
            // Re-reads the view model on every call, so the tiles follow whatever configuration is
            // current rather than the one present at Populate time.
            var cfg = () => vm()?.CurrentConfig;
            double? Num(string name) => LiveValues.Num(cfg(), name);
            // Truncates the double to int, so 12.7 becomes 12, and keeps null when the parameter
            // is absent.
            int? I(string name) => Num(name) is double v ? (int)v : null;
            // A missing parameter reads as bit clear. For example, with a value of 0x0008, bit 3
            // is set and bit 2 is not.
            bool Bit(string name, int bit) => I(name) is int v && (v & (1 << bit)) != 0;

            // The raw value is in tenths: 25 is formatted as "2.5", with the current culture's
            // decimal separator.
            string? Seconds(string name) => Num(name) is double v ? (v / 10.0).ToString("0.0", System.Globalization.CultureInfo.CurrentCulture) : null;

            // Populate can run more than once, so without this clear every function change would
            // append a second set of sections.
            def.Sections.Clear();
            var board = new LiveSection { Title = S("Live_Board"), Style = LiveTileStyle.Compact };
            board.Tiles.Add(new LiveTile { Title = () => S("Live_Function"), Value = () => I("Funcion_Activa") is int v ? FunctionText(v) : null,
                Detail = () => I("Funcion_Activa") != (int)RemoteFunction.Management && I("Rol_Activo") is int r ? string.Format(S("Live_RoleDetail"), Text("Opt_Rol_", r)) : null,
                Severity = () => LiveSeverity.Normal });
            // The value shows the first short warning, or the no-warnings text, and the detail
            // joins the remaining ones. ERR_FACTORY on its own leaves the severity Normal, because
            // it is masked out of the test.
            board.Tiles.Add(new LiveTile { Title = () => S("Live_Warnings"), Value = () => I("Config_Errores") is int v ? WarningsShort(v).FirstOrDefault() ?? S("Live_NoWarnings") : null,
                Detail = () => I("Config_Errores") is int v && WarningsShort(v).Count > 1 ? string.Join(" · ", WarningsShort(v).Skip(1)) : null,
                Severity = () => I("Config_Errores") is int v && (v & ~DeviceCommands.ERR_FACTORY) != 0 ? LiveSeverity.Warn : LiveSeverity.Normal });
            // A nonzero link fault is an Alarm and takes precedence over configuration mode, which
            // only raises a Warn.
            board.Tiles.Add(new LiveTile { Title = () => S("Live_Link"), Value = () => I("Falla_Enlace") is int v ? (v == 0 ? S("Live_LinkOk") : S("Live_LinkFault")) : null,
                Detail = () => I("Modo_Configuracion") is int c && c != 0 ? S("Live_ConfigMode") : null,
                Severity = () => I("Falla_Enlace") is int v && v != 0 ? LiveSeverity.Alarm : (I("Modo_Configuracion") is int c && c != 0 ? LiveSeverity.Warn : LiveSeverity.Normal),
                Enabled = () => !(I("Funcion_Activa") != (int)RemoteFunction.Management && I("Rol_Activo") == 0) });
            board.Tiles.Add(new LiveTile { Title = () => S("Live_ResetCause"), Value = () => I("Causa_Reinicio") is int v ? Text("Cause_", v) : null,
                Severity = () => I("Causa_Reinicio") is 1 or 2 ? LiveSeverity.Warn : LiveSeverity.Normal });
            def.Sections.Add(board);

            var supplies = new LiveSection { Title = S("Live_Supplies"), Style = LiveTileStyle.Compact };
            // Supplies 1 and 2 read Fuente1_* and Fuente2_*.
            for (int f = 1; f <= 2; f++)
            {
                // The for-loop variable is shared across iterations, so each lambda needs its own
                // copy; without it, every tile would read supply 3 once the loop ends.
                int ff = f;
                supplies.Tiles.Add(new LiveTile { Title = () => string.Format(S("Live_Supply"), ff),
                    Value = () => LiveValues.Fmt(Num($"Fuente{ff}_Tension") is double v ? v / 10.0 : (double?)null, 1, "V"),
                    Detail = () => I($"Fuente{ff}_Estado") is int v ? SupplyStateText(v) : null,
                    Severity = () => I($"Fuente{ff}_Estado") switch { 1 => LiveSeverity.Alarm, 2 => LiveSeverity.Warn, _ => LiveSeverity.Normal },
                    Enabled = () => !(Num($"Fuente{ff}_Monitoreo") is double m && m == 0.0) });
            }
            def.Sections.Add(supplies);

            // A function code matching none of these cases adds no function-specific section,
            // leaving just the board, supplies, inputs and outputs.
            switch (function)
            {
                case (int)RemoteFunction.GeneralGensets:
                    AddGeneral(def, I, Num, Seconds);
                    break;
                case (int)RemoteFunction.FireFighting:
                    AddFire(def, I, Seconds);
                    break;
                case (int)RemoteFunction.Management:
                    AddRepeater(def, I, Num);
                    break;
            }

            var buttons = new LiveSection { Title = S("Live_Inputs"), Style = LiveTileStyle.Buttons };
            // Bits 0 to 11 of Entradas are the twelve inputs, numbered from 1 on screen; bit 12 is
            // the acknowledge button, added separately below.
            for (int b = 0; b < 12; b++)
            {
                int bit = b;
                buttons.Tiles.Add(new LiveTile { Title = () => string.Format(S("Live_Input"), bit + 1),
                    Value = () => I("Entradas") is null ? null : (Bit("Entradas", bit) ? S("Live_Closed") : S("Live_Open")),
                    Severity = () => Bit("Entradas", bit) ? LiveSeverity.Normal : LiveSeverity.Off });
            }
            buttons.Tiles.Add(new LiveTile { Title = () => S("Live_AckButton"), Value = () => I("Entradas") is null ? null : (Bit("Entradas", 12) ? S("Live_Pressed") : S("Live_Released")),
                Severity = () => Bit("Entradas", 12) ? LiveSeverity.Normal : LiveSeverity.Off });
            def.Sections.Add(buttons);

            var outputs = new LiveSection { Title = S("Live_Outputs"), Style = LiveTileStyle.Buttons };
            // LED bits 0 to 11 give one tile each, and bit 12 of the same word is the status LED.
            for (int b = 0; b < 12; b++)
            {
                int bit = b;
                outputs.Tiles.Add(OnOffTile(() => string.Format(S("Opt_Led"), bit + 1), () => I("LEDs") is not null, () => Bit("LEDs", bit)));
            }
            outputs.Tiles.Add(OnOffTile(() => S("Live_StatusLed"), () => I("LEDs") is not null, () => Bit("LEDs", 12)));
            for (int b = 0; b < 3; b++)
            {
                int bit = b;
                // The second format argument pairs each relay with a name, e.g. relay 1 with "RA2"
                // and relay 3 with "RA4".
                outputs.Tiles.Add(OnOffTile(() => string.Format(S("Opt_Relay"), bit + 1, "RA" + (bit + 2)), () => I("Reles") is not null, () => Bit("Reles", bit)));
            }
            def.Sections.Add(outputs);
        }

        /// <summary>
        /// has decides whether any value text is shown, while the severity comes only from on, so a
        /// missing parameter shows no text and an Off severity.
        /// </summary>
        private static LiveTile OnOffTile(Func<string> title, Func<bool> has, Func<bool> on) => new()
        {
            Title = title,
            Value = () => has() ? (on() ? ChromeText.Get("On") : ChromeText.Get("Off")) : null,
            Severity = () => on() ? LiveSeverity.Normal : LiveSeverity.Off,
        };

        private static void AddGeneral(LiveDefinition def, Func<string, int?> I, Func<string, double?> N, Func<string, string?> Seconds)
        {
            var eng = new LiveSection { Title = S("Live_Rpm"), Style = LiveTileStyle.Standard };
            // When RPM_Habilitador is 2, the tile shows running or stopped from Motor_En_Marcha
            // instead of a numeric speed.
            eng.Tiles.Add(new LiveTile { Title = () => "RPM", Value = () => I("RPM_Habilitador") == 2
                    ? (I("Motor_En_Marcha") is int r ? (r != 0 ? S("Live_Running") : S("Live_Stopped")) : null)
                    : LiveValues.Fmt(N("RPM"), 0, "rpm"),
                Detail = () => { var p = new System.Collections.Generic.List<string>();
                    // Running or stopped goes into the detail only when it is not already the main
                    // value, so it is never shown twice.
                    if (I("RPM_Habilitador") != 2 && I("Motor_En_Marcha") is int r) p.Add(r != 0 ? S("Live_Running") : S("Live_Stopped"));
                    // A nonzero Status_OS adds its overspeed text; 0 adds nothing.
                    if (I("Status_OS") is int o && o != 0) p.Add(Text("Os_", o));
                    return p.Count == 0 ? null : string.Join(" · ", p); },
                Severity = () => I("Status_OS") is int o ? OverspeedSeverity(o) : LiveSeverity.Normal,
                Enabled = () => !(I("RPM_Habilitador") == 0) });
            def.Sections.Add(eng);

            var ch = new LiveSection { Title = S("Live_Channels"), Style = LiveTileStyle.Compact };
            // One tile per channel, from 1 up to ParamCatalog.NUM_CHANNELS.
            for (int n = 1; n <= ParamCatalog.NUM_CHANNELS; n++)
            {
                int i = n;
                ch.Tiles.Add(new LiveTile { Title = () => string.Format(S("Live_Channel"), i),
                    Value = () => I($"C{i}_Estado") is int v ? ChannelStateText(v) : null,
                    Detail = () => { var p = new System.Collections.Generic.List<string>();
                        if (I($"C{i}_Entrada") is int a) p.Add(a != 0 ? S("Live_InputClosed") : S("Live_InputOpen"));
                        // The debounce part is added when the raw count is nonzero and shown in
                        // seconds from tenths, so 15 reads "1.5".
                        if (I($"C{i}_Debounce") is int d && d != 0) p.Add(string.Format(S("Live_Debounce"), Seconds($"C{i}_Debounce")));
                        if (I($"C{i}_Demora_Apagado_Restante") is int s && s != 0) p.Add(string.Format(S("Live_ShutdownLeft"), Seconds($"C{i}_Demora_Apagado_Restante")));
                        if (I($"C{i}_Bobina_Restante") is int c && c != 0) p.Add(string.Format(S("Live_CoilLeft"), Seconds($"C{i}_Bobina_Restante")));
                        return p.Count == 0 ? null : string.Join(" · ", p); },
                    Severity = () => I($"C{i}_Estado") is int v ? ChannelSeverity(v) : LiveSeverity.Off,
                    Enabled = () => !(I($"C{i}_Habilitador") == 0) && !(i == 12 && I("RPM_Habilitador") is int r && r != 0) });
            }
            def.Sections.Add(ch);
        }

        private static void AddFire(LiveDefinition def, Func<string, int?> I, Func<string, string?> Seconds)
        {
            var panel = new LiveSection { Title = S("Live_Panel"), Style = LiveTileStyle.Standard };
            panel.Tiles.Add(new LiveTile { Title = () => S("Live_Panel"), Value = () => I("Estado_Panel") is int v ? PanelStateText(v) : null,
                Detail = () => I("Alarma_General") is int g && g != 0 ? S("Live_GeneralAlarm") : null,
                Severity = () => I("Estado_Panel") switch { 0 => I("Alarma_General") is int g && g != 0 ? LiveSeverity.Alarm : LiveSeverity.Normal, 1 => LiveSeverity.Alarm, null => LiveSeverity.Off, _ => LiveSeverity.Warn } });
            def.Sections.Add(panel);

            var zones = new LiveSection { Title = S("Live_Zones"), Style = LiveTileStyle.Compact };
            // Zones reuse the channel parameters C1 to C12 but use the zone texts and
            // ZoneSeverity, and they have fewer detail parts.
            for (int z = 1; z <= 12; z++)
            {
                int i = z;
                zones.Tiles.Add(new LiveTile { Title = () => string.Format(S("Live_Zone"), i),
                    Value = () => I($"C{i}_Estado") is int v ? ZoneStateText(v) : null,
                    Detail = () => { var p = new System.Collections.Generic.List<string>();
                        if (I($"C{i}_Entrada") is int a) p.Add(a != 0 ? S("Live_InputClosed") : S("Live_InputOpen"));
                        if (I($"C{i}_Debounce") is int d && d != 0) p.Add(string.Format(S("Live_Debounce"), Seconds($"C{i}_Debounce")));
                        return p.Count == 0 ? null : string.Join(" · ", p); },
                    Severity = () => I($"C{i}_Estado") is int v ? ZoneSeverity(v) : LiveSeverity.Off,
                    Enabled = () => !(I($"C{i}_Habilitador") == 0) });
            }
            def.Sections.Add(zones);
        }

        private static void AddRepeater(LiveDefinition def, Func<string, int?> I, Func<string, double?> N)
        {
            // Adds a Buttons section of count tiles that read prefix plus index, e.g. Remoto_D1 to
            // Remoto_D16. Tiles are enabled unless readFlag is exactly 0.
            void Group(string titleKey, string prefix, int count, string readFlag, string labelKey, bool overspeed)
            {
                var s = new LiveSection { Title = S(titleKey), Style = LiveTileStyle.Buttons };
                for (int n = 1; n <= count; n++)
                {
                    int i = n;
                    s.Tiles.Add(new LiveTile { Title = () => string.Format(S(labelKey), i),
                        Value = () => I($"{prefix}{i}") is int v ? (overspeed ? (v == 0 ? S("Rem_0") : Text("Os_", v)) : RemoteText(v)) : null,
                        Severity = () => I($"{prefix}{i}") is int v ? (overspeed ? OverspeedSeverity(v) : RemoteSeverity(v)) : LiveSeverity.Off,
                        Enabled = () => !(N(readFlag) is double r && r == 0.0) });
                }
                def.Sections.Add(s);
            }
            // These calls give sixteen digital, eight analog and four RPM remote tiles.
            Group("Live_RemoteDigital", "Remoto_D", 16, "Leer_Digitales", "Opt_RemDigital", false);
            Group("Live_RemoteAnalog", "Remoto_A", 8, "Leer_Analogicos", "Opt_RemAnalog", false);
            Group("Live_RemoteRpm", "Remoto_RPM", 4, "Leer_RPM", "Opt_RemRpm", true);
        }

        // ---- chart catalogue (RXFunction::Trends) -----------------------------------------

        private static void AddSignals(LiveDefinition def, Func<MainViewModelNS.MainViewModel?> vm)
        {
            // Any nonzero sample counts as On.
            string OnOff(double v) => v == 0.0 ? ChromeText.Get("Off") : ChromeText.Get("On");
            // With no view model, the active function reads as 0.
            int Active() => vm()?.ActiveFunction ?? 0;

            for (int f = 1; f <= 2; f++)
            {
                int ff = f;
                // Only supply 1 is plotted by default. The raw tenths are divided by ten, as on
                // the supply tiles.
                def.Signals.Add(new TrendSignal { Key = $"Fuente{ff}_Tension", Group = S("Live_Supplies"), Name = () => string.Format(S("Live_Supply"), ff), Unit = "V", Decimals = 1,
                    Read = () => LiveValues.Num(vm()?.CurrentConfig, $"Fuente{ff}_Tension") is double v ? v / 10.0 : (double?)null, DefaultOn = ff == 1 });
            }

            def.Signals.Add(new TrendSignal { Key = "Falla_Enlace", Group = S("Live_Board"), Name = () => S("Live_Link"), Kind = TrendKind.Bit,
                Read = () => LiveValues.Num(vm()?.CurrentConfig, "Falla_Enlace"), Text = v => v != 0.0 ? S("Live_LinkFault") : S("Live_LinkOk") });
            def.Signals.Add(new TrendSignal { Key = "Entradas", Group = S("Live_Board"), Name = () => S("Live_Inputs"), Kind = TrendKind.State,
                Read = () => LiveValues.Num(vm()?.CurrentConfig, "Entradas"), Text = v => "0x" + ((int)v).ToString("X4") });
            def.Signals.Add(new TrendSignal { Key = "Reles", Group = S("Live_Board"), Name = () => S("Live_Relays"), Kind = TrendKind.State,
                Read = () => LiveValues.Num(vm()?.CurrentConfig, "Reles"), Text = v => "0x" + ((int)v).ToString("X2") });

            // General gensets (active when the remote runs function 0).
            string Group0() => S("Live_Rpm");
            // Function-specific signals return null while another function is active, so the trend
            // has no sample for those periods.
            def.Signals.Add(new TrendSignal { Key = "RPM", Group = Group0(), Name = () => "RPM", Unit = "rpm", Decimals = 0,
                Read = () => Active() == (int)RemoteFunction.GeneralGensets ? LiveValues.Num(vm()?.CurrentConfig, "RPM") : null, DefaultOn = true });
            def.Signals.Add(new TrendSignal { Key = "Motor_En_Marcha", Group = Group0(), Name = () => S("Live_Running"), Kind = TrendKind.Bit,
                Read = () => Active() == (int)RemoteFunction.GeneralGensets ? LiveValues.Num(vm()?.CurrentConfig, "Motor_En_Marcha") : null, Text = OnOff });
            def.Signals.Add(new TrendSignal { Key = "Status_OS", Group = Group0(), Name = () => S("Live_Overspeed"), Kind = TrendKind.State,
                Read = () => Active() == (int)RemoteFunction.GeneralGensets ? LiveValues.Num(vm()?.CurrentConfig, "Status_OS") : null, Text = v => (int)v == 0 ? S("Rem_0") : Text("Os_", (int)v) });

            // Fire fighting (function 1).
            def.Signals.Add(new TrendSignal { Key = "Estado_Panel", Group = S("Live_Panel"), Name = () => S("Live_Panel"), Kind = TrendKind.State,
                Read = () => Active() == (int)RemoteFunction.FireFighting ? LiveValues.Num(vm()?.CurrentConfig, "Estado_Panel") : null,
                Text = v => PanelStateText((int)v) });
            // Like the panel state, this is read only while the fire-fighting function is active.
            def.Signals.Add(new TrendSignal { Key = "Alarma_General", Group = S("Live_Panel"), Name = () => S("Live_GeneralAlarm"), Kind = TrendKind.Bit,
                Read = () => Active() == (int)RemoteFunction.FireFighting ? LiveValues.Num(vm()?.CurrentConfig, "Alarma_General") : null, Text = OnOff });

            for (int n = 1; n <= ParamCatalog.NUM_CHANNELS; n++)
            {
                int ch = n;
                // Channel states are read under every function except Management. The label
                // switches to zone texts while fire fighting is active, because the zones share
                // the C{n}_Estado parameters.
                def.Signals.Add(new TrendSignal { Key = $"C{ch}_Estado", Group = S("Live_Channels"), Name = () => string.Format(S("Live_Channel"), ch), Kind = TrendKind.State,
                    Read = () => Active() != (int)RemoteFunction.Management ? LiveValues.Num(vm()?.CurrentConfig, $"C{ch}_Estado") : null,
                    Text = v => Active() == (int)RemoteFunction.FireFighting ? ZoneStateText((int)v) : ChannelStateText((int)v) });
            }
        }
    }
}
