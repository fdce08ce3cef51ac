/*
 * Reads ACDC alarm boards over a multidrop Modbus bus and keeps a JSON store of the four installed
 * boards and their channel names. AcdcClient fetches a board's holding registers in blocks of at
 * most 15. AcdcDecoder turns the low byte of each register into a BoardSnapshot. The client then
 * reads the input registers and the coils for the live state. AcdcSystem loads, normalizes and
 * saves the board list, always rebuilding it as boards 1 to 4, with board 4 as the motor-safety
 * board.
 */
namespace LegacyACDC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;

// =====================================================================
// 1. MAPA DE REGISTROS ACDC
// =====================================================================

public static class AcdcMap
{
    /// <summary>
    /// Both pin tables below have 15 entries, the same as this count.
    /// </summary>
    public const int ChannelCount = 15;
    /// <summary>
    /// Holding layout: registers 0–14 hold each channel's delay, 15–28 hold the bit masks and
    /// timers that vary by board kind, and 29 holds the stored address.
    /// </summary>
    public const int HoldingCount = 30;         // 2 × 15
    public const int CoilCount = 18;
    public const int BaudRate = 9600;
    /// <summary>
    /// With this limit, 30 registers take two requests (0–14 and 15–29). The safety board's 31
    /// input registers take three: 15, 15 and 1.
    /// </summary>
    public const int MaxRegistersPerRead = 15;
    /// <summary>Duración de una unidad de retardo, en segundos.</summary>
    public const double TimerUnitSeconds = 0.262144;

    public static readonly string[] InputPins =
    [
        "RE3", "RA0", "RA1", "RA2", "RA3", "RA4", "RA5",
        "RE0", "RE1", "RE2", "RA7", "RA6", "RC0", "RC1", "RC2"
    ];

    public static readonly string[] LampPins =
    [
        "RB7", "RB6", "RB5", "RB4", "RB3", "RB2", "RB1", "RB0",
        "RD7", "RD6", "RD5", "RD4", "RC4", "RD3", "RD2"
    ];

    /// <summary>
    /// Returns 2 for the safety board and 0 for process boards.
    /// </summary>
    public static int FirstInputChannel(BoardKind kind) =>
        kind == BoardKind.MotorSafety ? 2 : 0;

    /// <summary>
    /// Registros de entrada a leer; la placa de seguridad agrega el timer de
    /// desconexión.
    /// </summary>
    public static int InputRegisterCount(BoardKind kind) =>
        kind == BoardKind.MotorSafety ? HoldingCount + 1 : HoldingCount;

    /// <summary>Nombre por defecto de un canal, cuando no hay uno asignado.</summary>
    public static string DefaultName(int channel) => $"Canal {channel}";
}

/// <summary>
/// JsonOptions stores these as their names rather than numbers.
/// </summary>
public enum BoardKind { ProcessAlarm, MotorSafety }

/// <summary>Instrumento guardado en la base.</summary>
public sealed class BoardEntry
{
    public int Number { get; set; }
    public BoardKind Kind { get; set; }
    /// <summary>
    /// This is the bus address used for requests; Normalize replaces 0 with the board number.
    /// </summary>
    public byte Address { get; set; }
    public BoardSnapshot? Snapshot { get; set; }

    /// <summary>
    /// Nombre asignado al canal, o <see cref="AcdcMap.DefaultName"/>.
    /// </summary>
    public string[] ChannelNames { get; set; } = new string[AcdcMap.ChannelCount];
    /// <summary>
    /// Falls back to the default name for a blank name or an out-of-range channel. A stored "  Pump
    /// " gives "Pump", and channel 20 gives "Canal 20".
    /// </summary>
    public string DisplayName(int channel) =>
        string.IsNullOrWhiteSpace(channel >= 0 && channel < ChannelNames.Length ? ChannelNames[channel] : null)
            ? AcdcMap.DefaultName(channel)
            : ChannelNames![channel].Trim();
    /// <summary>
    /// Ignores channels outside 0–14. It grows a short array, keeping the old names, and stores
    /// null as an empty string.
    /// </summary>
    public void SetName(int channel, string? name)
    {
        if (channel < 0 || channel >= AcdcMap.ChannelCount) return;
        if (ChannelNames.Length < AcdcMap.ChannelCount) { var a = new string[AcdcMap.ChannelCount]; Array.Copy(ChannelNames, a, ChannelNames.Length); ChannelNames = a; }
        ChannelNames[channel] = (name ?? "").Trim();
    }
}

