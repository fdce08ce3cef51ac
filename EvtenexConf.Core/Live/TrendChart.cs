/*
 * Paints the trend page: one time axis of 60 to 600 seconds that ends at the clock or at the
 * paused moment, an analog area where all numeric signals share one value scale, and a
 * fixed-height lane for each other signal below it. It keeps no history. LiveTabsHost sets Items
 * to the checked signals with their SignalTrace and invalidates, and each paint reads those
 * samples, which must be in ascending time. Name and label delegates that throw fall back to the
 * key or the plain number.
 */
using System.Globalization;

namespace EvtenexConf.Core.Live;

/// <summary>
/// GDI+ trend chart: analog signals share one auto-scaled line plot with a legend and read-out; binary and state
/// signals each get a lane below it, drawn as steps labelled at every change.
/// </summary>
internal sealed class TrendChart : Control
{
    /// <summary>
    /// Line colours handed out in turn by LiveTabsHost.Trace, wrapping after the last of these 12.
    /// </summary>
    internal static readonly Color[] Palette =
    {
        Color.FromArgb(31, 119, 180), Color.FromArgb(255, 127, 14), Color.FromArgb(44, 160, 44),
        Color.FromArgb(214, 39, 40), Color.FromArgb(148, 103, 189), Color.FromArgb(140, 86, 75),
        Color.FromArgb(227, 119, 194), Color.FromArgb(127, 127, 127), Color.FromArgb(188, 189, 34),
        Color.FromArgb(23, 190, 207), Color.FromArgb(0, 90, 160), Color.FromArgb(200, 80, 0),
    };

    private static readonly Font SmallFont = new(Control.DefaultFont.FontFamily, 8f);
    /// <summary>
    /// Pixel height of each binary or state lane; the analog area gives up this much per lane, down
    /// to 60 px.
    /// </summary>
    private const int LaneHeight = 36;

