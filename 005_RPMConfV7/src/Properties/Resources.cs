// The form's button images: no image files exist, so they are the core's blank placeholders of the same roles.
using CoreImages = EvtenexConf.Core.Properties.Resources;

namespace RPMConfV7.Properties
{
    internal static class Resources
    {
        internal static Bitmap imgSettings => CoreImages.icons8_settings_32;
        internal static Bitmap imgConnected => CoreImages.icons8_connected_32;
        internal static Bitmap imgDisconnected => CoreImages.icons8_disconnected_32;
        internal static Bitmap imgExport => CoreImages.icons8_export_32;
        internal static Bitmap imgImport => CoreImages.icons8_import_32;
        internal static Bitmap imgLoad => CoreImages.icons8_opened_folder_32;
        internal static Bitmap imgSave => CoreImages.icons8_save_32;
        internal static Bitmap imgNew => CoreImages.icons8_new_file_32;
        internal static Bitmap imgAbout => CoreImages.icons8_info_popup_32;
    }
}
