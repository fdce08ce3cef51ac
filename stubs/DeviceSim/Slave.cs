// Stand-in for the field devices: the register banks of each unit and the Modbus request handler.
using Newtonsoft.Json.Linq;

namespace DeviceSim;

/// <summary>One unit's four banks and its test knobs (from the values file).</summary>
public sealed class Unit
{
    public ushort[] Holding = new ushort[65536];
    public ushort[] Input = new ushort[65536];
    public bool[] Coils = new bool[65536];
    public bool[] Discrete = new bool[65536];
    public bool Silent;
    public List<(int Fc, int? Address)> Fail = new();
    public Dictionary<int, (int Min, int Max)> Limits = new();
    /// <summary>The application's holding registers while the unit runs its bootloader (null in application mode).</summary>
    public ushort[]? AppHolding;
    /// <summary>Program flash written through the bootloader, by block address.</summary>
    public Dictionary<int, byte[]> Flash = new();

    /// <summary>Applies one unit object of the values file.</summary>
    public void Load(JObject o)
    {
        if (o["sizes"] is JObject sizes)
        {
            if (sizes["holding"] is JToken h) Array.Resize(ref Holding, Program.Num(h));
            if (sizes["input"] is JToken i) Array.Resize(ref Input, Program.Num(i));
            if (sizes["coils"] is JToken c) Array.Resize(ref Coils, Program.Num(c));
            if (sizes["discrete"] is JToken d) Array.Resize(ref Discrete, Program.Num(d));
        }
        Fill(o["holding"], Holding, t => (ushort)Program.Num(t));
        Fill(o["input"], Input, t => (ushort)Program.Num(t));
        Fill(o["coils"], Coils, Bit);
        Fill(o["discrete"], Discrete, Bit);
        foreach (var p in Entries(o["floats"]))
        {
            uint bits = BitConverter.ToUInt32(BitConverter.GetBytes((float)p.Value), 0);
            Holding[p.Key] = (ushort)bits;            // low word first
            Holding[p.Key + 1] = (ushort)(bits >> 16);
        }
        foreach (var p in Entries(o["strings"]))
        {
            string s = (string)p.Value!;
            for (int i = 0; i < s.Length; i += 2)   // first character in the low byte
                Holding[p.Key + i / 2] = (ushort)((s[i] & 0xFF) | (i + 1 < s.Length ? (s[i + 1] & 0xFF) << 8 : 0));
        }
        if (o["silent"] is JToken silent) Silent = (bool)silent;
        if (o["fail"] is JArray fail)
            foreach (var f in fail)
                Fail.Add((Program.Num(f["fc"]!), f["address"] is JToken a ? Program.Num(a) : null));
        foreach (var p in Entries(o["limits"]))
            Limits[p.Key] = (Program.Num(p.Value[0]!), Program.Num(p.Value[1]!));
    }

    private static bool Bit(JToken t) => t.Type == JTokenType.Boolean ? (bool)t : Program.Num(t) != 0;

    private static IEnumerable<KeyValuePair<int, JToken>> Entries(JToken? section)
        => section is JObject o
            ? o.Properties().Select(p => new KeyValuePair<int, JToken>(Program.Num(p.Name), p.Value))
            : Enumerable.Empty<KeyValuePair<int, JToken>>();

    private static void Fill<T>(JToken? section, T[] bank, Func<JToken, T> convert)
    {
        foreach (var p in Entries(section))
        {
            var values = p.Value as JArray ?? new JArray(p.Value);
            for (int i = 0; i < values.Count; i++) bank[p.Key + i] = convert(values[i]);
        }
    }
}

/// <summary>
/// The Modbus slave logic shared by every front end: takes a request PDU for a unit and returns the
/// reply PDU, or null when the unit does not answer. All units are served under one lock.
/// </summary>
public sealed class Slave
{
    private readonly object _lock = new();
    private readonly Dictionary<byte, Unit> _units;

