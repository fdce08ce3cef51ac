/*
 * Draws a device's connection state entirely in OnPaint. SetDevice stores the device fields and
 * ends any busy state. SetBusy starts or stops a 500 ms timer that makes the dot flash. OnPaint
 * chooses one of three layouts (busy, offline, online) and draws the dot, a bold title, a muted
 * second line when it has text, and, only when online and not busy, an outlined chip holding the
 * detail text beside the title. The setters only store state and invalidate, so every visible
 * change happens at the next paint.
 */
namespace EvtenexConf.Core;

/// <summary>Painted connection badge: status dot, device name, SID/BID, firmware chip and status line.</summary>
public class DeviceBadge : Control
{
    private static readonly Color OnlineColor = Color.FromArgb(46, 160, 67);
    private static readonly Color OfflineColor = Color.FromArgb(150, 150, 150);
    private static readonly Color BusyColor = Color.FromArgb(230, 150, 0);

    /// <summary>
    /// Runs only while busy. Each tick flips _blinkOn and repaints, so the dot is lit 500 ms and
    /// hidden 500 ms.
    /// </summary>
    private readonly System.Windows.Forms.Timer _blink = new() { Interval = 500 };
    private bool _online, _busy, _blinkOn;
    private ushort _sid, _bid;
    private string? _name, _detail, _statusText, _busyText;

    public DeviceBadge()
    {
        // Double-buffered user painting with a full repaint on resize, because the dot position
        // and the line split both depend on Height.
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                 | ControlStyles.ResizeRedraw, true);
        _blink.Tick += (_, _) => { _blinkOn = !_blinkOn; Invalidate(); };
    }

    /// <summary>Shows the device state; ends a busy state.</summary>
    public void SetDevice(bool online, ushort sid, ushort bid, string? name, string? detail, string? statusText)
    {
        _online = online;
        _sid = sid;
        _bid = bid;
        _name = name;
        _detail = detail;
        _statusText = statusText;
        // SetBusy(false) stops the blink and invalidates, so this method needs no repaint of its
        // own.
        SetBusy(false);
    }

    /// <summary>Shows a blinking dot and <paramref name="text"/> until the next SetDevice or SetBusy(false).</summary>
    public void SetBusy(bool busy, string? text = null)
    {
        _busy = busy;
        _busyText = text;
        // Each busy state starts with the dot lit, so it shows at once instead of after the first
        // tick.
        _blinkOn = true;
        _blink.Enabled = busy;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        // While busy, the off phase paints the dot in BackColor. The outline drawn below keeps the
        // circle's edge visible during that phase.
        Color dot = _busy ? (_blinkOn ? BusyColor : BackColor) : _online ? OnlineColor : OfflineColor;
        // The 10 px dot is centred vertically; for example, Height 40 gives y0 = 15.
        int d = 10, y0 = (Height - d) / 2;
        using (var brush = new SolidBrush(dot)) g.FillEllipse(brush, 2, y0, d, d);
        if (_busy) using (var pen = new Pen(BusyColor)) g.DrawEllipse(pen, 2, y0, d, d);

        string title, line2;
        if (_busy)
        {
            title = _busyText ?? ChromeText.Get("Busy");
            line2 = "";
        }
        else if (!_online)
        {
            title = ChromeText.Get("BadgeNotConnected");
            line2 = _statusText ?? "";
        }
        else
        {
            title = _name ?? string.Format(ChromeText.Get("BadgeUnknownDevice"), _bid);
            // For example, SID 0x0701, BID 0x0401 and status "OK" give "SID 0x0701  BID 0x0401  ·
            // OK".
            line2 = $"SID 0x{_sid:X4}  BID 0x{_bid:X4}" + (string.IsNullOrEmpty(_statusText) ? "" : "  ·  " + _statusText);
        }

        const TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis
                                      | TextFormatFlags.VerticalCenter;
        // The dot spans x 2 to 12, so the text starts at x 20. Two lines split the height at half.
        int x = d + 10, half = Height / 2;
        // With no second line (busy, or offline with no status), the title takes the full height
        // and is centred.
        bool twoLines = line2.Length > 0;
        using var bold = new Font(Font, FontStyle.Bold);
        var titleRect = new Rectangle(x, 0, Width - x, twoLines ? half : Height);
        // The title is measured so the chip can sit just after it. Math.Min stops the chip from
        // passing the title area when the title is cut with an ellipsis.
        Size titleSize = TextRenderer.MeasureText(g, title, bold, titleRect.Size, flags);
        TextRenderer.DrawText(g, title, bold, titleRect, ForeColor, flags);

        if (_online && !_busy && !string.IsNullOrEmpty(_detail))
        {
            Size chipText = TextRenderer.MeasureText(g, _detail, Font, Size.Empty, TextFormatFlags.NoPrefix);
            // The chip leaves a 6 px gap after the title, is centred on the title row and is 6 px
            // wider than its text.
            var chip = new Rectangle(x + Math.Min(titleSize.Width, titleRect.Width) + 6, titleRect.Top + (titleRect.Height - chipText.Height) / 2,
                                     chipText.Width + 6, chipText.Height);
            using (var pen = new Pen(EvtenexBrand.Accent)) g.DrawRectangle(pen, chip);
            TextRenderer.DrawText(g, _detail, Font, chip, EvtenexBrand.Accent, flags | TextFormatFlags.HorizontalCenter);
        }

        if (twoLines)
            TextRenderer.DrawText(g, line2, Font, new Rectangle(x, half, Width - x, Height - half), EvtenexBrand.Muted, flags);
    }

    protected override void Dispose(bool disposing)
    {
        // The timer is not a child control or in a container, so it must be disposed here with the
        // badge.
        if (disposing) _blink.Dispose();
        base.Dispose(disposing);
    }
}