// =====================================================================
// 2. CLIENTE MULTIDROP — lee UNA placa por su dirección
// =====================================================================

public sealed class AcdcClient
{
    private readonly EvtenexConf.Core.IMultiDropCommunicator _bus;
    public AcdcClient(EvtenexConf.Core.IMultiDropCommunicator bus) => _bus = bus;

    /// <summary>
    /// Lee la configuración y, después, el estado. Si el segundo falla, la
    /// instantánea queda con <see cref="BoardSnapshot.Responded"/> en true y
    /// <see cref="BoardSnapshot.StateRead"/> en false.
    /// </summary>
    public async Task<BoardSnapshot> ReadBoardAsync(
        int boardNumber, BoardKind kind, byte address, CancellationToken token)
    {
        var snap = new BoardSnapshot { BoardNumber = boardNumber, Kind = kind, Address = address };
        try
        {
            // Any failure here, including a decode error thrown after Responded is set, ends with
            // Responded false. Cancellation is rethrown rather than recorded.
            var holding = await ReadBlocksAsync(
                (s, c) => _bus.ReadHoldingRegistersAtAsync(address, s, c, token), AcdcMap.HoldingCount, token);
            snap.Responded = true;
            AcdcDecoder.ApplyHolding(snap, holding);
            snap.ReadAtUtc = DateTime.UtcNow;
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex) { snap.Responded = false; snap.Error = Describe(ex); return snap; }

        // A failed state read keeps the decoded configuration; only Error is set, and StateRead
        // stays false.
        try { await ReadStateAsync(snap, token); }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex) { snap.Error = Describe(ex); }
        return snap;
    }

    /// <summary>
    /// Registros de entrada (estados) y coils (salidas).
    /// </summary>
    public async Task ReadStateAsync(BoardSnapshot b, CancellationToken token)
    {
        // This is 31 for the safety board, because of the extra disconnection-timer register at
        // index 30.
        var count = AcdcMap.InputRegisterCount(b.Kind);
        var input = await ReadBlocksAsync(
            (s, c) => _bus.ReadInputRegistersAtAsync(b.Address, s, c, token), count, token);
        // All 18 coils are read in one request, starting at coil 0.
        var coils = await _bus.ReadCoilsAtAsync(b.Address, 0, (ushort)AcdcMap.CoilCount, token);
        // Decoding starts only after both reads succeed, so a failed coil read leaves States and
        // Outputs unchanged.
        AcdcDecoder.ApplyInput(b, input);
        AcdcDecoder.ApplyCoils(b, coils);
        b.ReadAtUtc = DateTime.UtcNow;
        // A successful state read clears any error left by an earlier attempt.
        b.Error = null;
    }

    /// <summary>
    /// Splits a read into windows of MaxRegistersPerRead and copies each one into a single array. A
    /// block shorter than requested throws InvalidDataException, and any extra values are ignored.
    /// A total of 0 returns an empty array without reading.
    /// </summary>
    internal static async Task<ushort[]> ReadBlocksAsync(
        Func<ushort, ushort, Task<ushort[]>> read, int total, CancellationToken token)
    {
        var result = new ushort[total];
        for (var start = 0; start < total; start += AcdcMap.MaxRegistersPerRead)
        {
            token.ThrowIfCancellationRequested();
            var count = Math.Min(AcdcMap.MaxRegistersPerRead, total - start);
            var block = await read((ushort)start, (ushort)count);
            if (block == null || block.Length < count)
                throw new InvalidDataException($"Respuesta incompleta en los registros {start}..{start + count - 1}.");
            Array.Copy(block, 0, result, start, count);
        }
        return result;
    }

    /// <summary>
    /// InvalidDataException does not derive from IOException, so an incomplete-response error keeps
    /// its own message here.
    /// </summary>
    private static string Describe(Exception ex) => ex switch
    {
        EvtenexConf.Core.ModbusDeviceException dev => $"Excepción Modbus {dev.ExceptionCode} (función {dev.FunctionCode})",
        IOException => "Sin respuesta",
        _ => ex.Message
    };
}

