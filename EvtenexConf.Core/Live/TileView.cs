/*
 * Custom-painted WinForms control that shows one live value as a tile in one of three layouts: a
 * Standard card, a smaller Compact card, or a Buttons row with a round lamp. Callers push state
 * through SetState, which stores it and mirrors it into Text and the accessible properties. It
 * requests a repaint only when something changed, and OnPaint then draws everything from those
 * fields and the current theme. SizeOf gives the fixed size each layout is drawn for; dimming
 * greys the text and fades the severity colour to grey.
 */
namespace EvtenexConf.Core.Live;

/// <summary>
/// One painted live tile. <see cref="Control.Text"/> holds the value text and <see cref="Control.AccessibleName"/>
/// the title, so what the tile shows can also be read from code.
/// </summary>
internal sealed class TileView : Control
{
    /// <summary>
    /// These fonts are shared by every tile and created once from the default font's family.
    /// </summary>
    private static readonly Font SmallFont = new(Control.DefaultFont.FontFamily, 8f);
    private static readonly Font CardFont = new(Control.DefaultFont.FontFamily, 15f, FontStyle.Bold);
    private static readonly Font CompactFont = new(Control.DefaultFont.FontFamily, 10.5f, FontStyle.Bold);
    private static readonly Font LampFont = new(Control.DefaultFont.FontFamily, 8.5f, FontStyle.Bold);

    private readonly LiveTileStyle _style;
    /// <summary>
    /// A new tile shows a dimmed dash until its first SetState.
    /// </summary>
    private string _title = "", _value = "—";
    private string? _detail;
    private LiveSeverity _severity;
    private bool _dim = true;

    public TileView(LiveTileStyle style)
    {
        _style = style;
        // The control paints its own background in OnPaint, buffered to avoid flicker.
        // ResizeRedraw repaints it whole on resize, because every position is derived from Width
        // and Height.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
            | ControlStyles.ResizeRedraw, true);
        Text = _value;
    }

    /// <summary>Severity last read (not coloured while dimmed).</summary>
    public LiveSeverity Severity => _severity;

    /// <summary>Drawn dimmed (tile disabled or values not live).</summary>
    public bool Dimmed => _dim;

    /// <summary>Second line, or <c>null</c>.</summary>
    public string? Detail => _detail;

    /// <summary>
    /// Standard and any other style fall to the 220 by 88 card.
    /// </summary>
    public static Size SizeOf(LiveTileStyle style) => style switch
    {
        LiveTileStyle.Compact => new Size(170, 62),
        LiveTileStyle.Buttons => new Size(170, 40),
        _ => new Size(220, 88),
    };

    public static Color SeverityColor(LiveSeverity severity) => severity switch
    {
        LiveSeverity.Normal => Color.FromArgb(46, 160, 67),
        LiveSeverity.Warn => Color.FromArgb(230, 160, 0),
        LiveSeverity.Alarm => Color.FromArgb(215, 45, 45),
        LiveSeverity.Fault => Color.FromArgb(125, 0, 0),
        _ => Color.FromArgb(150, 150, 150),
    };

    public void SetState(string title, string? value, string? detail, LiveSeverity severity, bool dim)
    {
        // A null value is stored as a dash, so the comparison below treats null and "—" as the
        // same state.
        value ??= "—";
        // Returning early skips the repaint when a refresh repeats the current state.
        if (title == _title && value == _value && detail == _detail && severity == _severity && dim == _dim) return;
        _title = title;
        _value = value;
        _detail = detail;
        _severity = severity;
        _dim = dim;
        Text = value;
        AccessibleName = title;
        AccessibleDescription = detail;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        // The theme is read on every paint, so a theme change shows on each tile's next repaint.
        bool dark = EvtenexTheme.IsDark;
        Color back = dark ? Color.FromArgb(45, 45, 48) : Color.White;
        Color border = dark ? Color.FromArgb(75, 75, 80) : Color.FromArgb(210, 210, 210);
        Color muted = EvtenexBrand.Muted;
        Color text = _dim ? muted : EvtenexBrand.Text;
        // While dimmed the severity is ignored, and the Off grey at alpha 110 of 255 is drawn
        // instead.
        Color mark = SeverityColor(_dim ? LiveSeverity.Off : _severity);
        if (_dim) mark = Color.FromArgb(110, mark);
        var flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;

        using (var b = new SolidBrush(Parent?.BackColor ?? back)) g.FillRectangle(b, ClientRectangle);
        // The box is one pixel smaller, so the border's right and bottom edges fall inside the
        // control.
        var box = new Rectangle(0, 0, Width - 1, Height - 1);
        using (var b = new SolidBrush(back)) g.FillRectangle(b, box);
        using (var p = new Pen(border)) g.DrawRectangle(p, box);

        if (_style == LiveTileStyle.Buttons)
        {
            // The 16 px lamp is centred vertically, e.g. y = 12 for the 40 px Buttons height.
            int d = 16, y = (Height - d) / 2;
            using (var b = new SolidBrush(mark)) g.FillEllipse(b, 8, y, d, d);
            using (var p = new Pen(border)) g.DrawEllipse(p, 8, y, d, d);
            TextRenderer.DrawText(g, _title, LampFont, new Rectangle(32, 3, Width - 36, 17), text, flags);
            string line = _detail is { Length: > 0 } ? _value + " · " + _detail : _value;
            TextRenderer.DrawText(g, line, SmallFont, new Rectangle(32, 20, Width - 36, 16), muted, flags);
        }
        else
        {
            bool card = _style == LiveTileStyle.Standard;
            int band = card ? 6 : 4;
            using (var b = new SolidBrush(mark)) g.FillRectangle(b, 1, 1, band, Height - 2);
            // For a 220 px Standard tile the band is 6, and text starts at x = 12 with width 202;
            // the title loses a further 16 px to keep clear of the fault marker.
            int x = band + 6, w = Width - x - 6;
            TextRenderer.DrawText(g, _title, SmallFont, new Rectangle(x, 4, w - (card ? 16 : 0), 16), muted, flags);
            Font font = card ? CardFont : CompactFont;
            int valueHeight = card ? 32 : 22;
            TextRenderer.DrawText(g, _value, font, new Rectangle(x, card ? 22 : 19, w, valueHeight), text,
                flags | TextFormatFlags.VerticalCenter);
            if (_detail is { Length: > 0 })
                TextRenderer.DrawText(g, _detail, SmallFont, new Rectangle(x, Height - 20, w, 16), muted, flags);
        }

        // mark holds the undimmed Fault colour here, since this branch requires _dim to be false.
        if (!_dim && _severity == LiveSeverity.Fault)
        {
            // Fault marker: a dark red disc with "!" in the top right corner.
            var r = new Rectangle(Width - 20, 4, 15, 15);
            using (var b = new SolidBrush(mark)) g.FillEllipse(b, r);
            TextRenderer.DrawText(g, "!", LampFont, r, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }
}
