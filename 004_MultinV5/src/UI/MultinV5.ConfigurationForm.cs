using System.Windows.Forms;
using EvtenexConf.Core;
using MultinV5.Firmware;
using MultinV5.MainViewModelNS;

namespace MultinV5.UI
{
	public partial class MultinV5 : Form, IConfigurationForm
	{
		/// <summary>Interface forwarder to the form's Close.</summary>
		void IConfigurationForm.Close() => base.Close();
#if false // built once: the fuller SaveConfigurationAsync of MultinV5.Handlers.cs
		/// <summary>Thin wrapper for save configuration async.</summary>
		/// <param name="path">Input value.</param>
		/// <returns>System.Threading.Tasks.Task.</returns>
		private System.Threading.Tasks.Task SaveConfigurationAsync(string path) { return _viewModel.SaveConfigurationAsync(path); }
#endif
	}
}