// =====================================================================
// 3. INSTANTÁNEA DE UNA PLACA
// =====================================================================

public sealed class ChannelConfig
{
    public int Index { get; set; }
    /// <summary>Retardo en unidades de 262,144 ms.</summary>
    public int FilterUnits { get; set; }
    /// <summary>true → alarma por exceso; false → por carencia.</summary>
    public bool AlarmOnHigh { get; set; }
    public bool OnlyWithMotorRunning { get; set; }
    /// <summary>Solo placas de seguridad: desconecta el motor.</summary>
    public bool ShutsDownMotor { get; set; }
    /// <summary>Solo placas de seguridad: reduce la velocidad.</summary>
    public bool ReducesSpeed { get; set; }
    /// <summary>
    /// For example, 10 units give 2.62144 s, and the byte maximum of 255 gives 66.84672 s.
    /// </summary>
    public double FilterSeconds => FilterUnits * AcdcMap.TimerUnitSeconds;
}

public sealed class ChannelState
{
    public int Index { get; set; }
    public ChannelStatus Status { get; set; }
    /// <summary>
    /// This is the raw low byte of input register 15 + Index.
    /// </summary>
    public int TimerUnits { get; set; }
}

/// <summary>Configuración y estado leídos de una placa.</summary>
public sealed class BoardSnapshot
{
    public int BoardNumber { get; set; }
    public BoardKind Kind { get; set; }
    public byte Address { get; set; }
    /// <summary>
    /// Responded is true once the holding registers arrive. ConfigRead and StateRead are set by the
    /// decoders when they finish.
    /// </summary>
    public bool Responded { get; set; }
    public bool ConfigRead { get; set; }
    public bool StateRead { get; set; }
    public string? Error { get; set; }
    public DateTime? ReadAtUtc { get; set; }

    public ChannelConfig[] Channels { get; set; } = NewConfig();
    public ChannelState[] States { get; set; } = NewState();
    /// <summary>
    /// The address the board reports in holding register 29, kept apart from the address used to
    /// reach it.
    /// </summary>
    public int StoredAddress { get; set; }
    /// <summary>
    /// Set only for safety boards, from holding register 23.
    /// </summary>
    public int SolenoidUnits { get; set; }
    /// <summary>
    /// Set only for safety boards, from input register 30.
    /// </summary>
    public int ShutdownTimerUnits { get; set; }

    /// <summary>ALARMA GENERAL.</summary>
    public bool AlarmRelayOn => Outputs.Length > 17 && Outputs[17];
    /// <summary>Seguridad: coil 0 es la orden de desconexión del motor.</summary>
    public bool ShutdownOutputOn => Kind == BoardKind.MotorSafety && Outputs.Length > 0 && Outputs[0];
    /// <summary>Seguridad: coil 1 es la orden de reducción de velocidad.</summary>
    public bool SpeedReductionOutputOn => Kind == BoardKind.MotorSafety && Outputs.Length > 1 && Outputs[1];
    /// <summary>
    /// There are 18 coils. Index 17 drives the general alarm, and on safety boards index 0 is the
    /// shutdown order and index 1 the speed-reduction order.
    /// </summary>
    public bool[] Outputs { get; set; } = new bool[AcdcMap.CoilCount];
    /// <summary>
    /// The decoders only append to this list, so repeated reads on the same snapshot add more
    /// entries.
    /// </summary>
    public List<string> Warnings { get; set; } = [];

