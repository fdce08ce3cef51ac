using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvtenexConf.Core;

namespace BufferASConfig;

/// <summary>The ten counters of each input port (IR 20..49), read every second while shown and online.</summary>
public class FrmPortCounters : Form
{
    private readonly MainViewModel? _viewModel;
    private readonly ListView _list = new() { Name = "lvCounters", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
    private readonly System.Windows.Forms.Timer _timer = new() { Interval = 1000 };
    private bool _reading;

    public FrmPortCounters(MainViewModel? viewModel)
    {
        _viewModel = viewModel;
        Text = Strings.Cnt_Title;
        ClientSize = new Size(470, 240);
        _list.Columns.Add("", 160);
        for (int port = 1; port <= 3; port++)
            _list.Columns.Add(string.Format(Strings.Cnt_Port, port), 95, HorizontalAlignment.Right);
        // One row per counter index (BufferLive's slots 0..9); the columns are the ports.
        foreach (string name in new[] { Strings.Cnt_Score, Strings.Cnt_CRCOK, Strings.Cnt_MsgValid, Strings.Cnt_CRCError, Strings.Cnt_ORR,
                     Strings.Cnt_FRA, Strings.Cnt_MsgInvalid, Strings.Cnt_BytesOK, Strings.Cnt_MsgTimeout, Strings.Cnt_MinBit })
            _list.Items.Add(new ListViewItem(new[] { name, "", "", "" }));
        Controls.Add(_list);
        EvtenexTheme.Apply(this);
        _timer.Tick += async (_, _) => await RefreshCountersAsync();
        _timer.Start();
    }

    private async Task RefreshCountersAsync()
    {
        if (_reading || !Visible || _viewModel?.IsOnline != true) return;
        _reading = true;
        try
        {
            // Null (offline or a failed read) keeps the values shown; PollingToken throws once the view model is disposed.
            var counters = await _viewModel.ReadCountersAsync(_viewModel.PollingToken);
            if (counters == null || IsDisposed) return;
            for (int i = 0; i < 10; i++)
                for (int port = 0; port < 3; port++)
                    _list.Items[i].SubItems[port + 1].Text = counters[port * 10 + i].ToString("N0");
        }
        catch (Exception ex) when (ex is OperationCanceledException or ObjectDisposedException or IOException or InvalidOperationException)
        {
            // Transient: the next tick retries.
        }
        finally { _reading = false; }
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        _timer.Dispose();
        base.OnFormClosed(e);
    }
}
