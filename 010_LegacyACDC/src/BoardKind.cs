namespace LegacyACDC;

/// <summary>
/// Board types.
/// </summary>
public enum BoardKind
{
    /// <summary>Annunciator board.</summary>
    Annunciator,

    /// <summary>Motor safety board.</summary>
    MotorSafety
}
