using EvtenexConf.Core;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace K1W16V3.HexFileServiceNS
{
    /// <summary>
    /// Implementación concreta de IHexFileService que maneja la lógica de 
    /// generación y parsing de archivos Intel HEX, usando los delegados 
    /// de I/O provistos por el ViewModel.
    /// </summary>
    public class HexFileService : IHexFileService
    {
        // --- Métodos de ESCRITURA (WRITE) ---

        /// <summary>
        /// Implementa la lógica de generación de contenido HEX usando un delegado para la lectura.
        /// </summary>
        public async Task<string> GenerateHexContentAsync(Func<int, Task<byte[]>> readDataBlockAsync, int totalBytes, int blockSize, int physicalStartAddress)
        {
            var hexBuilder = new StringBuilder();

            // Registro de dirección lineal extendida inicial
            hexBuilder.AppendLine(":020000040001F9");

            // Leer y convertir los datos en bloques
            for (var offset = 0; offset < totalBytes; offset += blockSize)
            {
                var data = await readDataBlockAsync(offset);
                if (data == null)
                {
                    // A null block stops generation with no partial content returned.
                    throw new System.IO.IOException("Failed to read data block from device.");
                }

                // La dirección física se calcula con el offset y la dirección de inicio del dispositivo
                // Se toma el bus de 16 bits (0xFFFF) para la generación del HEX
                var address = (physicalStartAddress + offset) & 0xFFFF;

                // Only the low 16 bits of the address are written, and only one extended-address
                // record precedes the data, so every data record is read back under that same
                // upper address.
                hexBuilder.Append(ByteArrayToIntelHexString(address, data));
            }

            // Marca de fin de archivo
            hexBuilder.AppendLine(":00000001FF");

            return hexBuilder.ToString();
        }

        // --- Métodos de LECTURA (READ) ---

        /// <summary>
        /// Parsea un string de contenido HEX y usa un delegado para escribir 
        /// cada bloque de datos (dirección, datos) en el dispositivo.
        /// </summary>
        public async Task ParseAndWriteHexContentAsync(string hexContent, Func<int, byte[], Task> writeDataBlockAsync, IProgress<int> progress)
        {
            // Splitting on both CR and LF with empty entries removed handles CRLF and LF files
            // alike.
            string[] lines = hexContent.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            progress?.Report(0);

            uint upperAddress = 0;

            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                if (string.IsNullOrWhiteSpace(line) || !line.StartsWith(":"))
                {
                    continue;
                }

                byte[] bytes;
                try
                {
                    // An odd-length string leaves a single trailing digit that Substring cannot
                    // take, which surfaces as an exception other than FormatException.
                    bytes = HexStringToByteArray(line.Trim().Substring(1));
                }
                catch (FormatException)
                {
                    throw new FormatException(string.Format(ChromeText.Get("HexInvalid"), i + 1, ChromeText.Get("HexReasonChars")));
                }

                // A record is count, two address bytes, type, count data bytes and checksum, so
                // its byte length must equal the count plus 5.
                if (bytes.Length < 5 || bytes.Length != bytes[0] + 5)
                {
                    throw new FormatException(string.Format(ChromeText.Get("HexInvalid"), i + 1, ChromeText.Get("HexReasonLength")));
                }

                // The byte sum wraps mod 256; a valid record, checksum included, sums to zero.
                byte checksum = 0;
                foreach (byte b in bytes)
                {
                    checksum += b;
                }

                if (checksum != 0)
                {
                    throw new FormatException(string.Format(ChromeText.Get("HexInvalid"), i + 1, ChromeText.Get("HexReasonChecksum")));
                }

                byte recordType = bytes[3];
                switch (recordType)
                {
                    case 0x00: // DATA
                        var offsetAddress = (uint)(bytes[1] << 8 | bytes[2]);
                        // The ELA value forms bits 16 to 31. Example: upper 0x0001 and offset
                        // 0x1234 give address 0x11234.
                        var address = (int)((upperAddress << 16) + offsetAddress);
                        var count = bytes[0];
                        var data = new byte[count];
                        Array.Copy(bytes, 4, data, 0, count);

                        // Llama al delegado para que el ViewModel maneje la escritura física
                        await writeDataBlockAsync(address, data);

                        // The fixed pause after each block spaces the writes sent to the device.
                        await Task.Delay(50); // Pausa
                        break;

                    case 0x01: // EOF
                        progress?.Report(100);
                        return;
                    case 0x04: // ELA
                        // Extended address records skip the progress report below; other unknown
                        // types fall through to it.
                        upperAddress = (uint)(bytes[4] << 8 | bytes[5]);
                        continue;
                }

                // Progress is by line index over all split lines, so skipped lines still count.
                // Example: line 5 of 20 reports 25.
                progress?.Report((i + 1) * 100 / lines.Length);
            }

            progress?.Report(100);
        }

        // --- Helpers Estáticos ---
        private static byte[] HexStringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        private static string ByteArrayToIntelHexString(int address, byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            byte checksum = 0;
            sb.AppendFormat("{0:X2}", data.Length);
            checksum += (byte)data.Length;
            sb.AppendFormat("{0:X4}", address & 0xFFFF);
            // The checksum covers the address as two bytes, high then low, matching the four hex
            // digits above.
            checksum += (byte)(address >> 8);
            checksum += (byte)(address & 0xFF);
            sb.Append("00");

            foreach (byte b in data)
            {
                sb.AppendFormat("{0:X2}", b);
                checksum += b;
            }

            // Two's complement of the byte sum, so all bytes of the record including this one add
            // to zero mod 256. Example: sum 0x1E gives 0xE2.
            checksum = (byte)(~checksum + 1);
            sb.AppendFormat("{0:X2}", checksum);

            return ":" + sb.ToString().ToUpper() + "\r\n";
        }
    }
}
