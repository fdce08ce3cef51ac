/*
 * Builds a page of tiles and a page of checkable trend signals from a LiveDefinition, then drives
 * both from one 500 ms Windows Forms timer that is started in the constructor and stopped when the
 * tab control is disposed. Each tick re-reads the not-live hint. It also re-reads every tile
 * delegate when the live page is shown or AlwaysPolled is set. Every second tick also appends one
 * sample per signal to a SignalTrace and repaints the chart. Traces and check states are kept in
 * dictionaries keyed by TrendSignal.Key, so Refresh can rebuild every control after the definition
 * changes without losing history.
 */
namespace EvtenexConf.Core.Live;

/// <summary>
/// Shows a <see cref="LiveDefinition"/> as two tab pages — tiles ("Live") and a trend chart ("Trends") — and keeps
/// them current with a UI-thread timer that stops when the tab control is disposed.
/// </summary>
public sealed class LiveTabsHost
{
    private const int TickMs = 500;
    /// <summary>
    /// Samples older than this, measured from the moment of sampling, are dropped in Sample; at one
    /// sample per second that is about 600 per signal.
    /// </summary>
    private static readonly TimeSpan Kept = TimeSpan.FromMinutes(10);

    private readonly TabControl _tabs;
    private readonly LiveDefinition _def;
    private readonly TabPage _livePage, _trendPage;
    private readonly Label _liveHint, _trendHint;
    private readonly Panel _board, _signalList;
    private readonly Button _pause, _clear;
    private readonly TrendChart _chart;
    private readonly System.Windows.Forms.Timer _timer;
    /// <summary>
    /// One entry per section in display order: its heading, the style that fixes the tile size, and
    /// each tile paired with the view it updates. LayoutTiles and UpdateTiles walk this list, not
    /// the board's controls.
    /// </summary>
    private readonly List<(Label Title, LiveTileStyle Style, List<(LiveTile Tile, TileView View)> Tiles)> _sections = new();
    private readonly List<(TrendSignal Signal, CheckBox Box)> _boxes = new();
    /// <summary>
    /// History per signal key; it outlives BuildSignals so rebuilding the list keeps the lines, and
    /// only Refresh removes keys that no longer exist.
    /// </summary>
    private readonly Dictionary<string, SignalTrace> _traces = new();
    /// <summary>
    /// Check state per key, seeded from DefaultOn the first time a key is seen and then set by the
    /// user's clicks; it is never pruned, so a signal that comes back keeps its last choice.
    /// </summary>
    private readonly Dictionary<string, bool> _checked = new();
    /// <summary>
    /// _ticks counts timed ticks to halve the sampling rate; _colors keeps advancing through the
    /// palette and is never reset, so a re-added key can get a different colour.
    /// </summary>
    private int _ticks, _colors;
    private bool _paused;

    private LiveTabsHost(TabControl tabs, LiveDefinition definition)
    {
        _tabs = tabs;
        _def = definition;

        _livePage = new TabPage(ChromeText.Get("LiveTabTitle")) { Name = "tabLive", UseVisualStyleBackColor = false };
        _board = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        _liveHint = HintLabel();
        _liveHint.Dock = DockStyle.Top;
        _livePage.Controls.Add(_board);
        _livePage.Controls.Add(_liveHint);
        _board.Resize += (_, _) => LayoutTiles();

        _trendPage = new TabPage(ChromeText.Get("TrendTabTitle")) { Name = "tabTrends", UseVisualStyleBackColor = false };
        _chart = new TrendChart { Dock = DockStyle.Fill };
        _signalList = new Panel { Dock = DockStyle.Left, Width = 240, AutoScroll = true };
        var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, WrapContents = false, Padding = new Padding(4, 3, 4, 0) };
        _pause = new Button { Text = ChromeText.Get("TrendPause"), AutoSize = true, Name = "btnTrendPause" };
        _clear = new Button { Text = ChromeText.Get("TrendClear"), AutoSize = true, Name = "btnTrendClear" };
        _trendHint = HintLabel();
        _trendHint.AutoSize = true;
        _trendHint.Margin = new Padding(12, 8, 0, 0);
        _pause.Click += (_, _) => SetPaused(!_paused);
        // Empties each trace but keeps the traces and their colours.
        _clear.Click += (_, _) => { foreach (var t in _traces.Values) t.Samples.Clear(); _chart.Invalidate(); };
        bar.Controls.AddRange(new Control[] { _pause, _clear, _trendHint });
        _trendPage.Controls.Add(_chart);
        _trendPage.Controls.Add(_signalList);
        _trendPage.Controls.Add(bar);

