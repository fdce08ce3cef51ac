/*
 * Runs the shell's firmware command end to end. In the first two tests, OpenAsync connects the
 * program's ModbusCommunicationService to a DeviceSim process and shows a ShellForm,
 * EnableFirmwareUpdate and SetDevice arm the shell, and a Boxes answerer types the hex path into
 * the file dialog and answers every box. Hex files are built record by record with Record and
 * written by Write into a per-instance temp folder, which Dispose deletes after resetting
 * Settings. The tests then check the simulator's flash file, the command's enabled state, its
 * tooltip and messages, and read registers over a second Modbus connection.
 */
using System.Net.Sockets;
using EvtenexConf.Core;
using EvtenexConf.Core.Firmware;
using JalneFen;
using Modbus.Device;
using Xunit;
using Settings = JalneFen.Properties.Settings;

namespace EvtenexConf.Tests;

/// <summary>
/// The firmware update that ModuleShell.EnableFirmwareUpdate adds, run from the shell's command against DeviceSim
/// with the program's ModbusCommunicationService, and the rules that refuse it.
/// </summary>
public class FirmwareUpdateTests : IDisposable
{
    /// <summary>
    /// Its only BID, 4609, is 0x1201, the BID every simulator here starts with, so this target
    /// matches the connected board; EntryRegister 0x000B is register 11, which the refusal test
    /// reads back as 0.
    /// </summary>
    static readonly FirmwareUpdateTarget K1W16 = new()
    {
        DeviceName = "K1W16", Bids = new ushort[] { 4609 }, Mcu = "PIC18F46K22", EntryRegister = 0x000B, EntryValue = 0x0055,
    };

    readonly string _dir = Path.Combine(Path.GetTempPath(), "evtenex-fw-" + Guid.NewGuid().ToString("N"));

    public FirmwareUpdateTests() => Directory.CreateDirectory(_dir);

    public void Dispose()
    {
        // OpenAsync changes IPPort, so Settings are reset for later tests; a folder that cannot be
        // deleted is ignored rather than failing the test.
        Settings.Default.Reset();
        try { Directory.Delete(_dir, true); } catch { }
    }

    [Fact]
    public void Update_FlashesTheHexImageThroughTheBootloaderAndTheDeviceComesBackWithItsNewSid()
    {
        byte[] code = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
        byte[] more = { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0xA6, 0xA7 };
        // The 0x300000 configuration word lies outside the written image and is expected to be
        // skipped and named as 0x300000–0x300001 in the confirmation box.
        string hex = Write("k1w16-v3.5.hex",
            Record(4, 0, 0x00, 0x00), Record(0, 0x0000, code),       // linear base 0: 16 bytes at 0x0000
            Record(2, 0, 0x00, 0x10), Record(0, 0x0000, more),       // segment 0x0010: 8 bytes at 0x0100
            Record(4, 0, 0x00, 0x30), Record(0, 0x0000, 0x7F, 0xFE), // linear base 0x30: configuration word at 0x300000
            Record(1, 0));
        string flash = Path.Combine(_dir, "flash.bin");
        // The simulator answers with SID 0x0345 until flashed, then with --boot-sid 0x0350, and
        // writes what it receives to the --boot-image file.
        using var sim = new DeviceSim("--bid", "0x1201", "--sid", "0x0345", "--boot-sid", "0x0350", "--boot-image", flash);
        Ui.Run(async () =>
        {
            var (form, link) = await OpenAsync(sim);
            bool flashed = false;
            // The completion callback sets flashed, which the wait below polls for up to 60
            // seconds.
            form.Shell.EnableFirmwareUpdate(link, K1W16, () => flashed = true);
            form.Shell.SetDevice(true, link.GetSID(), link.GetBID(), "K1W16", null, null);
            var button = (Button)form.Controls.Find("shellFirmware", true).Single();
            Assert.True(button.Enabled);
            // EnableFirmwareUpdate's entry is expected as the Help menu's last item.
            Assert.Equal(ChromeText.Get("FwMenu"), form.HelpMenu.DropDownItems.Cast<ToolStripItem>().Last().Text);

            using (var answers = new Boxes(DialogResult.Yes, hex))
            {
                button.PerformClick();
                await Ui.Until(() => flashed, 60);
                // Forms records the file dialog, the confirmation and the done box, but Shown
                // skips the file dialog, so Shown[0] is the confirmation and Shown[1] the result.
                Assert.Equal(3, answers.Forms.Count);
                Assert.Equal("DialogForm", answers.Forms[0].Type);
                Assert.Contains(string.Format(ChromeText.Get("FwConfirm"), "K1W16", "k1w16-v3.5.hex"), answers.Shown[0]);
                Assert.Contains(string.Format(ChromeText.Get("FwSkipped"), "0x300000–0x300001"), answers.Shown[0]);
                Assert.Contains(string.Format(ChromeText.Get("FwDone"), "SID 0x0350"), answers.Shown[1]);
            }
            Assert.True(link.GetConnectionStatus());
            Assert.Equal(0x0350, link.GetSID());
            Assert.True(button.Enabled);

            // The device holds the image: two 64-byte blocks, the gaps erased.
            byte[] image = File.ReadAllBytes(flash);
            // 0x140 bytes end the second 64-byte block at 0x13F; bytes 0x10–0xFF and 0x108–0x13F
            // are expected as erased 0xFF.
            var expected = Enumerable.Repeat((byte)0xFF, 0x140).ToArray();
            code.CopyTo(expected, 0);
            more.CopyTo(expected, 0x100);
            Assert.Equal(expected, image);
            await Close(form, link);
        });
    }