    public TrendChart()
    {
        // Double-buffered, fully owner-drawn and repainted on every resize, since the whole layout
        // follows the control size.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
            | ControlStyles.ResizeRedraw, true);
    }

    /// <summary>The checked signals with their samples, in list order.</summary>
    public List<(TrendSignal Signal, SignalTrace Trace)> Items { get; set; } = new();

    /// <summary>End of the shown time window while paused; <c>null</c> follows the clock.</summary>
    public DateTime? FrozenEnd { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        bool dark = EvtenexTheme.IsDark;
        Color back = dark ? Color.FromArgb(30, 30, 30) : Color.White;
        Color gridColor = dark ? Color.FromArgb(62, 62, 62) : Color.FromArgb(225, 225, 225);
        Color muted = EvtenexBrand.Muted;
        g.Clear(back);
        var flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;

        if (Items.Count == 0)
        {
            TextRenderer.DrawText(g, ChromeText.Get("TrendNoSignal"), Font, ClientRectangle, muted,
                flags | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            return;
        }

        // The margins leave room for the value scale at the left and the time labels below; a plot
        // under 40 px in either direction draws only the background.
        const int left = 64, right = 14, top = 8, bottom = 22;
        var plot = new Rectangle(left, top, Width - left - right, Height - top - bottom);
        if (plot.Width < 40 || plot.Height < 40) return;

        DateTime end = FrozenEnd ?? DateTime.Now;
        DateTime first = Items.Where(i => i.Trace.Samples.Count > 0).Select(i => i.Trace.Samples[0].Time)
            .DefaultIfEmpty(end).Min();
        // The window covers the history of the checked signals, clamped to 60–600 s. With 25 s of
        // samples the window is 60 s and the data sits in its right part; with 200 s the data
        // fills the width.
        double span = Math.Min(600, Math.Max(60, (end - first).TotalSeconds));
        DateTime start = end.AddSeconds(-span);
        float X(DateTime t) => plot.Left + (float)((t - start).TotalSeconds / span * plot.Width);

        using var grid = new Pen(gridColor);
        for (int i = 0; i <= 6; i++)
        {
            DateTime t = start.AddSeconds(span * i / 6);
            float x = X(t);
            g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
            // Each time label is 80 px wide and centred on its grid line, but it is shifted left
            // near the right edge so the last one stays inside the control.
            int lx = Math.Min((int)x - 40, Width - 82);
            TextRenderer.DrawText(g, t.ToString("HH:mm:ss", CultureInfo.CurrentCulture), SmallFont,
                new Rectangle(lx, plot.Bottom + 3, 80, 16), muted, flags | TextFormatFlags.HorizontalCenter);
        }

        var analog = Items.Where(i => i.Signal.Kind == TrendKind.Analog).ToList();
        var lanes = Items.Where(i => i.Signal.Kind != TrendKind.Analog).ToList();
        int laneTop = plot.Top;
        g.SetClip(plot);
        if (analog.Count > 0)
        {
            // Lanes take LaneHeight each and the analog area takes the rest, never under 60 px: a
            // 300 px plot with 3 lanes leaves 192 px. With many lanes the lower ones overflow and
            // are cut off by the plot clip.
            int height = Math.Max(60, plot.Height - lanes.Count * LaneHeight);
            var area = new Rectangle(plot.Left, plot.Top, plot.Width, height);
            // The value labels lie left of the plot, so the clip is lifted for DrawAnalog, which
            // clips its lines to the area, and is restored for the lanes.
            g.ResetClip();
            DrawAnalog(g, analog, area, start, end, X, grid, muted);
            g.SetClip(plot);
            laneTop = area.Bottom;
        }
        for (int i = 0; i < lanes.Count; i++)
            DrawLane(g, lanes[i], new Rectangle(plot.Left, laneTop + i * LaneHeight, plot.Width, LaneHeight), start, end, X, grid);
        g.ResetClip();
        using (var border = new Pen(muted)) g.DrawRectangle(border, plot);
    }

    private static void DrawAnalog(Graphics g, List<(TrendSignal Signal, SignalTrace Trace)> items, Rectangle area,
        DateTime start, DateTime end, Func<DateTime, float> x, Pen grid, Color muted)
    {
        double min = double.MaxValue, max = double.MinValue;
        foreach (var (_, trace) in items)
            foreach (var (t, v) in trace.Samples)
                if (v is double d && t >= start && t <= end) { min = Math.Min(min, d); max = Math.Max(max, d); }
        // With no visible sample the scale is 0–1. A flat signal is padded by 10 % of its value,
        // but at least 1: a constant 50 gives 45–55, a constant 0 gives −1 to 1. Any other range
        // gets 8 % added on each side, so 20–70 becomes 16–74.
        if (min > max) { min = 0; max = 1; }
        if (max - min < 1e-9)
        {
            double pad = Math.Max(1, Math.Abs(max) * 0.1);
            min -= pad;
            max += pad;
        }
        else
        {
            double margin = (max - min) * 0.08;
            min -= margin;
            max += margin;
        }
        float Y(double v) => area.Bottom - (float)((v - min) / (max - min) * area.Height);

        // The scale labels use the largest Decimals among the shown signals, clamped to 0–3.
        int decimals = Math.Min(3, Math.Max(0, items.Max(i => i.Signal.Decimals)));
        for (int k = 0; k <= 4; k++)
        {
            double v = min + (max - min) * k / 4;
            float y = Y(v);
            g.DrawLine(grid, area.Left, y, area.Right, y);
            TextRenderer.DrawText(g, v.ToString("F" + decimals, CultureInfo.CurrentCulture), SmallFont,
                new Rectangle(0, (int)y - 8, area.Left - 4, 16), muted, TextFormatFlags.Right | TextFormatFlags.SingleLine);
        }

        g.SetClip(area);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        foreach (var (_, trace) in items)
        {
            using var pen = new Pen(trace.Color, 2f);
            using var brush = new SolidBrush(trace.Color);
            var points = new List<PointF>();
            // Consecutive non-null samples form one polyline and a null sample ends it; a run of a
            // single sample is drawn as a 4 px dot so it stays visible.
            void Flush()
            {
                if (points.Count > 1) g.DrawLines(pen, points.ToArray());
                else if (points.Count == 1) g.FillEllipse(brush, points[0].X - 2, points[0].Y - 2, 4, 4);
                points.Clear();
            }
            // Samples before the window map left of the area and are clipped away rather than
            // skipped.
            foreach (var (t, v) in trace.Samples)
            {
                if (v is double d) points.Add(new PointF(x(t), Y(d)));
                else Flush();
            }
            Flush();
        }
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;

        // Legend with the latest value of each line.
        int ly = area.Top + 4;
        // The semi-transparent backing keeps the legend readable over the lines; entries stack in
        // 16 px rows from the top of the area.
        using var legendBack = new SolidBrush(Color.FromArgb(200, EvtenexTheme.IsDark ? Color.Black : Color.White));
        foreach (var (signal, trace) in items)
        {
            double? last = Last(trace, end);
            string text = SignalName(signal) + ": " + (LiveValues.Fmt(last, Math.Max(0, signal.Decimals), signal.Unit) ?? "—");
            Size size = TextRenderer.MeasureText(text, SmallFont);
            g.FillRectangle(legendBack, area.Left + 4, ly, size.Width + 22, 16);
            using (var pen = new Pen(trace.Color, 3f)) g.DrawLine(pen, area.Left + 8, ly + 8, area.Left + 20, ly + 8);
            TextRenderer.DrawText(g, text, SmallFont, new Point(area.Left + 22, ly + 1), EvtenexBrand.Text, TextFormatFlags.NoPrefix);
            ly += 16;
        }
        g.ResetClip();
    }

    private static void DrawLane(Graphics g, (TrendSignal Signal, SignalTrace Trace) item, Rectangle lane,
        DateTime start, DateTime end, Func<DateTime, float> x, Pen grid)
    {
        var (signal, trace) = item;
        // Only Bit-kind signals step between two levels; state signals stay on the base line and
        // mark each change with a vertical edge and a label.
        bool binary = signal.Kind == TrendKind.Bit;
        g.DrawLine(grid, lane.Left, lane.Top, lane.Right, lane.Top);
        double? last = Last(trace, end);
        string title = SignalName(signal) + ": " + (last is double l ? Label(signal, l) : "—");
        TextRenderer.DrawText(g, title, SmallFont, new Point(lane.Left + 4, lane.Top + 1), trace.Color, TextFormatFlags.NoPrefix);

        // Steps between stepTop (binary 1) and stepBottom (binary 0, state base line); labels sit in between.
        int stepTop = lane.Top + 16, stepBottom = lane.Bottom - 3;
        float Level(double v) => binary && v != 0 ? stepTop : stepBottom;
        using var pen = new Pen(trace.Color, 2f);
        // Right end of the last drawn label; a new label is drawn only at or beyond it, so rapid
        // changes skip labels instead of overlapping them.
        float labelEnd = float.MinValue;
        float? px = null;
        double pv = 0;
        foreach (var (t, v) in trace.Samples)
        {
            // Samples before the window are skipped, and a null sample clears the previous point,
            // so no step is drawn across a gap.
            if (t < start) continue;
            if (v is not double d) { px = null; continue; }
            float cx = x(t);
            if (px is float prev) g.DrawLine(pen, prev, Level(pv), cx, Level(pv));
            bool changed = px == null || d != pv;
            // A state signal gets an edge at every change. A binary signal gets one only when a
            // previous point exists, not at the first point in view or after a gap.
            if (changed && (px != null || !binary)) g.DrawLine(pen, cx, stepTop, cx, stepBottom);
            if (changed && cx >= labelEnd)
            {
                string text = Label(signal, d);
                TextRenderer.DrawText(g, text, SmallFont, new Point((int)cx + 3, stepTop + 2), EvtenexBrand.Text, TextFormatFlags.NoPrefix);
                labelEnd = cx + TextRenderer.MeasureText(text, SmallFont).Width + 6;
            }
            px = cx;
            pv = d;
        }
    }

    /// <summary>The read-out: the newest sample not after <paramref name="end"/> (the frozen end while paused).</summary>
    private static double? Last(SignalTrace trace, DateTime end)
    {
        // Scans back from the newest sample, relying on ascending times; if that sample is a gap,
        // the result is null and is shown as a dash.
        for (int i = trace.Samples.Count - 1; i >= 0; i--)
            if (trace.Samples[i].Time <= end) return trace.Samples[i].Value;
        return null;
    }

    private static string SignalName(TrendSignal signal)
    {
        // A throwing Name falls back to the signal key.
        try { return signal.Name() ?? ""; }
        catch { return signal.Key; }
    }

    private static string Label(TrendSignal signal, double v)
    {
        try
        {
            if (signal.Text != null) return signal.Text(v);
        }
        catch
        {
            // fall back to the number
        }
        // Used when there is no Text delegate or when it throws.
        return v.ToString("F" + Math.Max(0, signal.Decimals), CultureInfo.CurrentCulture);
    }
}
