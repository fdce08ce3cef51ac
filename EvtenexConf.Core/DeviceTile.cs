using System.Drawing.Drawing2D;

namespace EvtenexConf.Core;

/// <summary>Clickable device card of the host's tile grid: glyph, title (<see cref="Control.Text"/>) and caption.</summary>
public class DeviceTile : Control
{
    private DeviceGlyph _glyph;
    private string _caption = "";
    private bool _active;

    public DeviceTile()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                 | ControlStyles.ResizeRedraw, true);
        Size = new Size(144, 112);
        Margin = new Padding(0, 0, 8, 8);
        Cursor = Cursors.Hand;
    }

    public DeviceGlyph Glyph
    {
        get => _glyph;
        set { _glyph = value; Invalidate(); }
    }

    /// <summary>Second line under the title.</summary>
    public string Caption
    {
        get => _caption;
        set { _caption = value ?? ""; Invalidate(); }
    }

    /// <summary>Highlights the tile of the connected device.</summary>
    public void SetActive(bool active)
    {
        _active = active;
        Invalidate();
    }

    protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        Cursor = Enabled ? Cursors.Hand : Cursors.Default;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        Color ink = Enabled ? EvtenexBrand.Accent : EvtenexBrand.Muted;
        Color text = Enabled ? ForeColor : EvtenexBrand.Muted;

        var frame = new Rectangle(0, 0, Width - 1, Height - 1);
        using (var pen = new Pen(_active && Enabled ? EvtenexBrand.Accent : EvtenexBrand.Muted, _active && Enabled ? 3 : 1))
        {
            if (_active && Enabled) frame.Inflate(-1, -1);
            g.DrawRectangle(pen, frame);
        }

        DrawGlyph(g, new Rectangle(Width / 2 - 20, 10, 40, 40), ink);

        const TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis
                                      | TextFormatFlags.SingleLine;
        using var bold = new Font(Font, FontStyle.Bold);
        TextRenderer.DrawText(g, Text, bold, new Rectangle(4, 58, Width - 8, 20), text, flags);
        TextRenderer.DrawText(g, _caption, Font, new Rectangle(4, 80, Width - 8, 20), EvtenexBrand.Muted, flags);
    }

    /// <summary>A simple shape per device kind with a short code inside.</summary>
    private void DrawGlyph(Graphics g, Rectangle r, Color ink)
    {
        using var pen = new Pen(ink, 2);
        string code;
        switch (_glyph)
        {
            case DeviceGlyph.Alarma:
                g.DrawPolygon(pen, new[] { new Point(r.Left + r.Width / 2, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) });
                code = "!";
                r = new Rectangle(r.Left, r.Top + 12, r.Width, r.Height - 12);
                break;
            case DeviceGlyph.Banks:
                g.DrawRectangle(pen, r.Left, r.Top + 8, r.Width - 6, r.Height - 16);
                using (var nub = new SolidBrush(ink)) g.FillRectangle(nub, r.Right - 6, r.Top + 16, 5, r.Height - 32);
                code = "VDC";
                r.Width -= 6;
                break;
            case DeviceGlyph.Monitor:
                g.DrawRectangle(pen, r.Left, r.Top + 4, r.Width, r.Height - 14);
                g.DrawLine(pen, r.Left + 12, r.Bottom - 2, r.Right - 12, r.Bottom - 2);
                code = "T°";
                r.Height -= 10;
                break;
            default:
                g.DrawEllipse(pen, r);
                code = _glyph switch
                {
                    DeviceGlyph.Buffer => "BUF",
                    DeviceGlyph.Multin => "MUL",
                    DeviceGlyph.RPM => "RPM",
                    DeviceGlyph.PSU => "PSU",
                    _ => "DEV",
                };
                break;
        }
        using var small = new Font(Font.FontFamily, 7.5f, FontStyle.Bold);
        TextRenderer.DrawText(g, code, small, r, ink,
            TextFormatFlags.NoPrefix | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
    }
}
