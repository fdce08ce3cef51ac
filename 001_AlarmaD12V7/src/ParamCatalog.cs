using System.Globalization;
using System.Text.RegularExpressions;
using AlarmaD12V7.DeviceCommandsNS;
using EvtenexConf.Core;

namespace AlarmaD12V7;

/// <summary>Presentation metadata for a device parameter: how it is displayed and edited.</summary>
internal sealed class ParamMeta
{
	/// <summary>
	/// Which control the editor builds: Number gives a NumericUpDown, Choice a drop-down list, and
	/// anything else a checkbox.
	/// </summary>
	public EditorKind Kind { get; init; }
	/// <summary>
	/// Min and Max are in RAW units. The editor multiplies them by Scale to get the control's
	/// range, so Tenths(20, 255) allows 2.0 to 25.5 s.
	/// </summary>
	public int Min { get; init; }
	public int Max { get; init; }
	/// <summary>Multiply the RAW integer by this before showing it (0.1 turns tenths of a second into seconds).</summary>
	public decimal Scale { get; init; } = 1;
	public int Decimals { get; init; }
	public string Unit { get; init; } = "";
	/// <summary>
	/// The list is built by a delegate, so each editor and each call to FormatValue reads the
	/// labels in the culture that is active at that moment.
	/// </summary>
	public Func<IReadOnlyList<(int Raw, string Text)>>? Options { get; init; }
	/// <summary>
	/// Used only when a raw value has no matching option. It maps the value to another raw value to
	/// select instead, or returns null for none.
	/// </summary>
	public Func<int, int?>? Fallback { get; init; }
	/// <summary>For the enable parameters: the value written when the box is ticked.</summary>
	public int OnValue { get; init; } = 1;
}

internal static class ParamCatalog
{
	public const int NUM_CHANNELS = 12;
	public const int NUM_LEDS = 12;
	public const int SOURCES_PER_LED = 3;

	/// <summary>
	/// Group 1 is the channel number and group 2 is the field name. The field name is the key into
	/// the Channel table and into the shared string keys.
	/// </summary>
	private static readonly Regex ChannelName = new(@"^C(\d+)_(.+)$", RegexOptions.Compiled);
	/// <summary>
	/// The source is a single digit, so only sources 0 to 9 match.
	/// </summary>
	private static readonly Regex LedMapName = new(@"^LED(\d+)_Canal(\d)$", RegexOptions.Compiled);

	/// <summary>
	/// A missing resource falls back to the key itself, so an untranslated entry shows its key
	/// instead of failing.
	/// </summary>
	private static string S(string key) => Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;

	private static ParamMeta Number(int min, int max, string unit = "") => new() { Kind = EditorKind.Number, Min = min, Max = max, Unit = unit };
	private static ParamMeta Tenths(int min, int max) => new() { Kind = EditorKind.Number, Min = min, Max = max, Scale = 0.1m, Decimals = 1, Unit = "s" };
	private static ParamMeta Check() => new() { Kind = EditorKind.Check };
	private static ParamMeta Choice(Func<IReadOnlyList<(int Raw, string Text)>> options, Func<int, int?>? fallback = null)
		=> new() { Kind = EditorKind.Choice, Options = options, Fallback = fallback };

	private static Func<IReadOnlyList<(int Raw, string Text)>> Keys(string prefix, params int[] values)
		=> () => values.Select(v => (v, S(prefix + v))).ToList();

	public static IReadOnlyList<(int Raw, string Text)> RelayOptions()
	{
		var list = new List<(int Raw, string Text)>();
		// Options are the raw values 0 to 2, labelled relay 1 to 3 on RA2 to RA4. For example, raw
		// 1 becomes relay 2, "RA3".
		for (var k = 0; k < 3; k++) list.Add((k, string.Format(S("Opt_Relay"), k + 1, "RA" + (k + 2))));
		// 255 is the "none" value here. It is added last, so it is also the last combo index.
		list.Add((255, S("Opt_None")));
		return list;
	}

	public static IReadOnlyList<(int Raw, string Text)> LedOptions()
	{
		var list = new List<(int Raw, string Text)>();
		for (var k = 0; k < NUM_LEDS; k++) list.Add((k, string.Format(S("Opt_Led"), k + 1)));
		list.Add((255, S("Opt_None")));
		return list;
	}

