/*
 * Builds the live panel and history setup for the charger, with four tiles (charge mode, voltage,
 * current, temperature) and four trend signals. Every value is read through delegates that call
 * the supplied view-model accessor each time they run, so they always see the current
 * configuration. A missing view model or configuration gives null values rather than an error. Raw
 * numbers come from LiveValues.Num; voltage, current and temperature are divided by ten, and the
 * mode is mapped to a localized label by ModeText.
 */
using System;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using VelraFen.MainViewModelNS;

namespace VelraFen
{
    /// <summary>
    /// Panel en vivo + historial del Cargador.
    /// </summary>
    static class CargadorLive
    {
        /// <summary>Texto del modo de carga (0..4) sobre el set localizado.</summary>
        public static string ModeText(int s) => s switch
        {
            0 => Strings.Status_0,
            1 => Strings.Status_1,
            2 => Strings.Status_2,
            3 => Strings.Status_3,
            _ => Strings.Status_4,
        };

        /// <summary>
        /// The vm accessor is invoked again on every read instead of being captured once, so the
        /// definition can outlive any single view model.
        /// </summary>
        public static LiveDefinition Build(Func<MainViewModel?> vm)
        {
            ConfigurationModel? Cfg() => vm()?.CurrentConfig;
            // Valores escalados x0.1 (voltaje, corriente, temperatura).
            double? Tenths(string n) => LiveValues.Num(Cfg(), n) / 10.0;
            // Null stays null through both helpers; the int cast truncates toward zero, so a raw
            // 3.7 becomes mode 3, while Tenths turns a raw 125 into 12.5, formatted with one
            // decimal.
            int? Int(string n) => (int?)LiveValues.Num(Cfg(), n);

            // IsLive is true only when the view model exists and is both online and set to live
            // update.
            var def = new LiveDefinition
            {
                IsLive = () => vm() is { IsOnline: true, LiveUpdate: true },
                AlwaysPolled = true,  // los vivos siempre se leen (aunque no se muestren)
            };

            def.Sections.Add(new LiveSection
            {
                Title = Strings.Live_Charger,
                Style = LiveTileStyle.Standard,
                Tiles =
                {
                    new LiveTile
                    {
                        // Modes below 4 rate Ok; 4 or higher rates Warn and shows the Status_4
                        // text, and a missing mode gives no severity.
                        Title = () => Strings.Live_Mode,
                        Value = () => { var m = Int("modoDeCarga"); return m is null ? null : ModeText(m.Value); },
                        Severity = () => { var m = Int("modoDeCarga"); return m is null ? LiveSeverity.None : (m < 4 ? LiveSeverity.Ok : LiveSeverity.Warn); },
                    },
                    new LiveTile
                    {
                        Title = () => Strings.Live_Voltage,
                        Value = () => LiveValues.Fmt(Tenths("voltajeActual"), 1, "V"),
                        Severity = () => LiveSeverity.Ok,
                    },
                    new LiveTile
                    {
                        Title = () => Strings.Live_Current,
                        Value = () => LiveValues.Fmt(Tenths("corrienteActual"), 1, "A"),
                        Severity = () => LiveSeverity.Ok,
                    },
                    new LiveTile
                    {
                        Title = () => Strings.Live_Temperature,
                        Value = () => LiveValues.Fmt(Tenths("temperaturaActual"), 1, "°C"),
                        Severity = () => LiveSeverity.Ok,
                    },
                },
            });

            // ── Historial ──
            string C = Strings.Live_Charger;
            // The analogue signals reuse Tenths, so history is recorded in the same scaled units
            // the tiles display.
            def.Signals.Add(new TrendSignal
                { Key = "voltajeActual", Group = C, Name = () => Strings.Live_Voltage, Unit = "V", Read = () => Tenths("voltajeActual"), DefaultOn = true });
            def.Signals.Add(new TrendSignal
                { Key = "corrienteActual", Group = C, Name = () => Strings.Live_Current, Unit = "A", Read = () => Tenths("corrienteActual"), DefaultOn = true });
            def.Signals.Add(new TrendSignal
                { Key = "temperaturaActual", Group = C, Name = () => Strings.Live_Temperature, Unit = "°C", Read = () => Tenths("temperaturaActual"), DefaultOn = true });
            // The mode is recorded unscaled as a discrete signal; Text turns a stored value back
            // into its label through ModeText.
            def.Signals.Add(new TrendSignal
                { Key = "modoDeCarga", Group = C, Name = () => Strings.Live_Mode, Kind = TrendKind.Discrete,
                  Read = () => LiveValues.Num(Cfg(), "modoDeCarga"), Text = v => ModeText((int)v), DefaultOn = true });

            return def;
        }
    }
}