    // Bootloader (protocol at the top of EvtenexConf.Core/Firmware/FirmwareUpdater.cs).
    /// <summary>FC6 of 0x55 to this holding register enters the bootloader.</summary>
    public int BootEntry = 11;
    /// <summary>Erase/write block size in bytes (HR2 of the bootloader).</summary>
    public int BootBlock = 64;
    /// <summary>Bootloader version (HR0 of the bootloader).</summary>
    public ushort BootVersion = 0x0200;
    /// <summary>SID the application reports after "run"; null keeps the old one.</summary>
    public int? BootSid;
    /// <summary>File that receives the flash image (0xFF where not written) after "run".</summary>
    public string? BootImage;

    public Slave(Dictionary<byte, Unit> units, byte firstUnit)
    {
        _units = new Dictionary<byte, Unit>(units);
        _units[252] = units[firstUnit];   // the host's automatic address
    }

    public byte[]? Handle(byte unit, byte[] pdu)
    {
        byte fc = pdu.Length > 0 ? pdu[0] : (byte)0;
        int address = pdu.Length >= 3 ? (pdu[1] << 8) | pdu[2] : -1;
        int count = pdu.Length >= 5 ? (pdu[3] << 8) | pdu[4] : -1;
        if (fc == 5 || fc == 6) count = 1;
        byte[]? reply;
        lock (_lock)
        {
            if (!_units.TryGetValue(unit, out var u) || u.Silent) reply = null;
            else if (u.AppHolding != null && fc is not (3 or 6 or 16)) reply = Error(fc, 1);
            else
            {
                reply = Process(u, fc, pdu);
                if ((reply[0] & 0x80) == 0 && u.AppHolding == null && fc == 6 && address == BootEntry && count == 1 && pdu[3] == 0 && pdu[4] == 0x55)
                    EnterBootloader(u);
                else if ((reply[0] & 0x80) == 0 && u.AppHolding != null && (fc == 6 || fc == 16) && address <= 5 && address + count > 5)
                    Execute(u);
            }
        }
        string result = reply is null ? "no reply" : (reply[0] & 0x80) != 0 ? $"exception {reply[1]:D2}" : "ok";
        Program.Log($"unit={unit} fc={fc} address={address} count={count} -> {result}");
        return reply;
    }

    private static byte[] Process(Unit u, byte fc, byte[] pdu)
    {
        if (fc is < 1 or > 6 && fc != 16) return Error(fc, 1);
        if (pdu.Length < (fc == 16 ? 6 : 5)) return Error(fc, 3);
        int address = (pdu[1] << 8) | pdu[2];
        int value = (pdu[3] << 8) | pdu[4];
        if (u.Fail.Any(f => f.Fc == fc && (f.Address is null || f.Address == address))) return Error(fc, 4);
        switch (fc)
        {
            case 1:
            case 2:
            {
                bool[] bank = fc == 1 ? u.Coils : u.Discrete;
                if (value < 1 || value > 2000) return Error(fc, 3);
                if (address + value > bank.Length) return Error(fc, 2);
                var reply = new byte[2 + (value + 7) / 8];
                reply[0] = fc; reply[1] = (byte)(reply.Length - 2);
                for (int i = 0; i < value; i++)
                    if (bank[address + i]) reply[2 + i / 8] |= (byte)(1 << (i % 8));
                return reply;
            }
            case 3:
            case 4:
            {
                ushort[] bank = fc == 3 ? u.Holding : u.Input;
                if (value < 1 || value > 125) return Error(fc, 3);
                if (address + value > bank.Length) return Error(fc, 2);
                var reply = new byte[2 + 2 * value];
                reply[0] = fc; reply[1] = (byte)(2 * value);
                for (int i = 0; i < value; i++)
                {
                    reply[2 + 2 * i] = (byte)(bank[address + i] >> 8);
                    reply[3 + 2 * i] = (byte)bank[address + i];
                }
                return reply;
            }
            case 5:
                if (value != 0xFF00 && value != 0) return Error(fc, 3);
                if (address >= u.Coils.Length) return Error(fc, 2);
                u.Coils[address] = value != 0;
                return pdu.Take(5).ToArray();
            case 6:
                if (address >= u.Holding.Length) return Error(fc, 2);
                if (!InLimits(u, address, value)) return Error(fc, 3);
                Store(u, address, (ushort)value);
                return pdu.Take(5).ToArray();
            default: // 16
            {
                if (value < 1 || value > 123 || pdu[5] != 2 * value || pdu.Length < 6 + 2 * value) return Error(fc, 3);
                if (address + value > u.Holding.Length) return Error(fc, 2);
                var values = new ushort[value];
                for (int i = 0; i < value; i++)
                {
                    values[i] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                    if (!InLimits(u, address + i, values[i])) return Error(fc, 3);
                }
                for (int i = 0; i < value; i++) Store(u, address + i, values[i]);
                return pdu.Take(5).ToArray();
            }
        }
    }

