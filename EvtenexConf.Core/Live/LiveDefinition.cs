namespace EvtenexConf.Core.Live;

/// <summary>Severity of a live tile. Aliases share a level; the order Off &lt; Normal &lt; Warn &lt; Alarm &lt; Fault matters.</summary>
public enum LiveSeverity
{
    Off = 0, None = 0, Unknown = 0,
    Normal = 1, Ok = 1,
    Warn = 2, Warning = 2,
    Alarm = 3, Alert = 3, Bad = 3, Danger = 3,
    Fault = 4,
}

/// <summary>How the tiles of a section are drawn: 0 card, 1 compact card, 2 lamp (aliases share a rendering).</summary>
public enum LiveTileStyle
{
    Standard = 0, Large = 0, Cards = 0, Summary = 0, Engine = 0, Analog = 0, Thermo = 0,
    Compact = 1, Strip = 1, Status = 1, PlainValue = 1, Digital = 1,
    Buttons = 2, Pill = 2, Chips = 2,
}

/// <summary>How a trend signal is plotted: 0 line, 1 binary 0/1 step, 2 labelled state step (aliases share a plot).</summary>
public enum TrendKind
{
    Analog = 0,
    Bit = 1, Flag = 1, Boolean = 1, OnOff = 1, Level = 1,
    State = 2, Code = 2, Text = 2, Discrete = 2, Value = 2,
}

/// <summary>Declarative description of a module's live screen; <see cref="LiveTabsHost"/> shows it.</summary>
public class LiveDefinition
{
    /// <summary>Whether the values are current (device online and live switched on).</summary>
    public Func<bool> IsLive { get; set; } = () => false;

    /// <summary>Hint shown while not live; <c>null</c> uses the shared <c>LiveNotLiveHint</c> text.</summary>
    public Func<string>? NotLiveHint { get; set; }

    /// <summary>Keep refreshing tiles and sampling trends while the live pages are hidden.</summary>
    public bool AlwaysPolled { get; set; }

    /// <summary>Sections of tiles, in display order.</summary>
    public List<LiveSection> Sections { get; } = new();

    /// <summary>Signals offered on the trend page.</summary>
    public List<TrendSignal> Signals { get; } = new();
}

/// <summary>A titled group of tiles.</summary>
public class LiveSection
{
    public string Title { get; set; } = "";
    public LiveTileStyle Style { get; set; } = LiveTileStyle.Standard;
    public List<LiveTile> Tiles { get; } = new();
}

/// <summary>One indicator; every member is re-evaluated on each refresh.</summary>
public class LiveTile
{
    public Func<string> Title { get; set; } = () => "";

    /// <summary>Value text (with its unit); <c>null</c> shows a dash.</summary>
    public Func<string?> Value { get; set; } = () => null;

    /// <summary>Optional second line.</summary>
    public Func<string?>? Detail { get; set; }

    public Func<LiveSeverity> Severity { get; set; } = () => LiveSeverity.Off;

    /// <summary>Optional; <c>null</c> = enabled. A disabled tile is drawn dimmed without severity colour.</summary>
    public Func<bool>? Enabled { get; set; }
}

/// <summary>A value sampled once per second for the trend page.</summary>
public class TrendSignal
{
    /// <summary>Stable identity: keeps the check state and the history across <see cref="LiveTabsHost.Refresh"/>.</summary>
    public string Key { get; set; } = "";

    /// <summary>Heading in the signal list.</summary>
    public string Group { get; set; } = "";

    public Func<string> Name { get; set; } = () => "";
    public string Unit { get; set; } = "";
    public int Decimals { get; set; } = 1;
    public TrendKind Kind { get; set; } = TrendKind.Analog;

    /// <summary>Current sample; <c>null</c> = gap.</summary>
    public Func<double?> Read { get; set; } = () => null;

    /// <summary>Label of a binary or state value; <c>null</c> formats the number with <see cref="Decimals"/>.</summary>
    public Func<double, string>? Text { get; set; }

    /// <summary>Initially checked.</summary>
    public bool DefaultOn { get; set; }
}
