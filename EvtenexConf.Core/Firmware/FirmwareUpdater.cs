// Bootloader protocol (to be confirmed against the real bootloader).
// Entry: the application gets FC6 EntryRegister <- EntryValue through the module's communicator (it may reset
// before it answers). The bootloader then answers Modbus (RTU on the serial port, or TCP through the gateway)
// at the same unit address, with these holding registers:
//   HR0      bootloader version ("SID", compared with MinimumBootloaderSid)
//   HR1      BID
//   HR2      block size in bytes (erase and write unit; must equal the MCU table's)
//   HR3-HR4  byte address of the block for the next command, low word first
//   HR5      command: 1 erase block, 2 write buffer to block, 3 read block into buffer, 4 start application
//   HR6      status: 0 ready, 1 busy, >= 0x80 error
//   HR16...  data buffer, block size bytes, two per register, low byte first (FC16 to fill, FC3 to read back)
// One command = one FC16 of HR3-HR5 (address and command together; the bootloader acts on the write of HR5),
// then FC3 of HR6 until it is not busy. Session: read HR0-HR6; erase every block of the image; per block fill the
// buffer and write; per block read back and compare; command 4 (no status poll: the application starts, and
// answers with its new SID in HR0 and the same BID in HR1).
using System.IO.Ports;
using System.Net.Sockets;
using Modbus;
using Modbus.Device;

namespace EvtenexConf.Core.Firmware;

/// <summary>The firmware update that <see cref="ModuleShell.EnableFirmwareUpdate"/> starts.</summary>
internal sealed class FirmwareUpdater
{
    /// <summary>Program-flash range [Start, End) and erase/write block size per microcontroller.</summary>
    private static readonly Dictionary<string, (int Start, int End, int Block)> Mcus = new(StringComparer.OrdinalIgnoreCase)
    {
        ["PIC18F46K22"] = (0x0000, 0x10000, 64),
        ["PIC18F66K40"] = (0x0000, 0x10000, 128),
    };

    private const ushort RegIdentity = 0, RegAddress = 3, RegStatus = 6, RegBuffer = 16;
    private const ushort CmdErase = 1, CmdWrite = 2, CmdRead = 3, CmdRun = 4;

    private readonly Form _owner;
    private readonly ModuleShell _shell;
    private readonly IModbusCommunicator _communicator;
    private readonly FirmwareUpdateTarget _target;
    private readonly Action? _onFlashed;
    private bool _linkFreed;

    public FirmwareUpdater(Form owner, ModuleShell shell, IModbusCommunicator communicator, FirmwareUpdateTarget target, Action? onFlashed)
    {
        _owner = owner;
        _shell = shell;
        _communicator = communicator;
        _target = target;
        _onFlashed = onFlashed;
    }

    /// <summary>Why the update cannot start now, or null when it can.</summary>
    public static string? Refusal(IModbusCommunicator communicator, FirmwareUpdateTarget target, bool online, ushort bid)
    {
        if (communicator is not IFirmwareLinkProvider) return ChromeText.Get("FwNotAvailable");
        if (!online) return ChromeText.Get("FwNotConnected");
        if (!target.Bids.Contains(bid)) return string.Format(ChromeText.Get("FwWrongBoard"), bid, target.DeviceName);
        return null;
    }

