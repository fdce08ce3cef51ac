/*
 * Builds the live-monitoring definition: one card section with a tile per bank, plus a Vdc trend
 * and a status trend per bank. Everything reads parameters named Channel{n}_… from the current
 * configuration. Each reader is a lambda that resolves the view model and its CurrentConfig again
 * on every call, so the definition keeps working when the model is replaced or null.
 */
using EvtenexConf.Core.Live;

namespace VDCMon {

    /// <summary>
    /// Live-monitoring definition: one tile per bank plus a Vdc and a status trend signal per
    /// channel. Values are read only while the device is online and live update is on.
    /// </summary>
    internal static class VdcLive {

        /// <summary>
        /// Alarm status: 0 normal, 1 UV not acknowledged, 2 OV not acknowledged,
        /// 3 UV acknowledged, 4 OV acknowledged, 5 communication error.
        /// </summary>
        public static LiveSeverity Severity(int s) => s switch {
            0 => LiveSeverity.Ok,
            1 or 2 or 5 => LiveSeverity.Bad,
            _ => LiveSeverity.Warn,
        };

        /// <summary>
        /// When vm returns null, every reader yields null. The statusText argument turns a numeric
        /// alarm status into display text.
        /// </summary>
        public static LiveDefinition Build(System.Func<MainViewModel?> vm, System.Func<int, string> statusText) {
            System.Func<EvtenexConf.Core.ConfigurationModel?> model = () => vm()?.CurrentConfig;
            System.Func<string, double?> num = name => LiveValues.Num(model(), name);
            // Casting to int truncates, so 2.9 becomes 2.
            System.Func<string, int?> i32 = name => { var d = num(name); return d.HasValue ? (int)d.Value : (int?)null; };

            var def = new LiveDefinition {
                IsLive = () => { var m = vm(); return m is not null && m.IsOnline && m.LiveUpdate; },
                AlwaysPolled = true,
            };

            var banks = new LiveSection { Title = Strings.Tab_Banks, Style = LiveTileStyle.Cards };
            const int banks_count = 4;
            for (int n = 0; n < banks_count; n++) {
                // The prefix matches the stored parameter names: n=0 gives "Channel1_", so the
                // tile reads "Channel1_Vdc_Actual".
                var p = $"Channel{n + 1}_";
                var title = string.Format(Strings.Row_Bank, n + 1);
                // Enabled uses "is not 0" on a nullable double, so a missing Habilitado value
                // counts as enabled. A missing status makes the severity LiveSeverity.Off.
                banks.Tiles.Add(new LiveTile {
                    Title = () => title,
                    Value = () => LiveValues.Fmt(num(p + "Vdc_Actual"), 2, "V"),
                    Detail = () => {
                        var st = i32(p + "Status");
                        // With no status there is no detail line at all, even if a communication
                        // error count exists.
                        if (st is null) return null;
                        string text = statusText(st.Value);
                        var ce = i32(p + "Error_com");
                        // The error count is appended only when positive. Status 1 with 3 errors
                        // shows the text for status 1, then " · ", then the formatted count.
                        if (ce is > 0) text += " · " + string.Format(Strings.Live_ComErrors, ce.Value);
                        return text;
                    },
                    Severity = () => { var st = i32(p + "Status"); return st is null ? LiveSeverity.Off : Severity(st.Value); },
                    Enabled = () => num(p + "Habilitado") is not 0,
                });

                def.Signals.Add(new TrendSignal {
                    Key = p + "Vdc_Actual", Group = Strings.Tab_Banks, Name = () => title,
                    Unit = "V", Decimals = 2, Read = () => num(p + "Vdc_Actual"),
                    DefaultOn = true,
                });
                // The status trend is a State trace, and each sampled value is cast to int before
                // it goes to statusText.
                def.Signals.Add(new TrendSignal {
                    Key = p + "Status", Group = Strings.Tab_Banks, Name = () => title + " · " + Strings.Live_Status,
                    Kind = TrendKind.State, Read = () => num(p + "Status"), Text = v => statusText((int)v),
                });
            }

            def.Sections.Add(banks);
            return def;
        }
    }
}
