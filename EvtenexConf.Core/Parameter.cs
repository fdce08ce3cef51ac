using System.ComponentModel;

namespace EvtenexConf.Core;

/// <summary>One device setting or status value: a typed holding-register range and its current value.</summary>
public class Parameter : INotifyPropertyChanged
{
    private object? _value;

    public string Name { get; set; } = "";
    public string? Category { get; set; }
    public string? Description { get; set; }
    /// <summary>bool, byte, sbyte, short, ushort, uint, float or string.</summary>
    public string DataType { get; set; } = "ushort";
    public ushort ModbusHoldingRegisterAddress { get; set; }
    public bool IsReadOnly { get; set; }
    /// <summary>String length in bytes; null for other types.</summary>
    public int? MaxLength { get; set; }

    /// <summary>Current value; a change raises PropertyChanged("Value") and then ValueChanged, on the UI thread.</summary>
    public object? Value
    {
        get => _value;
        set
        {
            if (Equals(_value, value)) return;
            _value = value;
            UiThreadHelper.Raise(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                ValueChanged?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>The &lt;Property&gt;Changed event WinForms binding on Mono listens to.</summary>
    public event EventHandler? ValueChanged;

    /// <summary>Holding registers the value occupies.</summary>
    public ushort GetRegisterCount() => DataType switch
    {
        "uint" or "float" => 2,
        "string" => (ushort)(((MaxLength ?? 0) + 1) / 2),
        _ => 1,
    };
}