    [Fact]
    public void Update_IsRefusedForAnotherBoardAndForAHexFileWithAChecksumError()
    {
        string data = Record(0, 0x0000, 1, 2, 3, 4);
        // Replacing the last two characters with "00" breaks the data record's checksum
        // (04+00+00+00+01+02+03+04 = 0x0E, so the true one is 0xF2); that record is the file's
        // second line.
        string hex = Write("bad.hex", Record(4, 0, 0x00, 0x00), data.Substring(0, data.Length - 2) + "00", Record(1, 0));
        using var sim = new DeviceSim("--bid", "0x1201", "--sid", "0x0345");
        Ui.Run(async () =>
        {
            var (form, link) = await OpenAsync(sim);
            var button = () => (Button)form.Controls.Find("shellFirmware", true).Single();

            // A Multin firmware for the connected K1W16: the command is off, and asking anyway says why.
            form.Shell.EnableFirmwareUpdate(link, new FirmwareUpdateTarget
            {
                DeviceName = "Multin", Bids = new ushort[] { 2306 }, Mcu = "PIC18F46K22", EntryRegister = 11, EntryValue = 0x55,
            }, null);
            form.Shell.SetDevice(true, link.GetSID(), link.GetBID(), "K1W16", null, null);
            string wrongBoard = string.Format(ChromeText.Get("FwWrongBoard"), 0x1201, "Multin");
            Assert.Equal("The connected board (BID 0x1201) is not a Multin.", wrongBoard);
            Assert.False(button().Enabled);
            Assert.Equal(wrongBoard, form.Tips(button()));
            using (var answers = new Boxes(DialogResult.Yes, hex))
            {
                // The private handler is invoked by reflection because a disabled button's
                // PerformClick does not raise Click.
                Ui.Call(form.Shell, "FirmwareCommand_Click", button(), EventArgs.Empty);
                // Boxes stores "title\ntext", so the last line is the message itself; exactly one
                // box must have opened.
                Assert.Equal(new[] { wrongBoard }, answers.Shown.Select(s => s.Split('\n').Last()));
            }

            // The K1W16 firmware, but line 2 of the file has a wrong checksum.
            form.Shell.EnableFirmwareUpdate(link, K1W16, null);
            Assert.True(button().Enabled);
            using (var answers = new Boxes(DialogResult.Yes, hex))
            {
                button().PerformClick();
                // Two forms are awaited: the file dialog and the failure box.
                await Ui.Until(() => answers.Forms.Count == 2);
                string invalid = string.Format(ChromeText.Get("HexInvalid"), 2, ChromeText.Get("HexReasonChecksum"));
                Assert.Contains(string.Format(ChromeText.Get("FwFailed"), invalid), answers.Shown[0]);
            }

            // Nothing reached the device: still the application, the bootloader entry register untouched.
            Assert.True(link.GetConnectionStatus());
            // A separate Modbus TCP connection to the simulator: unit 1's registers 0 and 1 hold
            // SID and BID.
            using (var client = new TcpClient("127.0.0.1", sim.Port))
            using (var master = ModbusIpMaster.CreateIp(client))
            {
                Assert.Equal(new ushort[] { 0x0345, 0x1201 }, master.ReadHoldingRegisters(1, 0, 2));
                Assert.Equal(new ushort[] { 0 }, master.ReadHoldingRegisters(1, 11, 1));
            }
            await Close(form, link);
        });
    }