    /// <summary>
    /// Each channel object is created with its Index set, so the decoders can update the objects in
    /// place.
    /// </summary>
    public static ChannelConfig[] NewConfig() { var a = new ChannelConfig[AcdcMap.ChannelCount]; for (var i = 0; i < a.Length; i++) a[i] = new ChannelConfig { Index = i }; return a; }
    public static ChannelState[] NewState() { var a = new ChannelState[AcdcMap.ChannelCount]; for (var i = 0; i < a.Length; i++) a[i] = new ChannelState { Index = i }; return a; }
}
public static class AcdcDecoder
{
    private static bool Bit(int mask, int bit) => (mask & (1 << bit)) != 0;
    /// <summary>
    /// Channels 0–7 use bits 0–7 of the low mask, and channels 8–14 use bits 0–6 of the high mask.
    /// Channel 10, for example, reads bit 2 of the high mask.
    /// </summary>
    private static bool MaskBit(int lowMask, int highMask, int channel) =>
        channel >= 8 ? Bit(highMask, channel - 8) : Bit(lowMask, channel);

    public static void ApplyHolding(BoardSnapshot b, ushort[] h)
    {
        // More than 30 registers are accepted; only the first 30 are used.
        if (h.Length < AcdcMap.HoldingCount)
            throw new ArgumentException($"Se esperaban {AcdcMap.HoldingCount} registros y llegaron {h.Length}.", nameof(h));
        // An oversized value only adds a warning; its low byte is still used below.
        for (var i = 0; i < AcdcMap.HoldingCount; i++)
            if (h[i] > 0xFF) b.Warnings.Add($"Registro {i}: valor {h[i]} (la placa sólo usa un byte)");

        var safety = b.Kind == BoardKind.MotorSafety;
        var filterAlarm = h[15] & 0xFF;   // 1: alarma por exceso,  0: por carencia
        var filterWrite = h[16] & 0xFF;
        // The motor-running masks sit at 18/19 on process boards but at 21/22 on the safety board,
        // after its shutdown and reduction masks.
        var velAlarm = (safety ? h[21] : h[18]) & 0xFF;
        var velWrite = (safety ? h[22] : h[19]) & 0xFF;
        // Process boards get zero masks here. The safety test in the loop also keeps both safety
        // flags false for them.
        var shutAlarm = safety ? h[17] & 0xFF : 0;
        var shutWrite = safety ? h[18] & 0xFF : 0;
        var redAlarm = safety ? h[19] & 0xFF : 0;
        var redWrite = safety ? h[20] & 0xFF : 0;
        for (var c = 0; c < AcdcMap.ChannelCount; c++)
        {
            var ch = b.Channels[c];
            ch.Index = c;
            ch.FilterUnits = h[c] & 0xFF;
            ch.AlarmOnHigh = MaskBit(filterAlarm, filterWrite, c);
            ch.OnlyWithMotorRunning = MaskBit(velAlarm, velWrite, c);
            ch.ShutsDownMotor = safety && MaskBit(shutAlarm, shutWrite, c);
            ch.ReducesSpeed = safety && MaskBit(redAlarm, redWrite, c);
        }
        b.StoredAddress = h[29] & 0xFF;
        if (safety) b.SolenoidUnits = h[23] & 0xFF;
        b.ConfigRead = true;
    }

    public static void ApplyInput(BoardSnapshot b, ushort[] r)
    {
        if (r.Length < AcdcMap.HoldingCount)
            throw new ArgumentException($"Se esperaban al menos {AcdcMap.HoldingCount} registros y llegaron {r.Length}.", nameof(r));
        for (var c = 0; c < AcdcMap.ChannelCount; c++)
        {
            var st = b.States[c];
            st.Index = c;
            var raw = r[c] & 0xFF;
            // Codes above 5 are replaced with 0 and a warning is added; for example, a raw 7
            // becomes 0.
            if (raw > 5) { b.Warnings.Add($"Canal {c}: estado {raw} desconocido"); raw = 0; }
            st.Status = (ChannelStatus)raw;
            st.TimerUnits = r[15 + c] & 0xFF;
        }
        // The length check lets a 30-register read pass without touching ShutdownTimerUnits.
        if (b.Kind == BoardKind.MotorSafety && r.Length > 30)
            b.ShutdownTimerUnits = r[30] & 0xFF;
        b.StateRead = true;
    }

