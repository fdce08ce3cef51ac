namespace LegacyACDC;

/// <summary>
/// Channel alarm states.
/// </summary>
public enum ChannelStatus
{
    /// <summary>
    /// Implicit values run 0 to 5 in this order; reordering renumbers them.
    /// </summary>
    Normal,

    Filtering,

    Alarm,

    Acknowledged,

    Clearing,

    CausedShutdown
}
