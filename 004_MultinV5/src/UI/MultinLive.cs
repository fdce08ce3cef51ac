using System;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;
using MultinV5.MainViewModelNS;

namespace MultinV5.UI
{
	/// <summary>
	/// Live binding for the Multin V5: 4 Gensets (RPM, status and overspeed
	/// codes), 8 analog inputs and 16 digital inputs. The values are read by
	/// parameter name from the current configuration of the view model.
	/// </summary>
	internal static class MultinLive
	{
		// Channel counts.
		public const int Engines = 4, AnalogInputs = 8, DigitalInputs = 16;

		// The polled ones are the read-only parameters of the RPM, analog and
		// digital groups.
		/// <summary>Return whether the condition holds for polled.</summary>
		/// <param name="p">Input value.</param>
		/// <returns>bool.</returns>
		public static bool IsPolled(Parameter p)
			=> p.IsReadOnly && p.Category != null && (p.Category.StartsWith("RPM") || p.Category.StartsWith("Analog") || p.Category.StartsWith("Digital"));

		/// <summary>Channel text for the given severity value.</summary>
		/// <param name="s">Input value.</param>
		/// <returns>The resulting string.</returns>
		public static string ChannelText(int s) => s switch
		{
			0 => Strings.StatusNormal,          1 => Strings.StatusAlarmNACK,
			2 => Strings.StatusAlarmACK,        3 => Strings.StatusShutdownNACK,
			4 => Strings.StatusShutdownACK,     _ => Strings.StatusUnknown
		};

		/// <summary>Channel severity value.</summary>
		/// <param name="s">Input value.</param>
		/// <returns>MultinLive.LiveSeverity.</returns>
		public static LiveSeverity ChannelSeverity(int s) => s switch
		{
			0 => LiveSeverity.Ok,                 1 or 3 => LiveSeverity.Alarm,
			2 or 4 => LiveSeverity.Warning,       _ => LiveSeverity.Warning
		};

		/// <summary>Engine text for the given value.</summary>
		/// <param name="s">Input value.</param>
		/// <returns>The resulting string.</returns>
		public static string EngineText(int s) => s switch
		{
			0 => Strings.StatusRPMOff,          1 => Strings.StatusRPMStarting,
			2 => Strings.StatusRPMRunning,      3 => Strings.StatusRPMStoppingNormal,
			4 => Strings.StatusRPMStoppingAlarm, 5 => Strings.StatusRPMStoppedAlarm,
			_ => Strings.StatusUnknown
		};
		/// <summary>Engine severity value.</summary>
		/// <param name="s">Input value.</param>
		/// <returns>MultinLive.LiveSeverity.</returns>
		public static LiveSeverity EngineSeverity(int s) => s switch
		{
			0 => LiveSeverity.Unknown,            1 or 2 or 3 => LiveSeverity.Ok,
			4 or 5 => LiveSeverity.Alarm,         _ => LiveSeverity.Warning
		};

		/// <summary>Overspeed text for the given value.</summary>
		/// <param name="r">Input value.</param>
		/// <returns>The resulting string.</returns>
		public static string OverspeedText(int r) => r switch
		{
			0 => Strings.StatusRPM_OS_Normal,    1 => Strings.StatusRPM_OS_Possible,
			2 => Strings.StatusRPM_OS_NACK,      3 => Strings.StatusRPM_OS_ACK,
			_ => Strings.StatusUnknown
		};
		/// <summary>Overspeed severity value.</summary>
		/// <param name="r">Input value.</param>
		/// <returns>MultinLive.LiveSeverity.</returns>
		public static LiveSeverity OverspeedSeverity(int r) => r switch
		{
			0 => LiveSeverity.Ok,                2 => LiveSeverity.Alarm,
			_ => LiveSeverity.Warning
		};
		/// <summary>Max.</summary>
		/// <param name="a">Input value.</param>
		/// <param name="b">Input value.</param>
		/// <returns>MultinLive.LiveSeverity.</returns>
		private static LiveSeverity Max(LiveSeverity a, LiveSeverity b) => (LiveSeverity)Math.Max((int)a, (int)b);