    public async Task RunAsync()
    {
        string title = ChromeText.Get("FwTitle");
        string? refusal = Refusal(_communicator, _target, _communicator.GetConnectionStatus(), _communicator.GetBID());
        if (refusal != null)
        {
            MessageBox.Show(_owner, refusal, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        if (!Mcus.TryGetValue(_target.Mcu, out var mcu))
        {
            Fail(string.Format(ChromeText.Get("FwUnknownMcu"), _target.Mcu));
            return;
        }

        string path;
        using (var dialog = new OpenFileDialog { Filter = ChromeText.Get("FwHexFilter"), Title = title })
        {
            if (dialog.ShowDialog(_owner) != DialogResult.OK) return;
            path = dialog.FileName;
        }
        SortedDictionary<int, byte[]> image;
        var skipped = new List<string>();
        try
        {
            image = BuildImage(File.ReadAllText(path), mcu, skipped);
        }
        catch (Exception ex) when (ex is FormatException || ex is IOException || ex is UnauthorizedAccessException)
        {
            Fail(ex.Message);
            return;
        }
        if (image.Count == 0)
        {
            Fail(ChromeText.Get("FwNoData"));
            return;
        }
        string question = string.Format(ChromeText.Get("FwConfirm"), _target.DeviceName, Path.GetFileName(path));
        if (skipped.Count > 0) question += "\n\n" + string.Format(ChromeText.Get("FwSkipped"), string.Join(", ", skipped));
        if (MessageBox.Show(_owner, question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

        _shell.SetBusy(true, title);
        try
        {
            Exception? error = null;
            ushort sid = 0;
            using (var progress = new ProgressDialog(title))
            {
                progress.Shown += async (_, _) =>
                {
                    try { sid = await FlashAsync(image, mcu.Block, progress); }
                    catch (Exception ex) { error = ex; }
                    progress.Finish();
                };
                progress.ShowDialog(_owner);
            }
            if (error != null)
            {
                if (_linkFreed && !_communicator.GetConnectionStatus())
                    try { await _communicator.ConnectAsync(); } catch { }
                Fail(error.Message);
                return;
            }
            MessageBox.Show(_owner, string.Format(ChromeText.Get("FwDone"), $"SID 0x{sid:X4}"), title,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            _onFlashed?.Invoke();
        }
        finally
        {
            _shell.SetBusy(false);
        }
    }

    private void Fail(string reason)
        => MessageBox.Show(_owner, string.Format(ChromeText.Get("FwFailed"), reason), ChromeText.Get("FwTitle"),
            MessageBoxButtons.OK, MessageBoxIcon.Error);

    /// <summary>
    /// The HEX file's program-flash bytes as whole blocks (gaps 0xFF), keyed by block address; data outside the
    /// flash range (configuration words, ID locations, EEPROM) goes to <paramref name="skipped"/> as address ranges.
    /// </summary>
    private static SortedDictionary<int, byte[]> BuildImage(string hex, (int Start, int End, int Block) mcu, List<string> skipped)
    {
        var image = new SortedDictionary<int, byte[]>();
        foreach ((int address, byte[] data) in IntelHex.Parse(hex))
        {
            int outside = 0;
            for (int i = 0; i < data.Length; i++)
            {
                int a = address + i;
                if (a < mcu.Start || a >= mcu.End) { outside++; continue; }
                int blockAddress = a - a % mcu.Block;
                if (!image.TryGetValue(blockAddress, out byte[]? block))
                    image[blockAddress] = block = Enumerable.Repeat((byte)0xFF, mcu.Block).ToArray();
                block[a - blockAddress] = data[i];
            }
            if (outside > 0) skipped.Add($"0x{address:X6}–0x{address + data.Length - 1:X6}");
        }
        return image;
    }

    /// <summary>The bootloader session behind the progress dialog; returns the SID the application reports afterwards.</summary>
    private async Task<ushort> FlashAsync(SortedDictionary<int, byte[]> image, int blockSize, ProgressDialog progress)
    {
        progress.Report(ChromeText.Get("FwEntering"), 0);
        bool entered;
        try
        {
            entered = await _communicator.SafeMBM_WriteSingleRegisterAsync(_target.EntryRegister, _target.EntryValue, CancellationToken.None);
        }
        catch (IOException ex) when (ex is not ModbusDeviceException)
        {
            entered = true; // the device may reset before it answers (an exception reply is a refusal, though)
        }
        if (!entered) throw new IOException(ChromeText.Get("FwNotConnected"));
        await _communicator.DisconnectAsync();
        _linkFreed = true;

        FirmwareLink link = ((IFirmwareLinkProvider)_communicator).GetFirmwareLink();
        byte unit = link.SlaveAddress;
        using (IModbusMaster master = await OpenAsync(link))
        {
            ushort[] id = await IdentifyAsync(master, unit);
            if (!_target.Bids.Contains(id[1]))
                throw new IOException(string.Format(ChromeText.Get("FwWrongBoard"), id[1], _target.DeviceName));
            if (id[0] < _target.MinimumBootloaderSid)
                throw new IOException(string.Format(ChromeText.Get("FwBootloaderTooOld"), id[0], _target.MinimumBootloaderSid));
            if (id[2] != blockSize) throw new IOException(ChromeText.Get("FwNotBootloader"));

            progress.Report(ChromeText.Get("FwErasing"), 0);
            foreach (int address in image.Keys) await CommandAsync(master, unit, CmdErase, address);
            int done = 0;
            foreach (var block in image)
            {
                progress.Report(string.Format(ChromeText.Get("FwWriting"), done * 100 / image.Count), done * 100 / image.Count);
                await master.WriteMultipleRegistersAsync(unit, RegBuffer, ToRegisters(block.Value));
                await CommandAsync(master, unit, CmdWrite, block.Key);
                done++;
            }
            progress.Report(ChromeText.Get("FwVerifying"), 100);
            foreach (var block in image)
            {
                await CommandAsync(master, unit, CmdRead, block.Key);
                ushort[] back = await master.ReadHoldingRegistersAsync(unit, RegBuffer, (ushort)(blockSize / 2));
                if (!back.SequenceEqual(ToRegisters(block.Value)))
                    throw new IOException(string.Format(ChromeText.Get("FwVerifyFailed"), block.Key));
            }
            progress.Report(ChromeText.Get("FwRestarting"), 100);
            try { await master.WriteMultipleRegistersAsync(unit, RegAddress, new ushort[] { 0, 0, CmdRun }); }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException) { } // it may start before it answers
        }

        // Back to the application through the module's own communicator.
        for (var end = DateTime.UtcNow.AddSeconds(15); !_communicator.GetConnectionStatus();)
        {
            if (DateTime.UtcNow > end) throw new IOException(ChromeText.Get("FwNoReturn"));
            await Task.Delay(1000);
            try { await _communicator.ConnectAsync(); } catch { }
        }
        return _communicator.GetSID();
    }

    /// <summary>Opens the link described by the host: TCP to the gateway or the serial port at 8N1.</summary>
    private static async Task<IModbusMaster> OpenAsync(FirmwareLink link)
    {
        IModbusMaster master;
        if (link.UseTcp)
        {
            var client = new TcpClient { NoDelay = true };
            try
            {
                Task connect = client.ConnectAsync(link.IpAddress, link.IpPort);
                if (await Task.WhenAny(connect, Task.Delay(5000)) != connect) throw new TimeoutException();
                await connect;
            }
            catch
            {
                client.Close();
                throw;
            }
            master = ModbusIpMaster.CreateIp(client);
            master.Transport.Retries = 1;
            master.Transport.ReadTimeout = master.Transport.WriteTimeout = 3000;
        }
        else
        {
            var port = new SerialPort(link.ComPort, link.BaudRate, Parity.None, 8, StopBits.One);
            port.Open();
            master = ModbusSerialMaster.CreateRtu(port);
            master.Transport.ReadTimeout = master.Transport.WriteTimeout = 1500;
        }
        return master;
    }

    /// <summary>HR0-HR6 of the bootloader, asked for about 5 s while the device restarts into it.</summary>
    private static async Task<ushort[]> IdentifyAsync(IModbusMaster master, byte unit)
    {
        for (var end = DateTime.UtcNow.AddSeconds(5); ; await Task.Delay(500))
        {
            try { return await master.ReadHoldingRegistersAsync(unit, RegIdentity, 7); }
            catch (Exception ex) when ((ex is IOException || ex is TimeoutException || ex is SlaveException) && DateTime.UtcNow < end) { }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is SlaveException)
            {
                throw new IOException(ChromeText.Get("FwNotBootloader"), ex);
            }
        }
    }

    /// <summary>Sends a block command (address and command in one write) and waits until the bootloader is ready.</summary>
    private static async Task CommandAsync(IModbusMaster master, byte unit, ushort command, int address)
    {
        await master.WriteMultipleRegistersAsync(unit, RegAddress, new[] { (ushort)address, (ushort)(address >> 16), command });
        for (var end = DateTime.UtcNow.AddSeconds(5); ; await Task.Delay(20))
        {
            ushort status = (await master.ReadHoldingRegistersAsync(unit, RegStatus, 1))[0];
            if (status == 0) return;
            if (status >= 0x80 || DateTime.UtcNow > end)
                throw new IOException(string.Format(ChromeText.Get("FwBootloaderError"), status, address));
        }
    }

    /// <summary>Two bytes per register, the lower address in the low byte.</summary>
    private static ushort[] ToRegisters(byte[] block)
    {
        var registers = new ushort[block.Length / 2];
        for (int i = 0; i < registers.Length; i++) registers[i] = (ushort)(block[2 * i] | block[2 * i + 1] << 8);
        return registers;
    }

    /// <summary>The modal progress window of the update; it cannot be closed until <see cref="Finish"/>.</summary>
    private sealed class ProgressDialog : Form
    {
        private readonly Label _text = new() { Dock = DockStyle.Top, Height = 32, TextAlign = ContentAlignment.MiddleLeft, UseMnemonic = false };
        private readonly ProgressBar _bar = new() { Dock = DockStyle.Top, Height = 20 };
        private bool _finished;

        public ProgressDialog(string title)
        {
            Name = "firmwareProgress";
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 76);
            Padding = new Padding(12);
            Controls.Add(_bar);
            Controls.Add(_text);
            EvtenexTheme.Apply(this);
        }

        public void Report(string text, int percent)
        {
            _text.Text = text;
            _bar.Value = Math.Max(0, Math.Min(100, percent));
        }

        public void Finish()
        {
            _finished = true;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_finished) e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