    public static void ApplyCoils(BoardSnapshot b, bool[] coils)
    {
        // Coils missing from the response read as false, and any extra coils are ignored.
        for (var i = 0; i < AcdcMap.CoilCount; i++) b.Outputs[i] = i < coils.Length && coils[i];
    }
}

public sealed class AcdcSystem
{
    /// <summary>
    /// Writes indented JSON with enums stored as names; the same options are used for loading and
    /// saving.
    /// </summary>
    public static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        Converters = { new JsonStringEnumConverter() }
    };

    public int Version { get; set; } = 1;
    public List<BoardEntry> Boards { get; set; } = [];

    /// <summary>Crea las 4 placas: tres ACDC y la de seguridad.</summary>
    public static AcdcSystem CreateDefault()
    {
        var sys = new AcdcSystem();
        // Boards 1–3 are process boards and board 4 is the safety board. Each board's address
        // equals its number.
        for (var n = 1; n <= 4; n++)
            sys.Boards.Add(new BoardEntry { Number = n, Kind = n == 4 ? BoardKind.MotorSafety : BoardKind.ProcessAlarm, Address = (byte)n });
        return sys;
    }

    /// <summary>
    /// Always leaves exactly boards 1–4, in that order. It drops entries with other numbers, keeps
    /// only the first of any duplicates, and forces each board's kind from its number. Name arrays
    /// are padded or cut to 15 entries, and null names become empty strings.
    /// </summary>
    public void Normalize()
    {
        var board = new List<BoardEntry>();
        for (var n = 1; n <= 4; n++)
        {
            var b = Boards.FirstOrDefault(x => x.Number == n) ?? new BoardEntry { Number = n, Address = (byte)n };
            b.Kind = n == 4 ? BoardKind.MotorSafety : BoardKind.ProcessAlarm;
            if (b.Address == 0) b.Address = (byte)n;
            var names = new string[AcdcMap.ChannelCount];
            for (var i = 0; i < names.Length; i++) names[i] = b.ChannelNames != null && i < b.ChannelNames.Length ? b.ChannelNames[i] ?? "" : "";
            b.ChannelNames = names;
            board.Add(b);
        }
        Boards = board;
    }

    /// <summary>
    /// Throws if the number is absent; after Normalize, numbers 1–4 are always present.
    /// </summary>
    public BoardEntry Board(int number) => Boards.First(b => b.Number == number);

    public string ToJson() => JsonSerializer.Serialize(this, JsonOptions);

    public static AcdcSystem FromJson(string json)
    {
        // JSON that is the literal null yields the default system, which is then normalized like
        // any other.
        var sys = JsonSerializer.Deserialize<AcdcSystem>(json, JsonOptions) ?? CreateDefault();
        sys.Normalize();
        return sys;
    }

    public static AcdcSystem Load(string path)
    {
        // A missing file, bad JSON, an I/O error or a denied access returns the defaults. Any
        // other exception propagates to the caller.
        try { return File.Exists(path) ? FromJson(File.ReadAllText(path)) : CreateDefault(); }
        catch (Exception ex) when (ex is JsonException or IOException or UnauthorizedAccessException) { return CreateDefault(); }
    }

    public void Save(string path)
    {
        var folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        // The JSON is written to a side file first and then moved over the target. If the write
        // fails, the existing file is left unchanged.
        var tmp = path + ".tmp";
        File.WriteAllText(tmp, ToJson());
        File.Move(tmp, path, overwrite: true);
    }

    /// <summary>%AppData%\Kalil\KConfV3\LegacyAcdc.json</summary>
    public static string DefaultPath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "Evtenex", "KConfV3", "LegacyAcdc.json");
}
