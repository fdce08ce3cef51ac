using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using EvtenexConf.Core;

namespace AlarmaD12V7;

/// <summary>One editor controls one parameter of the SHARED configuration model and pulls every
/// change straight into it, because the model is the only thing that is ever saved or uploaded —
/// there is no separate form state to drift out of sync. Edits made while pushing the model's value
/// into the control are ignored, so re-reading the model never causes a feedback loop.
///
/// The ToolTip is shared by the owner rather than created per editor.</summary>
internal sealed class ParamEditor
{
	public string Name { get; }
	public ParamMeta Meta { get; }
	public Control Control { get; }
	public Parameter? Parameter => _param;
	/// <summary>Fires only for edits the USER made. Push refreshes and lock-down changes are silent.</summary>
	public event EventHandler? UserChanged;

	private readonly IReadOnlyList<(int Raw, string Text)> _options;
	private readonly ToolTip _toolTip;
	private Parameter? _param;
	private bool _pushing;
	private bool _invalid;
	private bool _lockedByUi;
	private static readonly Color InvalidBack = Color.FromArgb(253, 236, 236);

	/// <summary>
	/// checkText labels the checkbox and is ignored for other kinds.
	/// </summary>
	public ParamEditor(string name, ParamMeta meta, ToolTip toolTip, string? checkText = null)
	{
		Name = name;
		Meta = meta;
		_toolTip = toolTip;
		// The options are captured once, so a combo's labels keep the culture they had when it was
		// built.
		_options = meta.Options?.Invoke() ?? [];
		Control = meta.Kind switch
		{
			EditorKind.Number => CreateNumber(),
			EditorKind.Choice => CreateCombo(),
			_ => CreateCheck(checkText),
		};
		Control.Name = "p_" + name;
	}

	private Control CreateNumber()
	{
		var n = new NumericUpDown
		{
			Minimum = Meta.Min * Meta.Scale,
			Maximum = Meta.Max * Meta.Scale,
			DecimalPlaces = Meta.Decimals,
			Increment = Meta.Scale,
			Width = Meta.Max > 9999 ? 90 : 72,
			TextAlign = HorizontalAlignment.Right,
			Margin = new Padding(3),
		};
		n.ValueChanged += (_, _) => Pull();
		return n;
	}

