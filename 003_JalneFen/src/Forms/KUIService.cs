/*
 * Opens the settings form modally over the owner window, disposing it once closed.
 */
using EvtenexConf.Core;

namespace JalneFen.Forms;

public class KUIService : IKUIService
{
    private readonly IWin32Window _owner;
    public KUIService(IWin32Window owner) { _owner = owner; }

    public void ShowSettingsDialog()
    {
        using var f = new FrmSettings();
        f.ShowDialog(_owner);
    }
}