	public static IReadOnlyList<(int Raw, string Text)> RemoteSourceOptions()
	{
		// This list has a different layout: 0 is "none", 1 to 16 are digital, 101 to 108 analog,
		// and 201 to 204 RPM.
		var list = new List<(int Raw, string Text)> { (0, S("Opt_None")) };
		for (var k = 1; k <= 16; k++) list.Add((k, string.Format(S("Opt_RemDigital"), k)));
		for (var k = 1; k <= 8; k++) list.Add((100 + k, string.Format(S("Opt_RemAnalog"), k)));
		for (var k = 1; k <= 4; k++) list.Add((200 + k, string.Format(S("Opt_RemRpm"), k)));
		return list;
	}

	/// <summary>Parameter names of the per-channel and LED map families.</summary>
	public static string ChannelParam(int channel, string field) => $"C{channel}_{field}";
	public static string LedMapParam(int led, int source) => $"LED{led}_Canal{source}";

	/// <summary>Fixed parameters plus the C&lt;n&gt;_* and LED map families. Returns null for registers
	/// that are not editable here, which the caller renders read-only.</summary>
	public static ParamMeta? Get(string name)
	{
		// Fixed names are checked first, so a fixed name shadows the pattern families.
		if (General.TryGetValue(name, out var meta)) return meta;
		var match = ChannelName.Match(name);
		// A C<n>_ name whose field is not in Channel falls through and ends up read-only. The
		// channel number itself is not checked against NUM_CHANNELS.
		if (match.Success && Channel.TryGetValue(match.Groups[2].Value, out meta)) return meta;
		if (LedMapName.IsMatch(name)) return RemoteSource;
		return null;
	}

	/// <summary>String table key derived from the parameter name by pattern, so every channel shares
	/// one entry per field and every LED map parameter shares one entry.</summary>
	private static string TextKey(string name)
	{
		var match = ChannelName.Match(name);
		// "C3_Tipo" and "C12_Tipo" both become "C_Tipo".
		if (match.Success) return $"C_{match.Groups[2].Value}";
		if (LedMapName.IsMatch(name)) return "LedMap";
		return name;
	}

	public static string Label(string name) => Strings.ResourceManager.GetString("P_" + TextKey(name), Strings.Culture) ?? name;

	/// <summary>Tooltip text: a plain-language explanation of the parameter plus the register it lives
	/// at. In Spanish the model's own description is used; other languages prefer the resource table
	/// and fall back to the model's description.</summary>
	public static string Help(Parameter p)
	{
		// In Spanish the resource lookup is skipped, so the model's description is used even when
		// a Help_ entry exists.
		var text = EvtenexBrand.IsSpanish ? null : Strings.ResourceManager.GetString("Help_" + TextKey(p.Name), Strings.Culture);
		if (text == null) text = p.Description ?? "";
		return $"{Label(p.Name)} ({p.Name}, {RegisterText(p)})\n\n{text}";
	}

	public static string RegisterText(Parameter p)
		=> p.GetRegisterCount() <= 1
			? string.Format(S("RegisterSingle"), p.ModbusHoldingRegisterAddress)
			: string.Format(S("RegisterRange"), p.ModbusHoldingRegisterAddress, p.ModbusHoldingRegisterAddress + p.GetRegisterCount() - 1);

	/// <summary>Parameter NAMES are never translated, but their DISPLAY NAMES are built here from
	/// format keys so the prefixes follow the active culture.</summary>
	public static string DisplayName(string name)
	{
		var m = ChannelName.Match(name);
		if (m.Success) return $"{string.Format(S("Live_Channel"), m.Groups[1].Value)} - {Label(name)}";
		m = LedMapName.Match(name);
		if (m.Success) return $"{string.Format(S("Opt_Led"), m.Groups[1].Value)} - {string.Format(S("Col_Source"), m.Groups[2].Value)}";
		return Label(name);
	}

