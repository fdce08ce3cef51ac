using System.Globalization;

namespace EvtenexConf.Core.Firmware;

/// <summary>
/// Intel HEX reader for firmware images: records ":LLAAAATT<data>CC", byte sum 0 mod 256. Types 00 data,
/// 01 end of file, 02 extended segment address (base = value × 16), 04 extended linear address
/// (base = value × 65536); 03 and 05 (start addresses) are ignored.
/// </summary>
internal static class IntelHex
{
    /// <summary>The data records as (absolute address, bytes), in file order.</summary>
    /// <exception cref="FormatException">A bad record: <c>HexInvalid</c> with its line number and reason.</exception>
    public static List<(int Address, byte[] Data)> Parse(string text)
    {
        var records = new List<(int, byte[])>();
        string[] lines = text.Split('\n');
        int baseAddress = 0;
        for (int n = 0; n < lines.Length; n++)
        {
            string line = lines[n].Trim();
            if (line.Length == 0) continue;
            byte[] bytes = Bytes(line) ?? throw Invalid(n, "HexReasonChars");
            if (bytes.Length < 5 || bytes.Length != bytes[0] + 5) throw Invalid(n, "HexReasonLength");
            if (bytes.Sum(b => b) % 256 != 0) throw Invalid(n, "HexReasonChecksum");
            int offset = (bytes[1] << 8) | bytes[2];
            byte[] data = bytes.Skip(4).Take(bytes[0]).ToArray();
            switch (bytes[3])
            {
                case 0: records.Add((baseAddress + offset, data)); break;
                case 1: return records;
                case 2: if (data.Length != 2) throw Invalid(n, "HexReasonLength"); baseAddress = ((data[0] << 8) | data[1]) << 4; break;
                case 4: if (data.Length != 2) throw Invalid(n, "HexReasonLength"); baseAddress = ((data[0] << 8) | data[1]) << 16; break;
            }
        }
        return records;
    }

    /// <summary>The bytes of ":hexdigits", or null when the line is not that.</summary>
    private static byte[]? Bytes(string line)
    {
        if (line[0] != ':' || line.Length % 2 == 0) return null;
        var bytes = new byte[(line.Length - 1) / 2];
        for (int i = 0; i < bytes.Length; i++)
            if (!byte.TryParse(line.Substring(1 + 2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]))
                return null;
        return bytes;
    }

    private static FormatException Invalid(int lineIndex, string reasonKey)
        => new(string.Format(ChromeText.Get("HexInvalid"), lineIndex + 1, ChromeText.Get(reasonKey)));
}