	private Control CreateCombo()
	{
		var cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Margin = new Padding(3) };
		foreach (var (_, text) in _options) cb.Items.Add(text);
		var width = 60;
		// The 28 pixels leave room for the drop-down arrow.
		foreach (var (_, text) in _options) width = Math.Max(width, TextRenderer.MeasureText(text, cb.Font).Width + 28);
		cb.Width = width;
		cb.SelectedIndexChanged += (_, _) => Pull();
		return cb;
	}

	private Control CreateCheck(string? text)
	{
		var cb = new CheckBox { AutoSize = true, Text = text ?? "", Margin = new Padding(3, 6, 3, 3) };
		cb.CheckedChanged += (_, _) => Pull();
		return cb;
	}

	public void Attach(EvtenexConf.Core.ConfigurationModel? config)
	{
		// Unsubscribe from the old parameter first, so re-attaching never leaves a handler on a
		// stale model.
		if (_param is not null) _param.PropertyChanged -= OnParamChanged;
		_param = config?.GetParameter(Name);
		if (_param is not null) _param.PropertyChanged += OnParamChanged;
		// The control is disabled when the parameter is missing, read-only or locked by the UI.
		Control.Enabled = _param is not null && !_param.IsReadOnly && !_lockedByUi;
		Push();
	}

	public void Detach()
	{
		if (_param is not null) _param.PropertyChanged -= OnParamChanged;
		_param = null;
	}

	/// <summary>Lock-down (a display setting, not model content): the control is disabled, and the
	/// model is left untouched.</summary>
	public void SetLocked(bool locked)
	{
		_lockedByUi = locked;
		Control.Enabled = _param is not null && !_param.IsReadOnly && !locked;
	}

	private void OnParamChanged(object? sender, PropertyChangedEventArgs e)
	{
		// IsDisposed guards against model changes arriving after the form is closed.
		if (e.PropertyName == nameof(Parameter.Value) && !Control.IsDisposed) Push();
	}

	public long? RawValue => ParamCatalog.Raw(_param?.Value);

	public void Push()
	{
		var raw = RawValue;
		// Setting the control's value below raises its change event. The flag makes Pull ignore
		// those events.
		_pushing = true;
		try
		{
			string? problem = null;
			switch (Control)
			{
				case NumericUpDown n when raw is not null:
					// Scaled to what the user sees; a value outside the range is clamped and flagged.
					var shown = raw.Value * Meta.Scale;
					if (shown < n.Minimum || shown > n.Maximum)
					{
						problem = string.Format(Strings.ValueOutOfRangeHint, FormatRaw(raw.Value), FormatShown(n.Minimum), FormatShown(n.Maximum));
						// Only the control is clamped. The out-of-range value stays in the model
						// until the user edits it.
						shown = Math.Clamp(shown, n.Minimum, n.Maximum);
					}
					// Assign only when different, so no change event fires for nothing.
					if (n.Value != shown) n.Value = shown;
					break;
				case ComboBox cb when raw is not null:
					var idx = IndexOf((int)raw.Value);
					if (idx < 0 && Meta.Fallback?.Invoke((int)raw.Value) is { } fallback) idx = IndexOf(fallback);
					if (idx < 0) problem = string.Format(Strings.ValueUnknownHint, raw.Value);
					// Index -1 clears the selection. Pull then ignores it, so an unknown value is
					// not overwritten.
					if (cb.SelectedIndex != idx) cb.SelectedIndex = idx;
					break;
				case CheckBox cb:
					// A null value shows as unticked.
					var on = raw.GetValueOrDefault() != 0;
					if (cb.Checked != on) cb.Checked = on;
					break;
			}
			SetInvalid(problem);
		}
		finally
		{
			_pushing = false;
		}
	}

	private void Pull()
	{
		if (_pushing || _param is null) return;

		long value;
		switch (Control)
		{
			case NumericUpDown n:
				// Converts back to raw units. For example, 2.5 / 0.1 gives 25. Rounding absorbs
				// decimal noise.
				value = (long)Math.Round(n.Value / Meta.Scale);
				break;
			case ComboBox cb:
				if (cb.SelectedIndex < 0) return;
				value = _options[cb.SelectedIndex].Raw;
				break;
			case CheckBox cb:
				value = cb.Checked ? Meta.OnValue : 0;
				// Ticking a box whose value is already non-zero keeps that value, so a stored 3 is
				// not rewritten to OnValue.
				if (cb.Checked && RawValue is { } current && current != 0) return;
				break;
			default: return;
		}
		// Unchanged values raise no model write and no UserChanged.
		if (RawValue == value) return;

		_param.Value = ParamCatalog.FromRaw(_param.DataType, value);
		SetInvalid(null);
		UserChanged?.Invoke(this, EventArgs.Empty);
	}

	private int IndexOf(int value)
	{
		for (var k = 0; k < _options.Count; k++) if (_options[k].Raw == value) return k;
		return -1;
	}

	private void SetInvalid(string? problem)
	{
		var invalid = problem is not null;
		// Clearing when not invalid is skipped, but a new problem text always replaces the
		// tooltip.
		if (invalid == _invalid && !invalid) return;
		_invalid = invalid;
		// Checkboxes keep their own background because the tint is meant only for input boxes.
		if (Control is not CheckBox) Control.BackColor = invalid ? InvalidBack : SystemColors.Window;
		_toolTip.SetToolTip(Control, problem ?? "");
	}

	private string FormatRaw(long raw) => FormatShown(raw * Meta.Scale);
	private string FormatShown(decimal shown) => shown.ToString("F" + Meta.Decimals, CultureInfo.CurrentCulture) + (string.IsNullOrEmpty(Meta.Unit) ? "" : " " + Meta.Unit);
}
