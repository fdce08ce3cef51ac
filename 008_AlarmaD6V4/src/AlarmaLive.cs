/*
 * Builds a LiveDefinition that describes the board's live view: trend signals plus sections of
 * tiles. Each tile's title, value, detail, severity and enabled state is a lambda that is
 * re-evaluated against the view model's current configuration whenever it is read. Build sets up
 * the live test, adds the signals once, and fills the tiles for the general function. Populate
 * clears and rebuilds the sections for a given function image, putting AddGeneral or AddFire
 * between the fixed board section and the inputs and outputs sections. Values are looked up by
 * name through LiveValues.Num, and a null lookup gives a null tile value. Coded values become text
 * through resource keys built from a prefix plus the number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using AlarmaD6V4.MainViewModelNS;

namespace AlarmaD6V4
{
    /// <summary>
    /// AlarmaD6V4's live-now and trend description. The board tiles depend
    /// on the active function: the Generador image tiles the RPM input and
    /// the channels, the Incendio image tiles the panel and the zones.
    /// Populate(function) swaps them when the active function is known.
    /// </summary>
    internal static class AlarmaLive
    {
        /// <summary>
        /// Looks up a resource in the current Strings culture and returns the key itself when no
        /// resource exists, so a missing translation shows as its key instead of null.
        /// </summary>
        private static string S(string key)
        {
            return Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;
        }

        /// <summary>The localized text for a coded value, or the code itself
        /// when no text exists for it.</summary>
        private static string Text(string prefix, int value)
        {
            // Appends the number to the prefix to form the key, e.g. Text("Ch_", 5) looks up
            // "Ch_5"; when that is absent, the Live_Code resource is used as a format string with
            // the value as its argument.
            return Strings.ResourceManager.GetString(prefix + value.ToString(), Strings.Culture)
                ?? string.Format(S("Live_Code"), value);
        }

        /// <summary>
        /// The four state texts differ only in key prefix, and any code without its own resource
        /// still gets the Live_Code fallback text.
        /// </summary>
        public static string FunctionText(int f) { return Text("Opt_Func_", f); }
        public static string ChannelStateText(int s) { return Text("Ch_", s); }
        public static string ZoneStateText(int s) { return Text("Zone_", s); }
        public static string PanelStateText(int s) { return Text("Panel_", s); }

        /// <summary>
        /// Only 0 is Normal and only 2 and 5 are Alarm; every other value, including negative or
        /// unlisted codes, falls to Fault.
        /// </summary>
        public static LiveSeverity ChannelSeverity(int s)
        {
            switch (s)
            {
                case 0: return LiveSeverity.Normal;
                case 2:
                case 5: return LiveSeverity.Alarm;
                default: return LiveSeverity.Fault;
            }
        }

        /// <summary>
        /// Like ChannelSeverity except that only 2 maps to Alarm, so a zone state of 5 is a Fault
        /// here.
        /// </summary>
        public static LiveSeverity ZoneSeverity(int s)
        {
            switch (s)
            {
                case 0: return LiveSeverity.Normal;
                case 2: return LiveSeverity.Alarm;
                default: return LiveSeverity.Fault;
            }
        }

        /// <summary>
        /// Here 0 and any unlisted value default to Normal, the reverse of the channel and zone
        /// mappings; 1 and 3 are Alarm and 2 is Fault.
        /// </summary>
        private static LiveSeverity OverspeedSeverity(int s)
        {
            switch (s)
            {
                case 1: return LiveSeverity.Alarm;
                case 2: return LiveSeverity.Fault;
                case 3: return LiveSeverity.Alarm;
                default: return LiveSeverity.Normal;
            }
        }

        /// <summary>The banner words for the warning bits.
        /// <paramref name="includeRestart"/> false leaves out the
        /// restart-pending one.</summary>
        public static string WarningsText(int errors, bool includeRestart = true)
        {
            var parts = new List<string>();
            // Bits are tested highest first, so the word order is fixed: e.g. errors 0x8009 gives
            // the restart, addresses and factory words, or only addresses and factory when
            // includeRestart is false.
            if ((errors & 0x8000) != 0 && includeRestart) parts.Add(S("Banner_RestartPending"));
            if ((errors & 0x8) != 0) parts.Add(S("Banner_Addresses"));
            if ((errors & 0x2) != 0) parts.Add(S("Banner_Sanitized"));
            if ((errors & 0x1) != 0) parts.Add(S("Banner_Factory"));
            // Returns null rather than an empty string when none of the four known bits is set;
            // all other bits are ignored.
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        /// <summary>The short warning-bit names (one per bit, in the same
        /// order), for the live-now tile.</summary>
        private static List<string> WarningsShort(int errors)
        {
            // Keeps the same bit order as WarningsText, because the warnings tile shows the first
            // entry as its value and the remaining ones as its detail.
            var parts = new List<string>();
            if ((errors & 0x8000) != 0) parts.Add(S("Warn_RestartPending"));
            if ((errors & 0x8) != 0) parts.Add(S("Warn_Addresses"));
            if ((errors & 0x2) != 0) parts.Add(S("Warn_Sanitized"));
            if ((errors & 0x1) != 0) parts.Add(S("Warn_Factory"));
            return parts;
        }

        /// <summary>The complete description: the trend signals plus the
        /// board tiles for the generador's function image.</summary>
        public static LiveDefinition Build(Func<MainViewModel> vm)
        {
            var def = new LiveDefinition();
            // The delegate runs again on each check, so it follows later changes: live needs a
            // view model that is both online and has live update on.
            def.IsLive = () =>
            {
                var m = vm();
                return m != null && m.IsOnline && m.LiveUpdate;
            };
            def.NotLiveHint = () => S("Live_NotLiveHint");

            def.AlwaysPolled = true;
            // Signals are added once, here; Populate only touches Sections, so re-populating for
            // another function leaves the trend signals intact.
            AddSignals(def, vm);
            // Starts with the general function's tiles; Populate has to be called again with the
            // active function to switch to the fire tiles.
            Populate(def, vm, MainViewModel.FUNC_GENERAL);
            return def;
        }

        /// <summary>(Re)describes the board tiles for one function image.</summary>
        public static void Populate(LiveDefinition def, Func<MainViewModel> vm, int function)
        {
            // These local helpers resolve the configuration through vm on every call, so the tile
            // lambdas that capture them read the current configuration, not the one present when
            // Populate ran.
            ConfigurationModel Config() => vm()?.CurrentConfig;
            double? N(string name) => LiveValues.Num(Config(), name);
            int? I(string name)
            {
                var v = N(name);
                // Truncates toward zero, e.g. 3.7 becomes 3, and a null lookup stays null.
                return v == null ? (int?)null : (int)v.Value;
            }
            bool Bit(string name, int bit)
            {
                var v = I(name);
                // A missing value counts as a clear bit; e.g. value 0x41 with bit 6 gives true,
                // and with bit 1 gives false.
                return v != null && (v.Value & (1 << bit)) != 0;
            }
            string Seconds(string name)
            {
                var v = N(name);
                // Treats the stored number as tenths of a second: 25 becomes 2.5, formatted in the
                // current culture, so the decimal separator may be a comma.
                return v == null ? null : (v.Value / 10).ToString("0.0", CultureInfo.CurrentCulture);
            }

            // Clearing first lets Populate run repeatedly without duplicating sections; the
            // sections are added in the order board, function-specific, inputs, outputs.
            def.Sections.Clear();
            var board = new LiveSection { Title = S("Live_Board"), Style = LiveTileStyle.Strip };
            board.Tiles.Add(new LiveTile {
                Title = () => S("Live_Function"),
                Value = () => {
                    var code = I("Funcion_Activa"); return code == null ? null : FunctionText(code.Value);
                },
                Detail = () => {
                    // The role code is turned into text under the Opt_Rol_ prefix and then placed
                    // into the Live_RoleDetail format.
                    var r = I("Rol_Activo");
                    return r == null ? null : string.Format(S("Live_RoleDetail"), Text("Opt_Rol_", r.Value));
                },
                Severity = () => LiveSeverity.Normal
            });
            board.Tiles.Add(new LiveTile {
                Title = () => S("Live_Warnings"),
                Value = () => {
                    var e = I("Config_Errores");
                    // Shows the first set warning, or the no-warnings text when the word exists
                    // but has none of the four known bits.
                    return e == null ? null : (WarningsShort(e.Value).FirstOrDefault() ?? S("Live_NoWarnings"));
                },
                // The rest of the warning bits, if several are set.
                Detail = () => {
                    var e = I("Config_Errores");
                    if (e == null) return null;
                    var all = WarningsShort(e.Value);
                    return all.Count > 1 ? string.Join(" · ", all.Skip(1)) : null;
                },
                Severity = () => {
                    var e = I("Config_Errores");
                    // Bit 0 is masked out, so a word with only 0x1 set stays Normal, while e.g.
                    // 0x3 or 0x8000 raises Alarm; any other set bit also counts, including bits
                    // WarningsShort does not name.
                    return e == null || (e.Value & ~1) == 0 ? LiveSeverity.Normal : LiveSeverity.Alarm;
                }
            });
            board.Tiles.Add(new LiveTile {
                Title = () => S("Live_Link"),
                Value = () => {
                    var f = I("Falla_Enlace");
                    return f == null ? null : (f.Value == 0 ? S("Live_LinkOk") : S("Live_LinkFault"));
                },
                Detail = () => {
                    var mode = I("Modo_Configuracion");
                    return mode != null && mode.Value != 0 ? S("Live_ConfigMode") : null;
                },
                Severity = () => {
                    var f = I("Falla_Enlace");
                    var mode = I("Modo_Configuracion");
                    // A link fault outranks configuration mode: both set gives Fault, and only the
                    // mode gives Alarm.
                    if (f != null && f.Value != 0) return LiveSeverity.Fault;
                    if (mode != null && mode.Value != 0) return LiveSeverity.Alarm;
                    return LiveSeverity.Normal;
                },
                Enabled = () => {
                    // Hidden only when the role is known and equals 0; a missing role keeps the
                    // tile shown.
                    var r = I("Rol_Activo"); return r == null || r.Value != 0;
                }
            });
            // Only reset causes 1 and 2 raise Alarm; a missing cause and every other code stay
            // Normal.
            board.Tiles.Add(new LiveTile {
                Title = () => S("Live_ResetCause"),
                Value = () => { var c = I("Causa_Reinicio"); return c == null ? null : Text("Cause_", c.Value); },
                Severity = () => { var c = I("Causa_Reinicio"); return c != null && c.Value >= 1 && c.Value <= 2 ? LiveSeverity.Alarm : LiveSeverity.Normal; }
            });
            def.Sections.Add(board);

            // Any function value other than these two adds no function-specific section, leaving
            // only the board, inputs and outputs.
            switch (function)
            {
                case MainViewModel.FUNC_GENERAL: AddGeneral(def, I, N, Seconds); break;
                case MainViewModel.FUNC_INCENDIO: AddFire(def, I, Seconds); break;
            }

            var inputs = new LiveSection { Title = S("Live_Inputs"), Style = LiveTileStyle.Pill };
            for (int reg = 0; reg < 6; reg++)
            {
                // Copies the loop variable so each lambda captures its own bit; capturing reg
                // directly would leave every tile reading the value it has after the loop ends.
                int bit = reg;
                inputs.Tiles.Add(new LiveTile {
                    Title = () => string.Format(S("Live_Input"), bit + 1),
                    Value = () => {
                        // Input tiles read bits 0 to 5 of Entradas under labels 1 to 6; a missing
                        // word gives a null value, while severity then reads Off because Bit
                        // treats missing as clear.
                        return I("Entradas") is int
                            ? (Bit("Entradas", bit) ? S("Live_Closed") : S("Live_Open"))
                            : null;
                    },
                    Severity = () => Bit("Entradas", bit) ? LiveSeverity.Normal : LiveSeverity.Off
                });
            }
            // The front-panel pushbutton, bit 6 of the inputs word.
            inputs.Tiles.Add(new LiveTile {
                Title = () => S("Live_AckButton"),
                Value = () => {
                    return I("Entradas") is int
                        ? (Bit("Entradas", 6) ? S("Live_Pressed") : S("Live_Released"))
                        : null;
                },
                Severity = () => Bit("Entradas", 6) ? LiveSeverity.Normal : LiveSeverity.Off
            });
            def.Sections.Add(inputs);

            var outputs = new LiveSection { Title = S("Live_Outputs"), Style = LiveTileStyle.Pill };
            for (int reg = 0; reg < 6; reg++)
            {
                int bit = reg;
                // LED tiles read bits 0 to 5 of the LEDs word under labels 1 to 6.
                outputs.Tiles.Add(OnOffTile(() => string.Format(S("Opt_Led"), bit + 1),
                    () => I("LEDs") is int, () => Bit("LEDs", bit)));
            }
            for (int re = 0; re < 2; re++)
            {
                int bit = re;
                // Relay tiles cover bits 0 and 1; the format receives both the 1-based number and
                // an RE0 or RE1 tag, and which of them appears depends on the Opt_Relay text.
                outputs.Tiles.Add(OnOffTile(() => string.Format(S("Opt_Relay"), bit + 1, "RE" + bit),
                    () => I("Reles") is int, () => Bit("Reles", bit)));
            }
            def.Sections.Add(outputs);
        }

        private static LiveTile OnOffTile(Func<string> title, Func<bool> has, Func<bool> on)
        {
            // Value is null when has() is false, but Severity calls only on(), so a missing word
            // shows as Off.
            return new LiveTile {
                Title = title,
                Value = () => has() ? (on() ? ChromeText.Get("On") : ChromeText.Get("Off")) : null,
                Severity = () => on() ? LiveSeverity.Normal : LiveSeverity.Off
            };
        }

        private static void AddGeneral(LiveDefinition def, Func<string, int?> I, Func<string, double?> N, Func<string, string> Seconds)
        {
            var rpm = new LiveSection { Title = S("Live_Rpm"), Style = LiveTileStyle.Large };
            // Hidden only when RPM_Habilitador is exactly 0; a missing value is not equal to 0 and
            // keeps the tile visible, and a missing overspeed status gives Normal severity.
            rpm.Tiles.Add(new LiveTile {
                Title = () => "RPM",
                Value = () => {
                    // With RPM_Habilitador equal to 2 the large value shows running or stopped
                    // instead of a number, and Detail then leaves the running state out to avoid
                    // repeating it; any other enabler value shows the formatted RPM.
                    var e = I("RPM_Habilitador");
                    if (e == 2) {
                        var on = I("Motor_En_Marcha");
                        return on == null ? null : (on.Value != 0 ? S("Live_Running") : S("Live_Stopped"));
                    }
                    return LiveValues.Fmt(N("RPM"), 0, "rpm");
                },
                Detail = () => {
                    var parts = new List<string>();
                    if (I("RPM_Habilitador") != 2) {
                        var on = I("Motor_En_Marcha");
                        if (on != null) parts.Add(on.Value != 0 ? S("Live_Running") : S("Live_Stopped"));
                    }
                    // The overspeed status joins the detail only when nonzero, as text under the
                    // Os_ prefix.
                    var os = I("Status_OS"); if (os != null && os.Value != 0) parts.Add(Text("Os_", os.Value));
                    return parts.Count == 0 ? null : string.Join(" · ", parts);
                },
                Severity = () => { var o = I("Status_OS"); return o == null ? LiveSeverity.Normal : OverspeedSeverity(o.Value); },
                Enabled = () => { var e = I("RPM_Habilitador"); return !(e == 0); }
            });
            def.Sections.Add(rpm);

            var channels = new LiveSection { Title = S("Live_Channels"), Style = LiveTileStyle.Strip };
            for (int ch = 1; ch <= 6; ch++)
            {
                int channel = ch;
                channels.Tiles.Add(new LiveTile {
                    Title = () => string.Format(S("Live_Channel"), channel),
                    Value = () => { var s = I($"C{channel}_Estado"); return s == null ? null : ChannelStateText(s.Value); },
                    Detail = () => {
                        var parts = new List<string>();
                        var input = I($"C{channel}_Entrada");
                        if (input != null) parts.Add(input.Value != 0 ? S("Live_InputClosed") : S("Live_InputOpen"));
                        var deb = I($"C{channel}_Debounce");
                        // Each timer part appears only when its value is nonzero; e.g. C2_Debounce
                        // of 15 adds the Live_Debounce text with 1.5.
                        if (deb != null && deb.Value != 0) parts.Add(string.Format(S("Live_Debounce"), Seconds($"C{channel}_Debounce")));
                        var sd = I($"C{channel}_Demora_Apagado_Restante");
                        if (sd != null && sd.Value != 0) parts.Add(string.Format(S("Live_ShutdownLeft"), Seconds($"C{channel}_Demora_Apagado_Restante")));
                        var coil = I($"C{channel}_Bobina_Restante");
                        if (coil != null && coil.Value != 0) parts.Add(string.Format(S("Live_CoilLeft"), Seconds($"C{channel}_Bobina_Restante")));
                        return parts.Count == 0 ? null : string.Join(" · ", parts);
                    },
                    Severity = () => { var s = I($"C{channel}_Estado"); return s == null ? LiveSeverity.Off : ChannelSeverity(s.Value); },
                    // Channel 6 is shown only while the RPM input is off.
                    Enabled = () => {
                        var e = I($"C{channel}_Habilitador");
                        if (e == 0) return false;
                        // Channel 6 stays shown when RPM_Habilitador is missing, and any channel
                        // whose own enabler is missing is also shown.
                        if (channel == 6) {
                            var rpmEn = I("RPM_Habilitador");
                            if (rpmEn != null) return rpmEn.Value == 0;
                        }
                        return true;
                    }
                });
            }
            def.Sections.Add(channels);
        }

        private static void AddFire(LiveDefinition def, Func<string, int?> I, Func<string, string> Seconds)
        {
            var panel = new LiveSection { Title = S("Live_Panel"), Style = LiveTileStyle.Large };
            // Panel state 0 is Normal, 1 is Fault and every other value is Alarm; a missing state
            // shows Off with a null value.
            panel.Tiles.Add(new LiveTile {
                Title = () => S("Live_Panel"),
                Value = () => { var s = I("Estado_Panel"); return s == null ? null : PanelStateText(s.Value); },
                Severity = () => { var s = I("Estado_Panel"); return s == null ? LiveSeverity.Off : (s.Value == 0 ? LiveSeverity.Normal : (s.Value == 1 ? LiveSeverity.Fault : LiveSeverity.Alarm)); }
            });
            def.Sections.Add(panel);

            var zones = new LiveSection { Title = S("Live_Zones"), Style = LiveTileStyle.Strip };
            for (int ch = 1; ch <= 6; ch++)
            {
                int zone = ch;
                zones.Tiles.Add(new LiveTile {
                    Title = () => string.Format(S("Live_Zone"), zone),
                    Value = () => { var s = I($"C{zone}_Estado"); return s == null ? null : ZoneStateText(s.Value); },
                    Detail = () => {
                        // Zone detail carries only the input and debounce parts; unlike channels,
                        // it has no shutdown or coil timers.
                        var parts = new List<string>();
                        var input = I($"C{zone}_Entrada");
                        if (input != null) parts.Add(input.Value != 0 ? S("Live_InputClosed") : S("Live_InputOpen"));
                        var deb = I($"C{zone}_Debounce");
                        if (deb != null && deb.Value != 0) parts.Add(string.Format(S("Live_Debounce"), Seconds($"C{zone}_Debounce")));
                        return parts.Count == 0 ? null : string.Join(" · ", parts);
                    },
                    Severity = () => { var s = I($"C{zone}_Estado"); return s == null ? LiveSeverity.Off : ZoneSeverity(s.Value); },
                    Enabled = () => { var e = I($"C{zone}_Habilitador"); return !(e == 0); }
                });
            }
            def.Sections.Add(zones);
        }

        private static void AddSignals(LiveDefinition def, Func<MainViewModel> vm)
        {
            string OnOff(double v) => v == 0 ? ChromeText.Get("Off") : ChromeText.Get("On");
            ConfigurationModel Config() => vm()?.CurrentConfig;
            double? N(string name) => LiveValues.Num(Config(), name);
            // Falls back to the general function when there is no view model, so the RPM signals
            // then read their values and the panel signal reads null.
            int ActiveFunction() => vm()?.ActiveFunction ?? MainViewModel.FUNC_GENERAL;

            // Group names are resolved once, in the culture current when Build runs, while signal
            // names are lambdas resolved on each call.
            string boardGroup = S("Live_Board");
            def.Signals.Add(new TrendSignal {
                Key = "Falla_Enlace", Group = boardGroup, Name = () => S("Live_Link"),
                Kind = TrendKind.Level,
                Read = () => N("Falla_Enlace"),
                Text = v => v != 0 ? S("Live_LinkFault") : S("Live_LinkOk")
            });
            // The input and relay words are plotted as raw numbers and shown as at least two hex
            // digits, e.g. 5 gives 0x05.
            def.Signals.Add(new TrendSignal {
                Key = "Entradas", Group = boardGroup, Name = () => S("Live_Inputs"),
                Kind = TrendKind.Value,
                Read = () => N("Entradas"),
                Text = v => "0x" + ((int)v).ToString("X2")
            });
            def.Signals.Add(new TrendSignal {
                Key = "Reles", Group = boardGroup, Name = () => S("Live_Relays"),
                Kind = TrendKind.Value,
                Read = () => N("Reles"),
                Text = v => "0x" + ((int)v).ToString("X2")
            });

            // Function 0 (Generador).
            string rpmGroup = S("Live_Rpm");
            // Function-specific signals read null while another function is active, so their
            // trends get no values during that time.
            def.Signals.Add(new TrendSignal {
                Key = "RPM", Group = rpmGroup, Name = () => "RPM",
                Unit = "rpm", Decimals = 0, DefaultOn = true,
                Read = () => ActiveFunction() == MainViewModel.FUNC_GENERAL ? N("RPM") : null
            });
            def.Signals.Add(new TrendSignal {
                Key = "Motor_En_Marcha", Group = rpmGroup, Name = () => S("Live_Running"),
                Kind = TrendKind.Level,
                Read = () => ActiveFunction() == MainViewModel.FUNC_GENERAL ? N("Motor_En_Marcha") : null,
                Text = v => OnOff(v)
            });
            // Status 0 uses the Rem_0 text rather than a lookup under Os_0.
            def.Signals.Add(new TrendSignal {
                Key = "Status_OS", Group = rpmGroup, Name = () => S("Live_Overspeed"),
                Kind = TrendKind.Value,
                Read = () => ActiveFunction() == MainViewModel.FUNC_GENERAL ? N("Status_OS") : null,
                Text = v => (int)v == 0 ? S("Rem_0") : Text("Os_", (int)v)
            });

            // Function 1 (Incendio).
            string panelGroup = S("Live_Panel");
            def.Signals.Add(new TrendSignal {
                Key = "Estado_Panel", Group = panelGroup, Name = () => S("Live_Panel"),
                Kind = TrendKind.Value,
                Read = () => ActiveFunction() == MainViewModel.FUNC_INCENDIO ? N("Estado_Panel") : null,
                Text = v => PanelStateText((int)v)
            });

            // One per channel / zone.
            string channelsGroup = S("Live_Channels");
            for (int ch = 1; ch <= 6; ch++)
            {
                int channel = ch;
                // Channel states are read under any function, and only the text switches: zone
                // texts under the fire function, channel texts otherwise, so the same recorded
                // number can read differently after the function changes.
                def.Signals.Add(new TrendSignal {
                    Key = $"C{channel}_Estado", Group = channelsGroup,
                    Name = () => string.Format(S("Live_Channel"), channel),
                    Kind = TrendKind.Value,
                    Read = () => N($"C{channel}_Estado"),
                    Text = v => ActiveFunction() == MainViewModel.FUNC_INCENDIO ? ZoneStateText((int)v) : ChannelStateText((int)v)
                });
            }
        }
    }
}