		/// <summary>Build.</summary>
		/// <param name="vm">Input value.</param>
		/// <returns>The constructed value.</returns>
		public static LiveDefinition Build(Func<MainViewModel?> vm)
		{
			// Reads the value afresh on every call, so a tile follows the current configuration; a
			// null view model or config, or a missing parameter, gives null.
			double? Num(string name) => LiveValues.Num(vm()?.CurrentConfig, name);

			// Only an exact 0 disables the channel; any other number, including negative values,
			// counts as enabled.
			bool EnabledAt(string enableParam)
			{
				// No enable present = enabled by default (absent parameter does
				// not silently kill the channel).
				double? e = Num(enableParam);
				return e == null || e != 0;
			}

			// An absent or empty name parameter falls back to the fixed label, so a tile title is
			// never blank.
			string Name(string param, string fallback)
			{
				var n = LiveValues.Str(vm()?.CurrentConfig, param);
				return string.IsNullOrEmpty(n) ? fallback : n!;
			}

			// The callbacks built below take the view model through the delegate rather than
			// capturing it, so a config swapped later is seen without rebuilding.
			var d = new LiveDefinition
			{
				// Polls while the device is online AND live update is enabled.
				IsLive = () => vm() is var m && (m?.IsOnline ?? false) && (m?.LiveUpdate ?? false)
			};

			// ---- Gensets (Multin: RPM telemetry + the status codes)
			var eng = new LiveSection
			{
				Title = Strings.Live_Engines,
				Style = LiveTileStyle.Engine
			};
			for (int i = 0; i < Engines; i++)
			{
				// Copy of the loop variable so every closure keeps its own channel index, not the
				// final value of i.
				int idx = i;
				// The prefix is fixed per channel, e.g. idx 2 gives "RPM_Ch2_RPM",
				// "RPM_Ch2_Status" and "RPM_Ch2_Name".
				string p = $"RPM_Ch{idx}_", fallback = $"Engine_{idx}";
				// Severity is the worse of the state and overspeed codes: status 2 (Ok) with
				// overspeed 2 (Alarm) shows Alarm, and a missing code counts as Unknown.
				eng.Tiles.Add(new LiveTile
				{
					Title    = () => Name(p + "Name", fallback),
					Value    = () => LiveValues.Fmt(Num(p + "RPM"), 0, "rpm"),
					// Detail = the genset's state, plus the overspeed state when not normal.
					Detail   = () => Num(p + "Status") is { } s
						? EngineText((int)s)
						  + (Num(p + "Status_OS") is { } r && (int)r != 0
							 ? " · " + OverspeedText((int)r) : "")
						: null,
					Severity = () => Max(
						Num(p + "Status") is { } s ? EngineSeverity((int)s) : LiveSeverity.Unknown,
						Num(p + "Status_OS") is { } r ? OverspeedSeverity((int)r) : LiveSeverity.Unknown),
					Enabled  = () => EnabledAt(p + "Enabled")
				});

				// Only the first genset's RPM trace is on by default.
				d.Signals.Add(new TrendSignal
				{
					Key      = p + "RPM",
					Group    = Strings.Live_Engines,
					Name     = () => Name(p + "Name", fallback) + " · RPM",
					Unit     = "rpm",
					Decimals = 0,
					Read     = () => Num(p + "RPM"),
					DefaultOn = idx == 0
				});

				// Status code traces, shown as text via the Text callback.
				d.Signals.Add(new TrendSignal
				{
					Key   = p + "Status",
					Group = Strings.Live_Engines,
					Name  = () => Name(p + "Name", fallback) + " · " + Strings.Live_Status,
					Kind  = TrendKind.Code,
					Read  = () => Num(p + "Status"),
					Text  = v => EngineText((int)v)
				});
				// The overspeed trace is kept even though the tile hides a normal overspeed code.
				d.Signals.Add(new TrendSignal
				{
					Key   = p + "Status_OS",
					Group = Strings.Live_Engines,
					Name  = () => Name(p + "Name", fallback) + " · " + Strings.Live_Overspeed,
					Kind  = TrendKind.Code,
					Read  = () => Num(p + "Status_OS"),
					Text  = v => OverspeedText((int)v)
				});
			}
			// Sections appear in the order they are added: gensets, then analog, then digital.
			d.Sections.Add(eng);

			// ---- Configurable analog inputs
			var ai = new LiveSection
			{
				Title = Strings.Live_Analog,
				Style = LiveTileStyle.Analog
			};
			// Analog tiles show one decimal place while the trend shows two; both carry no unit.
			for (int i = 0; i < AnalogInputs; i++)
			{
				// Per-iteration copy so the closures keep their own channel.
				int idx = i;
				string p = $"AI_Ch{idx}_", fallback = $"Analog_{idx}";
				ai.Tiles.Add(new LiveTile
				{
					Title    = () => Name(p + "Name", fallback),
					// One decimal place, no unit.
					Value    = () => LiveValues.Fmt(Num(p + "Value"), 1, ""),
					Detail   = () => Num(p + "Status") is { } s
						? ChannelText((int)s) : null,
					Severity = () => Num(p + "Status") is { } s
						? ChannelSeverity((int)s) : LiveSeverity.Unknown,
					Enabled  = () => EnabledAt(p + "Enabled")
				});
				// AI Value trace, without a unit.
				d.Signals.Add(new TrendSignal
				{
					Key      = p + "Value",
					Group    = Strings.Live_Analog,
					Name     = () => Name(p + "Name", fallback),
					Decimals = 2,
					Read     = () => Num(p + "Value")
				});
				// The status trace uses the shared channel codes 0 to 4; other values read as
				// unknown text.
				d.Signals.Add(new TrendSignal
				{
					Key   = p + "Status",
					Group = Strings.Live_Analog,
					Name  = () => Name(p + "Name", fallback) + " · " + Strings.Live_Status,
					Kind  = TrendKind.Code,
					Read  = () => Num(p + "Status"),
					Text  = v => ChannelText((int)v)
				});
			}
			// Added after the genset section so it appears second.
			d.Sections.Add(ai);

			// ---- Digital inputs
			var di = new LiveSection
			{
				Title = Strings.Live_Digital,
				Style = LiveTileStyle.Digital
			};
			for (int i = 0; i < DigitalInputs; i++)
			{
				// Per-iteration copy so the closures keep their own channel.
				int idx = i;
				string p = $"DI_Ch{idx}_", fallback = $"Digital_{idx}";
				// Value comes from the raw input state ("inStatus"), while Detail and Severity
				// come from the separate alarm code ("Status").
				di.Tiles.Add(new LiveTile
				{
					Title    = () => Name(p + "Name", fallback),
					Value    = () => Num(p + "inStatus") is { } s
						? (s != 0 ? ChromeText.Get("On") : ChromeText.Get("Off")) : null,
					Detail   = () => Num(p + "Status") is { } s
						? ChannelText((int)s) : null,
					Severity = () => Num(p + "Status") is { } s
						? ChannelSeverity((int)s) : LiveSeverity.Unknown,
					Enabled  = () => EnabledAt(p + "Enabled")
				});
				// A flag trace: any nonzero sample shows as On.
				d.Signals.Add(new TrendSignal
				{
					Key   = p + "inStatus",
					Group = Strings.Live_Digital,
					Name  = () => Name(p + "Name", fallback) + " · " + Strings.Live_Input,
					Kind  = TrendKind.Flag,
					Read  = () => Num(p + "inStatus"),
					Text  = v => v != 0 ? ChromeText.Get("On") : ChromeText.Get("Off")
				});
				d.Signals.Add(new TrendSignal
				{
					Key   = p + "Status",
					Group = Strings.Live_Digital,
					Name  = () => Name(p + "Name", fallback) + " · " + Strings.Live_Status,
					Kind  = TrendKind.Code,
					Read  = () => Num(p + "Status"),
					Text  = v => ChannelText((int)v)
				});
			}
			// Added last, so digital inputs appear after the analog section.
			d.Sections.Add(di);
			return d;
		}
	}
}