    [Fact]
    public void Update_NeedsAConnectedModbusLink()
    {
        Ui.Run(() =>
        {
            var form = new ShellForm();
            form.Show();
            // A disconnected Modbus service is refused as not connected; an MQTT service is
            // refused as not available even when the device is marked online.
            foreach (var (link, online, reason) in new (IModbusCommunicator, bool, string)[]
            {
                (new ModbusCommunicationService(), false, "FwNotConnected"),
                (new MqttCommunicationService(), true, "FwNotAvailable"),
            })
            {
                form.Shell.EnableFirmwareUpdate(link, K1W16, null);
                form.Shell.SetDevice(online, 0x0345, 0x1201, "K1W16", null, null);
                var button = (Button)form.Controls.Find("shellFirmware", true).Single();
                var item = form.HelpMenu.DropDownItems.Cast<ToolStripItem>().Last();
                Assert.False(button.Enabled);
                Assert.False(item.Enabled);
                Assert.Equal(ChromeText.Get(reason), form.Tips(button));
                Assert.Equal(ChromeText.Get(reason), item.ToolTipText);
                using var answers = new Boxes();
                // The menu item is passed as sender, so the handler is expected to give the same
                // refusal whichever control started it.
                Ui.Call(form.Shell, "FirmwareCommand_Click", item, EventArgs.Empty);
                Assert.Equal(new[] { ChromeText.Get(reason) }, answers.Shown.Select(s => s.Split('\n').Last()));
            }
            form.Close();
            form.Dispose();
        });
    }

    /// <summary>A module window reduced to the shell, and the program's Modbus link connected to the device.</summary>
    static async Task<(ShellForm Form, ModbusCommunicationService Link)> OpenAsync(DeviceSim sim)
    {
        // The port is set before the service is created and connected, so the link reaches this
        // simulator and no earlier test's settings remain.
        Settings.Default.Reset();
        Settings.Default.IPPort = sim.Port;
        var link = new ModbusCommunicationService();
        await link.ConnectAsync();
        Assert.True(link.GetConnectionStatus());
        var form = new ShellForm();
        form.Show();
        return (form, link);
    }

    static async Task Close(ShellForm form, ModbusCommunicationService link)
    {
        form.Close();
        form.Dispose();
        // The form is closed first, so the shell is gone before the link drops.
        await link.DisconnectAsync();
    }

    /// <summary>Writes the HEX lines to a file in the test folder; returns its path.</summary>
    string Write(string name, params string[] lines)
    {
        string path = Path.Combine(_dir, name);
        // CRLF line ends, including after the last record.
        File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
        return path;
    }

    /// <summary>One Intel HEX record with its checksum.</summary>
    static string Record(byte type, int address, params byte[] data)
    {
        // Layout: length, address high byte, address low byte, type, data, checksum.
        var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, type };
        bytes.AddRange(data);
        // The checksum is the two's complement of the byte sum, so all bytes add to 0 mod 256; for
        // example Record(1, 0) sums to 0x01 and gives ":00000001FF".
        bytes.Add((byte)-bytes.Sum(b => b));
        return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
    }
}

/// <summary>
/// A window with the parts a module hands to ModuleShell.Attach. Not an IConfigurationForm, so the program's
/// plugin scan of this assembly (HostTests) does not list it.
/// </summary>
sealed class ShellForm : Form
{
    public ModuleShell Shell { get; }
    public ToolStripMenuItem HelpMenu { get; } = new("Help") { Name = "helpToolStripMenuItem" };

    public ShellForm()
    {
        Size = new Size(900, 600);
        var menu = new MenuStrip();
        menu.Items.Add(new ToolStripMenuItem("File"));
        menu.Items.Add(HelpMenu);
        // A local function, so each shell button is a separate instance.
        Button Button() => new() { Size = new Size(90, 28) };
        var tabs = new TabControl();
        tabs.TabPages.Add("Configuration");
        // Only the parts ModuleShell.Attach takes are built; the shell's firmware button and menu
        // item are added to these, and the tests find them by name.
        Shell = ModuleShell.Attach(this, new ModuleShellParts
        {
            Menu = menu, Status = new StatusStrip(), Tabs = tabs,
            NewButton = Button(), OpenButton = Button(), SaveButton = Button(), AboutButton = Button(),
            FileCaption = new Label(), FileName = new Label(),
            ConnectButton = Button(), DisconnectButton = Button(), SettingsButton = Button(),
            CommandGroup = new GroupBox { Size = new Size(600, 60) }, Glyph = DeviceGlyph.Monitor,
        });
    }

    /// <summary>The tooltip the shell gave <paramref name="control"/>.</summary>
    public string Tips(Control control) => Ui.Field<ToolTip>(Shell, "_tips").GetToolTip(control);
}