	/// <summary>For the parameter list and the live read, where the value is already sitting in the
	/// model and should look like the editor would show it.</summary>
	public static string FormatValue(Parameter p)
	{
		var raw = Raw(p.Value);
		// Shown for a null value or one that cannot be converted.
		if (raw is null) return "—";
		var meta = Get(p.Name);
		switch (meta?.Kind)
		{
			case null:
				// Registers with no metadata show the plain integer.
				return raw.Value.ToString(CultureInfo.CurrentCulture);
			case EditorKind.Choice:
				foreach (var (option, text) in meta.Options?.Invoke() ?? [])
					if (option == raw.Value) return $"{text} ({raw.Value})";
				// A value the list does not cover is shown raw.
				return raw.Value.ToString(CultureInfo.CurrentCulture);
			case EditorKind.Check:
				return raw.Value.ToString(CultureInfo.CurrentCulture);
			default:
				// For example, raw 25 on a Tenths field gives 2.5 and is shown as "2.5 s" in a
				// culture that uses a point.
				var shown = (decimal)raw.Value * meta.Scale;
				var formatted = shown.ToString("F" + meta.Decimals, CultureInfo.CurrentCulture);
				return string.IsNullOrEmpty(meta.Unit) ? formatted : formatted + " " + meta.Unit;
		}
	}

	/// <summary>Settings that take effect only on the next restart of the device.</summary>
	public static bool AppliesOnRestart(string name) => DeviceCommands.RestartParameters.Contains(name);

	/// <summary>Which parameters apply depends on <c>Funcion</c>.</summary>
	public static bool AppliesTo(string name, int function) => name switch
	{
		"Rol" or "ACK_Desde_Remoto" or "ACK_Hacia_Remoto" => function != DeviceCommands.FUNC_REPETIDOR,
		"Rele_Alim_Sensores" or "Rele_Alarma_General" => function == DeviceCommands.FUNC_INCENDIO,
		"LED_Prealarma" or "LED_Fijo_Motor_Detenido" => function == DeviceCommands.FUNC_GENERAL,
		_ => true,
	};

	/// <summary>The values that switching function rewrites in every dependent field.</summary>
	public static IEnumerable<(string Name, int Value)> FunctionDefaults(int function)
	{
		// Function 0 is treated as "generator" here. Functions 1 and 2 share the non-generator
		// defaults.
		var generator = function == DeviceCommands.FUNC_GENERAL;
		yield return ("Enlace_Direccion", generator ? 0x34 : 2);
		yield return ("Fuente1_Monitoreo", generator ? 0 : 1);
		yield return ("Fuente2_Monitoreo", generator ? 0 : 1);
		yield return ("Fuente_V_Max", function == DeviceCommands.FUNC_REPETIDOR ? 35 : 32);
		yield return ("ACK_Hacia_Remoto", function == DeviceCommands.FUNC_INCENDIO ? 1 : 0);
		for (var k = 1; k <= NUM_CHANNELS; k++)
			yield return (ChannelParam(k, "Demora_Alarma"), function == DeviceCommands.FUNC_INCENDIO ? 20 : 50);
	}

