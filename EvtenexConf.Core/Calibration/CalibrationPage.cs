// Calibration of the speed pickups, in the plainest way its one caller, RPM V7, implies.
// The device derives each pickup's speed from its pulses, its teeth (RPM V7: Dientes, Dientes_P2) and the measuring
// mode (frequency or period). A constant error in that speed (gear, pickup) is corrected by a factor per pickup that
// the device keeps itself, outside the configuration. With the machine at a steady speed read on a reference
// tachometer, the user enters that speed and presses Calibrate; the page reads the pickup's measured speed and its
// factor and writes  factor := factor × reference / measured.
// Holding registers, pickup n = 0 or 1:
//   HR12 + n   measured speed of the pickup, rpm (RPM V7.1: RPM_P1, RPM_P2)
//   HR70 + n   its correction factor ×10000 (10000 = 1.0000). A stored value outside 5000-20000 (never calibrated,
//              erased EEPROM) counts as 10000; a new factor outside that range is refused.
namespace EvtenexConf.Core.Calibration;

/// <summary>The calibration tab of a speed-pickup device.</summary>
public static class CalibrationPage
{
    /// <summary>What the page needs from its module; every delegate is read again at each refresh.</summary>
    public class Options
    {
        /// <summary>The module's communicator (set after the page is created).</summary>
        public Func<IModbusCommunicator?> Communicator { get; set; } = () => null;
        public Func<bool> IsOnline { get; set; } = () => false;
        /// <summary>Number of speed pickups, 1 or 2.</summary>
        public Func<int> Pickups { get; set; } = () => 1;
        /// <summary>Lowest firmware SID with calibration.</summary>
        public ushort MinSid { get; set; }
        /// <summary>The same as readable text, e.g. "7.1".</summary>
        public string MinVersionText { get; set; } = "";
    }

    private const ushort SpeedRegister = 12, FactorRegister = 70;
    private const int Unity = 10000, MinFactor = 5000, MaxFactor = 20000;

    /// <summary>A new themed page titled <c>CalTabTitle</c>; the caller adds it to its tabs.</summary>
    public static TabPage CreateTab(Options options)
    {
        var page = new TabPage(ChromeText.Get("CalTabTitle")) { Name = "tabCalibration", UseVisualStyleBackColor = false };
        var state = new Label { Name = "calState", Dock = DockStyle.Top, Height = 48, Padding = new Padding(8, 8, 8, 0), UseMnemonic = false };
        var panels = new FlowLayoutPanel { Name = "calPickups", Dock = DockStyle.Fill, Padding = new Padding(4), AutoScroll = true };
        page.Controls.Add(panels);
        page.Controls.Add(state);

        void Refresh()
        {
            IModbusCommunicator? communicator = options.Communicator();
            bool online = communicator != null && options.IsOnline();
            bool ready = online && communicator!.GetSID() >= options.MinSid;
            string text = !online ? ChromeText.Get("CalOffline")
                : !ready ? string.Format(ChromeText.Get("CalNeedsFirmware"), options.MinVersionText)
                : ChromeText.Get("CalHint");
            if (state.Text != text) state.Text = text;
            int pickups = Math.Max(1, Math.Min(2, options.Pickups()));
            if (panels.Controls.Count != pickups)
            {
                panels.Controls.Clear();
                for (int n = 0; n < pickups; n++) panels.Controls.Add(PickupPanel(options, n));
            }
            if (panels.Enabled != ready) panels.Enabled = ready;
        }

        var timer = new System.Windows.Forms.Timer { Interval = 1000 };
        timer.Tick += (_, _) => Refresh();
        page.Disposed += (_, _) => { timer.Stop(); timer.Dispose(); };
        Refresh();
        timer.Start();
        EvtenexTheme.Apply(page);
        return page;
    }

    /// <summary>Reference speed, Calibrate button and result line of pickup <paramref name="n"/> (0-based).</summary>
    private static Control PickupPanel(Options options, int n)
    {
        var group = new GroupBox { Text = string.Format(ChromeText.Get("CalPickup"), n + 1), Width = 360, Height = 160 };
        var caption = new Label { Text = ChromeText.Get("CalReference"), AutoSize = true, Location = new Point(12, 28) };
        var reference = new NumericUpDown
        {
            Name = $"calReference{n + 1}", Minimum = 1, Maximum = 65535, Value = 1000, Width = 90,
            Location = new Point(190, 24),
        };
        var start = new Button { Name = $"calStart{n + 1}", Text = ChromeText.Get("CalStart"), AutoSize = true, Location = new Point(12, 56) };
        var result = new Label { Name = $"calResult{n + 1}", Location = new Point(12, 92), Size = new Size(336, 60), UseMnemonic = false };
        start.Click += async (_, _) =>
        {
            start.Enabled = false;
            result.Text = "";
            try { result.Text = await CalibrateAsync(options.Communicator(), n, (int)reference.Value); }
            finally { start.Enabled = true; }
        };
        group.Controls.AddRange(new Control[] { caption, reference, start, result });
        return group;
    }

    /// <summary>Corrects the factor of pickup <paramref name="n"/> so that it measures <paramref name="reference"/>; returns the text to show.</summary>
    private static async Task<string> CalibrateAsync(IModbusCommunicator? communicator, int n, int reference)
    {
        if (communicator == null) return ChromeText.Get("CalOffline");
        try
        {
            ushort[]? speed = await communicator.SafeMBM_ReadHoldingRegistersAsync((ushort)(SpeedRegister + n), 1, CancellationToken.None);
            ushort[]? factor = await communicator.SafeMBM_ReadHoldingRegistersAsync((ushort)(FactorRegister + n), 1, CancellationToken.None);
            if (speed == null || speed.Length < 1 || factor == null || factor.Length < 1) return ChromeText.Get("CommandFailed");
            int measured = speed[0];
            if (measured == 0) return ChromeText.Get("CalNoSpeed");
            int old = factor[0] >= MinFactor && factor[0] <= MaxFactor ? factor[0] : Unity;
            double next = Math.Round((double)old * reference / measured);
            if (next < MinFactor || next > MaxFactor) return string.Format(ChromeText.Get("CalOutOfRange"), measured, reference);
            if (!await communicator.SafeMBM_WriteSingleRegisterAsync((ushort)(FactorRegister + n), (ushort)next, CancellationToken.None))
                return ChromeText.Get("CommandFailed");
            return string.Format(ChromeText.Get("CalDone"), measured, next / Unity);
        }
        catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is OperationCanceledException)
        {
            return string.Format(ChromeText.Get("CalFailed"), ex.Message);
        }
    }
}