    private void EnterBootloader(Unit u)
    {
        var registers = new ushort[16 + BootBlock / 2];
        registers[0] = BootVersion;
        registers[1] = u.Holding[1];
        registers[2] = (ushort)BootBlock;
        u.AppHolding = u.Holding;
        u.Holding = registers;
        Program.Log("bootloader started");
    }

    /// <summary>Runs the command in HR5 on the block at HR3-HR4: 1 erase, 2 write buffer, 3 read into buffer, 4 run.</summary>
    private void Execute(Unit u)
    {
        ushort[] r = u.Holding;
        int address = r[3] | r[4] << 16, command = r[5];
        r[5] = 0;
        r[6] = 0;
        if (command == 4)
        {
            Run(u);
            return;
        }
        if (address % BootBlock != 0 || command < 1 || command > 3)
        {
            r[6] = 0x81;
            return;
        }
        if (command == 1) u.Flash[address] = Enumerable.Repeat((byte)0xFF, BootBlock).ToArray();
        else if (command == 2)
        {
            var block = new byte[BootBlock];
            for (int i = 0; i < BootBlock / 2; i++) { block[2 * i] = (byte)r[16 + i]; block[2 * i + 1] = (byte)(r[16 + i] >> 8); }
            u.Flash[address] = block;
        }
        else
        {
            byte[] block = u.Flash.TryGetValue(address, out var b) ? b : Enumerable.Repeat((byte)0xFF, BootBlock).ToArray();
            for (int i = 0; i < BootBlock / 2; i++) r[16 + i] = (ushort)(block[2 * i] | block[2 * i + 1] << 8);
        }
    }

    /// <summary>Back to the application with the new SID; writes the flash image file when one was named.</summary>
    private void Run(Unit u)
    {
        u.Holding = u.AppHolding!;
        u.AppHolding = null;
        u.Holding[BootEntry] = 0;
        if (BootSid is int sid) u.Holding[0] = (ushort)sid;
        if (BootImage != null)
        {
            var image = Enumerable.Repeat((byte)0xFF, u.Flash.Keys.DefaultIfEmpty(0).Max() + BootBlock).ToArray();
            foreach (var block in u.Flash) Buffer.BlockCopy(block.Value, 0, image, block.Key, BootBlock);
            File.WriteAllBytes(BootImage, image);
        }
        Program.Log($"application started, SID 0x{u.Holding[0]:X4}");
    }

    private static bool InLimits(Unit u, int address, int value)
        => !u.Limits.TryGetValue(address, out var l) || (value >= l.Min && value <= l.Max);

    /// <summary>HR0/HR1 (SID/BID) are acknowledged but never overwritten from the bus.</summary>
    private static void Store(Unit u, int address, ushort value)
    {
        if (address > 1) u.Holding[address] = value;
    }

    private static byte[] Error(byte fc, byte code) => new[] { (byte)(fc | 0x80), code };
}