	public static long? Raw(object? value)
	{
		switch (value)
		{
			case null:
				return null;
			case bool b:
				return b ? 1 : 0;
			case IConvertible c:
				try
				{
					// Decimal and float values are converted with rounding, not truncated. A value
					// out of the long range, or text that is not a number, makes the conversion
					// throw, which is caught below and gives null.
					return Convert.ToInt64(c, CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{
					return null;
				}
			default:
				return null;
		}
	}

	/// <summary>
	/// The casts are unchecked, so raw values outside the type's range wrap. For example, 256
	/// becomes byte 0. Unknown types keep a long.
	/// </summary>
	public static object FromRaw(string dataType, long raw) => dataType switch
	{
		"bool" => raw != 0,
		"byte" => (byte)raw,
		"sbyte" => (sbyte)raw,
		"short" => (short)raw,
		"ushort" => (ushort)raw,
		"uint" => (uint)raw,
		"float" => (float)raw,
		_ => raw,
	};

	public static void SetRaw(Parameter? p, long raw)
	{
		if (p is not null) p.Value = FromRaw(p.DataType, raw);
	}

	// ---------------------------------------------------------------- tables

	private static readonly ParamMeta Relay = Choice(RelayOptions);
	private static readonly ParamMeta Led = Choice(LedOptions);

	/// <summary>
	/// Ranges are in raw device units. Tenths entries are tenths of a second.
	/// </summary>
	private static readonly Dictionary<string, ParamMeta> General = new()
	{
		["Funcion"] = Choice(Keys("Opt_Func_", 0, 1, 2)),
		["Rol"] = Choice(Keys("Opt_Rol_", 0, 1, 2, 3, 4)),
		["MBS_Address"] = Number(1, 247),
		["BaudRate"] = Choice(() => [(9600, "9600"), (19200, "19200"), (38400, "38400")]),
		["Enlace_Direccion"] = Number(1, 247),
		["Enlace_Periodo"] = Tenths(1, 255),
		["Enlace_Timeout"] = Tenths(20, 255),
		["Indicar_Falla_Enlace"] = Choice(Keys("Opt_LinkFault_", 0, 1, 2)),
		["ACK_Desde_Remoto"] = Check(),
		["ACK_Hacia_Remoto"] = Check(),
		["Rele_Alarma"] = Relay,
		["Rele_Alim_Sensores"] = Relay,
		["Rele_Alarma_General"] = Relay,
		["Fuente1_Monitoreo"] = Check(),
		["Fuente2_Monitoreo"] = Check(),
		["Fuente_V_Min"] = Number(5, 54, "V"),
		["Fuente_V_Max"] = Number(6, 55, "V"),
		["Fuente_Activa_Alarma"] = Check(),
		["LED_Prealarma"] = Check(),
		["LED_Fijo_Motor_Detenido"] = Check(),
		["Tiempo_Alarma_General"] = Number(0, 255, "s"),
		["Tiempo_Muestra_Alarma"] = Number(1, 255, "s"),
		["Tiempo_Off_Sensor"] = Number(1, 255, "s"),
		["Tiempo_Ignorar_Sensores"] = Number(1, 255, "s"),
		["Intentos_Rearmado"] = Number(1, 10),
		["Tiempo_Entre_Rearme"] = Number(0, 65535, "min"),
		["Leer_Digitales"] = Check(),
		["Reg_Inicio_Digitales"] = Number(0, 65500),
		["Leer_Analogicos"] = Check(),
		["Reg_Inicio_Analogicos"] = Number(0, 65500),
		["Leer_RPM"] = Check(),
		["Reg_Inicio_RPM"] = Number(0, 65500),
		["RPM_Habilitador"] = Choice(Keys("Opt_RpmHab_", 0, 1, 2)),
		["SP1_RPM"] = Number(0, 20000, "RPM"),
		["SP1_Delay"] = Tenths(0, 255),
		["SP2_RPM"] = Number(0, 20000, "RPM"),
		["SP2_Delay"] = Tenths(0, 255),
		["SP2_LED"] = Led,
		["Rele_Alarma_RPM"] = Relay,
		["Rele_Apagado_RPM"] = Relay,
		["Pulsos_Por_Vuelta"] = Number(1, 60),
		["SP2_Tiempo_Rele"] = Tenths(0, 255),
		["Max_RPM"] = Number(100, 20000, "RPM"),
		["Digital_Marcha"] = Choice(Keys("Opt_Marcha_", 0, 1)),
	};

	public static readonly string[] ChannelFields =
		["Habilitador", "LED", "Tipo", "Demora_Alarma", "Rele_Alarma", "Rele_Apagado", "Demora_Apagado", "Tiempo_Bobina", "Nivel"];

	private static readonly Dictionary<string, ParamMeta> Channel = new()
	{
		// Values 2..4 are shown as 1.
		["Habilitador"] = Choice(Keys("Opt_Hab_", 0, 1, 5), v => v is >= 2 and <= 4 ? 1 : null),
		["LED"] = Led,
		["Tipo"] = Choice(Keys("Opt_Tipo_", 0, 1)),
		["Demora_Alarma"] = Tenths(0, 255),
		["Rele_Alarma"] = Relay,
		["Rele_Apagado"] = Relay,
		["Demora_Apagado"] = Tenths(0, 255),
		["Tiempo_Bobina"] = Tenths(0, 255),
		["Nivel"] = Choice(Keys("Opt_Nivel_", 0, 1, 2)),
	};

	/// <summary>
	/// Ticking the box writes 5 instead of 1. Any non-zero value reads as ticked.
	/// </summary>
	public static readonly ParamMeta ZoneEnabled = new() { Kind = EditorKind.Check, OnValue = 5 };
	public static readonly ParamMeta ZoneDelay = Tenths(1, 255);

	public static readonly ParamMeta RemoteSource = Choice(RemoteSourceOptions);
}
