// The button images the designer asks for: the core's shared icons.
namespace VelraFen.Properties;

using Core = EvtenexConf.Core.Properties.Resources;

/// <summary>
/// Static and read-only: each property hands back whatever the core resource class returns, and no
/// image is kept in this class.
/// </summary>
internal static class Resources
{
    /// <summary>
    /// Each name is the one the designer asks for, so renaming a property means changing the code
    /// that uses it too.
    /// </summary>
    internal static Bitmap imgSettings => Core.icons8_settings_32;
    internal static Bitmap imgConnected => Core.icons8_connected_32;
    internal static Bitmap imgDisconnected => Core.icons8_disconnected_32;
    internal static Bitmap imgExport => Core.icons8_export_32;
    internal static Bitmap imgImport => Core.icons8_import_32;
    internal static Bitmap imgLoad => Core.icons8_opened_folder_32;
    internal static Bitmap imgSave => Core.icons8_save_32;
    internal static Bitmap imgNew => Core.icons8_new_file_32;
    internal static Bitmap imgAbout => Core.icons8_info_popup_32;
}