        BuildTiles();
        BuildSignals();

        tabs.TabPages.Add(_livePage);
        tabs.TabPages.Add(_trendPage);
        EvtenexTheme.Apply(_livePage);
        EvtenexTheme.Apply(_trendPage);
        // Switching to either page updates at once instead of waiting for the timer; a full tick
        // takes no sample, so samples stay one second apart.
        tabs.SelectedIndexChanged += (_, _) => { if (IsActive) Tick(full: true); };

        _timer = new System.Windows.Forms.Timer { Interval = TickMs };
        _timer.Tick += (_, _) => Tick(full: false);
        tabs.Disposed += (_, _) => { _timer.Stop(); _timer.Dispose(); };
        _timer.Start();
        Tick(full: true);
    }

    /// <summary>Appends the live and trend pages to <paramref name="tabs"/> (the selected tab is left alone) and starts refreshing.</summary>
    public static LiveTabsHost Attach(TabControl tabs, LiveDefinition definition) => new(tabs, definition);

    /// <summary><c>true</c> while the live or the trend page is the selected tab.</summary>
    public bool IsActive => !_tabs.IsDisposed && (_tabs.SelectedTab == _livePage || _tabs.SelectedTab == _trendPage);

    /// <summary>Rebuilds the tiles (and the signal list) after the module repopulated the definition; history is kept by signal key.</summary>
    public void Refresh()
    {
        BuildTiles();
        var keys = new HashSet<string>(_def.Signals.Select(s => s.Key));
        // Drops the histories of signals that left the definition before BuildSignals creates
        // traces for any new keys; check states are left alone.
        foreach (string gone in _traces.Keys.Where(k => !keys.Contains(k)).ToList()) _traces.Remove(gone);
        BuildSignals();
        Tick(full: true);
    }

    private static Label HintLabel() => new()
    {
        AutoSize = false, Height = 28, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(8, 0, 0, 0),
        ForeColor = EvtenexBrand.Muted, Visible = false,
    };

    /// <summary>
    /// Pausing freezes the chart's time window at this moment while Sample keeps recording, so on
    /// resume the chart jumps back to the clock with no hole in the data.
    /// </summary>
    private void SetPaused(bool paused)
    {
        _paused = paused;
        _pause.Text = ChromeText.Get(paused ? "TrendResume" : "TrendPause");
        _chart.FrozenEnd = paused ? DateTime.Now : null;
        _chart.Invalidate();
    }

    // ---- periodic work ---------------------------------------------------------------------

    private void Tick(bool full)
    {
        if (_tabs.IsDisposed) return;
        bool live = Safe(_def.IsLive, false);
        // Empty while live; otherwise the module's hint, or the shared text when there is no hint
        // delegate, it throws or it returns null.
        string hint = live ? "" : (Safe(_def.NotLiveHint, null) ?? ChromeText.Get("LiveNotLiveHint"));
        foreach (var label in new[] { _liveHint, _trendHint })
        {
            if (label.Text != hint) label.Text = hint;
            // Text and visibility are written only when they differ; the hint is visible exactly
            // while not live.
            if (label.Visible == live) label.Visible = !live;
        }

        bool onLive = _tabs.SelectedTab == _livePage, onTrend = _tabs.SelectedTab == _trendPage;
        if (onLive || _def.AlwaysPolled) UpdateTiles(live);

        // Timed ticks do this work only on every second one, i.e. once per second (ticks 2, 4, 6
        // …); a full tick always does it and, by the short-circuit, does not advance _ticks.
        if (full || ++_ticks % 2 == 0)
        {
            // Only timed ticks sample, and only while live, so periods offline add no samples, and
            // a hidden host records nothing unless AlwaysPolled is set.
            if (!full && live && (onLive || onTrend || _def.AlwaysPolled)) Sample();
            if (onTrend)
            {
                foreach (var (signal, box) in _boxes)
                {
                    // Name is a delegate, so the check box labels follow its current text.
                    string name = Safe(signal.Name, "") ?? "";
                    if (box.Text != name) box.Text = name;
                }
                if (!_paused) _chart.Invalidate();
            }
        }
    }

    private void UpdateTiles(bool live)
    {
        foreach (var section in _sections)
            foreach (var (tile, view) in section.Tiles)
            {
                // A tile whose Enabled returns false is drawn dimmed, and so is every tile while
                // not live; a throwing Enabled counts as enabled.
                bool enabled = Safe(tile.Enabled, true);
                view.SetState(Safe(tile.Title, "") ?? "", Safe(tile.Value, null), Safe(tile.Detail, null),
                    Safe(tile.Severity, LiveSeverity.Off), dim: !enabled || !live);
            }
    }

    private void Sample()
    {
        DateTime now = DateTime.Now;
        foreach (TrendSignal signal in _def.Signals)
        {
            SignalTrace trace = Trace(signal.Key);
            // Signals that share a key share one trace; the second one in the same pass finds a
            // sample with this exact time and is skipped, so a trace gets one sample per pass.
            if (trace.Samples.Count > 0 && trace.Samples[trace.Samples.Count - 1].Time == now) continue; // duplicate key
            trace.Samples.Add((now, Safe(signal.Read, null)));
            // Samples are appended in time order, so the expired ones form a prefix that is
            // counted and then removed in one call. At 10:20:00, a sample from 10:09:59 is more
            // than 10 minutes old and goes; one from 10:10:00 stays.
            int old = 0;
            while (old < trace.Samples.Count && now - trace.Samples[old].Time > Kept) old++;
            if (old > 0) trace.Samples.RemoveRange(0, old);
        }
    }

    private SignalTrace Trace(string key)
    {
        if (!_traces.TryGetValue(key, out SignalTrace? trace))
            _traces[key] = trace = new SignalTrace(TrendChart.Palette[_colors++ % TrendChart.Palette.Length]);
        return trace;
    }

    /// <summary>
    /// Every module delegate goes through here: a null delegate, or one that throws, yields the
    /// fallback, so module exceptions never leave Tick or the builders.
    /// </summary>
    private static T Safe<T>(Func<T>? read, T fallback)
    {
        if (read == null) return fallback;
        try { return read(); }
        catch { return fallback; }
    }

    // ---- tile page -------------------------------------------------------------------------

    private void BuildTiles()
    {
        _board.SuspendLayout();
        // Controls.Clear alone leaves removed controls undisposed, so the old heading labels and
        // tile views are disposed first.
        foreach (Control c in _board.Controls.Cast<Control>().ToList()) c.Dispose();
        _board.Controls.Clear();
        _sections.Clear();
        foreach (LiveSection section in _def.Sections)
        {
            var title = new Label
            {
                Text = section.Title, AutoSize = false, Height = 22, TextAlign = ContentAlignment.BottomLeft,
                Font = new Font(Control.DefaultFont, FontStyle.Bold),
            };
            _board.Controls.Add(title);
            var views = new List<(LiveTile, TileView)>();
            foreach (LiveTile tile in section.Tiles)
            {
                var view = new TileView(section.Style);
                _board.Controls.Add(view);
                views.Add((tile, view));
            }
            _sections.Add((title, section.Style, views));
        }
        // Passes false because LayoutTiles sets every bound by hand right after.
        _board.ResumeLayout(false);
        LayoutTiles();
    }

    private void LayoutTiles()
    {
        const int gap = 8;
        int width = Math.Max(220, _board.ClientSize.Width);
        // AutoScrollPosition is zero or negative while scrolled; adding it turns content positions
        // into the client positions that Bounds expects.
        Point scroll = _board.AutoScrollPosition;
        int y = 4;
        _board.SuspendLayout();
        foreach (var (title, style, tiles) in _sections)
        {
            title.Bounds = new Rectangle(gap + scroll.X, y + scroll.Y, width - 2 * gap, title.Height);
            y += title.Height + 4;
            Size size = TileView.SizeOf(style);
            int x = gap;
            foreach (var (_, view) in tiles)
            {
                // A tile wraps only when it is not first in its row, so a tile wider than the
                // board still gets a row. With a 500 px board and 150 px tiles, x runs 8, 166,
                // 324; then 482 + 150 > 492 wraps, which gives three tiles per row.
                if (x > gap && x + size.Width > width - gap) { x = gap; y += size.Height + gap; }
                view.Bounds = new Rectangle(x + scroll.X, y + scroll.Y, size.Width, size.Height);
                x += size.Width + gap;
            }
            // Moves past the last row of the section; an empty section takes only its heading
            // height.
            if (tiles.Count > 0) y += size.Height + gap;
        }
        _board.ResumeLayout(true);
    }

    // ---- trend page ------------------------------------------------------------------------

    private void BuildSignals()
    {
        _signalList.SuspendLayout();
        foreach (Control c in _signalList.Controls.Cast<Control>().ToList()) c.Dispose();
        _signalList.Controls.Clear();
        _boxes.Clear();
        var shown = new List<(TrendSignal, SignalTrace)>();
        int y = 6;
        Point scroll = _signalList.AutoScrollPosition;
        // GroupBy keeps the order in which each group first appears, and signals of a group need
        // not be adjacent in Signals.
        foreach (var group in _def.Signals.GroupBy(s => s.Group))
        {
            var heading = new Label
            {
                Text = group.Key, AutoSize = false, Bounds = new Rectangle(6 + scroll.X, y + scroll.Y, 210, 20),
                Font = new Font(Control.DefaultFont, FontStyle.Bold), TextAlign = ContentAlignment.BottomLeft,
            };
            _signalList.Controls.Add(heading);
            y += 22;
            foreach (TrendSignal signal in group)
            {
                if (!_checked.ContainsKey(signal.Key)) _checked[signal.Key] = signal.DefaultOn;
                SignalTrace trace = Trace(signal.Key);
                var box = new CheckBox
                {
                    Text = Safe(signal.Name, "") ?? "", Checked = _checked[signal.Key], AutoSize = false, AutoEllipsis = true,
                    Bounds = new Rectangle(12 + scroll.X, y + scroll.Y, 204, 20), ForeColor = trace.Color,
                };
                string key = signal.Key;
                box.CheckedChanged += (_, _) => { _checked[key] = box.Checked; UpdateChart(); };
                _signalList.Controls.Add(box);
                _boxes.Add((signal, box));
                y += 21;
            }
            y += 4;
        }
        _signalList.ResumeLayout(true);
        UpdateChart();
    }

    private void UpdateChart()
    {
        // The chart gets the checked signals in list order; every Trace call here finds an
        // existing trace, because BuildSignals created one per signal.
        _chart.Items = _boxes.Where(b => b.Box.Checked).Select(b => (b.Signal, Trace(b.Signal.Key))).ToList();
        _chart.Invalidate();
    }
}

/// <summary>Kept samples of one signal (one per second, <c>null</c> = gap) and its line colour.</summary>
internal sealed class SignalTrace(Color color)
{
    public Color Color { get; } = color;
    /// <summary>
    /// Appended in ascending time by Sample and trimmed from the front; TrendChart.Last and the
    /// drawing code depend on this order.
    /// </summary>
    public List<(DateTime Time, double? Value)> Samples { get; } = new();
}
